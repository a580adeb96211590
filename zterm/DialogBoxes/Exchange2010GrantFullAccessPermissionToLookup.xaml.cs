/*
 * Looks up Exchange mailboxes by a typed fragment and copies the chosen one into the main window's
 * grant-full-access box. A search click stores the text and the Exchange server name from the main
 * window in fields, then starts the background worker. DoWork runs Get-Mailbox over remote
 * PowerShell and collects each result's text, and RunWorkerCompleted sorts those strings into
 * listBox1 on the UI thread. The OK button writes the selected entry back to the main window and
 * closes this one.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010GrantFullAccessPermissionToLookup.xaml
    /// </summary>
    public partial class Exchange2010GrantFullAccessPermissionToLookup : Window
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Filled by DoWork on the worker thread and read by RunWorkerCompleted once the work ends;
        /// each search clears it first, so earlier results don't remain.
        /// </summary>
        List<string> EXResultArrayList = new List<string>();
        string exchange2010hostname = "";
        /// <summary>
        /// A copy of textBox1, taken on the UI thread, because DoWork cannot read the WPF control
        /// from the worker thread.
        /// </summary>
        string SearchUser = "";

        public Exchange2010GrantFullAccessPermissionToLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible; progressBar1.Visibility = Visibility.Visible; listBox1.Items.Clear();
            EXResultArrayList.Clear();
            SearchUser = textBox1.Text;
            MainWindow w2 = (MainWindow)System.Windows.Application.Current.MainWindow;
            exchange2010hostname = w2.textBoxEnvironmentConfigExchangeServer.Text;

            // DoWork reads both fields set above, so they have to be assigned before this call.
            backgroundWorker.RunWorkerAsync();

            // Blocks a second click while the worker is busy, which would make RunWorkerAsync
            // throw InvalidOperationException; RunWorkerCompleted turns the button back on.
            buttonSearch.IsEnabled = false;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PSCredential exadmin = null;
                WSManConnectionInfo expsconnect = new WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", exadmin);
                expsconnect.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                Runspace expsrunspace = RunspaceFactory.CreateRunspace(expsconnect);

                Command expscmd = new Command("Get-Mailbox");

                // The text "jo" becomes the Identity "*jo*", which matches any mailbox containing
                // it. Empty text passes no Identity, so Get-Mailbox runs without a name filter.
                if (SearchUser != "")
                {
                    expscmd.Parameters.Add("Identity", "*" + SearchUser + "*");
                }


                expsrunspace.Open();

                Pipeline expspipeline = expsrunspace.CreatePipeline();

                expspipeline.Commands.Add(expscmd);

                Collection<PSObject> expspsObject = expspipeline.Invoke();

                if (expspsObject != null)
                {

                    foreach (PSObject p1 in expspsObject)
                    {
                        var EXResult = p1.ToString();
                        EXResultArrayList.Add(EXResult);
                    }
                }



                expsrunspace.Dispose();


            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation); }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Hidden; progressBar1.Visibility = Visibility.Hidden;
            EXResultArrayList.Sort();




            foreach (string s in EXResultArrayList)
            {

                listBox1.Items.Add(s);

            }



            buttonSearch.IsEnabled = true;
        }


        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {


        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow w2 = (MainWindow)System.Windows.Application.Current.MainWindow;

            // With nothing selected, the window stays open so the user can pick again.
            if (listBox1.SelectedItem != null)
            {
                w2.textBoxuserconfiggrantfullaccesspermissionto.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a User");
            }

        }
    }
}
