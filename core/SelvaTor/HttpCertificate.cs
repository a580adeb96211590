using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;

namespace SelvaTor
{
    /// <summary>
    /// Static helper that keeps one self-signed machine certificate in the LocalMachine Root store
    /// and binds it to the listener port through netsh; opening that store read-write needs
    /// administrator rights.
    /// </summary>
    class HttpCertificate
    {

        /// <summary>
        /// Set only by CreateCertificateIfNotExists or CreateCertificateAndAddToStore; it stays
        /// null until one of them has run, and the netsh binding uses it as certhash.
        /// </summary>
        public static string CertificateThumbnailPrint { get; set; }

        /// <summary>
        /// Subject and SAN DNS name of the certificate, taken from
        /// HttpServerConfig.GetLocalIPAddress, which returns "localhost".
        /// </summary>
        public static string CertificateName
        {
            get
            {
                return SelvaTor.HttpServerConfig.GetLocalIPAddress();
            }
        }

        /// <summary>
        /// Looks the certificate up by subject name so a restart reuses the stored certificate
        /// instead of adding a new one each time.
        /// </summary>
        public static void CreateCertificateIfNotExists()
        {
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);

            // validOnly is false, so an untrusted match still counts as present; only an exact
            // subject match within its validity period is reused, otherwise a new one is made.
            X509Certificate2Collection certificateCollection = store.Certificates.Find(X509FindType.FindBySubjectDistinguishedName, "CN=" + CertificateName, false).Find(X509FindType.FindByTimeValid, DateTime.Now, false);
            store.Close();
            if (certificateCollection.Count > 0)
            {
                // When several certificates match, the first one the store returns is used.
                CertificateThumbnailPrint = certificateCollection[0].Thumbprint;
            }
            else
            {
                CreateCertificateAndAddToStore();
            }
        }

        /// <summary>
        /// Adds to Root so the self-signed certificate is trusted as its own issuer; the thumbprint
        /// is recorded only after Add succeeds.
        /// </summary>
        public static void CreateCertificateAndAddToStore()
        {
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);

            X509Certificate2 x509 = CreateSelfSignedCertificate(CertificateName);
            store.Add(x509);
            store.Close();

            CertificateThumbnailPrint = x509.Thumbprint;
        }

        public static void RemoveCertificateBindings(string port)
        {
            try
            {
                LoggerSimple.LogInfo("Removing bindings from the certificate");

                int portNumber;
                // Parsing to int keeps arbitrary text out of the netsh argument string.
                if (!int.TryParse(port, out portNumber))
                {
                    LoggerSimple.LogError("Removing binding from certificate failed: invalid port " + port);
                    return;
                }

                ProcessStartInfo procStartInfo = new ProcessStartInfo("netsh", "http delete sslcert ipport=0.0.0.0:" + portNumber);
                procStartInfo.UseShellExecute = false;
                procStartInfo.RedirectStandardOutput = true;
                procStartInfo.CreateNoWindow = true;
                // Verb is ignored while UseShellExecute is false, so netsh runs with the current
                // process's rights.
                procStartInfo.Verb = "runas";
                using (Process process = Process.Start(procStartInfo))
                using (System.IO.StreamReader reader = process.StandardOutput)
                {
                    // The output is read to the end so the call waits for netsh to finish. The
                    // text itself is discarded, so a failed delete, for example when there is no
                    // binding yet, goes unnoticed.
                    string result = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Removing binding from certificate failed:" + ex.Message);
            }
        }

        /// <summary>
        /// Builds a 2-year, SHA512-signed, RSA 2048 server-auth certificate through CertEnroll,
        /// installs it into the machine store, and returns it loaded from a password-less PFX.
        /// </summary>
        public static System.Security.Cryptography.X509Certificates.X509Certificate2 CreateSelfSignedCertificate(string subjectName)
        {
            try
            {
                LoggerSimple.LogInfo("Creating certificate with subject name:" + subjectName);

                // create DN for subject and issuer
                var dname = new CERTENROLLLib.CX500DistinguishedName();
                dname.Encode("CN=" + subjectName, CERTENROLLLib.X500NameFlags.XCN_CERT_NAME_STR_NONE);

                // create a new private key for the certificate
                CERTENROLLLib.CX509PrivateKey privateKey = new CERTENROLLLib.CX509PrivateKey();
                privateKey.ProviderName = "Microsoft Base Cryptographic Provider v1.0";
                // Machine context puts the key in the machine key set, so it can be used for a
                // binding that does not belong to the current user.
                privateKey.MachineContext = true;
                privateKey.Length = 2048;
                privateKey.KeySpec = CERTENROLLLib.X509KeySpec.XCN_AT_SIGNATURE; // use is not limited
                // The key can be exported in plaintext, which CreatePFX further down depends on.
                privateKey.ExportPolicy = CERTENROLLLib.X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_PLAINTEXT_EXPORT_FLAG;
                privateKey.Create();

                // Use the stronger SHA512 hashing algorithm
                var hashobj = new CERTENROLLLib.CObjectId();
                hashobj.InitializeFromAlgorithmName(CERTENROLLLib.ObjectIdGroupId.XCN_CRYPT_HASH_ALG_OID_GROUP_ID,
                                                     CERTENROLLLib.ObjectIdPublicKeyFlags.XCN_CRYPT_OID_INFO_PUBKEY_ANY,
                                                     CERTENROLLLib.AlgorithmFlags.AlgorithmFlagsNone, "SHA512");

                // Create a required Server Authentication EKU:
                var oid = new CERTENROLLLib.CObjectId();
                // This OID is the Server Authentication EKU that HTTPS servers require.
                oid.InitializeFromValue("1.3.6.1.5.5.7.3.1");
                var oidlist = new CERTENROLLLib.CObjectIds();
                oidlist.Add(oid);
                var eku = new CERTENROLLLib.CX509ExtensionEnhancedKeyUsage();
                eku.InitializeEncode(oidlist);

                // Note: Server Authentication certificate cannot sign other certificates
                //  to restrict further inappropriate use.
                //  We don’t need to explicitly create a Key Usage extension.

                // create the self signing request
                var cert = new CERTENROLLLib.CX509CertificateRequestCertificate();
                // The empty string means no template is used.
                cert.InitializeFromPrivateKey(CERTENROLLLib.X509CertificateEnrollmentContext.ContextMachine, privateKey, "");
                cert.Subject = dname;
                cert.Issuer = dname;
                // Local time; the certificate is valid from creation until creation plus 2 years.
                // After that, CreateCertificateIfNotExists no longer reuses it and makes a new one.
                cert.NotBefore = DateTime.Now;
                // expiration date
                cert.NotAfter = DateTime.Now.AddYears(2); 
                cert.X509Extensions.Add((CERTENROLLLib.CX509Extension)eku); // add the EKU
                cert.HashAlgorithm = hashobj; // Specify the hashing algorithm

                // Subject Alternate Name:
                var altname = new CERTENROLLLib.CX509ExtensionAlternativeNames();
                var objAlternativeName = new CERTENROLLLib.CAlternativeName();
                var objAlternativeNames = new CERTENROLLLib.CAlternativeNames();
                // Browsers match the host against the SAN and not the CN, so the DNS name has to
                // be repeated here.
                objAlternativeName.InitializeFromString(CERTENROLLLib.AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME, subjectName);
                objAlternativeNames.Add(objAlternativeName);
                altname.InitializeEncode(objAlternativeNames);

                cert.X509Extensions.Add((CERTENROLLLib.CX509Extension)altname); // add the alt name extension

                cert.Encode(); // encode the certificate

                // Do the final enrollment process
                var enroll = new CERTENROLLLib.CX509Enrollment();
                enroll.InitializeFromRequest(cert); // load the certificate
                enroll.CertificateFriendlyName = subjectName; // Optional: add a friendly name

                // Installing your own request as the response is how CertEnroll produces a
                // self-signed certificate; AllowUntrustedCertificate is needed because no CA signs
                // it.
                string csr = enroll.CreateRequest(CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64); // Output the request in base64
                
                // and install it back as the response
                enroll.InstallResponse(CERTENROLLLib.InstallResponseRestrictionFlags.AllowUntrustedCertificate,
                                       csr, CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64, ""); // no password

                // Exported with an empty password, which must match the "" passed to the
                // X509Certificate2 constructor.
                string cs = enroll.CreatePFX("", CERTENROLLLib.PFXExportOptions.PFXExportChainWithRoot, CERTENROLLLib.EncodingType.XCN_CRYPT_STRING_BASE64);

                LoggerSimple.LogInfo("Certificate creation success:" + subjectName);
                // instantiate the target class with the PKCS#12 data (and the empty password)
                return new System.Security.Cryptography.X509Certificates.X509Certificate2(
                    System.Convert.FromBase64String(cs), "",System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Creating certificate has error :" + ex.Message);
                // "throw ex" resets the stack trace to this line.
                throw ex;
            }
        }
    }
}
