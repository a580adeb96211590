/*
 * A dialog that lists Exchange Online retention policies and returns the chosen one to the main
 * window. When the window loads, it copies the admin credentials from the main window and starts a
 * BackgroundWorker. The worker opens a remote PowerShell runspace with Basic authentication, runs
 * Get-RetentionPolicy and collects each result's text form in a shared list. The completion
 * handler, on the UI thread, sorts the list and fills the list box. Selecting an entry and
 * pressing the button writes it into the main window's retention policy text box and closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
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

namespace FenroNex.DialogBoxes
{
	/// <summary>
	/// Interaction logic for Office365RententionPolicyLookup.xaml
	/// </summary>
	public partial class Office365RententionPolicyLookup : Window
	{
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Written only by DoWork and read by RunWorkerCompleted after DoWork has returned, so the
        /// two threads never use it at the same time.
        /// </summary>
        List<string> Office365ResultArrayList = new List<string>(); //Office 365 Array
        
        String Office365_UserID = ""; //Office 365 USER ID
        String Office365_PW = ""; //Office 365 PW

        public Office365RententionPolicyLookup()
		{
			this.InitializeComponent();
            // FindResource throws if no resource has this key, and the cast assumes the resource
            // is a BackgroundWorker.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
		}


		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Create RunSpace to Exchange Server
            try
            {
                //Create Credentional
                System.Security.SecureString SecPW = new System.Security.SecureString();
                // The PSCredential constructor takes a SecureString, so the plain password is
                // copied into one character by character.
                foreach (char chr in Office365_PW.ToCharArray()) SecPW.AppendChar(chr);

                PSCredential credentialsO365 = new PSCredential(Office365_UserID, SecPW);

                //connect to exchange online
                WSManConnectionInfo connectionO365 = new WSManConnectionInfo(
                new Uri("https://ps.outlook.com/powershell/"),
                "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                credentialsO365);

                connectionO365.AuthenticationMechanism = AuthenticationMechanism.Basic;
                // Allows the service to redirect the connection up to 9 times before opening the
                // runspace fails.
                connectionO365.MaximumConnectionRedirectionCount = 9;

                Runspace myRunSpaceO365 = RunspaceFactory.CreateRunspace(connectionO365);
                myRunSpaceO365.Open();

                // Runs without parameters, so every retention policy the connected account can see
                // is returned.
                Command cmdO365 = new Command("Get-RetentionPolicy");
                Pipeline pipelineO365 = myRunSpaceO365.CreatePipeline();
                pipelineO365.Commands.Add(cmdO365);
                Collection<PSObject> O365Results = pipelineO365.Invoke();

                if (O365Results != null)
                {
                    foreach (PSObject obj in O365Results)
                    {
                        // This string is what the list box shows and what is later written into
                        // the main window.
                        string strO365ID = obj.ToString();

                        Office365ResultArrayList.Add(strO365ID);

                    }

                }
                myRunSpaceO365.Dispose();
            }
            catch (Exception ex)
            {
                // After the message, DoWork returns normally, so RunWorkerCompleted still runs and
                // the list shows whatever was gathered before the failure, possibly nothing.
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }


        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Swaps the busy text and progress bar for the result label once the lookup ends; the
            // list is then sorted with the default culture-sensitive string comparison.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            //List sortieren
            Office365ResultArrayList.Sort();

            //list befuellen
            foreach (string str in Office365ResultArrayList)
            {
                listBox1.Items.Add(str);
            }



        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Lese Credentionals aus MainWindow
            MainWindow mwindow = (MainWindow)Application.Current.MainWindow;
            Office365_UserID = mwindow.textBoxTemplate1Office365AdminID.Text;
            Office365_PW = mwindow.textBoxTemplate1Office365AdminPassword.Password;

            // Starts the lookup right after the credentials are copied; DoWork reads them from
            // these fields, so they must be set first.
            backgroundWorker.RunWorkerAsync();

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mwindow = (MainWindow)Application.Current.MainWindow;

            // Without a selection the dialog stays open and only a prompt is shown.
            if (listBox1.SelectedItem != null)
            {
                mwindow.textBoxTemplate1Office365RententionPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
