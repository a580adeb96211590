/*
 * Searches mailboxes on a hosted service and lets the user pick one. Each search click clears the
 * old results, copies the search text and admin sign-in from the main window, starts the
 * background worker and disables the search button. The worker builds a credential and opens a
 * remote runspace with Basic authentication. It runs Get-Mailbox, filtered by a wildcard identity
 * when search text was given, and stores the string form of each result. Completion sorts the
 * results into the list box and re-enables the button. The pick button copies the selection into
 * the main window's send-on-behalf box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenroNex;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Office365GrantSendOnBehalfToLookup.xaml
    /// </summary>
    public partial class Office365GrantSendOnBehalfToLookup : System.Windows.Window
    {
        /// <summary>
        /// This list is cleared on the UI thread before each run and cleared again and filled by
        /// the worker. Only one run uses it at a time because the search button stays disabled
        /// until completion.
        /// </summary>
        private List<string> Office365ResultArrayList = new List<string>();
        private string Office365_UserID = "";
        private string Office365_PW = "";
        /// <summary>
        /// When the search text is empty, Get-Mailbox runs without an Identity filter and returns
        /// every mailbox the account can see.
        /// </summary>
        private string SearchUser = "";


        private BackgroundWorker backgroundWorker;

        public Office365GrantSendOnBehalfToLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");

        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {

            // The waiting indicators appear here, and the button is disabled at the end of this
            // method. The Enter handler checks the same IsEnabled flag, so no second
            // RunWorkerAsync can start while the worker is busy.
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Visibility = System.Windows.Visibility.Visible;

            listBox1.Items.Clear();
            Office365ResultArrayList.Clear();

            SearchUser = textBox1.Text;
            // Now get the credentials from the main window
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            // The sign-in is read again on every search, so edits made in the main window after
            // this dialog opened are picked up.
            Office365_UserID = mainWindow.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mainWindow.textBoxTemplate1Office365AdminPassword.Password;

            // Go and do the background stuff while the user waits
            backgroundWorker.RunWorkerAsync();

            //disable the search button so that you cant click it while the search is progressing
            buttonSearch.IsEnabled = false;
        }


        #region == Background Worker ==
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Office365ResultArrayList.Clear();

                // Build the credential object for Office 365

                SecureString ss = new SecureString();
                // The password is copied one character at a time into a SecureString because
                // PSCredential takes one. An empty password gives an empty SecureString.
                foreach (char c in Office365_PW.ToCharArray()) ss.AppendChar(c);

                PSCredential creds = new PSCredential(Office365_UserID, ss);

                // Create the connection:
                WSManConnectionInfo connInfo = new WSManConnectionInfo(new Uri("https://ps.outlook.com/powershell/"),
                "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                creds);

                // Basic authentication sends the explicit credential built above. The connection
                // may follow up to 9 redirections before failing.
                connInfo.AuthenticationMechanism =
                System.Management.Automation.Runspaces.AuthenticationMechanism.Basic;

                connInfo.MaximumConnectionRedirectionCount = 9;

                Runspace myrs = RunspaceFactory.CreateRunspace(connInfo);

                //Open the runspace
                myrs.Open();

                // Run the command to find the mailboxes
                Command myc = new Command("Get-Mailbox");

                
                
                //fill in the parameoters
                if (SearchUser != "")
                {
                    // The text is wrapped in wildcards. For example, typing smith sends Identity
                    // *smith*, which matches any identity containing smith.
                    myc.Parameters.Add("Identity", "*" + SearchUser + "*");
                }


                

                Pipeline pipe = myrs.CreatePipeline();
                pipe.Commands.Add(myc);

                // Execute the command and read the results
                Collection<PSObject> results = pipe.Invoke();

                if (results != null)
                {
                    string sresults;
                    foreach (var result in results)
                    {
                        // Only each mailbox object's ToString text is kept. That same text is
                        // shown in the list and written back by the pick button.
                        sresults = result.ToString();
                        Office365ResultArrayList.Add(sresults);
                    }
                }

                //Close the runspace
                myrs.Dispose();

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }


        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs on the UI thread after every run, including one whose error was caught.
            // The button is therefore always re-enabled, and the list shows whatever was collected
            // before any failure.
            listBox1.Items.Clear();

            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;

            //SORT THE LIST ALPHABETICALLY
            Office365ResultArrayList.Sort();
            foreach (string str in Office365ResultArrayList)
            {
                listBox1.Items.Add(str);
            }


            //enable the search button
            buttonSearch.IsEnabled = true;

        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }


        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;


            Office365_UserID = mainWindow.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mainWindow.textBoxTemplate1Office365AdminPassword.Password;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                // A selection is required. The selected string goes into the main window's box and
                // the dialog closes; otherwise the dialog stays open with a prompt.
                mainWindow.textBoxTemplate1Office365GrantSendOnBehalfTo.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }

        }

        //pressing enter in the search box starts the search
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Return triggers a click only while the search button is enabled, so pressing Enter
            // during a running search does nothing. Raising Button.ClickEvent runs
            // buttonSearch_Click just as a mouse click would.
            if (e.Key == Key.Return && buttonSearch.IsEnabled)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent)); ;
            }
        }

    }
}
