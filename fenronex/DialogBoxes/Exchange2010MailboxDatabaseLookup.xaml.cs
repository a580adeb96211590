using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management.Automation.Runspaces;
using System.Windows;
using System.Management.Automation;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010MailboxDatabaseLookup.xaml: lists the mailbox databases of
    /// the Exchange 2010 server named in the main window and writes the chosen one back to it.
    /// </summary>
    public partial class Exchange2010MailboxDatabaseLookup : System.Windows.Window
    {
        /// <summary>
        /// This is read from the main window in Window_Loaded, on the UI thread, before the worker
        /// starts.
        /// </summary>
        private string exchange2010hostname = "";
        private List<string> ex2010dbArrayList = new List<string>();

        private BackgroundWorker backgroundWorker;

        public Exchange2010MailboxDatabaseLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        #region == Background Worker ==
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PSCredential credObject = null;

                WSManConnectionInfo connInfo = new WSManConnectionInfo(new
                Uri("http://" + exchange2010hostname + "/PowerShell"),
                "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                credObject);

                connInfo.AuthenticationMechanism =
                System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos;

                connInfo.SkipCACheck = true;
                connInfo.SkipCNCheck = true;
                connInfo.SkipRevocationCheck = true;

                Runspace myrs = RunspaceFactory.CreateRunspace(connInfo);

                // Get-MailboxDatabase runs with no filter and lists every database the session
                // returns.
                Command myc = new Command("Get-MailboxDatabase");

                myrs.Open();

                Pipeline pipe = myrs.CreatePipeline();
                pipe.Commands.Add(myc);

                Collection<PSObject> results = pipe.Invoke();
                if (results != null)
                {
                    foreach (var result in results)
                    {
                        // The list is never cleared. It is filled once per window, because the
                        // worker starts only from Window_Loaded.
                        ex2010dbArrayList.Add(result.ToString());
                    }
                }

                myrs.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// This also runs when DoWork caught an error. In that case the list stays empty or partly
        /// filled.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;

            ex2010dbArrayList.Sort();
            foreach (string str in ex2010dbArrayList)
            {
                listBox1.Items.Add(str);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;

            // The lookup starts as soon as the window loads, because it takes no user input.
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                // The chosen database name is written into the main window's field before this
                // dialog closes.
                mainWindow.textBoxTemplate1Exchange2010MailboxDatabase.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a Database.");
            }
        }
    }
}
