/*
 * Stores a license key as a small XML document holding start and expiry dates, key text, extra
 * data and a trial flag. The string constructor reads that document, and ToString writes it back.
 * Its trial element is named isTrialKey, unlike is_trial in License.
 */
using System;
using System.Xml.Linq;
using ZNLogManager;

namespace SelvaTor
{
    public class LicenseKey1
    {
        private static ILogger logger = LoggerManager.getLogger(typeof(LicenseKey1));
        public DateTime CreateDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public DateTime StartDate { get; set; }
        public String Key { get; set; }
        public String Extra { get; set; }
        public Boolean IsTrialKey { get; set; }

        //***** XML Tag Names
        private static String LICENSE_KEY = "license";
        private static String START_DATE =  "start_date";
        private static String EXPIRE_DATE = "expire_date";
        private static String LICENSE_EXTRA =  "extra";
        private static String KEY = "key";
        private static String IS_TRIAL_KEY = "isTrialKey";
        

        public LicenseKey1(String licXmlStr )
        {
            fromXml(licXmlStr);
        }

        public LicenseKey1()
        {
            // Only StartDate is set here; ExpireDate stays DateTime.MinValue until it is assigned.
            StartDate = DateTime.Now;
        }

        private void fromXml(String licXmlStr)
        {
            // Malformed XML, or a missing start_date or expire_date element, throws out of the
            // constructor; missing extra or key elements give null.
            XElement licensekeyXml = XElement.Parse(licXmlStr);
            StartDate = (DateTime)licensekeyXml.Element(START_DATE);
            ExpireDate = (DateTime) licensekeyXml.Element(EXPIRE_DATE);
            Extra = (String) licensekeyXml.Element(LICENSE_EXTRA);
            Key = (String) licensekeyXml.Element(KEY);
            try
            {
                // A missing or non-boolean isTrialKey element is ignored, which leaves IsTrialKey
                // false.
                IsTrialKey = (Boolean) licensekeyXml.Element(IS_TRIAL_KEY);
            }catch(Exception) { }
        }

        public override String ToString()
        {
            XElement licensekeyXml = new XElement(LICENSE_KEY);
            licensekeyXml.Add(new XElement(START_DATE, StartDate));
            licensekeyXml.Add(new XElement(EXPIRE_DATE,ExpireDate));
            licensekeyXml.Add(new XElement(KEY, Key));
            licensekeyXml.Add(new XElement(LICENSE_EXTRA, Extra));
            licensekeyXml.Add(new XElement(IS_TRIAL_KEY, IsTrialKey));

            return licensekeyXml.ToString();
        }
    }
}
