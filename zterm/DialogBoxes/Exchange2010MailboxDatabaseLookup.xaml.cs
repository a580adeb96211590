using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using SelvaTor;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Lists the mailbox databases of the Exchange server named in the main window (Get-MailboxDatabase
    /// over remote PowerShell) and puts the chosen one into the move-mailbox field.
    /// </summary>
    public partial class Exchange2010MailboxDatabaseLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        private string exchange2010hostname = "";
        private List<string> databases = new List<string>();

        public Exchange2010MailboxDatabaseLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PSCredential creds = null;
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", creds);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
                {
                    runspace.Open();
                    Pipeline pipeLine = runspace.CreatePipeline();
                    pipeLine.Commands.Add(new Command("Get-MailboxDatabase"));
                    var results = AdUtil.invokePipeLine(pipeLine);
                    if (results != null)
                    {
                        foreach (PSObject result in results)
                        {
                            databases.Add(result.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The caption appears only once there is a list to pick from.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            databases.Sort();
            foreach (string database in databases)
            {
                listBox1.Items.Add(database);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The server name is read on the UI thread before the worker starts.
            exchange2010hostname = ((MainWindow)Application.Current.MainWindow).textBoxEnvironmentConfigExchangeServer.Text;
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                ((MainWindow)Application.Current.MainWindow).textBoxMoveMailboxTo.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select a mailbox database");
            }
        }
    }
}
