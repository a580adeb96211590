/*
 * Finds or creates a self-signed certificate whose subject is this machine's local IP address in
 * the local machine root store, and records its thumbprint in a shared static property. It can
 * also delete an HTTPS port binding by running netsh. CreateCertificateIfNotExists reuses a
 * matching certificate that is valid now. If there is none, CreateCertificateAndAddToStore builds
 * one through CreateSelfSignedCertificate using the certificate enrollment COM API, stores it and
 * saves its thumbprint. CertificateThumbnailPrint stays null until one of those two methods has
 * run.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using CERTENROLLLib;

#pragma warning disable CA1416

namespace SelvaTor {
    internal class HttpCertificate
    {
        public static void CreateCertificateIfNotExists()
        {
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            // FindBySubjectName matches the name as a substring of the subject, and validOnly
            // false skips chain validation. The second Find then keeps only certificates whose
            // validity period covers the current time.
            X509Certificate2Collection certs = store.Certificates.Find(X509FindType.FindBySubjectName, HttpCertificate.CertificateName, false);
            certs = certs.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
            store.Close();
            if (certs.Count > 0)
            {
                // When several certificates qualify, the first one in the collection is used.
                HttpCertificate.CertificateThumbnailPrint = certs[0].Thumbprint;
                return;
            }
            // Each call that finds no valid match adds another certificate to the store.
            CreateCertificateAndAddToStore();
        }

        public static void CreateCertificateAndAddToStore()
        {
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            X509Certificate2 cert = HttpCertificate.CreateSelfSignedCertificate(HttpCertificate.CertificateName);
            store.Add(cert);
            store.Close();
            // The thumbprint is set only after Add succeeds, so a failed Add leaves the previous
            // value in place.
            HttpCertificate.CertificateThumbnailPrint = cert.Thumbprint;
        }

        public static string CertificateThumbnailPrint
        {
            get;
            set;
        }

        public static string CertificateName
        {
            get
            {
                // The name is looked up again on each read, so if the local IP changes, later
                // lookups miss and a new certificate is created.
                return CloudConnectStatics.GetLocalIPAddress();
            }
        }

        public static X509Certificate2 CreateSelfSignedCertificate(string subjectName)
        {
            try
            {
                LoggerSimple.LogInfo("Creating certificate with subject name:" + subjectName);
                CX500DistinguishedName dn = new CX500DistinguishedName();
                dn.Encode("CN=" + subjectName, X500NameFlags.XCN_CERT_NAME_STR_NONE);
                CX509PrivateKey key = new CX509PrivateKey();
                key.ProviderName = "Microsoft Base Cryptographic Provider v1.0";
                // A machine-context key matches ContextMachine used in InitializeFromPrivateKey
                // below.
                key.MachineContext = true;
                key.Length = 2048;
                key.KeySpec = X509KeySpec.XCN_AT_SIGNATURE;
                // Plaintext export must be allowed for CreatePFX to include the private key.
                key.ExportPolicy = X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_PLAINTEXT_EXPORT_FLAG;
                key.Create();
                var hashobj = new CObjectId();
                hashobj.InitializeFromAlgorithmName(ObjectIdGroupId.XCN_CRYPT_HASH_ALG_OID_GROUP_ID,
                    ObjectIdPublicKeyFlags.XCN_CRYPT_OID_INFO_PUBKEY_ANY,
                    AlgorithmFlags.AlgorithmFlagsNone,
                    "SHA512");
                var serverauthoid = new CObjectId();
                serverauthoid.InitializeFromValue("1.3.6.1.5.5.7.3.1"); // Server Authentication
                var oid = new CObjectIds();
                oid.Add(serverauthoid);
                var ekuExt = new CX509ExtensionEnhancedKeyUsage();
                ekuExt.InitializeEncode(oid);
                var cert = new CX509CertificateRequestCertificate();
                cert.InitializeFromPrivateKey(X509CertificateEnrollmentContext.ContextMachine, key, "");
                cert.Subject = dn;
                // Setting the issuer equal to the subject makes the certificate self-signed.
                cert.Issuer = dn;
                cert.NotBefore = DateTime.Now;
                // After two years FindByTimeValid rejects the certificate, so
                // CreateCertificateIfNotExists replaces it.
                cert.NotAfter = DateTime.Now.AddYears(2);
                cert.X509Extensions.Add((CX509Extension)ekuExt);
                cert.HashAlgorithm = hashobj;
                var SAN = new CX509ExtensionAlternativeNames();
                var altname = new CAlternativeName();
                System.Net.IPAddress ipAddress;
                if (System.Net.IPAddress.TryParse(subjectName, out ipAddress))
                    altname.InitializeFromRawData(AlternativeNameType.XCN_CERT_ALT_NAME_IP_ADDRESS, EncodingType.XCN_CRYPT_STRING_BASE64, Convert.ToBase64String(ipAddress.GetAddressBytes()));
                else
                    altname.InitializeFromString(AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME, subjectName);

                var altnames = new CAlternativeNames();
                altnames.Add(altname);
                SAN.InitializeEncode(altnames);
                cert.X509Extensions.Add((CX509Extension)SAN);

                cert.Encode();

                var enroll = new CX509Enrollment();
                enroll.InitializeFromRequest(cert);
                enroll.CertificateFriendlyName = subjectName;
                // For a self-signed request the encoded request is already the certificate, so
                // installing it as its own response puts it into the machine context.
                // AllowUntrustedCertificate is needed because no trusted issuer exists for it yet.
                string csr = enroll.CreateRequest(EncodingType.XCN_CRYPT_STRING_BASE64);
                enroll.InstallResponse(InstallResponseRestrictionFlags.AllowUntrustedCertificate, csr,
                    EncodingType.XCN_CRYPT_STRING_BASE64, "");
                // The PFX uses an empty password, and the same empty password decodes it at the
                // return.
                string privateKey = enroll.CreatePFX("", PFXExportOptions.PFXExportChainWithRoot,
                    EncodingType.XCN_CRYPT_STRING_BASE64);
                LoggerSimple.LogInfo("Certificate creation success:" + subjectName);
                return new X509Certificate2(
                    System.Convert.FromBase64String(privateKey), "",
                    X509KeyStorageFlags.Exportable);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Creating certificate has error :" + e.Message);
                // Rethrowing after logging lets the caller see the failure, so the store is never
                // changed and no thumbprint is recorded.
                throw e;
            }
        }

        public static void RemoveCertificateBindings(string port)
        {
            try
            {
                LoggerSimple.LogInfo("Removing bindings from the certificate");
                int portNumber;
                // Only a non-negative integer reaches the netsh argument string, so no other text
                // can be added to the command.
                if (!int.TryParse(port, out portNumber) || portNumber < 0)
                {
                    LoggerSimple.LogError("Removing binding from certificate failed: invalid port");
                    return;
                }
                System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo("netsh",
                    "http delete sslcert ipport=0.0.0.0:" + portNumber);
                processInfo.UseShellExecute = false;
                processInfo.RedirectStandardOutput = true;
                processInfo.CreateNoWindow = true;
                processInfo.Verb = "runas";
                using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(processInfo))
                using (System.IO.StreamReader reader = process.StandardOutput)
                {
                    // Reading stdout to the end waits for netsh to finish writing, so the
                    // redirected pipe cannot fill and block it.
                    string output = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Removing binding from certificate failed:" + e.Message);
            }
        }
    }
}
