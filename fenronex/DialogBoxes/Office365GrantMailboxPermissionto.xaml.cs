/*
 * A dialog that searches Exchange Online mailboxes and returns the chosen one to the main window.
 * The search button, or Return while no search is running, clears the old results, reads the
 * search text and credentials and starts the worker. The button stays disabled while the worker
 * runs. The worker opens a remote PowerShell runspace over WS-Management and runs Get-Mailbox,
 * with an optional wildcard identity, adding each mailbox's text form to a shared list. The
 * completion handler sorts that list, fills the list box and re-enables the button. Selecting an
 * entry and pressing the other button copies it into the main window's permission field and closes
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Windows.Controls;
using FenroNex.DialogBoxes;
using FenroNex.Properties;
using SelvaTor;
using System.Windows.Threading;
using FenroNex;
using System.Drawing.Drawing2D;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Web.Services.Description;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;

namespace FenroNex.DialogBoxes
{
	/// <summary>
	/// Interaction logic for Office365GrantMailboxPermissionto.xaml
	/// </summary>
	public partial class Office365GrantMailboxPermissionto : Window
	{
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Cleared on the UI thread when a search starts and again at the top of DoWork, filled by
        /// the worker, then read by the completion handler only after DoWork has returned.
        /// </summary>
        List<string> Office365ResultArrayList = new List<string>(); //Office 365 Array

        String Office365_UserID = ""; //Office 365 USER ID
        String Office365_PW = ""; //Office 365 PW
        /// <summary>
        /// Copied from the text box on the UI thread because WPF controls can only be read on their
        /// owning thread, not from DoWork.
        /// </summary>
        String SearchUser = "";


		public Office365GrantMailboxPermissionto()
		{
			this.InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");

		}

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;

            listBox1.Items.Clear(); //vorher leer machen
            Office365ResultArrayList.Clear();

            SearchUser = textBox1.Text;

            //Lese Credentionals aus MainWindow
            MainWindow mwindow = (MainWindow)Application.Current.MainWindow;
            // Credentials are read again on every search, so changes made in the main window
            // between searches are picked up.
            Office365_UserID = mwindow.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mwindow.textBoxTemplate1Office365AdminPassword.Password;

            backgroundWorker.RunWorkerAsync();
            // Prevents a second RunWorkerAsync while the worker is busy, which BackgroundWorker
            // rejects with an InvalidOperationException.
            buttonSearch.IsEnabled = false;
        }


        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Create RunSpace to Exchange Online
            //https://technet.microsoft.com/en-gb/library/jj984289%28v=exchg.150%29.aspx

            try
            {
                //leere Arrays zuerst
                Office365ResultArrayList.Clear();
                
                //Create Credentional
                System.Security.SecureString SecPW = new System.Security.SecureString();
                // PSCredential needs the password as a SecureString, so it is copied in character
                // by character.
                foreach (char chr in Office365_PW.ToCharArray()) SecPW.AppendChar(chr);

                PSCredential credentialsO365 = new PSCredential(Office365_UserID, SecPW);

                //connect to exchange online
                WSManConnectionInfo connectionO365 = new WSManConnectionInfo(
                new Uri("https://ps.outlook.com/powershell/"),
                "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                credentialsO365);

                // Sends the credential with Basic authentication and allows the service to
                // redirect the connection up to 9 times before opening fails.
                connectionO365.AuthenticationMechanism = AuthenticationMechanism.Basic;
                connectionO365.MaximumConnectionRedirectionCount = 9;
                
                Runspace myRunSpaceO365 = RunspaceFactory.CreateRunspace(connectionO365);
                myRunSpaceO365.Open();
  
                Command cmdO365 = new Command("Get-Mailbox");
                // An empty search runs Get-Mailbox with no identity filter. Otherwise the text is
                // wrapped in wildcards, so "smith" becomes "*smith*" and matches any identity
                // containing it.
                if (SearchUser != "")
                {
                    cmdO365.Parameters.Add("Identity", "*" + SearchUser + "*");
                }

                Pipeline pipelineO365 = myRunSpaceO365.CreatePipeline();
                pipelineO365.Commands.Add(cmdO365);
                Collection<PSObject> O365Results = pipelineO365.Invoke();

                if (O365Results != null)
                {
                    foreach (PSObject obj in O365Results)
                    {
                        // The object's string form is both what the list box shows and what is
                        // later copied back to the main window.
                        string strO365ID = obj.ToString();
                        
                        Office365ResultArrayList.Add(strO365ID); 
                    }

                }
                myRunSpaceO365.Dispose();
            }
            catch (Exception ex)
            {
                 // The message box ends the exception, so DoWork returns normally and the
                 // completion handler still hides the progress bar and re-enables the search
                 // button.
                 MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }


        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            listBox1.Items.Clear(); //vorher leer machen
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            //List sortieren
            Office365ResultArrayList.Sort();

            //list befuellen
            foreach (string str in Office365ResultArrayList)
            {
                listBox1.Items.Add(str);
            }

            // Re-enabled only after the results are shown, so a new search cannot start while the
            // list is being rebuilt.
            buttonSearch.IsEnabled = true;

        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
          
        }

        /// <summary>
        /// Unlike the other lookup dialogs, loading only reads the credentials and does not start a
        /// search; the first search waits for the button or Return.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Lese Credentionals aus MainWindow
            MainWindow mwindow = (MainWindow)Application.Current.MainWindow;
            Office365_UserID = mwindow.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mwindow.textBoxTemplate1Office365AdminPassword.Password;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mwindow = (MainWindow)Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                mwindow.textBoxTemplate1GrantMailboxPermissionto.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }


        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Return acts like a click on the search button, but only while the worker is idle, so
            // pressing Enter during a search does nothing.
            if (e.Key == Key.Return && !backgroundWorker.IsBusy)
            {
                // Raising ClickEvent on the button runs its Click handler just as a mouse click
                // would.
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }


	}
}
