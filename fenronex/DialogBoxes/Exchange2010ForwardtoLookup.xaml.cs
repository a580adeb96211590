/*
 * Searches Exchange mailboxes through remote PowerShell and writes the chosen mailbox into the
 * main window's forward-to box. The search button copies the search text and the Exchange host
 * name from the UI into fields, then starts a background worker. DoWork runs Get-Mailbox off the
 * UI thread and fills a shared list. RunWorkerCompleted sorts that list, shows it and re-enables
 * searching. A second search can only start after the first completes.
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

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010ForwardtoLookup.xaml
    /// </summary>
    public partial class Exchange2010ForwardtoLookup : System.Windows.Window
    {
        /// <summary>
        /// Looked up by resource key, so InitializeComponent must run first or the resource cannot
        /// be found.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Cleared at the start of each search, filled by DoWork on the worker thread, and read by
        /// RunWorkerCompleted only after the worker has finished.
        /// </summary>
        System.Collections.Generic.List<string> EXResultArrayList = new System.Collections.Generic.List<string>();
      

        /// <summary>
        /// Copied from the main window on the UI thread before the worker starts, so DoWork never
        /// has to read WPF controls.
        /// </summary>
        string exchange2010hostname = "";
        /// <summary>
        /// An empty value means no Identity filter is sent, so every mailbox the query returns is
        /// listed.
        /// </summary>
        string SearchUser = "";
        
        
        public Exchange2010ForwardtoLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Start BG Process: Get mailboxes from Exchange
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            listBox1.Items.Clear();
            EXResultArrayList.Clear();

            SearchUser = textBox1.Text;

            // Get hostname of Exchange 2010
            MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
            exchange2010hostname = main.textBoxTemplate1Exchange2010server.Text;

            // BackgroundWorker throws InvalidOperationException if it is started while busy, which
            // is why the button is disabled right after this.
            backgroundWorker.RunWorkerAsync();

            // Stays disabled until RunWorkerCompleted turns it back on; OnKeyDownHandler checks
            // the same flag.
            buttonSearch.IsEnabled = false;
        }


        /*****************Get Exchange 2010**************************/
        #region GetExchange2010


        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {
                PSCredential cred = null;

                WSManConnectionInfo connectionInfo =
                    new WSManConnectionInfo(
                    new Uri("http://" + exchange2010hostname + "/PowerShell"),
                    "http://schemas.microsoft.com/powershell/Microsoft.Exchange", cred);
                
                    connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                
                Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);

                // Create a command and parameters.
                Command cmd1 = new Command("Get-Mailbox");

                // The text is wrapped in wildcards, so "smith" becomes "*smith*" and matches any
                // identity containing it.
                if (SearchUser != "")
                {
                    cmd1.Parameters.Add("Identity", "*" + SearchUser + "*");
                }

                // Connection and authentication failures are raised here and go to the catch
                // below.
                runspace.Open();
                Pipeline pipeline = runspace.CreatePipeline();
                pipeline.Commands.Add(cmd1);

                // Execute the pipeline.
                Collection<PSObject> results = pipeline.Invoke();
                // Process results.
                if (results != null)
                {

                    string temptext;

                    foreach (PSObject te in results)
                    {
                        // The string form of each returned object is what the list shows and what
                        // is later copied into the main window.
                        temptext = te.ToString();
                        EXResultArrayList.Add(temptext);


                    }


                }

                runspace.Dispose();

            }
            //On Error Show MsgBox
            catch (Exception error)
            {
                
                // The exception is caught, so the worker still completes normally:
                // RunWorkerCompleted runs, shows any results added before the failure and
                // re-enables the button.
                System.Windows.MessageBox.Show(error.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
        }


        //On completion of mailbox search
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;

            // Sorted only once all results are in, so the list appears in alphabetical order
            // instead of server order.
            EXResultArrayList.Sort();
            foreach (string x in EXResultArrayList)
            {
                listBox1.Items.Add(x);

            }

            buttonSearch.IsEnabled = true;
        }
        #endregion


        /// <summary>
        /// Nothing in this file calls ReportProgress, so this handler never receives values.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
 

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Copies the selected entry into the main window's forward-to box and closes; with no
        /// selection the dialog stays open and prompts the user.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
       
                
                // Get main window
                MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;

                if (listBox1.SelectedItem != null)
                {
                    main.textBoxTemplate1Forwardto.Text = listBox1.SelectedItem.ToString();
                    //Close Window
                    this.Close();
                }
                else
                {
                    System.Windows.MessageBox.Show("Please select a User");
                }
           
        }

        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter starts a search only while no search is running; raising ClickEvent runs
            // buttonSearch_Click just as a mouse click would.
            if (e.Key == System.Windows.Input.Key.Return && buttonSearch.IsEnabled)
            {
                buttonSearch.RaiseEvent(new System.Windows.RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }
        
    }
}
