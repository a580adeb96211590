/*
 * Models one configurable UI item as a bag of settable properties: name, system, value,
 * description and lock/required/enabled flags. Instances are made only through the newUiItem
 * factory, which leaves Value null. getBooleanValue reads Value as a bool, accepting either a
 * boxed bool or text that bool.Parse accepts.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace SelvaTor
{
    public class UiItem
    {   
        public TemplateDataType DataType;
        /// <summary>
        /// Enabled is always set to true here, whatever the caller passes. Both shorter
        /// constructors chain into this one.
        /// </summary>
        private UiItem(string name, string system, object val, string desc, bool locked, bool required, string lovs, UiItemType type)
        {
            this.Name = name;
            this.System = system;
            this.Value = val;
            this.Description = desc;
            this.Locked = locked;
            this.Required = required;
            this.Lovs = lovs;
            this.Enabled = true;
            this.Type = type;

        }
        /// <summary>
        /// Defaults to not locked, not required and an empty Lovs string.
        /// </summary>
        private UiItem(string name, string system, string val, string desc, UiItemType type)
            : this(name, system, val, desc, false, false, "", type)
        {
        }

        private UiItem(string name, string system, string val, UiItemType type)
            : this(name, system, val, "", false, false, "", type)
        {

        }
        /// <summary>
        /// Value starts null, so getBooleanValue throws "Value is null" until Value is assigned.
        /// </summary>
        public static UiItem newUiItem(string name, string system, UiItemType type)
        {
            return new UiItem(name, system, (string)null, type);
        }

        public string DisplayName { get; set; }
        public object Value { get; set; }
        public string Description { get; set; }
        public string LookupURL { get; set; }
        /// <summary>
        /// Only boolen type will call this function
        /// </summary>
        /// <returns></returns>
        public bool getBooleanValue()
        {
            bool blnVal;
            if (this.Value != null)
            {
                // A boxed bool is unboxed and returned directly, with no parsing.
                if (this.Value is Boolean)
                {
                    return (bool)this.Value;
                }
                else
                {
                    try
                    {
                        // bool.Parse accepts "True" or "false" in any case, with surrounding
                        // whitespace. Text such as "1" or "yes" fails, and the failure is rethrown
                        // as "Not a boolean value".
                        blnVal = bool.Parse(this.Value.ToString());
                    }
                    catch (Exception)
                    {
                        throw new Exception("Not a boolean value");
                    }

                }
            }
            else
            {
                throw new Exception("Value is null");
            }
            return blnVal;

        }
        public string Name { get; set; }
        public string System { get; set; }
        public bool Locked { get; set; }
        public bool Required { get; set; }
        public bool Enabled { get; set; }
        public string Lovs { get; set; }
        public UiItemType Type { get; set; }

    }
}
