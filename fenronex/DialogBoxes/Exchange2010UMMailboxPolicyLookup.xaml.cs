using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using System.Security;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010UMMailboxPolicyLookup.xaml
    /// </summary>
    public partial class Exchange2010UMMailboxPolicyLookup : System.Windows.Window
    {
        //Set background worker
        BackgroundWorker backgroundWorker;

        //Create array to store results of Exchange command results
        List<string> EXResultArrayList = new List<string>();

        //create string variable
        string exchange2010hostname = "";

        /// <summary>
        /// The worker and its handlers come from the XAML resource. It is fetched after
        /// InitializeComponent has loaded the resources.
        /// </summary>
        public Exchange2010UMMailboxPolicyLookup()
        {
            InitializeComponent();

            //Create background worker for getting Exchange results
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        //*****************************
        //WORKER PROCESSES            
        //*****************************

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //Powershell functions for Remote Connection
                PSCredential credentialObject = null; //Setup for PSCredential

                //Windows PowerShell remote runspace
                WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credentialObject); //old way of connection
                connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);

                //Command to run
                Command cmd = new Command("Get-UMMailboxPolicy");

                // The runspace is opened and queried on the worker thread, so the window stays
                // responsive.
                runspace.Open();

                //Create pipelines and commands
                Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(cmd);
                System.Collections.ObjectModel.Collection<PSObject> results = pipeline.Invoke();

                //Add items to list
                if (results != null)
                {
                    foreach (PSObject item in results)
                    {
                        PSObject obj = item;

                        // No Select-Object is applied here, so each entry is the object's own text
                        // form, added unchanged.
                        String UMMailboxPolicyName = obj.ToString();

                        EXResultArrayList.Add(UMMailboxPolicyName);
                    }                
                }
                //close connection
                runspace.Dispose();
            }
            catch (Exception ex2)
            {
              // On any failure the message is shown, and the list keeps whatever was added before
              // the failure.
              System.Windows.MessageBox.Show(ex2.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// This runs after DoWork finishes. It replaces the loading text with the prompt and fills
        /// the list box once, sorted.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This method will be executed once the work is completed.            
            this.textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = Visibility.Hidden;
            this.progressBar1.Visibility = Visibility.Hidden;

            //Sort list and add to list            
            EXResultArrayList.Sort();
            foreach (string s in EXResultArrayList)
            {
                //Add items to list box
                listBox1.Items.Add(s);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This method will be executed to update the UI during progress.
        }

        //*****************************
        //WINDOW REFERENCES
        //*****************************
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainwin = (MainWindow)Application.Current.MainWindow;
            // The server name is captured before the worker starts, because DoWork reads only this
            // field.
            exchange2010hostname = mainwin.textBoxTemplate1Exchange2010server.Text;

            //Run background worker to get details
            backgroundWorker.RunWorkerAsync();
        }

        //Button Click
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainwin = (MainWindow)Application.Current.MainWindow;

            // Without a selection the dialog stays open. With one, the value goes to the main
            // window's UM policy box and the dialog closes.
            if (listBox1.SelectedItem != null)
            {
                //Insert Data
                mainwin.TextBoxUMMailboxPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a Policy");
            }
        }
    }
}
