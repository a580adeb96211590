/*
 * Holds license dates, key text, extra data and a trial flag, and converts them to and from a
 * small XML element. The string constructor parses the XML that ToString produces. Element names
 * come from the static constants, so both directions must keep the same names.
 */
using System;
using System.Security.Principal;
using System.Xml.Linq;
using ZNLogManager;

namespace SelvaTor
{
    public class LicenseKey1
    {
        public DateTime CreateDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public DateTime StartDate { get; set; }
        public String Key { get; set; }
        public String Extra { get; set; }
        public bool IsTrialKey { get; set; }

        private static ILogger logger = LoggerManager.getLogger(typeof(LicenseKey));

        public LicenseKey1(String licXmlStr)
        {
            fromXml(licXmlStr);
        }

        /// <summary>
        /// Only StartDate is set here; ExpireDate and CreateDate stay at DateTime.MinValue until
        /// assigned.
        /// </summary>
        public LicenseKey1()
        {
            StartDate = DateTime.Now;
        }

        private static String LICENSE_KEY = "license";
        private static String START_DATE = "start_date";
        private static String EXPIRE_DATE = "expire_date";
        private static String LICENSE_EXTRA = "extra";
        private static String KEY = "key";
        private static String IS_TRIAL_KEY = "isTrialKey";

        private void fromXml(String licXmlStr)
        {
            // The root element name is not checked. A missing start_date or expire_date child
            // makes the DateTime cast throw, while a missing extra or key child yields null.
            XElement xml = XElement.Parse(licXmlStr);
            StartDate = (DateTime)xml.Element(START_DATE);
            ExpireDate = (DateTime)xml.Element(EXPIRE_DATE);
            Extra = (String)xml.Element(LICENSE_EXTRA);
            Key = (String)xml.Element(KEY);
            // A missing or unparsable isTrialKey element is swallowed, and IsTrialKey stays false.
            try
            {
                IsTrialKey = (bool)xml.Element(IS_TRIAL_KEY);
            }
            catch (Exception)
            {
                
            }
        }
  
        public override string ToString()
        {   
            // CreateDate is not written, so a parsed copy loses it.
            XElement e = new XElement(LICENSE_KEY);
            e.Add(new XElement(START_DATE, StartDate));
            e.Add(new XElement(EXPIRE_DATE, ExpireDate));
            // A null Key or Extra is written as an empty element, which fromXml reads back as an
            // empty string rather than null.
            e.Add(new XElement(KEY, Key));
            e.Add(new XElement(LICENSE_EXTRA , Extra));
            e.Add(new XElement(IS_TRIAL_KEY, IsTrialKey));

            return e.ToString();
        }
    }
}
