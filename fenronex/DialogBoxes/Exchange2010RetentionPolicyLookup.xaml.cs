/*
 * Lists Exchange 2010 retention policies in a dialog so the user can pick one for the main window.
 * On load it reads the server name from the main window and starts a background worker; DoWork
 * opens a remote Exchange PowerShell session, runs Get-RetentionPolicy and collects each result's
 * text into a shared list. RunWorkerCompleted then sorts that list into the list box on the UI
 * thread. Picking an entry writes it back into the main window's retention policy text box.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010RetentionPolicyLookup.xaml
    /// </summary>
    public partial class Exchange2010RetentionPolicyLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        List<string> EXResultArrayList = new List<string>();
        string exchange2010hostname = "";
        /// <summary>
        /// FindResource must follow InitializeComponent, which loads the XAML resources that define
        /// the worker.
        /// </summary>
        public Exchange2010RetentionPolicyLookup()
        {
            InitializeComponent();
            backgroundWorker = (System.ComponentModel.BackgroundWorker)FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                PSCredential UserConfigCredentials = null;
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(
                    new Uri("http://" + exchange2010hostname + "/PowerShell"),
                    "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                    UserConfigCredentials);
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                Command cmd = new Command("Get-RetentionPolicy");

                runspace.Open();
                Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(cmd);

                System.Collections.ObjectModel.Collection<PSObject> results = pipeline.Invoke();
                if (results != null)
                {
                    foreach (PSObject result in results)
                    {
                        // Each PSObject is reduced to its ToString text, which is what the list
                        // box shows and what is copied back.
                        string ss = result.ToString();
                        EXResultArrayList.Add(ss);
                    }
                }
                runspace.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // Sort uses the default culture-aware string order, so for example "Archive" comes
            // before "Default".
            EXResultArrayList.Sort();
            foreach (string s1 in EXResultArrayList)
            {
                listBox1.Items.Add(s1);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        #region LookupEventHandler
        /// <summary>
        /// The host name must be copied here, on the UI thread and before RunWorkerAsync, because
        /// DoWork reads the field and cannot touch the main window's controls.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            exchange2010hostname = mw.textBoxTemplate1Exchange2010server.Text;

            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;

            // With nothing selected the dialog stays open and only prompts.
            if (listBox1.SelectedItem != null)
            {
                mw.textBoxTemplate1Exchange2010RetentionPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please choose a policy");
            }
        }
        #endregion
    }
}
