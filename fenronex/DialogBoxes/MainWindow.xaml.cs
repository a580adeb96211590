/*
 * A dialog that, once loaded, copies the admin ID and password from the application's main window
 * and runs a lookup on a BackgroundWorker. The lookup opens a local PowerShell runspace, imports
 * the MSOnline module, connects with those credentials and lists verified domains. Each domain's
 * bare name goes into a shared list. Back on the UI thread, the completion handler sorts that list
 * and fills the list box. Picking an entry and pressing the button writes it into the main
 * window's UPN text box and closes the dialog.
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
using System.IO;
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
	/// Interaction logic for Office365UPNLookupLookup.xaml
	/// </summary>
	public partial class Office365UPNLookupLookup : Window
	{
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Filled by DoWork on the worker thread and read by RunWorkerCompleted on the UI thread;
        /// no locking is needed because the completion event is raised only after DoWork has
        /// returned.
        /// </summary>
        List<string> Office365ResultArrayList = new List<string>(); //Office 365 Array

        /// <summary>
        /// Assigned in Window_Loaded before the worker starts, so DoWork always sees the values
        /// copied from the main window.
        /// </summary>
        String Office365_UserID = ""; //Office 365 USER ID
        String Office365_PW = ""; //Office 365 PW

		public Office365UPNLookupLookup()
		{
			this.InitializeComponent();
            // FindResource throws if no resource has this key, and the cast assumes the resource
            // is a BackgroundWorker.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
		}

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Every pipeline below is created from this one runspace, so the module imported
                // first stays loaded and the session opened by Connect-MsolService carries over to
                // Get-MsolDomain; running these steps in another order breaks the lookup.
                RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                Runspace myRunSpace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                myRunSpace.Open();

                //import Module
                Pipeline pipeline1 = myRunSpace.CreatePipeline();
                Command importModule = new Command("Import-Module");
                importModule.Parameters.Add("Name", "MSOnline");
                pipeline1.Commands.Add(importModule);
                Collection<PSObject> result3 = pipeline1.Invoke();
                pipeline1.Dispose();

                //Create Credentional
                System.Security.SecureString SecPW = new System.Security.SecureString();
                // PSCredential takes the password only as a SecureString, so it is copied in
                // character by character; an empty password gives an empty SecureString.
                foreach (char chr in Office365_PW.ToCharArray()) SecPW.AppendChar(chr);

                PSCredential credentialsO365 = new PSCredential(Office365_UserID, SecPW);
                //connect to MS online service
                Pipeline pipelineMSOnline = myRunSpace.CreatePipeline();
                Command cmdMSOnline = new Command("Connect-MsolService");
                cmdMSOnline.Parameters.Add("Credential", credentialsO365);
                pipelineMSOnline.Commands.Add(cmdMSOnline);
                Collection<PSObject> result = pipelineMSOnline.Invoke();

                
                Pipeline pipelineO365Domain = myRunSpace.CreatePipeline();
                Command cmdO365Domain = new Command("Get-MsolDomain");
            
		        // Limits the output to domains whose status is Verified.
		        cmdO365Domain.Parameters.Add("Status", "Verified");
                Command cmdO365DomainString = new Command("Select-Object");
                cmdO365DomainString.Parameters.Add("Property", "Name");

                pipelineO365Domain.Commands.Add(cmdO365Domain);
                // Get-MsolDomain output flows into Select-Object, so each result object carries
                // only its Name property.
                pipelineO365Domain.Commands.Add(cmdO365DomainString);
                
                Collection<PSObject> O365Results = pipelineO365Domain.Invoke();

                if (O365Results != null)
                {
                    foreach (PSObject obj in O365Results)
                    {
                        // Each selected object renders as text like "@{Name=X}". The replacements
                        // strip the wrapper and leave "X". The "Tag:" form is removed first
                        // because otherwise removing "@{Name=" would leave "Tag:" in front of the
                        // name.
                        string strO365Mail = obj.ToString();

                        //bereinige Strings
                        strO365Mail = strO365Mail.Replace("@{Name=Tag:", "");
                        strO365Mail = strO365Mail.Replace("@{Name=", "");
                        strO365Mail = strO365Mail.Replace("}", "");

                        Office365ResultArrayList.Add(strO365Mail);


                    }

                }
                pipelineO365Domain.Dispose();
            }
            catch (Exception ex)
            {
                // The exception is swallowed after the message box, so DoWork ends normally and
                // RunWorkerCompleted still runs with whatever was collected before the failure.
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }


        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            // Hides the busy text and progress bar and shows the result label once the lookup has
            // finished, whether or not it succeeded.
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

            // Starts the lookup as soon as the window loads; the cast above throws if the
            // application's main window is not a MainWindow.
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mwindow = (MainWindow)Application.Current.MainWindow;

            // With nothing selected the dialog stays open and only a prompt is shown.
            if (listBox1.SelectedItem != null)
            {
                 mwindow.textBoxTemplate1Office365UPN.Text = listBox1.SelectedItem.ToString();
                 this.Close();
            }
            else
            {
                 MessageBox.Show("Please select an item from the list.");
            }
        }


	}
}
