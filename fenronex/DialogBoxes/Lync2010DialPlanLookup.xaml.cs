/*
 * Fetches the dial plan names from a Lync 2010 front end server and lets the user pick one for the
 * main window. When the window loads, it reads the server host name from the main window and
 * starts a background worker. The worker opens a remote PowerShell session, runs Get-CSDialPlan,
 * cleans each identity and stores it in a shared list. When the worker finishes, the completion
 * handler sorts that list and fills the list box. The button then copies the chosen entry back to
 * the main window and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Lync2010DialPlanLookup.xaml
    /// </summary>
    public partial class Lync2010DialPlanLookup
    {
        /// <summary>
        /// Taken from the window's resources in the constructor rather than created in code.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Set in Window_Loaded before the worker starts; if it is still empty, DoWork skips the
        /// lookup and the dialog shows an empty list.
        /// </summary>
        private string lync2010hostname = "";
        /// <summary>
        /// Filled only by DoWork and read only by RunWorkerCompleted, which runs after DoWork has
        /// returned.
        /// </summary>
        private readonly List<string> LyncResultArrayList = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public Lync2010DialPlanLookup()
        {
            InitializeComponent();
            // FindResource throws if no resource with this key exists, so the XAML must define it.
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        /// <summary>
        /// Default method for calling the Lync 2010 front end server to get a list of its dial plans.
        /// </summary>
        /// 
        /// <param name="sender">
        /// Sender
        /// </param>
        /// 
        /// <param name="e">
        /// The argument that we are passing to the BackgroundWorker_DoWork method
        /// </param>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (lync2010hostname != "")
                {
                    try
                    {
                        backgroundWorker.ReportProgress(70);
                        // A null PSCredential instructs Windows integrated authentication (logged on user)
                        PSCredential creds = null;
                        var connectionInfo = new WSManConnectionInfo(new Uri("https://" + lync2010hostname + "/OCSPowerShell"),
                                                                   "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", creds);
                        // Authenticates as the logged-on Windows user, so no name or password is
                        // asked for.
                        connectionInfo.AuthenticationMechanism = AuthenticationMechanism.NegotiateWithImplicitCredential;

                        // create a remote runspace
                        Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);
                        runspace.Open();

                        var command = new Command("Get-CSDialPlan");
                        // Cuts each dial plan down to an object with only an Identity property, so
                        // ToString later yields text such as "@{Identity=Tag:Dallas}".
                        var command2CsvConversion = new Command("Select-Object");
                        command2CsvConversion.Parameters.Add("Property", "Identity");
                        Pipeline pipeline = runspace.CreatePipeline();
                        pipeline.Commands.Add(command);
                        pipeline.Commands.Add(command2CsvConversion);

                        Collection<PSObject> LyncResult = pipeline.Invoke();

                        if (LyncResult !=null)
                        {
                            foreach (PSObject items in LyncResult)
                                {
                                    var lyncResult = items.ToString();
                                
                                    // The longer "Tag:" form has to be removed first; otherwise
                                    // the next replace would leave "Tag:" in front of the name.
                                    lyncResult = lyncResult.Replace("@{Identity=Tag:", "");
                                    lyncResult = lyncResult.Replace("@{Identity=", "");
                                    // Worked example: "@{Identity=Tag:Dallas}" becomes "Dallas}"
                                    // and then "Dallas"; "@{Identity=Site:X}" becomes "Site:X".
                                    lyncResult = lyncResult.Replace("}", "");

                                    // The Global dial plan is left out of the choices.
                                    if (lyncResult != "Global")
                                    {
                                        LyncResultArrayList.Add(lyncResult);
                                    }
                                }
                        }

                        // Closes the remote session once all results have been copied into the
                        // list.
                        runspace.Dispose();
                        backgroundWorker.ReportProgress(90);
                    }
                    catch (Exception ex)
                    {
                        // Reports failures to connect or run the command; the list keeps whatever
                        // was added before the failure.
                        MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// This method will be called when the BackgroundWorker thread has completed its work. We can update the control on the screen properly because we are still on the same thread.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {

            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // Sorting before filling makes the list box show the names in alphabetical order.
            LyncResultArrayList.Sort();

            foreach (string result in LyncResultArrayList)
            {
                listBox1.Items.Add(result);
            }
        }

        /// <summary>
        /// This method receives the progress reports of the BackgroundWorker thread.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(
            object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The cast throws if the application's main window is not a MainWindow.
            var mainWindow = (MainWindow) System.Windows.Application.Current.MainWindow;

            lync2010hostname = mainWindow.textBoxTemplate1Lync2010FEServer.Text;


            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            var mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            // With nothing selected, the user is prompted and the dialog stays open.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxTemplate1DialPlan.Text = listBox1.SelectedItem.ToString();
                Close();    
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }
            
        }
    }
}
