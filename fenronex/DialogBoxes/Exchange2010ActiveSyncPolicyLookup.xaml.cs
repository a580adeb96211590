/*
 * Fetches the ActiveSync mailbox policies from an Exchange server through remote PowerShell on a
 * background worker, then lists them sorted so the user can copy one into the main window.
 * Window_Loaded reads the server name from the main window and starts the worker. DoWork fills
 * EXResultArrayList. RunWorkerCompleted, back on the UI thread, swaps the progress display for the
 * result text and moves the list into listBox1. The list field is the only hand-off between the
 * two threads, so only the completion handler reads it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.ComponentModel;


namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010ActiveSyncPolicyLookup.xaml
    /// </summary>
    public partial class Exchange2010ActiveSyncPolicyLookup : Window
    {
        /// <summary>
        /// Set on the UI thread by Window_Loaded just before the worker starts, so DoWork reads a
        /// value that is already in place.
        /// </summary>
        string exchange2010hostname = "";
        private BackgroundWorker backgroundWorker;
        System.Collections.Generic.List<string> EXResultArrayList = new System.Collections.Generic.List<string>();

        public Exchange2010ActiveSyncPolicyLookup()
        {
            InitializeComponent();
            // The worker comes from the window's XAML resources rather than being created here;
            // the as-cast gives null if the resource is not a BackgroundWorker.
            backgroundWorker = this.FindResource("backgroundWorker") as BackgroundWorker;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {
                PSCredential Credentials = null;

                System.Management.Automation.Runspaces.WSManConnectionInfo ci;
                // The URI targets the server's /PowerShell endpoint over http, and the shell URI
                // selects the Microsoft.Exchange configuration that exposes Exchange cmdlets; no
                // explicit credential is passed, so Kerberos uses the caller's Windows identity.
                ci = new System.Management.Automation.Runspaces.WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", Credentials);
                ci.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos;

                ci.SkipCACheck = true;
                ci.SkipCNCheck = true;
                ci.SkipRevocationCheck = true;

                // The using block disposes the runspace and closes the remote session even when
                // Open or Invoke throws.
                using (Runspace remoteRunspace
                            = RunspaceFactory.CreateRunspace(ci))
                {
                    System.Management.Automation.Runspaces.Command MyCommand = new System.Management.Automation.Runspaces.Command("Get-ActiveSyncMailboxPolicy");

                    remoteRunspace.Open();
                    System.Management.Automation.Runspaces.Pipeline pipeline = remoteRunspace.CreatePipeline();
                    pipeline.Commands.Add(MyCommand);
                    // Invoke blocks this worker thread until the remote cmdlet returns every
                    // policy object.
                    System.Collections.ObjectModel.Collection<PSObject> TheResults = pipeline.Invoke();

                    if (TheResults != null)
                    {
                         
                     
                        foreach (PSObject result in TheResults)
                        {


                            // Each policy is kept only as its string form, which is both what the
                            // list shows and what is later copied to the main window.
                            string tempstring = result.ToString();

                            EXResultArrayList.Add(tempstring);
                        }
                    }
                }
            }
            catch ( Exception exc)
            {
                // After an exception the worker still completes normally, so RunWorkerCompleted
                // shows whatever policies were collected, possibly none.
                MessageBox.Show(exc.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // These visibility changes replace the waiting text and progress bar with the result
            // text once the query has ended, whether or not it succeeded.
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;


            // Sorting happens here, after the worker has finished, so the shared list is never
            // touched by both threads at once; List<string>.Sort uses the current culture's string
            // comparison.
            EXResultArrayList.Sort();

            foreach (string str in EXResultArrayList)
            {

                listBox1.Items.Add(str);

            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;
            // RunWorkerAsync returns at once, so the window appears while the remote query is
            // still running.
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            // Without a selection the dialog stays open; with one, the policy name fills the main
            // window's ActiveSync policy box and the dialog closes.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxTemplate1Exchange2010ActiveSyncPolicy.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select a Policy");
            }
        }
    }
}
