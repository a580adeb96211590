/*
 * Drives the main window of a user termination tool. On load it fills option lists and, per
 * integration switched off in settings, removes that integration's tabs and selection checkbox.
 * Checkbox handlers check prerequisites and turn dependent controls on or off. A BackgroundWorker
 * runs the termination off the UI thread, optionally under impersonation, and relays processor
 * progress to a status line and progress bar. Admin-consent results arrive as an HTTP server
 * event, are saved through the PersistSetting singleton, and refresh the Office 365 controls on
 * the dispatcher. IdentConstants.CompletedWithErrors is shared state: the worker resets it and the
 * completion handler reads it.
 */
using CiscoACNotification;
using Microsoft.Win32;
using QuickNDirtyXML;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Management.Automation;
using System.Windows.Threading;
using System.Threading;
using System.Security.Principal;
using Microsoft.Exchange.WebServices.Data;
using  ZSalesForceProcessor;
using SelvaTor.AppCode.OAuth;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Startup handler for the window. It is async so that the license check finishes before
        /// any list is filled or any tab is removed. The UI is then set up in this order: option
        /// lists first, then tab removal, then showOrHideItSystem, then the admin-consent prompt.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TermSettings SettingsInstance = new TermSettings();
            // Awaited, so nothing below runs until the license check completes. That check
            // receives the window itself.
            await LicenseChecker.ExecuteLicenseChecker(this);
            // Text-field operations offered for the Notes and Description fields. Index 0 makes
            // "Replace" the starting choice for both.
            comboBoxTemplate1NotesOperation.Items.Add("Replace");
            comboBoxTemplate1NotesOperation.Items.Add("Append");
            comboBoxTemplate1NotesOperation.Items.Add("Prepend");
            comboBoxTemplate1NotesOperation.SelectedIndex = 0;
            comboBoxTemplate1DescriptionOperation.Items.Add("Replace");
            comboBoxTemplate1DescriptionOperation.Items.Add("Append");
            comboBoxTemplate1DescriptionOperation.Items.Add("Prepend");
            comboBoxTemplate1DescriptionOperation.SelectedIndex = 0;

            // The template list is filled by the shared utility, and then its first entry is
            // selected.
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            this.comboBoxTemplateSelection.SelectedIndex = 0;
            this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2007);
            this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2010);
            this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2013);
            this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2016);
            this.comboBoxTemplate1CustomScriptRunAt.Items.Add(IdentConstants.Run_At_Start);
            this.comboBoxTemplate1CustomScriptRunAt.Items.Add(IdentConstants.Run_At_End);

            // A feature is removed only when its setting is exactly the string "False". A missing
            // setting returns the "" default and so leaves the UI in place, as does any other
            // value such as "false". The calls run from tab index 5 down to 0 because each Remove_
            // method takes a fixed index. Removing a lower tab first would shift the higher tabs
            // down, and a later call would then remove the wrong tab or index past the end.
            if (SettingsInstance.GetSetting("Itsystems/CloudSalesForce", "") == "False")
                Remove_CloudSalesForce_UI();
            if (SettingsInstance.GetSetting("Itsystems/CloudOffice365", "") =="False")
                Remove_CloudOffice365_UI();    
            if (SettingsInstance.GetSetting("Itsystems/OnPremisesCustomScript", "") =="False")
                Remove_OnPremisesFileOperations_UI();
            if (SettingsInstance.GetSetting("Itsystems/OnPremisesLync2010", "") =="False")
                Remove_OnPremisesLync2010_UI();
            if (SettingsInstance.GetSetting("Itsystems/OnPremisesExchange", "")=="False")
                Remove_OnPremisesExchange_UI();
            if (SettingsInstance.GetSetting("Itsystems/OnPremisesAD", "")=="False")
                Remove_OnPremisesAD_UI();

            // Runs after the removals, so it works only on the controls that are still present.
            showOrHideItSystem();

            // The application-wide property bag may lack this key, which gives null and skips the
            // prompt. When the key is present its value must be a bool, or the cast throws.
            var adminConsent = System.Windows.Application.Current.Properties["AdminConsent"];
            if (adminConsent!=null && (bool)adminConsent == true)
            {
                MessageBox.Show("A browser window will be opened for admin consent. Please sign in to Azure AD using an admin account and grant Bralafen access to your domain data");
                // Reuses the OAuth button's click handler, passing the string "adminConsent" as
                // the sender and no event args.
                buttonTemplate1Office365OAuth_Click("adminConsent", null);
            }
        }

        /// <summary>
        /// Stops the shared HTTP server singleton when the window closes, so it does not keep
        /// running after the UI is gone.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DesktopHTTPServer.getInstance().ShutDownHttpServer();
        }

        /// <summary>
        /// Fills the Azure environment list, shows the admin-consent state and applies the
        /// cloud-only setting. Its signature takes one object so that it matches
        /// ParameterizedThreadStart when the HTTP event queues it. Every call adds all four
        /// environment names again.
        /// </summary>
        private void initOffice365AzureEnv(object param)
        {
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureChinaCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureGermanyCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("USGovernment");
            comboBoxTemplate1Office365AzureEnvironment.SelectedItem = "AzureCloud";

            // The first test guards the second: when no identity has been saved yet, the "not
            // done" text is shown rather than reading AdminConsent on a null identity.
            if (PersistSetting.getInstance().CommonSettings.OauthIdentity==null || !PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
            {
                textBlockAdminConsent.Text = "Admin consent is not done. Click this button to obtain admin consent.";
            }
            else
            {
                textBlockAdminConsent.Text = "Admin consent has been authorized.";
            }

            // For cloud-only setups both checkboxes are forced on and the macro tab is hidden.
            // When the setting is false, nothing here changes.
            if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                checkBoxOffice365.IsChecked = true;
                checkBoxCloudOnly.IsChecked = true;
                tabItemEnvOffice365Macro.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Called when the local HTTP server reports an event. The event data is stored as the
        /// tenant, and consent is recorded as granted. The identity is saved before the UI refresh
        /// is queued, so initOffice365AzureEnv reads the new AdminConsent value.
        /// </summary>
        private void HandleHttpServerEvent(object sender, HttpServerEventArgs e)
        {
            OauthIdentity identity = new OauthIdentity();
            identity.AdminConsent = true;
            identity.Tenant = e.Data;
            {
                PersistSetting persistSetting = PersistSetting.getInstance();
                persistSetting.CommonSettings.OauthIdentity = identity;
                persistSetting.SaveSetting();
            }
            // The handler may run on a thread other than the UI thread. BeginInvoke posts the
            // refresh to the window's dispatcher without waiting, since the refresh touches
            // controls. The null becomes the unused param argument.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ParameterizedThreadStart)initOffice365AzureEnv, null);
        }

        /// <summary>
        /// Removes the tab at index 5 from both tab controls, plus the Salesforce checkbox. This
        /// depends on both controls holding at least six tabs in the same order. In Window_Loaded
        /// it is called first, before any lower tab is removed.
        /// </summary>
        public void Remove_CloudSalesForce_UI()
        {
            TabItem ti1 = (TabItem)this.tabControlEnvironmentConfig.Items[5];
            TabItem ti2 = (TabItem)this.tabControlTasks.Items[5];
            this.tabControlEnvironmentConfig.Items.Remove(ti1);
            this.tabControlTasks.Items.Remove(ti2);
            this.wrapPanel1.Children.Remove(this.checkBoxSalesForce);
        }

        /// <summary>
        /// Same pattern at index 4, for the Office 365 tabs and checkbox. It is correct only while
        /// nothing below index 4 has been removed yet.
        /// </summary>
        public void Remove_CloudOffice365_UI()
        {
            TabItem ti3 = (TabItem)this.tabControlEnvironmentConfig.Items[4];
            TabItem ti4 = (TabItem)this.tabControlTasks.Items[4];
            this.tabControlEnvironmentConfig.Items.Remove(ti3);
            this.tabControlTasks.Items.Remove(ti4);
            this.wrapPanel1.Children.Remove(this.checkBoxOffice365);
        }

        /// <summary>
        /// Same pattern at index 3. The tab removed here is paired with the file operations
        /// checkbox.
        /// </summary>
        public void Remove_OnPremisesFileOperations_UI()
        {
            TabItem ti5 = (TabItem)this.tabControlEnvironmentConfig.Items[3];
            TabItem ti6 = (TabItem)this.tabControlTasks.Items[3];
            this.tabControlEnvironmentConfig.Items.Remove(ti5);
            this.tabControlTasks.Items.Remove(ti6);
            this.wrapPanel1.Children.Remove(this.checkBoxFileOperations);
        }


        /// <summary>
        /// Same pattern at index 2, for the Lync tabs and the Lync account checkbox.
        /// </summary>
        public void Remove_OnPremisesLync2010_UI()
        {
            TabItem ti7 = (TabItem)this.tabControlEnvironmentConfig.Items[2];
            TabItem ti8 = (TabItem)this.tabControlTasks.Items[2];
            this.tabControlEnvironmentConfig.Items.Remove(ti7);
            this.tabControlTasks.Items.Remove(ti8);
            wrapPanel1.Children.Remove(checkBoxLyncAccount);
        }
        /// <summary>
        /// Same pattern at index 1, for the Exchange tabs and the mailbox checkbox.
        /// </summary>
        public void Remove_OnPremisesExchange_UI()
        {
            TabItem ti9 = (TabItem)tabControlEnvironmentConfig.Items[1];
            TabItem ti10 = (TabItem)tabControlTasks.Items[1];
            tabControlEnvironmentConfig.Items.Remove(ti9);
            tabControlTasks.Items.Remove(ti10);
            wrapPanel1.Children.Remove(checkBoxExchangeMailbox);
        }
        /// <summary>
        /// Removes the first tab of each control and the AD checkbox. It is called last in
        /// Window_Loaded, and every higher index has already been handled by then.
        /// </summary>
        public void Remove_OnPremisesAD_UI()
        {
            TabItem ti11 = (TabItem)tabControlEnvironmentConfig.Items[0];
            TabItem ti12 = (TabItem)tabControlTasks.Items[0];
            tabControlEnvironmentConfig.Items.Remove(ti11);
            tabControlTasks.Items.Remove(ti12);
            wrapPanel1.Children.Remove(checkBoxADAccount);
        }

        /// <summary>
        /// Rejects the home-folder move while no destination path has been entered. It shows an
        /// error and unchecks the box again, so the option cannot stay selected without a target.
        /// </summary>
        private void checkBoxFileMoveHomeFolder_Checked(object sender, RoutedEventArgs e)
        {
            if (this.textBoxMoveHomeFolderTo.Text.Length < 1)
            {
                MessageBox.Show("Please configure homefolder destination path under Tasks Config > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.checkBoxFileMoveHomeFolder.IsChecked = new bool?(false);
            }
        }

        /// <summary>
        /// The password reset needs the AD password from environment config. An empty PasswordBox
        /// value undoes the check.
        /// </summary>
        private void checkBoxResetActiveDirectoryPassword_Checked(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigADPassword.Password.Length < 1)
            {
                MessageBox.Show("Please configure Active Directory Password under Environment Config > Active Directory", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.checkBoxResetActiveDirectoryPassword.IsChecked = new bool?(false);
            }
        }

        /// <summary>
        /// Validates the termed-users OU when its checkbox is ticked. An empty OU shows the
        /// "configure" message. An OU longer than one character with no "DC=" shows the DN-format
        /// message. Both checks are case-insensitive, through ToUpper. For example, "OU=Disabled"
        /// fails the DN test, while "ou=x,dc=corp" passes. A one-character OU meets neither
        /// condition and is accepted without a message.
        /// </summary>
        private void checkBoxMoveUserstoTermedUsersOU_Checked(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigADOU.Text.Length < 1)
            {
                MessageBox.Show("Please configure Termed User OU path under Environment Config > Active Directory", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.checkBoxResetActiveDirectoryPassword.IsChecked = new bool?(false);
                this.checkBoxMoveUserstoTermedUsersOU.IsChecked = new bool?(false);
            }
            // Returns early when the text is too short for the format test (the empty case was
            // handled above) or already looks like a DN. The lines after this run only for text
            // longer than one character that has no DC component.
            if (this.textBoxEnvironmentConfigADOU.Text.Length <= 1 || this.textBoxEnvironmentConfigADOU.Text.ToUpper().Contains("DC="))
                return;
            MessageBox.Show("OU must be in DN format. Example: OU=DisabledUsers,DC=mydomain,DC=net", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            this.checkBoxResetActiveDirectoryPassword.IsChecked = new bool?(false);
            this.checkBoxMoveUserstoTermedUsersOU.IsChecked = new bool?(false);
        }

        /// <summary>
        /// Exchange 2007 hides the server field, the resource-mailbox controls and the lookup
        /// buttons, and disables the mailbox actions tied to them. 2010, 2013 and 2016 show and
        /// enable the same set again. The two branches cover the same controls, so a change in one
        /// must be matched in the other.
        /// </summary>
        private void comboBoxEnvironmentConfigExchangeVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event can fire with no selection, for example while the list is being changed,
            // so nothing is touched then.
            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem == null)
                return;
            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2007")
            {
                this.textBlockEnvironmentconfigExchange2007.Visibility = Visibility.Visible;
                this.textBlockEnvironmentConfigExchangeServer.Visibility = Visibility.Hidden;
                this.textBoxEnvironmentConfigExchangeServer.Visibility = Visibility.Hidden;
                this.groupBoxResourceMailboxes.Visibility = Visibility.Hidden;
                this.buttonEnvironmentConfigExchangeResourceMailboxes.Visibility = Visibility.Hidden;
                this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Visibility = Visibility.Hidden;
                this.buttonEnvironmentConfigExchangeResourceMailboxesRemove.Visibility = Visibility.Hidden;
                this.textBoxEnvironmentConfigResourceMailboxesAdd.Visibility = Visibility.Hidden;
                this.buttonResourceMailboxLookup.Visibility = Visibility.Hidden;
                this.button4.Visibility = Visibility.Hidden;
                this.textBoxExchangeSetOutofOfficeTo.IsEnabled = false;
                this.checkBoxExchangeClearOutofOfficeMessage.IsEnabled = false;
                this.checkBoxRemoveCalendarItems.IsEnabled = false;
                this.checkBoxExchangeExportMailboxToPST.IsEnabled = false;
                this.checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = false;
                this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = false;
                this.buttonExchange2010ListOwnershipLookup.Visibility = Visibility.Hidden;
                this.buttonExchange2010ForwardEmailToLookup.Visibility = Visibility.Hidden;
                this.buttonExchange2010GrantFullAccessPermissionToLookup.Visibility = Visibility.Hidden;
                this.checkBoxExchangeRemoveMobiblePhonePartership.Visibility = Visibility.Hidden;
                this.checkBoxExchangePerformaRemoteWipe.Visibility = Visibility.Hidden;
                this.checkBoxCancelMeetings.IsEnabled = false;
                this.textBoxMeetingCancelationMessage.IsEnabled = false;
            }
            // Returns unless a newer version is selected. Any item other than 2007 and these three
            // leaves the controls as they are.
            if (!(this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2010") && !(this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2013") && !(this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2016))
                return;
            this.textBlockEnvironmentconfigExchange2007.Visibility = Visibility.Hidden;
            this.textBlockEnvironmentConfigExchangeServer.Visibility = Visibility.Visible;
            this.textBoxEnvironmentConfigExchangeServer.Visibility = Visibility.Visible;
            this.groupBoxResourceMailboxes.Visibility = Visibility.Visible;
            this.buttonEnvironmentConfigExchangeResourceMailboxes.Visibility = Visibility.Visible;
            this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Visibility = Visibility.Visible;
            this.buttonEnvironmentConfigExchangeResourceMailboxesRemove.Visibility = Visibility.Visible;
            this.textBoxEnvironmentConfigResourceMailboxesAdd.Visibility = Visibility.Visible;
            this.buttonResourceMailboxLookup.Visibility = Visibility.Visible;
            this.button4.Visibility = Visibility.Visible;
            this.textBoxExchangeSetOutofOfficeTo.IsEnabled = true;
            this.checkBoxExchangeClearOutofOfficeMessage.IsEnabled = true;
            this.checkBoxRemoveCalendarItems.IsEnabled = true;
            this.checkBoxExchangeExportMailboxToPST.IsEnabled = true;
            this.checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = true;
            this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = true;
            this.buttonExchange2010ListOwnershipLookup.Visibility = Visibility.Visible;
            this.buttonExchange2010ForwardEmailToLookup.Visibility = Visibility.Visible;
            this.buttonExchange2010GrantFullAccessPermissionToLookup.Visibility = Visibility.Visible;
            this.checkBoxExchangeRemoveMobiblePhonePartership.Visibility = Visibility.Visible;
            this.checkBoxExchangePerformaRemoteWipe.Visibility = Visibility.Visible;
            this.checkBoxCancelMeetings.IsEnabled = true;
            this.textBoxMeetingCancelationMessage.IsEnabled = true;
        }

        /// <summary>
        /// When full access goes to the manager, the explicit recipient box and its lookup button
        /// are disabled, since the manager takes their place. The Unchecked handler below enables
        /// them again.
        /// </summary>
        private void checkBoxUserconfigGrantFullaccesspermissiontomanager_Checked(object sender, RoutedEventArgs e)
        {
            this.textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = false;
            this.buttonExchange2010GrantFullAccessPermissionToLookup.IsEnabled = false;
        }

        private void checkBoxUserconfigGrantFullaccesspermissiontomanager_Unchecked(object sender, RoutedEventArgs e)
        {
            this.textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = true;
            this.buttonExchange2010GrantFullAccessPermissionToLookup.IsEnabled = true;
        }

        /// <summary>
        /// Removing the AD account makes the other AD actions irrelevant, so their controls are
        /// disabled. The Unchecked handler restores exactly the same list. Any control added here
        /// needs a matching line there.
        /// </summary>
        private void checkBoxUserConfigRemoveActiveDirectoryAccount_Checked(object sender, RoutedEventArgs e)
        {
            this.textBlockNotes.IsEnabled = false;
            this.checkBoxDisableADaccount.IsEnabled = false;
            this.checkBoxResetActiveDirectoryPassword.IsEnabled = false;
            this.checkBoxMoveUserstoTermedUsersOU.IsEnabled = false;
            this.checkBoxRemoveADGroupMembership.IsEnabled = false;
            this.checkBoxClearADManagerField.IsEnabled = false;
            this.textBoxDescription.IsEnabled = false;
            this.textBoxNotes.IsEnabled = false;
            this.comboBoxTemplate1NotesOperation.IsEnabled = false;
            this.comboBoxTemplate1DescriptionOperation.IsEnabled = false;
        }

        private void checkBoxUserConfigRemoveActiveDirectoryAccount_Unchecked(object sender, RoutedEventArgs e)
        {
            this.textBlockNotes.IsEnabled = true;
            this.checkBoxDisableADaccount.IsEnabled = true;
            this.checkBoxResetActiveDirectoryPassword.IsEnabled = true;
            this.checkBoxMoveUserstoTermedUsersOU.IsEnabled = true;
            this.checkBoxRemoveADGroupMembership.IsEnabled = true;
            this.checkBoxClearADManagerField.IsEnabled = true;
            this.textBoxDescription.IsEnabled = true;
            this.textBoxNotes.IsEnabled = true;
            this.comboBoxTemplate1NotesOperation.IsEnabled = true;
            this.comboBoxTemplate1DescriptionOperation.IsEnabled = true;
        }

        /// <summary>
        /// Disabling the mailbox rules out the other mailbox actions, so their inputs are disabled.
        /// The "unhide from GAL" checkbox is cleared rather than disabled. The Unchecked handler
        /// reverses each line, but it ticks that unhide box rather than restoring its earlier
        /// state.
        /// </summary>
        private void checkBoxExchangeDisableMailbox_Checked(object sender, RoutedEventArgs e)
        {
            this.textBoxDistributionListOwnership.IsEnabled = false;
            this.checkBoxUserconfigGrantFullaccesspermissiontomanager.IsEnabled = false;
            this.textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = false;
            this.checkBoxExchangeHideFromGlobalAddressList.IsEnabled = false;
            this.checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = new bool?(false);
            this.checkBoxExchangeClearOutofOfficeMessage.IsEnabled = false;
            this.textBoxExchangeSetOutofOfficeTo.IsEnabled = false;
            this.checkBoxRemoveCalendarItems.IsEnabled = false;
            this.radioExchangeForwardEmailTo.IsEnabled = false;
            this.textBoxExchangeForwardEmailto.IsEnabled = false;
            this.radioForwardEmailToManager.IsEnabled = false;
            this.checkBoxExchangeExportMailboxToPST.IsEnabled = false;
            this.checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = false;
            this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = false;
            this.textBoxMeetingCancelationMessage.IsEnabled = false;
            this.textBoxMoveMailboxTo.IsEnabled = false;
        }

        private void checkBoxExchangeDisableMailbox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.textBoxDistributionListOwnership.IsEnabled = true;
            this.checkBoxUserconfigGrantFullaccesspermissiontomanager.IsEnabled = true;
            this.textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = true;
            this.checkBoxExchangeHideFromGlobalAddressList.IsEnabled = true;
            this.checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = new bool?(true);
            this.checkBoxExchangeClearOutofOfficeMessage.IsEnabled = true;
            this.textBoxExchangeSetOutofOfficeTo.IsEnabled = true;
            this.checkBoxRemoveCalendarItems.IsEnabled = true;
            this.radioExchangeForwardEmailTo.IsEnabled = true;
            this.textBoxExchangeForwardEmailto.IsEnabled = true;
            this.radioForwardEmailToManager.IsEnabled = true;
            this.checkBoxExchangeExportMailboxToPST.IsEnabled = true;
            this.checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = true;
            this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = true;
            this.textBoxMeetingCancelationMessage.IsEnabled = true;
            this.textBoxMoveMailboxTo.IsEnabled = true;
        }

        /// <summary>
        /// Adds the typed resource mailbox only when it is longer than one character. The last item
        /// is selected whether or not anything was added. With an empty list this sets
        /// SelectedIndex to -1, which means no selection. The input box is always cleared.
        /// </summary>
        private void buttonEnvironmentConfigExchangeResourceMailboxes_Click(object sender, RoutedEventArgs e)
        {
            if (this.textBoxEnvironmentConfigResourceMailboxesAdd.Text.Length > 1)
                this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(this.textBoxEnvironmentConfigResourceMailboxesAdd.Text);
            this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex = this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count - 1;
            this.textBoxEnvironmentConfigResourceMailboxesAdd.Text = "";
        }

        /// <summary>
        /// Removes the selected mailbox. The early return covers the case where nothing is selected
        /// (index -1). Afterwards the selection moves back to the first entry.
        /// </summary>
        private void buttonEnvironmentConfigExchangeResourceMailboxesRemove_Click(object sender, RoutedEventArgs e)
        {
            if (this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex < 0)
                return;
            this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.RemoveAt(this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex);
            this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex = 0;
        }

        private void checkBoxExchangeExportMailboxToPST_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Removing calendar items needs at least one resource mailbox. With an empty list the
        /// check is undone and an error is shown.
        /// </summary>
        private void checkBoxRemoveCalendarItems_Checked(object sender, RoutedEventArgs e)
        {
            if (this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count > 0)
                return;
            MessageBox.Show("Please configure list of Resource Mailboxes under Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            this.checkBoxRemoveCalendarItems.IsChecked = new bool?(false);
        }

        /// <summary>
        /// Runs four independent checks in sequence, so one click can bring up more than one
        /// message. The first two undo the mailbox checkbox; the last two clear only the PST export
        /// options.
        /// </summary>
        private void checkBoxExchangeMailbox_Checked(object sender, RoutedEventArgs e)
        {
            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem == null)
            {
                this.checkBoxExchangeMailbox.IsChecked = new bool?(false);
                MessageBox.Show("Please configure Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            // Index 0 is the first version added on load, Exchange 2007, which hides the server
            // field. Only later versions require a server name.
            if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedIndex > 0 && this.textBoxEnvironmentConfigExchangeServer.Text.Length < 1)
            {
                this.checkBoxExchangeMailbox.IsChecked = new bool?(false);
                MessageBox.Show("Please configure Exchange Server under Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            // The PST path is rejected when it is empty or contains ":\", that is, a local drive
            // path. For example, "D:\pst" fails and "\\host\share" passes. The non-short-circuit |
            // still evaluates both sides, which has no side effect here.
            if (this.checkBoxExchangeExportMailboxToPST.IsChecked.GetValueOrDefault() && ((this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Length < 1) | this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Contains(":\\")))
            {
                MessageBox.Show("Please configure PST Export path under: Environment Config > File Operations. This share must be a remote share and Exchange Trusted Subsystem must have full access to the share.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.checkBoxExchangeExportMailboxToPST.IsChecked = new bool?(false);
            }
            // Mirrors the check above for archive export. It returns unless archive export is
            // ticked and the path is empty or local.
            if (!this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked.GetValueOrDefault() || !((this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Length < 1) | this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Contains(":\\")))
                return;
            MessageBox.Show("Please configure PST Export path under: Environment Config > File Operations. This share must be a remote share and Exchange Trusted Subsystem must have full access to the share.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked = new bool?(false);
        }

        /// <summary>
        /// The Lync option stays checked only when a Lync server name has been entered.
        /// </summary>
        private void checkBoxLyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            
            if (this.textBoxEnvironmentConfigLyncServer.Text.Length >= 1)
                return;
            this.checkBoxLyncAccount.IsChecked = new bool?(false);
            MessageBox.Show("Please configure Lync Server under Environment Config > Lync", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

      
        /// <summary>
        /// Runs on the worker thread and must not touch controls directly; all progress goes
        /// through ReportProgress. Only the first entry of newTermDatas is consulted for the
        /// Salesforce flag and for recording the executing user. The whole list is still passed to
        /// the processor.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Reset before each run, so the completion handler reflects only this run.
            IdentConstants.CompletedWithErrors = false;
            MainWindow.ZTermData cyvarexData = e.Argument as MainWindow.ZTermData;

            LoggerSimple.LogInfo("Start to terminate user.");
            TermProcessor tp = new TermProcessor();
            // Subscribed before processing begins, so every step's progress is forwarded to the
            // UI.
            tp.ProgressUpdateHandler += new ZTermProcessorProgressHandler(processor_ProgressUpdateHandler);
            if (cyvarexData.newTermDatas[0].UserConfigSalesForce) // salesForce
            {
                // Salesforce runs before any impersonation is entered, so it uses the process's
                // own identity.
                new SalesforceTermProcessor().disableSalesForceUser(cyvarexData.saleForceTermData, null);
            }

            // run as setting for on-premises
            RunAsConfiguration runAsConfig = PersistSetting.getInstance().RunAsConfig;
            WrapperImpersonationContext impersonationContext = null;
            // When run-as is enabled, on-premises work runs as the configured account. Its stored
            // password is decrypted only at the point of use.
            if (runAsConfig != null && runAsConfig.EnableRunAs)
            {
                LoggerSimple.LogInfo("Terminate user by run-as user: " + runAsConfig.UserName);
                impersonationContext = new WrapperImpersonationContext(runAsConfig.DomainName, runAsConfig.UserName, Crypto.decrypt(runAsConfig.Password));
                impersonationContext.Enter();  
            }

            // Read after impersonation is entered, so the recorded name is the run-as account when
            // one is in use.
            cyvarexData.newTermDatas[0].ExecutingUser = WindowsIdentity.GetCurrent().Name;
            LoggerSimple.LogInfo("Start to terminate user, currentTermUser: " + cyvarexData.newTermDatas[0].ExecutingUser);
            tp.processTermOprations(cyvarexData.newTermDatas, cyvarexData.termDataExchange2007, cyvarexData.termDataExchange2010);

            // Ends the impersonation once processing returns, restoring the worker thread's own
            // identity.
            if (impersonationContext != null)
            {
                impersonationContext.Leave();
            }
        }

        /// <summary>
        /// Bridges the processor's progress callback to the BackgroundWorker. ReportProgress raises
        /// ProgressChanged on the UI thread, where controls can be updated.
        /// </summary>
        private void processor_ProgressUpdateHandler(object sender, int progress)
        {
            backgroundWorker.ReportProgress(progress);       
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends. It re-enables the start button and picks the
        /// status text from the shared error flag. The progress bar is then reset to 0 for the next
        /// run.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.buttonTermUser.IsEnabled = true;
            if (!IdentConstants.CompletedWithErrors)
                this.textBlockStatus.Text = "Completed . . . ";
            else
                this.textBlockStatus.Text = "Completed with errors... ";
            progressBar1.Value = 0;   
        }

        /// <summary>
        /// Maps each fixed percentage, in steps of 5 plus a final 99, to a status message and a bar
        /// value. For example, 60 shows the distribution-list message and sets the bar to 60. Any
        /// other value, such as 7, changes nothing. The checks are independent ifs, and at most one
        /// can match a given value.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 5)
            {
                textBlockStatus.Text = " Exporting settings to XML …";
                progressBar1.Value = 5;
            }
            if (e.ProgressPercentage == 10)
            {
                textBlockStatus.Text = " Running custom script …";
                progressBar1.Value = 10;
            }
            if (e.ProgressPercentage == 15)
            {
                textBlockStatus.Text = " Moving home folder …";
                progressBar1.Value = 15;
            }
            if (e.ProgressPercentage == 20)
            {
                textBlockStatus.Text = " Exporting mailbox to PST …";
                progressBar1.Value = 20;
            }
            if (e.ProgressPercentage == 25)
            {
                textBlockStatus.Text = " Running Disabe-CSUser …";
                progressBar1.Value = 25;
            }
            if (e.ProgressPercentage == 30)
            {
                textBlockStatus.Text = " Removing calendar items from resource mailboxes …";
                progressBar1.Value = 30;
            }
            if (e.ProgressPercentage == 35)
            {
                textBlockStatus.Text = " Granting full access …";
                progressBar1.Value = 35;
            }
            if (e.ProgressPercentage == 40)
            {
                textBlockStatus.Text = " Setting out of office reply …";
                progressBar1.Value = 40;
            }
            if (e.ProgressPercentage == 45)
            {
                textBlockStatus.Text = " Clearing out of office reply …";
                progressBar1.Value = 45;
            }
            if (e.ProgressPercentage == 50)
            {
                textBlockStatus.Text = " Setting email forward …";
                progressBar1.Value = 50;
            }
            if (e.ProgressPercentage == 55)
            {
                textBlockStatus.Text = " Setting custom attribute5 …";
                progressBar1.Value = 55;
            }
            if (e.ProgressPercentage == 60)
            {
                textBlockStatus.Text = " Changing distribution list ownership …";
                progressBar1.Value = 60;
            }
            if (e.ProgressPercentage == 65)
            {
                textBlockStatus.Text = " Hiding user from GAL …";
                progressBar1.Value = 65;
            }
            if (e.ProgressPercentage == 70)
            {
                textBlockStatus.Text = " Running Disable-Mailbox …";
                progressBar1.Value = 70;
            }
            if (e.ProgressPercentage == 75)
            {
                textBlockStatus.Text = " Setting AD description field …";
                progressBar1.Value = 75;
            }
            if (e.ProgressPercentage == 80)
            {
                textBlockStatus.Text = " Setting AD Notes field …";
                progressBar1.Value = 80;
            }
            if (e.ProgressPercentage == 85)
            {
                textBlockStatus.Text = " Removing AD groups …";
                progressBar1.Value = 85;
            }
            if (e.ProgressPercentage == 90)
            {
                textBlockStatus.Text = " Moving user to termed OU …";
                progressBar1.Value = 90;
            }
            if (e.ProgressPercentage == 95)
            {
                textBlockStatus.Text = " Disable AD account …";
                progressBar1.Value = 95;
            }
            if (e.ProgressPercentage == 99)
            {
                textBlockStatus.Text = " Removing AD account …";
                progressBar1.Value = 99;
            }
        }
     
        /// <summary>
        /// Lets the user pick a PowerShell script and puts its full path into the script path box.
        /// ShowDialog returns a nullable bool, and cancel or close (false or null) leaves the box
        /// unchanged.
        /// </summary>
        private void buttonFileBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "PowerShellScript";
            openFileDialog.DefaultExt = ".ps1";
            openFileDialog.Filter = "PowerShell Script File (.PS1)|*.PS1";
            if (!openFileDialog.ShowDialog().GetValueOrDefault())
                return;
            string fileName = openFileDialog.FileName;
            this.textBoxTasksFileScriptPath.Text = fileName;
        }
    }
}
