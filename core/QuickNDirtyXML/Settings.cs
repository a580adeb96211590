using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace QuickNDirtyXML
{
    /// <summary>
    /// Reads and writes single values of the term settings file (ZTermV5Settings.xml beside the
    /// program) by a path below its root element, e.g. "Itsystems/OnPremisesAD".
    /// </summary>
    public class Settings
    {
        private readonly string documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZTermV5Settings.xml");
        private readonly XElement document;

        public Settings()
        {
            document = File.Exists(documentPath) ? XElement.Load(documentPath) : new XElement("ZHireData");
        }

        /// <summary>
        /// The text of the element at xPath, or defaultValue when there is none.
        /// </summary>
        public string GetSetting(string xPath, string defaultValue)
        {
            XElement element = document.XPathSelectElement(xPath.Trim('/'));
            return element == null ? defaultValue : element.Value;
        }

        /// <summary>
        /// Sets the element at xPath (creating it and any missing parents) and saves the file.
        /// </summary>
        public void PutSetting(string xPath, string value)
        {
            XElement current = document;
            foreach (string name in xPath.Trim('/').Split('/'))
            {
                XElement child = current.Element(name);
                if (child == null)
                {
                    child = new XElement(name);
                    current.Add(child);
                }
                current = child;
            }
            current.Value = value ?? "";
            document.Save(documentPath);
        }
    }
}
