/*
 * Shows the meetings of an Exchange mailbox task in a grid and lets the user cancel them or move
 * them to a new organizer. refreshMeetings loads them on a BackgroundWorker: the work step fills
 * displayedMeetingItems or errorMessage, and the completion step, on the UI thread, reads those
 * fields to fill the grid or show a message. The grid's Select column marks which meetings the
 * actions are for, and both actions refuse a missing or empty list or one with nothing selected.
 * MeetingTask must be set before refreshMeetings is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Security.Principal;
using System.Security.AccessControl;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Net.Mail;
using System.Net.Mime;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows.Threading;
using ZTerm;


namespace SelvaTor
{
	/// <summary>
	/// Interaction logic for MeetingsReview.xaml
	/// </summary>
	public partial class MeetingsReview : Window
	{
		public ExchangeMeetingTask MeetingTask { get; set; }
		/// <summary>
		/// Shared by the worker and the completion handler; the grid is bound to this same list, so
		/// ticking Select in the grid changes these items.
		/// </summary>
		IList<MeetingItem> displayedMeetingItems;
		/// <summary>
		/// Set only when loading throws; when non-blank it takes precedence over any loaded items.
		/// </summary>
		string errorMessage;
		public MeetingsReview()
		{
			this.InitializeComponent();
		}
        
        /// <summary>
        /// Loads the meeting items of the task in the background.
        /// </summary>
		public void refreshMeetings()
		{
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += worker_DoWork;
			worker.RunWorkerCompleted += worker_RunWorkerCompleted;
			worker.RunWorkerAsync();
		}

		void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (!string.IsNullOrWhiteSpace(this.errorMessage))
			{
				this.TextBlockMessage.Visibility = Visibility.Visible;
				this.TextBlockMessage.Text = errorMessage;
				return;
			}
			// A null list shows the no-meetings message, while an empty list is bound and shows an
			// empty grid.
			if (displayedMeetingItems == null)
			{
				this.TextBlockMessage.Visibility = Visibility.Visible;
				this.TextBlockMessage.Text = "Did not find any meetings";
				return;
			}
			setMeeting(displayedMeetingItems);
			this.TextBlockMessage.Visibility = Visibility.Collapsed;
			this.DatagridMeetins.UpdateLayout();
		}
		
		void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			try {
			PSCredential credential = null;
			// Connects to the Exchange remote PowerShell endpoint of the task's server over WSMan,
			// using Kerberos with no explicit credential.
			WSManConnectionInfo connectionInfo = new WSManConnectionInfo(new Uri("http://" + MeetingTask.ExchangeServer + "/PowerShell"),
			                                                             "http://schemas.microsoft.com/powershell/Microsoft.Exchange", credential);
			connectionInfo.AuthenticationMechanism = AuthenticationMechanism.Kerberos;
			
			// The mailbox address is looked up only when the task lacks one, and the value found
			// is stored on the task for later calls.
			if (string.IsNullOrWhiteSpace(MeetingTask.PrimarySmtp))
			{
				using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
				{
					runspace.Open();
					Command getMailbox = new Command("Get-Mailbox");
					getMailbox.Parameters.Add("Identity", this.MeetingTask.SamAccountName);
					Pipeline loadMailbox = runspace.CreatePipeline();
					loadMailbox.Commands.Add(getMailbox);
					var result = AdUtil.invokePipeLine(loadMailbox);
					// Only the first returned object is read.
					if (result != null && result[0].Properties["PrimarySmtpAddress"].Value != null)
					{
						MeetingTask.PrimarySmtp = result[0].Properties["PrimarySmtpAddress"].Value.ToString();
					}
					if (string.IsNullOrWhiteSpace(MeetingTask.PrimarySmtp))
					{
						// A second Get-Mailbox query reads WindowsEmailAddress when
						// PrimarySmtpAddress gave nothing.
						Command getMailboxByAlias = new Command("Get-Mailbox");
						getMailboxByAlias.Parameters.Add("Identity", this.MeetingTask.SamAccountName);
						Pipeline loadMailByAliasbox = runspace.CreatePipeline();
						loadMailByAliasbox.Commands.Add(getMailboxByAlias);
						var resultMailboxByAlias = AdUtil.invokePipeLine(loadMailByAliasbox);
						if (resultMailboxByAlias.Count > 0) {
							MeetingTask.PrimarySmtp = resultMailboxByAlias[0].Properties["WindowsEmailAddress"].Value.ToString();
						}
					}
				}
			}
			this.displayedMeetingItems = MeetingTask.getMeetings(true);
			}catch ( Exception err) {
				// Any failure, from connecting to fetching, is kept in errorMessage for the
				// completion handler instead of ending the worker with an error.
				errorMessage = "Failed to load meetings: " + err.Message;
			}
		}

		public void setMeeting(IList<MeetingItem> meetings)
		{
			this.DatagridMeetins.ItemsSource = meetings;
		}
		
		void DatagridMeetins_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
		{
			if (e.PropertyName == "MeetingId")
			{
				// MeetingId is not shown in the grid.
				e.Cancel = true;
			}
			// Select is the only editable column; all other generated columns are read-only.
			if (e.PropertyName == "Select")
			{
				e.Column.IsReadOnly = false;
			}
			else
			{
				e.Column.IsReadOnly = true;
			}
		}

		void Button_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		void Button_Click_1(object sender, RoutedEventArgs e)
		{
			if (displayedMeetingItems == null || displayedMeetingItems.Count == 0)
			{
				MessageBox.Show("No meetings");
				return;
			}
			bool found = false;
			foreach (var mi in displayedMeetingItems)
			{
				if (mi.Select) {
					found = true;
					break;
				}
			}
			if ( ! found)  {
				MessageBox.Show("No meetings are selected");
				return;
			}
			try  {
			// The whole list is passed along with its Select flags; the window closes only when
			// cancelling does not throw.
			MeetingTask.cancelMeetings(displayedMeetingItems, MeetingTask.CancelMessage);
			this.Close();
			}
			catch ( Exception err) {
				MessageBox.Show("Failed to cancel meeting. Error: " +  err.Message);
			}
		}
        
        /// <summary>
        /// Change the organizer of the selected meetings.
        /// </summary>
		void Button_Click_Change_org(object sender, RoutedEventArgs e)
		{
			if (displayedMeetingItems == null || displayedMeetingItems.Count == 0)
			{
				MessageBox.Show("No meetings");
				return;
			}
			bool found = false;
			foreach (var mi in displayedMeetingItems)
			{
				if (mi.Select) {
					found = true;
					break;
				}
			}
			if ( ! found)  {
				MessageBox.Show("No meetings are selected");
				return;
			}
            ActiveDirectorySamAccountNameLookup lookup = new ActiveDirectorySamAccountNameLookup();
			lookup.Owner = this;
			lookup.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			// Execution waits here until the lookup dialog is closed.
			lookup.ShowDialog();
			// Only the first selected user becomes the new organizer. A failure is logged and
			// shown to the user.
			if ( lookup.selectedUserPrincipleNames.Count > 0)
			{
                if (MessageBox.Show(this, "Are you sure you want to change organizer to '" + lookup.selectedUserPrincipleNames[0] + 
				                   "' for selected meetings?","Change Organizer", MessageBoxButton.YesNo, MessageBoxImage.Question,MessageBoxResult.Yes,MessageBoxOptions.None) 
				                    == MessageBoxResult.Yes)
				{
					try {
						// The principal name of the first chosen user is used, and the whole list
						// is passed along with its Select flags.
						TermProcessorExchange.changeMeetingOrganizer(MeetingTask, displayedMeetingItems, lookup.selectedUserPrincipleNames[0].PrincipalName);
					}
					catch ( Exception err) {
						LoggerSimple.LogError(lookup.selectedUserPrincipleNames[0].PrincipalName, "Failed changing meeting organizer", err);
						MessageBox.Show(this, "Failed to change meeting organizer. Error: " + err.Message);
					}
				}
			}
		}
		void processor_ProgressUpdateHandler(object sender, int progress)
		{
			
		}
		
	}
}
