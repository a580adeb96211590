/*
 * Searches mailboxes on the Exchange server named on the main window and copies the chosen one
 * back into that window. A click on buttonSearch copies the search text and host name into fields,
 * disables the button and starts the BackgroundWorker. DoWork runs Get-Mailbox in a remote
 * PowerShell session and fills EXResultArrayList with each result's string form.
 * RunWorkerCompleted sorts that list into listBox1 and enables the button again. button1 then
 * writes the selected entry into the main window and closes the dialog.
 */
using System;
using System.Management;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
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
    /// Interaction logic for Exchange2010GrantThispermissionLookup.xaml
    /// </summary>
    public partial class Exchange2010GrantThispermissionLookup : Window
    {
        /// <summary>
        /// Taken from the window's resources in the constructor, so FindResource throws there if
        /// the "backgroundWorker" key is missing.
        /// </summary>
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Filled on the worker thread and read back only in RunWorkerCompleted, so listBox1 is
        /// touched only on the UI thread.
        /// </summary>
        List<string> EXResultArrayList = new List<string>();
        /// <summary>
        /// Copied from controls on the UI thread before the worker starts, because DoWork runs on a
        /// pool thread and cannot read WPF controls.
        /// </summary>
        String exchange2010hostname = "";
        String SearchUser = "";

        public Exchange2010GrantThispermissionLookup()
        {
            
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");

        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;
            // Both the list box and the result list are emptied, so each search starts from
            // nothing.
            listBox1.Items.Clear();
            EXResultArrayList.Clear();
            SearchUser = textBox1.Text;
            
            // The cast requires the application's main window to be a MainWindow; any other type
            // throws InvalidCastException.
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            exchange2010hostname = main.textBoxTemplate1Exchange2010server.Text;

            // RunWorkerAsync throws if the worker is already running. The disabled button and the
            // IsEnabled check in OnKeyDownHandler keep a second search from starting.
            this.backgroundWorker.RunWorkerAsync();

            buttonSearch.IsEnabled = false;


        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                               

                  PSCredential credential = null;
                  WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
                      connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;

                      // Accept the server certificate.

                      connectionInfo.SkipCACheck = true;
                      connectionInfo.SkipCNCheck = true;
                      connectionInfo.SkipRevocationCheck = true;

                      Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo);

                      Command command = new Command("Get-Mailbox");

                       // With an empty search box, Identity is left unset and Get-Mailbox returns
                       // unfiltered results. Otherwise the text is wrapped in wildcards, so
                       // "smith" becomes "*smith*" and matches any identity that contains it.
                       if (SearchUser != "")
                       {
                           command.Parameters.Add("Identity", "*" + SearchUser + "*");
                       }

                      runspace.Open();

                      Pipeline pipeline = runspace.CreatePipeline();
                      pipeline.Commands.Add(command);
                      Collection < PSObject > result = pipeline.Invoke();
                      
                      if (result != null)
                      {
                          foreach (PSObject pSObject in result)
                          {
                              // The object's ToString form is what the list shows and what button1
                              // later copies to the main window.
                              string sss1 = pSObject.ToString();
                              EXResultArrayList.Add(sss1);

                          }
                      }

                      runspace.Dispose();
            }
            catch (Exception ogh)
            {
                // Whatever was added before the failure stays in the list, so RunWorkerCompleted
                // still shows partial results.
                MessageBox.Show(ogh.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, including after a failed search, because
        /// DoWork catches its own exceptions.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // Sorted with the default culture-aware string comparer before display.
            EXResultArrayList.Sort();
            foreach (string myresultarray in EXResultArrayList)
            {
                listBox1.Items.Add(myresultarray);

            }

            buttonSearch.IsEnabled = true;
        }

        /// <summary>
        /// Nothing in this dialog calls ReportProgress, so this handler never does any work.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            // With no selection the dialog stays open. Otherwise the raw entry text goes to
            // textBoxTemplate1GrantThispermission.
            if (listBox1.SelectedItem != null)
            {
                main.textBoxTemplate1GrantThispermission.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Return acts as a click on buttonSearch, but only while the button is enabled, that
            // is, while no search is running.
            if (e.Key == Key.Return && buttonSearch.IsEnabled)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

    }
}
