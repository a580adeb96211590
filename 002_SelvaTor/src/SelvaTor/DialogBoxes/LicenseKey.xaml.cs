/*
 * A license dialog asks for an email address and a key, checks the key locally with
 * License.isValid, and saves a valid license through PersistSetting. When RequireLicense is set,
 * closing or unloading the dialog without a valid key shuts the application down. A trial key
 * request runs on a BackgroundWorker that sends an HTTP GET with the escaped email to the license
 * server. The server address can be overridden by the license_key_server app setting, and the
 * response body is shown to the user. The Save and trial buttons are enabled only while the
 * entered email passes a simple format check.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using System.IO;
using System.Configuration;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
namespace SelvaTor.DialogBoxes
{
    /// <summary>
    /// Interaction logic for LicenseKey.xaml
    /// </summary>
    public partial class LicenseKey : Window
    {
        /// <summary>
        /// Set to true only after a key passes validation; the Unloaded and Closing handlers read
        /// it to decide whether to shut the application down.
        /// </summary>
        private bool validKey = false;
        private License oldLicense;
        private BackgroundWorker licenseBackgorundWorker = new BackgroundWorker();
        /// <summary>
        /// Default endpoint; bw_DoWork replaces it with the configured value when that value is not
        /// blank.
        /// </summary>
        private String lmserver = "https://www.vendor.example/lm/trialkey";
        public LicenseKey()
        {
            InitializeComponent();
            // Defaults to true, so the dialog ends the application unless a caller turns this off
            // after construction.
            RequireLicense = true;
            //--use background worker for testing connection----
            licenseBackgorundWorker.DoWork += new DoWorkEventHandler(bw_DoWork);
            licenseBackgorundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            PersistSetting setting = PersistSetting.getInstance();
            String key = textBoxLicenseKey.Text;
            License license = new License(textBoxEmail.Text, key);
            // Validation is local; on failure the message includes the license's ExpireDate.
            if (license.isValid())
            {
                setting.SaveLicense(license);
                MessageBox.Show("Valid key entered.", "Valid key entered",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                // Set before Close so Window_Closing sees a valid key and does not shut the
                // application down.
                validKey = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Invalid key entered, please visit www.vendor.example to obtain license key. " +
                    "Expired on: " + license.ExpireDate,
                    "Invalid key entered",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void textBoxLicenseKey_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!validKey && RequireLicense)
            {
               Application.Current.Shutdown();
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Pressing Enter raises the Save button's Click event, so Enter behaves like
                // clicking Save.
                buttonSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!validKey && RequireLicense)
            {
                Application.Current.Shutdown();
            }
        }

        public bool RequireLicense { set; get; }

        private void buttonRequestTrial_Click(object sender, RoutedEventArgs e)
        {
            string email = textBoxEmail.Text;
            if (isValidEMail(email))
            {
                requestTrialLicenseKey(email);
            }
            else
            {
                MessageBox.Show("Please enter a valid email address to request a trial license key");
            }
        }
        /// <summary>
        /// With no SSL policy errors the certificate is accepted. Otherwise it is accepted only
        /// when the issuer name equals one fixed string exactly, and any other issuer is rejected.
        /// </summary>
        public bool AcceptBralafenCertificate(Object sender, X509Certificate X509Certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            if (X509Certificate.Issuer == "E=support@vendor.example, CN=www.vendor.example, OU=IT, O=Vendor, L=Springfield, S=CA, C=US")
             {
                 return true;
             }
             else
             {
                 return false;
             }
        }

        private void requestTrialLicenseKey(string email)
        {
            // The button stays disabled until bw_RunWorkerCompleted runs. This keeps
            // RunWorkerAsync from being called while the worker is busy, which would throw
            // InvalidOperationException.
            buttonRequestTrial.IsEnabled = false;
            TextblockHelp.Text = "Sending license key request to Bralafen, please wait a second";
            licenseBackgorundWorker.RunWorkerAsync(email);
        }

        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result holds either the server's response body or the failure text that bw_DoWork
            // sets in its catch.
            MessageBox.Show((String)e.Result);
            TextblockHelp.Text = "Please enter your email to request or verify a license key";
            buttonRequestTrial.IsEnabled = true;
        }

        void bw_DoWork(object sender, DoWorkEventArgs be)
        {
            BackgroundWorker bw = (BackgroundWorker)sender;

            //---accept valid certificates and the license server's own certificate
            ServicePointManager.ServerCertificateValidationCallback = AcceptBralafenCertificate;

             try
             {
                 // An error while reading configuration is ignored, and the current server address
                 // stays in use.
                 String server = ConfigurationManager.AppSettings["license_key_server"];
                 if (!String.IsNullOrWhiteSpace(server))
                 {
                     lmserver = server;
                 }
             }
             catch (Exception e)
             {
             }
             
             try
             {
                 HttpWebRequest request = (HttpWebRequest)WebRequest.Create(lmserver + "?email=" + Uri.EscapeDataString((String)be.Argument));
                 request.KeepAlive = false;
                 request.Method = "GET";
                 HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                 StreamReader readStream = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8);
                 // The whole body is decoded as UTF-8 and passed on unchanged as the message to
                 // display.
                 String key = readStream.ReadToEnd();
                 be.Result = key;
             }
             catch (Exception e)
             {
                 LoggerSimple.LogError("License", "Failed to request trial key.", e);
                 be.Result = "Failed to connect to Bralafen license server";
             }
       }

        private void textBoxEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            buttonRequestTrial.IsEnabled = isValidEMail(textBoxEmail.Text);
            // Save additionally requires a key longer than two characters;
            // textBoxLicenseKey_TextChanged applies the same rule so that either field can change
            // it.
            buttonSave.IsEnabled = isValidEMail(textBoxEmail.Text) && textBoxLicenseKey.Text.Length > 2;
        }

        private bool isValidEMail(String em)
        {
            int atIndex = em.IndexOf('@');
            if (atIndex < 1)
            {
                return false;
            }

            String postFix = em.Substring(atIndex);
            if (postFix.Length < 3)
            {
                return false;
            }

            if (postFix.IndexOf('.') < 0)
            {
                return false;
            }
            return true;
        }

        private void textBoxLicenseKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            buttonSave.IsEnabled = isValidEMail(textBoxEmail.Text) && textBoxLicenseKey.Text.Length > 2;
        }

        public License OldLicense
        {
            get { return oldLicense; }
            set { oldLicense = value; }
        }
    }
}
