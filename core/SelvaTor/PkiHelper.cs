/*
 * Keeps an RSA key pair in a self-signed certificate, stored as a password-protected PFX file plus
 * an exported public certificate file. The constructor creates the data folder and generates both
 * files when the public certificate is missing. It then loads the PFX and checks that a short
 * encrypt-decrypt round trip returns its input. Encryption and signature checks use the public
 * key; decryption and signing use the private key.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.IO;
using ZNLogManager;

namespace SelvaTor
{
    public class PkiHelper
    {
        /// <summary>
        /// Both key files live in a folder under the application's base directory, so they belong
        /// to the installation rather than to a user profile.
        /// </summary>
        private static string keyLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private static string privateKeyStoreFile = "bralafenDesktopApp.pfx";
        private static string publicKeyStoreFile = "bralafenDesktopApp.crt";
        private static string CERT_SUBJECT = "CN=cloud,CN=manager,DC=bralafen,DC=example";
        private static string insecurePassword = "<PFX_PASSWORD>";

        private X509Certificate2 X509CertificateBralafen { get; set; }

        private PublicKey MyBralafenPublicKey { get; set; }

        private static ILogger logger = LoggerManager.getLogger(typeof(PkiHelper));

        public PkiHelper()
        {
            ensureKeyDataGenerated();
        }

        private void ensureKeyDataGenerated()
        {
            if (!Directory.Exists(keyLocation))
            {
                Directory.CreateDirectory(keyLocation);
            }

            // Only the public certificate file is checked for; the PFX is loaded below either way.
            if (!File.Exists(Path.Combine(keyLocation, publicKeyStoreFile)))
            {
                generateCerts();
            }

            #region Test code to check certs working
            // Load and round-trip failures are only logged, so construction still succeeds; if the
            // PFX cannot be loaded, the certificate properties stay null and later calls fail.
            try
            {
                X509CertificateBralafen = new X509Certificate2(Path.Combine(keyLocation, privateKeyStoreFile), insecurePassword);
                this.MyBralafenPublicKey = X509CertificateBralafen.PublicKey;

                byte[] encryptedKey = encryptData(Encoding.UTF8.GetBytes("ttt"));
                byte[] decryptedKey = decryptData(encryptedKey);

                if (new string(Encoding.UTF8.GetChars(decryptedKey)) != "ttt")
                {
                    throw new Exception("Encryption certificate is not correct");
                }
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Startup", "Failed to check certificate", e);
            }
            #endregion            
        }

        /// <summary>
        /// Uses RSA with PKCS#1 v1.5 padding (false selects it instead of OAEP), so the input can
        /// be at most the key's modulus size less 11 bytes.
        /// </summary>
        public byte[] encryptData(byte[] odata)
        {
            return ((RSACryptoServiceProvider)this.MyBralafenPublicKey.Key).Encrypt(odata, false); ;
        }

        public byte[] decryptData(byte[] odata)
        {
            try
            {
                return ((RSACryptoServiceProvider)X509CertificateBralafen.PrivateKey).Decrypt(odata, false);
            }
            catch (Exception e)
            {
                logger.Error("Failed to decrypt data: " + e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Hashes with SHA-1 and signs with the private key; verifyData checks such a signature
        /// against the same certificate's public key.
        /// </summary>
        public byte[] signData(byte[] odata)
        {
            return ((RSACryptoServiceProvider)X509CertificateBralafen.PrivateKey).SignData(odata, new SHA1CryptoServiceProvider());
        }

        public bool verifyData(byte[] odata, byte[] signature)
        {
            return ((RSACryptoServiceProvider)MyBralafenPublicKey.Key).VerifyData(odata, new SHA1CryptoServiceProvider(), signature);
        }

        private void generateCerts()
        {
            try
            {                
                DateTime notBefore = DateTime.Now;
                DateTime notAfter = notBefore.AddYears(10);                

                byte[] pfxData = Certificate.CreateSelfSignCertificatePfx(CERT_SUBJECT, notBefore, notAfter, insecurePassword);
                File.WriteAllBytes(Path.Combine(keyLocation, privateKeyStoreFile), pfxData);

                var x509File = new X509Certificate2(pfxData, insecurePassword);
                // Exports only the certificate and its public key, without the private key, for
                // the .crt file.
                byte[] publicKeyBytes = x509File.Export(X509ContentType.Cert);
                File.WriteAllBytes(Path.Combine(keyLocation, publicKeyStoreFile), publicKeyBytes);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Startup", "Failed to generate certificate", ex);
            }
        }

        /// <summary>
        /// Overwrites both key files, but this instance keeps using the certificate it loaded at
        /// construction until a new PkiHelper is created.
        /// </summary>
        public void generateNewKeys()
        {
            generateCerts();
        }


    }
}
