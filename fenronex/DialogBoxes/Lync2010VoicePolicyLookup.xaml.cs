/*
 * Retrieves the Lync voice policies from a front-end server with remote PowerShell on a background
 * worker, strips each identity down to its name, leaves out the global policy, and offers the
 * sorted names for copying into the main window's voice policy box. Window_Loaded takes the server
 * name from the main window and starts the worker; DoWork collects names into LyncResultArrayList;
 * RunWorkerCompleted shows them once the worker ends. No server name means no query and an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SelvaTor;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.ComponentModel;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Lync2010VoicePolicyLookup.xaml
    /// </summary>
    public partial class Lync2010VoicePolicyLookup : Window
    {
        /// <summary>
        /// Holds the front-end server name captured by Window_Loaded; DoWork only reads it, so the
        /// worker never touches the main window's controls.
        /// </summary>
        string lync2010hostname = "";
        private BackgroundWorker backgroundWorker;
        System.Collections.Generic.List<string> LyncResultArrayList = new System.Collections.Generic.List<string>();

        public Lync2010VoicePolicyLookup()
        {
            InitializeComponent();
            backgroundWorker = this.FindResource("backgroundWorker") as BackgroundWorker;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {

                // An empty server name skips the remote call, and the completion handler then
                // shows an empty list.
                if (lync2010hostname != "")
                {
                    try
                    {
                        // These progress reports need WorkerReportsProgress set on the worker
                        // resource, or ReportProgress throws into the catch below; the handler
                        // that receives them is empty.
                        backgroundWorker.ReportProgress(70);
                        PSCredential Credentials = null;


                        System.Management.Automation.Runspaces.WSManConnectionInfo ci;
                        // The https /OCSPowerShell endpoint is opened with the default PowerShell
                        // shell configuration, authenticated as the current Windows user through
                        // Negotiate.
                        ci = new System.Management.Automation.Runspaces.WSManConnectionInfo(new Uri("https://" + lync2010hostname + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", Credentials);
                        ci.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.NegotiateWithImplicitCredential;


                        Runspace remoteRunspace = System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace(ci);


                        remoteRunspace.Open();

                        System.Management.Automation.Runspaces.Command cmd = new System.Management.Automation.Runspaces.Command("Get-CsVoicePolicy");
                        System.Management.Automation.Runspaces.Command cmd2 = new System.Management.Automation.Runspaces.Command("Select-Object");
                        // Select-Object keeps only the Identity property, so each result prints as
                        // text like @{Identity=Tag:Sales} or @{Identity=Global}.
                        cmd2.Parameters.Add("Property", "Identity");


                        System.Management.Automation.Runspaces.Pipeline pipeline = remoteRunspace.CreatePipeline();
                        pipeline.Commands.Add(cmd);
                        pipeline.Commands.Add(cmd2);



                        System.Collections.ObjectModel.Collection<PSObject> list1 = pipeline.Invoke();

                        if (list1 != null)
                        {
                            foreach (PSObject result in list1)
                            {

                                string tempstring = result.ToString();

                                // Order matters: removing @{Identity=Tag: before @{Identity= turns
                                // @{Identity=Tag:Sales} into Sales instead of Tag:Sales, while
                                // @{Identity=Global} becomes Global; every closing brace is
                                // dropped.
                                tempstring = tempstring.Replace("@{Identity=Tag:", "");
                                tempstring = tempstring.Replace("@{Identity=", "");
                                tempstring = tempstring.Replace("}", "");

                                // Only the exact text Global is excluded; any tagged policy, even
                                // one named global in another case, is kept.
                                if (tempstring != "Global")
                                {
                                    LyncResultArrayList.Add(tempstring);
                                }
                            }
                        }

                        // The runspace is disposed once the results are copied, ending the remote
                        // session.
                        remoteRunspace.Dispose();

                        backgroundWorker.ReportProgress(90);
                    }
                    catch (Exception f)
                    {
                        // A failed connection or cmdlet call is reported here, and the worker then
                        // completes normally with whatever names it had gathered.
                        MessageBox.Show(f.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;


            // Sorting waits until the worker has completed, keeping every access to the shared
            // list on the UI thread.
            LyncResultArrayList.Sort();

            foreach (string str in LyncResultArrayList)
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
            lync2010hostname = mainWindow.textBoxTemplate1Lync2010FEServer.Text;
            // The worker needs the host name already stored when it starts, because DoWork reads
            // that field instead of the text box.
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            // The dialog only closes after a policy has been chosen and written to the main
            // window.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxTemplate1VoicePolicy.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
