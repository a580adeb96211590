/*
 * Gathers the termination options from the main window's controls and starts a termination job for
 * every account in the user list. getUiDataExchange2010 and getUiDataExchange2007 copy checkbox
 * and text box state into the settings object passed to them. buttonTermUser_Click checks the
 * input and builds one NewTermData per listed user from the settings returned by getUiData. It
 * then shows a confirmation dialog and, on confirmation, hands the whole ZTermData to
 * backgroundWorker, optionally under a run-as identity. The save menu item delegates to
 * saveCurrentTemplate.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Text;
using SelvaTor.DialogBoxes;
using System.Windows.Forms;
using System.IO.Compression;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Fills the supplied object in place from the Exchange controls. A text box only
        /// overwrites its field when it holds at least two characters (Length &gt; 1), so an empty
        /// or one-character entry keeps whatever value the object already had. For example, a
        /// server name of "x" is ignored, while "ex" is stored. Checkbox fields are written on
        /// every call.
        /// </summary>
        private void getUiDataExchange2010(NewTermDataExchange2010 termDataExchange2010)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text.Length > 1)
            {
                termDataExchange2010.EnvConfigExchange2010Server = textBoxEnvironmentConfigExchangeServer.Text;
            }

            // The explicit cast needs IsChecked to have a value; a null (indeterminate) state
            // makes the cast raise InvalidOperationException.
            termDataExchange2010.TasksExchangeExportArchiveToPST = (bool)checkBoxExchangeExportArchiveMailboxToPST.IsChecked;
            if (checkBoxExchangeExportMailboxToPST.IsChecked == true) { termDataExchange2010.TasksExchangeExportToPST = true; }
            if (checkBoxExchangeExportMailboxToPST.IsChecked == false) { termDataExchange2010.TasksExchangeExportToPST = false; }


            termDataExchange2010.TasksExchangeClearAllUsersFromSendOnBehalfPermissions = (bool)checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsChecked;
            termDataExchange2010.TasksExchangeAcceptMessagesOnlyFrom = (bool)checkBoxExchangeAcceptMessageOnlyFrom.IsChecked;

            // The sender name is read only when the restriction is on; otherwise the field keeps
            // any earlier value.
            if (termDataExchange2010.TasksExchangeAcceptMessagesOnlyFrom)
            {
                termDataExchange2010.TasksExchangeAcceptMessagesOnlyFromName = textBoxExchangeAcceptMessageOnlyFrom.Text;
            }

            if (checkBoxExchangePerformaRemoteWipe.IsChecked == true) { termDataExchange2010.TasksExchangePerformaRemoteWipe = true; }
            if (checkBoxExchangePerformaRemoteWipe.IsChecked == false) { termDataExchange2010.TasksExchangePerformaRemoteWipe = false; }

            // Comparing with true maps an unset radio button to false, so both forwarding flags
            // are false when neither radio is checked.
            termDataExchange2010.TasksExchangeForwardEmailRadio = radioExchangeForwardEmailTo.IsChecked == true;
            termDataExchange2010.TasksExchangeForwardEmailtoADmanager = radioForwardEmailToManager.IsChecked == true;

            if (checkBoxExchangeHideFromGlobalAddressList.IsChecked == true) { termDataExchange2010.TasksExchangeHideFromGAL = true; }
            if (checkBoxExchangeHideFromGlobalAddressList.IsChecked == false) { termDataExchange2010.TasksExchangeHideFromGAL = false; }

            // The hide and unhide flags are set independently of each other; nothing here stops
            // both from being true.
            termDataExchange2010.TasksExchangeUnHideFromGAL = (bool)checkBoxExchangeUnHideFromGlobalAddressList.IsChecked;

            if (textBoxMeetingCancelationMessage.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010MeetingCancelationMessage = textBoxMeetingCancelationMessage.Text;
            }

            if (textBoxMoveMailboxTo.Text.Length > 1)
            {
                termDataExchange2010.TasksExchange2010MoveMailboxTo = textBoxMoveMailboxTo.Text;
            }

            if (checkBoxDisableOutlookWebApp.IsChecked == true) { termDataExchange2010.TasksExchange2010DisableOutlookWebApp = true; }
            if (checkBoxDisableOutlookWebApp.IsChecked == false) { termDataExchange2010.TasksExchange2010DisableOutlookWebApp = false; }

            if (checkBoxDisableExchangeActiveSync.IsChecked == true) { termDataExchange2010.TasksExchange2010DisableExchangeActiveSync = true; }
            if (checkBoxDisableExchangeActiveSync.IsChecked == false) { termDataExchange2010.TasksExchange2010DisableExchangeActiveSync = false; }


            if (checkBoxDisableMAPI.IsChecked == true) { termDataExchange2010.TasksExchange2010DisableMAPI = true; }
            if (checkBoxDisableMAPI.IsChecked == false) { termDataExchange2010.TasksExchange2010DisableMAPI = false; }

            if (checkBoxDisablePOP3.IsChecked == true) { termDataExchange2010.TasksExchange2010DisablePOP3 = true; }
            if (checkBoxDisablePOP3.IsChecked == false) { termDataExchange2010.TasksExchange2010DisablePOP3 = false; }

            if (checkBoxDisableIMAP4.IsChecked == true) { termDataExchange2010.TasksExchange2010DisableIMAP4 = true; }
            if (checkBoxDisableIMAP4.IsChecked == false) { termDataExchange2010.TasksExchange2010DisableIMAP4 = false; }

            // Custom attribute boxes 1 to 15 map to indices 0 to 14, so box 1 goes to index 0 and
            // box 15 to index 14. An index is written only when its box has two or more
            // characters, which leaves untouched slots as they were. The array must already have
            // at least fifteen slots, or a filled later box raises IndexOutOfRangeException.
            if (textBoxTemplate1ExchangeCustomAttribute1.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[0] = textBoxTemplate1ExchangeCustomAttribute1.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute2.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[1] = textBoxTemplate1ExchangeCustomAttribute2.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute3.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[2] = textBoxTemplate1ExchangeCustomAttribute3.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute4.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[3] = textBoxTemplate1ExchangeCustomAttribute4.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute5.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[4] = textBoxTemplate1ExchangeCustomAttribute5.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute6.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[5] = textBoxTemplate1ExchangeCustomAttribute6.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute7.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[6] = textBoxTemplate1ExchangeCustomAttribute7.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute8.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[7] = textBoxTemplate1ExchangeCustomAttribute8.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute9.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[8] = textBoxTemplate1ExchangeCustomAttribute9.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute10.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[9] = textBoxTemplate1ExchangeCustomAttribute10.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute11.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[10] = textBoxTemplate1ExchangeCustomAttribute11.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute12.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[11] = textBoxTemplate1ExchangeCustomAttribute12.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute13.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[12] = textBoxTemplate1ExchangeCustomAttribute13.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute14.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[13] = textBoxTemplate1ExchangeCustomAttribute14.Text; }
            if (textBoxTemplate1ExchangeCustomAttribute15.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeCustomAttributes[14] = textBoxTemplate1ExchangeCustomAttribute15.Text; }

            // The PIN follows the same two-character threshold as the other text boxes, so a
            // one-digit PIN is not stored.
            if (TextBoxExchangeUMPIN.Text.Length > 1) { termDataExchange2010.TasksExchange2010ExchangeUMPIN = TextBoxExchangeUMPIN.Text; }
            if (CheckBoxExchangeUMPINExpired.IsChecked == true) { termDataExchange2010.TasksExchange2010ExchangeUMPINExpired = true; }
            if (CheckBoxExchangeUMPINExpired.IsChecked == false) { termDataExchange2010.TasksExchange2010ExchangeUMPINExpired = false; }

            if (textBoxDistributionListOwnership.Text.Length > 1) { termDataExchange2010.TasksExchangeChangeDLOwner = textBoxDistributionListOwnership.Text; }

            if (textBoxExchangeSetOutofOfficeTo.Text.Length > 1) { termDataExchange2010.TasksExchange2010SetOOO = textBoxExchangeSetOutofOfficeTo.Text; }

            if (checkBoxExchangeClearOutofOfficeMessage.IsChecked == true) { termDataExchange2010.TasksExchange2010ClearOOO = true; }
            if (checkBoxExchangeClearOutofOfficeMessage.IsChecked == false) { termDataExchange2010.TasksExchange2010ClearOOO = false; }

            if (checkBoxRemoveCalendarItems.IsChecked == true) { termDataExchange2010.TasksExchange2010RemoveCalItems = true; }
            if (checkBoxRemoveCalendarItems.IsChecked == false) { termDataExchange2010.TasksExchange2010RemoveCalItems = false; }

            if (checkBoxCancelMeetings.IsChecked == true) { termDataExchange2010.TasksExchange2010CancelMeetings = true; }
            if (checkBoxCancelMeetings.IsChecked == false) { termDataExchange2010.TasksExchange2010CancelMeetings = false; }
        }

        /// <summary>
        /// Copies only the forwarding choice, the address-list visibility flags and the
        /// distribution list owner into the Exchange 2007 settings. The forwarding flag uses the
        /// paired-if pattern, so a null state keeps its prior value. The visibility flags compare
        /// with true, so a null state becomes false.
        /// </summary>
        private void getUiDataExchange2007(NewTermDataExchange2007 termDataExchange2007)
        {
            if (radioExchangeForwardEmailTo.IsChecked == true) { termDataExchange2007.TasksExchangeForwardEmailRadio = true; }
            if (radioExchangeForwardEmailTo.IsChecked == false) { termDataExchange2007.TasksExchangeForwardEmailRadio = false; }
            termDataExchange2007.TasksExchangeHideFromGAL = checkBoxExchangeHideFromGlobalAddressList.IsChecked == true;
            termDataExchange2007.TasksExchangeUnHideFromGAL = checkBoxExchangeUnHideFromGlobalAddressList.IsChecked == true;
            if (textBoxDistributionListOwnership.Text.Length > 1) { termDataExchange2007.TasksExchangeChangeDLOwner = textBoxDistributionListOwnership.Text; }
        }

        /// <summary>
        /// Runs on the UI thread. It returns early with a message when the list is empty or no task
        /// area is ticked. Otherwise it builds per-user data, asks for confirmation, and either
        /// starts the background job or restores the button.
        /// </summary>
        private void buttonTermUser_Click(object sender, RoutedEventArgs e)
        {
            LoggerSimple.LogInfo("Terminating user buttons clicked.");

            // Items covers every account in the list, not only the selected ones, and every one of
            // them is processed below.
            if (listboxUsers.Items.IsEmpty)
            {
                System.Windows.MessageBox.Show("Please select account first.");
                return;
            }

            // Stops only when all seven task areas compare equal to false. A checkbox in the null
            // state is not == false, so it counts as selected here.
            if (
                (checkBoxADAccount.IsChecked == false) &&
                (checkBoxExchangeMailbox.IsChecked == false) &&
                (checkBoxLyncAccount.IsChecked == false) &&
                (checkBoxFileOperations.IsChecked == false) &&
                (checkBoxOffice365.IsChecked == false) &&
                (checkBoxGoogle.IsChecked == false) &&
                (checkBoxSalesForce.IsChecked == false)
                )
            {
                System.Windows.MessageBox.Show("Please select at least one account operation task.");
                return;
            }

            
            // The button stays disabled for the whole confirmed path; only the cancel branch below
            // turns it back on.
            this.buttonTermUser.IsEnabled = false;
            progressBar1.Value = 0;

            List<NewTermData> allTerms = new List<NewTermData>();

            // getUiData must return at least one entry in newTermDatas, because index 0 serves as
            // the template for every user below.
            MainWindow.ZTermData termData = this.getUiData();

            foreach (var u in this.listboxUsers.Items)
            {
                // A fresh result of shllowCopy is taken for each user before that user's
                // UserAdData is assigned.
                NewTermData n = termData.newTermDatas[0].shllowCopy();

                // The cast assumes every list item is an AdUser; any other type raises
                // InvalidCastException.
                AdUser user = (AdUser)u;

                // The directory lookup runs only outside cloud-only mode and for users whose
                // Source is neither "Office 365" nor "Google". These are exact, case-sensitive
                // string comparisons.
                if (!PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment && user.Source != "Office 365" && user.Source != "Google")
                {
                    AdUtil.populateAdUserData(user);
                }

                n.UserAdData = user;
                
                allTerms.Add(n);
            }


            // Replaces the template list with the per-user list, so the job receives one entry per
            // listed user, in list order.
            termData.newTermDatas = allTerms;

            // Builds the readable summary shown in the confirmation dialog; the tab counts line up
            // the values in one column.
            StringBuilder sb = new StringBuilder();
            foreach (AdUser t in this.listboxUsers.Items)
            {
                sb.AppendLine("Terminating user:");
                sb.AppendLine("\tFirst Name:\t\t" + t.FirstName);
                sb.AppendLine("\tLast Name:\t\t" + t.LastName);
                sb.AppendLine("\tEmail:\t\t\t" + t.EMail);
                sb.AppendLine("\tManager:\t\t" + t.ManagerName);
                sb.AppendLine("\tDepartment:\t\t" + t.Department);
                sb.AppendLine("\tTitle:\t\t\t" + t.Title);
                sb.AppendLine("\tUPN:\t\t\t" + t.PrincipalName);
                sb.AppendLine("");
            }

            // The dialog gets the per-user list and the Exchange and Salesforce settings, all
            // drawn from the same termData that is later passed to the worker.
            var confirm = new ConfirmUser
            {
                ADData = sb.ToString(),
                AllTermSelections = allTerms,
                termDataExchange2007 = termData.termDataExchange2007,
                termDataExchange2010 = termData.termDataExchange2010,
                saleForceTermData = termData.saleForceTermData,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // ShowDialog blocks until the dialog closes, so isConfirmed is read only after the
            // user has answered.
            confirm.ShowDialog();
            if (confirm.isConfirmed)
            {
                textBlockStatus.Text = "Running . . . ";

                RunAsConfiguration runAsConfig = PersistSetting.getInstance().RunAsConfig;

                WrapperImpersonationContext impersonationContext = null;

                // Impersonation happens only when a run-as configuration exists and is enabled.
                // The stored password is passed through Crypto.decrypt before use.
                if (runAsConfig != null && runAsConfig.EnableRunAs)
                {
                    LoggerSimple.LogInfo("Terminate user by run-as user: " + runAsConfig.UserName);

                    impersonationContext = new WrapperImpersonationContext(runAsConfig.DomainName, runAsConfig.UserName, Crypto.decrypt(runAsConfig.Password));

                    // Switch the context to the run-as user
                    impersonationContext.Enter();
                }

                LoggerSimple.LogInfo("Terminating user confirmed.");

                // The list is cleared only after termData already holds every user, so clearing it
                // does not change what the job receives.
                progressBar1.Value = 100;
                this.listboxUsers.Items.Clear();

                // RunWorkerAsync returns without waiting for the job, so the impersonation context
                // is left as soon as the job has been started.
                backgroundWorker.RunWorkerAsync(termData);

                if (impersonationContext != null)
                {
                    // Switch the context back to self
                    impersonationContext.Leave();
                }
            }
            else
            {
                // The account list is kept on cancel, so the user can adjust the options and try
                // again.
                this.buttonTermUser.IsEnabled = true;
                textBlockStatus.Text = " Job canceled by user";
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Saves the window's current options through saveCurrentTemplate.
        /// </summary>
        private void MenuItem_ClickSaveConfiguration(object sender, RoutedEventArgs e)
        {
            saveCurrentTemplate();
        }
    }
}
