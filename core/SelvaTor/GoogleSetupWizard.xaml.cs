/*
 * Drives a five-step WPF dialog that sets up a Google service-account connection and hands back a
 * key file path, a delegated admin email and a domain. ShowStep is the single place that shows one
 * step grid, sets the title and decides the state of Back, Next and Finish, so every navigation
 * path goes through it. The private keyFilePath is set only when ValidateKeyFile accepts a JSON
 * key; it gates Next on step 3 and feeds the connection test and the Finish result. Finish copies
 * the trimmed text boxes and that path into the public properties and closes with DialogResult
 * true, and Cancel closes with false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Step-by-step guide that takes a customer from "nothing" to a working Google connection
    /// (Admin SDK + service account + domain-wide delegation), with direct links into the
    /// right pages of the Google Cloud / Admin consoles. Returns the validated key file path,
    /// the delegated admin email and the domain on Finish.
    /// </summary>
    public partial class GoogleSetupWizard : Window
    {
        /// <summary>
        /// Path of the last key file that ValidateKeyFile accepted, or null; every validation
        /// attempt clears it first.
        /// </summary>
        private string keyFilePath;
        /// <summary>
        /// Kept between 1 and 5 by the Back and Next handlers, because ShowStep indexes its titles
        /// array with step - 1.
        /// </summary>
        private int currentStep = 1;

        /// <summary>
        /// Set only in the Finish handler; KeyFilePath is null there if no file passed validation.
        /// </summary>
        public string KeyFilePath { get; private set; }
        public string DelegatedAdminEmail { get; private set; }
        public string Domain { get; private set; }

        /// <summary>
        /// Opens the wizard pre-filled with whatever the config already has (key file path
        /// and delegated admin email), but starts at step 1 regardless so it also works on a
        /// first run where nothing is set yet.
        /// </summary>
        public GoogleSetupWizard(string keyFilePath, string delegatedAdminEmail, string domain)
        {
            InitializeComponent();

            textBoxWizardDelegatedAdminEmail.Text = delegatedAdminEmail ?? string.Empty;
            textBoxWizardDomain.Text = domain ?? string.Empty;
            // Shows the scopes the delegation step needs, joined with ', ' so the copy button puts
            // them on the clipboard as one line.
            textBoxWizardScopes.Text = string.Join(", ", GoogleServiceManager.Scopes);
            if (!string.IsNullOrWhiteSpace(keyFilePath))
            {
                // Re-opening the wizard re-validates whatever key file was already there.
                ValidateKeyFile(keyFilePath);
            }

            // Runs after validation, so step 1's button states already reflect any accepted key
            // file.
            ShowStep(1);
        }

        private void ShowStep(int step)
        {
            currentStep = step;

            // Exactly one step grid is visible at a time; the collapsed grids take no layout
            // space.
            gridWizardStep1.Visibility = step == 1 ? Visibility.Visible : Visibility.Collapsed;
            gridWizardStep2.Visibility = step == 2 ? Visibility.Visible : Visibility.Collapsed;
            gridWizardStep3.Visibility = step == 3 ? Visibility.Visible : Visibility.Collapsed;
            gridWizardStep4.Visibility = step == 4 ? Visibility.Visible : Visibility.Collapsed;
            gridWizardStep5.Visibility = step == 5 ? Visibility.Visible : Visibility.Collapsed;

            string[] titles =
            {
                "Step 1 of 5 — What you need",
                "Step 2 of 5 — Google Cloud project and APIs",
                "Step 3 of 5 — Service account and key file",
                "Step 4 of 5 — Authorize domain-wide delegation",
                "Step 5 of 5 — Delegated admin and test"
            };

            textBlockWizardStepTitle.Text = titles[step - 1];
            buttonWizardBack.IsEnabled = step > 1;
            // Next and Finish share the last slot: Next shows on steps 1 to 4 and Finish only on
            // step 5.
            buttonWizardNext.Visibility = step < 5 ? Visibility.Visible : Visibility.Collapsed;
            buttonWizardFinish.Visibility = step == 5 ? Visibility.Visible : Visibility.Collapsed;

            // Next on step 3 is only useful once a key file has been successfully picked.
            buttonWizardNext.IsEnabled = step != 3 || keyFilePath != null;
            // Finish is re-evaluated on each step change as well as on every edit of the admin
            // email.
            UpdateFinishEnabled();
        }

        private void UpdateFinishEnabled()
        {
            // Finish needs only a non-blank delegated admin email; the key file is not checked
            // here.
            buttonWizardFinish.IsEnabled = !string.IsNullOrWhiteSpace(textBoxWizardDelegatedAdminEmail.Text);
        }

        private void buttonWizardBack_Click(object sender, RoutedEventArgs e)
        {
            if (currentStep > 1)
            {
                ShowStep(currentStep - 1);
            }
        }

        private void buttonWizardNext_Click(object sender, RoutedEventArgs e)
        {
            if (currentStep < 5)
            {
                ShowStep(currentStep + 1);
            }
        }

        private void buttonWizardCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void buttonWizardFinish_Click(object sender, RoutedEventArgs e)
        {
            KeyFilePath = keyFilePath;
            DelegatedAdminEmail = textBoxWizardDelegatedAdminEmail.Text.Trim();
            Domain = textBoxWizardDomain.Text.Trim();
            DialogResult = true;
            Close();
        }

        private void buttonWizardOpenLink_Click(object sender, RoutedEventArgs e)
        {
            // Each link button carries its target URL in Tag, so one handler serves every link; a
            // button with a blank Tag does nothing.
            string url = (sender as Button).Tag as string;
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            // If launching the URL throws, the link is shown in a warning so it can be opened by
            // hand.
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Could not open the browser. Open this link by hand:\n{url}\n\n{ex.Message}",
                    "Bralafen", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void buttonWizardBrowseKeyFile_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Service account key (*.json)|*.json|All files (*.*)|*.*",
                Title = "Choose the Google service-account JSON key file"
            };

            // ShowDialog returns a nullable bool, and only true continues.
            if (dialog.ShowDialog() == true)
            {
                ValidateKeyFile(dialog.FileName);
                // Re-running ShowStep(3) refreshes Next, which depends on the keyFilePath the
                // validation just set or cleared.
                ShowStep(3);
            }
        }

        /// <summary>
        /// Sanity-checks the picked file before accepting it, so a wrong file (an OAuth
        /// client-secret file, say) is caught here rather than surfacing later as a cryptic
        /// "unsupported credential" from the Google library.
        /// </summary>
        private bool ValidateKeyFile(string path)
        {
            // Results are cleared up front, so details of an earlier accepted file never show next
            // to a new error.
            textBlockWizardKeyError.Text = string.Empty;
            textBlockWizardServiceAccountEmail.Text = string.Empty;
            textBlockWizardClientId.Text = string.Empty;
            textBoxWizardClientId.Text = string.Empty;
            keyFilePath = null;

            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                textBlockWizardKeyError.Text = $"Key file not found: {path}";
                textBoxWizardKeyFilePath.Text = path ?? string.Empty;
                return false;
            }

            try
            {
                // Read errors and JSON parse errors both land in the catch below, leaving
                // keyFilePath null.
                JObject json = JObject.Parse(File.ReadAllText(path));
                string type = json.Value<string>("type");
                string clientId = json.Value<string>("client_id");
                string clientEmail = json.Value<string>("client_email");
                string privateKey = json.Value<string>("private_key");

                // Any type other than service_account is rejected, including a missing type, which
                // reads as null and shows as empty quotes in the message.
                if (type != "service_account")
                {
                    textBlockWizardKeyError.Text = $"This is not a service-account key file (type is \"{type}\"). " +
                        "Download the JSON key of the service account, not an OAuth client-secret file.";
                }
                else if (string.IsNullOrWhiteSpace(clientId) ||
                    string.IsNullOrWhiteSpace(clientEmail) ||
                    string.IsNullOrWhiteSpace(privateKey))
                {
                    textBlockWizardKeyError.Text = "The key file is missing client_id, client_email or private_key. " +
                        "Download a fresh JSON key for the service account.";
                }
                else
                {
                    // Only this branch accepts the file; the client id also goes into a text box
                    // so the copy button can pick it up.
                    keyFilePath = path;
                    textBoxWizardKeyFilePath.Text = path;
                    textBlockWizardServiceAccountEmail.Text = $"Service account: {clientEmail}";
                    textBlockWizardClientId.Text = $"Client ID: {clientId}";
                    textBoxWizardClientId.Text = clientId;
                    return true;
                }
            }
            catch (Exception ex)
            {
                textBlockWizardKeyError.Text = $"Could not read the key file as JSON: {ex.Message}";
            }

            // Reached from both rejection branches and the catch, so the path stays visible next
            // to its error.
            textBoxWizardKeyFilePath.Text = path;
            return false;
        }

        private void buttonWizardCopyClientId_Click(object sender, RoutedEventArgs e)
        {
            CopyToClipboard(textBoxWizardClientId.Text, "Client ID");
        }

        private void buttonWizardCopyScopes_Click(object sender, RoutedEventArgs e)
        {
            CopyToClipboard(textBoxWizardScopes.Text, "Scopes");
        }

        private void CopyToClipboard(string text, string what)
        {
            try
            {
                // Null becomes an empty string, and any exception from the clipboard is reported
                // in the status line instead of escaping the handler.
                Clipboard.SetText(text ?? string.Empty);
                textBlockWizardCopyStatus.Text = $"{what} copied.";
            }
            catch (Exception ex)
            {
                textBlockWizardCopyStatus.Text = $"Could not copy: {ex.Message}";
            }
        }

        private void textBoxWizardDelegatedAdminEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateFinishEnabled();
        }

        private void buttonWizardTestConnection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds throwaway settings from the current, untrimmed text boxes and the
                // validated key path, so the test uses what is on screen rather than the wizard's
                // public properties.
                GoogleIdentitySettings testSettings = new GoogleIdentitySettings
                {
                    DelegatedAdminEmail = textBoxWizardDelegatedAdminEmail.Text,
                    Domain = textBoxWizardDomain.Text
                };
                testSettings.SetServiceAccountKeyFile(keyFilePath);
                GoogleServiceManager.TestConnection(testSettings);

                textBlockWizardTestResult.Foreground = Brushes.Green;
                textBlockWizardTestResult.Text = "Connection OK.";
            }
            catch (Exception ex)
            {
                textBlockWizardTestResult.Foreground = Brushes.Red;
                textBlockWizardTestResult.Text = ex.Message;
            }
        }
    }
}
