/*
 * Event handlers that keep the window's task options consistent with one another and with the
 * Environment Config settings. Checking or unchecking an option enables or disables the controls
 * that depend on it, and the two email-forwarding choices lock each other out. Options whose
 * required settings are missing are unchecked again with a warning. A pair of button handlers
 * maintains the resource-mailbox list in a combo box, and the calendar-removal option reads that
 * list. The handlers share no fields and work through the window's controls, so the Environment
 * Config settings must be filled in before dependent task options can stay checked.
 */
using System;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Controls;


namespace ZTerm
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Re-enables every Active Directory option and the description and notes fields once
        /// account removal is no longer selected.
        /// </summary>
        private void checkBoxUserConfigRemoveActiveDirectoryAccount_Unchecked(object sender, RoutedEventArgs e)
        {
            textBlockNotes.IsEnabled = true;
            checkBoxDisableADaccount.IsEnabled = true;
            checkBoxResetActiveDirectoryPassword.IsEnabled = true;
            checkBoxMoveUserstoTermedUsersOU.IsEnabled = true;
            checkBoxRemoveADGroupMembership.IsEnabled = true;
            checkBoxClearADManagerField.IsEnabled = true;
            textBoxDescription.IsEnabled = true;
            textBoxNotes.IsEnabled = true;
        }

        /// <summary>
        /// Forwarding to the manager and forwarding to a typed address exclude each other, so
        /// choosing the manager disables the address checkbox, its text box and its lookup button.
        /// </summary>
        private void checkBoxForwardEmailToManager_Checked(object sender, RoutedEventArgs e)
        {
            checkBoxExchangeForwardEmailTo.IsEnabled = false;
            textBoxExchangeForwardEmailto.IsEnabled = false;
            buttonExchange2010ForwardEmailToLookup.IsEnabled = false;
        }

        private void checkBoxForwardEmailToManager_Unchecked(object sender, RoutedEventArgs e)
        {
            checkBoxExchangeForwardEmailTo.IsEnabled = true;
            textBoxExchangeForwardEmailto.IsEnabled = true;
            buttonExchange2010ForwardEmailToLookup.IsEnabled = true;
        }

        /// <summary>
        /// The counterpart of the manager rule: while an explicit forward address is chosen, the
        /// manager option cannot be selected.
        /// </summary>
        private void checkBoxExchangeForwardEmailTo_Checked(object sender, RoutedEventArgs e)
        {
            checkBoxForwardEmailToManager.IsEnabled = false;
        }

        private void checkBoxExchangeForwardEmailTo_Unchecked(object sender, RoutedEventArgs e)
        {
            checkBoxForwardEmailToManager.IsEnabled = true;
        }

        /// <summary>
        /// Disabling the mailbox makes the other mailbox tasks inapplicable, so each of their
        /// controls is greyed out; the Unchecked handler below enables the same set again.
        /// </summary>
        private void checkBoxExchangeDisableMailbox_Checked(object sender, RoutedEventArgs e)
        {
            textBoxDistributionListOwnership.IsEnabled = false;
            checkBoxUserconfigGrantFullaccesspermissiontomanager.IsEnabled = false;
            textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = false;
            checkBoxExchangeHideFromGlobalAddressList.IsEnabled = false;
            checkBoxExchangeClearOutofOfficeMessage.IsEnabled = false;
            textBoxExchangeSetOutofOfficeTo.IsEnabled = false;
            checkBoxRemoveCalendarItems.IsEnabled = false;
            checkBoxExchangeForwardEmailTo.IsEnabled = false;
            textBoxExchangeForwardEmailto.IsEnabled = false;
            checkBoxForwardEmailToManager.IsEnabled = false;
            checkBoxExchangeExportMailboxToPST.IsEnabled = false;
            textBoxMeetingCancelationMessage.IsEnabled = false;
            textBoxMoveMailboxTo.IsEnabled = false;
        }

        /// <summary>
        /// Enables every control that the Checked handler disables.
        /// </summary>
        private void checkBoxExchangeDisableMailbox_Unchecked(object sender, RoutedEventArgs e)
        {
            textBoxDistributionListOwnership.IsEnabled = true;
            checkBoxUserconfigGrantFullaccesspermissiontomanager.IsEnabled = true;
            textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = true;
            checkBoxExchangeHideFromGlobalAddressList.IsEnabled = true;
            checkBoxExchangeClearOutofOfficeMessage.IsEnabled = true;
            textBoxExchangeSetOutofOfficeTo.IsEnabled = true;
            checkBoxRemoveCalendarItems.IsEnabled = true;
            checkBoxExchangeForwardEmailTo.IsEnabled = true;
            textBoxExchangeForwardEmailto.IsEnabled = true;
            checkBoxForwardEmailToManager.IsEnabled = true;
            checkBoxExchangeExportMailboxToPST.IsEnabled = true;
            textBoxMeetingCancelationMessage.IsEnabled = true;
            textBoxMoveMailboxTo.IsEnabled = true;
        }

        private void buttonEnvironmentConfigExchangeResourceMailboxes_Click(object sender, RoutedEventArgs e)
        {
            // Only text of at least two characters is added, so a single character such as "a" is
            // dropped, but the text box is still cleared below.
            if (textBoxEnvironmentConfigResourceMailboxesAdd.Text.Length > 1)
            {
                comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(textBoxEnvironmentConfigResourceMailboxesAdd.Text);
            }
            // Selects the last item, which is the one just added; with an empty list Count - 1 is
            // -1, which leaves nothing selected.
            comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex = comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count - 1;
            textBoxEnvironmentConfigResourceMailboxesAdd.Text = "";
        }

        private void buttonEnvironmentConfigExchangeResourceMailboxesRemove_Click(object sender, RoutedEventArgs e)
        {
            // An index of -1 means nothing is selected, so there is nothing to remove.
            if (comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex >= 0)
            {
                comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.RemoveAt(comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex);
                // Moves the selection to the first remaining entry after the removal.
                comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex = 0;
            }
        }

        private void checkBoxExchangeExportMailboxToPST_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void checkBoxRemoveCalendarItems_Checked(object sender, RoutedEventArgs e)
        {
            // Calendar removal relies on the configured resource mailboxes, so the option is
            // refused while the list has no entries.
            if (comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count <= 0)
            {
                MessageBox.Show("Please configure list of Resource Mailboxes under Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Setting IsChecked from inside its own Checked handler undoes the user's click.
                checkBoxRemoveCalendarItems.IsChecked = false;
            }
        }

        // Context Menu
        private void MenuItem_ClickRenameTemplates(object sender, RoutedEventArgs e)
        {
            // Show opens the window without blocking, so the main window stays usable while it is
            // open.
            Window1 x = new Window1();
            x.Show();
        }




        #region "Functions"
        /// <summary>
        /// Each refusal unchecks the option from within its own Checked handler, so the mailbox
        /// option stays checked only when the Exchange settings it needs are present.
        /// </summary>
        private void checkBoxExchangeMailbox_Checked(object sender, RoutedEventArgs e)
        {
            if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem == null)
            {
                checkBoxExchangeMailbox.IsChecked = false;
                MessageBox.Show("Please configure Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // The server-name check applies to the versions after index 0 (Exchange 2007, whose
            // server box is hidden, is at 0). A null selection gives index -1, so it skips this
            // block but has already been refused above.
            if (comboBoxEnvironmentConfigExchangeVersion.SelectedIndex > 0)
            {
                if (textBoxEnvironmentConfigExchangeServer.Text.Length < 1)
                {
                    checkBoxExchangeMailbox.IsChecked = false;
                    MessageBox.Show("Please configure Exchange Server under Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            // The PST path check runs even when the mailbox option itself was refused above.
            if (checkBoxExchangeExportMailboxToPST.IsChecked == true)
            {
                // A path containing ":\" is a local drive path: "D:\pst" is refused, while
                // "\\server\pst" passes, and so does any other non-empty path without ":\".
                var x = textBoxEnvironmentConfigExchangePSTExportPath.Text.Contains(":\\");
                var y = textBoxEnvironmentConfigExchangePSTExportPath.Text.Length < 1;
                if (y == true || x == true)
                {
                    MessageBox.Show("Please configure PST Export path under: Environment Config > File Operations. This share must be a remote share and Exchange Trusted Subsystem must have full access to the share.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    checkBoxExchangeExportMailboxToPST.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// The Lync option needs a server name; an empty field unchecks it and shows a warning.
        /// </summary>
        private void checkBoxLyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigLyncServer.Text.Length < 1)
            {
                checkBoxLyncAccount.IsChecked = false;
                MessageBox.Show("Please configure Lync Server under Environment Config > Lync", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        #endregion

    }
}
