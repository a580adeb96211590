/*
 * Lists the archiving policies on the Lync front-end server named on the main window and copies
 * the chosen one back into it. The search starts by itself in Window_Loaded, which reads the host
 * name and starts the BackgroundWorker. DoWork runs Get-CsArchivingPolicy piped into Select-Object
 * over remote PowerShell. It strips each result down to the policy name and skips Global.
 * RunWorkerCompleted sorts the names into listBox1, and button1 writes the selection to the main
 * window.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Web.Services.Protocols;
using System.ComponentModel;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for lync2010archivingpolicylookup.xaml
    /// </summary>
    public partial class Lync2010ArchivingPolicyLookup : Window
    {
        /// <summary>
        /// Taken from the window's resources, so FindResource throws in the constructor if the key
        /// is absent.
        /// </summary>
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Set in Window_Loaded on the UI thread just before the worker starts, and only read by
        /// DoWork.
        /// </summary>
        String lync2010hostname = "";
        /// <summary>
        /// Filled by DoWork and read in RunWorkerCompleted. It is never cleared, which is fine
        /// because the search runs once per window load.
        /// </summary>
        List<string> LyncResultArrayList = new List<string>(); 

        public Lync2010ArchivingPolicyLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // With no host name, nothing is queried and the list stays empty, so the dialog
                // opens with an empty list.
                if (lync2010hostname != "")
                {
                    try
                    {
                        // These values go to BackgroundWorker_ProgressChanged, which is empty, so
                        // progressBar1 does not move.
                        backgroundWorker.ReportProgress(70);
                        PSCredential credential = null;
                        WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://" + lync2010hostname + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", credential);
                        connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;

                        Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                        runspace.Open();
                        Command command = new Command("Get-CsArchivingPolicy");
                        // Select-Object -Property Identity reduces each policy to one property, so
                        // its ToString form has the shape "@{Identity=...}".
                        Command command2 = new Command("Select-Object");
                        command2.Parameters.Add("Property", "Identity");
                        Pipeline pipeline = runspace.CreatePipeline();
                        pipeline.Commands.Add(command);
                        pipeline.Commands.Add(command2);
                        var results = pipeline.Invoke();

                        if (results != null)
                        {
                            foreach (PSObject pSObject in results)
                            {
                                string sss1 = pSObject.ToString();
                                // The "Tag:" prefix is removed first so the shorter pattern below
                                // does not leave it behind. "@{Identity=Tag:Sales}" becomes
                                // "Sales", "@{Identity=Site:A}" becomes "Site:A", and
                                // "@{Identity=Global}" becomes "Global", which is then dropped.
                                sss1 = sss1.Replace("@{Identity=Tag:", "");
                                sss1 = sss1.Replace("@{Identity=", "");
                                sss1 = sss1.Replace("}", "");
                                if (sss1 != "Global")
                                {
                                    LyncResultArrayList.Add(sss1);
                                }
                            }
                        }



                        runspace.Dispose();

                        backgroundWorker.ReportProgress(90);


                    }
                    catch (Exception ogh)
                    {

                        // The inner catch handles session and query failures. The outer catch
                        // around the host check shows the same kind of message.
                        MessageBox.Show(ogh.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    }
                }

            }
            catch (Exception ogh)
            {

                MessageBox.Show(ogh.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);

            }
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns, including after failures, because DoWork
        /// catches them itself.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // The default culture-aware string comparer orders the names.
            LyncResultArrayList.Sort();
            foreach (string myresultarray in LyncResultArrayList)
            {
                listBox1.Items.Add(myresultarray);

            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// The lookup starts here instead of from a button, so the list begins loading as soon as
        /// the dialog appears.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            lync2010hostname = main.textBoxTemplate1Lync2010FEServer.Text;

            this.backgroundWorker.RunWorkerAsync();

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            // The selected name goes to textBoxTemplate1Lync2010ArchivingPolicy and the dialog
            // closes. Without a selection a prompt is shown and the dialog stays open.
            if (listBox1.SelectedItem != null)
            {
                main.textBoxTemplate1Lync2010ArchivingPolicy.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");

            }
        }
    }
}
