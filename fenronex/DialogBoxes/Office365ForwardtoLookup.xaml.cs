/*
 * Searches mailboxes in the hosted Exchange service and copies the chosen one into the main
 * window's forward-to field. The admin ID and password are read from the main window when the
 * dialog loads and again on each search click. The click then starts the BackgroundWorker with the
 * button disabled. DoWork builds a credential, runs Get-Mailbox over remote PowerShell with Basic
 * authentication and fills Office365ResultArrayList. RunWorkerCompleted sorts the list into
 * listBox1 and enables the button again. button1 writes the selected entry into the main window
 * and closes the dialog.
 */
using System;
using System.Management;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Office365ForwardtoLookup.xaml
    /// </summary>
    public partial class Office365ForwardtoLookup : Window
    {
        BackgroundWorker backgroundWorker;
        List<string> Office365ResultArrayList = new List<string>();
        /// <summary>
        /// Copied from the main window on the UI thread, so DoWork can read them without touching
        /// WPF controls.
        /// </summary>
        String Office365_UserID = "";
        String Office365_PW = "";
        String SearchUser = "";

        public Office365ForwardtoLookup()
        {
            
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");

        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;
            listBox1.Items.Clear();
            Office365ResultArrayList.Clear();
            SearchUser = textBox1.Text;
            
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            // Read again on every search, so changes made on the main window after the dialog
            // opened still take effect.
            Office365_UserID = main.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = main.textBoxTemplate1Office365AdminPassword.Password;

            // RunWorkerAsync throws if a run is in progress. The button is disabled right after
            // the call, and OnKeyDownHandler checks IsBusy.
            this.backgroundWorker.RunWorkerAsync();

            buttonSearch.IsEnabled = false;


        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Cleared again on the worker side before anything is added, so the list holds
                // only this run's results.
                Office365ResultArrayList.Clear();
                // PSCredential needs a SecureString, so the plain password is copied into one
                // character by character.
                System.Security.SecureString securepw = new System.Security.SecureString();
                foreach (var c in Office365_PW.ToCharArray()) securepw.AppendChar(c);

                PSCredential credential = new PSCredential(Office365_UserID, securepw);
                // The endpoint is fixed, and Basic authentication sends the ID and password taken
                // from the main window.
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://ps.outlook.com/powershell/"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;
                // The service may redirect the session to another server. Up to 9 redirections are
                // followed before the open fails.
                connectionInfo.MaximumConnectionRedirectionCount = 9;

                  Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                      // Connection and sign-in failures throw here and are caught below, which
                      // skips the query entirely.
                      runspace.Open();

                      Command command = new Command("Get-Mailbox");

                       // An empty search returns unfiltered results. Otherwise "jo" becomes "*jo*"
                       // and matches any identity containing it.
                       if (SearchUser != "")
                       {
                           command.Parameters.Add("Identity", "*" + SearchUser + "*");
                       }

                      Pipeline pipeline = runspace.CreatePipeline();
                      pipeline.Commands.Add(command);
                      Collection < PSObject > result = pipeline.Invoke();
                      
                      if (result != null)
                      {
                          foreach (PSObject pSObject in result)
                          {
                              // The object's ToString form is what the list shows and what gets
                              // copied to the forward-to field.
                              string sss1 = pSObject.ToString();
                              Office365ResultArrayList.Add(sss1);

                          }
                      }

                      runspace.Dispose();
            }
            catch (Exception ogh)
            {
                // The message box is raised from the worker thread. Results gathered before the
                // failure still reach RunWorkerCompleted.
                MessageBox.Show(ogh.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. DoWork catches its own errors, so this runs
        /// after failures too.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            listBox1.Items.Clear();
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // The default culture-aware string comparer orders entries before they are shown.
            Office365ResultArrayList.Sort();
            foreach (string myresultarray in Office365ResultArrayList)
            {
                listBox1.Items.Add(myresultarray);

            }

            buttonSearch.IsEnabled = true;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Pre-fills the credential fields when the dialog opens. A search click reads them again
        /// anyway.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            
            Office365_UserID = main.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = main.textBoxTemplate1Office365AdminPassword.Password;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            // Only a selected entry is copied, into textBoxTemplate1Office365Forwardto, before the
            // dialog closes. Without a selection the dialog stays open.
            if (listBox1.SelectedItem != null)
            {
                main.textBoxTemplate1Office365Forwardto.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Gated on IsBusy rather than the button state. Both change together, because the
            // click disables the button as soon as the worker starts.
            if (e.Key == Key.Return && !this.backgroundWorker.IsBusy)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

    }
}
