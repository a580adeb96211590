/*
 * Lists the SIP domains reported by a remote front-end server so the user can pick one. On load,
 * the window copies the server name from the main window and starts the background worker. If that
 * name is not empty, the worker opens a remote runspace over https and runs Get-CsSipDomain piped
 * to Select-Object. It then strips each result's text down to the bare identity and collects it in
 * a shared list. On completion the list is sorted into the list box, and the pick button writes
 * the selection into the main window's SIP domain box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using SelvaTor;
using FenroNex;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Lync2010SipDomainLookup.xaml
    /// </summary>
    public partial class Lync2010SipDomainLookup : System.Windows.Window
    {
        private string lync2010hostname = "";
        
        /// <summary>
        /// The worker thread fills this list, and the UI thread reads it only in
        /// RunWorkerCompleted, after the worker has finished.
        /// </summary>
        private List<string> LyncResultArrayList = new List<string>();
        
        private BackgroundWorker backgroundWorker;

        public Lync2010SipDomainLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");

        }

        #region == Background Worker ==
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                
                // When the main window's server box is empty, the remote call is skipped entirely,
                // and completion shows an empty list without any error message.
                if (lync2010hostname != "")
                {
                    
                    try
                    {

                        // Progress values 70 and 90 are raised around the remote call, but
                        // ProgressChanged does nothing with them.
                        backgroundWorker.ReportProgress(70);
                        

                        // Create the connection:
                        PSCredential credObject = null;

                        // The connection uses https on the /OCSPowerShell path with the default
                        // PowerShell shell schema. Because the credential is null,
                        // NegotiateWithImplicitCredential authenticates as the current Windows
                        // logon.
                        WSManConnectionInfo connInfo = new WSManConnectionInfo(new
                        Uri("https://" + lync2010hostname + "/OCSPowerShell"),
                        "http://schemas.microsoft.com/powershell/Microsoft.PowerShell",
                        credObject);

                        connInfo.AuthenticationMechanism =
                        System.Management.Automation.Runspaces.AuthenticationMechanism.NegotiateWithImplicitCredential;

                        Runspace myrs = RunspaceFactory.CreateRunspace(connInfo);

                        myrs.Open();

                        // Together these two commands act like Get-CsSipDomain | Select-Object
                        // -Property Identity. Each result is therefore an object carrying only an
                        // Identity property.
                        Command myc = new Command("Get-CsSipDomain");
                        Command myc2 = new Command("Select-Object");
                        myc2.Parameters.Add("Property", "Identity");

                        Pipeline pipe = myrs.CreatePipeline();
                        pipe.Commands.Add(myc);
                        pipe.Commands.Add(myc2);

                        // Execute the command and read the results

                        Collection<PSObject> results = pipe.Invoke();
                        if (results != null)
                        {
                            
                            foreach (var result in results)
                            {
                                
                                // Such an object's ToString gives text like
                                // "@{Identity=Tag:a.example}". The first Replace reduces that to
                                // "a.example}", and the closing-brace Replace leaves "a.example".
                                // For "@{Identity=b.example}", the second Replace gives
                                // "b.example}" and then "b.example". The order matters: stripping
                                // "@{Identity=" first would leave "Tag:" in front. Any "}" inside
                                // a value is also removed.
                                string resultstring = result.ToString();

                                resultstring = resultstring.Replace("@{Identity=Tag:", "");
                                resultstring = resultstring.Replace("@{Identity=", "");
                                resultstring = resultstring.Replace("}", "");


                                LyncResultArrayList.Add(resultstring);
                            }
                            
                        }

                        //Close the runspace
                        myrs.Dispose();

                        
                        backgroundWorker.ReportProgress(90);
                        
                    }
                    catch (Exception ex)
                    {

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
        /// This runs on the UI thread once DoWork returns, whether it collected results, skipped
        /// the call or caught an error. It hides the waiting text and progress bar.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;


            //SORT THE LIST ALPHABETICALLY
            LyncResultArrayList.Sort();
            // The Sort just above uses the default string comparer, so the order follows the
            // current culture's rules rather than ordinal character codes.
            foreach (string str in LyncResultArrayList)
            {
                listBox1.Items.Add(str);
            }

        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            

        }


        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
           

            // The host is copied on the UI thread before the worker starts because DoWork must not
            // read WPF controls from its own thread.
            lync2010hostname = mainWindow.textBoxTemplate1Lync2010FEServer.Text;

            // Go and do the background stuff while the user waits
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            // The dialog closes only when an entry is selected. Otherwise it stays open with a
            // prompt, and the main window's SIP domain box is left unchanged.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxTemplate1Lync2010SipDomain.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }

        }
    }
}
