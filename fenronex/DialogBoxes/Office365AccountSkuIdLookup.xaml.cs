/*
 * Opens a window that looks up the Office 365 account SKU IDs on a background worker and lets the
 * user copy one into the main window. On load, the admin ID and password are read from the main
 * window into fields, and then the worker starts. The worker opens a PowerShell runspace, imports
 * MSOnline, connects with those credentials and runs Get-MsolAccountSku piped to Select-Object. It
 * strips the wrapper text from each result and adds it to a shared list. When the worker finishes,
 * the list is sorted and shown, and the button writes the chosen item back and closes the window.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Windows;

namespace FenroNex.DialogBoxes {
    /// <summary>
    /// This code is for the following purposes:
    /// 1. Query the Office 365 AccountSkuIds
    /// 2. Add it to the MainWindow.textBoxTemplate1Office365AccountSkuId
    /// </summary>
    public partial class Office365AccountSkuIdLookup : Window {
        /// <summary>
        /// Taken from the window's resources, so it exists only after InitializeComponent has
        /// loaded the XAML.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Initialize our result list
        /// </summary>
        List<string> Office365ResultArrayList = new List<string>();

        /// <summary>
        /// Set by Window_Loaded before the worker starts, then read on the worker thread.
        /// </summary>
        string Office365_UserID = "";
        string Office365_PW = "";

        /// <summary>
        /// This code initializes all the main elements.
        /// </summary>
        public Office365AccountSkuIdLookup() {
            InitializeComponent();
            // FindResource throws if the key is missing, so this call must follow
            // InitializeComponent.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                //Initialize powershell runspace
                Runspace runspace;
                // The later pipelines all share this one runspace, so the imported module and the
                // open connection carry over to the Get-MsolAccountSku call.
                RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                runspace.Open();

                //Import the MSOnline PowerShell functions and cmdlets
                Pipeline pipeline = runspace.CreatePipeline();
                Command Cmd1 = new Command("Import-Module");
                Cmd1.Parameters.Add("Name", "MSOnline");
                pipeline.Commands.Add(Cmd1);
                Collection<PSObject> PSOutput = pipeline.Invoke();
                pipeline.Dispose();

                //Connect to your account with an user ID and password
                SecureString secureString = new SecureString();
                // PSCredential takes a SecureString, so the plain password is copied into one
                // character by character.
                foreach (char c in this.Office365_PW.ToCharArray())
                    secureString.AppendChar(c);
                PSCredential creds = new PSCredential(this.Office365_UserID, secureString);
                Pipeline pipeline2 = runspace.CreatePipeline();
                Command Cmd2 = new Command("Connect-MsolService");
                Cmd2.Parameters.Add("Credential", creds);
                pipeline2.Commands.Add(Cmd2);
                Collection<PSObject> PSOutput2 = pipeline2.Invoke();

                //Invoke the Get-MsolAccountSku cmdlet and display the account names
                Pipeline pipeline3 = runspace.CreatePipeline();
                Command Cmd3 = new Command("Get-MsolAccountSku");
                // Select-Object gives each result a single AccountSkuId property, and its ToString
                // has the form @{AccountSkuId=value}.
                Command Cmd4 = new Command("Select-Object");
                Cmd4.Parameters.Add("Property", "AccountSkuId");
                pipeline3.Commands.Add(Cmd3);
                pipeline3.Commands.Add(Cmd4);
                Collection<PSObject> Results = pipeline3.Invoke();
                string Output;
                if (Results != null) {
                    foreach (PSObject out_Renamed in Results) {
                        Output = out_Renamed.ToString();

                        //Clean up the characters PowerShell returns around the value
                        Output = Output.Replace("@{AccountSkuId=Tag:", "");
                        Output = Output.Replace("@{AccountSkuId=", "");
                        // Removes every closing brace, including any that appears inside the
                        // value.
                        Output = Output.Replace("}", "");

                        //Add the Result to the ArrayList
                        Office365ResultArrayList.Add(Output);
                    }
                }
                pipeline3.Dispose();
            } catch (System.Exception ex) {
                // A failure at any step ends the whole lookup, but items already added to the list
                // are still shown when the worker completes.
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Runs after DoWork returns, even when DoWork caught an exception, so the progress display
        /// is always swapped for the result text.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            //sort the resultarraylist
            Office365ResultArrayList.Sort();

            //Fill our ListBox Items with the ArrayList
            foreach (var item in Office365ResultArrayList) {
                listBox1.Items.Add(item);
            }
        }

        /// <summary>
        /// DoWork never calls ReportProgress, so this handler has nothing to do.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {

        }

        /// <summary>
        /// The cast throws InvalidCastException unless the application's main window is a
        /// MainWindow.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            //Classes
            MainWindow mw = (MainWindow)Application.Current.MainWindow;

            //Get Credentials from main window
            Office365_UserID = mw.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mw.textBoxTemplate1Office365AdminPassword.Password;

            // The lookup starts once, when the window loads. RunWorkerAsync throws if the worker
            // is already busy.
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;

            // With nothing selected, the dialog stays open and only prompts the user.
            if (listBox1.SelectedItem != null) {
                //Fill the MainWindow
                mw.textBoxTemplate1Office365AccountSkuId.Text = listBox1.SelectedItem.ToString();

                Close();
            } else {
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
