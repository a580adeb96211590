/*
 * Lists the managed folder mailbox policies returned by a remote Exchange PowerShell endpoint so
 * one can be chosen for the main window. Window_Loaded copies the server name from the main window
 * and starts the worker. DoWork opens a remote runspace, runs Get-ManagedFolderMailboxPolicy and
 * collects each result's text. RunWorkerCompleted shows the sorted list in listBox1. button1_Click
 * writes the selection back to the main window's policy box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010MailboxFolderPolicyLookup.xaml
    /// </summary>
    public partial class Exchange2010MailboxFolderPolicyLookup : System.Windows.Window
    {
        #region Constructor and Class variable  
        public Exchange2010MailboxFolderPolicyLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        #endregion

        /// <summary>
        /// Set on load before the worker starts, so DoWork reads this field instead of touching UI
        /// controls from its thread.
        /// </summary>
        string exchange2010hostname = "";
        /// <summary>
        /// DoWork fills this list and RunWorkerCompleted reads it. Unlike the directory lookups,
        /// duplicates are kept.
        /// </summary>
        List<string> EXResultArrayList = new List<string>();

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PSCredential Credentials = null;
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", Credentials);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                // The cmdlet runs with no parameters, so every policy the server returns is
                // listed.
                Command Exchange2010Command = new Command("Get-ManagedFolderMailboxPolicy");

                //Open the Runspace
                runspace.Open();

                //Create a Pipeline
                Pipeline pipeline = runspace.CreatePipeline();

                //Add the command
                pipeline.Commands.Add(Exchange2010Command);

                //Execute the Command
                Collection<PSObject> results = pipeline.Invoke();

                //Iterate the Results
                if (results != null)
                {
                    foreach (PSObject ps in results)
                    {
                        // The object's string form is both what the list shows and what is later
                        // copied to the main window.
                        string EXResultArray = ps.ToString();
                        EXResultArrayList.Add(EXResultArray);
                    }
                }
                runspace.Dispose();
            }
            catch (Exception ex)
            {
                // Connection, authentication and cmdlet failures all end here. The list then shows
                // whatever was added before the error, possibly nothing.
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            // Sorted on the UI thread just before display, after the worker has finished writing.
            EXResultArrayList.Sort();
            foreach (string item in EXResultArrayList) { listBox1.Items.Add(item); }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) { }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow Main = (MainWindow)System.Windows.Application.Current.MainWindow;
            // This must happen before RunWorkerAsync because DoWork builds its connection URI from
            // the field.
            exchange2010hostname = Main.textBoxTemplate1Exchange2010server.Text;
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow Main = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                // The policy's text is copied as listed, and the dialog closes only after a
                // selection.
                Main.textBoxTemplate1Exchange2010ManagedFolderPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a Policy");
            }
        }

        private System.ComponentModel.BackgroundWorker backgroundWorker;
    }
}
