/*
 * Represents a license read either from a signed key string or from its own XML form. The key
 * string is a Base64 payload, then "$$$", then a Base64 signature. The payload is checked against
 * the public key of an embedded certificate using SHA-1, then decrypted into XML holding dates,
 * key and extra data. ToString and fromXml write and read a flat XML element with all properties,
 * and expiry is judged only from ExpireDate against the local clock.
 */
using System;
using System.Xml.Linq;
using SelvaTor.Properties;

namespace SelvaTor
{
    public class License
    {
        public License( string email, string licXmlStr)
        {
            parseRawLicense( email, licXmlStr);
        }

        /// <summary>
        /// Trial license: it starts now and expires TRIAL_PERIOD_DAYS (30) days later, so one
        /// created at time T expires at T plus 30 days.
        /// </summary>
        public License()
        {
            StartDate = DateTime.Now;
            ExpireDate = StartDate.AddDays(TRIAL_PERIOD_DAYS);
        }
		
		public License(string ktxt)
		{
			fromXml(ktxt);
		}

        public DateTime CreateDate { get; set; }

        
        public DateTime ExpireDate { get; set; }

        public DateTime StartDate { get; set; }
        public string Key { get; set; }

        public string EMail { get; set; }

        public string Extra { get; set; }

        public string RawData { get; set; }
        string LICENSE_KEY = "license";
        string START_DATE = "start_date";
        string CREATE_DATE = "create_date";
        string EXPIRE_DATE = "expire_date";
        string LICENSE_EXTRA = "extra";
        string EMAIL = "email";
        string KEY = "key";

        string RAW_DATA = "raw_data";

        double TRIAL_PERIOD_DAYS = 30;



        private void parseRawLicense(string email, string ktxt)
        {

            try {
                EMail = email;
                RawData = ktxt;
                // Without the "$$$" separator the method returns with only EMail and RawData set,
                // leaving ExpireDate at its default, so isExpired reports true.
                var cindex = ktxt.IndexOf("$$$");

                if (cindex< 0)
                {
                    return;
                }
                var encText = ktxt.Substring(0, cindex);
                byte[] encBytes = Convert.FromBase64String(encText);


                string signatureStr = ktxt.Substring(cindex + 3);
                byte[] signature = Convert.FromBase64String(signatureStr);

                byte[] cer = SelvaTor.Properties.Resources.lkcert;


                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(cer);

                System.Security.Cryptography.RSACryptoServiceProvider key;
                // The cast expects an RSA key in the certificate; any other key type throws, and
                // the catch below clears Key.
                key = (System.Security.Cryptography.RSACryptoServiceProvider)(cert.PublicKey.Key);

                // A signature that does not verify returns without logging and leaves Key unset,
                // unlike the exception path, which logs.
                if(!key.VerifyData(encBytes, new System.Security.Cryptography.SHA1CryptoServiceProvider(), signature))
                {
                    return;
                }

                var decText = Crypto.decrypt(encBytes);

                // A missing date element makes the DateTime cast throw, and the catch turns that
                // into Key = null.
                var rele = XElement.Parse(decText);
                CreateDate = (DateTime)rele.Element(START_DATE);
                ExpireDate = (DateTime)rele.Element(EXPIRE_DATE);
                Extra = (string)rele.Element(LICENSE_EXTRA);
                Key = (string)rele.Element(KEY);
               
            }catch(Exception ex)
            {
               
                LoggerSimple.LogError("License", "Invalid license", ex);
                Key = null;
            }


        }

        



        public bool isExpired()
        {
           
            LoggerSimple.LogInfo("Checking license expiration: " + ExpireDate.ToString());
            // The comparison is strict, so at exactly ExpireDate the license is not yet expired.
            return DateTime.Now.CompareTo(ExpireDate) > 0;
        }

        internal bool isValid()
        {
            return !isExpired();
        }

        public override string ToString()
        {
            var rele = new XElement(LICENSE_KEY);
            rele.Add(new XElement(START_DATE, StartDate));
            rele.Add(new XElement(EXPIRE_DATE, ExpireDate));
            rele.Add(new XElement(KEY, Key));
            rele.Add(new XElement(LICENSE_EXTRA, Extra));
            rele.Add(new XElement(EMAIL, EMail));
            rele.Add(new XElement(CREATE_DATE, CreateDate));
            rele.Add(new XElement(RAW_DATA, RawData));

            return rele.ToString();
        }

        public void fromXml(string ltxt)
        {
          // Parse sits outside the try, so malformed XML throws to the caller. Missing date
          // elements in well-formed XML are logged instead and clear Key.
          var rele =  XElement.Parse(ltxt);
            try { 
            StartDate = (DateTime)rele.Element(START_DATE);
            ExpireDate = (DateTime)rele.Element(EXPIRE_DATE);
            Key = (string)rele.Element(KEY);
            Extra = (string)rele.Element(LICENSE_EXTRA);
            EMail = (string)rele.Element(EMAIL);
            CreateDate = (DateTime)rele.Element(CREATE_DATE);
            RawData = (string)rele.Element(RAW_DATA);
            }catch (Exception ex)
            {
                LoggerSimple.LogError("License", "Invalid license", ex);
                Key = null;
            }
        }
    }
}
