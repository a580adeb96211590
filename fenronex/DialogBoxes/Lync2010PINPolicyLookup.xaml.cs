/*
 * Lists the Lync PIN policies so the user can pick one for the main window's PIN policy box.
 * Window_Loaded reads the front-end server name and starts a background worker. DoWork runs
 * Get-CsPinPolicy through remote PowerShell and strips each result down to the bare policy name.
 * RunWorkerCompleted sorts the names and shows them. The OK button then copies the selected name
 * and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.DirectoryServices;

using System.Windows.Controls;



//2010 API
using Microsoft.Win32;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using SelvaTor;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Lync2010PINPolicyLookup.xaml
    /// </summary>
    public partial class Lync2010PINPolicyLookup : System.Windows.Window
    {
        /// <summary>
        /// Looked up by resource key, so this must come after InitializeComponent.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// If this is still empty when the worker runs, no query is made and the list stays empty.
        /// </summary>
        string lync2010hostname = "";

        public Lync2010PINPolicyLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker) this.FindResource("backgroundWorker");
        }

      

       

        /*****************Get Lync 2010 Database**************************/
        #region GetDatabase
        //Lync 2010 APIs
        System.Collections.Generic.List<string> LyncResultArrayList = new System.Collections.Generic.List<string>();


        //On completion of data retrieval
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
          
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            // Sorted only after the worker has finished adding every name.
            LyncResultArrayList.Sort();
            foreach (string x in LyncResultArrayList)
            {
                listBox1.Items.Add(x);
            }
        }
        #endregion


        /// <summary>
        /// DoWork reports 70 and 90, but this handler ignores both values, so the progress bar does
        /// not reflect them.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }


        /// <summary>
        /// The host name is read here on the UI thread because DoWork runs on a worker thread; the
        /// query runs once per dialog, with no way to run it again.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Get hostname of Lync2010 FE
            MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
            lync2010hostname = main.textBoxTemplate1Lync2010FEServer.Text;
          
            //Start BG Worker
            backgroundWorker.RunWorkerAsync();
            
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Execute Lync APIs
            try
            {
                if (lync2010hostname != "")
                {
                    try
                    {
                        backgroundWorker.ReportProgress(70);
                        //Execute Lync 2010 API
                        PSCredential cred = null;

                        WSManConnectionInfo connectionInfo =
                            new WSManConnectionInfo(
                            new Uri("https://" + lync2010hostname + "/OCSPowerShell"),
                            "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", cred);

                        connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;

                        Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                        runspace.Open();

                        // Create a command and parameters.
                        Command cmd1 = new Command("Get-CsPinPolicy");
                        // Select-Object keeps only the Identity property, so each result prints in
                        // the form "@{Identity=...}", which the Replace calls below rely on.
                        Command cmd2 = new Command("Select-Object");
                        cmd2.Parameters.Add("Property", "Identity");


                        // Combine your commands.
                        Pipeline pipeline = runspace.CreatePipeline();
                        pipeline.Commands.Add(cmd1);
                        pipeline.Commands.Add(cmd2);

                        // Execute the pipeline.
                        Collection<PSObject> results = pipeline.Invoke();
                        // Process results.
                        if (results != null)
                        {
                            foreach (PSObject te in results)
                            {
                                //Remove irrelavant characters from the string
                                string temptext = te.ToString();
                                // The "Tag:" variant must be removed first, otherwise "Tag:" would
                                // be left behind. For example, "@{Identity=Tag:Pol1}" becomes
                                // "Pol1", and "@{Identity=Global}" becomes "Global".
                                temptext = temptext.Replace("@{Identity=Tag:", "");
                                temptext = temptext.Replace("@{Identity=", "");
                                temptext = temptext.Replace("}", "");
                                // The Global policy is left out, so only named policies can be
                                // chosen.
                                if (temptext != "Global")
                                {
                                    LyncResultArrayList.Add(temptext);
                                }
                            }
                        }

                        runspace.Dispose();
                        backgroundWorker.ReportProgress(90);

                    }
                    //On Error Show MsgBox
                    catch (Exception error)
                    {
                           // A failure while connecting or running the query shows its message,
                           // and the list shows only the names added before the failure.
                           System.Windows.MessageBox.Show(error.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
  
                    }
                }

            }
            //On Error Show MsgBox
            catch (Exception error)
            {
                      // Catches anything thrown outside the inner try block.
                      System.Windows.MessageBox.Show(error.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
  
            }
        }

     

        private void button1_Click(object sender, RoutedEventArgs e)
        {

                       
                // Get main window
                MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;

                if (listBox1.SelectedItem != null)
                {
                    // Writes the cleaned policy name, not the raw PowerShell text, into the main
                    // window's PIN policy box.
                    main.textBoxTemplate1PINPolicy.Text = listBox1.SelectedItem.ToString();
                    //Close Window
                    this.Close();
                }
                else
                {
                    System.Windows.MessageBox.Show("Please select an item from the list.");
                }
        }
    }
}
