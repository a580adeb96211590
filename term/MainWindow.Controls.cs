/*
 * Creates every main-window control as a field initializer and wires their events, so all controls
 * exist as soon as a MainWindow is constructed, before any layout runs. The fields cover a menu
 * and status bar, a template selector, environment settings tabs for each system, task tabs for
 * each system, and a user list with per-system checkboxes and buttons to run or schedule the work.
 * InitializeComponent subscribes handlers on whichever instance each field holds at that moment
 * and then calls LayoutComponent. A field reassigned afterwards therefore carries none of these
 * handlers, while the old control stays wired. A single BackgroundWorker carries the DoWork,
 * ProgressChanged and RunWorkerCompleted handlers.
 */
using System.ComponentModel;
using System.Management.Automation;
using System.Security.Principal;
using System.Timers;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Gmail.v1;
using Google.Apis.Drive.v3;
using Google.Apis.Calendar.v3;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using System.DirectoryServices;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Linq.Expressions;
using System.Windows.Shell;
using SelvaTor;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// DoWork runs on a thread-pool thread, so code there must not touch any control declared
        /// below; WPF controls belong to the thread that created them and throw when used from
        /// another. ProgressChanged and RunWorkerCompleted are raised through the
        /// SynchronizationContext captured by RunWorkerAsync, which puts them back on the UI
        /// thread. RunWorkerAsync throws while IsBusy is true, and ProgressChanged fires only when
        /// WorkerReportsProgress is true.
        /// </summary>
        internal BackgroundWorker backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Creating a MenuItem does not attach it to any menu; the items below only appear under
        /// menu1 once they are added to its Items or to another item's Items.
        /// </summary>
        internal Menu menu1 = new Menu();
        /// <summary>
        /// Each menu item has its own Click handler, so the items can be regrouped or reordered in
        /// the menu without changing their behavior.
        /// </summary>
        internal MenuItem menuItemSaveConfiguration = new MenuItem();
        internal MenuItem menuItemExit = new MenuItem();
        internal MenuItem menuItemAutoDeprovisioning = new MenuItem();
        internal MenuItem menuItemShowHideSystems = new MenuItem();
        internal MenuItem MenuItemUICustomizations = new MenuItem();
        internal MenuItem menuItemRunAs = new MenuItem();
        internal MenuItem menuItemSmtpSetting = new MenuItem();
        internal MenuItem menuItemLogSetting = new MenuItem();
        internal MenuItem menuItemSupport = new MenuItem();
        internal MenuItem menuItemAbout = new MenuItem();
        /// <summary>
        /// menuitemLicense is wired to menuitemLicense_Click and menuItemUpdate to
        /// updateMenu_Click, so handler names do not always follow field names; search the wiring
        /// in InitializeComponent rather than guessing from a field name.
        /// </summary>
        internal MenuItem menuitemLicense = new MenuItem();
        internal MenuItem menuItemUpdate = new MenuItem();
        internal ProgressBar progressBar1 = new ProgressBar();
        /// <summary>
        /// The type is written with its full namespace because System.Windows.Controls.Primitives
        /// is not imported; StatusBar lives in that namespace, not in System.Windows.Controls.
        /// </summary>
        internal System.Windows.Controls.Primitives.StatusBar statusBar1 = new System.Windows.Controls.Primitives.StatusBar();
        internal TextBlock textBlockStatus = new TextBlock();
        internal StackPanel topParentPanel = new StackPanel();
        /// <summary>
        /// The add, remove, rename and duplicate template buttons each have their own Click
        /// handler, and none of them is linked to comboBoxTemplateSelection by this wiring.
        /// </summary>
        internal Button buttonTemplateAdd = new Button();
        internal Button buttonTemplateRemove = new Button();
        internal Button buttonTemplateRename = new Button();
        internal Button buttonTemplateDuplicate = new Button();
        /// <summary>
        /// SelectionChanged fires on changes made from code as well as on user picks. Setting
        /// SelectedIndex or SelectedItem, or removing the selected entry from Items, runs
        /// comboBoxTemplateSelection_SelectionChanged, so code that refills this list triggers the
        /// handler too.
        /// </summary>
        internal ComboBox comboBoxTemplateSelection = new ComboBox();
        internal Button buttonTemplateSearch = new Button();
        /// <summary>
        /// templateToolButton is the only control whose Click goes to the generically named
        /// Button_Click.
        /// </summary>
        internal Button templateToolButton = new Button();
        /// <summary>
        /// Collapsing an Expander only hides its content; the controls inside are still the same
        /// field instances and keep their values, so code can read them whether the expander is
        /// open or closed.
        /// </summary>
        internal Expander expanderEnvironmentConfig = new Expander();
        /// <summary>
        /// SelectionChanged is a bubbling routed event. If LayoutComponent nests ComboBoxes,
        /// ListBoxes or TabControls inside these tabs, their selection changes also reach
        /// tabControlEnvironmentConfig_SelectionChanged, where e.OriginalSource tells which control
        /// raised it.
        /// </summary>
        internal TabControl tabControlEnvironmentConfig = new TabControl();
        internal TabItem tabItemEnvActiveDirectory = new TabItem();
        internal Grid grid1 = new Grid();
        /// <summary>
        /// Despite its textBlock prefix, this is declared as a Label, so its text is set through
        /// Content rather than Text; the same holds for every other Label field with a textBlock
        /// prefix below.
        /// </summary>
        internal Label textBlockEnvironmentConfigADDomain = new Label();
        internal StackPanel stackPaneladDomainName = new StackPanel();
        /// <summary>
        /// TextChanged fires on each edit and also on every Text assignment from code, so filling
        /// this box programmatically runs textBoxEnvironmentConfigADDomain_TextChanged as well.
        /// </summary>
        internal TextBox textBoxEnvironmentConfigADDomain = new TextBox();
        internal Button buttonActiveDirectoryDomainLookup = new Button();
        internal Label textBlockEnvironmentConfigADOU = new Label();
        internal StackPanel stackPaneladTermedUserOu = new StackPanel();
        internal TextBox textBoxEnvironmentConfigADOU = new TextBox();
        internal Button buttonActiveDirectoryOULookup = new Button();
        internal Label textBlockEnvironmentConfigADPassword = new Label();
        /// <summary>
        /// Despite its name, this is a PasswordBox: the value is read through Password or
        /// SecurePassword, Password cannot be data-bound because it is not a dependency property,
        /// and changes raise PasswordChanged instead of TextChanged.
        /// </summary>
        internal PasswordBox textBoxEnvironmentConfigADPassword = new PasswordBox();
        internal TabItem tabItemEnvExchange = new TabItem();
        internal Grid grid2 = new Grid();
        internal Label textBlockEnvironmentConfigExchangeVersion = new Label();
        /// <summary>
        /// Its SelectionChanged runs comboBoxEnvironmentConfigExchangeVersion_SelectionChanged and,
        /// if the combo box sits inside tabControlEnvironmentConfig, the same event then bubbles to
        /// that tab control's handler.
        /// </summary>
        internal ComboBox comboBoxEnvironmentConfigExchangeVersion = new ComboBox();
        internal Label textBlockEnvironmentConfigExchangeServer = new Label();
        internal Label textBlockEnvironmentconfigExchange2007 = new Label();
        internal StackPanel stackPanelExchangeServer = new StackPanel();
        internal TextBox textBoxEnvironmentConfigExchangeServer = new TextBox();
        /// <summary>
        /// Only its handler, button4_Click, identifies this button; it is declared among the
        /// Exchange server controls next to textBoxEnvironmentConfigExchangeServer.
        /// </summary>
        internal Button button4 = new Button();
        internal GroupBox groupBoxResourceMailboxes = new GroupBox();
        internal Button buttonResourceMailboxLookup = new Button();
        /// <summary>
        /// The resource mailbox group has a text box plus three buttons (lookup, add and remove),
        /// each with its own Click handler; comboBoxEnvironmentConfigExchangeResourceMailboxes has
        /// no handler of its own in this wiring.
        /// </summary>
        internal TextBox textBoxEnvironmentConfigResourceMailboxesAdd = new TextBox();
        internal Button buttonEnvironmentConfigExchangeResourceMailboxes = new Button();
        internal ComboBox comboBoxEnvironmentConfigExchangeResourceMailboxes = new ComboBox();
        internal Button buttonEnvironmentConfigExchangeResourceMailboxesRemove = new Button();
        internal TabItem tabItemEnvLync = new TabItem();
        internal StackPanel stackPanelLynserver = new StackPanel();
        internal TextBlock textBlockEnvironmentConfigLyncServer = new TextBlock();
        internal TextBox textBoxEnvironmentConfigLyncServer = new TextBox();
        internal Button buttonLync2010ServerLookup = new Button();
        internal TabItem tabItemEnvFileOperation = new TabItem();
        internal Grid grid4 = new Grid();
        /// <summary>
        /// InitializeComponent attaches no handler to this checkbox, so toggling it runs no code
        /// from this wiring.
        /// </summary>
        internal CheckBox checkBoxFileExportUserSettingsToXML = new CheckBox();
        internal TabItem tabItemEnvOffice365 = new TabItem();
        internal TabControl tabControlOffice365 = new TabControl();
        internal TabItem tabItemEnvOffice365Account = new TabItem();
        internal Grid grid9 = new Grid();
        internal Label textBlockOffice365Admin = new Label();
        internal Label textBlockEnvConfigOffice365UPNsuffix = new Label();
        internal TextBox textBoxEnvConfigOffice365UPNsuffix = new TextBox();
        internal Button buttonTemplate1Office365UPNSuffixLookup = new Button();
        internal Button buttonTemplate1Office365OAuth = new Button();
        internal TextBlock textBlockAdminConsent = new TextBlock();
        /// <summary>
        /// Checked and Unchecked both go to checkBoxCloudOnly_Checked, so the handler runs on both
        /// transitions and can tell them apart only by reading IsChecked. Indeterminate is not
        /// hooked; it is reachable only if IsThreeState is set.
        /// </summary>
        internal CheckBox checkBoxCloudOnly = new CheckBox();
        internal Label textBlockOffice365Mode = new Label();
        /// <summary>
        /// Mode changes run comboBoxTemplate1Office365Mode_SelectionChanged. The hybrid server box
        /// and its lookup and test buttons sit next to this combo box, each button with its own
        /// handler.
        /// </summary>
        internal ComboBox comboBoxTemplate1Office365Mode = new ComboBox();
        internal Label textBlockOffice365HybridServer = new Label();
        internal TextBox textBoxTemplate1Office365HybridExchangeServer = new TextBox();
        internal StackPanel panelOffice365TestRemoteServer = new StackPanel();
        /// <summary>
        /// This lookup button is wired to buttonTemplate1Office365ExchangeHybridLookup_Click, a
        /// name that differs from the field's.
        /// </summary>
        internal Button buttonTemplate1Office365HybridLookup = new Button();
        internal Button buttonTemplate1Office365HybridTest = new Button();
        internal StackPanel stackPanelAzure = new StackPanel();
        internal TextBlock textBlockOffice365AzureEnvironment = new TextBlock();
        internal ComboBox comboBoxTemplate1Office365AzureEnvironment = new ComboBox();
        internal TabItem tabItemEnvOffice365Macro = new TabItem();
        internal TextBlock textBlockTemplate1Office365UserAccountFormat = new TextBlock();
        internal TextBox textBoxEnvConfigOffice365UPNMacro = new TextBox();
        /// <summary>
        /// This button uses buttonUPNFormatHelp_Click, not the buttonFormatHelp_Click handler
        /// shared by the file and PST path help buttons.
        /// </summary>
        internal Button buttonOffice365FormatHelp = new Button();
        /// <summary>
        /// This lookup button is wired to buttonTemplate1Office365UPNLookup_Click, whose casing
        /// differs from the field name.
        /// </summary>
        internal Button buttonTemplate1Office365UpnLookup = new Button();
        internal TabItem tabItemEnvSalesForce = new TabItem();
        internal TextBlock t1extBlock2 = new TextBlock();
        internal TextBlock textBlockSalesForce_AdminUserName = new TextBlock();
        internal TextBox textBoxSalesForce_AdminUserName = new TextBox();
        internal TextBlock text1BlockSalesForce_AdminPassword = new TextBlock();
        /// <summary>
        /// Another PasswordBox: the Salesforce admin password is read through Password, and only
        /// PasswordChanged reports edits.
        /// </summary>
        internal PasswordBox PasswordBoxSalesForce_AdminPassword = new PasswordBox();
        internal TextBlock textBlockSalesForce_AdminSecurityToken = new TextBlock();
        internal TextBox textBoxSalesForce_AdminSecurityToken = new TextBox();
        internal TabItem tabItemEnvGoogle = new TabItem();
        internal TabControl tabControlGoogleEnvConfig = new TabControl();
        internal TabItem tabItemEnvGoogleAccount = new TabItem();
        internal TextBlock textBlockEnvConfigGoogleDomain = new TextBlock();
        internal TextBox textBoxEnvConfigGoogleDomain = new TextBox();
        internal TextBlock textBlockEnvConfigGoogleKeyFile = new TextBlock();
        /// <summary>
        /// The key file path is kept in a plain TextBox next to buttonEnvConfigGoogleBrowseKeyFile,
        /// so a path can be either typed or picked through that button.
        /// </summary>
        internal TextBox textBoxEnvConfigGoogleServiceAccountKeyFilePath = new TextBox();
        internal Button buttonEnvConfigGoogleBrowseKeyFile = new Button();
        internal TextBlock textBlockEnvConfigGoogleDelegatedAdminEmail = new TextBlock();
        internal TextBox textBoxEnvConfigGoogleDelegatedAdminEmail = new TextBox();
        /// <summary>
        /// Test connection, setup wizard and browse each have their own Click handler.
        /// textBlockEnvConfigGoogleTestResult and textBlockEnvConfigGoogleDwdNote have no events
        /// wired here.
        /// </summary>
        internal Button buttonEnvConfigGoogleTestConnection = new Button();
        internal Button buttonEnvConfigGoogleSetupWizard = new Button();
        internal TextBlock textBlockEnvConfigGoogleTestResult = new TextBlock();
        internal TextBlock textBlockEnvConfigGoogleDwdNote = new TextBlock();
        internal TabItem tabItemEnvGooglePrimaryEmailFormat = new TabItem();
        internal TextBlock textBlockEnvConfigGooglePrimaryEmailFormat = new TextBlock();
        internal TextBox textBoxTemplate1GooglePrimaryEmailFormat = new TextBox();
        internal Button buttonTemplate1GooglePrimaryEmailFormatLookup = new Button();
        internal Expander expanderUserConfig = new Expander();
        /// <summary>
        /// tabControlTasks_SelectionChanged receives selection events bubbling up from the nested
        /// tabControl3, tabControlExchange and tabControl1, and from any ComboBox or ListBox placed
        /// inside the task tabs, not only from its own tab switches.
        /// </summary>
        internal TabControl tabControlTasks = new TabControl();
        internal TabItem tabItemTaskActiveDirectory = new TabItem();
        internal TabControl tabControl3 = new TabControl();
        internal TabItem tabItem1 = new TabItem();
        internal Grid grid5 = new Grid();
        /// <summary>
        /// Among the Active Directory task checkboxes, reset password and move to the termed-users
        /// OU have only a Checked handler, remove account has both Checked and Unchecked, and
        /// disable, remove group membership and clear manager have none.
        /// </summary>
        internal CheckBox checkBoxDisableADaccount = new CheckBox();
        internal CheckBox checkBoxResetActiveDirectoryPassword = new CheckBox();
        internal CheckBox checkBoxMoveUserstoTermedUsersOU = new CheckBox();
        internal CheckBox checkBoxRemoveADGroupMembership = new CheckBox();
        internal CheckBox checkBoxClearADManagerField = new CheckBox();
        /// <summary>
        /// This checkbox has separate Checked and Unchecked handlers, so both transitions run code,
        /// unlike the reset-password and move-OU checkboxes above, where clearing the box runs
        /// nothing from this wiring.
        /// </summary>
        internal CheckBox checkBoxUserConfigRemoveActiveDirectoryAccount = new CheckBox();
        internal StackPanel stackPanelDescription = new StackPanel();
        internal TextBlock textBlockDescription = new TextBlock();
        /// <summary>
        /// The description and notes operation combo boxes have no handler of their own, but their
        /// SelectionChanged still bubbles to any enclosing Selector or TabControl handler.
        /// </summary>
        internal ComboBox comboBoxTemplate1DescriptionOperation = new ComboBox();
        internal TextBox textBoxDescription = new TextBox();
        internal StackPanel stackPanelNotes = new StackPanel();
        internal TextBlock textBlockNotes = new TextBlock();
        internal ComboBox comboBoxTemplate1NotesOperation = new ComboBox();
        internal TextBox textBoxNotes = new TextBox();
        internal TabItem tabItemGroups = new TabItem();
        internal Grid grid13 = new Grid();
        internal GroupBox groupBox1 = new GroupBox();
        internal DockPanel dockPanel1 = new DockPanel();
        /// <summary>
        /// Selection changes in this ListBox also bubble as SelectionChanged to
        /// tabControlTasks_SelectionChanged if the list sits inside that tab control.
        /// </summary>
        internal ListBox listBoxADgroups = new ListBox();
        internal Button buttonSelectADGroups = new Button();
        internal TabItem tabItemAdAttrib = new TabItem();
        /// <summary>
        /// Only comboBoxAdAttributeName has a SelectionChanged handler; the value text box and the
        /// action combo box have none, and the add and delete buttons each have their own Click
        /// handler.
        /// </summary>
        internal ComboBox comboBoxAdAttributeName = new ComboBox();
        internal TextBox textBoxAdAttributeValue = new TextBox();
        internal ComboBox comboBoxAdAttributeAction = new ComboBox();
        internal Button buttonAddItem = new Button();
        internal Button buttonDeleteItem = new Button();
        internal ListBox listboxAttrItems = new ListBox();
        internal TabItem tabItemTaskExchange = new TabItem();
        internal TabControl tabControlExchange = new TabControl();
        internal TabItem tabItemTask2 = new TabItem();
        internal Grid grid6 = new Grid();
        internal Label textBlockExchangeChangeDistributionListOwnershipTo = new Label();
        internal StackPanel stackPanelChangeDistributionOwner = new StackPanel();
        internal TextBox textBoxDistributionListOwnership = new TextBox();
        internal Button buttonExchange2010ListOwnershipLookup = new Button();
        /// <summary>
        /// The hide and unhide checkboxes each have a separate Checked handler and no Unchecked
        /// handler, so clearing either one runs no code from this wiring.
        /// </summary>
        internal CheckBox checkBoxExchangeHideFromGlobalAddressList = new CheckBox();
        internal CheckBox checkBoxExchangeUnHideFromGlobalAddressList = new CheckBox();
        internal Label textBlockExchangeSetOutOfOfficeTo = new Label();
        internal TextBox textBoxExchangeSetOutofOfficeTo = new TextBox();
        internal CheckBox checkBoxRemoveCalendarItems = new CheckBox();
        internal CheckBox checkBoxExchangeClearOutofOfficeMessage = new CheckBox();
        internal GroupBox groupBoxCancelMeetings = new GroupBox();
        /// <summary>
        /// checkBoxCancelMeetings has no handler here; only the dry-run button next to it has one,
        /// buttonExchangeCencelMeetingDryRun_Click.
        /// </summary>
        internal CheckBox checkBoxCancelMeetings = new CheckBox();
        internal TextBlock textBlockMeetingCancellationMessage = new TextBlock();
        internal TextBox textBoxMeetingCancelationMessage = new TextBox();
        internal Button buttonExchangeCencelMeetingDryRun = new Button();
        internal TextBlock textBlock9 = new TextBlock();
        internal Grid grid14 = new Grid();
        internal GroupBox groupBoxMoveMailboxTo = new GroupBox();
        internal TextBox textBoxMoveMailboxTo = new TextBox();
        internal Button buttontextBoxMoveMailboxToLookup = new Button();
        internal GroupBox groupBoxUserconfigFullaccesspermission = new GroupBox();
        /// <summary>
        /// This checkbox has separate Checked and Unchecked handlers, so both transitions run code.
        /// </summary>
        internal CheckBox checkBoxUserconfigGrantFullaccesspermissiontomanager = new CheckBox();
        internal TextBox textBoxuserconfiggrantfullaccesspermissionto = new TextBox();
        internal Button buttonExchange2010GrantFullAccessPermissionToLookup = new Button();
        internal CheckBox checkBoxTemplate1ExchangeAutoMapping = new CheckBox();
        internal GroupBox groupBoxEmailForwarding = new GroupBox();
        /// <summary>
        /// WPF makes RadioButtons without a GroupName mutually exclusive only among siblings in the
        /// same parent panel, so whether this pair excludes each other depends on where
        /// LayoutComponent places them.
        /// </summary>
        internal RadioButton radioForwardEmailToManager = new RadioButton();
        internal Separator separator1 = new Separator();
        internal RadioButton radioExchangeForwardEmailTo = new RadioButton();
        internal TextBox textBoxExchangeForwardEmailto = new TextBox();
        internal Button buttonExchange2010ForwardEmailToLookup = new Button();
        /// <summary>
        /// Disable mailbox has both Checked and Unchecked handlers, unlike the export and clear
        /// checkboxes that follow, which have none.
        /// </summary>
        internal CheckBox checkBoxExchangeDisableMailbox = new CheckBox();
        internal CheckBox checkBoxExchangeExportMailboxToPST = new CheckBox();
        internal CheckBox checkBoxExchangeExportArchiveMailboxToPST = new CheckBox();
        internal CheckBox checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions = new CheckBox();
        /// <summary>
        /// This checkbox has no handler; the lookup button beside it is wired to
        /// buttonExchange2010AcceptOnlyFromLookup_Click.
        /// </summary>
        internal CheckBox checkBoxExchangeAcceptMessageOnlyFrom = new CheckBox();
        internal StackPanel stackPanelacceptMessageOnlyFrom = new StackPanel();
        internal TextBox textBoxExchangeAcceptMessageOnlyFrom = new TextBox();
        internal Button buttonExchange2010AcceptMessageOnlyFrom = new Button();
        internal Label textBlockEnvironmentConfigExchangePSTExportPath = new Label();
        internal StackPanel stackPanelPstExportPath = new StackPanel();
        internal TextBox textBoxEnvironmentConfigExchangePSTExportPath = new TextBox();
        /// <summary>
        /// buttonFormatHelp, buttonFormatHelp1, buttonFormatHelp2, buttonFormatHelp3 and
        /// buttonFormatHelp4 all share buttonFormatHelp_Click, so that handler can only tell them
        /// apart through its sender argument.
        /// </summary>
        internal Button buttonFormatHelp2 = new Button();
        internal TextBlock textBlockExportExchange2010 = new TextBlock();
        internal Grid grid12 = new Grid();
        internal GroupBox groupBoxActiveSyncDevices = new GroupBox();
        internal CheckBox checkBoxExchangeRemoveMobiblePhonePartership = new CheckBox();
        internal CheckBox checkBoxExchangePerformaRemoteWipe = new CheckBox();
        internal GroupBox groupBoxMailboxFeatures = new GroupBox();
        internal CheckBox checkBoxDisableOutlookWebApp = new CheckBox();
        internal CheckBox checkBoxDisableExchangeActiveSync = new CheckBox();
        internal CheckBox checkBoxDisableMAPI = new CheckBox();
        internal CheckBox checkBoxDisablePOP3 = new CheckBox();
        internal CheckBox checkBoxDisableIMAP4 = new CheckBox();
        /// <summary>
        /// Fifteen Label and TextBox pairs for Exchange custom attributes follow, numbered 1 to 15
        /// with the lebal prefix on the labels; none has a handler.
        /// </summary>
        internal Label lebalCustomAttribute1 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute1 = new TextBox();
        internal Label lebalCustomAttribute2 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute2 = new TextBox();
        internal Label lebalCustomAttribute3 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute3 = new TextBox();
        internal Label lebalCustomAttribute4 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute4 = new TextBox();
        internal Label lebalCustomAttribute5 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute5 = new TextBox();
        internal Label lebalCustomAttribute6 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute6 = new TextBox();
        internal Label lebalCustomAttribute7 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute7 = new TextBox();
        internal Label lebalCustomAttribute8 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute8 = new TextBox();
        internal Label lebalCustomAttribute9 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute9 = new TextBox();
        internal Label lebalCustomAttribute10 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute10 = new TextBox();
        internal Label lebalCustomAttribute11 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute11 = new TextBox();
        internal Label lebalCustomAttribute12 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute12 = new TextBox();
        internal Label lebalCustomAttribute13 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute13 = new TextBox();
        internal Label lebalCustomAttribute14 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute14 = new TextBox();
        internal Label lebalCustomAttribute15 = new Label();
        internal TextBox textBoxTemplate1ExchangeCustomAttribute15 = new TextBox();
        internal TabItem tabItemExchangeUm = new TabItem();
        /// <summary>
        /// The UM PIN is entered in a plain TextBox, so it is read through Text;
        /// CheckBoxExchangeUMPINExpired has no handler.
        /// </summary>
        internal Label LabelExchangeUMPIN = new Label();
        internal TextBox TextBoxExchangeUMPIN = new TextBox();
        internal CheckBox CheckBoxExchangeUMPINExpired = new CheckBox();
        internal TabItem tabItemTaskLync = new TabItem();
        internal StackPanel stackPanelLync = new StackPanel();
        /// <summary>
        /// checkBoxLyncDisableLyncAccount has a Checked handler only.
        /// </summary>
        internal CheckBox checkBoxLyncDisableLyncAccount = new CheckBox();
        internal TabItem tabItemTaskFileOPeration = new TabItem();
        /// <summary>
        /// Among the file operation checkboxes, move home folder, remove home folder, copy profile,
        /// remove profile and run custom scripts have only Checked handlers, and the take-ownership
        /// checkboxes have none.
        /// </summary>
        internal CheckBox checkBoxFileMoveHomeFolder = new CheckBox();
        internal StackPanel stackPanelCopyHomeFolderTo = new StackPanel();
        internal TextBox textBoxMoveHomeFolderTo = new TextBox();
        internal Button buttonFormatHelp = new Button();
        internal CheckBox checkBoxFileRemoveHomeFolder = new CheckBox();
        internal CheckBox checkBoxFileTakeOwnershipHomeFolder = new CheckBox();
        internal TextBlock textBlockTakeOwnerShip = new TextBlock();
        internal CheckBox checkBoxCopyProfilePathto = new CheckBox();
        internal StackPanel stackPanelCopyProfileTo = new StackPanel();
        internal TextBox textBoxCopyProfilePathto = new TextBox();
        internal Button buttonFormatHelp1 = new Button();
        internal CheckBox checkBoxFileRemoveProfilePath = new CheckBox();
        internal CheckBox checkBoxFileTakeOwnershipProfileFolder = new CheckBox();
        internal StackPanel stackPanelCustomScript = new StackPanel();
        internal GroupBox groupboxRunCustomScript = new GroupBox();
        internal CheckBox checkBoxFileRunCustomScripts = new CheckBox();
        internal GroupBox groupBoxCustomScriptPath = new GroupBox();
        internal TextBox textBoxTasksFileScriptPath = new TextBox();
        internal Button buttonFileBrowse = new Button();
        internal GroupBox groupBoxFileScriptArgument = new GroupBox();
        /// <summary>
        /// Despite its radio prefix, this is declared as a CheckBox, so it toggles on its own and
        /// has none of the group exclusivity a RadioButton would have.
        /// </summary>
        internal CheckBox radioButtonFileSamAccountName = new CheckBox();
        internal TextBlock textBlockCustom = new TextBlock();
        internal TextBox textBoxFileScriptArgument = new TextBox();
        internal GroupBox groupBoxScriptSequence = new GroupBox();
        internal TextBlock textBlock8 = new TextBlock();
        /// <summary>
        /// The run-at combo box has no handler of its own; its SelectionChanged still bubbles to
        /// any enclosing Selector or TabControl handler.
        /// </summary>
        internal ComboBox comboBoxTemplate1CustomScriptRunAt = new ComboBox();
        internal StackPanel stackPanelCustomFolder = new StackPanel();
        /// <summary>
        /// This checkbox is wired to checkBoxCopyCustomFolderFrom_Checked, whose name refers to the
        /// source box rather than the copy-to field.
        /// </summary>
        internal CheckBox checkBoxCopyCustomFolderPathto = new CheckBox();
        internal TextBox textBoxCopyCustomFolderFrom = new TextBox();
        internal Button buttonFormatHelp3 = new Button();
        internal TextBox textBoxCopyCustomFolderTo = new TextBox();
        internal Button buttonFormatHelp4 = new Button();
        /// <summary>
        /// This checkbox is wired to checkBoxFileRemoveCustomFolder_Checked, whose name differs
        /// from the field's.
        /// </summary>
        internal CheckBox checkBoxFileRemoveCustomerFolderSource = new CheckBox();
        internal CheckBox checkBoxFileTakeOwnershipCustomFolder = new CheckBox();
        internal TabItem tabItemTaskOffice365 = new TabItem();
        internal Grid grid10 = new Grid();
        internal TabControl tabControl1 = new TabControl();
        internal TabItem tabItemTask1 = new TabItem();
        internal Label textBlockTaskConfigOffice365ResetPassword = new Label();
        /// <summary>
        /// The Office 365 reset password is a PasswordBox, read through Password rather than Text.
        /// </summary>
        internal PasswordBox textBoxTaskConfigOffice365ResetPassword = new PasswordBox();
        internal CheckBox checkBoxTaskConfigOffice365RemoveUser = new CheckBox();
        internal CheckBox checkBoxTaskConfigOffice365RemoveLicense = new CheckBox();
        internal Grid grid11 = new Grid();
        internal CheckBox checkBoxTaskConfigOffice365ClearOOO = new CheckBox();
        internal CheckBox checkBoxTaskConfigOffice365HideUserFromGAL = new CheckBox();
        /// <summary>
        /// Checked and Unchecked both go to
        /// checkBoxTaskConfigOffice365CovertToSharedMailbox_Checked, which has to read IsChecked to
        /// know which transition happened.
        /// </summary>
        internal CheckBox checkBoxTaskConfigOffice365CovertToSharedMailbox = new CheckBox();
        internal TextBlock textBlockTaskConfigOffice365ChangeDLOwner = new TextBlock();
        internal StackPanel stackPanelChangeOwnerShip = new StackPanel();
        internal TextBox textBoxTaskConfigOffice365ChangeDLOwnerto = new TextBox();
        internal Button buttonOffice365ChangeOwnerToLookup = new Button();
        internal CheckBox checkBoxTaskConfigOffice365RemoveFromAllDLs = new CheckBox();
        internal CheckBox checkBoxTaskConfigOffice365RemoveCalendarItems = new CheckBox();
        internal TextBlock textBlockExchangeOnlinePowerShell = new TextBlock();
        /// <summary>
        /// The same GroupName and parent-panel rule applies to this Office 365 forwarding radio
        /// pair as to the Exchange pair above.
        /// </summary>
        internal RadioButton radioOfficeForwardEmailToManager = new RadioButton();
        internal RadioButton radioOfficeForwardEmailTo = new RadioButton();
        internal StackPanel stackPanelForwardEmailTo = new StackPanel();
        internal TextBox textBoxTaskConfigOffice365ForwardEmailTo = new TextBox();
        internal Button buttonTaskConfigOffice365ForwardEmailToLookup = new Button();
        internal TextBlock textBlockTaskConfigOffice365SetOOOto = new TextBlock();
        internal StackPanel stackPanelSetOO = new StackPanel();
        internal TextBox textBoxTaskConfigOffice365SetOOOto = new TextBox();
        internal Grid office365CustomAttributesContainer = new Grid();
        /// <summary>
        /// Fifteen Label and TextBox pairs for Office 365 custom attributes follow, numbered 1 to
        /// 15; the labels carry no type prefix and none of the pairs has a handler.
        /// </summary>
        internal Label Office365CustomAttribute1 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute1 = new TextBox();
        internal Label Office365CustomAttribute2 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute2 = new TextBox();
        internal Label Office365CustomAttribute3 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute3 = new TextBox();
        internal Label Office365CustomAttribute4 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute4 = new TextBox();
        internal Label Office365CustomAttribute5 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute5 = new TextBox();
        internal Label Office365CustomAttribute6 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute6 = new TextBox();
        internal Label Office365CustomAttribute7 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute7 = new TextBox();
        internal Label Office365CustomAttribute8 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute8 = new TextBox();
        internal Label Office365CustomAttribute9 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute9 = new TextBox();
        internal Label Office365CustomAttribute10 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute10 = new TextBox();
        internal Label Office365CustomAttribute11 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute11 = new TextBox();
        internal Label Office365CustomAttribute12 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute12 = new TextBox();
        internal Label Office365CustomAttribute13 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute13 = new TextBox();
        internal Label Office365CustomAttribute14 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute14 = new TextBox();
        internal Label Office365CustomAttribute15 = new Label();
        internal TextBox textBoxTemplate1Office365CustomAttribute15 = new TextBox();
        internal TabItem tabItemTaskSalesForce = new TabItem();
        internal CheckBox checkBoxSalesForceDisableUser = new CheckBox();
        internal Label textBlocksalesforceusername = new Label();
        internal TextBox textBoxSalesForce_Username = new TextBox();
        internal TabItem tabItemTaskGoogle = new TabItem();
        internal Grid gridGoogleTasks = new Grid();
        /// <summary>
        /// The Google task checkboxes have no handlers at all; only the lookup buttons on this tab
        /// are wired, each to its own Click handler.
        /// </summary>
        internal CheckBox checkBoxTaskConfigGoogleSuspendUser = new CheckBox();
        internal CheckBox checkBoxTaskConfigGoogleDisableContactSharing = new CheckBox();
        internal CheckBox checkBoxTaskConfigGoogleIsMoveUserToOU = new CheckBox();
        internal TextBox textBoxTaskConfigGoogleMoveUserToOU = new TextBox();
        internal Button buttonTaskConfigGoogleMoveUserToOU = new Button();
        internal CheckBox checkBoxTaskConfigGoogleRemoveFromAllGroups = new CheckBox();
        internal CheckBox checkBoxTaskConfigGoogleMdmRemoteWipe = new CheckBox();
        internal CheckBox checkBoxTaskConfigGoogleMdmWipeAccount = new CheckBox();
        internal CheckBox checkBoxTaskConfigGoogleCancelFutureMeetings = new CheckBox();
        internal CheckBox checkBoxTaskConfigGoogleDeleteUser = new CheckBox();
        internal TextBlock textBlockTaskConfigGoogleForwardEmailTo = new TextBlock();
        internal TextBox textBoxTaskConfigGoogleForwardEmailTo = new TextBox();
        internal Button buttonTaskConfigGoogleForwardEmailTo = new Button();
        internal TextBlock textBlockTaskConfigGoogleOutOfOfficeReply = new TextBlock();
        internal TextBox textBoxTaskConfigGoogleOutOfOfficeReply = new TextBox();
        internal TextBlock textBlockTaskConfigGoogleDelegateEmail = new TextBlock();
        internal TextBox textBoxTaskConfigGoogleDelegateEmail = new TextBox();
        internal Button buttonTaskConfigGoogleDelegateEmail = new Button();
        internal TextBlock textBlockTaskConfigGoogleTransferDriveDocsTo = new TextBlock();
        internal TextBox textBoxTaskConfigGoogleTransferDriveDocsTo = new TextBox();
        internal Button buttonTaskConfigGoogleTransferDriveDocsTo = new Button();
        internal TextBlock textBlockTaskConfigGoogleGroupOwnershipTo = new TextBlock();
        internal TextBox textBoxTaskConfigGoogleGroupOwnershipTo = new TextBox();
        internal Button buttonTaskConfigGoogleGroupOwnershipTo = new Button();
        internal TextBlock textBlockTaskConfigGoogleDelegateCalendarTo = new TextBlock();
        internal TextBox textBoxTaskConfigGoogleDelegateCalendarTo = new TextBox();
        internal Button buttonTaskConfigGoogleDelegateCalendarTo = new Button();
        internal TextBlock textBlockTaskConfigGoogleMoveAliasTo = new TextBlock();
        internal TextBox textBoxTaskConfigGoogleMoveAliasTo = new TextBox();
        internal Button buttonTaskConfigGoogleMoveAliasTo = new Button();
        internal GroupBox groupBoxuserconfig = new GroupBox();
        internal Label textBlockSamAccountName = new Label();
        internal Button buttonAddUserItem = new Button();
        internal Button buttonDeleteUserItem = new Button();
        /// <summary>
        /// Items in listboxUsers are added and removed through buttonAddUserItem_Click and
        /// buttonDeleteUserItem_Click; the list itself has no handler.
        /// </summary>
        internal ListBox listboxUsers = new ListBox();
        internal StackPanel wrapPanel1 = new StackPanel();
        /// <summary>
        /// The AD, Exchange, Lync, Google and Salesforce checkboxes have only a Checked handler,
        /// while checkBoxFileOperations and checkBoxOffice365 have none, so unchecking any of them
        /// runs no code from this wiring.
        /// </summary>
        internal CheckBox checkBoxADAccount = new CheckBox();
        internal CheckBox checkBoxExchangeMailbox = new CheckBox();
        internal CheckBox checkBoxLyncAccount = new CheckBox();
        internal CheckBox checkBoxFileOperations = new CheckBox();
        internal CheckBox checkBoxOffice365 = new CheckBox();
        internal CheckBox checkBoxGoogle = new CheckBox();
        internal CheckBox checkBoxSalesForce = new CheckBox();
        /// <summary>
        /// The run, schedule and scheduled-tasks buttons each have their own Click handler.
        /// </summary>
        internal Button buttonTermUser = new Button();
        internal Button buttonScheduleTermUser = new Button();
        internal Button buttonScheduledZTermTasks = new Button();

        /// <summary>
        /// Attaches handlers, then LayoutComponent puts the controls in the window. Every control field above already exists because field
        /// initializers run before any constructor body, so no subscription here meets a null. Each
        /// call adds a new subscription, so this must run once per window: a second call makes
        /// every handler fire twice. Window_Loaded and Window_Closing are hooked here too, so they
        /// depend on this call.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += Window_Loaded;
            Closing += Window_Closing;

            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;

            menuItemSaveConfiguration.Click += MenuItem_ClickSaveConfiguration;
            menuItemExit.Click += MenuItem_ClickExit;
            menuItemAutoDeprovisioning.Click += MenuItem_Auto_Deprovisioning_Click;
            menuItemShowHideSystems.Click += MenuItemShowHideSystems_Click;
            MenuItemUICustomizations.Click += MenuItemUICustomizations_Click;
            menuItemRunAs.Click += MenuItem_ClickRunAs;
            menuItemSmtpSetting.Click += MenuItem_SMTP_Setting;
            menuItemLogSetting.Click += MenuItem_Log_Setting;
            menuItemSupport.Click += MenuItem_Click_Support;
            menuItemAbout.Click += MenuItem_ClickAbout;
            menuitemLicense.Click += menuitemLicense_Click;
            menuItemUpdate.Click += updateMenu_Click;

            buttonTemplateAdd.Click += buttonTemplateAdd_Click;
            buttonTemplateRemove.Click += buttonTemplateRemove_Click;
            buttonTemplateRename.Click += buttonTemplateRename_Click;
            buttonTemplateDuplicate.Click += buttonTemplateDuplicate_Click;
            comboBoxTemplateSelection.SelectionChanged += comboBoxTemplateSelection_SelectionChanged;
            buttonTemplateSearch.Click += buttonTemplateSearch_Click;
            templateToolButton.Click += Button_Click;

            tabControlEnvironmentConfig.SelectionChanged += tabControlEnvironmentConfig_SelectionChanged;
            textBoxEnvironmentConfigADDomain.TextChanged += textBoxEnvironmentConfigADDomain_TextChanged;
            buttonActiveDirectoryDomainLookup.Click += buttonActiveDirectoryDomainLookup_Click;
            buttonActiveDirectoryOULookup.Click += buttonActiveDirectoryOULookup_Click;
            comboBoxEnvironmentConfigExchangeVersion.SelectionChanged += comboBoxEnvironmentConfigExchangeVersion_SelectionChanged;
            button4.Click += button4_Click;
            buttonResourceMailboxLookup.Click += buttonResourceMailboxLookup_Click;
            buttonEnvironmentConfigExchangeResourceMailboxes.Click += buttonEnvironmentConfigExchangeResourceMailboxes_Click;
            buttonEnvironmentConfigExchangeResourceMailboxesRemove.Click += buttonEnvironmentConfigExchangeResourceMailboxesRemove_Click;
            buttonLync2010ServerLookup.Click += buttonLync2010ServerLookup_Click;
            buttonTemplate1Office365UPNSuffixLookup.Click += buttonTemplate1Office365UPNSuffixLookup_Click;
            buttonTemplate1Office365OAuth.Click += buttonTemplate1Office365OAuth_Click;
            checkBoxCloudOnly.Checked += checkBoxCloudOnly_Checked;
            checkBoxCloudOnly.Unchecked += checkBoxCloudOnly_Checked;
            comboBoxTemplate1Office365Mode.SelectionChanged += comboBoxTemplate1Office365Mode_SelectionChanged;
            buttonTemplate1Office365HybridLookup.Click += buttonTemplate1Office365ExchangeHybridLookup_Click;
            buttonTemplate1Office365HybridTest.Click += buttonTemplate1Office365HybridTest_Click;
            buttonOffice365FormatHelp.Click += buttonUPNFormatHelp_Click;
            buttonTemplate1Office365UpnLookup.Click += buttonTemplate1Office365UPNLookup_Click;
            buttonEnvConfigGoogleBrowseKeyFile.Click += buttonEnvConfigGoogleBrowseKeyFile_Click;
            buttonEnvConfigGoogleTestConnection.Click += buttonEnvConfigGoogleTestConnection_Click;
            buttonEnvConfigGoogleSetupWizard.Click += buttonEnvConfigGoogleSetupWizard_Click;
            buttonTemplate1GooglePrimaryEmailFormatLookup.Click += buttonTemplate1GooglePrimaryEmailFormatLookup_Click;

            tabControlTasks.SelectionChanged += tabControlTasks_SelectionChanged;
            checkBoxResetActiveDirectoryPassword.Checked += checkBoxResetActiveDirectoryPassword_Checked;
            checkBoxMoveUserstoTermedUsersOU.Checked += checkBoxMoveUserstoTermedUsersOU_Checked;
            checkBoxUserConfigRemoveActiveDirectoryAccount.Checked += checkBoxUserConfigRemoveActiveDirectoryAccount_Checked;
            checkBoxUserConfigRemoveActiveDirectoryAccount.Unchecked += checkBoxUserConfigRemoveActiveDirectoryAccount_Unchecked;
            buttonSelectADGroups.Click += buttonSelectADGroups_Click;
            comboBoxAdAttributeName.SelectionChanged += comboBoxAdAttributeName_SelectionChanged;
            buttonAddItem.Click += buttonAddItem_Click;
            buttonDeleteItem.Click += buttonDeleteItem_Click;

            buttonExchange2010ListOwnershipLookup.Click += buttonExchange2010ListOwnershipLookup_Click;
            checkBoxExchangeHideFromGlobalAddressList.Checked += checkBoxExchangeHideFromGlobalAddressList_Checked;
            checkBoxExchangeUnHideFromGlobalAddressList.Checked += checkBoxExchangeUnhideFromGlobalAddressList_Checked;
            checkBoxRemoveCalendarItems.Checked += checkBoxRemoveCalendarItems_Checked;
            buttonExchangeCencelMeetingDryRun.Click += buttonExchangeCencelMeetingDryRun_Click;
            buttontextBoxMoveMailboxToLookup.Click += buttontextBoxMoveMailboxToLookup_Click;
            checkBoxUserconfigGrantFullaccesspermissiontomanager.Checked += checkBoxUserconfigGrantFullaccesspermissiontomanager_Checked;
            checkBoxUserconfigGrantFullaccesspermissiontomanager.Unchecked += checkBoxUserconfigGrantFullaccesspermissiontomanager_Unchecked;
            buttonExchange2010GrantFullAccessPermissionToLookup.Click += buttonExchange2010GrantFullAccessPermissionToLookup_Click;
            buttonExchange2010ForwardEmailToLookup.Click += buttonExchange2010ForwardEmailToLookup_Click;
            checkBoxExchangeDisableMailbox.Checked += checkBoxExchangeDisableMailbox_Checked;
            checkBoxExchangeDisableMailbox.Unchecked += checkBoxExchangeDisableMailbox_Unchecked;
            buttonExchange2010AcceptMessageOnlyFrom.Click += buttonExchange2010AcceptOnlyFromLookup_Click;
            buttonFormatHelp2.Click += buttonFormatHelp_Click;

            checkBoxLyncDisableLyncAccount.Checked += checkBoxLyncDisableLyncAccount_Checked;

            checkBoxFileMoveHomeFolder.Checked += checkBoxFileMoveHomeFolder_Checked;
            buttonFormatHelp.Click += buttonFormatHelp_Click;
            checkBoxFileRemoveHomeFolder.Checked += checkBoxFileRemoveHomeFolder_Checked;
            checkBoxCopyProfilePathto.Checked += checkBoxCopyProfilePathto_Checked;
            buttonFormatHelp1.Click += buttonFormatHelp_Click;
            checkBoxFileRemoveProfilePath.Checked += checkBoxFileRemoveProfilePath_Checked;
            checkBoxFileRunCustomScripts.Checked += checkBoxFileRunCustomScripts_Checked;
            buttonFileBrowse.Click += buttonFileBrowse_Click;
            checkBoxCopyCustomFolderPathto.Checked += checkBoxCopyCustomFolderFrom_Checked;
            buttonFormatHelp3.Click += buttonFormatHelp_Click;
            buttonFormatHelp4.Click += buttonFormatHelp_Click;
            checkBoxFileRemoveCustomerFolderSource.Checked += checkBoxFileRemoveCustomFolder_Checked;

            checkBoxTaskConfigOffice365CovertToSharedMailbox.Unchecked += checkBoxTaskConfigOffice365CovertToSharedMailbox_Checked;
            checkBoxTaskConfigOffice365CovertToSharedMailbox.Checked += checkBoxTaskConfigOffice365CovertToSharedMailbox_Checked;
            buttonOffice365ChangeOwnerToLookup.Click += buttonOffice365ChangeOwnerToLookup_Click;
            buttonTaskConfigOffice365ForwardEmailToLookup.Click += buttonTaskConfigOffice365ForwardEmailToLookup_Click;

            buttonTaskConfigGoogleMoveUserToOU.Click += buttonTaskConfigGoogleMoveUserToOU_Click;
            buttonTaskConfigGoogleForwardEmailTo.Click += buttonTaskConfigGoogleForwardEmailTo_Click;
            buttonTaskConfigGoogleDelegateEmail.Click += buttonTaskConfigGoogleDelegateEmail_Click;
            buttonTaskConfigGoogleTransferDriveDocsTo.Click += buttonTaskConfigGoogleTransferDriveDocsTo_Click;
            buttonTaskConfigGoogleGroupOwnershipTo.Click += buttonTaskConfigGoogleGroupOwnershipTo_Click;
            buttonTaskConfigGoogleDelegateCalendarTo.Click += buttonTaskConfigGoogleDelegateCalendarTo_Click;
            buttonTaskConfigGoogleMoveAliasTo.Click += buttonTaskConfigGoogleMoveAliasTo_Click;

            buttonAddUserItem.Click += buttonAddUserItem_Click;
            buttonDeleteUserItem.Click += buttonDeleteUserItem_Click;
            checkBoxADAccount.Checked += checkBoxADAccount_Checked;
            checkBoxExchangeMailbox.Checked += checkBoxExchangeMailbox_Checked;
            checkBoxLyncAccount.Checked += checkBoxLyncAccount_Checked;
            checkBoxGoogle.Checked += checkBoxGoogle_Checked;
            checkBoxSalesForce.Checked += checkBoxSalesForce_Checked;
            buttonTermUser.Click += buttonTermUser_Click;
            buttonScheduleTermUser.Click += buttonScheduleTermUser_Click;
            buttonScheduledZTermTasks.Click += buttonScheduledZTermTasks_Click;
            LayoutComponent();
        }
    }
}
