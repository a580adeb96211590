/*
 * Keeps exported user settings as an XML tree rooted at "settings", with one "user" element per
 * account, and writes it to an XML file under the application folder plus text and HTML copies
 * made by XSLT. The constructor loads the existing file and rewrites older per-account elements
 * into the "user" form. Reads evaluate XPath against the root. Writes locate or create the
 * account's "user" element and then the nested path below it. save() writes the XML first because
 * both transforms read that file from disk, not the in-memory tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace SelvaTor
{
    public class ExportSettings
    {
        /// <summary>
        /// Shared folder for all three output files, created by the constructor if absent.
        /// </summary>
        private static string settingPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserSettingsExports");
        /// <summary>
        /// Starts as an empty root so that reads and writes still work when loading fails.
        /// </summary>
        private XElement xmlElement = new XElement("settings");

        private string documentPath = System.IO.Path.Combine(settingPath, "UserSettingsExports.xml");
        private string textPath = System.IO.Path.Combine(settingPath, "UserSettingsExports.txt");
        private string htmlPath = System.IO.Path.Combine(settingPath, "UserSettingsExports.html");


        /// <summary>
        /// If the file is missing or malformed, Load throws, the error is logged, and the empty
        /// root is kept.
        /// </summary>
        public ExportSettings()
        {
            try
            {
                if (!System.IO.Directory.Exists(settingPath))
                {
                    System.IO.Directory.CreateDirectory(settingPath);
                }
                //load the existing document of exported settings
                xmlElement = XElement.Load(documentPath);
                //convert elements named after a user into user elements
                foreach (XElement ele in xmlElement.Elements().ToList())
                {
                    if (ele.Name != "user")
                    {
                        // Only child elements move to the new "user" element. Attributes and
                        // direct text of the old element are dropped.
                        XElement e = new XElement("user");
                        e.SetAttributeValue("name", ele.Name);
                        foreach (XElement ele2 in ele.Elements())
                        {
                            // Adding an element that still has a parent puts a copy in the new
                            // element, so the original is removed afterwards.
                            e.Add(ele2);
                        }
                        ele.AddBeforeSelf(e);
                        ele.Remove();
                    }
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Export", "Failed to load user setting exporting", e);
            }
        }

        /// <summary>
        /// The XPath is relative to the "settings" root, so it must name the user element itself. A
        /// value of "42" returns 42, while "4.2", "abc" or no match returns defaultValue.
        /// </summary>
        public int GetSetting(string xPath, int defaultValue)
        {
            string text = evaluatedValue(xmlElement.XPathEvaluate(xPath));
            int result;
            if (text == null || !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return defaultValue;
            }
            return result;
        }

        public void PutSetting(string account, string xPath, int value)
        {
            PutSetting(account, xPath, Convert.ToString(value));
        }

        public string GetSetting(string xPath, string defaultValue)
        {
            string value = evaluatedValue(xmlElement.XPathEvaluate(xPath));
            if (value == null)
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// XPathEvaluate yields either a scalar (bool, double or string) or a node sequence. A
        /// count() of 3 gives "3", and an empty sequence gives null, which callers turn into their
        /// default.
        /// </summary>
        private static string evaluatedValue(object value)
        {
            IEnumerable<object> nodes = value as IEnumerable<object>;
            if (nodes == null)
            {
                return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            object first = nodes.FirstOrDefault();
            if (first is XElement) return ((XElement)first).Value;
            if (first is XAttribute) return ((XAttribute)first).Value;
            if (first is XText) return ((XText)first).Value;
            return first == null ? null : first.ToString();
        }

        public void PutSetting(string account, string xPath, string value)
        {
            // The account is matched by the "name" attribute. A new "user" element is appended
            // when none has that name.
            XElement userEle = xmlElement.Elements("user").FirstOrDefault(u => (string)u.Attribute("name") == account);
            if (userEle == null)
            {
                userEle = new XElement("user");
                xmlElement.Add(userEle);
                userEle.SetAttributeValue("name", account);
            }
            // Leading and trailing slashes are trimmed so the path selects relative to the user
            // element.
            xPath = xPath.Trim(new char[] { '/' });
            XElement xEle = userEle.XPathSelectElement(xPath);
            if (xEle == null)
            {
                xEle = createMissingNode(userEle, xPath);
            }
            // ReplaceAll removes the target's existing child nodes and attributes, leaving only
            // the value as text.
            xEle.ReplaceAll(value);
        }

        /// <summary>
        /// Sets the value at a path that begins with the account name, e.g. "jdoe/ActiveDirectory/mail",
        /// and writes the exports at once, since the term window that calls this form never calls save.
        /// </summary>
        public void PutSetting(string accountPath, string value)
        {
            // The account is the text before the first slash: "acct/ActiveDirectory/mail" gives
            // "acct" and "ActiveDirectory/mail". With no slash, IndexOf returns -1 and Substring
            // throws.
            string path = accountPath.Trim(new char[] { '/' });
            int slash = path.IndexOf('/');
            PutSetting(path.Substring(0, slash), path.Substring(slash + 1), value);
            save();
        }

        public void PutSetting(string accountPath, int value)
        {
            PutSetting(accountPath, Convert.ToString(value));
        }

        /// <summary>
        /// Each slash-separated segment is used as a plain element name and reused if it already
        /// exists. For "a/b/c" with only "a" present, b and c are created beneath it.
        /// </summary>
        private XElement createMissingNode(XElement parentEle, String xPath)
        {
            String[] nodes = xPath.Split(new char[] { '/' });
            XElement temp = parentEle;
            for (int i = 0; i < nodes.Length; i++)
            {
                XElement node = temp.Element(nodes[i]);
                if (node == null)
                {
                    temp.Add(new XElement(nodes[i]));
                    node = temp.Element(nodes[i]);
                }
                temp = node;
            }
            return temp;
        }

        /// <summary>
        /// Transforms the saved file on disk, so it reflects only what save() last wrote.
        /// </summary>
        public void transformToText()
        {
            //load stylesheet  
            var xst = new XslCompiledTransform();
            XmlReader xsltReader = XmlReader.Create(new System.IO.StringReader(Properties.Resources.SettingToText));
            xst.Load(xsltReader);

            //apply stylesheet to XML document
            xst.Transform(documentPath, textPath);
            //modify the file to make it properly display in notepad
            String content = System.IO.File.ReadAllText(textPath);
            // Each "----" in the stylesheet output becomes a Windows line break and each "####"
            // becomes two spaces.
            content = content.Replace("----", "\r\n");
            content = content.Replace("####", "  ");
            System.IO.File.WriteAllText(textPath, content);
        }

        public void transformToHtml()
        {
            //load stylesheet  
            var xst = new XslCompiledTransform();
            XmlReader xsltReader = XmlReader.Create(new System.IO.StringReader(Properties.Resources.SettingToHtml));
            xst.Load(xsltReader);

            //apply stylesheet to XML document
            xst.Transform(documentPath, htmlPath);
        }
        /// <summary>
        /// Any failure is logged and swallowed. A failed XML write skips both transforms, and a
        /// failed text transform skips the HTML one.
        /// </summary>
        public void save()
        {
            try
            {
                xmlElement.Save(documentPath);
                //transform the XML doc to Text flat doc
                transformToText();
                transformToHtml();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Settings", "Failed to save exported settings", e);
            }
        }
    }
}
