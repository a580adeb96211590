/*
 * Holds one named template value with its system, description and declared data type, and reads
 * the value as a boolean on demand.
 */
using System;

namespace SelvaTor
{
    [Serializable]
    public class TemplateItem
    {
        public TemplateDataType DataType;
        public TemplateItem(String name, String system, Object val, String desc)
        {
            Name = name;
            System = system;
            Value = val;
            Description = desc;
        }

        /// <summary>
        /// The description defaults to an empty string.
        /// </summary>
        public TemplateItem(string name, string system, string val) 
            : this(name, system, val, "")
        {

        }

        public Object Value { get; set; }
        public String Description { get; set; }

        public Boolean getBooleanValue()
        {
            if (Value != null)
            {
                if (Value is Boolean)
                {
                    return (Boolean)Value;
                }
                else
                {
                    // Anything that is not a Boolean goes through Boolean.Parse on its text, which
                    // takes "True" or "false" in any case, so "1" or "yes" throws "Not a boolean
                    // value".
                    bool bv;
                    try
                    { 
                        bv = Boolean.Parse(Value.ToString());
                    } catch (Exception)
                    {
                        throw new Exception("Not a boolean value");
                    }
                    return bv;
                }
            }
            else
            {
                throw new Exception("Value is null");
            }
        }

        public String Name { get; set; }
        public String System { get; set; }
    }
}
