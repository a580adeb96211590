/*
 * Runs the license dialog. On opening it loads the stored license and shows either the days left
 * or the expiry date. Saving parses the email and pasted key text, stores a valid license and
 * updates the message. Closing while no valid key is held and RequireLicense is true shuts down
 * the whole application. The email box enables the save button, Enter triggers save, and
 * OnlineRejectionReason lets a caller mark the license invalid and show the reason.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for LicenseKey.xaml
    /// </summary>
    public partial class LicenseKey : Window
    {
        /// <summary>
        /// Set by a valid stored license or a successful parse, and cleared by a failed parse or an
        /// online rejection. It is read only when the window closes.
        /// </summary>
        private bool validKey = false;
        public LicenseKey()
        {
            InitializeComponent();
            // Defaults to true, so a caller that wants the dialog closable without a key must set
            // it to false after construction.
            RequireLicense = true;
            License l = PersistSettingCommon.getInstance().getLicense();
            if (l.isValid())
            {
                this.textBoxEmail.Text = l.EMail;
                // For example, a trial with 30 days left shows "Your license will expire in 30
                // days. Trial: True".
                licenseAgeText.Text = "Your license will expire in " + l.daysToExpiration().ToString() + (l.trial ? " days. Trial: True" : " days.");
                validKey = true;
            }
            else
            {
                licenseAgeText.Text = "License is not valid: Expired on " + l.ExpireDate.ToShortDateString() + ", please click Buy/Renew button or visit vendor.example to renew.";
            }
        }
        public License OldLicense { set; get; }

#pragma warning disable 1998 // Async method lacks 'await' operators and will run synchronously
        private async void button1_Click(object sender, RoutedEventArgs e)
        {
            PersistSettingCommon suc = PersistSettingCommon.getInstance();
            await parseOldLicense(textBoxLegacyLicense.Text);
        }

        private async Task parseOldLicense(string licenseText)
        {
            PersistSetting instance = PersistSetting.getInstance();
            License lResult = new License();

            // parseRawLicense receives both the email and the pasted text. Only a true result
            // marks the key valid and saves the license.
            if (lResult.parseRawLicense(this.textBoxEmail.Text, licenseText))
            {
                MessageBox.Show("Valid key entered, you can close this dialog now.", "Valid key entered", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                validKey = true;
                licenseAgeText.Text = "Your license will expire in " + lResult.daysToExpiration().ToString() + (lResult.trial ? " days. Trial: True" : " days.");
                // Saved through PersistSetting, while the constructor reads through
                // PersistSettingCommon.
                instance.SaveLicense(lResult);
            }
            else
            {
                validKey = false;
                MessageBox.Show("Invalid license or Invalid key entered, please visit www.vendor.example to obtain license key.", "Invalid key entered", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void textBoxLicenseKey_Unloaded(object sender, RoutedEventArgs e)
        {
        } 
        private void  OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Raising Click on buttonSave runs whatever handler the window attaches to it, so
                // Enter acts like pressing save.
                buttonSave.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.validKey && RequireLicense)
            {
                // Shutdown ends the whole application, not only this window.
                System.Windows.Application.Current.Shutdown();
            }
        }
        public bool RequireLicense { get; set; }
        /// <summary>
        /// Write-only: setting it always marks the key invalid, so closing afterwards shuts down
        /// the application if RequireLicense is true.
        /// </summary>
        public string OnlineRejectionReason { set 
            {
                validKey = false;
                licenseAgeText.Text = "License is not valid: "+ value + " Please enter a valid license key below, or click Buy/Renew to renew.";
            }
        }

        /// <summary>
        /// Matches the RemoteCertificateValidationCallback signature and accepts a server
        /// certificate only when there are no SSL policy errors.
        /// </summary>
        public bool AcceptBralafenCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate X509Certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

#pragma warning restore 1998

        private void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // e.Result must be a string, or the cast throws.
            MessageBox.Show((string)e.Result);
        }

        private void textBoxEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Save stays disabled until the email passes AdUtil.isValidEmailAddress.
            buttonSave.IsEnabled = AdUtil.isValidEmailAddress(this.textBoxEmail.Text);
        }

        private void buttonBuy_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute opens the purchase page in the default browser.
            Process.Start(new ProcessStartInfo("https://www.vendor.example/productandservices") { UseShellExecute = true });
        }
    }
}
