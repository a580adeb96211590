/*
 * Lists the Lync 2010 client version policies defined on the front-end server named in the main
 * window, so the user can pick one for textBoxTemplate1ClientVersionPolicy. Window_Loaded copies
 * the server name into a field and starts the background worker. DoWork runs
 * Get-CsClientVersionPolicy over remote PowerShell and strips each result down to a policy name.
 * RunWorkerCompleted hides the progress display, sorts the names and fills the list box.
 * LyncResultArrayList carries the names from the worker to the completion handler.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using System.Windows.Controls;
using System.Security;


namespace FenroNex.DialogBoxes {
    public partial class Lync2010ClientVersionPolicyLookup : Window {
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Set on the UI thread in Window_Loaded before the worker starts. When it is empty, DoWork
        /// skips the remote call and the list stays empty.
        /// </summary>
        string lync2010hostname = "";
        List<string> LyncResultArrayList = new List<string>();

        public Lync2010ClientVersionPolicyLookup() {
            this.InitializeComponent();

            this.backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                if (lync2010hostname != "") {
                    try {
                        backgroundWorker.ReportProgress(70);
                        PSCredential PScreds = null;
                        // With null credentials and NegotiateWithImplicitCredential, the
                        // connection authenticates as the Windows user running the program, over
                        // HTTPS to the /OCSPowerShell endpoint of the given host.
                        WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://" + lync2010hostname + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", PScreds);
                        connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;
                        Runspace runspace = System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace(connectionInfo);
                        runspace.Open();
                        Command command = new Command("Get-CsClientVersionPolicy");
                        Command command1 = new Command("Select-Object");
                        // Piping through Select-Object -Property Identity leaves objects with a
                        // single Identity property, and their string form is parsed below.
                        command1.Parameters.Add("Property", "Identity");
                        Pipeline pipeline = runspace.CreatePipeline();
                        pipeline.Commands.Add(command);
                        pipeline.Commands.Add(command1);
                        Collection<PSObject> commandResults = pipeline.Invoke();
                        if (commandResults != null) {
                            foreach (PSObject matchReturned in commandResults) {
                                string temp = matchReturned.ToString();
                                // Example: "@{Identity=Tag:Sales}" becomes "Sales", and
                                // "@{Identity=Global}" becomes "Global", which is then skipped.
                                // The "Tag:" form must be removed before the plain "@{Identity="
                                // form; otherwise "Tag:" would stay in the name.
                                temp = temp.Replace("@{Identity=Tag:", "");
                                temp = temp.Replace("@{Identity=", "");
                                temp = temp.Replace("}", "");
                                if(temp!="Global"){
                                    this.LyncResultArrayList.Add(temp);
                                }
                            }
                        }
                        runspace.Dispose();
                        backgroundWorker.ReportProgress(90);
                    } catch (Exception ex) {
                        MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            this.textBlock1.Visibility = System.Windows.Visibility.Visible;
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;
            this.LyncResultArrayList.Sort();
            foreach(string sAddress in this.LyncResultArrayList)
            {
                this.listBox1.Items.Add(sAddress);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            MainWindow formMainUI = (MainWindow)Application.Current.MainWindow;
            // Read here on the UI thread because WPF controls can't be accessed from the worker
            // thread that runs DoWork.
            lync2010hostname = formMainUI.textBoxTemplate1Lync2010FEServer.Text;
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            MainWindow formMainUI = (MainWindow)Application.Current.MainWindow;
            if (this.listBox1.SelectedItem != null) {
                formMainUI.textBoxTemplate1ClientVersionPolicy.Text = this.listBox1.SelectedItem.ToString();
                Close();
            } else {
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
