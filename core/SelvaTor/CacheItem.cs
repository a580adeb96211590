/*
 * A named cache value stored as a string, with conversion to the XML form that CacheManager saves
 * and reads back.
 */
using System;
using System.Xml.Linq;

namespace SelvaTor
{
    public class CacheItem
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public CacheItem(string name, string val)
        {
            Name = name;
            Value = val;
        }
        /// <summary>
        /// toXml doesn't write ItemType, so it is lost after a save and reload.
        /// </summary>
        public CacheItemType ItemType { get; set; }


        /// <summary>
        /// Produces an Item element with a Name attribute and a Value child. A Value that parses as
        /// XML is nested as elements; anything else, such as 42, is stored as text.
        /// </summary>
        public XElement toXml()
        {
            XElement item = new XElement(IdentConstants.Item);
            item.SetAttributeValue("Name", Name);
            try
            {
                XElement itemValue = new XElement(IdentConstants.Value);
                itemValue.Add(XElement.Parse(Value));
                item.Add( itemValue);
            }
            catch(Exception)
            {
                item.Add(new XElement(IdentConstants.Value,Value.ToString()));
            }
            return item;

        }

        public void setValue(XElement rele)
        {
            Value = rele.ToString();
        }

        public void setValue(System.Object rele)
        {
            Value = rele.ToString();
        }

        public string getValue()
        {
            return Value;
        }
        /// <summary>
        /// Throws when Value isn't an integer, for example when it is empty or null.
        /// </summary>
        public int toInt()
        {
            return int.Parse(Value);
        }

        public string toString()
        {
            return Value;
        }

        public string toJSon()
        {
            return Value;
        }
    }
}
