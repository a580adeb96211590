/*
 * Holds a product license, either read from a signed raw license string or restored from a saved
 * XML form, and reports how long it has left. parseRawLicense splits the raw text at "$$$" and
 * checks the RSA signature over the first part against an embedded certificate. It then decrypts
 * that part and reads the license fields from the resulting XML. ToString and fromXml save and
 * restore all fields plus the alert flags, and fromXml runs parseRawLicense again on the stored
 * raw data, so a saved copy is checked on each load. Failures are logged and mark the license by
 * setting Key to null.
 */
using System;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;

namespace SelvaTor
{
    public class License
    {
        public DateTime CreateDate { get; set; }
        public DateTime ExpireDate { get; set; }
        public DateTime StartDate { get; set; }
        public String Key { get; set; }

        public String licenseId { get; set; }
        public String EMail { get; set; }
        public String Extra { get; set; }
        public String RawData { get; set; }
        public Int32 validForDays { get; set; }

        /// <summary>
        /// The default of true stands for the parameterless constructor; fromXml sets it to false
        /// when the is_trial element is missing or unreadable.
        /// </summary>
        public bool trial { get; set; } = true;

        /// <summary>
        /// Flags recording which expiry reminders have been shown; they are persisted through
        /// ToString and fromXml, and parseRawLicense does not touch them.
        /// </summary>
        public bool thirtydaysAlertShown { get; set; }
        public bool sevendaysAlertShown { get; set; }
        public bool threedaysAlertShown { get; set; }
        public bool twodaysAlertShown { get; set; }
        public bool onedaysAlertShown { get; set; }

        //***** XML Tag Names
        private String LICENSE_KEY      = "license";
        private String START_DATE       = "start_date";
        private String CREATE_DATE      = "create_date";
        private String EXPIRE_DATE      = "expire_date";
        private String LICENSE_EXTRA    = "extra";
        private String EMAIL            = "email"; 
        private String KEY              = "key";
        private String RAW_DATA         = "raw_data";
        private String VALID_FOR_DAYS   = "valid_for_days";
        private String IS_TRIAL_LICENSE = "is_trial";

        private Double TRIAL_PERIOD_DAYS = 30;

        public License(String email, String licXmlStr)
        {
            parseRawLicense(email, licXmlStr);
        }

        public License()
        {
            // A new trial runs from now: starting at noon today, ExpireDate is noon 30 days later.
            StartDate = DateTime.Now;
            ExpireDate = StartDate.AddDays(TRIAL_PERIOD_DAYS);
        } 

        public License(String ktxt)
        {
            fromXml(ktxt);
        }

        public bool parseRawLicense(String email, String ktxt)
        {
            try
            {

                EMail = email;
                RawData = ktxt; 

                // The raw format is base64 license data, then "$$$", then a base64 signature.
                // Without the separator nothing more is read, and EMail and RawData keep the
                // values just set.
                int idx = ktxt.IndexOf("$$$");
                if (idx < 0)
                {
                     return false;
                }

                byte[] storeLic = Convert.FromBase64String(ktxt.Substring(0, idx));
                byte[] rsaStoreHash = Convert.FromBase64String(ktxt.Substring(idx + 3));


                var cert = new X509Certificate2(EmbededResourceLoader.loadResourceAsBytes("SelvaTor.Resources.lkcert.crt"));
                // The signature is checked over the still encrypted bytes using SHA-1, so content
                // is decrypted only after it matches the certificate's key. Bad base64 or a key
                // that is not an RSACryptoServiceProvider throws, and the catch below handles it.
                bool rslt = ((RSACryptoServiceProvider)cert.PublicKey.Key).VerifyData(storeLic, new SHA1CryptoServiceProvider(), rsaStoreHash);
                if (!rslt)
                {
                    return false;
                }

                XElement eleLic = XElement.Parse(Crypto.decrypt(storeLic));
                // A missing expire_date, validForDays or trial element makes its cast throw, which
                // the catch turns into a failure with Key null; missing string elements just give
                // null.
                ExpireDate = (DateTime)eleLic.Element("expire_date");
                validForDays = (int)eleLic.Element("validForDays");
                EMail = (string)eleLic.Element("email");
                Key = (string)eleLic.Element("key");
                licenseId = (string)eleLic.Element("id");
                trial = (bool)eleLic.Element("trial");


                // Fields read above stay set even when the license has run out. For example, with
                // 12 hours left daysToExpiration is 0 and the method returns false.
                if (daysToExpiration() <= 0)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(nameof(License), "Invalid license", e);
                Key = null;
                return false;
            }

            return true;
        }

        public bool isExpired()
        {
            LoggerSimple.LogInfo("Checking license expiration: " + ExpireDate.ToString());
            // Becomes true as soon as the current time passes ExpireDate, even by a second, while
            // daysToExpiration stays 0 through the first day afterwards.
            return (DateTime.Now.CompareTo(ExpireDate) > 0);
        }

        public bool isValid()
        {
            // Allows a grace period after expiry: an ExpireDate 29.5 days ago gives -29 and counts
            // as valid, while 30 full days ago gives -30 and does not.
            return daysToExpiration() > -30;
        }
        public int daysToExpiration()
        {
            // TimeSpan.Days drops the fractional part toward zero, so 2 days 23 hours gives 2 and
            // minus 1.5 days gives -1.
            return ExpireDate.Subtract(DateTime.Now).Days;
        }

        public override string ToString()
        {
            var licenseXml = new XElement(LICENSE_KEY);
            licenseXml.Add(new XElement(START_DATE, StartDate));
            licenseXml.Add(new XElement(EXPIRE_DATE, ExpireDate));
            licenseXml.Add(new XElement(KEY, Key));
            licenseXml.Add(new XElement(LICENSE_EXTRA, Extra));
            licenseXml.Add(new XElement(EMAIL, EMail));
            licenseXml.Add(new XElement(CREATE_DATE, CreateDate));
            // RawData is saved so that fromXml can verify the signature again when loading.
            licenseXml.Add(new XElement(RAW_DATA, RawData));
            licenseXml.Add(new XElement(VALID_FOR_DAYS, validForDays));
            licenseXml.Add(new XElement(IS_TRIAL_LICENSE, trial));

            licenseXml.Add(new XElement(nameof(thirtydaysAlertShown), thirtydaysAlertShown));
            licenseXml.Add(new XElement(nameof(sevendaysAlertShown), sevendaysAlertShown));
            licenseXml.Add(new XElement(nameof(threedaysAlertShown), threedaysAlertShown));
            licenseXml.Add(new XElement(nameof(twodaysAlertShown), twodaysAlertShown));
            licenseXml.Add(new XElement(nameof(onedaysAlertShown), onedaysAlertShown));

            return licenseXml.ToString();
        }

        public void fromXml(String ltxt)
        {
            // Parsing happens outside the try, so malformed XML throws to the caller instead of
            // clearing Key.
            var licenseXml = XElement.Parse(ltxt);

            try
            {
                StartDate = (DateTime) licenseXml.Element(START_DATE);
                ExpireDate = (DateTime) licenseXml.Element(EXPIRE_DATE);
                Key = (String) licenseXml.Element(KEY);
                Extra = (String) licenseXml.Element(LICENSE_EXTRA);
                EMail = (String) licenseXml.Element(EMAIL);
                CreateDate = (DateTime) licenseXml.Element(CREATE_DATE);
                RawData = (String) licenseXml.Element(RAW_DATA);
                validForDays = (Int32) licenseXml.Element(VALID_FOR_DAYS);

                try
                {
                    trial = (bool)licenseXml.Element(IS_TRIAL_LICENSE);
                }
                catch (Exception)
                {
                    trial = false;
                }

                
                // The other four flags are read only when the thirty-day flag exists. If it exists
                // but one of the others is missing, that cast throws and the outer catch clears
                // Key.
                if(licenseXml.Element(nameof(thirtydaysAlertShown)) != null)
                {
                    thirtydaysAlertShown = (bool)licenseXml.Element(nameof(thirtydaysAlertShown));
                    sevendaysAlertShown = (bool)licenseXml.Element(nameof(sevendaysAlertShown));
                    threedaysAlertShown = (bool)licenseXml.Element(nameof(threedaysAlertShown));
                    twodaysAlertShown = (bool)licenseXml.Element(nameof(twodaysAlertShown));
                    onedaysAlertShown = (bool)licenseXml.Element(nameof(onedaysAlertShown));
                }

                if (!String.IsNullOrEmpty(RawData))
                {
                    // Key is cleared when verification fails and daysToExpiration, using whatever
                    // ExpireDate is in effect after the call, is still positive. If
                    // parseRawLicense threw internally, it has already set Key to null itself.
                    if (!parseRawLicense(EMail, RawData) && daysToExpiration() > 0)
                    {
                        Key = null;
                    }
                }
            }
            catch(Exception e)
            {
                LoggerSimple.LogError(nameof(License), "Invalid license", e);
                Key = null;
            }
        }

    }
}
