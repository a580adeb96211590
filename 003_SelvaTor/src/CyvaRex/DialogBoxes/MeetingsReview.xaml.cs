/*
 * Dialog that lists the meetings of an Exchange meeting task and lets the user tick some of them,
 * then cancel them or hand them to another organizer. refreshMeetings starts a BackgroundWorker.
 * Its DoWork runs off the UI thread: it looks up the mailbox's primary SMTP address through remote
 * PowerShell when the task lacks one, then loads meetings from MeetingTask. Results and errors
 * travel through the displayedMeetingItems and errorMessage fields to RunWorkerCompleted, which
 * fills the grid or shows a message. MeetingTask must be set before refreshMeetings is called, and
 * both action buttons act only when at least one item has Select set to true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using BelneZo;

namespace CyvaRex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for MeetingsReview.xaml
    /// </summary>
    public partial class MeetingsReview : Window
    {
        /// <summary>
        /// Written by DoWork and read by the completion handler and the buttons. Because this list
        /// is the grid's ItemsSource, the buttons read the user's Select ticks from these items.
        /// </summary>
        private IList<MeetingItem> displayedMeetingItems;
        /// <summary>
        /// Set only in DoWork's catch block. A non-empty value takes precedence over any meeting
        /// results when the completion handler runs.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Supplies the server, account and SMTP address; DoWork may write PrimarySmtp back into
        /// it.
        /// </summary>
        public ExchangeMeetingTask MeetingTask { get; set; }

        public MeetingsReview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns at once; the grid or message is updated later, in worker_RunWorkerCompleted.
        /// </summary>
        public void refreshMeetings()
        {
            //Using backgound worker to do the AD work to not block the UI
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
       }

        /// <summary>
        /// Checks in order: an error message, then a null list, then shows the meetings. An empty
        /// but non-null list is bound as an empty grid with the message hidden.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(errorMessage))
            {
                TextBlockMessage.Visibility = Visibility.Visible;
                TextBlockMessage.Text = errorMessage;
            }
            else if (displayedMeetingItems == null)
            {
                TextBlockMessage.Visibility = Visibility.Visible;
                TextBlockMessage.Text = "Did not find any meetings";
            }
            else
            {
                setMeeting(displayedMeetingItems);
                TextBlockMessage.Visibility = Visibility.Hidden;
                DatagridMeetins.UpdateLayout();
            }
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Every exception, including connection and cmdlet failures, is turned into
            // errorMessage instead of escaping, so the completion handler can show it.
            try
            {
                // No explicit credential is passed to the connection.
                PSCredential credential = null;
            
                WSManConnectionInfo connectionInfo
                    = new WSManConnectionInfo(new Uri("http://" + MeetingTask.ExchangeServer + "/PowerShell"),
                                              "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                                              credential);

                connectionInfo.AuthenticationMechanism = System.Management.Automation.Runspaces.AuthenticationMechanism.Kerberos;

                // A runspace is opened only when the task has no primary SMTP address; otherwise
                // the method goes straight to loading meetings.
                if (string.IsNullOrWhiteSpace(MeetingTask.PrimarySmtp))
                {
                    // The using block disposes the runspace, closing the remote session, once the
                    // lookups finish.
                    using (Runspace runspace = RunspaceFactory.CreateRunspace(connectionInfo))
                    {
                        runspace.Open();

                        // Get a mailbox
                        Command getRecipientCmd = new Command("Get-Mailbox");
                        getRecipientCmd.Parameters.Add("Identity", MeetingTask.SamAccountName);

                        // Add the command to a new pipeline
                        Pipeline pipeLine = runspace.CreatePipeline();
                        pipeLine.Commands.Add(getRecipientCmd);

                        // invoke the pipeline and wait for the response
                        // the response goes in a collection of PSObject
                        Collection<PSObject> resultObjects = pipeLine.Invoke();
                        if (resultObjects != null && resultObjects.Count > 0)
                        {
                            // The first result's PrimarySmtpAddress is used only when that
                            // property has a value.
                            if (resultObjects[0].Properties["PrimarySmtpAddress"].Value != null)
                            {
                                MeetingTask.PrimarySmtp = resultObjects[0].Properties["PrimarySmtpAddress"].Value.ToString();
                            }
                        }

                        // If the address is still empty, a second Get-Mailbox call reads
                        // WindowsEmailAddress instead.
                        if (string.IsNullOrWhiteSpace(MeetingTask.PrimarySmtp))
                        {
                            // Get a mailbox
                            Command mailboxCmd = new Command("Get-Mailbox");
                            mailboxCmd.Parameters.Add("Identity", MeetingTask.SamAccountName);

                            // Add the command to a new pipeline
                            Pipeline mailboxPipeLine = runspace.CreatePipeline();
                            mailboxPipeLine.Commands.Add(mailboxCmd);

                            // invoke the pipeline and wait for the response
                            // the response goes in a collection of PSObject
                            Collection<PSObject> mailboxObjects = mailboxPipeLine.Invoke();
                            if (mailboxObjects.Count > 0)
                            {
                                MeetingTask.PrimarySmtp = mailboxObjects[0].Properties["WindowsEmailAddress"].Value.ToString();
                            }
                        }
                    }
                }

                //Resolve the User and filter meetings per those belong to the user
                displayedMeetingItems = ((ExchangeMeetingTask)MeetingTask).getMeetings(true);
            }
            catch (Exception ex)
            {
                // The text is prefixed so the dialog shows which step failed, for example "Failed
                // to load meetings: " followed by the exception message.
                errorMessage = "Failed to load meetings: " + ex.Message;
            }
        }
        
        /// <summary>
        /// Binds the given list to the grid. The completion handler calls this with the list the
        /// worker loaded.
        /// </summary>
        public void setMeeting(IList<MeetingItem> meetings)
        {
            DatagridMeetins.ItemsSource = (IEnumerable)meetings;
        }

        /// <summary>
        /// Hides the MeetingId column and makes every other generated column read-only except
        /// Select, so the selection checkbox is the only editable cell.
        /// </summary>
        private void DatagridMeetins_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyName == "MeetingId")
            {
                e.Cancel = true;
            }

            e.Column.IsReadOnly = (e.PropertyName != "Select");
        }

        /// <summary>
        /// Closes the dialog without acting on any meeting.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cancels the meetings only after checking that the list is non-empty and at least one
        /// item is selected. The full list is passed, not only the selected items, and the dialog
        /// closes only when the call succeeds.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if ((displayedMeetingItems == null) || (displayedMeetingItems.Count == 0))
            {
                MessageBox.Show("No meetings");
                return;
            }

            bool someMeetingSelected = false;

            foreach (MeetingItem meetingItem in displayedMeetingItems)
            {
                // An item counts only when Select is exactly true, and the loop stops at the first
                // one found.
                if (meetingItem.Select == true)
                {
                    someMeetingSelected = true;
                    break;
                }
            }

            if (!someMeetingSelected)
            {
                MessageBox.Show("No meetings are selected");
                return;
            }

            try
            {
                ((ExchangeMeetingTask)MeetingTask).cancelMeetings(displayedMeetingItems, MeetingTask.CancelMessage);

                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to cancel meeting. Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the same guards as cancelling, then opens a modal account lookup and asks for
        /// confirmation before changing the organizer.
        /// </summary>
        private void Button_Click_Change_org(object sender, RoutedEventArgs e)
        {
            if ((displayedMeetingItems == null) || (displayedMeetingItems.Count == 0))
            {
                MessageBox.Show("No meetings");
                return;
            }

            bool someMeetingSelected = false;

            foreach (MeetingItem meetingItem in displayedMeetingItems)
            {
                if (meetingItem.Select == true)
                {
                    someMeetingSelected = true;
                    break;
                }
            }

            if (!someMeetingSelected)
            {
                MessageBox.Show("No meetings are selected");
                return;
            }
            
            ActiveDirectorySamAccountNameLookup adSamAccountNameLookup = new ActiveDirectorySamAccountNameLookup();
            adSamAccountNameLookup.Owner = this;
            adSamAccountNameLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks until the lookup closes; a null selectedSamAccountName leaves the
            // meetings unchanged.
            adSamAccountNameLookup.ShowDialog();

            if (adSamAccountNameLookup.selectedSamAccountName != null)
            {
                // Yes is the default button, and only a Yes answer goes on with the change.
                if (MessageBox.Show(this,
                          "Are you sure you want to change organizer to '" + adSamAccountNameLookup.selectedSamAccountName + "' for selected meetings?",
                          "Change Organizer",
                          MessageBoxButton.YesNo,
                          MessageBoxImage.Question,
                          MessageBoxResult.Yes,
                          MessageBoxOptions.None) == MessageBoxResult.Yes)
                {
                    // A new processor is created for each change, and its progress handler is
                    // attached before the call.
                    TermProcessor mp = new TermProcessor();
                    mp.ProgressUpdateHandler += new AccountProcessorProgressHandler(processor_ProgressUpdateHandler);

                    try
                    {
                        // The full list and the chosen account are passed. The dialog stays open
                        // afterwards, whether the call succeeds or fails.
                        mp.changeMeetingOrganizer((ExchangeMeetingTask)MeetingTask, displayedMeetingItems, adSamAccountNameLookup.selectedSamAccountName);
                    }
                    catch (Exception ex)
                    {
                        // A failure here is logged and also shown, so the user knows the change
                        // did not happen.
                        SelvaTor.LoggerSimple.LogError(adSamAccountNameLookup.selectedSamAccountName, "Failed changing meeting organizer", ex);
                        MessageBox.Show(this, "Failed to change meeting organizer. Error: " + ex.Message);
                    }
                }
            }      
        }

        /// <summary>
        /// Receives progress values from the processor; no UI is updated from them.
        /// </summary>
        void processor_ProgressUpdateHandler(object sender, int progress)
        {
        }

    }
}
