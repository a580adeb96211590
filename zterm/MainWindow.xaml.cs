/*
 * Code-behind for the main WPF window. On load it checks the licence and fills the version and
 * run-at combo boxes and the template list. It then removes each tab pair and check box whose
 * system flag in the settings file reads exactly "False". The other handlers react to user input:
 * some check boxes will not stay checked until a required settings field is filled, and the
 * version combo box shows or hides, and enables or disables, a fixed group of controls. The
 * removal helpers depend on tabs sitting at fixed positions in two tab controls, so their call
 * order matters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.IO;
using System.DirectoryServices;
using System.Security.Principal;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Web.Services;
using System.Management.Automation;
using System.Web;
using ZTerm;
using ZTerm.DialogBoxes;
using QuickNDirtyXML;
using SelvaTor;

namespace ZTerm
{   
    public partial class MainWindow : Window
    {   
        /// <summary>
        /// Taken from the window's resources by key in the constructor, so its configuration comes
        /// from the XAML resource rather than from code.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        public MainWindow()
        {
            this.InitializeComponent();
            // InitializeComponent must run first because it loads the XAML that defines this
            // resource and the named controls used below. FindResource throws if no resource has
            // the key, so a renamed key fails while the window is being constructed.
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
            // The handler is attached in code after InitializeComponent, when the named button
            // already exists.
            buttonExchange2010ForwardEmailToLookup.Click += buttonExchange2010ForwardEmailToLookup_Click;
        }


        private void expander1_Expanded(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxExchangeHideFromGlobalAddressList_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxFileRunCustomScripts_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings are read by slash-separated path with an empty default, so a missing key
            // acts like any value other than "False".
            QuickNDirtyXML.Settings configParser = new QuickNDirtyXML.Settings();
            SelvaTor.PersistSetting ps = SelvaTor.PersistSetting.getInstance();

            // The license dialog is modal and loading only continues after it closes. The licence
            // is read again then, and the program ends if it is still not valid.
            if (SelvaTor.PersistSettingCommon.getInstance().getLicense().isValid() == false)
            {
                var dialog2 = new SelvaTor.LicenseKey() { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner };
                dialog2.ShowDialog();
                if (SelvaTor.PersistSettingCommon.getInstance().getLicense().isValid() == false)
                {
                    // Shutdown only asks the application to end and then returns. The return stops
                    // the rest of this method from filling controls on a window that is closing.
                    Application.Current.Shutdown();
                    return;
                }
            }

            // Item order sets the display order. The selection handler below compares each item's
            // text to literal version strings, so these constants' text must match those strings
            // exactly.
            comboBoxEnvironmentConfigExchangeVersion.Items.Add(SelvaTor.IdentConstants.Exchange_2007);
            comboBoxEnvironmentConfigExchangeVersion.Items.Add(SelvaTor.IdentConstants.Exchange_2010);
            comboBoxEnvironmentConfigExchangeVersion.Items.Add(SelvaTor.IdentConstants.Exchange_2013);
            comboBoxTemplate1CustomScriptRunAt.Items.Add(SelvaTor.IdentConstants.Run_At_Start);
            comboBoxTemplate1CustomScriptRunAt.Items.Add(SelvaTor.IdentConstants.Run_At_End);

            /* Load the templateNames combobox */
            SelvaTor.Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            // Selects the first template once the list has been filled.
            comboBoxTemplateSelection.SelectedIndex = 0;

            
            // Only the exact, case-sensitive text "False" removes a system's UI; "false", "0", an
            // empty value or a missing key all keep it. The checks run from tab position 5 down to
            // 0. Each helper removes by fixed index, so starting at the highest index keeps the
            // lower tabs in place. For example, if position 1 were removed first, the tab at 2
            // would shift to 1 and a later helper would take the wrong tab or run past the end.
            string CloudSalesForce = configParser.GetSetting("Itsystems/CloudSalesForce", "");
            if (CloudSalesForce == "False")
            {
                Remove_CloudSalesForce_UI();
            }

            string CloudOffice365 = configParser.GetSetting("Itsystems/CloudOffice365", "");
            if (CloudOffice365 == "False")
            {
                Remove_CloudOffice365_UI();
            }

            string OnPremisesCustomScript = configParser.GetSetting("Itsystems/OnPremisesCustomScript", "");
            if (OnPremisesCustomScript == "False")
            {
                Remove_OnPremisesFileOperations_UI();
            }

            string OnPremisesLync2010 = configParser.GetSetting("Itsystems/OnPremisesLync2010", "");
            if (OnPremisesLync2010 == "False")
            {
                Remove_OnPremisesLync2010_UI();
            }

            string OnPremisesExchange = configParser.GetSetting("Itsystems/OnPremisesExchange", "");
            if (OnPremisesExchange == "False")
            {
                Remove_OnPremisesExchange_UI();
            }

            string OnPremisesAD = configParser.GetSetting("Itsystems/OnPremisesAD", "");
            if (OnPremisesAD == "False")
            {
                Remove_OnPremisesAD_UI();
            }

            // Called last, after any tabs and check boxes have been removed.
            showOrHideItSystem();
        }


        /// <summary>
        /// Removes the tab at position 5 from both the environment and task tab controls, plus the
        /// matching check box from the panel. The indexer throws if fewer than six tabs remain, and
        /// the cast throws if the item is not a TabItem. So this must run before any lower-position
        /// helper.
        /// </summary>
        public void Remove_CloudSalesForce_UI()
        {
            
             System.Windows.Controls.TabItem To_Be_Removed = (System.Windows.Controls.TabItem) tabControlEnvironmentConfig.Items[5];
             System.Windows.Controls.TabItem To_be_Removed1 = (System.Windows.Controls.TabItem)tabControlTasks.Items[5];

             tabControlEnvironmentConfig.Items.Remove(To_Be_Removed);
             tabControlTasks.Items.Remove(To_be_Removed1);

             wrapPanel1.Children.Remove( (System.Windows.UIElement) checkBoxSalesForce);
        }

        /// <summary>
        /// Same pattern at position 4. It is only correct while the tabs at positions 0 to 4 are
        /// all still present, which the descending order in Window_Loaded keeps true.
        /// </summary>
        public void Remove_CloudOffice365_UI()
        {
            
             System.Windows.Controls.TabItem To_Be_Removed = ( System.Windows.Controls.TabItem)tabControlEnvironmentConfig.Items[4];
             System.Windows.Controls.TabItem To_be_Removed1 = ( System.Windows.Controls.TabItem)tabControlTasks.Items[4];

             tabControlEnvironmentConfig.Items.Remove(To_Be_Removed);
             tabControlTasks.Items.Remove(To_be_Removed1);

             wrapPanel1.Children.Remove((System.Windows.UIElement)checkBoxOffice365);
        }

        /// <summary>
        /// Same pattern at position 3, which relies on the tabs at 0 to 2 still being present.
        /// </summary>
        public void Remove_OnPremisesFileOperations_UI()
        {
            
             System.Windows.Controls.TabItem To_Be_Removed = (System.Windows.Controls.TabItem) tabControlEnvironmentConfig.Items[3];
             System.Windows.Controls.TabItem To_be_Removed1 = (System.Windows.Controls.TabItem)tabControlTasks.Items[3];

             tabControlEnvironmentConfig.Items.Remove(To_Be_Removed);
             tabControlTasks.Items.Remove(To_be_Removed1);

             wrapPanel1.Children.Remove( (System.Windows.UIElement) checkBoxFileOperations);
        }

        /// <summary>
        /// Same pattern at position 2, which relies on the tabs at 0 and 1 still being present.
        /// </summary>
        public void Remove_OnPremisesLync2010_UI()
        {
           
             System.Windows.Controls.TabItem To_Be_Removed = (System.Windows.Controls.TabItem)tabControlEnvironmentConfig.Items[2];
             System.Windows.Controls.TabItem To_be_Removed1 = (System.Windows.Controls.TabItem)tabControlTasks.Items[2];

             tabControlEnvironmentConfig.Items.Remove(To_Be_Removed);
             tabControlTasks.Items.Remove(To_be_Removed1);

             wrapPanel1.Children.Remove((System.Windows.UIElement)checkBoxLyncAccount);
        }

        /// <summary>
        /// Same pattern at position 1, which relies on the tab at 0 still being present.
        /// </summary>
        public void Remove_OnPremisesExchange_UI()
        {
           
             System.Windows.Controls.TabItem To_Be_Removed = ( System.Windows.Controls.TabItem)tabControlEnvironmentConfig.Items[1];
             System.Windows.Controls.TabItem To_be_Removed1 = ( System.Windows.Controls.TabItem)tabControlTasks.Items[1];

             tabControlEnvironmentConfig.Items.Remove(To_Be_Removed);
             tabControlTasks.Items.Remove(To_be_Removed1);

             wrapPanel1.Children.Remove((System.Windows.UIElement)checkBoxExchangeMailbox);
        }

        /// <summary>
        /// Position 0 is removed last in the load sequence. Removing it earlier would shift every
        /// other tab down by one and break the fixed indexes above.
        /// </summary>
        public void Remove_OnPremisesAD_UI()
        {
             
             System.Windows.Controls.TabItem To_Be_Removed = ( System.Windows.Controls.TabItem)tabControlEnvironmentConfig.Items[0];
             System.Windows.Controls.TabItem To_be_Removed1 = ( System.Windows.Controls.TabItem)tabControlTasks.Items[0];

             tabControlEnvironmentConfig.Items.Remove(To_Be_Removed);
             tabControlTasks.Items.Remove(To_be_Removed1);

             wrapPanel1.Children.Remove((System.Windows.UIElement)checkBoxADAccount);
        }
        private void checkBoxFileMoveHomeFolder_Checked(object sender, RoutedEventArgs e)
        {
            // Any non-empty path passes. Setting IsChecked back to false raises the Unchecked
            // event, whose handler does nothing.
            if (textBoxMoveHomeFolderTo.Text.Length < 1)
            {
                System.Windows.MessageBox.Show("Please configure homefolder destination path under Tasks Config > File Operations", "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                checkBoxFileMoveHomeFolder.IsChecked = false;
            }
        }

        private void checkBoxFileMoveHomeFolder_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void checkBoxFileMoveHomeFolder_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxResetActiveDirectoryPassword_Checked(object sender, RoutedEventArgs e)
        {
            // Only the length of the stored password is tested, not its content.
            if (textBoxEnvironmentConfigADPassword.Password.Length < 1)
            {
                System.Windows.MessageBox.Show("Please configure Active Directory Password under Environment Config > Active Directory", "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                checkBoxResetActiveDirectoryPassword.IsChecked = false;
            }

        }

        private void checkBoxMoveUserstoTermedUsersOU_Checked(object sender, RoutedEventArgs e)
        {
            // When the OU field is empty, this box and the password-reset box are both unchecked.
            if (textBoxEnvironmentConfigADOU.Text.Length < 1)
            {
                System.Windows.MessageBox.Show("Please configure Termed User OU path under Environment Config > Active Directory", "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                checkBoxResetActiveDirectoryPassword.IsChecked = false;
                checkBoxMoveUserstoTermedUsersOU.IsChecked = false;
            }

            if (textBoxEnvironmentConfigADOU.Text.Length > 1)
            {
                string OU = textBoxEnvironmentConfigADOU.Text;
                // Upper-casing makes the test case-insensitive: "ou=x,dc=corp" passes, while
                // "DisabledUsers" fails. Only the presence of "DC=" is checked, not the rest of
                // the distinguished-name syntax.
                OU = OU.ToUpper();

                if (!OU.Contains("DC="))
                {
                    System.Windows.MessageBox.Show("OU must be in DN format. Example: OU=DisabledUsers,DC=mydomain,DC=net", "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    checkBoxResetActiveDirectoryPassword.IsChecked = false;
                    checkBoxMoveUserstoTermedUsersOU.IsChecked = false;
                }
            }

 
        }


        // Remove Exchange 2010 Resource mailbox UI elements if exchange 2007 is selected
        private void comboBoxEnvironmentConfigExchangeVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null while nothing is selected; no control changes then.
            if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem != null)
            {
                // For the 2007 entry, the server field and the resource-mailbox, lookup and
                // mobile-device controls are hidden, and the out-of-office, calendar, export and
                // meeting-cancel options are disabled. Hidden keeps their layout space, so the
                // surrounding panel does not reflow.
                if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2007")
                {
                    textBlockEnvironmentconfigExchange2007.Visibility = System.Windows.Visibility.Visible;
                    textBlockEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Hidden;
                    textBoxEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Hidden;                    
                    groupBoxResourceMailboxes.Visibility = System.Windows.Visibility.Hidden;
                    buttonEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Hidden;
                    comboBoxEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Hidden;
                    buttonEnvironmentConfigExchangeResourceMailboxesRemove.Visibility = System.Windows.Visibility.Hidden;
                    textBoxEnvironmentConfigResourceMailboxesAdd.Visibility = System.Windows.Visibility.Hidden;
                    buttonResourceMailboxLookup.Visibility = System.Windows.Visibility.Hidden;
                    button4.Visibility = System.Windows.Visibility.Hidden;
                    textBoxExchangeSetOutofOfficeTo.IsEnabled = false;
                    checkBoxExchangeClearOutofOfficeMessage.IsEnabled = false;
                    checkBoxRemoveCalendarItems.IsEnabled = false;
                    checkBoxExchangeExportMailboxToPST.IsEnabled = false;
                    buttonExchange2010ListOwnershipLookup.Visibility = System.Windows.Visibility.Hidden;
                    buttonExchange2010ForwardEmailToLookup.Visibility = System.Windows.Visibility.Hidden;
                    buttonExchange2010GrantFullAccessPermissionToLookup.Visibility = System.Windows.Visibility.Hidden;
                    checkBoxExchangeRemoveMobiblePhonePartership.Visibility = System.Windows.Visibility.Hidden;
                    checkBoxExchangePerformaRemoteWipe.Visibility = System.Windows.Visibility.Hidden;
                    checkBoxCancelMeetings.IsEnabled = false;
                    textBoxMeetingCancelationMessage.IsEnabled = false;
                }
                // The 2010 and 2013 entries undo exactly the 21 changes made by the branch above.
                // Any other text matches neither branch and leaves the current state unchanged.
                if (comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2010" || comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2013")
                {
                    textBlockEnvironmentconfigExchange2007.Visibility = System.Windows.Visibility.Hidden;
                    textBlockEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Visible;
                    textBoxEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Visible;
                    groupBoxResourceMailboxes.Visibility = System.Windows.Visibility.Visible;
                    buttonEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Visible;
                    comboBoxEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Visible;
                    buttonEnvironmentConfigExchangeResourceMailboxesRemove.Visibility = System.Windows.Visibility.Visible;
                    textBoxEnvironmentConfigResourceMailboxesAdd.Visibility = System.Windows.Visibility.Visible;
                    buttonResourceMailboxLookup.Visibility = System.Windows.Visibility.Visible;
                    button4.Visibility = System.Windows.Visibility.Visible;
                    textBoxExchangeSetOutofOfficeTo.IsEnabled = true;
                    checkBoxExchangeClearOutofOfficeMessage.IsEnabled = true;
                    checkBoxRemoveCalendarItems.IsEnabled = true;
                    checkBoxExchangeExportMailboxToPST.IsEnabled = true;
                    buttonExchange2010ListOwnershipLookup.Visibility = System.Windows.Visibility.Visible;
                    buttonExchange2010ForwardEmailToLookup.Visibility = System.Windows.Visibility.Visible;
                    buttonExchange2010GrantFullAccessPermissionToLookup.Visibility = System.Windows.Visibility.Visible;
                    checkBoxExchangeRemoveMobiblePhonePartership.Visibility = System.Windows.Visibility.Visible;
                    checkBoxExchangePerformaRemoteWipe.Visibility = System.Windows.Visibility.Visible;
                    checkBoxCancelMeetings.IsEnabled = true;
                    textBoxMeetingCancelationMessage.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Disables the manual target field and its lookup button while this box is checked; the
        /// Unchecked handler below re-enables both.
        /// </summary>
        private void checkBoxUserconfigGrantFullaccesspermissiontomanager_Checked(object sender, RoutedEventArgs e)
        {
            textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = false;
            buttonExchange2010GrantFullAccessPermissionToLookup.IsEnabled = false;
        }

        private void checkBoxUserconfigGrantFullaccesspermissiontomanager_Unchecked(object sender, RoutedEventArgs e)
        {
            textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = true;
            buttonExchange2010GrantFullAccessPermissionToLookup.IsEnabled = true;
        }

        /// <summary>
        /// Disables the notes label, the description and notes fields and the other account
        /// options. Their IsChecked values are not changed, so an option that was already checked
        /// stays checked while disabled.
        /// </summary>
        private void checkBoxUserConfigRemoveActiveDirectoryAccount_Checked(object sender, RoutedEventArgs e)
        {
            textBlockNotes.IsEnabled = false;
            checkBoxDisableADaccount.IsEnabled = false;
            checkBoxResetActiveDirectoryPassword.IsEnabled = false;
            checkBoxMoveUserstoTermedUsersOU.IsEnabled = false;
            checkBoxRemoveADGroupMembership.IsEnabled = false;
            checkBoxClearADManagerField.IsEnabled = false;
            textBoxDescription.IsEnabled = false;
            textBoxNotes.IsEnabled = false;

        }


    }
}
