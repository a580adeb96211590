/*
 * Loads and stores the license as an encrypted, hidden file in a per-user application-data folder,
 * through one lazily created instance. getLicense creates the folder if needed. When no license
 * file exists, it builds a default License, writes it through SaveLicense and returns it.
 * Otherwise it decrypts the file bytes with Crypto and parses the result into a License.
 * SaveLicense encrypts the license's ToString text and replaces the file.
 */
using System;
using System.IO;

namespace SelvaTor
{
    public class PersistSettingCommon
    {
        private static PersistSettingCommon s_instance = null;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call.
        /// </summary>
        public static PersistSettingCommon getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new PersistSettingCommon();
            }

            return s_instance;
        }       

        string licenseFileName = "znconfig.dat";
        string licenseMigratedFileName = "znconfigmigrated.dat";
        string newLicenseFileName = "znconfignew.dat";

        public License getLicense()
        {
            var fileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bralafen");
            if (!Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }
              

            var licenseFile = Path.Combine(fileFolder, licenseFileName);
            if (!File.Exists(licenseFile))
            {
                LoggerSimple.LogInfo("License file does not exist");
                // if not than freate license and save
                License lic2 = new License();
                SaveLicense(lic2);
                // The new license is returned even if saving failed, because SaveLicense logs and
                // swallows its errors.
                return lic2;
            }
            

            LoggerSimple.LogInfo("Parsing license file");
            var cryptostring = File.ReadAllBytes(licenseFile);
            License li = new License(Crypto.decrypt(cryptostring));
            LoggerSimple.LogInfo("License Key: Start=" + li.StartDate + ". Expire=" + li.ExpireDate + ". License is for: " + li.EMail);
            return li;

        }

        public void SaveLicense(License lc)
        {
            try
            {
                var fileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bralafen");
                if (!Directory.Exists(fileFolder))
                {
                    Directory.CreateDirectory(fileFolder);
                }
                
                var licenseFile = Path.Combine(fileFolder, licenseFileName);
                byte[] arr = Crypto.encryptToBytes(lc.ToString());

                // Each save marks the file hidden, and overwriting a hidden file this way throws
                // UnauthorizedAccessException, so the old file is deleted before the new bytes are
                // written.
                if (File.Exists(licenseFile))
                {
                    File.Delete(licenseFile);
                }
                    
                File.WriteAllBytes(licenseFile, arr);               
                File.SetAttributes(licenseFile, File.GetAttributes(licenseFile) | FileAttributes.Hidden);               
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Bralafen", "Failed to save license on system", ex);
            }

        }        
    }
}
