/*
 * Keeps exported per-user settings in one XML document, stored in a folder next to the executable
 * and grouped into user elements keyed by a name attribute. The constructor loads the existing
 * file and rewrites every top-level element not named user into that shape. Reads evaluate XPath
 * against the whole document. Writes go through PutSetting into the named user's subtree and
 * create any missing elements. save writes the XML and then regenerates text and HTML renderings
 * of it using XSLT stylesheets held in resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Windows;
using System.Xml.Xsl;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using ZXLib;
using SelvaTor;

namespace ZTerm.AppCode
{
    public class ExportSettings
    {
        private static String settingPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserSettingsExports");
        private XElement xmlElement = new XElement("settings");
        private String documentPath = Path.Combine(settingPath, "UserSettingsExports.xml");
        private String textPath = Path.Combine(settingPath, "UserSettingsExports.txt");
        private String htmlPath = Path.Combine(settingPath, "UserSettingsExports.html");
        public ExportSettings()
        {
            try
            {
                // Any failure here, including a missing file on first run, is logged and leaves
                // the empty settings root in place.
                if (!Directory.Exists(settingPath)) Directory.CreateDirectory(settingPath);
                xmlElement = XElement.Load(documentPath);
                // ToList takes a snapshot of the children, because the loop below inserts and
                // removes siblings while it runs.
                IEnumerable<XElement> users = xmlElement.Elements().ToList();
                XElement wNode;
                foreach (XElement usern in users)
                {
                    // Turns <acct1><x/></acct1> into <user name="acct1"><x/></user>, placed where
                    // the old element was.
                    if (usern.Name != "user")
                    {
                        wNode = new XElement("user");
                        wNode.SetAttributeValue("name", usern.Name);
                        foreach (XElement node in usern.Elements())
                        {
                            wNode.Add(node);
                        }
                        usern.AddBeforeSelf(wNode);
                        usern.Remove();
                    }
                }
            }
            catch (Exception ht)
            {
                LoggerSimple.LogError("Export","Failed to load user setting exporting", ht);
            }            
            
        }
        /// <summary>
        /// The XPath is evaluated from the settings root. A whole-number string is parsed directly.
        /// Otherwise an invariant-culture double within int range is truncated, so "3.9" gives 3
        /// and "-2.5" gives -2. No match, NaN, an out-of-range value or unparsable text returns
        /// defaultValue.
        /// </summary>
        public int GetSetting(String xPath, int defaultValue)
        {            
            String intObj = evaluateToString(xmlElement.XPathEvaluate(xPath));
            int intValue;
            double doubleValue;
            if (intObj != null && int.TryParse(intObj, out intValue)) return intValue;
            if (intObj != null && double.TryParse(intObj, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue) && !double.IsNaN(doubleValue) && doubleValue >= int.MinValue && doubleValue <= int.MaxValue) return (int)doubleValue;
            return defaultValue;
        }
        /// <summary>
        /// Normalises XPathEvaluate output. A node-set yields its first node's text, or null when
        /// empty. A scalar result is converted with the invariant culture, so a count of 2 becomes
        /// "2".
        /// </summary>
        private static String evaluateToString(Object result)
        {
            IEnumerable<Object> items = result as IEnumerable<Object>;
            if (items != null)
            {
                Object first = items.FirstOrDefault();
                if (first is XElement) return ((XElement)first).Value;
                if (first is XAttribute) return ((XAttribute)first).Value;
                if (first is XText) return ((XText)first).Value;
                return null;
            }
            return (result == null ? null : Convert.ToString(result, CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Stores the int as text by delegating to the string overload.
        /// </summary>
        public void PutSetting(String account, String xPath, int value)
        {
            PutSetting(account, xPath, Convert.ToString(value));
        }
        public String GetSetting(String xPath, String defaultValue)
        {
            String intObj = evaluateToString(xmlElement.XPathEvaluate(xPath));
            return (intObj == null ? defaultValue : intObj);
        }
        /// <summary>
        /// Finds or appends the user element for account, then writes value as the text of the
        /// element at xPath under it. Slashes at either end are trimmed, so "/a/b/" becomes "a/b".
        /// ReplaceAll removes the element's existing children and attributes before writing.
        /// </summary>
        public void PutSetting(String account, String xPath, String value)
        {
            XElement wNode = xmlElement.Elements("user").FirstOrDefault(u => (String)u.Attribute("name") == account);
            if (wNode == null)
            {
                wNode = new XElement("user");
                xmlElement.Add(wNode);
                wNode.SetAttributeValue("name", account);
            }
            xPath = xPath.Trim('/');
            XElement tempEl = wNode.XPathSelectElement(xPath);
            if (tempEl == null)
            {
                tempEl = createMissingNode(wNode, xPath);
            }                
            tempEl.ReplaceAll(value);

        }
        /// <summary>
        /// Walks the slash-separated names from parentEle, reusing existing children and adding
        /// missing ones. For "a/b" when only a exists, it adds b under a and returns b. Each
        /// segment is used directly as an element name, so it must be a plain XML name.
        /// </summary>
        private XElement createMissingNode(XElement parentEle, String xPath)
        {
            String[] nodes = xPath.Split('/');
            XElement currentEle = parentEle;
            for (int i = 0; i < nodes.Length; i++)
            {
                XElement tempNode = currentEle.Element(nodes[i]);
                if (tempNode == null)
                {
                    currentEle.Add(new XElement(nodes[i]));
                    tempNode = currentEle.Element(nodes[i]);                    
                }
                currentEle = tempNode;
            }
            return currentEle;
        }
        /// <summary>
        /// Transforms the saved file, not the in-memory tree, so the XML must be written first.
        /// Afterwards the stylesheet's "----" markers become line breaks and "####" becomes two
        /// spaces.
        /// </summary>
        public void transformToText()
        {
            XslTransform textTransform = new XslTransform();            
            XmlReader reader = XmlReader.Create(new StringReader(Bralafen.Properties.Resources.SettingToText));
            textTransform.Load(reader);
            textTransform.Transform(documentPath, textPath);
            String text = File.ReadAllText(textPath);
            text = text.Replace("----", "\r\n");
            text = text.Replace("####", "  ");
            File.WriteAllText(textPath, text);
        }
        public void transformToHtml()
        {
            XslTransform textTransform = new XslTransform();            
            XmlReader reader = XmlReader.Create(new StringReader(Bralafen.Properties.Resources.SettingToHtml));
            textTransform.Load(reader);            
            textTransform.Transform(documentPath, htmlPath);
        }

        /// <summary>
        /// Order matters because both transforms read documentPath. A failure at any step is logged
        /// and skips the remaining steps.
        /// </summary>
        internal void save()
        {
            try
            {
                xmlElement.Save(documentPath);
                transformToText();
                transformToHtml();                
            }
            catch (Exception ht)
            {
                LoggerSimple.LogError("Settings","Failed to save exported settings", ht);
            }
        }
    }
}
