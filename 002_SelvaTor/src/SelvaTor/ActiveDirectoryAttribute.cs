/*
 * Lists the Active Directory attributes supported by the program, which are read from an XML
 * resource embedded in the assembly. Each public call reloads and parses that resource, then
 * returns either the ADUC names alone or objects that pair the ADUC and LDAP names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Reflection;
using log4net;

namespace SelvaTor
{
    public class ActiveDirectoryAttribute : IEquatable<ActiveDirectoryAttribute>
    {
        public string LDAP { get; set; }
        public string ADUC { get; set; }
        public string columnInCSV { get; set; }
        public string value { get; set; }

        public static List<string> GetSupportedADListString()
        {
            List<string> ADAttribList = new List<string>();

            XmlDocument ADAttributes = LoadXMLfromAssembly();

            foreach (XmlNode attribute in ADAttributes.GetElementsByTagName("Attribute"))
            {
                // Every Attribute element needs an ADUC attribute, or the indexer yields null and
                // reading Value throws.
                ADAttribList.Add(attribute.Attributes["ADUC"].Value);
            }
            return ADAttribList;
        }

        private static XmlDocument LoadXMLfromAssembly()
        {
            XmlDocument ADAttributes = new XmlDocument();
            Assembly _assembly = Assembly.GetExecutingAssembly();

            // The name must exactly match the embedded resource.
            using (Stream resFilestream = _assembly.GetManifestResourceStream("SelvaTor.Resources.AD_Attributes.xml"))
            {
                ADAttributes.Load(resFilestream);
            }

            return ADAttributes;
        }

        public static List<ActiveDirectoryAttribute> GetSupportedADList()
        {
            List<ActiveDirectoryAttribute> ADAttribList = new List<ActiveDirectoryAttribute>();

            XmlDocument ADAttributes = LoadXMLfromAssembly();

            foreach (XmlNode attribute in ADAttributes.GetElementsByTagName("Attribute"))
            {
                // Only the names are filled in here, so columnInCSV and value stay null.
                ADAttribList.Add(new ActiveDirectoryAttribute()
                {
                    ADUC = attribute.Attributes["ADUC"].Value,
                    LDAP = attribute.Attributes["LDAP"].Value
                });
            }
            return ADAttribList;
        }

        public bool Equals(ActiveDirectoryAttribute other)
        {
            // Equality rests on the ADUC name alone, so List.Contains and Remove match entries
            // whatever their LDAP, column or value.
            return ADUC == other.ADUC;
        }
    }
}
