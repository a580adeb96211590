/*
 * Lets the user enter an email and a license key, checks the key and stores it, and ends the
 * application if the window closes without a valid key while one is required. The constructor
 * reads the stored license and shows either the days left or the date it expired. parseOldLicense
 * checks a typed key against the typed email, saves it on success and sets validKey.
 * Window_Closing reads validKey together with RequireLicense. A caller can use
 * OnlineRejectionReason to mark the license invalid and show the reason.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using TorbeTro;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for LicenseKey.xaml
    /// </summary>
    public partial class LicenseKey : Window
    {
        public License OldLicense { get; set; }
        private bool validKey;
        
        public LicenseKey()
        {
            InitializeComponent();
            // Starts true, so closing the window without a valid key ends the application unless a
            // caller sets this to false after construction.
            RequireLicense = true;

            License license = PersistSettingCommon.getInstance().getLicense();
            // If the stored license is not valid, validKey keeps its default of false, so closing
            // the window would shut the application down.
            if (license.isValid())
            {
                this.textBoxEmail.Text = license.EMail;
                // For example, a trial license with 30 days left shows "Your license will expire
                // in 30 days. Trial: True".
                licenseAgeText.Text = "Your license will expire in " + license.daysToExpiration().ToString() + (license.trial ? " days. Trial: True" : " days.");
                this.validKey = true;
            }
            else
            {
                licenseAgeText.Text = "License is not valid: Expired on " + license.ExpireDate.ToShortDateString() + ", please click Buy/Renew button or visit bralafen.com to renew.";
            }
        }

        private async void button1_Click(object sender, RoutedEventArgs e)
        {
            PersistSettingCommon oldPersistSetting = PersistSettingCommon.getInstance();
            await parseOldLicense(textBoxLegacyLicense.Text);
        }

        private async Task parseOldLicense(string licenseText)
        {
            PersistSetting persistSetting = PersistSetting.getInstance();
            License newLicense = new License();
            // The email comes from textBoxEmail and the key from the given text, and the returned
            // flag alone decides which branch runs.
            bool retVal = newLicense.parseRawLicense(textBoxEmail.Text, licenseText);
            if (retVal)
            {
                MessageBox.Show("Valid key entered, you can close this dialog now.", "Valid key entered", MessageBoxButton.OK, MessageBoxImage.Information);
                this.validKey = true;
                licenseAgeText.Text = "Your license will expire in " + newLicense.daysToExpiration().ToString() + (newLicense.trial ? " days. Trial: True" : " days.");
                // The license is saved only on success; a failed parse saves nothing.
                persistSetting.SaveLicense(newLicense);
            }
            else
            {
                // Clears any earlier valid state, including one set from the stored license, so a
                // rejected key makes closing the window end the application again.
                this.validKey = false;
                MessageBox.Show("Invalid license or Invalid key entered, please visit www.bralafen.com to obtain license key.", "Invalid key entered", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void textBoxLicenseKey_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Pressing Enter raises Click on buttonSave as if the button had been pressed.
                buttonSave.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Shutdown is requested but the close is not cancelled, so the window still closes.
            if (!validKey && this.RequireLicense)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }

        public bool RequireLicense { get; set; }

        /// <summary>
        /// Write-only: assigning a reason also marks the key invalid, so the shutdown rule in
        /// Window_Closing applies again.
        /// </summary>
        public string OnlineRejectionReason
        {
            set
            {
                this.validKey = false;
                licenseAgeText.Text = "License is not valid: " + value + " Please enter a valid license key below, or click Buy/Renew to renew.";
            }
        }

        public bool AcceptBralafenCertificate(object sender, X509Certificate X509Certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts the server certificate only when SSL policy validation reported no errors;
            // the signature fits RemoteCertificateValidationCallback.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is cast to string, so a non-null result of another type throws
            // InvalidCastException here.
            MessageBox.Show((String)e.Result);
        }

        private void textBoxEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Save stays disabled until AdUtil accepts the email, so the button cannot submit a
            // key without a well-formed address.
            buttonSave.IsEnabled = AdUtil.isValidEmailAddress(textBoxEmail.Text);
        }

        private void buttonBuy_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute must be true for a URL to open in the default browser, because on
            // .NET Core and later the default is false.
            Process.Start(new ProcessStartInfo("https://www.bralafen.com/productandservices") {

                UseShellExecute = true
            });

        }
    }
}
