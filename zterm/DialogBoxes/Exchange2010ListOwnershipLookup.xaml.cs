/*
 * Searches mailboxes through a remote management shell on the server named in the main window, and
 * lets the user copy one result back to that window. buttonSearch_Click clears both lists, saves
 * the search text and server name, starts the worker and disables the button.
 * BackgroundWorker_DoWork runs Get-Mailbox, with a wildcard identity when there is search text,
 * and stores each result's string form in EXResultArrayList. RunWorkerCompleted runs after DoWork
 * returns, sorts those strings into listBox1 and re-enables the button, so the list is never
 * filled and read at the same time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Principal;
using System.Management;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Windows;
using System.Windows.Controls;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010ListOwnershipLookup.xaml
    /// </summary>
    public partial class Exchange2010ListOwnershipLookup : Window
    {

        private BackgroundWorker backgroundWorker;
        List<string> EXResultArrayList = new List<string>();
        string exchange2010hostname = "";
        private string SearchUser = "";

        public Exchange2010ListOwnershipLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible; // Loading
            progressBar1.Visibility = Visibility.Visible; // progressBar1
            listBox1.Items.Clear();
            EXResultArrayList.Clear();
            // The search text and server name are copied on the UI thread because DoWork cannot
            // read controls.
            SearchUser = textBox1.Text;
            // Get Exchange Server FQDN
            MainWindow qwindow = (MainWindow)System.Windows.Application.Current.MainWindow;// Fetch data from Main Window
            exchange2010hostname = qwindow.textBoxEnvironmentConfigExchangeServer.Text;
            
            // This handler does not check IsBusy. Disabling the button right after starting is
            // what stops a second RunWorkerAsync, which would throw while the worker is busy.
            backgroundWorker.RunWorkerAsync();
            buttonSearch.IsEnabled = false;
        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Get Credentials :
                PSCredential credential = null; // Using Current Login

                System.Management.Automation.Runspaces.WSManConnectionInfo wsManConnectionInfo = new System.Management.Automation.Runspaces.WSManConnectionInfo(
                    new Uri("http://" + exchange2010hostname + "/PowerShell"),
                    "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                    credential); // Connection infornation

                wsManConnectionInfo.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos; // use Kerberos
                Runspace runspace = RunspaceFactory.CreateRunspace(wsManConnectionInfo); // create runspace with credentials

                Command command = new Command("Get-Mailbox");
                if (SearchUser != "")
                {
                    // The search text is wrapped in wildcards, so "ann" becomes "*ann*". Empty
                    // text leaves out Identity, and then all mailboxes are listed.
                    command.Parameters.Add("Identity", "*" + SearchUser + "*");
                }

                // run powershell script
                runspace.Open();
                Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(command);
                // invoke
                Collection<PSObject> result = pipeline.Invoke();
                
                // get results
                if (result != null)
                {
                    foreach (PSObject psObject in result)
                    {
                        
                        // Only each result object's string form is kept, and that string is what
                        // the list shows and what gets copied back.
                        var wholeresult = psObject.ToString();
                        EXResultArrayList.Add(wholeresult);// Add to array
                    }
                }
                runspace.Dispose();// close powershell session

            }
            catch (Exception f)
            {
                // Errors are shown and swallowed here, so RunWorkerCompleted still runs and
                // re-enables the search button.
                MessageBox.Show(f.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Hidden; // Loading
            progressBar1.Visibility = Visibility.Hidden; // progressBar1

            // sort
            EXResultArrayList.Sort();
            // The strings are sorted with List.Sort's default comparer, which is
            // culture-sensitive, before they are copied into the list box.
            foreach (string item in EXResultArrayList)
            {
                listBox1.Items.Add(item);
            }
            // The button is turned back on only after the worker finishes. It is the counterpart
            // of the disable step in buttonSearch_Click.
            buttonSearch.IsEnabled = true; // enable search
        }
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

            MainWindow qwindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                // The selected result string is copied unchanged into the main window's
                // textBoxDistributionListOwnership.
                qwindow.textBoxDistributionListOwnership.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }
    }
}
