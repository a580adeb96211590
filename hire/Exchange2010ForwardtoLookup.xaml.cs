/*
 * Lets the user find an Exchange mailbox by name and copy the chosen one into the forward-to box
 * of the main window. A click on Search, or pressing Enter, reads the search text and the server
 * name from the UI. A BackgroundWorker then runs Get-Mailbox over remote PowerShell and collects
 * each result as a string. When the worker finishes, the sorted results fill the list box and
 * Search is enabled again. The OK button writes the selection back and closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Exchange2010ForwardtoLookup.xaml
    /// </summary>
    public partial class Exchange2010ForwardtoLookup : Window
    {
        /// <summary>
        /// Taken from the window's resources in the constructor; its DoWork and RunWorkerCompleted
        /// handlers are the two halves of one search.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Cleared when each search starts and filled on the worker thread. The UI thread reads it
        /// only after DoWork has returned.
        /// </summary>
        List<string> EXResultArrayList = new List<string>();
        string exchange2010hostname = "";
        string SearchUser = "";

        public Exchange2010ForwardtoLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        #region Search

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;

            listBox1.Items.Clear();
            EXResultArrayList.Clear();

            // The search text and server name are copied into fields here because DoWork runs on a
            // background thread, which cannot read WPF controls.
            SearchUser = textBox1.Text;
 
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;
            
            // Search stays disabled while the worker runs, because RunWorkerAsync throws if the
            // worker is still busy. RunWorkerCompleted enables it again.
            backgroundWorker.RunWorkerAsync();
            buttonSearch.IsEnabled = false;
        }

        
 
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
          
            try
            {
                System.Management.Automation.PSCredential credential = null;
                System.Management.Automation.Runspaces.WSManConnectionInfo remoteConnection = new System.Management.Automation.Runspaces.WSManConnectionInfo(new Uri("http://" + exchange2010hostname + "/PowerShell"), @"http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
                remoteConnection.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos;
                System.Management.Automation.Runspaces.Runspace myRunSpace = System.Management.Automation.Runspaces.RunspaceFactory.CreateRunspace(remoteConnection);
         
                //prepare command
                System.Management.Automation.Runspaces.Command command = new System.Management.Automation.Runspaces.Command("Get-Mailbox");
                // Wildcards on both sides turn the text into a contains match, so "ann" becomes
                // "*ann*". With empty text, no Identity is passed and Get-Mailbox is not filtered
                // by name.
                if (SearchUser != "")
                {
                    command.Parameters.Add("Identity", "*" + SearchUser + "*");
                }
                
                myRunSpace.Open();
                System.Management.Automation.Runspaces.Pipeline myPipeLine = myRunSpace.CreatePipeline();
                myPipeLine.Commands.Add(command);

                System.Collections.ObjectModel.Collection<System.Management.Automation.PSObject> results = AdUtil.invokePipeLine(myPipeLine);
                if (results != null)
                {
                    foreach (System.Management.Automation.PSObject result in results)
                    {
                        string out1 = result.ToString();

                        EXResultArrayList.Add(out1);
                    }
                }
                myRunSpace.Dispose();
            }
            catch (Exception exp)
            {
                // Every exception, including connection and authentication failures, is caught
                // here. RunWorkerCompleted therefore still runs and shows whatever results were
                // gathered, which may be none.
                MessageBox.Show(exp.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
         
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // Sorted with the default string comparison before display, so the list is
            // alphabetical whatever order the server returned.
            EXResultArrayList.Sort();
            foreach (string Person in EXResultArrayList)
            {
                listBox1.Items.Add(Person);
            }
            buttonSearch.IsEnabled = true;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
         
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            
            // With nothing selected the window stays open; otherwise the chosen mailbox text
            // replaces the main window's forward-to field.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxTemplate1Forwardto.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }

        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter starts a search only while the button is enabled, so a search already running
            // is not started again.
            if (e.Key == Key.Return && buttonSearch.IsEnabled)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        #endregion
        
    }
}
