/*
 * A WPF dialog that takes an email and license key, builds a License from them and, if it
 * validates, saves it through PersistSetting and closes. While RequireLicense is true, closing or
 * unloading the dialog without a valid key shuts the whole application down. The Save button is
 * enabled only while both inputs pass simple checks.
 */
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    public partial class LicenseKey : Window
    {
        #region "Privates"
        /// <summary>
        /// Set only after a successful save, so the close and unload handlers can tell a normal
        /// close from an abandoned one.
        /// </summary>
        private bool validKey;
        #endregion

        public License OldLicense { get; set; }

        public LicenseKey()
        {
            InitializeComponent();
            // Defaults to mandatory; callers can clear it after construction so the dialog can be
            // dismissed without ending the app.
            RequireLicense = true;
        }


        #region Events
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            var psn = PersistSetting.getInstance();
            string licenseKey = textBoxLicenseKey.Text;
            License license = new License(textBoxEmail.Text, licenseKey);
            if (license.isValid())
            {
                psn.SaveLicense(license);
                MessageBox.Show("Valid key entered.", "Valid key entered", MessageBoxButton.OK, MessageBoxImage.Information);
                // Must be set before Close(), because Close raises Window_Closing, which would
                // otherwise shut the application down.
                validKey = true;
                Close();
            }
            else
            {
                MessageBox.Show(string.Format("Invalid key entered, please visit www.bralafen.example to obtain license key. Expired on: {0}", license.ExpireDate), "Invalid key entered", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void textBoxLicenseKey_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!validKey && RequireLicense)
                Application.Current.Shutdown();
        }

        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter is routed as a Save click, so it runs the same validation path as the button.
            if (e.Key == System.Windows.Input.Key.Return)
                buttonSave.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Paired with the Unloaded handler, so leaving without a valid key by either route
            // ends the app.
            if (!validKey && RequireLicense)
                Application.Current.Shutdown();
        }


        public bool RequireLicense { get; set; }

        /// <summary>
        /// Accepts a server certificate only when TLS validation reported no policy errors at all.
        /// </summary>
        public bool AcceptBralafenCertificate(object sender, X509Certificate X509Certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // If the certificate is a valid, signed certificate, return true.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MessageBox.Show((string)e.Result);
        }

        private void textBoxEmail_TextChanged(object sender, TextChangedEventArgs e) {
            // Both TextChanged handlers recompute the same rule, so typing order does not matter.
            // For example, a valid email with key "ab" keeps Save disabled, and "abc" enables it.
            buttonSave.IsEnabled = AdUtil.isValidEmailAddress(textBoxEmail.Text) && textBoxLicenseKey.Text.Length > 2;
        }

        private void textBoxLicenseKey_TextChanged(object sender, TextChangedEventArgs e) {
            buttonSave.IsEnabled = AdUtil.isValidEmailAddress(textBoxEmail.Text) && textBoxLicenseKey.Text.Length > 2;
        }
        #endregion
    }
}
