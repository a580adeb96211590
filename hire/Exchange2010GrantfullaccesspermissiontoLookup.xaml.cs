/*
 * Lets the user look up an Exchange mailbox and put its name into the main window's field for
 * granting full access permission. Search reads the filter text and the server name on the UI
 * thread. A BackgroundWorker then calls Get-Mailbox through a Kerberos-authenticated remote
 * PowerShell session and gathers each result's string form. On completion the results are sorted
 * into the list box and Search is enabled again. The OK button copies the selection back and
 * closes the window.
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
    /// Interaction logic for Exchange2010GrantfullaccesspermissiontoLookup.xaml
    /// </summary>
    public partial class Exchange2010GrantfullaccesspermissiontoLookup : Window
    {
        /// <summary>
        /// Loaded from the window resources in the constructor. Each search is split between its
        /// DoWork handler and its RunWorkerCompleted handler.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Holds the current search's results. It is emptied when a search starts, filled by the
        /// worker thread, and read by the UI thread only once DoWork is done.
        /// </summary>
        List<string> EXResultArrayList = new List<string>();
        string exchange2010hostname = "";
        string SearchUser = "";

        public Exchange2010GrantfullaccesspermissiontoLookup()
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

            // Both inputs are copied into fields because the worker thread cannot touch WPF
            // controls directly.
            SearchUser = textBox1.Text;

            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;
            
            // Disabling Search keeps a second RunWorkerAsync call from reaching a busy worker,
            // which would throw. The completion handler enables Search again.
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
                // Non-empty text is wrapped as "*text*" so any mailbox identity containing it
                // matches; "lee" becomes "*lee*". Empty text sends Get-Mailbox with no Identity
                // filter.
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
                // Failures are reported here and swallowed, so the completion handler still runs
                // and lists only what was collected before the error.
                MessageBox.Show(exp.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // The default string sort puts the results in alphabetical order before they are added
            // to the list box.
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

            // Without a selection, a prompt is shown and the window stays open. With one, its text
            // replaces the main window's full access field.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }

        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter acts like a click on Search, but only while the button is enabled, so it
            // cannot start a second search during a running one.
            if (e.Key == Key.Return && buttonSearch.IsEnabled)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        #endregion
    }
}
