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
    /// Interaction logic for Lync2010ConferencingPolicy.xaml
    /// </summary>
    public partial class Lync2010ConferencingPolicy : System.Windows.Window
    {
        //Set background worker
        BackgroundWorker backgroundWorker;

        //Create array to store results of Lync command results
        List<string> LyncResultArrayList = new List<string>();

        //create string variables
        string lync2010hostname = "";

        /// <summary>
        /// The worker is declared as a XAML resource with its handlers wired there. It can only be
        /// fetched by key after InitializeComponent has loaded the resources.
        /// </summary>
        public Lync2010ConferencingPolicy()
        {
            InitializeComponent();
             
            //Create background worker for getting Lync results
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");            
        }

        //*****************************
        //WORKER PROCESSES              
        //*****************************

        //Do the background work
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // An empty server name skips the query, so the list box stays empty.
                if (lync2010hostname != "")
                {

                    try
                    {
                        //Code to send out to Lync
                        backgroundWorker.ReportProgress(70);

                        //Powershell functions for Remote Connection
                        PSCredential credentialObject = null; //Setup for PSCredential

                        //Windows PowerShell remote runspace
                        WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("https://" + lync2010hostname + "/OCSPowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", credentialObject); //old way of connection
                        connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;

                        // The runspace is opened on the worker thread, so the window stays
                        // responsive while it connects.
                        Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                        runspace.Open();

                        //PowerShell code to Run
                        Command cmd = new Command("Get-CsConferencingPolicy");
                        Command cmd1 = new Command("Select-Object");
                        cmd1.Parameters.Add("Property", "Identity");

                        //Create pipelines and commands
                        Pipeline pipeline = runspace.CreatePipeline();
                        pipeline.Commands.Add(cmd);
                        pipeline.Commands.Add(cmd1);
                        System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> results = pipeline.Invoke();
                        //End code to be send to Lync

                        //Load Data
                        if (results != null)
                        {
                            foreach (PSObject item in results)
                            {
                                PSObject obj = item;

                                // Each result prints as "@{Identity=value}" and is stripped to
                                // "value". For example, "@{Identity=Tag:Sales}" becomes "Sales".
                                String ADIdentity = obj.ToString();
                                ADIdentity = ADIdentity.Replace("@{Identity=Tag:", "");
                                ADIdentity = ADIdentity.Replace("@{Identity=", "");
                                ADIdentity = ADIdentity.Replace("}", "");

                                // The Global policy is left out, so only tagged policies can be
                                // picked.
                                if (ADIdentity != "Global")
                                {
                                    LyncResultArrayList.Add(ADIdentity);
                                }
                            }
                        }
                        //close connection
                        runspace.Dispose();

                        backgroundWorker.ReportProgress(90);
                    }
                    catch (Exception ex3)
                    {
                        // The inner and outer catches both show the error message. The worker then
                        // completes with whatever was collected before the failure.
                        System.Windows.MessageBox.Show(ex3.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex2)
            {
                System.Windows.MessageBox.Show(ex2.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// This runs after DoWork finishes. It swaps the loading text for the prompt and fills the
        /// list box once, in sorted order.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This method will be executed once the work is completed.            
            this.textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = Visibility.Hidden;
            this.progressBar1.Visibility = Visibility.Hidden;

            //Sort list and add to list            
            LyncResultArrayList.Sort();
            foreach (string s in LyncResultArrayList)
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
            //Get the Lync server name from the main window
            MainWindow mainwin = (MainWindow)Application.Current.MainWindow;
            // The server name is read here on the UI thread before the worker starts, because
            // DoWork reads only the field, not the text box.
            lync2010hostname = mainwin.textBoxTemplate1Lync2010FEServer.Text;

            //Run background worker to get details
            backgroundWorker.RunWorkerAsync();
        }

        //Button Click
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainwin = (MainWindow)Application.Current.MainWindow;

            // Without a selection the dialog stays open. With one, the value is copied into the
            // main window and the dialog closes.
            if (listBox1.SelectedItem != null)
            {
                //Insert Data
                mainwin.textBox1Template1Lync2010ConferencingPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
