/*
 * Named string value kept in the cache file; toXml writes the value as nested XML when it parses
 * as XML, and otherwise as element text.
 */
using System;
using System.Xml.Linq;

namespace SelvaTor
{
    public class CacheItem
    {
        public CacheItem(string name, string val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; set; }
        public string Value { get; set; }

        public CacheItemType ItemType { get; set; }

        

        public XElement toXml()
        {
            var  cele = new XElement(IdentConstants.Item);
            cele.SetAttributeValue("Name", Name);
            // If Value is not well-formed XML, XElement.Parse throws and the catch stores the raw
            // string as text, so "42" becomes a Value element with text 42. CacheManager.load
            // reads back either form.
            try {
                var valEle = new XElement(IdentConstants.Value);
                valEle.Add(XElement.Parse(Value));
                cele.Add(valEle);
            }catch(Exception ex)
            {
                cele.Add(new XElement(IdentConstants.Value, Value.ToString()));
            }
            return cele;

        }

        public void setValue(XElement rele)
        {
            Value = rele.ToString();

        }
        public void setValue(Object rele)
        {
            Value = rele.ToString();
        }

        public string getValue()
        {
            return  Value;
        }

        public int toInt()
        {
            // Throws if Value is not an integer string.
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
