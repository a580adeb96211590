using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// The term window's view. The control fields and their handlers come from MainWindow.Controls.cs;
    /// this puts them in the window, in the layout the code-built window of the other version has,
    /// with the Google tabs last so the index-based Remove_* methods keep their tabs.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds the custom AD attributes of the selected template, keyed by attribute name.
        /// </summary>
        public System.Collections.Generic.IDictionary<string, string> CustomAttributeMap { get; } = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Called once, at the end of InitializeComponent, after the handlers are attached.
        /// </summary>
        private void LayoutComponent()
        {
            // The constructor looks the worker up among the window's resources.
            backgroundWorker.WorkerReportsProgress = true;
            // ResourceDictionary.Add throws on a key that is already present, so this method must
            // run only once per window.
            Resources.Add("backgroundWorker", backgroundWorker);

            Fill(menu1, menuItemSaveConfiguration, menuItemExit, menuItemAutoDeprovisioning, menuItemShowHideSystems, MenuItemUICustomizations,
                menuItemRunAs, menuItemSmtpSetting, menuItemLogSetting, menuItemSupport, menuItemAbout, menuitemLicense, menuItemUpdate);
            statusBar1.Items.Add(textBlockStatus);
            StackPanel templatePanel = Horizontal(buttonTemplateAdd, buttonTemplateRemove, buttonTemplateRename, buttonTemplateDuplicate,
                comboBoxTemplateSelection, buttonTemplateSearch, templateToolButton);

            // Environment configuration
            Fill(stackPaneladDomainName, textBoxEnvironmentConfigADDomain, buttonActiveDirectoryDomainLookup);
            Fill(stackPaneladTermedUserOu, textBoxEnvironmentConfigADOU, buttonActiveDirectoryOULookup);
            AddGridRow(grid1, textBlockEnvironmentConfigADDomain, stackPaneladDomainName);
            AddGridRow(grid1, textBlockEnvironmentConfigADOU, stackPaneladTermedUserOu);
            AddGridRow(grid1, textBlockEnvironmentConfigADPassword, textBoxEnvironmentConfigADPassword);
            Fill(stackPanelExchangeServer, textBoxEnvironmentConfigExchangeServer, button4);
            groupBoxResourceMailboxes.Content = Horizontal(buttonResourceMailboxLookup, textBoxEnvironmentConfigResourceMailboxesAdd,
                buttonEnvironmentConfigExchangeResourceMailboxes, comboBoxEnvironmentConfigExchangeResourceMailboxes, buttonEnvironmentConfigExchangeResourceMailboxesRemove);
            AddGridRow(grid2, textBlockEnvironmentConfigExchangeVersion, comboBoxEnvironmentConfigExchangeVersion);
            AddGridRow(grid2, textBlockEnvironmentConfigExchangeServer, stackPanelExchangeServer);
            AddGridRow(grid2, null, textBlockEnvironmentconfigExchange2007);
            AddGridRow(grid2, null, groupBoxResourceMailboxes);
            Fill(stackPanelLynserver, textBlockEnvironmentConfigLyncServer, textBoxEnvironmentConfigLyncServer, buttonLync2010ServerLookup);
            AddGridRow(grid4, null, checkBoxFileExportUserSettingsToXML);
            Fill(panelOffice365TestRemoteServer, buttonTemplate1Office365HybridLookup, buttonTemplate1Office365HybridTest);
            Fill(stackPanelAzure, textBlockOffice365AzureEnvironment, comboBoxTemplate1Office365AzureEnvironment);
            // A label with no value spans both columns on a row of its own.
            AddGridRow(grid9, textBlockOffice365Admin, null);
            AddGridRow(grid9, textBlockEnvConfigOffice365UPNsuffix, Horizontal(textBoxEnvConfigOffice365UPNsuffix, buttonTemplate1Office365UPNSuffixLookup));
            AddGridRow(grid9, null, Horizontal(buttonTemplate1Office365OAuth, textBlockAdminConsent));
            AddGridRow(grid9, null, checkBoxCloudOnly);
            AddGridRow(grid9, textBlockOffice365Mode, comboBoxTemplate1Office365Mode);
            AddGridRow(grid9, textBlockOffice365HybridServer, textBoxTemplate1Office365HybridExchangeServer);
            AddGridRow(grid9, null, panelOffice365TestRemoteServer);
            AddGridRow(grid9, null, stackPanelAzure);
            AddTab(tabControlOffice365, tabItemEnvOffice365Account, grid9);
            AddTab(tabControlOffice365, tabItemEnvOffice365Macro,
                Horizontal(textBlockTemplate1Office365UserAccountFormat, textBoxEnvConfigOffice365UPNMacro, buttonOffice365FormatHelp, buttonTemplate1Office365UpnLookup));
            Grid salesForceGrid = new Grid();
            AddGridRow(salesForceGrid, t1extBlock2, null);
            AddGridRow(salesForceGrid, textBlockSalesForce_AdminUserName, textBoxSalesForce_AdminUserName);
            AddGridRow(salesForceGrid, text1BlockSalesForce_AdminPassword, PasswordBoxSalesForce_AdminPassword);
            AddGridRow(salesForceGrid, textBlockSalesForce_AdminSecurityToken, textBoxSalesForce_AdminSecurityToken);
            Grid googleAccountGrid = new Grid();
            AddGridRow(googleAccountGrid, textBlockEnvConfigGoogleDomain, textBoxEnvConfigGoogleDomain);
            AddGridRow(googleAccountGrid, textBlockEnvConfigGoogleKeyFile, Horizontal(textBoxEnvConfigGoogleServiceAccountKeyFilePath, buttonEnvConfigGoogleBrowseKeyFile));
            AddGridRow(googleAccountGrid, textBlockEnvConfigGoogleDelegatedAdminEmail, textBoxEnvConfigGoogleDelegatedAdminEmail);
            AddGridRow(googleAccountGrid, null, Horizontal(buttonEnvConfigGoogleTestConnection, buttonEnvConfigGoogleSetupWizard, textBlockEnvConfigGoogleTestResult));
            AddGridRow(googleAccountGrid, null, textBlockEnvConfigGoogleDwdNote);
            AddTab(tabControlGoogleEnvConfig, tabItemEnvGoogleAccount, googleAccountGrid);
            AddTab(tabControlGoogleEnvConfig, tabItemEnvGooglePrimaryEmailFormat,
                Horizontal(textBlockEnvConfigGooglePrimaryEmailFormat, textBoxTemplate1GooglePrimaryEmailFormat, buttonTemplate1GooglePrimaryEmailFormatLookup));
            AddTab(tabControlEnvironmentConfig, tabItemEnvActiveDirectory, grid1);
            AddTab(tabControlEnvironmentConfig, tabItemEnvExchange, grid2);
            AddTab(tabControlEnvironmentConfig, tabItemEnvLync, stackPanelLynserver);
            AddTab(tabControlEnvironmentConfig, tabItemEnvFileOperation, grid4);
            AddTab(tabControlEnvironmentConfig, tabItemEnvOffice365, tabControlOffice365);
            AddTab(tabControlEnvironmentConfig, tabItemEnvSalesForce, salesForceGrid);
            // Keep this the last tab added to tabControlEnvironmentConfig, for the same
            // index-based removal.
            AddTab(tabControlEnvironmentConfig, tabItemEnvGoogle, tabControlGoogleEnvConfig);
            expanderEnvironmentConfig.Content = tabControlEnvironmentConfig;

            // Tasks: Active Directory
            Fill(stackPanelDescription, textBlockDescription, comboBoxTemplate1DescriptionOperation, textBoxDescription);
            Fill(stackPanelNotes, textBlockNotes, comboBoxTemplate1NotesOperation, textBoxNotes);
            // Each element becomes a full-width row of grid5, top to bottom in array order.
            foreach (UIElement element in new UIElement[] { checkBoxDisableADaccount, checkBoxResetActiveDirectoryPassword, checkBoxMoveUserstoTermedUsersOU,
                checkBoxRemoveADGroupMembership, checkBoxClearADManagerField, checkBoxUserConfigRemoveActiveDirectoryAccount, stackPanelDescription, stackPanelNotes })
            {
                AddGridRow(grid5, null, element);
            }
            Fill(dockPanel1, listBoxADgroups, buttonSelectADGroups);
            groupBox1.Content = dockPanel1;
            AddGridRow(grid13, null, groupBox1);
            AddTab(tabControl3, tabItem1, grid5);
            AddTab(tabControl3, tabItemGroups, grid13);
            // The name pass captions this tab "Ad Attrib".
            AddTab(tabControl3, tabItemAdAttrib, Vertical(
                Horizontal(comboBoxAdAttributeName, textBoxAdAttributeValue, comboBoxAdAttributeAction, buttonAddItem, buttonDeleteItem), listboxAttrItems));

            // Tasks: Exchange
            Fill(stackPanelChangeDistributionOwner, textBoxDistributionListOwnership, buttonExchange2010ListOwnershipLookup);
            groupBoxCancelMeetings.Content = Vertical(checkBoxCancelMeetings, textBlockMeetingCancellationMessage, textBoxMeetingCancelationMessage, buttonExchangeCencelMeetingDryRun);
            AddGridRow(grid6, textBlockExchangeChangeDistributionListOwnershipTo, stackPanelChangeDistributionOwner);
            AddGridRow(grid6, null, checkBoxExchangeHideFromGlobalAddressList);
            AddGridRow(grid6, null, checkBoxExchangeUnHideFromGlobalAddressList);
            AddGridRow(grid6, textBlockExchangeSetOutOfOfficeTo, textBoxExchangeSetOutofOfficeTo);
            AddGridRow(grid6, null, checkBoxRemoveCalendarItems);
            AddGridRow(grid6, null, checkBoxExchangeClearOutofOfficeMessage);
            AddGridRow(grid6, null, groupBoxCancelMeetings);
            AddGridRow(grid6, null, textBlock9);
            groupBoxMoveMailboxTo.Content = Horizontal(textBoxMoveMailboxTo, buttontextBoxMoveMailboxToLookup);
            groupBoxUserconfigFullaccesspermission.Content = Vertical(checkBoxUserconfigGrantFullaccesspermissiontomanager,
                Horizontal(textBoxuserconfiggrantfullaccesspermissionto, buttonExchange2010GrantFullAccessPermissionToLookup), checkBoxTemplate1ExchangeAutoMapping);
            groupBoxEmailForwarding.Content = Vertical(radioForwardEmailToManager, separator1, radioExchangeForwardEmailTo,
                Horizontal(textBoxExchangeForwardEmailto, buttonExchange2010ForwardEmailToLookup));
            Fill(stackPanelacceptMessageOnlyFrom, textBoxExchangeAcceptMessageOnlyFrom, buttonExchange2010AcceptMessageOnlyFrom);
            Fill(stackPanelPstExportPath, textBoxEnvironmentConfigExchangePSTExportPath, buttonFormatHelp2);
            // Each element becomes a full-width row of grid14, in array order, ahead of the PST
            // path row added below.
            foreach (UIElement element in new UIElement[] { groupBoxMoveMailboxTo, groupBoxUserconfigFullaccesspermission, groupBoxEmailForwarding,
                checkBoxExchangeDisableMailbox, checkBoxExchangeExportMailboxToPST, checkBoxExchangeExportArchiveMailboxToPST,
                checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions, checkBoxExchangeAcceptMessageOnlyFrom, stackPanelacceptMessageOnlyFrom })
            {
                AddGridRow(grid14, null, element);
            }
            AddGridRow(grid14, textBlockEnvironmentConfigExchangePSTExportPath, stackPanelPstExportPath);
            AddGridRow(grid14, null, textBlockExportExchange2010);
            groupBoxActiveSyncDevices.Content = Vertical(checkBoxExchangeRemoveMobiblePhonePartership, checkBoxExchangePerformaRemoteWipe);
            groupBoxMailboxFeatures.Content = Vertical(checkBoxDisableOutlookWebApp, checkBoxDisableExchangeActiveSync, checkBoxDisableMAPI, checkBoxDisablePOP3, checkBoxDisableIMAP4);
            AddGridRow(grid12, null, groupBoxActiveSyncDevices);
            AddGridRow(grid12, null, groupBoxMailboxFeatures);
            Grid exchangeCustomAttributes = new Grid();
            // Gives the new Exchange grid rows 0 to 14, one per attribute number. The Office 365
            // rows are appended after any rows the container already holds, using the same numbers
            // 1 to 15.
            for (int n = 1; n <= 15; n++)
            {
                // The cast throws if a looked-up field holds something that is not a UIElement.
                AddGridRow(exchangeCustomAttributes, (UIElement)Field("lebalCustomAttribute" + n), (UIElement)Field("textBoxTemplate1ExchangeCustomAttribute" + n));
                AddGridRow(office365CustomAttributesContainer, (UIElement)Field("Office365CustomAttribute" + n), (UIElement)Field("textBoxTemplate1Office365CustomAttribute" + n));
            }
            Grid exchangeUmGrid = new Grid();
            AddGridRow(exchangeUmGrid, LabelExchangeUMPIN, TextBoxExchangeUMPIN);
            AddGridRow(exchangeUmGrid, null, CheckBoxExchangeUMPINExpired);
            AddTab(tabControlExchange, tabItemTask2, grid6);
            // Tabs made here are not fields, so the name-and-caption pass skips them: they get no
            // Name and show only the Header set here.
            AddTab(tabControlExchange, new TabItem { Header = "Mailbox" }, grid14);
            AddTab(tabControlExchange, new TabItem { Header = "Devices and Features" }, grid12);
            AddTab(tabControlExchange, new TabItem { Header = "Custom Attributes" }, exchangeCustomAttributes);
            AddTab(tabControlExchange, tabItemExchangeUm, exchangeUmGrid);

            // Tasks: Lync and file operations
            Fill(stackPanelLync, checkBoxLyncDisableLyncAccount);
            Fill(stackPanelCopyHomeFolderTo, textBoxMoveHomeFolderTo, buttonFormatHelp);
            Fill(stackPanelCopyProfileTo, textBoxCopyProfilePathto, buttonFormatHelp1);
            groupBoxCustomScriptPath.Content = Horizontal(textBoxTasksFileScriptPath, buttonFileBrowse);
            groupBoxFileScriptArgument.Content = Horizontal(radioButtonFileSamAccountName, textBlockCustom, textBoxFileScriptArgument);
            groupBoxScriptSequence.Content = Horizontal(textBlock8, comboBoxTemplate1CustomScriptRunAt);
            groupboxRunCustomScript.Content = Vertical(checkBoxFileRunCustomScripts, groupBoxCustomScriptPath, groupBoxFileScriptArgument, groupBoxScriptSequence);
            Fill(stackPanelCustomScript, groupboxRunCustomScript);
            Fill(stackPanelCustomFolder, checkBoxCopyCustomFolderPathto, Horizontal(textBoxCopyCustomFolderFrom, buttonFormatHelp3),
                Horizontal(textBoxCopyCustomFolderTo, buttonFormatHelp4), checkBoxFileRemoveCustomerFolderSource, checkBoxFileTakeOwnershipCustomFolder);

            // Tasks: Office 365
            Grid office365AccountGrid = new Grid();
            AddGridRow(office365AccountGrid, textBlockTaskConfigOffice365ResetPassword, textBoxTaskConfigOffice365ResetPassword);
            AddGridRow(office365AccountGrid, null, checkBoxTaskConfigOffice365RemoveUser);
            AddGridRow(office365AccountGrid, null, checkBoxTaskConfigOffice365RemoveLicense);
            Fill(stackPanelChangeOwnerShip, textBoxTaskConfigOffice365ChangeDLOwnerto, buttonOffice365ChangeOwnerToLookup);
            Fill(stackPanelForwardEmailTo, textBoxTaskConfigOffice365ForwardEmailTo, buttonTaskConfigOffice365ForwardEmailToLookup);
            Fill(stackPanelSetOO, textBoxTaskConfigOffice365SetOOOto);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365ClearOOO);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365HideUserFromGAL);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365CovertToSharedMailbox);
            AddGridRow(grid11, textBlockTaskConfigOffice365ChangeDLOwner, stackPanelChangeOwnerShip);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365RemoveFromAllDLs);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365RemoveCalendarItems);
            AddGridRow(grid11, null, textBlockExchangeOnlinePowerShell);
            AddGridRow(grid11, null, radioOfficeForwardEmailToManager);
            // A radio button takes the label column, and its target panel sits beside it in column
            // 1.
            AddGridRow(grid11, radioOfficeForwardEmailTo, stackPanelForwardEmailTo);
            AddGridRow(grid11, textBlockTaskConfigOffice365SetOOOto, stackPanelSetOO);
            AddTab(tabControl1, tabItemTask1, office365AccountGrid);
            AddTab(tabControl1, new TabItem { Header = "Mailbox" }, grid11);
            AddTab(tabControl1, new TabItem { Header = "Custom Attributes" }, office365CustomAttributesContainer);
            AddGridRow(grid10, null, tabControl1);

            // Tasks: Google
            AddGridRow(gridGoogleTasks, null, checkBoxTaskConfigGoogleSuspendUser);
            AddGridRow(gridGoogleTasks, null, checkBoxTaskConfigGoogleDisableContactSharing);
            // The check box takes the label column, so the OU box and its lookup button sit beside
            // it in column 1.
            AddGridRow(gridGoogleTasks, checkBoxTaskConfigGoogleIsMoveUserToOU, Horizontal(textBoxTaskConfigGoogleMoveUserToOU, buttonTaskConfigGoogleMoveUserToOU));
            AddGridRow(gridGoogleTasks, null, checkBoxTaskConfigGoogleRemoveFromAllGroups);
            AddGridRow(gridGoogleTasks, null, checkBoxTaskConfigGoogleMdmRemoteWipe);
            AddGridRow(gridGoogleTasks, null, checkBoxTaskConfigGoogleMdmWipeAccount);
            AddGridRow(gridGoogleTasks, null, checkBoxTaskConfigGoogleCancelFutureMeetings);
            AddGridRow(gridGoogleTasks, textBlockTaskConfigGoogleForwardEmailTo, Horizontal(textBoxTaskConfigGoogleForwardEmailTo, buttonTaskConfigGoogleForwardEmailTo));
            AddGridRow(gridGoogleTasks, textBlockTaskConfigGoogleOutOfOfficeReply, textBoxTaskConfigGoogleOutOfOfficeReply);
            AddGridRow(gridGoogleTasks, textBlockTaskConfigGoogleDelegateEmail, Horizontal(textBoxTaskConfigGoogleDelegateEmail, buttonTaskConfigGoogleDelegateEmail));
            AddGridRow(gridGoogleTasks, textBlockTaskConfigGoogleTransferDriveDocsTo, Horizontal(textBoxTaskConfigGoogleTransferDriveDocsTo, buttonTaskConfigGoogleTransferDriveDocsTo));
            AddGridRow(gridGoogleTasks, textBlockTaskConfigGoogleGroupOwnershipTo, Horizontal(textBoxTaskConfigGoogleGroupOwnershipTo, buttonTaskConfigGoogleGroupOwnershipTo));
            AddGridRow(gridGoogleTasks, textBlockTaskConfigGoogleDelegateCalendarTo, Horizontal(textBoxTaskConfigGoogleDelegateCalendarTo, buttonTaskConfigGoogleDelegateCalendarTo));
            AddGridRow(gridGoogleTasks, textBlockTaskConfigGoogleMoveAliasTo, Horizontal(textBoxTaskConfigGoogleMoveAliasTo, buttonTaskConfigGoogleMoveAliasTo));
            AddGridRow(gridGoogleTasks, null, checkBoxTaskConfigGoogleDeleteUser);

            // Tabs get their indexes in the order they are added here, and the index-based
            // Remove_* methods rely on that order; tabItemTaskGoogle stays last.
            AddTab(tabControlTasks, tabItemTaskActiveDirectory, tabControl3);
            AddTab(tabControlTasks, tabItemTaskExchange, tabControlExchange);
            AddTab(tabControlTasks, tabItemTaskLync, stackPanelLync);
            AddTab(tabControlTasks, tabItemTaskFileOPeration, Vertical(checkBoxFileMoveHomeFolder, stackPanelCopyHomeFolderTo,
                checkBoxFileRemoveHomeFolder, checkBoxFileTakeOwnershipHomeFolder, textBlockTakeOwnerShip,
                checkBoxCopyProfilePathto, stackPanelCopyProfileTo, checkBoxFileRemoveProfilePath, checkBoxFileTakeOwnershipProfileFolder,
                stackPanelCustomScript, stackPanelCustomFolder));
            AddTab(tabControlTasks, tabItemTaskOffice365, grid10);
            AddTab(tabControlTasks, tabItemTaskSalesForce, Vertical(checkBoxSalesForceDisableUser, Horizontal(textBlocksalesforceusername, textBoxSalesForce_Username)));
            AddTab(tabControlTasks, tabItemTaskGoogle, gridGoogleTasks);
            expanderUserConfig.Content = tabControlTasks;

            // Users, systems and the term buttons
            groupBoxuserconfig.Content = Vertical(textBlockSamAccountName, Horizontal(buttonAddUserItem, buttonDeleteUserItem), listboxUsers);
            Fill(wrapPanel1, checkBoxADAccount, checkBoxExchangeMailbox, checkBoxLyncAccount, checkBoxFileOperations, checkBoxOffice365, checkBoxGoogle, checkBoxSalesForce);
            wrapPanel1.Orientation = Orientation.Horizontal;
            Fill(topParentPanel, templatePanel, expanderEnvironmentConfig, expanderUserConfig, groupBoxuserconfig, wrapPanel1,
                Horizontal(buttonTermUser, buttonScheduleTermUser, buttonScheduledZTermTasks));

            DockPanel root = new DockPanel();
            DockPanel.SetDock(menu1, Dock.Top);
            DockPanel.SetDock(progressBar1, Dock.Bottom);
            DockPanel.SetDock(statusBar1, Dock.Bottom);
            // DockPanel docks children in the order they are added and lets the last one fill what
            // remains, so the ScrollViewer must stay last. statusBar1 is added before
            // progressBar1, so the status bar takes the bottom edge and the progress bar sits just
            // above it.
            Fill(root, menu1, statusBar1, progressBar1, new ScrollViewer { Content = topParentPanel });
            Content = root;

            // Paired environment and task tabs are matched by header, so these two must agree.
            tabItemEnvFileOperation.Header = tabItemTaskFileOPeration.Header = "File Operations";
            tabItem1.Header = tabItemTask1.Header = "Account";
            // Without this, the caption pass would show "2" here. On the line above, "tabItem1"
            // and "tabItemTask1" would both show "1".
            tabItemTask2.Header = "General";
            // Otherwise the caption would be "template Tool Button", since no listed prefix
            // matches this name.
            templateToolButton.Content = "Save";
            // Runs after the headers above are set; because it fills only blanks, "Save",
            // "Account" and "General" are kept.
            NameAndCaptionControls();
        }

        /// <summary>
        /// Gives each control its field name as Name (the code finds controls by name) and, where it
        /// has no text yet, a caption made from that name: "checkBoxDisableADaccount" -> "Disable ADaccount".
        /// </summary>
        private void NameAndCaptionControls()
        {
            foreach (FieldInfo field in typeof(MainWindow).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                // Fields that are still null or hold non-elements, such as backgroundWorker, are
                // skipped.
                FrameworkElement element = field.GetValue(this) as FrameworkElement;
                if (element == null)
                {
                    continue;
                }
                element.Name = field.Name;
                // The alternation is tried left to right, so each longer prefix stands before a
                // shorter one it starts with: "tabItemEnvExchange" loses "tabItemEnv" and becomes
                // "Exchange", not "Env Exchange". The second pass puts a space at each
                // lower-to-upper or lower-to-digit step and at each digit-to-upper step:
                // "buttonTemplate1Office365HybridTest" -> "Template 1 Office 365 Hybrid Test". A
                // name with no listed prefix keeps its first word: "templateToolButton" ->
                // "template Tool Button".
                string caption = Regex.Replace(Regex.Replace(field.Name, "^(menuItem|MenuItem|menuitem|tabItemEnv|tabItemTask|tabItem|text1Block|t1extBlock|textBlock|Label|lebal|label|checkBox|CheckBox|radioButton|radio|groupBox|groupbox|expander|button)", ""),
                    "(?<=[a-z])(?=[A-Z0-9])|(?<=[0-9])(?=[A-Z])", " ");
                // HeaderedContentControl is tested first because group boxes, tab items and
                // expanders are ContentControls too. The third branch excludes them, so a headered
                // control whose Header is already set never gets the caption as its Content.
                // MenuItem is not a ContentControl and needs its own branch.
                if (element is HeaderedContentControl headered && headered.Header == null) { headered.Header = caption; }
                else if (element is MenuItem menuItem && menuItem.Header == null) { menuItem.Header = caption; }
                else if (element is ContentControl control && !(element is HeaderedContentControl) && control.Content == null) { control.Content = caption; }
                else if (element is TextBlock textBlock && textBlock.Text.Length == 0) { textBlock.Text = caption; }
            }
        }

        /// <summary>
        /// The name must match a private instance field exactly, spelling included
        /// ("lebalCustomAttribute1"). GetField returns null for any other name, and the GetValue
        /// call then throws NullReferenceException.
        /// </summary>
        private object Field(string name)
        {
            return typeof(MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
        }

        private static StackPanel Horizontal(params UIElement[] children)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            Fill(panel, children);
            return panel;
        }

        private static StackPanel Vertical(params UIElement[] children)
        {
            StackPanel panel = new StackPanel();
            Fill(panel, children);
            return panel;
        }

        /// <summary>
        /// A UIElement can have only one logical parent, so adding a control that is already placed
        /// throws. Each control must appear exactly once in the whole layout.
        /// </summary>
        private static void Fill(Panel panel, params UIElement[] children)
        {
            foreach (UIElement child in children)
            {
                panel.Children.Add(child);
            }
        }

        /// <summary>
        /// Chosen for menu1 because a Menu is an ItemsControl, not a Panel. Items appear in
        /// argument order.
        /// </summary>
        private static void Fill(ItemsControl menu, params MenuItem[] items)
        {
            foreach (MenuItem item in items)
            {
                menu.Items.Add(item);
            }
        }

        private static void AddTab(TabControl tabControl, TabItem tabItem, UIElement content)
        {
            tabItem.Content = content;
            tabControl.Items.Add(tabItem);
        }

        /// <summary>
        /// Appends an auto-height row to a two-column grid (label, value); a missing label or value
        /// lets the other span both columns.
        /// </summary>
        private static void AddGridRow(Grid grid, UIElement label, UIElement value)
        {
            // Columns are added only with a grid's first row: an Auto column sized to the widest
            // label, and a star column that takes the remaining width. A grid that already has
            // columns is left as it is.
            if (grid.ColumnDefinitions.Count == 0)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // Rows append in call order, so the third call on a fresh grid gets row index 2.
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            foreach (UIElement element in new[] { label, value })
            {
                if (element != null)
                {
                    Grid.SetRow(element, row);
                    // The value sits in column 1 only beside a label; an element on its own takes
                    // column 0 and spans both columns. For example, (textBlock, textBox) puts them
                    // in columns 0 and 1 with span 1 each; (null, checkBox) puts the check box in
                    // column 0 with span 2; (textBlockOffice365Admin, null) puts the text block in
                    // column 0 with span 2.
                    Grid.SetColumn(element, element == value && label != null ? 1 : 0);
                    Grid.SetColumnSpan(element, label == null || value == null ? 2 : 1);
                    grid.Children.Add(element);
                }
            }
        }
    }
}
