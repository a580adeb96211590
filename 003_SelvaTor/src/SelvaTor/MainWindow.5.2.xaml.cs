/*
 * Builds the whole MainWindow control tree in code. Each control is created, stored in one of the
 * internal fields, given its event handlers, and then nested into stack panels, two-column grids,
 * tab controls and expanders under a docked root. InitializeComponent drives the build and also
 * registers Loaded, Closing and a progress-reporting BackgroundWorker kept in the window
 * resources; the handlers it wires live elsewhere in the partial class. The static helpers below
 * only create buttons and menu items with a click handler, fill panels, append tabs and append
 * grid rows. Because every helper adds its arguments to a parent, each control must exist before
 * the panel that holds it, and it can be placed only once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Security.Cryptography;
using ZNCommon;
using System.ComponentModel;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management.Automation.Host;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Docked to the top of the root DockPanel. It holds twelve menu items in the order they
        /// are added; only MenuItemUICustomizations and menuitemLicense are kept in fields.
        /// </summary>
        internal Menu menu1;
        internal MenuItem MenuItemUICustomizations;
        internal MenuItem menuitemLicense;
        /// <summary>
        /// Docked to the bottom above statusBar1, because statusBar1 is added to the root first and
        /// DockPanel stacks bottom-docked children from the edge inward.
        /// </summary>
        internal ProgressBar progressBar1;
        /// <summary>
        /// Contains only textBlockStatus.
        /// </summary>
        internal System.Windows.Controls.Primitives.StatusBar statusBar1;
        internal TextBlock textBlockStatus;
        /// <summary>
        /// The vertical stack of every section below the menu. It is wrapped in a ScrollViewer,
        /// which fills the space the docked bars leave.
        /// </summary>
        internal StackPanel topParentPanel;
        internal Button buttonTemplateAdd;
        internal Button buttonTemplateRemove;
        internal Button buttonTemplateRename;
        internal Button buttonTemplateDuplicate;
        /// <summary>
        /// Changing the selection raises comboBoxTemplateSelection_SelectionChanged.
        /// </summary>
        internal ComboBox comboBoxTemplateSelection;
        internal Button buttonTemplateSearch;
        /// <summary>
        /// Wraps tabControlEnvironmentConfig, whose six tabs are added in this order: Active
        /// Directory, Exchange, Lync, file operations, Office 365 and SalesForce.
        /// </summary>
        internal Expander expanderEnvironmentConfig;
        internal TabControl tabControlEnvironmentConfig;
        internal TabItem tabItemEnvActiveDirectory;
        internal Grid grid1;
        internal Label textBlockEnvironmentConfigADDomain;
        internal StackPanel stackPaneladDomainName;
        internal TextBox textBoxEnvironmentConfigADDomain;
        internal Button buttonActiveDirectoryDomainLookup;
        internal Label textBlockEnvironmentConfigADOU;
        internal StackPanel stackPaneladTermedUserOu;
        internal TextBox textBoxEnvironmentConfigADOU;
        internal Button buttonActiveDirectoryOULookup;
        internal Label textBlockEnvironmentConfigADPassword;
        /// <summary>
        /// Despite the textBox prefix this is a PasswordBox, so its value is read through Password,
        /// not Text.
        /// </summary>
        internal PasswordBox textBoxEnvironmentConfigADPassword;
        internal TabItem tabItemEnvExchange;
        internal Grid grid2;
        internal Label textBlockEnvironmentConfigExchangeVersion;
        internal ComboBox comboBoxEnvironmentConfigExchangeVersion;
        internal Label textBlockEnvironmentConfigExchangeServer;
        internal Label textBlockEnvironmentconfigExchange2007;
        internal StackPanel stackPanelExchangeServer;
        internal TextBox textBoxEnvironmentConfigExchangeServer;
        internal Button button4;
        internal GroupBox groupBoxResourceMailboxes;
        internal Button buttonResourceMailboxLookup;
        internal TextBox textBoxEnvironmentConfigResourceMailboxesAdd;
        internal Button buttonEnvironmentConfigExchangeResourceMailboxes;
        /// <summary>
        /// Sits in groupBoxResourceMailboxes between the add button and the remove button.
        /// </summary>
        internal ComboBox comboBoxEnvironmentConfigExchangeResourceMailboxes;
        internal Button buttonEnvironmentConfigExchangeResourceMailboxesRemove;
        internal TabItem tabItemEnvLync;
        internal StackPanel stackPanelLynserver;
        internal TextBlock textBlockEnvironmentConfigLyncServer;
        internal TextBox textBoxEnvironmentConfigLyncServer;
        internal Button buttonLync2010ServerLookup;
        internal TabItem tabItemEnvFileOperation;
        internal Grid grid4;
        internal CheckBox checkBoxFileExportUserSettingsToXML;
        internal TabItem tabItemEnvOffice365;
        /// <summary>
        /// Nested inside tabItemEnvOffice365 and holds two tabs: the account grid (grid9) and the
        /// account-format row.
        /// </summary>
        internal TabControl tabControlOffice365;
        internal TabItem tabItemEnvOffice365Account;
        internal Grid grid9;
        internal Label textBlockOffice365Admin;
        internal Label textBlockEnvConfigOffice365UPNsuffix;
        internal TextBox textBoxEnvConfigOffice365UPNsuffix;
        internal Button buttonTemplate1Office365UPNSuffixLookup;
        internal Button buttonTemplate1Office365OAuth;
        internal TextBlock textBlockAdminConsent;
        /// <summary>
        /// Checked and Unchecked both go to checkBoxCloudOnly_Checked, so that handler runs on
        /// every toggle and must read IsChecked itself.
        /// </summary>
        internal CheckBox checkBoxCloudOnly;
        internal Label textBlockOffice365Mode;
        internal ComboBox comboBoxTemplate1Office365Mode;
        internal Label textBlockOffice365HybridServer;
        internal TextBox textBoxTemplate1Office365HybridExchangeServer;
        internal StackPanel panelOffice365TestRemoteServer;
        internal Button buttonTemplate1Office365HybridLookup;
        internal Button buttonTemplate1Office365HybridTest;
        internal StackPanel stackPanelAzure;
        internal TextBlock textBlockOffice365AzureEnvironment;
        internal ComboBox comboBoxTemplate1Office365AzureEnvironment;
        internal TabItem tabItemEnvOffice365Macro;
        internal TextBlock textBlockTemplate1Office365UserAccountFormat;
        internal TextBox textBoxEnvConfigOffice365UPNMacro;
        internal Button buttonOffice365FormatHelp;
        internal Button buttonTemplate1Office365UpnLookup;
        internal TabItem tabItemEnvSalesForce;
        internal TextBlock t1extBlock2;
        internal TextBlock textBlockSalesForce_AdminUserName;
        internal TextBox textBoxSalesForce_AdminUserName;
        internal TextBlock text1BlockSalesForce_AdminPassword;
        /// <summary>
        /// A PasswordBox, so its value comes from Password.
        /// </summary>
        internal PasswordBox PasswordBoxSalesForce_AdminPassword;
        internal TextBlock textBlockSalesForce_AdminSecurityToken;
        internal TextBox textBoxSalesForce_AdminSecurityToken;
        /// <summary>
        /// Wraps tabControlTasks, which has one tab per system in the same order as the environment
        /// tabs.
        /// </summary>
        internal Expander expanderUserConfig;
        internal TabControl tabControlTasks;
        internal TabItem tabItemTaskActiveDirectory;
        /// <summary>
        /// The Active Directory task sub-tabs: account actions (grid5), groups (grid13), and the
        /// attribute editor list.
        /// </summary>
        internal TabControl tabControl3;
        internal TabItem tabItem1;
        internal Grid grid5;
        /// <summary>
        /// Only Checked is wired, so unchecking raises no handler from here.
        /// </summary>
        internal CheckBox checkBoxDisableADaccount;
        internal CheckBox checkBoxResetActiveDirectoryPassword;
        internal CheckBox checkBoxMoveUserstoTermedUsersOU;
        internal CheckBox checkBoxRemoveADGroupMembership;
        internal CheckBox checkBoxClearADManagerField;
        /// <summary>
        /// The only Active Directory task box with separate Checked and Unchecked handlers.
        /// </summary>
        internal CheckBox checkBoxUserConfigRemoveActiveDirectoryAccount;
        internal StackPanel stackPanelDescription;
        internal TextBlock textBlockDescription;
        internal ComboBox comboBoxTemplate1DescriptionOperation;
        internal TextBox textBoxDescription;
        internal StackPanel stackPanelNotes;
        internal TextBlock textBlockNotes;
        internal ComboBox comboBoxTemplate1NotesOperation;
        internal TextBox textBoxNotes;
        internal TabItem tabItemGroups;
        internal Grid grid13;
        internal GroupBox groupBox1;
        internal DockPanel dockPanel1;
        internal ListBox listBoxADgroups;
        internal Button buttonSelectADGroups;
        internal TabItem tabItemAdAttrib;
        internal ComboBox comboBoxAdAttributeName;
        internal TextBox textBoxAdAttributeValue;
        internal ComboBox comboBoxAdAttributeAction;
        internal Button buttonAddItem;
        internal Button buttonDeleteItem;
        internal ListBox listboxAttrItems;
        internal TabItem tabItemTaskExchange;
        /// <summary>
        /// Holds five tabs. Three use TabItem objects created inline, so only tabItemTask2 and
        /// tabItemExchangeUm can be reached through fields.
        /// </summary>
        internal TabControl tabControlExchange;
        internal TabItem tabItemTask2;
        internal Grid grid6;
        internal Label textBlockExchangeChangeDistributionListOwnershipTo;
        internal StackPanel stackPanelChangeDistributionOwner;
        internal TextBox textBoxDistributionListOwnership;
        internal Button buttonExchange2010ListOwnershipLookup;
        internal CheckBox checkBoxExchangeHideFromGlobalAddressList;
        internal CheckBox checkBoxExchangeUnHideFromGlobalAddressList;
        internal Label textBlockExchangeSetOutOfOfficeTo;
        internal TextBox textBoxExchangeSetOutofOfficeTo;
        internal CheckBox checkBoxRemoveCalendarItems;
        internal CheckBox checkBoxExchangeClearOutofOfficeMessage;
        internal GroupBox groupBoxCancelMeetings;
        internal CheckBox checkBoxCancelMeetings;
        internal TextBlock textBlockMeetingCancellationMessage;
        internal TextBox textBoxMeetingCancelationMessage;
        internal Button buttonExchangeCencelMeetingDryRun;
        internal TextBlock textBlock9;
        /// <summary>
        /// Content of the second, unnamed Exchange tab: move, full access, forwarding, mailbox and
        /// PST export rows, in that order.
        /// </summary>
        internal Grid grid14;
        internal GroupBox groupBoxMoveMailboxTo;
        internal TextBox textBoxMoveMailboxTo;
        internal Button buttontextBoxMoveMailboxToLookup;
        internal GroupBox groupBoxUserconfigFullaccesspermission;
        internal CheckBox checkBoxUserconfigGrantFullaccesspermissiontomanager;
        internal TextBox textBoxuserconfiggrantfullaccesspermissionto;
        internal Button buttonExchange2010GrantFullAccessPermissionToLookup;
        internal CheckBox checkBoxTemplate1ExchangeAutoMapping;
        internal GroupBox groupBoxEmailForwarding;
        /// <summary>
        /// No GroupName is set. WPF therefore groups this with radioExchangeForwardEmailTo by their
        /// shared parent StackPanel, which makes the two exclusive.
        /// </summary>
        internal RadioButton radioForwardEmailToManager;
        internal Separator separator1;
        internal RadioButton radioExchangeForwardEmailTo;
        internal TextBox textBoxExchangeForwardEmailto;
        internal Button buttonExchange2010ForwardEmailToLookup;
        internal CheckBox checkBoxExchangeDisableMailbox;
        internal CheckBox checkBoxExchangeExportMailboxToPST;
        internal CheckBox checkBoxExchangeExportArchiveMailboxToPST;
        internal CheckBox checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions;
        internal CheckBox checkBoxExchangeAcceptMessageOnlyFrom;
        internal StackPanel stackPanelacceptMessageOnlyFrom;
        internal TextBox textBoxExchangeAcceptMessageOnlyFrom;
        internal Button buttonExchange2010AcceptMessageOnlyFrom;
        internal Label textBlockEnvironmentConfigExchangePSTExportPath;
        internal StackPanel stackPanelPstExportPath;
        internal TextBox textBoxEnvironmentConfigExchangePSTExportPath;
        internal Button buttonFormatHelp2;
        internal TextBlock textBlockExportExchange2010;
        /// <summary>
        /// Content of the third, unnamed Exchange tab.
        /// </summary>
        internal Grid grid12;
        internal GroupBox groupBoxActiveSyncDevices;
        internal CheckBox checkBoxExchangeRemoveMobiblePhonePartership;
        internal CheckBox checkBoxExchangePerformaRemoteWipe;
        internal GroupBox groupBoxMailboxFeatures;
        internal CheckBox checkBoxDisableOutlookWebApp;
        internal CheckBox checkBoxDisableExchangeActiveSync;
        internal CheckBox checkBoxDisableMAPI;
        internal CheckBox checkBoxDisablePOP3;
        internal CheckBox checkBoxDisableIMAP4;
        /// <summary>
        /// Fifteen label and text box pairs, numbered 1 to 15, each fill one row of the Exchange
        /// custom attribute grid, in number order.
        /// </summary>
        internal Label lebalCustomAttribute1;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute1;
        internal Label lebalCustomAttribute2;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute2;
        internal Label lebalCustomAttribute3;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute3;
        internal Label lebalCustomAttribute4;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute4;
        internal Label lebalCustomAttribute5;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute5;
        internal Label lebalCustomAttribute6;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute6;
        internal Label lebalCustomAttribute7;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute7;
        internal Label lebalCustomAttribute8;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute8;
        internal Label lebalCustomAttribute9;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute9;
        internal Label lebalCustomAttribute10;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute10;
        internal Label lebalCustomAttribute11;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute11;
        internal Label lebalCustomAttribute12;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute12;
        internal Label lebalCustomAttribute13;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute13;
        internal Label lebalCustomAttribute14;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute14;
        internal Label lebalCustomAttribute15;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute15;
        internal TabItem tabItemExchangeUm;
        internal Label LabelExchangeUMPIN;
        internal TextBox TextBoxExchangeUMPIN;
        internal CheckBox CheckBoxExchangeUMPINExpired;
        internal TabItem tabItemTaskLync;
        internal StackPanel stackPanelLync;
        internal CheckBox checkBoxLyncDisableLyncAccount;
        internal TabItem tabItemTaskFileOPeration;
        internal CheckBox checkBoxFileMoveHomeFolder;
        internal StackPanel stackPanelCopyHomeFolderTo;
        internal TextBox textBoxMoveHomeFolderTo;
        /// <summary>
        /// buttonFormatHelp, buttonFormatHelp1, buttonFormatHelp2, buttonFormatHelp3 and
        /// buttonFormatHelp4 all share buttonFormatHelp_Click, so that handler can only tell them
        /// apart by sender.
        /// </summary>
        internal Button buttonFormatHelp;
        internal CheckBox checkBoxFileRemoveHomeFolder;
        internal CheckBox checkBoxFileTakeOwnershipHomeFolder;
        internal TextBlock textBlockTakeOwnerShip;
        internal CheckBox checkBoxCopyProfilePathto;
        internal StackPanel stackPanelCopyProfileTo;
        internal TextBox textBoxCopyProfilePathto;
        internal Button buttonFormatHelp1;
        internal CheckBox checkBoxFileRemoveProfilePath;
        internal CheckBox checkBoxFileTakeOwnershipProfileFolder;
        internal StackPanel stackPanelCustomScript;
        internal GroupBox groupboxRunCustomScript;
        internal CheckBox checkBoxFileRunCustomScripts;
        internal GroupBox groupBoxCustomScriptPath;
        internal TextBox textBoxTasksFileScriptPath;
        internal Button buttonFileBrowse;
        internal GroupBox groupBoxFileScriptArgument;
        /// <summary>
        /// Declared as a CheckBox. It sits in groupBoxFileScriptArgument ahead of textBlockCustom
        /// and textBoxFileScriptArgument.
        /// </summary>
        internal CheckBox radioButtonFileSamAccountName;
        internal TextBlock textBlockCustom;
        internal TextBox textBoxFileScriptArgument;
        internal GroupBox groupBoxScriptSequence;
        internal TextBlock textBlock8;
        internal ComboBox comboBoxTemplate1CustomScriptRunAt;
        internal StackPanel stackPanelCustomFolder;
        internal CheckBox checkBoxCopyCustomFolderPathto;
        internal TextBox textBoxCopyCustomFolderFrom;
        internal Button buttonFormatHelp3;
        internal TextBox textBoxCopyCustomFolderTo;
        internal Button buttonFormatHelp4;
        internal CheckBox checkBoxFileRemoveCustomerFolderSource;
        internal CheckBox checkBoxFileTakeOwnershipCustomFolder;
        internal TabItem tabItemTaskOffice365;
        internal Grid grid10;
        /// <summary>
        /// Office 365 task sub-tabs. Only the first, tabItemTask1, is held in a field.
        /// </summary>
        internal TabControl tabControl1;
        internal TabItem tabItemTask1;
        internal Label textBlockTaskConfigOffice365ResetPassword;
        /// <summary>
        /// A PasswordBox, so its value is read through Password.
        /// </summary>
        internal PasswordBox textBoxTaskConfigOffice365ResetPassword;
        internal CheckBox checkBoxTaskConfigOffice365RemoveUser;
        internal CheckBox checkBoxTaskConfigOffice365RemoveLicense;
        internal Grid grid11;
        internal CheckBox checkBoxTaskConfigOffice365ClearOOO;
        internal CheckBox checkBoxTaskConfigOffice365HideUserFromGAL;
        /// <summary>
        /// Checked and Unchecked share one handler, as with checkBoxCloudOnly.
        /// </summary>
        internal CheckBox checkBoxTaskConfigOffice365CovertToSharedMailbox;
        internal TextBlock textBlockTaskConfigOffice365ChangeDLOwner;
        internal StackPanel stackPanelChangeOwnerShip;
        internal TextBox textBoxTaskConfigOffice365ChangeDLOwnerto;
        internal Button buttonOffice365ChangeOwnerToLookup;
        internal CheckBox checkBoxTaskConfigOffice365RemoveFromAllDLs;
        internal CheckBox checkBoxTaskConfigOffice365RemoveCalendarItems;
        internal TextBlock textBlockExchangeOnlinePowerShell;
        /// <summary>
        /// This button and radioOfficeForwardEmailTo are both direct children of grid11, and are
        /// the only radio buttons there. With no GroupName, that shared parent makes them
        /// exclusive.
        /// </summary>
        internal RadioButton radioOfficeForwardEmailToManager;
        internal RadioButton radioOfficeForwardEmailTo;
        internal StackPanel stackPanelForwardEmailTo;
        internal TextBox textBoxTaskConfigOffice365ForwardEmailTo;
        internal Button buttonTaskConfigOffice365ForwardEmailToLookup;
        internal TextBlock textBlockTaskConfigOffice365SetOOOto;
        internal StackPanel stackPanelSetOO;
        internal TextBox textBoxTaskConfigOffice365SetOOOto;
        /// <summary>
        /// Fifteen label and text box rows, numbered in the same way as the Exchange custom
        /// attribute grid.
        /// </summary>
        internal Grid office365CustomAttributesContainer;
        internal Label Office365CustomAttribute1;
        internal TextBox textBoxTemplate1Office365CustomAttribute1;
        internal Label Office365CustomAttribute2;
        internal TextBox textBoxTemplate1Office365CustomAttribute2;
        internal Label Office365CustomAttribute3;
        internal TextBox textBoxTemplate1Office365CustomAttribute3;
        internal Label Office365CustomAttribute4;
        internal TextBox textBoxTemplate1Office365CustomAttribute4;
        internal Label Office365CustomAttribute5;
        internal TextBox textBoxTemplate1Office365CustomAttribute5;
        internal Label Office365CustomAttribute6;
        internal TextBox textBoxTemplate1Office365CustomAttribute6;
        internal Label Office365CustomAttribute7;
        internal TextBox textBoxTemplate1Office365CustomAttribute7;
        internal Label Office365CustomAttribute8;
        internal TextBox textBoxTemplate1Office365CustomAttribute8;
        internal Label Office365CustomAttribute9;
        internal TextBox textBoxTemplate1Office365CustomAttribute9;
        internal Label Office365CustomAttribute10;
        internal TextBox textBoxTemplate1Office365CustomAttribute10;
        internal Label Office365CustomAttribute11;
        internal TextBox textBoxTemplate1Office365CustomAttribute11;
        internal Label Office365CustomAttribute12;
        internal TextBox textBoxTemplate1Office365CustomAttribute12;
        internal Label Office365CustomAttribute13;
        internal TextBox textBoxTemplate1Office365CustomAttribute13;
        internal Label Office365CustomAttribute14;
        internal TextBox textBoxTemplate1Office365CustomAttribute14;
        internal Label Office365CustomAttribute15;
        internal TextBox textBoxTemplate1Office365CustomAttribute15;
        internal TabItem tabItemTaskSalesForce;
        internal CheckBox checkBoxSalesForceDisableUser;
        internal Label textBlocksalesforceusername;
        internal TextBox textBoxSalesForce_Username;
        internal GroupBox groupBoxuserconfig;
        internal Label textBlockSamAccountName;
        internal Button buttonAddUserItem;
        internal Button buttonDeleteUserItem;
        internal ListBox listboxUsers;
        /// <summary>
        /// Built by Horizontal, so it is a horizontal StackPanel of the six system check boxes.
        /// </summary>
        internal StackPanel wrapPanel1;
        internal CheckBox checkBoxADAccount;
        internal CheckBox checkBoxExchangeMailbox;
        internal CheckBox checkBoxLyncAccount;
        internal CheckBox checkBoxFileOperations;
        internal CheckBox checkBoxOffice365;
        internal CheckBox checkBoxSalesForce;
        internal Button buttonTermUser;
        internal Button buttonScheduleTermUser;

        /// <summary>
        /// First registers Loaded and Closing. It then creates a BackgroundWorker with
        /// WorkerReportsProgress set, because ReportProgress throws InvalidOperationException
        /// without it, and stores it under the "backgroundWorker" resource key for other code to
        /// fetch; the worker is not started here. Sections are built from the inside out, and each
        /// control is stored in its field before a helper parents it. At the end, the root
        /// DockPanel receives menu1, statusBar1, progressBar1 and the ScrollViewer in that order.
        /// Since LastChildFill defaults to true, the ScrollViewer takes all space left between the
        /// top menu and the two bottom bars.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += Window_Loaded;
            Closing += Window_Closing;

            BackgroundWorker backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true };
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
            Resources.Add("backgroundWorker", backgroundWorker);

            // Menu
            menu1 = new Menu();
            MenuItemUICustomizations = NewMenuItem(MenuItemUICustomizations_Click);
            menuitemLicense = NewMenuItem(menuitemLicense_Click);
            menu1.Items.Add(NewMenuItem(MenuItem_ClickSaveConfiguration));
            menu1.Items.Add(NewMenuItem(MenuItem_ClickExit));
            menu1.Items.Add(NewMenuItem(MenuItem_Auto_Deprovisioning_Click));
            menu1.Items.Add(NewMenuItem(MenuItemShowHideSystems_Click));
            menu1.Items.Add(MenuItemUICustomizations);
            menu1.Items.Add(NewMenuItem(MenuItem_ClickRunAs));
            menu1.Items.Add(NewMenuItem(MenuItem_SMTP_Setting));
            menu1.Items.Add(NewMenuItem(MenuItem_Log_Setting));
            menu1.Items.Add(NewMenuItem(MenuItem_Click_Support));
            menu1.Items.Add(NewMenuItem(MenuItem_ClickAbout));
            menu1.Items.Add(menuitemLicense);
            menu1.Items.Add(NewMenuItem(updateMenu_Click));

            // Status
            progressBar1 = new ProgressBar();
            textBlockStatus = new TextBlock();
            statusBar1 = new System.Windows.Controls.Primitives.StatusBar();
            statusBar1.Items.Add(textBlockStatus);

            // Templates
            buttonTemplateAdd = NewButton(buttonTemplateAdd_Click);
            buttonTemplateRemove = NewButton(buttonTemplateRemove_Click);
            buttonTemplateRename = NewButton(buttonTemplateRename_Click);
            buttonTemplateDuplicate = NewButton(buttonTemplateDuplicate_Click);
            comboBoxTemplateSelection = new ComboBox();
            comboBoxTemplateSelection.SelectionChanged += comboBoxTemplateSelection_SelectionChanged;
            buttonTemplateSearch = NewButton(buttonTemplateSearch_Click);
            StackPanel templatePanel = Horizontal(buttonTemplateAdd, buttonTemplateRemove, buttonTemplateRename, buttonTemplateDuplicate,
                comboBoxTemplateSelection, buttonTemplateSearch, NewButton(Button_Click));

            // Environment configuration: Active Directory
            textBlockEnvironmentConfigADDomain = new Label();
            textBoxEnvironmentConfigADDomain = new TextBox();
            textBoxEnvironmentConfigADDomain.TextChanged += textBoxEnvironmentConfigADDomain_TextChanged;
            buttonActiveDirectoryDomainLookup = NewButton(buttonActiveDirectoryDomainLookup_Click);
            stackPaneladDomainName = Horizontal(textBoxEnvironmentConfigADDomain, buttonActiveDirectoryDomainLookup);
            textBlockEnvironmentConfigADOU = new Label();
            textBoxEnvironmentConfigADOU = new TextBox();
            buttonActiveDirectoryOULookup = NewButton(buttonActiveDirectoryOULookup_Click);
            stackPaneladTermedUserOu = Horizontal(textBoxEnvironmentConfigADOU, buttonActiveDirectoryOULookup);
            textBlockEnvironmentConfigADPassword = new Label();
            textBoxEnvironmentConfigADPassword = new PasswordBox();
            grid1 = new Grid();
            AddGridRow(grid1, textBlockEnvironmentConfigADDomain, stackPaneladDomainName);
            AddGridRow(grid1, textBlockEnvironmentConfigADOU, stackPaneladTermedUserOu);
            AddGridRow(grid1, textBlockEnvironmentConfigADPassword, textBoxEnvironmentConfigADPassword);
            tabItemEnvActiveDirectory = new TabItem();

            // Environment configuration: Exchange
            textBlockEnvironmentConfigExchangeVersion = new Label();
            comboBoxEnvironmentConfigExchangeVersion = new ComboBox();
            comboBoxEnvironmentConfigExchangeVersion.SelectionChanged += comboBoxEnvironmentConfigExchangeVersion_SelectionChanged;
            textBlockEnvironmentConfigExchangeServer = new Label();
            textBlockEnvironmentconfigExchange2007 = new Label();
            textBoxEnvironmentConfigExchangeServer = new TextBox();
            button4 = NewButton(button4_Click);
            stackPanelExchangeServer = Horizontal(textBoxEnvironmentConfigExchangeServer, button4);
            buttonResourceMailboxLookup = NewButton(buttonResourceMailboxLookup_Click);
            textBoxEnvironmentConfigResourceMailboxesAdd = new TextBox();
            buttonEnvironmentConfigExchangeResourceMailboxes = NewButton(buttonEnvironmentConfigExchangeResourceMailboxes_Click);
            comboBoxEnvironmentConfigExchangeResourceMailboxes = new ComboBox();
            buttonEnvironmentConfigExchangeResourceMailboxesRemove = NewButton(buttonEnvironmentConfigExchangeResourceMailboxesRemove_Click);
            groupBoxResourceMailboxes = new GroupBox
            {
                Content = Horizontal(buttonResourceMailboxLookup, textBoxEnvironmentConfigResourceMailboxesAdd,
                    buttonEnvironmentConfigExchangeResourceMailboxes, comboBoxEnvironmentConfigExchangeResourceMailboxes,
                    buttonEnvironmentConfigExchangeResourceMailboxesRemove)
            };
            grid2 = new Grid();
            AddGridRow(grid2, textBlockEnvironmentConfigExchangeVersion, comboBoxEnvironmentConfigExchangeVersion);
            AddGridRow(grid2, textBlockEnvironmentConfigExchangeServer, stackPanelExchangeServer);
            AddGridRow(grid2, null, textBlockEnvironmentconfigExchange2007);
            AddGridRow(grid2, null, groupBoxResourceMailboxes);
            tabItemEnvExchange = new TabItem();

            // Environment configuration: Lync
            textBlockEnvironmentConfigLyncServer = new TextBlock();
            textBoxEnvironmentConfigLyncServer = new TextBox();
            buttonLync2010ServerLookup = NewButton(buttonLync2010ServerLookup_Click);
            stackPanelLynserver = Horizontal(textBlockEnvironmentConfigLyncServer, textBoxEnvironmentConfigLyncServer, buttonLync2010ServerLookup);
            tabItemEnvLync = new TabItem();

            // Environment configuration: file operations
            checkBoxFileExportUserSettingsToXML = new CheckBox();
            grid4 = new Grid();
            AddGridRow(grid4, null, checkBoxFileExportUserSettingsToXML);
            tabItemEnvFileOperation = new TabItem();

            // Environment configuration: Office 365 account
            textBlockOffice365Admin = new Label();
            textBlockEnvConfigOffice365UPNsuffix = new Label();
            textBoxEnvConfigOffice365UPNsuffix = new TextBox();
            buttonTemplate1Office365UPNSuffixLookup = NewButton(buttonTemplate1Office365UPNSuffixLookup_Click);
            buttonTemplate1Office365OAuth = NewButton(buttonTemplate1Office365OAuth_Click);
            textBlockAdminConsent = new TextBlock();
            checkBoxCloudOnly = new CheckBox();
            checkBoxCloudOnly.Checked += checkBoxCloudOnly_Checked;
            checkBoxCloudOnly.Unchecked += checkBoxCloudOnly_Checked;
            textBlockOffice365Mode = new Label();
            comboBoxTemplate1Office365Mode = new ComboBox();
            comboBoxTemplate1Office365Mode.SelectionChanged += comboBoxTemplate1Office365Mode_SelectionChanged;
            textBlockOffice365HybridServer = new Label();
            textBoxTemplate1Office365HybridExchangeServer = new TextBox();
            buttonTemplate1Office365HybridLookup = NewButton(buttonTemplate1Office365ExchangeHybridLookup_Click);
            buttonTemplate1Office365HybridTest = NewButton(buttonTemplate1Office365HybridTest_Click);
            panelOffice365TestRemoteServer = Horizontal(buttonTemplate1Office365HybridLookup, buttonTemplate1Office365HybridTest);
            textBlockOffice365AzureEnvironment = new TextBlock();
            comboBoxTemplate1Office365AzureEnvironment = new ComboBox();
            stackPanelAzure = Horizontal(textBlockOffice365AzureEnvironment, comboBoxTemplate1Office365AzureEnvironment);
            grid9 = new Grid();
            AddGridRow(grid9, textBlockOffice365Admin, null);
            AddGridRow(grid9, textBlockEnvConfigOffice365UPNsuffix, Horizontal(textBoxEnvConfigOffice365UPNsuffix, buttonTemplate1Office365UPNSuffixLookup));
            AddGridRow(grid9, null, Horizontal(buttonTemplate1Office365OAuth, textBlockAdminConsent));
            AddGridRow(grid9, null, checkBoxCloudOnly);
            AddGridRow(grid9, textBlockOffice365Mode, comboBoxTemplate1Office365Mode);
            AddGridRow(grid9, textBlockOffice365HybridServer, textBoxTemplate1Office365HybridExchangeServer);
            AddGridRow(grid9, null, panelOffice365TestRemoteServer);
            AddGridRow(grid9, null, stackPanelAzure);
            tabItemEnvOffice365Account = new TabItem();

            // Environment configuration: Office 365 account format
            textBlockTemplate1Office365UserAccountFormat = new TextBlock();
            textBoxEnvConfigOffice365UPNMacro = new TextBox();
            buttonOffice365FormatHelp = NewButton(buttonUPNFormatHelp_Click);
            buttonTemplate1Office365UpnLookup = NewButton(buttonTemplate1Office365UPNLookup_Click);
            tabItemEnvOffice365Macro = new TabItem();

            tabControlOffice365 = new TabControl();
            AddTab(tabControlOffice365, tabItemEnvOffice365Account, grid9);
            AddTab(tabControlOffice365, tabItemEnvOffice365Macro,
                Horizontal(textBlockTemplate1Office365UserAccountFormat, textBoxEnvConfigOffice365UPNMacro, buttonOffice365FormatHelp, buttonTemplate1Office365UpnLookup));
            tabItemEnvOffice365 = new TabItem();

            // Environment configuration: SalesForce
            t1extBlock2 = new TextBlock();
            textBlockSalesForce_AdminUserName = new TextBlock();
            textBoxSalesForce_AdminUserName = new TextBox();
            text1BlockSalesForce_AdminPassword = new TextBlock();
            PasswordBoxSalesForce_AdminPassword = new PasswordBox();
            textBlockSalesForce_AdminSecurityToken = new TextBlock();
            textBoxSalesForce_AdminSecurityToken = new TextBox();
            Grid salesForceGrid = new Grid();
            AddGridRow(salesForceGrid, t1extBlock2, null);
            AddGridRow(salesForceGrid, textBlockSalesForce_AdminUserName, textBoxSalesForce_AdminUserName);
            AddGridRow(salesForceGrid, text1BlockSalesForce_AdminPassword, PasswordBoxSalesForce_AdminPassword);
            AddGridRow(salesForceGrid, textBlockSalesForce_AdminSecurityToken, textBoxSalesForce_AdminSecurityToken);
            tabItemEnvSalesForce = new TabItem();

            tabControlEnvironmentConfig = new TabControl();
            tabControlEnvironmentConfig.SelectionChanged += tabControlEnvironmentConfig_SelectionChanged;
            AddTab(tabControlEnvironmentConfig, tabItemEnvActiveDirectory, grid1);
            AddTab(tabControlEnvironmentConfig, tabItemEnvExchange, grid2);
            AddTab(tabControlEnvironmentConfig, tabItemEnvLync, stackPanelLynserver);
            AddTab(tabControlEnvironmentConfig, tabItemEnvFileOperation, grid4);
            AddTab(tabControlEnvironmentConfig, tabItemEnvOffice365, tabControlOffice365);
            AddTab(tabControlEnvironmentConfig, tabItemEnvSalesForce, salesForceGrid);
            expanderEnvironmentConfig = new Expander { Content = tabControlEnvironmentConfig };

            // Tasks: Active Directory account
            checkBoxDisableADaccount = new CheckBox();
            checkBoxResetActiveDirectoryPassword = new CheckBox();
            checkBoxResetActiveDirectoryPassword.Checked += checkBoxResetActiveDirectoryPassword_Checked;
            checkBoxMoveUserstoTermedUsersOU = new CheckBox();
            checkBoxMoveUserstoTermedUsersOU.Checked += checkBoxMoveUserstoTermedUsersOU_Checked;
            checkBoxRemoveADGroupMembership = new CheckBox();
            checkBoxClearADManagerField = new CheckBox();
            checkBoxUserConfigRemoveActiveDirectoryAccount = new CheckBox();
            checkBoxUserConfigRemoveActiveDirectoryAccount.Checked += checkBoxUserConfigRemoveActiveDirectoryAccount_Checked;
            checkBoxUserConfigRemoveActiveDirectoryAccount.Unchecked += checkBoxUserConfigRemoveActiveDirectoryAccount_Unchecked;
            textBlockDescription = new TextBlock();
            comboBoxTemplate1DescriptionOperation = new ComboBox();
            textBoxDescription = new TextBox();
            stackPanelDescription = Horizontal(textBlockDescription, comboBoxTemplate1DescriptionOperation, textBoxDescription);
            textBlockNotes = new TextBlock();
            comboBoxTemplate1NotesOperation = new ComboBox();
            textBoxNotes = new TextBox();
            stackPanelNotes = Horizontal(textBlockNotes, comboBoxTemplate1NotesOperation, textBoxNotes);
            grid5 = new Grid();
            AddGridRow(grid5, null, checkBoxDisableADaccount);
            AddGridRow(grid5, null, checkBoxResetActiveDirectoryPassword);
            AddGridRow(grid5, null, checkBoxMoveUserstoTermedUsersOU);
            AddGridRow(grid5, null, checkBoxRemoveADGroupMembership);
            AddGridRow(grid5, null, checkBoxClearADManagerField);
            AddGridRow(grid5, null, checkBoxUserConfigRemoveActiveDirectoryAccount);
            AddGridRow(grid5, null, stackPanelDescription);
            AddGridRow(grid5, null, stackPanelNotes);
            tabItem1 = new TabItem();

            // Tasks: Active Directory groups
            listBoxADgroups = new ListBox();
            buttonSelectADGroups = NewButton(buttonSelectADGroups_Click);
            dockPanel1 = new DockPanel();
            Fill(dockPanel1, listBoxADgroups, buttonSelectADGroups);
            groupBox1 = new GroupBox { Content = dockPanel1 };
            grid13 = new Grid();
            AddGridRow(grid13, null, groupBox1);
            tabItemGroups = new TabItem();

            // Tasks: Active Directory attributes
            comboBoxAdAttributeName = new ComboBox();
            comboBoxAdAttributeName.SelectionChanged += comboBoxAdAttributeName_SelectionChanged;
            textBoxAdAttributeValue = new TextBox();
            comboBoxAdAttributeAction = new ComboBox();
            buttonAddItem = NewButton(buttonAddItem_Click);
            buttonDeleteItem = NewButton(buttonDeleteItem_Click);
            listboxAttrItems = new ListBox();
            tabItemAdAttrib = new TabItem();

            tabControl3 = new TabControl();
            AddTab(tabControl3, tabItem1, grid5);
            AddTab(tabControl3, tabItemGroups, grid13);
            AddTab(tabControl3, tabItemAdAttrib, Vertical(
                Horizontal(comboBoxAdAttributeName, textBoxAdAttributeValue, comboBoxAdAttributeAction, buttonAddItem, buttonDeleteItem),
                listboxAttrItems));
            tabItemTaskActiveDirectory = new TabItem();

            // Tasks: Exchange general
            textBlockExchangeChangeDistributionListOwnershipTo = new Label();
            textBoxDistributionListOwnership = new TextBox();
            buttonExchange2010ListOwnershipLookup = NewButton(buttonExchange2010ListOwnershipLookup_Click);
            stackPanelChangeDistributionOwner = Horizontal(textBoxDistributionListOwnership, buttonExchange2010ListOwnershipLookup);
            checkBoxExchangeHideFromGlobalAddressList = new CheckBox();
            checkBoxExchangeHideFromGlobalAddressList.Checked += checkBoxExchangeHideFromGlobalAddressList_Checked;
            checkBoxExchangeUnHideFromGlobalAddressList = new CheckBox();
            checkBoxExchangeUnHideFromGlobalAddressList.Checked += checkBoxExchangeUnhideFromGlobalAddressList_Checked;
            textBlockExchangeSetOutOfOfficeTo = new Label();
            textBoxExchangeSetOutofOfficeTo = new TextBox();
            checkBoxRemoveCalendarItems = new CheckBox();
            checkBoxRemoveCalendarItems.Checked += checkBoxRemoveCalendarItems_Checked;
            checkBoxExchangeClearOutofOfficeMessage = new CheckBox();
            checkBoxCancelMeetings = new CheckBox();
            textBlockMeetingCancellationMessage = new TextBlock();
            textBoxMeetingCancelationMessage = new TextBox();
            buttonExchangeCencelMeetingDryRun = NewButton(buttonExchangeCencelMeetingDryRun_Click);
            groupBoxCancelMeetings = new GroupBox
            {
                Content = Vertical(checkBoxCancelMeetings, textBlockMeetingCancellationMessage, textBoxMeetingCancelationMessage, buttonExchangeCencelMeetingDryRun)
            };
            textBlock9 = new TextBlock();
            grid6 = new Grid();
            AddGridRow(grid6, textBlockExchangeChangeDistributionListOwnershipTo, stackPanelChangeDistributionOwner);
            AddGridRow(grid6, null, checkBoxExchangeHideFromGlobalAddressList);
            AddGridRow(grid6, null, checkBoxExchangeUnHideFromGlobalAddressList);
            AddGridRow(grid6, textBlockExchangeSetOutOfOfficeTo, textBoxExchangeSetOutofOfficeTo);
            AddGridRow(grid6, null, checkBoxRemoveCalendarItems);
            AddGridRow(grid6, null, checkBoxExchangeClearOutofOfficeMessage);
            AddGridRow(grid6, null, groupBoxCancelMeetings);
            AddGridRow(grid6, null, textBlock9);
            tabItemTask2 = new TabItem();

            // Tasks: Exchange mailbox
            textBoxMoveMailboxTo = new TextBox();
            buttontextBoxMoveMailboxToLookup = NewButton(buttontextBoxMoveMailboxToLookup_Click);
            groupBoxMoveMailboxTo = new GroupBox { Content = Horizontal(textBoxMoveMailboxTo, buttontextBoxMoveMailboxToLookup) };
            checkBoxUserconfigGrantFullaccesspermissiontomanager = new CheckBox();
            checkBoxUserconfigGrantFullaccesspermissiontomanager.Checked += checkBoxUserconfigGrantFullaccesspermissiontomanager_Checked;
            checkBoxUserconfigGrantFullaccesspermissiontomanager.Unchecked += checkBoxUserconfigGrantFullaccesspermissiontomanager_Unchecked;
            textBoxuserconfiggrantfullaccesspermissionto = new TextBox();
            buttonExchange2010GrantFullAccessPermissionToLookup = NewButton(buttonExchange2010GrantFullAccessPermissionToLookup_Click);
            checkBoxTemplate1ExchangeAutoMapping = new CheckBox();
            groupBoxUserconfigFullaccesspermission = new GroupBox
            {
                Content = Vertical(checkBoxUserconfigGrantFullaccesspermissiontomanager,
                    Horizontal(textBoxuserconfiggrantfullaccesspermissionto, buttonExchange2010GrantFullAccessPermissionToLookup),
                    checkBoxTemplate1ExchangeAutoMapping)
            };
            radioForwardEmailToManager = new RadioButton();
            separator1 = new Separator();
            radioExchangeForwardEmailTo = new RadioButton();
            textBoxExchangeForwardEmailto = new TextBox();
            buttonExchange2010ForwardEmailToLookup = NewButton(buttonExchange2010ForwardEmailToLookup_Click);
            groupBoxEmailForwarding = new GroupBox
            {
                Content = Vertical(radioForwardEmailToManager, separator1, radioExchangeForwardEmailTo,
                    Horizontal(textBoxExchangeForwardEmailto, buttonExchange2010ForwardEmailToLookup))
            };
            checkBoxExchangeDisableMailbox = new CheckBox();
            checkBoxExchangeDisableMailbox.Checked += checkBoxExchangeDisableMailbox_Checked;
            checkBoxExchangeDisableMailbox.Unchecked += checkBoxExchangeDisableMailbox_Unchecked;
            checkBoxExchangeExportMailboxToPST = new CheckBox();
            checkBoxExchangeExportArchiveMailboxToPST = new CheckBox();
            checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions = new CheckBox();
            checkBoxExchangeAcceptMessageOnlyFrom = new CheckBox();
            textBoxExchangeAcceptMessageOnlyFrom = new TextBox();
            buttonExchange2010AcceptMessageOnlyFrom = NewButton(buttonExchange2010AcceptOnlyFromLookup_Click);
            stackPanelacceptMessageOnlyFrom = Horizontal(textBoxExchangeAcceptMessageOnlyFrom, buttonExchange2010AcceptMessageOnlyFrom);
            textBlockEnvironmentConfigExchangePSTExportPath = new Label();
            textBoxEnvironmentConfigExchangePSTExportPath = new TextBox();
            buttonFormatHelp2 = NewButton(buttonFormatHelp_Click);
            stackPanelPstExportPath = Horizontal(textBoxEnvironmentConfigExchangePSTExportPath, buttonFormatHelp2);
            textBlockExportExchange2010 = new TextBlock();
            grid14 = new Grid();
            AddGridRow(grid14, null, groupBoxMoveMailboxTo);
            AddGridRow(grid14, null, groupBoxUserconfigFullaccesspermission);
            AddGridRow(grid14, null, groupBoxEmailForwarding);
            AddGridRow(grid14, null, checkBoxExchangeDisableMailbox);
            AddGridRow(grid14, null, checkBoxExchangeExportMailboxToPST);
            AddGridRow(grid14, null, checkBoxExchangeExportArchiveMailboxToPST);
            AddGridRow(grid14, null, checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions);
            AddGridRow(grid14, null, checkBoxExchangeAcceptMessageOnlyFrom);
            AddGridRow(grid14, null, stackPanelacceptMessageOnlyFrom);
            AddGridRow(grid14, textBlockEnvironmentConfigExchangePSTExportPath, stackPanelPstExportPath);
            AddGridRow(grid14, null, textBlockExportExchange2010);

            // Tasks: Exchange devices and features
            checkBoxExchangeRemoveMobiblePhonePartership = new CheckBox();
            checkBoxExchangePerformaRemoteWipe = new CheckBox();
            groupBoxActiveSyncDevices = new GroupBox { Content = Vertical(checkBoxExchangeRemoveMobiblePhonePartership, checkBoxExchangePerformaRemoteWipe) };
            checkBoxDisableOutlookWebApp = new CheckBox();
            checkBoxDisableExchangeActiveSync = new CheckBox();
            checkBoxDisableMAPI = new CheckBox();
            checkBoxDisablePOP3 = new CheckBox();
            checkBoxDisableIMAP4 = new CheckBox();
            groupBoxMailboxFeatures = new GroupBox
            {
                Content = Vertical(checkBoxDisableOutlookWebApp, checkBoxDisableExchangeActiveSync, checkBoxDisableMAPI, checkBoxDisablePOP3, checkBoxDisableIMAP4)
            };
            grid12 = new Grid();
            AddGridRow(grid12, null, groupBoxActiveSyncDevices);
            AddGridRow(grid12, null, groupBoxMailboxFeatures);

            // Tasks: Exchange custom attributes
            Grid exchangeCustomAttributes = new Grid();
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute1 = new Label(), textBoxTemplate1ExchangeCustomAttribute1 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute2 = new Label(), textBoxTemplate1ExchangeCustomAttribute2 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute3 = new Label(), textBoxTemplate1ExchangeCustomAttribute3 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute4 = new Label(), textBoxTemplate1ExchangeCustomAttribute4 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute5 = new Label(), textBoxTemplate1ExchangeCustomAttribute5 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute6 = new Label(), textBoxTemplate1ExchangeCustomAttribute6 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute7 = new Label(), textBoxTemplate1ExchangeCustomAttribute7 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute8 = new Label(), textBoxTemplate1ExchangeCustomAttribute8 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute9 = new Label(), textBoxTemplate1ExchangeCustomAttribute9 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute10 = new Label(), textBoxTemplate1ExchangeCustomAttribute10 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute11 = new Label(), textBoxTemplate1ExchangeCustomAttribute11 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute12 = new Label(), textBoxTemplate1ExchangeCustomAttribute12 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute13 = new Label(), textBoxTemplate1ExchangeCustomAttribute13 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute14 = new Label(), textBoxTemplate1ExchangeCustomAttribute14 = new TextBox());
            AddGridRow(exchangeCustomAttributes, lebalCustomAttribute15 = new Label(), textBoxTemplate1ExchangeCustomAttribute15 = new TextBox());

            // Tasks: Exchange unified messaging
            LabelExchangeUMPIN = new Label();
            TextBoxExchangeUMPIN = new TextBox();
            CheckBoxExchangeUMPINExpired = new CheckBox();
            Grid exchangeUmGrid = new Grid();
            AddGridRow(exchangeUmGrid, LabelExchangeUMPIN, TextBoxExchangeUMPIN);
            AddGridRow(exchangeUmGrid, null, CheckBoxExchangeUMPINExpired);
            tabItemExchangeUm = new TabItem();

            tabControlExchange = new TabControl();
            AddTab(tabControlExchange, tabItemTask2, grid6);
            AddTab(tabControlExchange, new TabItem(), grid14);
            AddTab(tabControlExchange, new TabItem(), grid12);
            AddTab(tabControlExchange, new TabItem(), exchangeCustomAttributes);
            AddTab(tabControlExchange, tabItemExchangeUm, exchangeUmGrid);
            tabItemTaskExchange = new TabItem();

            // Tasks: Lync
            checkBoxLyncDisableLyncAccount = new CheckBox();
            checkBoxLyncDisableLyncAccount.Checked += checkBoxLyncDisableLyncAccount_Checked;
            stackPanelLync = Vertical(checkBoxLyncDisableLyncAccount);
            tabItemTaskLync = new TabItem();

            // Tasks: file operations
            checkBoxFileMoveHomeFolder = new CheckBox();
            checkBoxFileMoveHomeFolder.Checked += checkBoxFileMoveHomeFolder_Checked;
            textBoxMoveHomeFolderTo = new TextBox();
            buttonFormatHelp = NewButton(buttonFormatHelp_Click);
            stackPanelCopyHomeFolderTo = Horizontal(textBoxMoveHomeFolderTo, buttonFormatHelp);
            checkBoxFileRemoveHomeFolder = new CheckBox();
            checkBoxFileRemoveHomeFolder.Checked += checkBoxFileRemoveHomeFolder_Checked;
            checkBoxFileTakeOwnershipHomeFolder = new CheckBox();
            textBlockTakeOwnerShip = new TextBlock();
            checkBoxCopyProfilePathto = new CheckBox();
            checkBoxCopyProfilePathto.Checked += checkBoxCopyProfilePathto_Checked;
            textBoxCopyProfilePathto = new TextBox();
            buttonFormatHelp1 = NewButton(buttonFormatHelp_Click);
            stackPanelCopyProfileTo = Horizontal(textBoxCopyProfilePathto, buttonFormatHelp1);
            checkBoxFileRemoveProfilePath = new CheckBox();
            checkBoxFileRemoveProfilePath.Checked += checkBoxFileRemoveProfilePath_Checked;
            checkBoxFileTakeOwnershipProfileFolder = new CheckBox();
            checkBoxFileRunCustomScripts = new CheckBox();
            checkBoxFileRunCustomScripts.Checked += checkBoxFileRunCustomScripts_Checked;
            textBoxTasksFileScriptPath = new TextBox();
            buttonFileBrowse = NewButton(buttonFileBrowse_Click);
            groupBoxCustomScriptPath = new GroupBox { Content = Horizontal(textBoxTasksFileScriptPath, buttonFileBrowse) };
            radioButtonFileSamAccountName = new CheckBox();
            textBlockCustom = new TextBlock();
            textBoxFileScriptArgument = new TextBox();
            groupBoxFileScriptArgument = new GroupBox { Content = Horizontal(radioButtonFileSamAccountName, textBlockCustom, textBoxFileScriptArgument) };
            textBlock8 = new TextBlock();
            comboBoxTemplate1CustomScriptRunAt = new ComboBox();
            groupBoxScriptSequence = new GroupBox { Content = Horizontal(textBlock8, comboBoxTemplate1CustomScriptRunAt) };
            groupboxRunCustomScript = new GroupBox
            {
                Content = Vertical(checkBoxFileRunCustomScripts, groupBoxCustomScriptPath, groupBoxFileScriptArgument, groupBoxScriptSequence)
            };
            stackPanelCustomScript = Vertical(groupboxRunCustomScript);
            checkBoxCopyCustomFolderPathto = new CheckBox();
            checkBoxCopyCustomFolderPathto.Checked += checkBoxCopyCustomFolderFrom_Checked;
            textBoxCopyCustomFolderFrom = new TextBox();
            buttonFormatHelp3 = NewButton(buttonFormatHelp_Click);
            textBoxCopyCustomFolderTo = new TextBox();
            buttonFormatHelp4 = NewButton(buttonFormatHelp_Click);
            checkBoxFileRemoveCustomerFolderSource = new CheckBox();
            checkBoxFileRemoveCustomerFolderSource.Checked += checkBoxFileRemoveCustomFolder_Checked;
            checkBoxFileTakeOwnershipCustomFolder = new CheckBox();
            stackPanelCustomFolder = Vertical(checkBoxCopyCustomFolderPathto,
                Horizontal(textBoxCopyCustomFolderFrom, buttonFormatHelp3),
                Horizontal(textBoxCopyCustomFolderTo, buttonFormatHelp4),
                checkBoxFileRemoveCustomerFolderSource, checkBoxFileTakeOwnershipCustomFolder);
            tabItemTaskFileOPeration = new TabItem();

            // Tasks: Office 365 account
            textBlockTaskConfigOffice365ResetPassword = new Label();
            textBoxTaskConfigOffice365ResetPassword = new PasswordBox();
            checkBoxTaskConfigOffice365RemoveUser = new CheckBox();
            checkBoxTaskConfigOffice365RemoveLicense = new CheckBox();
            Grid office365AccountGrid = new Grid();
            AddGridRow(office365AccountGrid, textBlockTaskConfigOffice365ResetPassword, textBoxTaskConfigOffice365ResetPassword);
            AddGridRow(office365AccountGrid, null, checkBoxTaskConfigOffice365RemoveUser);
            AddGridRow(office365AccountGrid, null, checkBoxTaskConfigOffice365RemoveLicense);
            tabItemTask1 = new TabItem();

            // Tasks: Office 365 mailbox
            checkBoxTaskConfigOffice365ClearOOO = new CheckBox();
            checkBoxTaskConfigOffice365HideUserFromGAL = new CheckBox();
            checkBoxTaskConfigOffice365CovertToSharedMailbox = new CheckBox();
            checkBoxTaskConfigOffice365CovertToSharedMailbox.Unchecked += checkBoxTaskConfigOffice365CovertToSharedMailbox_Checked;
            checkBoxTaskConfigOffice365CovertToSharedMailbox.Checked += checkBoxTaskConfigOffice365CovertToSharedMailbox_Checked;
            textBlockTaskConfigOffice365ChangeDLOwner = new TextBlock();
            textBoxTaskConfigOffice365ChangeDLOwnerto = new TextBox();
            buttonOffice365ChangeOwnerToLookup = NewButton(buttonOffice365ChangeOwnerToLookup_Click);
            stackPanelChangeOwnerShip = Horizontal(textBoxTaskConfigOffice365ChangeDLOwnerto, buttonOffice365ChangeOwnerToLookup);
            checkBoxTaskConfigOffice365RemoveFromAllDLs = new CheckBox();
            checkBoxTaskConfigOffice365RemoveCalendarItems = new CheckBox();
            textBlockExchangeOnlinePowerShell = new TextBlock();
            radioOfficeForwardEmailToManager = new RadioButton();
            radioOfficeForwardEmailTo = new RadioButton();
            textBoxTaskConfigOffice365ForwardEmailTo = new TextBox();
            buttonTaskConfigOffice365ForwardEmailToLookup = NewButton(buttonTaskConfigOffice365ForwardEmailToLookup_Click);
            stackPanelForwardEmailTo = Horizontal(textBoxTaskConfigOffice365ForwardEmailTo, buttonTaskConfigOffice365ForwardEmailToLookup);
            textBlockTaskConfigOffice365SetOOOto = new TextBlock();
            textBoxTaskConfigOffice365SetOOOto = new TextBox();
            stackPanelSetOO = Horizontal(textBoxTaskConfigOffice365SetOOOto);
            grid11 = new Grid();
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365ClearOOO);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365HideUserFromGAL);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365CovertToSharedMailbox);
            AddGridRow(grid11, textBlockTaskConfigOffice365ChangeDLOwner, stackPanelChangeOwnerShip);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365RemoveFromAllDLs);
            AddGridRow(grid11, null, checkBoxTaskConfigOffice365RemoveCalendarItems);
            AddGridRow(grid11, null, textBlockExchangeOnlinePowerShell);
            AddGridRow(grid11, null, radioOfficeForwardEmailToManager);
            AddGridRow(grid11, radioOfficeForwardEmailTo, stackPanelForwardEmailTo);
            AddGridRow(grid11, textBlockTaskConfigOffice365SetOOOto, stackPanelSetOO);

            // Tasks: Office 365 custom attributes
            office365CustomAttributesContainer = new Grid();
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute1 = new Label(), textBoxTemplate1Office365CustomAttribute1 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute2 = new Label(), textBoxTemplate1Office365CustomAttribute2 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute3 = new Label(), textBoxTemplate1Office365CustomAttribute3 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute4 = new Label(), textBoxTemplate1Office365CustomAttribute4 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute5 = new Label(), textBoxTemplate1Office365CustomAttribute5 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute6 = new Label(), textBoxTemplate1Office365CustomAttribute6 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute7 = new Label(), textBoxTemplate1Office365CustomAttribute7 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute8 = new Label(), textBoxTemplate1Office365CustomAttribute8 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute9 = new Label(), textBoxTemplate1Office365CustomAttribute9 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute10 = new Label(), textBoxTemplate1Office365CustomAttribute10 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute11 = new Label(), textBoxTemplate1Office365CustomAttribute11 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute12 = new Label(), textBoxTemplate1Office365CustomAttribute12 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute13 = new Label(), textBoxTemplate1Office365CustomAttribute13 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute14 = new Label(), textBoxTemplate1Office365CustomAttribute14 = new TextBox());
            AddGridRow(office365CustomAttributesContainer, Office365CustomAttribute15 = new Label(), textBoxTemplate1Office365CustomAttribute15 = new TextBox());

            tabControl1 = new TabControl();
            AddTab(tabControl1, tabItemTask1, office365AccountGrid);
            AddTab(tabControl1, new TabItem(), grid11);
            AddTab(tabControl1, new TabItem(), office365CustomAttributesContainer);
            grid10 = new Grid();
            AddGridRow(grid10, null, tabControl1);
            tabItemTaskOffice365 = new TabItem();

            // Tasks: SalesForce
            checkBoxSalesForceDisableUser = new CheckBox();
            textBlocksalesforceusername = new Label();
            textBoxSalesForce_Username = new TextBox();
            tabItemTaskSalesForce = new TabItem();

            tabControlTasks = new TabControl();
            tabControlTasks.SelectionChanged += tabControlTasks_SelectionChanged;
            AddTab(tabControlTasks, tabItemTaskActiveDirectory, tabControl3);
            AddTab(tabControlTasks, tabItemTaskExchange, tabControlExchange);
            AddTab(tabControlTasks, tabItemTaskLync, stackPanelLync);
            AddTab(tabControlTasks, tabItemTaskFileOPeration, Vertical(checkBoxFileMoveHomeFolder, stackPanelCopyHomeFolderTo,
                checkBoxFileRemoveHomeFolder, checkBoxFileTakeOwnershipHomeFolder, textBlockTakeOwnerShip,
                checkBoxCopyProfilePathto, stackPanelCopyProfileTo, checkBoxFileRemoveProfilePath, checkBoxFileTakeOwnershipProfileFolder,
                stackPanelCustomScript, stackPanelCustomFolder));
            AddTab(tabControlTasks, tabItemTaskOffice365, grid10);
            AddTab(tabControlTasks, tabItemTaskSalesForce, Vertical(checkBoxSalesForceDisableUser, Horizontal(textBlocksalesforceusername, textBoxSalesForce_Username)));
            expanderUserConfig = new Expander { Content = tabControlTasks };

            // Users
            textBlockSamAccountName = new Label();
            buttonAddUserItem = NewButton(buttonAddUserItem_Click);
            buttonDeleteUserItem = NewButton(buttonDeleteUserItem_Click);
            listboxUsers = new ListBox();
            groupBoxuserconfig = new GroupBox
            {
                Content = Vertical(textBlockSamAccountName, Horizontal(buttonAddUserItem, buttonDeleteUserItem), listboxUsers)
            };
            checkBoxADAccount = new CheckBox();
            checkBoxADAccount.Checked += checkBoxADAccount_Checked;
            checkBoxExchangeMailbox = new CheckBox();
            checkBoxExchangeMailbox.Checked += checkBoxExchangeMailbox_Checked;
            checkBoxLyncAccount = new CheckBox();
            checkBoxLyncAccount.Checked += checkBoxLyncAccount_Checked;
            checkBoxFileOperations = new CheckBox();
            checkBoxOffice365 = new CheckBox();
            checkBoxSalesForce = new CheckBox();
            checkBoxSalesForce.Checked += checkBoxSalesForce_Checked;
            wrapPanel1 = Horizontal(checkBoxADAccount, checkBoxExchangeMailbox, checkBoxLyncAccount, checkBoxFileOperations, checkBoxOffice365, checkBoxSalesForce);
            buttonTermUser = NewButton(buttonTermUser_Click);
            buttonScheduleTermUser = NewButton(buttonScheduleTermUser_Click);

            topParentPanel = Vertical(templatePanel, expanderEnvironmentConfig, expanderUserConfig, groupBoxuserconfig, wrapPanel1,
                Horizontal(buttonTermUser, buttonScheduleTermUser));

            DockPanel root = new DockPanel();
            DockPanel.SetDock(menu1, Dock.Top);
            DockPanel.SetDock(progressBar1, Dock.Bottom);
            DockPanel.SetDock(statusBar1, Dock.Bottom);
            Fill(root, menu1, statusBar1, progressBar1, new ScrollViewer { Content = topParentPanel });
            Content = root;
        }

        /// <summary>
        /// Returns a MenuItem with only the click handler attached, and no header set.
        /// </summary>
        private static MenuItem NewMenuItem(RoutedEventHandler click)
        {
            // A fresh item each call, so one handler can back several items.
            MenuItem item = new MenuItem();
            item.Click += click;
            return item;
        }

        /// <summary>
        /// Returns a Button with only the click handler attached. Passing the same handler twice,
        /// as the format-help buttons do, gives distinct buttons sharing one handler.
        /// </summary>
        private static Button NewButton(RoutedEventHandler click)
        {
            Button button = new Button();
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Children are laid out left to right in argument order. For example, Horizontal(a, b, c)
        /// puts a leftmost.
        /// </summary>
        private static StackPanel Horizontal(params UIElement[] children)
        {
            // Orientation must be set explicitly here, because StackPanel defaults to vertical.
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            Fill(panel, children);
            return panel;
        }

        /// <summary>
        /// Relies on the StackPanel default orientation, which is vertical, so children stack top
        /// to bottom in argument order.
        /// </summary>
        private static StackPanel Vertical(params UIElement[] children)
        {
            StackPanel panel = new StackPanel();
            Fill(panel, children);
            return panel;
        }

        /// <summary>
        /// Appends children in argument order, which decides stacking order for StackPanels and
        /// docking order for DockPanels.
        /// </summary>
        private static void Fill(Panel panel, params UIElement[] children)
        {
            foreach (UIElement child in children)
            {
                // WPF throws ArgumentNullException for a null child and InvalidOperationException
                // for a child that already has a parent, so each control may be passed here once.
                panel.Children.Add(child);
            }
        }

        /// <summary>
        /// Tabs appear in call order, because each one is appended after the existing items.
        /// </summary>
        private static void AddTab(TabControl tabControl, TabItem tabItem, UIElement content)
        {
            // Content is set before the tab is added. Either order renders the same.
            tabItem.Content = content;
            tabControl.Items.Add(tabItem);
        }

        /// <summary>
        /// Appends one auto-height row to a grid with a label column and a value column. When
        /// either side is null, the other spans both columns; if both are null, the row is empty.
        /// For example, grid9's first call passes only a label, so that label occupies row 0 across
        /// both columns.
        /// </summary>
        private static void AddGridRow(Grid grid, UIElement label, UIElement value)
        {
            // Columns are created only on the first call, so later rows reuse them. A grid that
            // already has columns is left unchanged.
            if (grid.ColumnDefinitions.Count == 0)
            {
                // The label column sizes to its widest label, and the star column gives the values
                // the remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // The count is taken before the row is added, so it equals the new row's index. After
            // two calls, for example, the count is 2 and the third row gets index 2.
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            if (label != null)
            {
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 0);
                // A label with no value spans both columns, so a long heading is not clipped to
                // the label column.
                if (value == null)
                {
                    Grid.SetColumnSpan(label, 2);
                }
                grid.Children.Add(label);
            }

            if (value != null)
            {
                Grid.SetRow(value, row);
                // A value with no label starts at column 0 and spans both columns, so full-width
                // controls such as check boxes and group boxes line up with the labels.
                Grid.SetColumn(value, label == null ? 0 : 1);
                if (label == null)
                {
                    Grid.SetColumnSpan(value, 2);
                }
                grid.Children.Add(value);
            }
        }
    }
}
