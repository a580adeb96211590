/*
 * Searches Office 365 mailboxes to fill the manager field of the main window. A search click
 * copies the search text and the admin ID and password from the main window into fields, then
 * starts a background worker. DoWork opens a remote Exchange Online PowerShell session with those
 * credentials, runs Get-Mailbox and collects each result's text, and RunWorkerCompleted sorts the
 * list into the list box and re-enables searching. Selecting a result writes its text into the
 * main window's manager UPN box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Windows.Input;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Office365ExchangeManagerLookup.xaml
    /// </summary>
    public partial class Office365ExchangeManagerLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        /// <summary>
        /// Shared between the worker and the completion handler; it is cleared both before a search
        /// starts and again in DoWork, so a new search does not show old results.
        /// </summary>
        List<string> Office365ResultArrayList = new List<string>();
        string Office365_UserID = "";
        string Office365_PW = "";
        string SearchUser = "";
        public Office365ExchangeManagerLookup()
        {
            InitializeComponent();
            backgroundWorker = (System.ComponentModel.BackgroundWorker)FindResource("backgroundWorker");
        }

        /// <summary>
        /// Disabling the search button keeps a second RunWorkerAsync from starting while the worker
        /// is busy, which BackgroundWorker rejects with an exception; the Enter key handler checks
        /// the same flag.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;
            listBox1.Items.Clear();
            Office365ResultArrayList.Clear();
            SearchUser = textBox1.Text;

            // Credentials are read again here, not only on load, so edits made in the main window
            // after the dialog opened are picked up.
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            Office365_UserID = mw.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mw.textBoxTemplate1Office365AdminPassword.Password;
            backgroundWorker.RunWorkerAsync();
            buttonSearch.IsEnabled = false;
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                Office365ResultArrayList.Clear();

                var secureStringPW = new SecureString();
                // PSCredential needs a SecureString, so the password is copied into one character
                // by character.
                foreach (var c in Office365_PW.ToCharArray()) secureStringPW.AppendChar(c);
                var credentials = new PSCredential(Office365_UserID, (SecureString)secureStringPW);
                var connectionUri = new Uri("https://ps.outlook.com/powershell/");
                var connectionInfo = new WSManConnectionInfo(connectionUri, "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credentials);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;
                // Basic authentication over HTTPS, allowing up to nine connection redirects.
                connectionInfo.MaximumConnectionRedirectionCount = 9;

                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                runspace.Open();

                Command userIdentityCmd = new Command("Get-Mailbox");
                // A search of "smi" becomes Identity "*smi*", matching any mailbox whose identity
                // contains it; empty text adds no Identity, so Get-Mailbox runs unfiltered.
                if (SearchUser != "")
                {
                    userIdentityCmd.Parameters.Add("Identity","*" + SearchUser + "*");
                }

                Pipeline userIdentityPipeline = runspace.CreatePipeline();
                userIdentityPipeline.Commands.Add(userIdentityCmd);
                System.Collections.ObjectModel.Collection<PSObject> results = userIdentityPipeline.Invoke();
                if (results != null)
                {
                    foreach (PSObject result in results)
                    {
                        string sx = result.ToString();
                        Office365ResultArrayList.Add(sx);
                    }
                }
                runspace.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Removing initial values set in the ListBox 
            listBox1.Items.Clear();
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            Office365ResultArrayList.Sort();
            foreach (string s1 in Office365ResultArrayList)
            {
                listBox1.Items.Add(s1);
            }
            // Re-enabling the button here, on the UI thread after the worker finishes, is what
            // allows the next search.
            buttonSearch.IsEnabled = true;
        }

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        #region LookupEventHandler
        /// <summary>
        /// Loads the credentials on open; the search click reloads them before each run.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            Office365_UserID = mw.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mw.textBoxTemplate1Office365AdminPassword.Password;
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                mw.textBoxTemplate1Office365ManagerUPN.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Enter raises the search button's Click only while the button is enabled, so a
            // keypress during a running search is ignored.
            if (e.Key == Key.Return && buttonSearch.IsEnabled)
            {
                this.buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }


        #endregion
    }
}
