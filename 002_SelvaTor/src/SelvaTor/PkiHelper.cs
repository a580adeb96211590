/*
 * Manages an RSA certificate pair stored in a data folder beside the application and uses it to
 * encrypt, decrypt, sign and verify byte arrays. Construction creates the folder and generates a
 * self-signed PFX with its public CRT when the CRT is missing. It then loads the PFX and checks
 * that encrypting and decrypting a short test string returns the same text. Encryption and
 * verification use the public key, while decryption and signing use the private key. Both keys
 * come from the certificate loaded at startup, so every crypto method depends on that load having
 * succeeded.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ZNLogManager;

namespace SelvaTor
{
    public class PkiHelper
    {
        /// <summary>
        /// These locations are static, so all instances read and write the same two files.
        /// </summary>
        static string keyLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        static string privateKeyStoreFile = "bralafenDesktopApp.pfx";
        static string publicKeyStoreFile = "bralafenDesktopApp.crt";
        
        static string CERT_SUBJECT = "CN=cloud,CN=manager,DC=bralafen,DC=com";
        static string insecurePassword = "CHANGE_ME_PFX_PASSWORD";

        X509Certificate2 X509CertificateBralafen { get; set; }
        PublicKey MyBralafenPublicKey { get; set; }

        private static ILogger logger = ZNLogManager.LoggerManager.getLogger(typeof(PkiHelper));

        public PkiHelper()
        {
            ensureKeyDataGenerated();
        }

        private void ensureKeyDataGenerated()
        {
            if (Directory.Exists(keyLocation) == false)
            {
                Directory.CreateDirectory(keyLocation);
            }

            // Only the CRT is tested, so a present CRT with a missing PFX skips generation and the
            // load below fails.
            if (!File.Exists(Path.Combine(keyLocation, publicKeyStoreFile)))
            {
                generateCerts();
            }

            try
            {
                X509CertificateBralafen = new X509Certificate2(
                    Path.Combine(keyLocation, privateKeyStoreFile),
                    insecurePassword);

                MyBralafenPublicKey = X509CertificateBralafen.PublicKey;

                byte[] testBytes = Encoding.UTF8.GetBytes("ttt");

                byte[] encryptedTest = encryptData(testBytes);
                byte[] recryptedTest = decryptData(encryptedTest);

                char[] recryptedChar = Encoding.UTF8.GetChars(recryptedTest);
                string resultstr = new string(recryptedChar);
                if (resultstr != "ttt")
                {
                    throw new Exception("Encryption certificate is not correct");
                }
            }
            catch (Exception exc)
            {
                // Startup failures are logged, not thrown, so the key properties may stay null and
                // later crypto calls then fail with a NullReferenceException.
                LoggerSimple.LogError("Startup", "Failed to check certificate", exc);
            }
        }

        public byte[] encryptData(byte[] odata)
        {
            RSACryptoServiceProvider rsaCSP = (RSACryptoServiceProvider)MyBralafenPublicKey.Key;
            // Passing false selects PKCS#1 v1.5 padding, which limits input to the key size in
            // bytes minus 11, e.g. 245 bytes for a 2048-bit key.
            byte[] encryptData = rsaCSP.Encrypt(odata, false);
            return encryptData;
        }

        public byte[] decryptData(byte[] odata)
        {
            try
            {
                RSACryptoServiceProvider rsaCSP = (RSACryptoServiceProvider)X509CertificateBralafen.PrivateKey;
                byte[] decryptData = rsaCSP.Decrypt(odata, false);
                return decryptData;
            }
            catch (Exception exc)
            {
                logger.Error("Failed to decrypt data: " + exc.Message, exc);
                // Logs the failure and rethrows, so callers still see the original exception.
                throw;
            }
        }

        public byte[] signData(byte[] odata)
        {
            RSACryptoServiceProvider rsaCSP = 
                (RSACryptoServiceProvider)X509CertificateBralafen.PrivateKey;
            // Hashes the data with SHA-1 and signs the hash with the private key; verifyData
            // checks that signature with the public key.
            byte[] signData = rsaCSP.SignData(odata, new SHA1CryptoServiceProvider());
            return signData;
        }

        public bool verifyData(byte[] odata, byte[] signature)
        {
            RSACryptoServiceProvider rsaCSP = (RSACryptoServiceProvider)
                MyBralafenPublicKey.Key;

            bool ret = rsaCSP.VerifyData(odata,
                new SHA1CryptoServiceProvider(), signature);

            return ret;
        }

        private void generateCerts()
        {
            try
            {
                DateTime notBefore = DateTime.Now;
                // The certificate is valid for ten years from the moment of generation.
                DateTime notAfter = notBefore.AddYears(10);

                byte[] fullpfx = Certificate.CreateSelfSignCertificatePfx(
                    CERT_SUBJECT,
                    notBefore,
                    notAfter,
                    insecurePassword
                );

                // Full private key in this file.
                File.WriteAllBytes(Path.Combine(keyLocation, privateKeyStoreFile), fullpfx);

                X509Certificate2 cert = new X509Certificate2(fullpfx, insecurePassword);

                // Exporting as Cert keeps only the public certificate, without the private key.
                byte[] crt = cert.Export(X509ContentType.Cert);

                // Public key here.
                File.WriteAllBytes(Path.Combine(keyLocation, publicKeyStoreFile), crt);

            }
            catch (Exception exc)
            {
                LoggerSimple.LogError("Startup", "Failed to generate certificate", exc);
            }
        }

        public void generateNewKeys()
        {
            // Overwrites both files, then reloads the certificate and repeats the self-test.
            generateCerts();
            ensureKeyDataGenerated();
        }
    }
}
