using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010ResourceMailboxesLookup.xaml
    /// </summary>
    public partial class Exchange2010ResourceMailboxesLookup : Window
    {
        /// <summary>
        /// Taken from the XAML resources; its DoWork runs off the UI thread while
        /// RunWorkerCompleted runs after DoWork has finished.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        /// <summary>
        /// Written by DoWork and read only by RunWorkerCompleted, which starts after DoWork ends,
        /// so the two never touch it at the same time; Window_Loaded clears it before each run.
        /// </summary>
        private List<string> ADResultArrayList = new List<string>();
        /// <summary>
        /// Must be set before RunWorkerAsync, because DoWork builds the connection URI from it.
        /// </summary>
        private string exchange2010hostname = "";

        public Exchange2010ResourceMailboxesLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // An exception ends both queries early; any mailboxes already added are still listed
            // by the completion handler.
            try
            {
                // Set credentials for connection...
                PSCredential credentials = null;
                // Create the WSManConnectionInfo instance to store connection information.
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(
                        new Uri("http://" + exchange2010hostname + "/PowerShell"),
                        "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                        credentials);
                // With a null credential and Kerberos, the session authenticates as the account
                // running the application.
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                // Create a runspace using the connection info instance.
                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                Command myCommand = new Command("Get-Mailbox");
                // RecipientTypeDetails restricts Get-Mailbox to room mailboxes here; the second
                // command asks for equipment mailboxes.
                myCommand.Parameters.Add("RecipientTypeDetails", "roommailbox");
                // Open the Runspace.
                runspace.Open();
                // Create and invoke a pipeline that contains the command.
                Pipeline myPipeLine = runspace.CreatePipeline();
                myPipeLine.Commands.Add(myCommand);
                // Invoke the pipeline and capture the output
                Collection<PSObject> pipeLineObjects = myPipeLine.Invoke();
                if (pipeLineObjects != null)
                {
                    foreach (PSObject obj in pipeLineObjects)
                    {
                        PSObject myPSObject = (PSObject)obj;
                        // The string form of each returned object is what both list boxes show and
                        // what finally goes into the main window's combo box.
                        string myString = myPSObject.ToString();
                        ADResultArrayList.Add(myString);
                    }
                }
                // The second query reuses the already open runspace; its results are appended
                // after the rooms and merged by the later sort.
                Command myCommand2 = new Command("Get-Mailbox");
                myCommand2.Parameters.Add("RecipientTypeDetails", "equipmentmailbox");
                // Create and invoke a pipeline that contains the command.
                Pipeline myPipeLine2 = runspace.CreatePipeline();
                myPipeLine2.Commands.Add(myCommand2);
                // Invoke the pipeline and capture the output
                Collection<PSObject> pipeLineObjects2 = myPipeLine2.Invoke();
                if (pipeLineObjects2 != null)
                {
                    foreach (PSObject obj in pipeLineObjects2)
                    {
                        PSObject myPSObject = (PSObject)obj;
                        string myString = myPSObject.ToString();
                        ADResultArrayList.Add(myString);
                    }
                }
                // Dispose the Runspace.
                runspace.Dispose();

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Default string sort interleaves room and equipment mailboxes alphabetically rather
            // than grouping by type.
            ADResultArrayList.Sort();
            foreach (string s in ADResultArrayList)
            {
                listBox1.Items.Add(s);
            }
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;

        }

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            // The combo box is cleared and refilled from listBox2, so an entry removed in this
            // dialog also leaves the main window.
            mainWindow.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Clear();
            foreach (string myString in listBox2.Items)
            {
                mainWindow.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(myString);
            }
            // A SortDescription with no property name sorts the items by their own values, here
            // ascending.
            System.ComponentModel.SortDescription st = new System.ComponentModel.SortDescription();
            st.Direction = System.ComponentModel.ListSortDirection.Ascending;
            mainWindow.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.SortDescriptions.Add(st);
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            exchange2010hostname = mainWindow.textBoxEnvironmentConfigExchangeServer.Text;
            ADResultArrayList.Clear();
            listBox1.Items.Clear();
            // RunWorkerAsync returns at once, so the progress bar shows and listBox2 is seeded
            // while the queries still run.
            backgroundWorker.RunWorkerAsync();
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            try
            {
                MainWindow mw = (MainWindow)System.Windows.Application.Current.MainWindow;
                foreach (string myString in mw.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items)
                {
                    // Skips duplicates so each mailbox appears once in the chosen list.
                    if (!listBox2.Items.Contains(myString))
                    {
                        listBox2.Items.Add(myString);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }

        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {
            // Only entries not already chosen are added, then listBox2 is re-sorted and listBox1's
            // selection cleared for the next pick.
            foreach (string myString in listBox1.SelectedItems)
            {
                if (!listBox2.Items.Contains(myString))
                {
                    listBox2.Items.Add(myString);
                }
            }
            System.ComponentModel.SortDescription st = new System.ComponentModel.SortDescription();
            st.Direction = System.ComponentModel.ListSortDirection.Ascending;
            listBox2.Items.SortDescriptions.Add(st);
            listBox1.SelectedItems.Clear();
        }

        private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
        {
            // Each removal shrinks SelectedItems, so the loop keeps taking index 0 until none
            // remain, instead of enumerating a collection it is changing.
            while (listBox2.SelectedItems.Count > 0)
            {
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
            }
        }
    }
}
