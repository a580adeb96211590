/*
 * Asks for an email and a license key. It checks the key locally through License and saves a valid
 * key through the PersistSetting singleton, or it asks a web server for a trial key on a
 * BackgroundWorker. While RequireLicense is true, which the constructor sets by default, closing
 * or unloading the dialog without a valid key shuts down the whole application. A trial request
 * disables its button and runs the HTTP GET off the UI thread; the completion handler then shows
 * the returned text and enables the button again. The enabled state of both buttons is recomputed
 * on every edit of either text box.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using ZXLib;
using System.ComponentModel;
using SelvaTor;

namespace SelvaTor.DialogBoxes
{
    public partial class LicenseKey : Window
    {
        /// <summary>
        /// The DoWork and RunWorkerCompleted handlers are attached once, in the constructor, and
        /// the worker is reused for every trial request.
        /// </summary>
        private BackgroundWorker licenseBackgorundWorker = new BackgroundWorker();
        public License OldLicense
        {
            get { return oldLicense; }
            set { oldLicense = value; }
        }
        License oldLicense;
        /// <summary>
        /// Set only after a key passes isValid and has been saved. The close and unload handlers
        /// read it to decide whether to shut down the application.
        /// </summary>
        bool validKey = false;
        bool requireLicense;

        /// <summary>
        /// Default endpoint for trial requests. bw_DoWork replaces it with the license_key_server
        /// app setting when that setting is non-blank.
        /// </summary>
        String lmserver = "https://license.example/lm/trialkey";

        public LicenseKey()
        {
            InitializeComponent();
            RequireLicense = true;           
            licenseBackgorundWorker.DoWork +=
                new DoWorkEventHandler(bw_DoWork);
            licenseBackgorundWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        /// <summary>
        /// Builds a License from the email and key text. On success it saves the license and sets
        /// validKey before calling Close, so Window_Closing does not shut down the application. On
        /// failure the dialog stays open, and the message shows the license's ExpireDate.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
                PersistSetting mSetting = PersistSetting.getInstance();
                String key = textBoxLicenseKey.Text;
                License vLicense = new License(textBoxEmail.Text, key);
                if (vLicense.isValid())
                {                    
                    mSetting.SaveLicense(vLicense);
                    MessageBox.Show("Valid key entered.", "Valid key entered", MessageBoxButton.OK, MessageBoxImage.Information);
                    validKey = true;
                    this.Close();                                        
                }
                else
                {
                    MessageBox.Show(String.Format("Invalid key entered, please visit www.license-vendor.example to obtain license key. Expired on: {0}", vLicense.ExpireDate), "Invalid key entered", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
        }

        /// <summary>
        /// A second shutdown guard alongside Window_Closing. It runs when the key text box leaves
        /// the visual tree.
        /// </summary>
        private void textBoxLicenseKey_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!validKey && RequireLicense) Application.Current.Shutdown();                
        }

        /// <summary>
        /// Pressing Enter raises Save's Click event, so the key goes through the same validation as
        /// a mouse click.
        /// </summary>
        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                buttonSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!validKey && RequireLicense) Application.Current.Shutdown();
        }

        public bool RequireLicense
        {
            get { return requireLicense; }
            set { requireLicense = value; }
        }

        

        /// <summary>
        /// A request is sent only when the email passes isValidEMail; otherwise a prompt is shown
        /// instead.
        /// </summary>
        private void buttonRequestTrial_Click(object sender, RoutedEventArgs e)
        {
            
            String email = textBoxEmail.Text;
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
        /// Decides only by comparing the certificate's Issuer string with one fixed value. The
        /// chain and sslPolicyErrors parameters are not read.
        /// </summary>
        public bool AcceptBralafenCertificate(object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate X509Certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (X509Certificate.Issuer == "E=support@license.example, CN=license.example, OU=IT, O=LicenseVendor, L=Springfield, S=CA, C=US")
            {
                return true; // Good certificate.
            }
            else
                return false;
        }


        /// <summary>
        /// Disables the trial button and shows a wait message before starting the worker. The email
        /// is passed as the DoWork argument.
        /// </summary>
        private void requestTrialLicenseKey(String email)
        {
            buttonRequestTrial.IsEnabled = false;
            TextblockHelp.Text = "Sending license key request to Bralafen, please wait a second";
            licenseBackgorundWorker.RunWorkerAsync(email);
        }
        /// <summary>
        /// Runs on the UI thread after bw_DoWork. e.Result holds either the server's reply text or
        /// the failure message set in bw_DoWork.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MessageBox.Show((String)e.Result);
            TextblockHelp.Text = "Please enter your email to request or verify a license key";
            buttonRequestTrial.IsEnabled = true;
        }
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker w = (BackgroundWorker)sender;
            // Assigns the process-wide ServicePointManager callback, so it also governs any later
            // HTTPS request made in this process, not just this one.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptBralafenCertificate);
            try
            {
                // The config override is optional. A missing or blank setting, or an error while
                // reading it, keeps the current lmserver.
                String lmserverLocal = ConfigurationManager.AppSettings["license_key_server"];
                if (!String.IsNullOrWhiteSpace(lmserverLocal))
                {
                    lmserver = lmserverLocal;
                }
            }
            catch (Exception) { }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(lmserver + "?email=" + Uri.EscapeDataString(Convert.ToString(e.Argument)));
                request.KeepAlive = false;
                request.Method = "GET";
                // GetResponse throws on non-success HTTP status codes, so those cases reach the
                // catch below and produce the generic connection failure message.
                HttpWebResponse myHttpWebResponse = (HttpWebResponse)request.GetResponse();

                StreamReader myStreamReader = new StreamReader(myHttpWebResponse.GetResponseStream(), System.Text.Encoding.UTF8);
                String response = myStreamReader.ReadToEnd();
                e.Result = response;
            }
            catch (Exception ex)
            {
                // Any failure is logged and replaced with a fixed user message, so it never
                // reaches RunWorkerCompleted as e.Error.
                LoggerSimple.LogError("License", "Failed to request trial key.", ex);
                e.Result = "Failed to connect to Bralafen license server";
            }
        }

        /// <summary>
        /// Recomputes both buttons on every email edit. Save also needs a key longer than two
        /// characters.
        /// </summary>
        private void textBoxEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            buttonRequestTrial.IsEnabled = isValidEMail(textBoxEmail.Text);
            buttonSave.IsEnabled = isValidEMail(textBoxEmail.Text) && textBoxLicenseKey.Text.Length > 2;
        }

        private bool isValidEMail(String em)
        {
            int atIndex = em.IndexOf('@');
            if (atIndex < 1) return false;
            String restOfafter = em.Substring(atIndex);
            if (restOfafter.Length < 3) return false;
            if (restOfafter.IndexOf('.') < 0 ) return false;
            return true;
        }

        /// <summary>
        /// Uses the same Save rule as textBoxEmail_TextChanged, so the button reacts to edits in
        /// either box.
        /// </summary>
        private void textBoxLicenseKey_TextChanged(object sender, TextChangedEventArgs e)
        {
            buttonSave.IsEnabled = isValidEMail(textBoxEmail.Text) && textBoxLicenseKey.Text.Length > 2;
        }
        
    }
}
