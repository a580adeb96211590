/*
 * Builds the main window entirely in code. InitializeComponent sets the window's size, hooks
 * window events and registers a progress-reporting BackgroundWorker as a resource. It then lays
 * out a DockPanel holding a menu, a template bar, a status bar and a three-column grid. The column
 * builders call one tab builder per system, and each tab builder creates its controls through a
 * few static factory helpers, stores them in the internal fields declared above and wires their
 * events to named handlers. AddRow places each label, field and optional button into a
 * three-column row. The fields stay null until InitializeComponent has run, and it must run only
 * once per window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace FenroNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Control references filled in by the Create methods below. Being internal, they can be
        /// read by any code in the assembly, and each one is null until InitializeComponent has
        /// built it.
        /// </summary>
        internal Menu menu1;
        internal MenuItem menuitemabout;
        internal MenuItem OperatingInstructions;
        /// <summary>
        /// The template bar buttons. Each one's content is the Grid field declared right after it,
        /// which CreateGridButton fills with a caption TextBlock.
        /// </summary>
        internal Button buttonTemplateAdd;
        /// <summary>
        /// The grid inside buttonTemplateAdd. Its only child is the Add caption, so code holding
        /// this field can restyle what the button shows without going through the button.
        /// </summary>
        internal Grid backgroundGrid;
        internal Button buttonTemplateRemove;
        internal Grid backgroundGrid1;
        internal Button buttonTemplateRename;
        internal Grid backgroundGrid3;
        internal Button buttonTemplateDuplicate;
        internal Grid backgroundGrid4;
        /// <summary>
        /// Placed between the Duplicate and Search buttons with a fixed width of 250. It gets no
        /// items during construction, so it starts empty with no selection.
        /// </summary>
        internal ComboBox comboBoxTemplateSelection;
        internal Button buttonTemplateSearch;
        internal Grid backgroundGrid5;
        /// <summary>
        /// StatusBar and StatusBarItem come from System.Windows.Controls.Primitives, which is not
        /// imported, so both are written with their full names here and in CreateStatusBar.
        /// </summary>
        internal System.Windows.Controls.Primitives.StatusBar statusBar1;
        internal System.Windows.Controls.Primitives.StatusBarItem StatusBarItem1;
        /// <summary>
        /// Sits in a right-aligned status bar item of its own at 200 by 16 pixels. No range or
        /// value is set here, so it keeps the ProgressBar defaults: Minimum 0, Maximum 100, Value
        /// 0.
        /// </summary>
        internal ProgressBar progressBar1;
        internal TextBlock textBlockTemplate1EnvironmentConfig;
        /// <summary>
        /// Holds the six environment tabs in creation order. Its item indices run from 0 for Active
        /// Directory through 1 Exchange, 2 Lync, 3 Custom script and 4 Office 365 to 5 Salesforce.
        /// </summary>
        internal TabControl tabControlTemplateEnv;
        internal TabItem tabItemEnvAd;
        internal TabControl tabControl4;
        internal TabItem tabItem7;
        internal TextBlock textBlockTemplate1EnvironmentConfigNewUsersADOU;
        internal TextBox textBoxTemplate1EnvironmentConfigADOU;
        internal Button buttonTemplate1EnvironmentConfigADOULookup;
        internal TextBlock textBlockTemplate1ADUPNSuffix;
        internal TextBox textBoxTemplate1ADUPNSuffix;
        internal Button buttonTemplate1ADUPNSuffixLookup;
        internal TextBlock textBlockTemplate1DefaultPassword;
        /// <summary>
        /// Declared as a PasswordBox despite its textBox prefix, so its value is read and written
        /// through Password, not Text.
        /// </summary>
        internal PasswordBox textBoxTemplate1DefaultPassword;
        internal Button buttonTemplate1GeneratePassword;
        internal CheckBox checkBoxTemplate1MustChangePasswordAtNextLogon;
        internal Grid grid3;
        /// <summary>
        /// The four format text boxes, for user account, display name, CN and UPN, sit together
        /// inside grid3, and each one has its own TextChanged handler.
        /// </summary>
        internal TextBlock textBlockTemplate1UserAccountFormat;
        internal TextBox textBoxTemplate1UserAccountFormat;
        internal Button buttonFormatHelp;
        internal TextBlock textBlock12;
        internal TextBox textBoxTemplate1DisplayNameFormat;
        internal TextBlock textBlock29;
        internal TextBox textBoxTemplate1UserCNformat;
        internal TextBlock textBlock30;
        internal TextBox textBoxTemplate1UserUPNformat;
        internal GroupBox groupBox6;
        /// <summary>
        /// This radio button and radioButtonActiveDirectorySpecifyDC share the group name
        /// DomainController, so checking one clears the other. Neither is checked during
        /// construction.
        /// </summary>
        internal RadioButton radioButtonActiveDirectoryDCAutodiscover;
        internal RadioButton radioButtonActiveDirectorySpecifyDC;
        /// <summary>
        /// Shares one row with radioButtonActiveDirectorySpecifyDC, which sits in the label cell,
        /// and with buttonActiveDirectorySpecifyDCLookup in the button cell.
        /// </summary>
        internal TextBox textBoxActiveDirectorySpecifyDC;
        internal Button buttonActiveDirectorySpecifyDCLookup;
        /// <summary>
        /// The second environment tab. Its content is a version combo box above
        /// tabControlTemplate1ExchangeVersion.
        /// </summary>
        internal TabItem tabItemEnvExchange;
        internal TextBlock textBlocktemplate1exchangeversion;
        internal ComboBox comboBoxTemplate1ExchangeVersion;
        /// <summary>
        /// Holds one page per version: index 0 is the 2007 page and index 1 the 2010 page. This is
        /// the same order as the two items in comboBoxTemplate1ExchangeVersion.
        /// </summary>
        internal TabControl tabControlTemplate1ExchangeVersion;
        internal TabItem tabItemExchange2007;
        internal TextBlock textBlockTemplate1Exchange2007ManagedFolderPolicy;
        internal TextBox textBoxTemplate1Exchange2007ManagedFolderPolicy;
        internal Button buttonEx2k7Help;
        internal TextBlock textBlockTemplate1Exchange2007MailboxDatabase;
        internal TextBox textBoxTemplate1Exchange2007MailboxDatabase;
        internal TextBlock textBlockTemplate1Exchange2007ActiveSyncPolicy;
        internal TextBox textBoxTemplate1Exchange2007ActiveSyncPolicy;
        internal Button buttonEx2k7ExampleHelp;
        internal TabItem tabItemExchange2010;
        internal Grid grid4;
        internal TextBlock textBlockTemplate1Exchange2010server;
        internal TextBox textBoxTemplate1Exchange2010server;
        internal TextBlock textBlockTemplate1Exchange2010MailboxDatabase;
        internal TextBox textBoxTemplate1Exchange2010MailboxDatabase;
        internal TextBlock textBlockTemplate1Exchange2010ArchiveDatabase;
        internal TextBox textBoxTemplate1Exchange2010ArchiveDatabase;
        internal TextBlock textBlockTemplate1Exchange2010RetentionPolicy;
        internal TextBox textBoxTemplate1Exchange2010RetentionPolicy;
        internal TextBlock textBlockTemplate1Exchange2010ActiveSyncPolicy;
        internal TextBox textBoxTemplate1Exchange2010ActiveSyncPolicy;
        internal TextBlock textBlockTemplate1Exchange2010ManagedFolderPolicy;
        internal TextBox textBoxTemplate1Exchange2010ManagedFolderPolicy;
        internal Button buttonTemplate1Exchange2010serverLookup;
        internal Button buttonTemplate1Exchange2010MailboxDatabaseLookup;
        internal Button buttonTemplate1Exchange2010ArchiveDatabaseLookup;
        internal Button buttonTemplate1Exchange2010RetentionPolicyLookup;
        internal Button buttonTemplate1Exchange2010ActiveSyncPolicyLookup;
        internal Button buttonTemplate1Exchange2010ManagedFolderPolicyLookup;
        /// <summary>
        /// The third environment tab. All of its rows go straight into the tab's panel, with no
        /// nested tab control or grid.
        /// </summary>
        internal TabItem tabItemEnvLync;
        internal TextBlock textBlockTemplate1LyncFEServer;
        internal TextBox textBoxTemplate1Lync2010FEServer;
        internal TextBlock textBlockTemplate1Lync2010RegistrarPool;
        internal TextBox textBoxTemplate1Lync2010RegistrarPool;
        internal TextBlock textBlockTemplate1Lync2010SipDomain;
        internal TextBox textBoxTemplate1Lync2010SipDomain;
        internal TextBlock textBlockTemplate1Lync2010ConferencingPolicy;
        internal TextBox textBox1Template1Lync2010ConferencingPolicy;
        internal TextBlock textBlockTemplate1LyncExternalAccessPolicy;
        internal TextBox textBoxTemplate1Lync2010ExternalAccessPolicy;
        internal TextBlock textBlockTemplate1Telephony;
        internal TextBlock textBlockTemplate1LyncSIPAddressType;
        internal ComboBox comboBoxTemplate1LyncSipAddressType;
        internal Button buttonTemplate1Lync2010FEServerLookup;
        internal Button buttonTemplate1Lync2010ConferencingPolicyLookup;
        internal Button buttonTemplate1Lync2010ExternalAccessPolicyLookup;
        internal Button buttonTemplate1Lync2010RegistrarPoolLookup;
        internal Button buttonTemplate1Lync2010SipDomainLookup;
        internal TextBlock textBlockTemplate1EnvLyncSIPAddress;
        internal TextBox textBoxTemplate1SIPAddress;
        internal ComboBox comboBoxTemplate1LyncTelephony;
        internal TabItem tabItemEnvCustomScript;
        internal TextBlock textBlocktemplate1customscriptsscriptpath;
        internal TextBox textBoxtemplate1customscriptsscriptpath;
        internal Button buttonCustomScriptsBrowse;
        internal Label label1;
        /// <summary>
        /// The fifth environment tab, with the administrator credentials, the UPN suffix row and
        /// two hyperlinks.
        /// </summary>
        internal TabItem tabItemEnvOffice365;
        internal TextBlock textBlock2;
        internal TextBlock textBlock3;
        internal TextBlock textBlock4;
        internal TextBox textBoxTemplate1Office365AdminID;
        /// <summary>
        /// A PasswordBox, like textBoxTemplate1DefaultPassword,
        /// PasswordBoxSalesForce_AdminPassword, PasswordBoxTemplate1Office365DefaultPassword and
        /// PasswordBoxSalesForce_Password. Code must read all of these through Password.
        /// </summary>
        internal PasswordBox textBoxTemplate1Office365AdminPassword;
        internal TextBlock textBlock5;
        internal TextBlock textBlock6;
        internal TextBlock textBlock7;
        internal TextBlock textBlock9;
        internal TextBox textBoxTemplate1Office365UPN;
        internal Button buttonTemplate1Office365UPNLookup;
        internal TabItem tabItemEnvSaleForce;
        /// <summary>
        /// Text blocks of the Salesforce administrator tab. The ones named textBlo1ck5, te1xtBlock6
        /// and textBl1ock7 are created with empty text and serve as spacers.
        /// </summary>
        internal TextBlock t1extBlock2;
        internal TextBlock textB1lockSalesForce_AdminUserName;
        internal TextBlock text1BlockSalesForce_AdminPassword;
        internal TextBox textBoxSalesForce_AdminUserName;
        internal PasswordBox PasswordBoxSalesForce_AdminPassword;
        internal TextBlock textBlo1ck5;
        internal TextBlock te1xtBlock6;
        internal TextBlock textBl1ock7;
        internal TextBlock textB1lockSalesForce_AdminSecurityToken;
        internal TextBox textBoxSalesForce_AdminSecurityToken;
        internal TextBlock textBlock27;
        /// <summary>
        /// Heading and tab control of the middle column. The tab control gets the six
        /// user-configuration tabs in the same system order as the environment column.
        /// </summary>
        internal TextBlock textBlockTemplate1UserConfig;
        internal TabControl tabControl3TemplateUserConfig;
        internal TabItem tabItemUserAd;
        internal Grid grid5;
        /// <summary>
        /// Nested inside grid5 on the user Active Directory tab. Its pages are General (tabItem5),
        /// then Profile and Attributes; the last two have no fields.
        /// </summary>
        internal TabControl tabControl2;
        internal TabItem tabItem5;
        internal TextBox textBoxTemplate1Office;
        internal TextBlock textBlockTemplate1Office;
        internal TextBox textBoxTemplate1Street;
        internal TextBlock textBlockTemplate1Street;
        internal TextBlock textBlockTemplate1City;
        internal TextBlock textBlockTemplate1State;
        internal TextBlock textBlockTemplate1Zip;
        internal TextBlock textBlockTemplate1Country;
        internal TextBlock textBlockTemplate1Notes;
        internal TextBlock textBlockTemplate1Company;
        internal TextBlock textBlock1Department;
        internal TextBlock textBlockTemplate1Manager;
        internal TextBox textBoxTemplate1City;
        internal TextBox textBoxTemplate1State;
        internal TextBox textBoxTemplate1ZipCode;
        internal TextBox textBoxTemplate1Notes;
        internal TextBox textBoxTemplate1Manager;
        internal TextBox textBoxTemplate1Department;
        internal TextBox textBoxTemplate1Company;
        internal ComboBox comboBoxTemplate1Country;
        /// <summary>
        /// Checkboxes on the General page of the user Active Directory tab. Each takes the field
        /// cell of a row whose label and button cells are empty.
        /// </summary>
        internal CheckBox checkBoxTemplate1AccountDisabled;
        internal CheckBox checkBoxTemplate1ADPasswordneverexpires;
        internal TextBlock textBlockTemplate1Fax;
        internal TextBox textBoxTemplate1Fax;
        internal TextBlock textBlockTemplate1IPphone;
        internal TextBox textBoxTemplate1IPphone;
        internal Button buttonTemplate1OfficeLookup;
        internal Button buttonTemplate1CompanyLookup;
        internal Button buttonTemplate1DepartmentLookup;
        internal Button buttonTemplate1ManagerLookup;
        /// <summary>
        /// The only date control in the window. It is built directly, not through a factory helper,
        /// but with the same 2-pixel margin the text boxes use.
        /// </summary>
        internal DatePicker datePickerActiveDirectoryAccountExpires;
        internal TextBlock textBlock34;
        internal Grid grid8;
        internal GroupBox groupBox2;
        internal TextBlock textBlockProfilePAth;
        internal TextBox textBoxTemplate1ADUserProfilePath;
        internal TextBlock textBlock25;
        internal TextBox textBoxTemplate1ADUserProfileLogonScript;
        /// <summary>
        /// Permission combo box placed in the button column of the profile path row at a fixed
        /// width of 120. comboBoxTemplate1HomeFolderPermission does the same in the home folder
        /// row.
        /// </summary>
        internal ComboBox comboBoxTemplate1ProfilePermission;
        internal GroupBox groupBox3;
        /// <summary>
        /// One of the three buttons in the RemoteAccess group, with
        /// radioButtonTemplate1ADRASAllowAccess and radioButtonTemplate1ADRASThroughPolicy. All
        /// three start unchecked.
        /// </summary>
        internal RadioButton radioTemplate1ADRASDenyAccess;
        internal RadioButton radioButtonTemplate1ADRASAllowAccess;
        internal RadioButton radioButtonTemplate1ADRASThroughPolicy;
        internal GroupBox groupBox4;
        internal TextBlock textBlockTemplate1Connect;
        internal ComboBox comboBoxTemplate1HomeFolderDrive;
        internal TextBlock textBlockTemplate1To;
        internal TextBox textBoxTemplate1HomeFolderPath;
        internal ComboBox comboBoxTemplate1HomeFolderPermission;
        internal Grid grid6;
        internal TextBlock textBlock19;
        internal TextBox textBoxTemplate1ADdepartmentNumber;
        internal Button buttonTemplate1ADdepartmentNumberLookup;
        internal TextBlock textBlock20;
        internal TextBox textBoxTemplate1ADdivision;
        internal Button buttonTemplate1ADdivisionLookup;
        internal TextBlock textBlock21;
        internal TextBox textBoxTemplate1ADemployeeID;
        internal TextBlock textBlock22;
        internal TextBox textBoxTemplate1ADemployeeNumber;
        internal TextBlock textBlock23;
        internal TextBox textBoxTemplate1ADemployeeType;
        internal Button buttonTemplate1ADemployeeTypeLookup;
        internal TextBlock textBlock17;
        internal TextBox textBoxTemplate1ADPhotoPath;
        internal Button buttonTemplate1ADPhotoPath;
        internal TextBlock textBlock18;
        internal TextBlock textBlock24;
        internal TextBox textBoxTemplate1ADWebpage;
        /// <summary>
        /// The user Exchange tab. It holds tabControlUserConfigExchange with pages for General,
        /// Custom attributes and Unified messaging.
        /// </summary>
        internal TabItem tabItemUserExchange;
        internal TabControl tabControlUserConfigExchange;
        internal TabItem tabItemUserConfigExchange;
        internal TextBlock textBlockTemplate1ExchangeDeliveryOptions;
        internal TextBox textBoxTemplate1Forwardto;
        internal TextBlock textBlockTemplate1ExchangeAdditonalSMTP;
        internal CheckBox checkBoxTemplate1delivermessagetoboth;
        internal GroupBox groupBoxTemplate1SendonBehalf;
        internal TextBlock textBlockTemplate1Grantthispermissionto;
        internal TextBox textBoxTemplate1GrantThispermission;
        internal Button buttonTemplate1GrantThispermission;
        internal CheckBox checkBoxTemplate1ExchangeHiddenFromGAL;
        internal TextBlock textBlockTemplate1ExchangeIssueWarningAt;
        internal TextBox textBoxTemplate1ExchangeIssueWarningAt;
        internal TextBlock textBlockTemplate1ExchangeProhibitsendandreceiveat;
        internal TextBox textBoxTemplate1ExchangeProhibitsendandReceiveAt;
        internal TextBlock textBlockTemplate1ExchangeProhibitSendAt;
        internal TextBox textBoxTemplate1ExchangeProhibitSendAt;
        internal GroupBox groupBoxTemplate1FullAccessPermission;
        internal TextBlock textBlockTemplate1Grantfullpermission;
        internal TextBox textBoxTemplate1ExchangeGrantfullaccesspermissionto;
        internal Button buttonTemplate1ExchangeGrantfullaccesspermissionto;
        internal TextBlock TextBlockTemplate1ExchangeKeepDeletedItemsfor;
        internal TextBox textBoxTemplate1ExchangeKeepDeletedItemsfor;
        internal TextBox textBoxTemplate1ExchangeAdditonalSMTP;
        internal TextBlock textBlockForwardTo;
        internal Button buttonTemplate1Forwardto;
        internal TextBlock textBlock26;
        internal TextBox textBoxTemplate1ExchangePrimarySMTP;
        internal Button buttonTemplate1ExchangeAdditonalSMTPLookup;
        internal Button buttonTemplate1ExchangePrimarySMTPLookup;
        internal TabItem tabItemUserConfigExchangeCustomAttributes;
        /// <summary>
        /// Fifteen boxes that the loop in CreateUserExchangeTab labels Custom attribute 1 to 15.
        /// Each box's position in that loop's array decides which number its label shows.
        /// </summary>
        internal TextBox textBoxTemplate1ExchangeCustomAttribute1;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute2;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute3;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute4;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute5;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute6;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute7;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute8;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute9;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute10;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute11;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute12;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute13;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute14;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute15;
        internal TabItem tabItemUserConfigExchangeUnifiedMessaging;
        /// <summary>
        /// Nested on the Unified messaging page. Its two pages are tabItem1, headed General, and
        /// tabITem2, headed Features.
        /// </summary>
        internal TabControl tabControlUM;
        internal TabItem tabItem1;
        /// <summary>
        /// Only its Checked event is wired, so clearing this box runs no handler from this wiring.
        /// </summary>
        internal CheckBox CheckBoxExchangeUMEnabled;
        internal Label LabelUMMailboxPolicy;
        internal Button buttonUMMailboxPolicyLookup;
        internal TextBox TextBoxUMMailboxPolicy;
        internal Label LabelExchangeUMExtension;
        internal TextBox TextBoxExchangeUMExtension;
        internal Label LabelExchangeUMNotifyEmail;
        internal TextBox TextBoxExchangeUMNotifyEmail;
        internal Label LabelExchangeUMPilotNumber;
        internal TextBox TextBoxExchangeUMPilotNumber;
        internal Label LabelExchangeUMPIN;
        internal TextBox TextBoxExchangeUMPIN;
        internal CheckBox CheckBoxExchangeUMPINExpired;
        internal Label LabelExchangeUMSIPResourceIdentifier;
        internal TextBox TextBoxExchangeUMSIPResourceIdentifier;
        internal Label LabelExchangeUMAirSyncNumber;
        internal TextBox TextBoxExchangeUMAirSyncNumber;
        internal Label LabelExchangeUMOperatorNumber;
        internal TextBox TextBoxExchangeUMOperatorNumber;
        internal TabItem tabITem2;
        internal Label LabelExchangeUMUMSMSNotificationOption;
        internal ComboBox ComboBoxUMSMSNotificationOption;
        internal CheckBox CheckBoxExchangeUMAllowUMCallsFromNonUsers;
        internal CheckBox CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled;
        internal CheckBox CheckBoxExchangeUMPlayOnPhoneEnabled;
        internal CheckBox CheckBoxExchangeUMFaxEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages;
        internal CheckBox CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled;
        internal CheckBox CheckBoxExchangeUMMissedCallNotificationEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMSubscriberAccessEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled;
        internal TabItem tabItemUserLync;
        internal TextBlock textBlockTemplate1PINPolicy;
        internal TextBlock textBlockTemplate1LocationPolicy;
        internal TextBlock textBlockTemplate1ClientPolicy;
        internal TextBlock textBlockTemplate1ClientVersionPolicy;
        internal TextBox textBoxTemplate1ClientVersionPolicy;
        internal TextBox textBoxTemplate1PINPolicy;
        internal TextBox textBoxTemplate1LocationPolicy;
        internal TextBox textBoxTemplate1ClientPolicy;
        internal Button buttonTemplate1ClientVersionPolicyLookup;
        internal Button buttonTemplate1PINPolicyLookup;
        internal Button buttonTemplate1LocationPolicyLookup;
        internal Button buttonTemplate1ClientPolicyLookup;
        internal TextBlock textBlockTemplate1DialPlan;
        internal TextBox textBoxTemplate1DialPlan;
        internal Button buttonTemplate1DialPlanLookup;
        internal TextBlock textBlockTemplate1VoicePolicy;
        internal TextBlock textBlockTemplate1LineURI;
        internal TextBlock textBlockTemplate1LineServerURI;
        internal TextBlock textBlockTemplate1PrivateLine;
        internal TextBox textBoxTemplate1VoicePolicy;
        internal Button buttonTemplate1VoicePolicyLookup;
        internal TextBox textBoxTemplate1LineURI;
        internal TextBox textBoxTemplate1LineServerURI;
        internal TextBox textBoxTemplate1PrivateLine;
        internal TextBlock textBlockTemplate1Lync2010ArchivingPolicy;
        internal TextBox textBoxTemplate1Lync2010ArchivingPolicy;
        internal Button buttonTemplate1Lync2010ArchivingPolicyLookup;
        internal Button buttonTemplate1LineURILookup;
        internal TabItem tabItemUserCustomScript;
        internal Grid grid7;
        internal GroupBox groupBoxTemplate1CustomScriptsArgument;
        /// <summary>
        /// The two buttons of the CustomScriptArgument group. Each has a Checked handler and
        /// neither starts checked.
        /// </summary>
        internal RadioButton radioButtonTemplate1CustomScriptSamaccountname;
        internal RadioButton radioButtonTemplate1CustomScripts;
        internal TextBox textBoxTemplate1CustomScriptCustomArgument;
        internal GroupBox groupBox1;
        internal TextBlock textBlock8;
        internal ComboBox comboBoxTemplate1CustomScriptRunAt;
        /// <summary>
        /// The user Office 365 tab and its nested tab control. The Account and Mailbox pages inside
        /// it have no TabItem fields and sit at indices 0 and 1.
        /// </summary>
        internal TabItem tabITemUserOffice365;
        internal TabControl tabControl1;
        internal Grid grid1;
        internal TextBlock textBlocktextBoxTemplate1Office365Office;
        internal TextBlock textBlockTemplate1Office365Fax;
        internal TextBlock textBlockTemplate1Office365Street;
        internal TextBlock textBlockTemplate1Office365City;
        internal TextBlock textBlockTemplate1Office365Department;
        internal TextBlock textBlockTemplate1Office365State;
        internal TextBlock textBlockTemplate1Office365UsageLocation;
        internal TextBlock textBlockTemplate1Office365AlternateEmail;
        internal TextBox textBoxTemplate1Office365AlternateEmail;
        internal ComboBox comboBoxTemplate1Office365UsageLocation;
        internal CheckBox checkBoxTemplate1Office365PasswordNeverExpires;
        internal CheckBox checkBoxTemplate1Office36ForceChangePassword;
        internal TextBox textBoxtextBoxTemplate1Office365Office;
        internal TextBox textBoxTemplate1Office365Fax;
        internal TextBox textBoxTemplate1Office365State;
        internal TextBox textBoxTemplate1Office365Street;
        internal TextBox textBoxTemplate1Office365City;
        internal TextBox textBoxTemplate1Office365Department;
        internal TextBlock textBlockTemplate1Office365Zip;
        internal TextBox textBoxTemplate1Office365Zip;
        internal TextBlock textBlock10;
        internal TextBox textBoxTemplate1Office365AccountSkuId;
        internal TextBlock textBlock11;
        internal PasswordBox PasswordBoxTemplate1Office365DefaultPassword;
        internal Button buttonTemplate1Office365AccountSkuIdLookup;
        internal Grid grid2;
        internal TextBlock textBlockTemplate1Office365ManagerUPN;
        internal TextBox textBoxTemplate1Office365ManagerUPN;
        internal TextBlock textBlockTemplate1Office365AdditionalSMTPAddress;
        internal TextBox textBoxTemplate1Office365AdditionalSMTPAddress;
        internal TextBlock textBlockTemplate1Office365ASPolicy;
        internal TextBox textBoxTemplate1Office365ASPolicy;
        internal TextBlock textBlockTemplate1Office365RententionPolicy;
        internal TextBox textBoxTemplate1Office365RententionPolicy;
        internal TextBlock textBlockTemplate1Office365GrantSendOnBehalfTo;
        internal TextBox textBoxTemplate1Office365GrantSendOnBehalfTo;
        internal TextBlock textBlockTemplate1Office365GrantMailboxPermission;
        internal TextBox textBoxTemplate1GrantMailboxPermissionto;
        internal TextBlock textBlockTemplate1Office365AccessRights;
        internal TextBlock textBlockTemplate1Office365ArchiveMailbox;
        internal TextBlock textBlockTemplate1Office365Forwardto;
        internal TextBox textBoxTemplate1Office365Forwardto;
        internal ComboBox comboBoxTemplate1Office365AccessRights;
        internal CheckBox checkBoxArchiveMailboxEnable;
        internal Button buttonTemplate1Office365ManagerLookup;
        internal Button buttonTemplate1Office365ASPolicyLookup;
        internal Button buttonTemplate1Office365RententionPolicyLookup;
        internal Button buttonTemplate1Office365ForwardtoLookup;
        internal Button buttonTemplate1Office365GrantSendOnBehalfToLookup;
        internal Button buttonTemplate1GrantMailboxPermissionto;
        internal TabItem tabItemUserSalesForce;
        /// <summary>
        /// Nested on the user Salesforce tab. Its pages are tabItem6, headed General, and an
        /// Address and locale page with no field, at index 1.
        /// </summary>
        internal TabControl tabControl3;
        internal TabItem tabItem6;
        internal TextBlock textBlockSalesForce_AliasFormat;
        internal ComboBox comboBoxSalesForce_AliasFormat;
        internal TextBlock textBlockSalesForce_EmailFormat;
        internal ComboBox comboBoxSalesForce_EmailFormat;
        internal TextBlock textBlockSalesForce_UsernameFormat;
        internal ComboBox comboBoxSalesForce_UsernameFormat;
        internal TextBlock textBlockSalesForce_CommunityNicknameFormat;
        internal ComboBox comboBoxSalesForce_CommunityNicknameFormat;
        internal TextBlock textBlockSalesForce_PasswordSetting;
        internal TextBlock textBlockSalesForce_EmployeeNumber;
        internal TextBlock textBlockSalesForce_PhoneExtension;
        internal TextBlock textBlockSalesForce_Password;
        internal TextBlock textBlockSalesForce_CommunityNickname;
        internal TextBlock textBlockSalesForce_Username;
        internal TextBlock textBlockSalesForce_Email;
        internal TextBlock textBlockSalesForce_Alias;
        internal TextBox textBoxSalesForce_Alias;
        internal TextBox textBoxSalesForce_Email;
        internal TextBox textBoxSalesForce_Username;
        internal TextBox textBoxSalesForce_CommunityNickname;
        internal PasswordBox PasswordBoxSalesForce_Password;
        internal TextBox textBoxSalesForce_PhoneExtension;
        internal TextBox textBoxSalesForce_EmployeeNumber;
        internal ComboBox comboBoxSalesForce_PasswordSetting;
        internal TextBlock textBlockSalesForce_Company;
        internal TextBlock textBlockSalesForce_Department;
        internal TextBlock textBlockSalesForce_Division;
        internal TextBlock textBlockSalesForce_Role;
        internal TextBlock textBlockSalesForce_Profile;
        internal TextBlock textBlockSalesForce_Fax;
        internal TextBlock textBlockSalesForce_EmailEncoding;
        internal CheckBox checkBoxSalesForce_ActiveUser;
        internal TextBox textBoxSalesForce_Department;
        internal TextBox textBoxSalesForce_Division;
        internal TextBox textBoxSalesForce_Role;
        internal TextBox textBoxSalesForce_Profile;
        internal TextBox textBoxSalesForce_Fax;
        internal TextBox textBoxSalesForce_Company;
        internal ComboBox comboBoxSalesForce_EmailEncoding;
        internal Button buttonSalesForce_RoleLookup;
        internal Button buttonSalesForce_ProfileLookup;
        internal TextBlock textBlockSalesForce_Street;
        internal TextBlock textBlockSalesForce_City;
        internal TextBlock textBlockSalesForce_State;
        internal TextBlock textBlockSalesForce_Zip;
        internal TextBlock textBlockSalesForce_TimeZone;
        internal TextBlock textBlockSalesForce_Locale;
        internal TextBlock textBlockSalesForce_Language;
        internal TextBlock textBlockSalesForce_Country;
        internal TextBlock textBlockSalesForce_FederationID;
        internal TextBox textBoxSalesForce_Street;
        internal TextBox textBoxSalesForce_City;
        internal TextBox textBoxSalesForce_State;
        internal TextBox textBoxSalesForce_Zip;
        internal TextBox textBoxSalesForce_Country;
        internal TextBox textBoxSalesForce_FederationID;
        internal ComboBox comboBoxSalesForce_TimeZone;
        internal ComboBox comboBoxSalesForce_Locale;
        internal ComboBox comboBoxSalesForce_Language;
        /// <summary>
        /// Group box at the top of the right-hand column that holds the user's name, logon, phone,
        /// title and description rows.
        /// </summary>
        internal GroupBox groupBoxUserINfo;
        /// <summary>
        /// First name, initials, last name and logon name have TextChanged handlers. UPN, display
        /// name, CN, phones, title and description do not.
        /// </summary>
        internal TextBox textBoxTemplate1FirstName;
        internal TextBox textBoxTemplate1Initials;
        internal TextBox textBoxTemplate1SamAccountName;
        internal Button btnVerifySamAccountName;
        internal TextBox textBoxTemplate1UPN;
        internal TextBox textBoxTemplate1DeskPhone;
        internal TextBox textBoxTemplate1Description;
        internal TextBox textBoxTemplate1LastName;
        internal TextBox textBoxTemplate1DisplayName;
        internal TextBox textBoxTemplate1CN;
        internal TextBox textBoxTemplate1MobilePhone;
        internal TextBox textBoxTemplate1Title;
        /// <summary>
        /// Caption, buttons and list for group membership. They sit directly in the scrolling
        /// right-hand column, below the User information group.
        /// </summary>
        internal TextBlock textBlockTemplate1SelectGroupMembership;
        internal Button buttonTemplate1ADGroups;
        internal Button buttonTemplate1Office365Groups;
        /// <summary>
        /// Fixed at 120 pixels high. No items are added here, so it starts empty.
        /// </summary>
        internal ListBox listBoxTemplate1SelectedGroups;
        /// <summary>
        /// Holds the six system checkboxes and wraps them onto more lines when the 360-pixel column
        /// cannot fit them on one.
        /// </summary>
        internal WrapPanel wrapPanelCreateSystems;
        internal CheckBox checkBoxTemplate1ADaccount;
        internal CheckBox checkBoxTemplate1ExchangeMailbox;
        internal CheckBox checkBoxTemplate1LyncAccount;
        internal CheckBox checkBoxRunCustomScript;
        internal CheckBox checkBoxTemplate1CreateOffice365Account;
        internal CheckBox checkBoxTemplate1CreateSalesForceAccount;
        /// <summary>
        /// The last control in the right-hand column. It is 32 pixels high, taller than the
        /// content-sized buttons elsewhere.
        /// </summary>
        internal Button buttonTemplate1CreateAccounts;

        /// <summary>
        /// Sets a 1280 by 860 size and hooks Loaded and Closing. Stores a BackgroundWorker under
        /// the resource key backgroundWorker with WorkerReportsProgress on; without it,
        /// ReportProgress throws InvalidOperationException. The menu, template bar and status bar
        /// are docked before the main grid is added, because the DockPanel fills its last child.
        /// The first two grid columns split the width left of a fixed 360-pixel third column, so at
        /// 1280 wide each gets roughly 460 before borders. A second call would throw from
        /// Resources.Add on the duplicate key.
        /// </summary>
        public void InitializeComponent()
        {
            Title = "Z-Hire";
            Width = 1280;
            Height = 860;
            Loaded += Window_Loaded;
            Closing += Window_Closing;

            System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;
            Resources.Add("backgroundWorker", backgroundWorker);

            DockPanel root = new DockPanel();
            Content = root;

            CreateMenu(root);
            CreateTemplateBar(root);
            CreateStatusBar(root);

            Grid mainGrid = new Grid();
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition());
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(360) });
            root.Children.Add(mainGrid);

            CreateEnvironmentColumn(mainGrid);
            CreateUserConfigColumn(mainGrid);
            CreateUserInfoColumn(mainGrid);
        }

        /// <summary>
        /// Builds five top-level menus, File, View, Templates, Tools and Help, in that order from
        /// left to right. An underscore in a header makes the next letter the access key, so _File
        /// opens with Alt+F.
        /// </summary>
        private void CreateMenu(DockPanel root)
        {
            // Docked to the top before the template bar, so the menu sits above it.
            menu1 = new Menu();
            AddDocked(root, menu1, Dock.Top);

            MenuItem fileMenu = new MenuItem { Header = "_File" };
            // Each entry's Click goes straight to the named handler through CreateMenuItem. None
            // of these items is kept in a field.
            fileMenu.Items.Add(CreateMenuItem("_Save configuration", Click_Save_configuration));
            // E_xit marks the x, so this item is chosen with X rather than E.
            fileMenu.Items.Add(CreateMenuItem("E_xit", MenuItem_ClickExit));
            menu1.Items.Add(fileMenu);

            MenuItem viewMenu = new MenuItem { Header = "_View" };
            // The View menu has this single item.
            viewMenu.Items.Add(CreateMenuItem("Show/Hide systems", MenuItemShowHideSystems_Click));
            menu1.Items.Add(viewMenu);

            MenuItem templatesMenu = new MenuItem { Header = "_Templates" };
            // These four items sit beside the template bar buttons but are wired to their own
            // MenuItem_Click handlers, not to the button handlers.
            templatesMenu.Items.Add(CreateMenuItem("Add template", MenuItem_ClickAddTemplate));
            templatesMenu.Items.Add(CreateMenuItem("Delete template", MenuItem_ClickDeleteTemplate));
            templatesMenu.Items.Add(CreateMenuItem("Rename template", MenuItem_ClickRenameTemplates));
            templatesMenu.Items.Add(CreateMenuItem("Duplicate template", MenuItem_ClickDuplicateTemplates));
            menu1.Items.Add(templatesMenu);

            // T_ools marks the o, so this menu's access key is O, not T.
            MenuItem toolsMenu = new MenuItem { Header = "T_ools" };
            toolsMenu.Items.Add(CreateMenuItem("Copy AD user", MenuItem_ClickCopyADUser));
            menu1.Items.Add(toolsMenu);

            MenuItem helpMenu = new MenuItem { Header = "_Help" };
            // Only the two Help items are kept in fields. Code can reach the other menu items only
            // by walking menu1's Items.
            menuitemabout = CreateMenuItem("_About", menuitemabout_Click);
            helpMenu.Items.Add(menuitemabout);
            OperatingInstructions = CreateMenuItem("Operating instructions", OperatingInstructions_Click);
            helpMenu.Items.Add(OperatingInstructions);
            menu1.Items.Add(helpMenu);
        }

        /// <summary>
        /// Lays out a horizontal strip with a 4-pixel margin: Add, Remove, Rename and Duplicate
        /// buttons, a caption, the template combo box and a Search button, in that order.
        /// </summary>
        private void CreateTemplateBar(DockPanel root)
        {
            StackPanel templateBar = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
            // Docked to the top after the menu, so it appears directly below the menu.
            AddDocked(root, templateBar, Dock.Top);

            // Each grid is stored in its field before CreateGridButton makes it the button's
            // content. Each button needs a grid of its own, because an element can have only one
            // logical parent.
            backgroundGrid = new Grid();
            buttonTemplateAdd = CreateGridButton(backgroundGrid, "Add", buttonTemplateAdd_Click);
            templateBar.Children.Add(buttonTemplateAdd);

            backgroundGrid1 = new Grid();
            buttonTemplateRemove = CreateGridButton(backgroundGrid1, "Remove", buttonTemplateRemove_Click);
            templateBar.Children.Add(buttonTemplateRemove);

            backgroundGrid3 = new Grid();
            buttonTemplateRename = CreateGridButton(backgroundGrid3, "Rename", buttonTemplateRename_Click);
            templateBar.Children.Add(buttonTemplateRename);

            backgroundGrid4 = new Grid();
            buttonTemplateDuplicate = CreateGridButton(backgroundGrid4, "Duplicate", buttonTemplateDuplicate_Click);
            templateBar.Children.Add(buttonTemplateDuplicate);

            // The caption has no field, so its text stays as set here.
            templateBar.Children.Add(CreateTextBlock("Template:"));
            comboBoxTemplateSelection = CreateComboBox();
            // Fixed width, so the box's size does not depend on the length of the template names
            // it later holds.
            comboBoxTemplateSelection.Width = 250;
            // Attached before any items exist, so the handler sees every selection change made
            // from then on.
            comboBoxTemplateSelection.SelectionChanged += comboBoxTemplateSelection_SelectionChanged;
            templateBar.Children.Add(comboBoxTemplateSelection);

            backgroundGrid5 = new Grid();
            // Built like the four buttons on the left, with backgroundGrid5 as its content.
            buttonTemplateSearch = CreateGridButton(backgroundGrid5, "Search", buttonTemplateSearch_Click);
            templateBar.Children.Add(buttonTemplateSearch);
        }

        /// <summary>
        /// Docked to the bottom of the root. It must be added before the main grid, which, as the
        /// DockPanel's last child, fills the space between this bar and the bars at the top.
        /// </summary>
        private void CreateStatusBar(DockPanel root)
        {
            statusBar1 = new System.Windows.Controls.Primitives.StatusBar();
            AddDocked(root, statusBar1, Dock.Bottom);
            // Left with no content here. As the first item, it takes the left end of the bar.
            StatusBarItem1 = new System.Windows.Controls.Primitives.StatusBarItem();
            statusBar1.Items.Add(StatusBarItem1);
            progressBar1 = new ProgressBar { Width = 200, Height = 16 };
            // The item that holds the progress bar has no field and is right-aligned. Code reaches
            // the bar through progressBar1.
            statusBar1.Items.Add(new System.Windows.Controls.Primitives.StatusBarItem { Content = progressBar1, HorizontalAlignment = HorizontalAlignment.Right });
        }

        /// <summary>
        /// Fills grid column 0. It docks a bold heading to the top and an empty textBlock27 to the
        /// bottom, then adds the tab control last so it fills the rest. It then adds one tab per
        /// system in a fixed order.
        /// </summary>
        private void CreateEnvironmentColumn(Grid mainGrid)
        {
            DockPanel column = CreateColumn(mainGrid, 0);
            textBlockTemplate1EnvironmentConfig = CreateTextBlock("Environment configuration");
            textBlockTemplate1EnvironmentConfig.FontWeight = FontWeights.Bold;
            AddDocked(column, textBlockTemplate1EnvironmentConfig, Dock.Top);
            // textBlock27 starts empty. It is docked to the bottom before the tab control is
            // added, so the tab control keeps the fill slot.
            textBlock27 = CreateTextBlock(string.Empty);
            AddDocked(column, textBlock27, Dock.Bottom);
            tabControlTemplateEnv = new TabControl();
            // Attached before any tab is added. Anything the handler reads must allow for tabs and
            // fields that are not built yet during construction.
            tabControlTemplateEnv.SelectionChanged += tabControlTemplateEnv_SelectionChanged;
            column.Children.Add(tabControlTemplateEnv);

            // The call order sets the tab order and indices: 0 for this first tab through 5 for
            // the Salesforce tab.
            CreateEnvironmentActiveDirectoryTab();
            CreateEnvironmentExchangeTab();
            CreateEnvironmentLyncTab();
            CreateEnvironmentCustomScriptTab();
            CreateEnvironmentOffice365Tab();
            CreateEnvironmentSalesForceTab();
        }

        /// <summary>
        /// Builds the first environment tab as a nested tab control with a single General page. The
        /// page holds the OU, UPN suffix and default password rows, a must-change checkbox, four
        /// format rows inside grid3, and a domain controller group.
        /// </summary>
        private void CreateEnvironmentActiveDirectoryTab()
        {
            tabItemEnvAd = new TabItem();
            StackPanel panel = CreateTab(tabControlTemplateEnv, tabItemEnvAd, "Active Directory");
            // The nested control gets only one page, tabItem7.
            tabControl4 = new TabControl();
            panel.Children.Add(tabControl4);
            tabItem7 = new TabItem();
            StackPanel generalPanel = CreateTab(tabControl4, tabItem7, "General");

            textBlockTemplate1EnvironmentConfigNewUsersADOU = CreateTextBlock("OU for new users:");
            textBoxTemplate1EnvironmentConfigADOU = CreateTextBox();
            buttonTemplate1EnvironmentConfigADOULookup = CreateButton("...", buttonTemplate1EnvironmentConfigADOULookup_Click);
            // AddRow puts the caption, text box and lookup button into the 170-pixel, star and
            // auto columns of a single row.
            AddRow(generalPanel, textBlockTemplate1EnvironmentConfigNewUsersADOU, textBoxTemplate1EnvironmentConfigADOU, buttonTemplate1EnvironmentConfigADOULookup);

            textBlockTemplate1ADUPNSuffix = CreateTextBlock("UPN suffix:");
            textBoxTemplate1ADUPNSuffix = CreateTextBox();
            buttonTemplate1ADUPNSuffixLookup = CreateButton("...", buttonTemplate1ADUPNSuffixLookup_Click);
            AddRow(generalPanel, textBlockTemplate1ADUPNSuffix, textBoxTemplate1ADUPNSuffix, buttonTemplate1ADUPNSuffixLookup);

            textBlockTemplate1DefaultPassword = CreateTextBlock("Default password:");
            // Unlike the other fields on this page, the default password goes into a PasswordBox,
            // so it is masked on screen.
            textBoxTemplate1DefaultPassword = CreatePasswordBox();
            // The Generate button takes the third cell, where other rows have a lookup button.
            buttonTemplate1GeneratePassword = CreateButton("Generate", buttonTemplate1GeneratePassword_Click);
            AddRow(generalPanel, textBlockTemplate1DefaultPassword, textBoxTemplate1DefaultPassword, buttonTemplate1GeneratePassword);

            checkBoxTemplate1MustChangePasswordAtNextLogon = CreateCheckBox("User must change password at next logon");
            // A null label and a null button leave the first and third cells empty, so the
            // checkbox starts at the field column, under the text boxes above.
            AddRow(generalPanel, null, checkBoxTemplate1MustChangePasswordAtNextLogon, null);

            // grid3 wraps a StackPanel that holds the four format rows. The rows go into
            // formatPanel, not straight into grid3.
            grid3 = new Grid();
            StackPanel formatPanel = AddGrid(generalPanel, grid3);

            textBlockTemplate1UserAccountFormat = CreateTextBlock("User account format:");
            textBoxTemplate1UserAccountFormat = CreateTextBox();
            // Each format box has its own TextChanged handler. Setting Text from code raises it
            // just as typing does.
            textBoxTemplate1UserAccountFormat.TextChanged += textBoxTemplate1UserAccountFormat_TextChanged;
            // The "?" button shares the row with the account format box. The other three format
            // rows have no button.
            buttonFormatHelp = CreateButton("?", buttonFormatHelp_Click);
            AddRow(formatPanel, textBlockTemplate1UserAccountFormat, textBoxTemplate1UserAccountFormat, buttonFormatHelp);

            textBlock12 = CreateTextBlock("Display name format:");
            textBoxTemplate1DisplayNameFormat = CreateTextBox();
            textBoxTemplate1DisplayNameFormat.TextChanged += textBoxTemplate1DisplayNameFormat_TextChanged;
            // Rows with no lookup button pass null, which leaves the auto-width third column of
            // that row empty.
            AddRow(formatPanel, textBlock12, textBoxTemplate1DisplayNameFormat, null);

            textBlock29 = CreateTextBlock("CN format:");
            textBoxTemplate1UserCNformat = CreateTextBox();
            textBoxTemplate1UserCNformat.TextChanged += textBoxTemplate1UserCNformat_TextChanged;
            AddRow(formatPanel, textBlock29, textBoxTemplate1UserCNformat, null);

            textBlock30 = CreateTextBlock("UPN format:");
            textBoxTemplate1UserUPNformat = CreateTextBox();
            textBoxTemplate1UserUPNformat.TextChanged += textBoxTemplate1UserUPNformat_TextChanged;
            AddRow(formatPanel, textBlock30, textBoxTemplate1UserUPNformat, null);

            groupBox6 = new GroupBox();
            StackPanel domainControllerPanel = CreateGroupBox(generalPanel, groupBox6, "Domain controller");
            // Both buttons here use the group name DomainController, so they exclude each other.
            // The autodiscover button stands alone; the other shares a row with its text box and
            // lookup button.
            radioButtonActiveDirectoryDCAutodiscover = CreateRadioButton("Discover automatically", "DomainController");
            domainControllerPanel.Children.Add(radioButtonActiveDirectoryDCAutodiscover);
            radioButtonActiveDirectorySpecifyDC = CreateRadioButton("Use this domain controller:", "DomainController");
            // Checked and Unchecked are wired only on this button. Checking the autodiscover
            // button therefore reaches these handlers through this button's Unchecked event.
            radioButtonActiveDirectorySpecifyDC.Checked += radioButtonActiveDirectorySpecifyDC_Checked;
            radioButtonActiveDirectorySpecifyDC.Unchecked += radioButtonActiveDirectorySpecifyDC_Unchecked;
            textBoxActiveDirectorySpecifyDC = CreateTextBox();
            buttonActiveDirectorySpecifyDCLookup = CreateButton("...", buttonActiveDirectorySpecifyDCLookup_Click);
            // Here the radio button takes the label cell, so its caption is limited to the
            // 170-pixel first column.
            AddRow(domainControllerPanel, radioButtonActiveDirectorySpecifyDC, textBoxActiveDirectorySpecifyDC, buttonActiveDirectorySpecifyDCLookup);
        }

        /// <summary>
        /// Builds the Exchange environment tab: a version combo box above a nested tab control with
        /// one page per version. The 2010 page's rows sit inside grid4 and have lookup buttons. Two
        /// of the three 2007 rows have "?" help buttons instead.
        /// </summary>
        private void CreateEnvironmentExchangeTab()
        {
            tabItemEnvExchange = new TabItem();
            StackPanel panel = CreateTab(tabControlTemplateEnv, tabItemEnvExchange, "Exchange");

            textBlocktemplate1exchangeversion = CreateTextBlock("Exchange version:");
            comboBoxTemplate1ExchangeVersion = CreateComboBox();
            // Both items are added before SelectionChanged is attached and neither is selected, so
            // no handler runs during construction and SelectedIndex stays at -1.
            comboBoxTemplate1ExchangeVersion.Items.Add("Exchange 2007");
            comboBoxTemplate1ExchangeVersion.Items.Add("Exchange 2010");
            comboBoxTemplate1ExchangeVersion.SelectionChanged += comboBoxTemplate1ExchangeVersion_SelectionChanged;
            AddRow(panel, textBlocktemplate1exchangeversion, comboBoxTemplate1ExchangeVersion, null);

            // Pages are added 2007 first, then 2010, the same order as the combo box items. Index
            // 0 means 2007 and index 1 means 2010 in both.
            tabControlTemplate1ExchangeVersion = new TabControl();
            panel.Children.Add(tabControlTemplate1ExchangeVersion);

            tabItemExchange2007 = new TabItem();
            StackPanel exchange2007Panel = CreateTab(tabControlTemplate1ExchangeVersion, tabItemExchange2007, "Exchange 2007");

            textBlockTemplate1Exchange2007ManagedFolderPolicy = CreateTextBlock("Managed folder policy:");
            textBoxTemplate1Exchange2007ManagedFolderPolicy = CreateTextBox();
            buttonEx2k7Help = CreateButton("?", buttonEx2k7Help_Click);
            AddRow(exchange2007Panel, textBlockTemplate1Exchange2007ManagedFolderPolicy, textBoxTemplate1Exchange2007ManagedFolderPolicy, buttonEx2k7Help);

            textBlockTemplate1Exchange2007MailboxDatabase = CreateTextBlock("Mailbox database:");
            textBoxTemplate1Exchange2007MailboxDatabase = CreateTextBox();
            // The 2007 mailbox database row has no button; the null leaves the third cell empty.
            AddRow(exchange2007Panel, textBlockTemplate1Exchange2007MailboxDatabase, textBoxTemplate1Exchange2007MailboxDatabase, null);

            textBlockTemplate1Exchange2007ActiveSyncPolicy = CreateTextBlock("ActiveSync policy:");
            textBoxTemplate1Exchange2007ActiveSyncPolicy = CreateTextBox();
            buttonEx2k7ExampleHelp = CreateButton("?", buttonEx2k7ExampleHelp_Click);
            AddRow(exchange2007Panel, textBlockTemplate1Exchange2007ActiveSyncPolicy, textBoxTemplate1Exchange2007ActiveSyncPolicy, buttonEx2k7ExampleHelp);

            tabItemExchange2010 = new TabItem();
            StackPanel exchange2010Tab = CreateTab(tabControlTemplate1ExchangeVersion, tabItemExchange2010, "Exchange 2010");
            grid4 = new Grid();
            // The 2010 rows go into a StackPanel inside grid4, which itself sits inside the page's
            // scrolling panel.
            StackPanel exchange2010Panel = AddGrid(exchange2010Tab, grid4);

            textBlockTemplate1Exchange2010server = CreateTextBlock("Exchange server:");
            textBoxTemplate1Exchange2010server = CreateTextBox();
            buttonTemplate1Exchange2010serverLookup = CreateButton("...", buttonTemplate1Exchange2010serverLookup_Click);
            // Each of the six 2010 rows pairs a text box with its own lookup button and handler,
            // in the same label, field, button layout.
            AddRow(exchange2010Panel, textBlockTemplate1Exchange2010server, textBoxTemplate1Exchange2010server, buttonTemplate1Exchange2010serverLookup);

            textBlockTemplate1Exchange2010MailboxDatabase = CreateTextBlock("Mailbox database:");
            textBoxTemplate1Exchange2010MailboxDatabase = CreateTextBox();
            buttonTemplate1Exchange2010MailboxDatabaseLookup = CreateButton("...", buttonTemplate1Exchange2010MailboxDatabaseLookup_Click);
            AddRow(exchange2010Panel, textBlockTemplate1Exchange2010MailboxDatabase, textBoxTemplate1Exchange2010MailboxDatabase, buttonTemplate1Exchange2010MailboxDatabaseLookup);

            textBlockTemplate1Exchange2010ArchiveDatabase = CreateTextBlock("Archive database:");
            textBoxTemplate1Exchange2010ArchiveDatabase = CreateTextBox();
            buttonTemplate1Exchange2010ArchiveDatabaseLookup = CreateButton("...", buttonTemplate1Exchange2010ArchiveDatabaseLookup_Click);
            AddRow(exchange2010Panel, textBlockTemplate1Exchange2010ArchiveDatabase, textBoxTemplate1Exchange2010ArchiveDatabase, buttonTemplate1Exchange2010ArchiveDatabaseLookup);

            textBlockTemplate1Exchange2010RetentionPolicy = CreateTextBlock("Retention policy:");
            textBoxTemplate1Exchange2010RetentionPolicy = CreateTextBox();
            buttonTemplate1Exchange2010RetentionPolicyLookup = CreateButton("...", buttonTemplate1Exchange2010RetentionPolicyLookup_Click);
            AddRow(exchange2010Panel, textBlockTemplate1Exchange2010RetentionPolicy, textBoxTemplate1Exchange2010RetentionPolicy, buttonTemplate1Exchange2010RetentionPolicyLookup);

            textBlockTemplate1Exchange2010ActiveSyncPolicy = CreateTextBlock("ActiveSync policy:");
            textBoxTemplate1Exchange2010ActiveSyncPolicy = CreateTextBox();
            buttonTemplate1Exchange2010ActiveSyncPolicyLookup = CreateButton("...", buttonTemplate1Exchange2010ActiveSyncPolicyLookup_Click);
            AddRow(exchange2010Panel, textBlockTemplate1Exchange2010ActiveSyncPolicy, textBoxTemplate1Exchange2010ActiveSyncPolicy, buttonTemplate1Exchange2010ActiveSyncPolicyLookup);

            textBlockTemplate1Exchange2010ManagedFolderPolicy = CreateTextBlock("Managed folder policy:");
            textBoxTemplate1Exchange2010ManagedFolderPolicy = CreateTextBox();
            buttonTemplate1Exchange2010ManagedFolderPolicyLookup = CreateButton("...", buttonTemplate1Exchange2010ManagedFolderPolicyLookup_Click);
            AddRow(exchange2010Panel, textBlockTemplate1Exchange2010ManagedFolderPolicy, textBoxTemplate1Exchange2010ManagedFolderPolicy, buttonTemplate1Exchange2010ManagedFolderPolicyLookup);
        }

        /// <summary>
        /// Builds the Lync environment tab as one flat list of rows: five text rows with lookup
        /// buttons, then telephony and SIP address type combo boxes, then a SIP address text box.
        /// </summary>
        private void CreateEnvironmentLyncTab()
        {
            tabItemEnvLync = new TabItem();
            StackPanel panel = CreateTab(tabControlTemplateEnv, tabItemEnvLync, "Lync");

            textBlockTemplate1LyncFEServer = CreateTextBlock("Front end server:");
            textBoxTemplate1Lync2010FEServer = CreateTextBox();
            buttonTemplate1Lync2010FEServerLookup = CreateButton("...", buttonTemplate1Lync2010FEServerLookup_Click);
            AddRow(panel, textBlockTemplate1LyncFEServer, textBoxTemplate1Lync2010FEServer, buttonTemplate1Lync2010FEServerLookup);

            textBlockTemplate1Lync2010RegistrarPool = CreateTextBlock("Registrar pool:");
            textBoxTemplate1Lync2010RegistrarPool = CreateTextBox();
            buttonTemplate1Lync2010RegistrarPoolLookup = CreateButton("...", buttonTemplate1Lync2010RegistrarPoolLookup_Click);
            AddRow(panel, textBlockTemplate1Lync2010RegistrarPool, textBoxTemplate1Lync2010RegistrarPool, buttonTemplate1Lync2010RegistrarPoolLookup);

            textBlockTemplate1Lync2010SipDomain = CreateTextBlock("SIP domain:");
            textBoxTemplate1Lync2010SipDomain = CreateTextBox();
            buttonTemplate1Lync2010SipDomainLookup = CreateButton("...", buttonTemplate1Lync2010SipDomainLookup_Click);
            AddRow(panel, textBlockTemplate1Lync2010SipDomain, textBoxTemplate1Lync2010SipDomain, buttonTemplate1Lync2010SipDomainLookup);

            textBlockTemplate1Lync2010ConferencingPolicy = CreateTextBlock("Conferencing policy:");
            // The field here is named textBox1Template1Lync2010ConferencingPolicy; search for it
            // by that exact spelling.
            textBox1Template1Lync2010ConferencingPolicy = CreateTextBox();
            buttonTemplate1Lync2010ConferencingPolicyLookup = CreateButton("...", buttonTemplate1Lync2010ConferencingPolicyLookup_Click);
            AddRow(panel, textBlockTemplate1Lync2010ConferencingPolicy, textBox1Template1Lync2010ConferencingPolicy, buttonTemplate1Lync2010ConferencingPolicyLookup);

            textBlockTemplate1LyncExternalAccessPolicy = CreateTextBlock("External access policy:");
            textBoxTemplate1Lync2010ExternalAccessPolicy = CreateTextBox();
            buttonTemplate1Lync2010ExternalAccessPolicyLookup = CreateButton("...", buttonTemplate1Lync2010ExternalAccessPolicyLookup_Click);
            AddRow(panel, textBlockTemplate1LyncExternalAccessPolicy, textBoxTemplate1Lync2010ExternalAccessPolicy, buttonTemplate1Lync2010ExternalAccessPolicyLookup);

            textBlockTemplate1Telephony = CreateTextBlock("Telephony:");
            // The telephony box gets no items and no handler here.
            comboBoxTemplate1LyncTelephony = CreateComboBox();
            AddRow(panel, textBlockTemplate1Telephony, comboBoxTemplate1LyncTelephony, null);

            textBlockTemplate1LyncSIPAddressType = CreateTextBlock("SIP address type:");
            comboBoxTemplate1LyncSipAddressType = CreateComboBox();
            // The SIP address type box is the only control on this tab with a SelectionChanged
            // handler.
            comboBoxTemplate1LyncSipAddressType.SelectionChanged += comboBoxTemplate1LyncSipAddressType_SelectionChanged;
            AddRow(panel, textBlockTemplate1LyncSIPAddressType, comboBoxTemplate1LyncSipAddressType, null);

            textBlockTemplate1EnvLyncSIPAddress = CreateTextBlock("SIP address:");
            textBoxTemplate1SIPAddress = CreateTextBox();
            // The SIP address row has no lookup button.
            AddRow(panel, textBlockTemplate1EnvLyncSIPAddress, textBoxTemplate1SIPAddress, null);
        }

        /// <summary>
        /// Builds the custom script environment tab: a script path row with a Browse button,
        /// followed by label1.
        /// </summary>
        private void CreateEnvironmentCustomScriptTab()
        {
            tabItemEnvCustomScript = new TabItem();
            StackPanel panel = CreateTab(tabControlTemplateEnv, tabItemEnvCustomScript, "Custom script");

            textBlocktemplate1customscriptsscriptpath = CreateTextBlock("Script path:");
            textBoxtemplate1customscriptsscriptpath = CreateTextBox();
            buttonCustomScriptsBrowse = CreateButton("Browse...", buttonCustomScriptsBrowse_Click);
            // The Browse button takes the third cell of the row, where other tabs put a "..."
            // lookup button.
            AddRow(panel, textBlocktemplate1customscriptsscriptpath, textBoxtemplate1customscriptsscriptpath, buttonCustomScriptsBrowse);

            // label1 is created with empty content and added below the path row, outside any
            // AddRow grid, so it spans the full width of the tab.
            label1 = CreateLabel(string.Empty);
            panel.Children.Add(label1);
        }

        /// <summary>
        /// Builds the Office 365 environment tab: a heading, administrator ID and password rows,
        /// three empty spacer text blocks, a UPN suffix row, and one text block that holds two
        /// hyperlinks.
        /// </summary>
        private void CreateEnvironmentOffice365Tab()
        {
            tabItemEnvOffice365 = new TabItem();
            StackPanel panel = CreateTab(tabControlTemplateEnv, tabItemEnvOffice365, "Office 365");

            textBlock2 = CreateTextBlock("Office 365 administrator");
            // The heading is added straight to the panel, so it spans the full width instead of
            // sitting in the label column.
            panel.Children.Add(textBlock2);

            textBlock3 = CreateTextBlock("Administrator ID:");
            textBoxTemplate1Office365AdminID = CreateTextBox();
            AddRow(panel, textBlock3, textBoxTemplate1Office365AdminID, null);

            textBlock4 = CreateTextBlock("Password:");
            // The administrator password goes into a PasswordBox; read it through Password.
            textBoxTemplate1Office365AdminPassword = CreatePasswordBox();
            AddRow(panel, textBlock4, textBoxTemplate1Office365AdminPassword, null);

            // Three empty text blocks, each with a 2-pixel margin above and below, separate the
            // credentials from the UPN suffix row.
            textBlock5 = CreateTextBlock(string.Empty);
            panel.Children.Add(textBlock5);
            textBlock6 = CreateTextBlock(string.Empty);
            panel.Children.Add(textBlock6);
            textBlock7 = CreateTextBlock(string.Empty);
            panel.Children.Add(textBlock7);

            textBlock9 = CreateTextBlock("UPN suffix:");
            textBoxTemplate1Office365UPN = CreateTextBox();
            buttonTemplate1Office365UPNLookup = CreateButton("...", buttonTemplate1Office365UPNLookup_Click);
            // Only the UPN suffix row on this tab has a lookup button.
            AddRow(panel, textBlock9, textBoxTemplate1Office365UPN, buttonTemplate1Office365UPNLookup);

            // One TextBlock carries both links as inlines separated by a LineBreak, so they appear
            // on two lines.
            TextBlock linksTextBlock = CreateTextBlock(string.Empty);
            System.Windows.Documents.Hyperlink signInAssistantLink = new System.Windows.Documents.Hyperlink(new System.Windows.Documents.Run("Sign-in assistant")) { NavigateUri = new Uri("https://go.microsoft.com/fwlink/p/?LinkId=286152") };
            // A Window is not a navigation host, so clicking the link does nothing by itself.
            // Hyperlink_RequestNavigate has to act on the link's NavigateUri.
            signInAssistantLink.RequestNavigate += Hyperlink_RequestNavigate;
            linksTextBlock.Inlines.Add(signInAssistantLink);
            linksTextBlock.Inlines.Add(new System.Windows.Documents.LineBreak());
            System.Windows.Documents.Hyperlink powerShellModuleLink = new System.Windows.Documents.Hyperlink(new System.Windows.Documents.Run("PowerShell module")) { NavigateUri = new Uri("https://go.microsoft.com/fwlink/p/?linkid=236297") };
            // The second link goes to the same handler, so that handler must work from the
            // NavigateUri of whichever link raised the event.
            powerShellModuleLink.RequestNavigate += Hyperlink_RequestNavigate;
            linksTextBlock.Inlines.Add(powerShellModuleLink);
            panel.Children.Add(linksTextBlock);
        }

        /// <summary>
        /// Builds the Salesforce environment tab in the same shape as the Office 365 one: a
        /// heading, user name and password rows, three empty spacers, then a security token row.
        /// </summary>
        private void CreateEnvironmentSalesForceTab()
        {
            tabItemEnvSaleForce = new TabItem();
            StackPanel panel = CreateTab(tabControlTemplateEnv, tabItemEnvSaleForce, "Salesforce");

            t1extBlock2 = CreateTextBlock("Salesforce administrator");
            panel.Children.Add(t1extBlock2);

            textB1lockSalesForce_AdminUserName = CreateTextBlock("User name:");
            textBoxSalesForce_AdminUserName = CreateTextBox();
            AddRow(panel, textB1lockSalesForce_AdminUserName, textBoxSalesForce_AdminUserName, null);

            text1BlockSalesForce_AdminPassword = CreateTextBlock("Password:");
            PasswordBoxSalesForce_AdminPassword = CreatePasswordBox();
            // The administrator password goes into a PasswordBox,
            // PasswordBoxSalesForce_AdminPassword.
            AddRow(panel, text1BlockSalesForce_AdminPassword, PasswordBoxSalesForce_AdminPassword, null);

            textBlo1ck5 = CreateTextBlock(string.Empty);
            panel.Children.Add(textBlo1ck5);
            te1xtBlock6 = CreateTextBlock(string.Empty);
            panel.Children.Add(te1xtBlock6);
            textBl1ock7 = CreateTextBlock(string.Empty);
            panel.Children.Add(textBl1ock7);

            textB1lockSalesForce_AdminSecurityToken = CreateTextBlock("Security token:");
            // The security token goes into a plain TextBox, so it is shown unmasked and read
            // through Text.
            textBoxSalesForce_AdminSecurityToken = CreateTextBox();
            AddRow(panel, textB1lockSalesForce_AdminSecurityToken, textBoxSalesForce_AdminSecurityToken, null);
        }

        /// <summary>
        /// Fills grid column 1 with a bold heading and the user configuration tab control, then
        /// adds six tabs in the same system order as the environment column.
        /// </summary>
        private void CreateUserConfigColumn(Grid mainGrid)
        {
            DockPanel column = CreateColumn(mainGrid, 1);
            textBlockTemplate1UserConfig = CreateTextBlock("User configuration");
            textBlockTemplate1UserConfig.FontWeight = FontWeights.Bold;
            // There is no bottom text block in this column, so the tab control, added next, is the
            // last child and fills the space below the heading.
            AddDocked(column, textBlockTemplate1UserConfig, Dock.Top);
            tabControl3TemplateUserConfig = new TabControl();
            // Attached before any tab is added, like the handler on the environment tab control.
            tabControl3TemplateUserConfig.SelectionChanged += tabControl3Template1_SelectionChanged;
            column.Children.Add(tabControl3TemplateUserConfig);

            // The call order sets the tab indices here too: 0 for Active Directory through 5 for
            // Salesforce.
            CreateUserActiveDirectoryTab();
            CreateUserExchangeTab();
            CreateUserLyncTab();
            CreateUserCustomScriptTab();
            CreateUserOffice365Tab();
            CreateUserSalesForceTab();
        }

        /// <summary>
        /// Builds the user Active Directory tab. grid5 holds a nested tab control with General,
        /// Profile and Attributes pages. Only the General page's TabItem is kept in a field,
        /// tabItem5; the other two are created inline.
        /// </summary>
        private void CreateUserActiveDirectoryTab()
        {
            tabItemUserAd = new TabItem();
            StackPanel panel = CreateTab(tabControl3TemplateUserConfig, tabItemUserAd, "Active Directory");
            grid5 = new Grid();
            // grid5 has no row or column definitions, so the nested tab control fills it.
            panel.Children.Add(grid5);
            tabControl2 = new TabControl();
            grid5.Children.Add(tabControl2);

            tabItem5 = new TabItem();
            StackPanel generalPanel = CreateTab(tabControl2, tabItem5, "General");

            textBlockTemplate1Office = CreateTextBlock("Office:");
            textBoxTemplate1Office = CreateTextBox();
            buttonTemplate1OfficeLookup = CreateButton("...", buttonTemplate1OfficeLookup_Click);
            // Office, company, department and manager rows have lookup buttons. Street, city,
            // state, zip and notes do not.
            AddRow(generalPanel, textBlockTemplate1Office, textBoxTemplate1Office, buttonTemplate1OfficeLookup);

            textBlockTemplate1Street = CreateTextBlock("Street:");
            textBoxTemplate1Street = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1Street, textBoxTemplate1Street, null);

            textBlockTemplate1City = CreateTextBlock("City:");
            textBoxTemplate1City = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1City, textBoxTemplate1City, null);

            textBlockTemplate1State = CreateTextBlock("State/province:");
            textBoxTemplate1State = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1State, textBoxTemplate1State, null);

            textBlockTemplate1Zip = CreateTextBlock("Zip/postal code:");
            textBoxTemplate1ZipCode = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1Zip, textBoxTemplate1ZipCode, null);

            textBlockTemplate1Country = CreateTextBlock("Country/region:");
            comboBoxTemplate1Country = CreateComboBox();
            // Country/region is a combo box with no items added here.
            AddRow(generalPanel, textBlockTemplate1Country, comboBoxTemplate1Country, null);

            textBlockTemplate1Notes = CreateTextBlock("Notes:");
            textBoxTemplate1Notes = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1Notes, textBoxTemplate1Notes, null);

            textBlockTemplate1Company = CreateTextBlock("Company:");
            textBoxTemplate1Company = CreateTextBox();
            buttonTemplate1CompanyLookup = CreateButton("...", buttonTemplate1CompanyLookup_Click);
            AddRow(generalPanel, textBlockTemplate1Company, textBoxTemplate1Company, buttonTemplate1CompanyLookup);

            textBlock1Department = CreateTextBlock("Department:");
            textBoxTemplate1Department = CreateTextBox();
            buttonTemplate1DepartmentLookup = CreateButton("...", buttonTemplate1DepartmentLookup_Click);
            AddRow(generalPanel, textBlock1Department, textBoxTemplate1Department, buttonTemplate1DepartmentLookup);

            textBlockTemplate1Manager = CreateTextBlock("Manager:");
            textBoxTemplate1Manager = CreateTextBox();
            buttonTemplate1ManagerLookup = CreateButton("...", buttonTemplate1ManagerLookup_Click);
            AddRow(generalPanel, textBlockTemplate1Manager, textBoxTemplate1Manager, buttonTemplate1ManagerLookup);

            checkBoxTemplate1AccountDisabled = CreateCheckBox("Account is disabled");
            // A null label and button put each checkbox in the field column of its own row.
            AddRow(generalPanel, null, checkBoxTemplate1AccountDisabled, null);
            checkBoxTemplate1ADPasswordneverexpires = CreateCheckBox("Password never expires");
            AddRow(generalPanel, null, checkBoxTemplate1ADPasswordneverexpires, null);

            textBlockTemplate1Fax = CreateTextBlock("Fax:");
            textBoxTemplate1Fax = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1Fax, textBoxTemplate1Fax, null);

            textBlockTemplate1IPphone = CreateTextBlock("IP phone:");
            textBoxTemplate1IPphone = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1IPphone, textBoxTemplate1IPphone, null);

            textBlock34 = CreateTextBlock("Account expires:");
            datePickerActiveDirectoryAccountExpires = new DatePicker { Margin = new Thickness(2) };
            // The date picker takes the field cell like the text boxes.
            AddRow(generalPanel, textBlock34, datePickerActiveDirectoryAccountExpires, null);

            // The Profile page's TabItem is created inline and kept in no field. Code can reach it
            // only through tabControl2.Items, at index 1.
            StackPanel profileTab = CreateTab(tabControl2, new TabItem(), "Profile");
            grid8 = new Grid();
            // grid8 wraps the page's StackPanel, and all three group boxes are added to that
            // panel.
            StackPanel profilePanel = AddGrid(profileTab, grid8);

            groupBox2 = new GroupBox();
            StackPanel userProfilePanel = CreateGroupBox(profilePanel, groupBox2, "User profile");
            textBlockProfilePAth = CreateTextBlock("Profile path:");
            textBoxTemplate1ADUserProfilePath = CreateTextBox();
            comboBoxTemplate1ProfilePermission = CreateComboBox();
            comboBoxTemplate1ProfilePermission.Width = 120;
            // The permission combo box takes the button column. Its fixed width of 120 plus
            // 2-pixel margins makes that auto column 124 pixels wide in this row, which narrows
            // the path box.
            AddRow(userProfilePanel, textBlockProfilePAth, textBoxTemplate1ADUserProfilePath, comboBoxTemplate1ProfilePermission);
            textBlock25 = CreateTextBlock("Logon script:");
            textBoxTemplate1ADUserProfileLogonScript = CreateTextBox();
            AddRow(userProfilePanel, textBlock25, textBoxTemplate1ADUserProfileLogonScript, null);

            groupBox3 = new GroupBox();
            StackPanel remoteAccessPanel = CreateGroupBox(profilePanel, groupBox3, "Remote access permission");
            // All three RemoteAccess buttons start unchecked.
            radioTemplate1ADRASDenyAccess = CreateRadioButton("Deny access", "RemoteAccess");
            remoteAccessPanel.Children.Add(radioTemplate1ADRASDenyAccess);
            radioButtonTemplate1ADRASAllowAccess = CreateRadioButton("Allow access", "RemoteAccess");
            remoteAccessPanel.Children.Add(radioButtonTemplate1ADRASAllowAccess);
            radioButtonTemplate1ADRASThroughPolicy = CreateRadioButton("Control access through policy", "RemoteAccess");
            remoteAccessPanel.Children.Add(radioButtonTemplate1ADRASThroughPolicy);

            groupBox4 = new GroupBox();
            StackPanel homeFolderPanel = CreateGroupBox(profilePanel, groupBox4, "Home folder");
            textBlockTemplate1Connect = CreateTextBlock("Connect:");
            comboBoxTemplate1HomeFolderDrive = CreateComboBox();
            // Connect and To rows share the group. Only the To row has a permission combo box in
            // its third cell.
            AddRow(homeFolderPanel, textBlockTemplate1Connect, comboBoxTemplate1HomeFolderDrive, null);
            textBlockTemplate1To = CreateTextBlock("To:");
            textBoxTemplate1HomeFolderPath = CreateTextBox();
            comboBoxTemplate1HomeFolderPermission = CreateComboBox();
            comboBoxTemplate1HomeFolderPermission.Width = 120;
            AddRow(homeFolderPanel, textBlockTemplate1To, textBoxTemplate1HomeFolderPath, comboBoxTemplate1HomeFolderPermission);

            // The Attributes page is likewise created inline with no field, at index 2 of
            // tabControl2.
            StackPanel attributesTab = CreateTab(tabControl2, new TabItem(), "Attributes");
            grid6 = new Grid();
            // The attribute rows go into a StackPanel inside grid6.
            StackPanel attributesPanel = AddGrid(attributesTab, grid6);

            textBlock19 = CreateTextBlock("Department number:");
            textBoxTemplate1ADdepartmentNumber = CreateTextBox();
            buttonTemplate1ADdepartmentNumberLookup = CreateButton("...", buttonTemplate1ADdepartmentNumberLookup_Click);
            // Department number, division and employee type have lookup buttons. Employee ID and
            // employee number do not.
            AddRow(attributesPanel, textBlock19, textBoxTemplate1ADdepartmentNumber, buttonTemplate1ADdepartmentNumberLookup);

            textBlock20 = CreateTextBlock("Division:");
            textBoxTemplate1ADdivision = CreateTextBox();
            buttonTemplate1ADdivisionLookup = CreateButton("...", buttonTemplate1ADdivisionLookup_Click);
            AddRow(attributesPanel, textBlock20, textBoxTemplate1ADdivision, buttonTemplate1ADdivisionLookup);

            textBlock21 = CreateTextBlock("Employee ID:");
            textBoxTemplate1ADemployeeID = CreateTextBox();
            AddRow(attributesPanel, textBlock21, textBoxTemplate1ADemployeeID, null);

            textBlock22 = CreateTextBlock("Employee number:");
            textBoxTemplate1ADemployeeNumber = CreateTextBox();
            AddRow(attributesPanel, textBlock22, textBoxTemplate1ADemployeeNumber, null);

            textBlock23 = CreateTextBlock("Employee type:");
            textBoxTemplate1ADemployeeType = CreateTextBox();
            buttonTemplate1ADemployeeTypeLookup = CreateButton("...", buttonTemplate1ADemployeeTypeLookup_Click);
            AddRow(attributesPanel, textBlock23, textBoxTemplate1ADemployeeType, buttonTemplate1ADemployeeTypeLookup);

            textBlock17 = CreateTextBlock("Photo path:");
            textBoxTemplate1ADPhotoPath = CreateTextBox();
            buttonTemplate1ADPhotoPath = CreateButton("Browse...", buttonTemplate1ADPhotoPath_Click);
            // The photo path row uses a Browse button in the third cell instead of a "..." lookup.
            AddRow(attributesPanel, textBlock17, textBoxTemplate1ADPhotoPath, buttonTemplate1ADPhotoPath);

            // textBlock18 starts empty and sits between the photo path row and the web page row.
            textBlock18 = CreateTextBlock(string.Empty);
            attributesPanel.Children.Add(textBlock18);

            textBlock24 = CreateTextBlock("Web page:");
            textBoxTemplate1ADWebpage = CreateTextBox();
            AddRow(attributesPanel, textBlock24, textBoxTemplate1ADWebpage, null);
        }

        /// <summary>
        /// Builds the user Exchange tab as a nested tab control with three pages. General holds
        /// delivery, permission, quota and SMTP rows; Custom attributes holds fifteen rows; Unified
        /// messaging holds its own nested General and Features tabs.
        /// </summary>
        private void CreateUserExchangeTab()
        {
            tabItemUserExchange = new TabItem();
            StackPanel panel = CreateTab(tabControl3TemplateUserConfig, tabItemUserExchange, "Exchange");
            tabControlUserConfigExchange = new TabControl();
            panel.Children.Add(tabControlUserConfigExchange);

            tabItemUserConfigExchange = new TabItem();
            StackPanel generalPanel = CreateTab(tabControlUserConfigExchange, tabItemUserConfigExchange, "General");

            textBlockTemplate1ExchangeDeliveryOptions = CreateTextBlock("Delivery options");
            // The heading is added straight to the panel, not through AddRow, so it spans the full
            // width.
            generalPanel.Children.Add(textBlockTemplate1ExchangeDeliveryOptions);

            textBlockForwardTo = CreateTextBlock("Forward to:");
            textBoxTemplate1Forwardto = CreateTextBox();
            buttonTemplate1Forwardto = CreateButton("...", buttonTemplate1Forwardto_Click);
            AddRow(generalPanel, textBlockForwardTo, textBoxTemplate1Forwardto, buttonTemplate1Forwardto);

            checkBoxTemplate1delivermessagetoboth = CreateCheckBox("Deliver messages to both forwarding address and mailbox");
            // The label-less checkbox row starts at the field column, under the forward-to text
            // box.
            AddRow(generalPanel, null, checkBoxTemplate1delivermessagetoboth, null);

            groupBoxTemplate1SendonBehalf = new GroupBox();
            // CreateGroupBox gives the group a margin of 2 at the sides and 4 above and below. The
            // row goes into the returned panel.
            StackPanel sendOnBehalfPanel = CreateGroupBox(generalPanel, groupBoxTemplate1SendonBehalf, "Send on behalf");
            textBlockTemplate1Grantthispermissionto = CreateTextBlock("Grant this permission to:");
            textBoxTemplate1GrantThispermission = CreateTextBox();
            buttonTemplate1GrantThispermission = CreateButton("...", buttonTemplate1GrantThispermission_Click);
            AddRow(sendOnBehalfPanel, textBlockTemplate1Grantthispermissionto, textBoxTemplate1GrantThispermission, buttonTemplate1GrantThispermission);

            checkBoxTemplate1ExchangeHiddenFromGAL = CreateCheckBox("Hide from Exchange address lists");
            AddRow(generalPanel, null, checkBoxTemplate1ExchangeHiddenFromGAL, null);

            // The quota boxes accept any text; the kilobyte unit appears only in the labels.
            textBlockTemplate1ExchangeIssueWarningAt = CreateTextBlock("Issue warning at (KB):");
            textBoxTemplate1ExchangeIssueWarningAt = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1ExchangeIssueWarningAt, textBoxTemplate1ExchangeIssueWarningAt, null);

            textBlockTemplate1ExchangeProhibitsendandreceiveat = CreateTextBlock("Prohibit send and receive at (KB):");
            textBoxTemplate1ExchangeProhibitsendandReceiveAt = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1ExchangeProhibitsendandreceiveat, textBoxTemplate1ExchangeProhibitsendandReceiveAt, null);

            textBlockTemplate1ExchangeProhibitSendAt = CreateTextBlock("Prohibit send at (KB):");
            textBoxTemplate1ExchangeProhibitSendAt = CreateTextBox();
            AddRow(generalPanel, textBlockTemplate1ExchangeProhibitSendAt, textBoxTemplate1ExchangeProhibitSendAt, null);

            groupBoxTemplate1FullAccessPermission = new GroupBox();
            // The full access group mirrors the send-on-behalf group: one row with a text box and
            // a lookup button.
            StackPanel fullAccessPanel = CreateGroupBox(generalPanel, groupBoxTemplate1FullAccessPermission, "Full access permission");
            textBlockTemplate1Grantfullpermission = CreateTextBlock("Grant full access permission to:");
            textBoxTemplate1ExchangeGrantfullaccesspermissionto = CreateTextBox();
            buttonTemplate1ExchangeGrantfullaccesspermissionto = CreateButton("...", buttonTemplate1ExchangeGrantfullaccesspermissionto_Click);
            AddRow(fullAccessPanel, textBlockTemplate1Grantfullpermission, textBoxTemplate1ExchangeGrantfullaccesspermissionto, buttonTemplate1ExchangeGrantfullaccesspermissionto);

            // The retention field's label states days, and the box is a plain TextBox like the
            // quota boxes.
            TextBlockTemplate1ExchangeKeepDeletedItemsfor = CreateTextBlock("Keep deleted items for (days):");
            textBoxTemplate1ExchangeKeepDeletedItemsfor = CreateTextBox();
            AddRow(generalPanel, TextBlockTemplate1ExchangeKeepDeletedItemsfor, textBoxTemplate1ExchangeKeepDeletedItemsfor, null);

            textBlockTemplate1ExchangeAdditonalSMTP = CreateTextBlock("Additional SMTP address:");
            textBoxTemplate1ExchangeAdditonalSMTP = CreateTextBox();
            buttonTemplate1ExchangeAdditonalSMTPLookup = CreateButton("...", buttonTemplate1ExchangeAdditonalSMTPLookup_Click);
            AddRow(generalPanel, textBlockTemplate1ExchangeAdditonalSMTP, textBoxTemplate1ExchangeAdditonalSMTP, buttonTemplate1ExchangeAdditonalSMTPLookup);

            textBlock26 = CreateTextBlock("Primary SMTP address:");
            textBoxTemplate1ExchangePrimarySMTP = CreateTextBox();
            buttonTemplate1ExchangePrimarySMTPLookup = CreateButton("...", buttonTemplate1ExchangePrimarySMTPLookup_Click);
            // The primary SMTP row comes after the additional SMTP row on this page.
            AddRow(generalPanel, textBlock26, textBoxTemplate1ExchangePrimarySMTP, buttonTemplate1ExchangePrimarySMTPLookup);

            tabItemUserConfigExchangeCustomAttributes = new TabItem();
            StackPanel customAttributesPanel = CreateTab(tabControlUserConfigExchange, tabItemUserConfigExchangeCustomAttributes, "Custom attributes");
            // The boxes are created first and then gathered into an array so one loop can add all
            // the rows.
            textBoxTemplate1ExchangeCustomAttribute1 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute2 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute3 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute4 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute5 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute6 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute7 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute8 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute9 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute10 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute11 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute12 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute13 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute14 = CreateTextBox();
            textBoxTemplate1ExchangeCustomAttribute15 = CreateTextBox();
            TextBox[] customAttributeBoxes =
            {
                textBoxTemplate1ExchangeCustomAttribute1, textBoxTemplate1ExchangeCustomAttribute2, textBoxTemplate1ExchangeCustomAttribute3,
                textBoxTemplate1ExchangeCustomAttribute4, textBoxTemplate1ExchangeCustomAttribute5, textBoxTemplate1ExchangeCustomAttribute6,
                textBoxTemplate1ExchangeCustomAttribute7, textBoxTemplate1ExchangeCustomAttribute8, textBoxTemplate1ExchangeCustomAttribute9,
                textBoxTemplate1ExchangeCustomAttribute10, textBoxTemplate1ExchangeCustomAttribute11, textBoxTemplate1ExchangeCustomAttribute12,
                textBoxTemplate1ExchangeCustomAttribute13, textBoxTemplate1ExchangeCustomAttribute14, textBoxTemplate1ExchangeCustomAttribute15
            };
            // Walks all fifteen boxes: i runs from 0 to 14 and the label shows i + 1, so index 0
            // gets "Custom attribute 1:" and index 14 gets "Custom attribute 15:".
            for (int i = 0; i < customAttributeBoxes.Length; i++)
            {
                // The label is created inline and kept in no field, so its text is fixed here.
                AddRow(customAttributesPanel, CreateTextBlock("Custom attribute " + (i + 1) + ":"), customAttributeBoxes[i], null);
            }

            tabItemUserConfigExchangeUnifiedMessaging = new TabItem();
            StackPanel unifiedMessagingPanel = CreateTab(tabControlUserConfigExchange, tabItemUserConfigExchangeUnifiedMessaging, "Unified messaging");
            tabControlUM = new TabControl();
            // tabControlUM is the only content of the Unified messaging page.
            unifiedMessagingPanel.Children.Add(tabControlUM);

            tabItem1 = new TabItem();
            StackPanel umGeneralPanel = CreateTab(tabControlUM, tabItem1, "General");

            CheckBoxExchangeUMEnabled = CreateCheckBox("Enable unified messaging");
            // Only Checked is wired, so clearing this box runs no handler from this wiring.
            CheckBoxExchangeUMEnabled.Checked += CheckBoxExchangeUMEnabled_Checked;
            umGeneralPanel.Children.Add(CheckBoxExchangeUMEnabled);

            // The unified messaging rows use Label controls rather than the TextBlocks used
            // elsewhere. Label has its own default padding in place of CreateTextBlock's margin,
            // so these captions sit a little differently.
            LabelUMMailboxPolicy = CreateLabel("UM mailbox policy:");
            TextBoxUMMailboxPolicy = CreateTextBox();
            buttonUMMailboxPolicyLookup = CreateButton("...", buttonUMMailboxPolicyLookup_Click);
            // Only the mailbox policy row on this page has a lookup button.
            AddRow(umGeneralPanel, LabelUMMailboxPolicy, TextBoxUMMailboxPolicy, buttonUMMailboxPolicyLookup);

            LabelExchangeUMExtension = CreateLabel("Extension:");
            TextBoxExchangeUMExtension = CreateTextBox();
            AddRow(umGeneralPanel, LabelExchangeUMExtension, TextBoxExchangeUMExtension, null);

            LabelExchangeUMNotifyEmail = CreateLabel("Notify e-mail:");
            TextBoxExchangeUMNotifyEmail = CreateTextBox();
            AddRow(umGeneralPanel, LabelExchangeUMNotifyEmail, TextBoxExchangeUMNotifyEmail, null);

            LabelExchangeUMPilotNumber = CreateLabel("Pilot number:");
            TextBoxExchangeUMPilotNumber = CreateTextBox();
            AddRow(umGeneralPanel, LabelExchangeUMPilotNumber, TextBoxExchangeUMPilotNumber, null);

            LabelExchangeUMPIN = CreateLabel("PIN:");
            // The PIN goes into a plain TextBox, so it is shown unmasked and read through Text.
            TextBoxExchangeUMPIN = CreateTextBox();
            AddRow(umGeneralPanel, LabelExchangeUMPIN, TextBoxExchangeUMPIN, null);

            CheckBoxExchangeUMPINExpired = CreateCheckBox("PIN expired");
            // The PIN expired checkbox takes the field column of a row with no label.
            AddRow(umGeneralPanel, null, CheckBoxExchangeUMPINExpired, null);

            LabelExchangeUMSIPResourceIdentifier = CreateLabel("SIP resource identifier:");
            TextBoxExchangeUMSIPResourceIdentifier = CreateTextBox();
            AddRow(umGeneralPanel, LabelExchangeUMSIPResourceIdentifier, TextBoxExchangeUMSIPResourceIdentifier, null);

            LabelExchangeUMAirSyncNumber = CreateLabel("AirSync number:");
            TextBoxExchangeUMAirSyncNumber = CreateTextBox();
            AddRow(umGeneralPanel, LabelExchangeUMAirSyncNumber, TextBoxExchangeUMAirSyncNumber, null);

            LabelExchangeUMOperatorNumber = CreateLabel("Operator number:");
            TextBoxExchangeUMOperatorNumber = CreateTextBox();
            AddRow(umGeneralPanel, LabelExchangeUMOperatorNumber, TextBoxExchangeUMOperatorNumber, null);

            tabITem2 = new TabItem();
            // tabITem2 is the second page of tabControlUM, at index 1.
            StackPanel umFeaturesPanel = CreateTab(tabControlUM, tabITem2, "Features");

            LabelExchangeUMUMSMSNotificationOption = CreateLabel("SMS notification option:");
            ComboBoxUMSMSNotificationOption = CreateComboBox();
            // The SMS notification combo box gets no items here.
            AddRow(umFeaturesPanel, LabelExchangeUMUMSMSNotificationOption, ComboBoxUMSMSNotificationOption, null);

            // Feature checkboxes are added straight to the panel, not through AddRow, so they
            // start at the left edge instead of under the field column.
            CheckBoxExchangeUMAllowUMCallsFromNonUsers = CreateCheckBox("Allow calls from non-users");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMAllowUMCallsFromNonUsers);
            CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled = CreateCheckBox("Call answering rules enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled);
            CheckBoxExchangeUMPlayOnPhoneEnabled = CreateCheckBox("Play on phone enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMPlayOnPhoneEnabled);
            CheckBoxExchangeUMFaxEnabled = CreateCheckBox("Fax enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMFaxEnabled);
            CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages = CreateCheckBox("Anonymous callers can leave messages");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages);
            CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled = CreateCheckBox("Automatic speech recognition enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled);
            CheckBoxExchangeUMMissedCallNotificationEnabled = CreateCheckBox("Missed call notification enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMMissedCallNotificationEnabled);
            CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled = CreateCheckBox("PIN-less access to voice mail enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled);
            CheckBoxExchangeUMAllowUMSubscriberAccessEnabled = CreateCheckBox("Subscriber access enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMAllowUMSubscriberAccessEnabled);
            CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled = CreateCheckBox("Telephone access to calendar enabled");
            umFeaturesPanel.Children.Add(CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled);
        }

        /// <summary>
        /// Builds the user Lync tab as one flat list of rows: PIN, location, client and client
        /// version policies, dial plan, voice policy, line URI, line server URI, private line and
        /// archiving policy. Of these, only the line server URI and private line rows have no
        /// button.
        /// </summary>
        private void CreateUserLyncTab()
        {
            tabItemUserLync = new TabItem();
            StackPanel panel = CreateTab(tabControl3TemplateUserConfig, tabItemUserLync, "Lync");

            textBlockTemplate1PINPolicy = CreateTextBlock("PIN policy:");
            textBoxTemplate1PINPolicy = CreateTextBox();
            buttonTemplate1PINPolicyLookup = CreateButton("...", buttonTemplate1PINPolicyLookup_Click);
            AddRow(panel, textBlockTemplate1PINPolicy, textBoxTemplate1PINPolicy, buttonTemplate1PINPolicyLookup);

            textBlockTemplate1LocationPolicy = CreateTextBlock("Location policy:");
            textBoxTemplate1LocationPolicy = CreateTextBox();
            buttonTemplate1LocationPolicyLookup = CreateButton("...", buttonTemplate1LocationPolicyLookup_Click);
            AddRow(panel, textBlockTemplate1LocationPolicy, textBoxTemplate1LocationPolicy, buttonTemplate1LocationPolicyLookup);

            textBlockTemplate1ClientPolicy = CreateTextBlock("Client policy:");
            textBoxTemplate1ClientPolicy = CreateTextBox();
            buttonTemplate1ClientPolicyLookup = CreateButton("...", buttonTemplate1ClientPolicyLookup_Click);
            AddRow(panel, textBlockTemplate1ClientPolicy, textBoxTemplate1ClientPolicy, buttonTemplate1ClientPolicyLookup);

            textBlockTemplate1ClientVersionPolicy = CreateTextBlock("Client version policy:");
            textBoxTemplate1ClientVersionPolicy = CreateTextBox();
            buttonTemplate1ClientVersionPolicyLookup = CreateButton("...", buttonTemplate1ClientVersionPolicyLookup_Click);
            AddRow(panel, textBlockTemplate1ClientVersionPolicy, textBoxTemplate1ClientVersionPolicy, buttonTemplate1ClientVersionPolicyLookup);

            textBlockTemplate1DialPlan = CreateTextBlock("Dial plan:");
            textBoxTemplate1DialPlan = CreateTextBox();
            buttonTemplate1DialPlanLookup = CreateButton("...", buttonTemplate1DialPlanLookup_Click);
            AddRow(panel, textBlockTemplate1DialPlan, textBoxTemplate1DialPlan, buttonTemplate1DialPlanLookup);

            textBlockTemplate1VoicePolicy = CreateTextBlock("Voice policy:");
            textBoxTemplate1VoicePolicy = CreateTextBox();
            buttonTemplate1VoicePolicyLookup = CreateButton("...", buttonTemplate1VoicePolicyLookup_Click);
            AddRow(panel, textBlockTemplate1VoicePolicy, textBoxTemplate1VoicePolicy, buttonTemplate1VoicePolicyLookup);

            textBlockTemplate1LineURI = CreateTextBlock("Line URI:");
            textBoxTemplate1LineURI = CreateTextBox();
            buttonTemplate1LineURILookup = CreateButton("...", buttonTemplate1LineURILookup_Click);
            // The line URI row has its own lookup button, unlike the two line rows after it.
            AddRow(panel, textBlockTemplate1LineURI, textBoxTemplate1LineURI, buttonTemplate1LineURILookup);

            textBlockTemplate1LineServerURI = CreateTextBlock("Line server URI:");
            textBoxTemplate1LineServerURI = CreateTextBox();
            AddRow(panel, textBlockTemplate1LineServerURI, textBoxTemplate1LineServerURI, null);

            textBlockTemplate1PrivateLine = CreateTextBlock("Private line:");
            textBoxTemplate1PrivateLine = CreateTextBox();
            AddRow(panel, textBlockTemplate1PrivateLine, textBoxTemplate1PrivateLine, null);

            textBlockTemplate1Lync2010ArchivingPolicy = CreateTextBlock("Archiving policy:");
            textBoxTemplate1Lync2010ArchivingPolicy = CreateTextBox();
            buttonTemplate1Lync2010ArchivingPolicyLookup = CreateButton("...", buttonTemplate1Lync2010ArchivingPolicyLookup_Click);
            // The archiving policy row is the last one on this tab.
            AddRow(panel, textBlockTemplate1Lync2010ArchivingPolicy, textBoxTemplate1Lync2010ArchivingPolicy, buttonTemplate1Lync2010ArchivingPolicyLookup);
        }

        /// <summary>
        /// Builds the user custom script tab. grid7 holds a Script argument group, with two radio
        /// buttons and a custom argument box, and an Execution group with a run-at combo box.
        /// </summary>
        private void CreateUserCustomScriptTab()
        {
            tabItemUserCustomScript = new TabItem();
            StackPanel panel = CreateTab(tabControl3TemplateUserConfig, tabItemUserCustomScript, "Custom script");
            grid7 = new Grid();
            StackPanel scriptPanel = AddGrid(panel, grid7);

            groupBoxTemplate1CustomScriptsArgument = new GroupBox();
            StackPanel argumentPanel = CreateGroupBox(scriptPanel, groupBoxTemplate1CustomScriptsArgument, "Script argument");
            radioButtonTemplate1CustomScriptSamaccountname = CreateRadioButton("Pass the user account name", "CustomScriptArgument");
            // Each button in CustomScriptArgument has only a Checked handler, so each handler runs
            // only when its own button is chosen. The other button's becoming unchecked raises
            // nothing here.
            radioButtonTemplate1CustomScriptSamaccountname.Checked += radioButtonTemplate1CustomScriptSamaccountname_Checked;
            argumentPanel.Children.Add(radioButtonTemplate1CustomScriptSamaccountname);
            radioButtonTemplate1CustomScripts = CreateRadioButton("Pass a custom argument:", "CustomScriptArgument");
            radioButtonTemplate1CustomScripts.Checked += radioButtonTemplate1CustomScripts_Checked;
            textBoxTemplate1CustomScriptCustomArgument = CreateTextBox();
            // The custom argument radio button takes the label cell, with its text box beside it
            // in the field cell.
            AddRow(argumentPanel, radioButtonTemplate1CustomScripts, textBoxTemplate1CustomScriptCustomArgument, null);

            groupBox1 = new GroupBox();
            StackPanel runAtPanel = CreateGroupBox(scriptPanel, groupBox1, "Execution");
            textBlock8 = CreateTextBlock("Run script:");
            comboBoxTemplate1CustomScriptRunAt = CreateComboBox();
            // The run-at combo box gets no items here.
            AddRow(runAtPanel, textBlock8, comboBoxTemplate1CustomScriptRunAt, null);
        }

        /// <summary>
        /// Builds the user Office 365 tab with a nested tab control of two pages, Account inside
        /// grid1 and Mailbox inside grid2. Neither page's TabItem has a field; they sit at indices
        /// 0 and 1 of tabControl1.
        /// </summary>
        private void CreateUserOffice365Tab()
        {
            tabITemUserOffice365 = new TabItem();
            StackPanel panel = CreateTab(tabControl3TemplateUserConfig, tabITemUserOffice365, "Office 365");
            tabControl1 = new TabControl();
            panel.Children.Add(tabControl1);

            StackPanel accountTab = CreateTab(tabControl1, new TabItem(), "Account");
            grid1 = new Grid();
            StackPanel accountPanel = AddGrid(accountTab, grid1);

            textBlocktextBoxTemplate1Office365Office = CreateTextBlock("Office:");
            // The office field and its caption are named textBoxtextBoxTemplate1Office365Office
            // and textBlocktextBoxTemplate1Office365Office; search for them by those exact
            // spellings.
            textBoxtextBoxTemplate1Office365Office = CreateTextBox();
            AddRow(accountPanel, textBlocktextBoxTemplate1Office365Office, textBoxtextBoxTemplate1Office365Office, null);

            textBlockTemplate1Office365Fax = CreateTextBlock("Fax:");
            textBoxTemplate1Office365Fax = CreateTextBox();
            AddRow(accountPanel, textBlockTemplate1Office365Fax, textBoxTemplate1Office365Fax, null);

            textBlockTemplate1Office365Street = CreateTextBlock("Street:");
            textBoxTemplate1Office365Street = CreateTextBox();
            AddRow(accountPanel, textBlockTemplate1Office365Street, textBoxTemplate1Office365Street, null);

            textBlockTemplate1Office365City = CreateTextBlock("City:");
            textBoxTemplate1Office365City = CreateTextBox();
            AddRow(accountPanel, textBlockTemplate1Office365City, textBoxTemplate1Office365City, null);

            textBlockTemplate1Office365Department = CreateTextBlock("Department:");
            textBoxTemplate1Office365Department = CreateTextBox();
            AddRow(accountPanel, textBlockTemplate1Office365Department, textBoxTemplate1Office365Department, null);

            textBlockTemplate1Office365State = CreateTextBlock("State/province:");
            textBoxTemplate1Office365State = CreateTextBox();
            AddRow(accountPanel, textBlockTemplate1Office365State, textBoxTemplate1Office365State, null);

            textBlockTemplate1Office365Zip = CreateTextBlock("Zip/postal code:");
            textBoxTemplate1Office365Zip = CreateTextBox();
            AddRow(accountPanel, textBlockTemplate1Office365Zip, textBoxTemplate1Office365Zip, null);

            textBlockTemplate1Office365UsageLocation = CreateTextBlock("Usage location:");
            comboBoxTemplate1Office365UsageLocation = CreateComboBox();
            // The usage location combo box gets no items here.
            AddRow(accountPanel, textBlockTemplate1Office365UsageLocation, comboBoxTemplate1Office365UsageLocation, null);

            textBlockTemplate1Office365AlternateEmail = CreateTextBlock("Alternate e-mail:");
            textBoxTemplate1Office365AlternateEmail = CreateTextBox();
            AddRow(accountPanel, textBlockTemplate1Office365AlternateEmail, textBoxTemplate1Office365AlternateEmail, null);

            checkBoxTemplate1Office365PasswordNeverExpires = CreateCheckBox("Password never expires");
            AddRow(accountPanel, null, checkBoxTemplate1Office365PasswordNeverExpires, null);
            // The field here is named checkBoxTemplate1Office36ForceChangePassword, with 36, not
            // 365.
            checkBoxTemplate1Office36ForceChangePassword = CreateCheckBox("Force change password at next logon");
            AddRow(accountPanel, null, checkBoxTemplate1Office36ForceChangePassword, null);

            textBlock10 = CreateTextBlock("License (AccountSkuId):");
            textBoxTemplate1Office365AccountSkuId = CreateTextBox();
            buttonTemplate1Office365AccountSkuIdLookup = CreateButton("...", buttonTemplate1Office365AccountSkuIdLookup_Click);
            // The license row is the only one on the Account page with a lookup button.
            AddRow(accountPanel, textBlock10, textBoxTemplate1Office365AccountSkuId, buttonTemplate1Office365AccountSkuIdLookup);

            textBlock11 = CreateTextBlock("Default password:");
            // The default password goes into a PasswordBox; read it through Password.
            PasswordBoxTemplate1Office365DefaultPassword = CreatePasswordBox();
            AddRow(accountPanel, textBlock11, PasswordBoxTemplate1Office365DefaultPassword, null);

            StackPanel mailboxTab = CreateTab(tabControl1, new TabItem(), "Mailbox");
            grid2 = new Grid();
            StackPanel mailboxPanel = AddGrid(mailboxTab, grid2);

            textBlockTemplate1Office365ManagerUPN = CreateTextBlock("Manager UPN:");
            textBoxTemplate1Office365ManagerUPN = CreateTextBox();
            buttonTemplate1Office365ManagerLookup = CreateButton("...", buttonTemplate1Office365ManagerLookup_Click);
            AddRow(mailboxPanel, textBlockTemplate1Office365ManagerUPN, textBoxTemplate1Office365ManagerUPN, buttonTemplate1Office365ManagerLookup);

            textBlockTemplate1Office365AdditionalSMTPAddress = CreateTextBlock("Additional SMTP address:");
            textBoxTemplate1Office365AdditionalSMTPAddress = CreateTextBox();
            // The additional SMTP row is the only one on the Mailbox page with text and no lookup
            // button.
            AddRow(mailboxPanel, textBlockTemplate1Office365AdditionalSMTPAddress, textBoxTemplate1Office365AdditionalSMTPAddress, null);

            textBlockTemplate1Office365ASPolicy = CreateTextBlock("ActiveSync policy:");
            textBoxTemplate1Office365ASPolicy = CreateTextBox();
            buttonTemplate1Office365ASPolicyLookup = CreateButton("...", buttonTemplate1Office365ASPolicyLookup_Click);
            AddRow(mailboxPanel, textBlockTemplate1Office365ASPolicy, textBoxTemplate1Office365ASPolicy, buttonTemplate1Office365ASPolicyLookup);

            textBlockTemplate1Office365RententionPolicy = CreateTextBlock("Retention policy:");
            textBoxTemplate1Office365RententionPolicy = CreateTextBox();
            buttonTemplate1Office365RententionPolicyLookup = CreateButton("...", buttonTemplate1Office365RententionPolicyLookup_Click);
            AddRow(mailboxPanel, textBlockTemplate1Office365RententionPolicy, textBoxTemplate1Office365RententionPolicy, buttonTemplate1Office365RententionPolicyLookup);

            textBlockTemplate1Office365GrantSendOnBehalfTo = CreateTextBlock("Grant send on behalf to:");
            textBoxTemplate1Office365GrantSendOnBehalfTo = CreateTextBox();
            buttonTemplate1Office365GrantSendOnBehalfToLookup = CreateButton("...", buttonTemplate1Office365GrantSendOnBehalfToLookup_Click);
            AddRow(mailboxPanel, textBlockTemplate1Office365GrantSendOnBehalfTo, textBoxTemplate1Office365GrantSendOnBehalfTo, buttonTemplate1Office365GrantSendOnBehalfToLookup);

            textBlockTemplate1Office365GrantMailboxPermission = CreateTextBlock("Grant mailbox permission to:");
            textBoxTemplate1GrantMailboxPermissionto = CreateTextBox();
            buttonTemplate1GrantMailboxPermissionto = CreateButton("...", buttonTemplate1GrantMailboxPermissionto_Click);
            AddRow(mailboxPanel, textBlockTemplate1Office365GrantMailboxPermission, textBoxTemplate1GrantMailboxPermissionto, buttonTemplate1GrantMailboxPermissionto);

            textBlockTemplate1Office365AccessRights = CreateTextBlock("Access rights:");
            comboBoxTemplate1Office365AccessRights = CreateComboBox();
            // The access rights combo box gets no items here.
            AddRow(mailboxPanel, textBlockTemplate1Office365AccessRights, comboBoxTemplate1Office365AccessRights, null);

            textBlockTemplate1Office365ArchiveMailbox = CreateTextBlock("Archive mailbox:");
            checkBoxArchiveMailboxEnable = CreateCheckBox("Enable");
            // Here a checkbox fills the field cell next to a real caption, unlike the caption-less
            // checkbox rows elsewhere.
            AddRow(mailboxPanel, textBlockTemplate1Office365ArchiveMailbox, checkBoxArchiveMailboxEnable, null);

            textBlockTemplate1Office365Forwardto = CreateTextBlock("Forward to:");
            textBoxTemplate1Office365Forwardto = CreateTextBox();
            buttonTemplate1Office365ForwardtoLookup = CreateButton("...", buttonTemplate1Office365ForwardtoLookup_Click);
            AddRow(mailboxPanel, textBlockTemplate1Office365Forwardto, textBoxTemplate1Office365Forwardto, buttonTemplate1Office365ForwardtoLookup);
        }

        /// <summary>
        /// Builds the user Salesforce tab with General and Address and locale pages. On General,
        /// each of the four format combo boxes comes in the row just before the value it names.
        /// Only those four and the password setting box have SelectionChanged handlers.
        /// </summary>
        private void CreateUserSalesForceTab()
        {
            tabItemUserSalesForce = new TabItem();
            StackPanel panel = CreateTab(tabControl3TemplateUserConfig, tabItemUserSalesForce, "Salesforce");
            tabControl3 = new TabControl();
            panel.Children.Add(tabControl3);

            tabItem6 = new TabItem();
            StackPanel generalPanel = CreateTab(tabControl3, tabItem6, "General");

            textBlockSalesForce_AliasFormat = CreateTextBlock("Alias format:");
            comboBoxSalesForce_AliasFormat = CreateComboBox();
            // Attached while the box still has no items, so the handler runs for every selection
            // made from then on.
            comboBoxSalesForce_AliasFormat.SelectionChanged += comboBoxSalesForce_AliasFormat_SelectionChanged;
            AddRow(generalPanel, textBlockSalesForce_AliasFormat, comboBoxSalesForce_AliasFormat, null);

            textBlockSalesForce_Alias = CreateTextBlock("Alias:");
            textBoxSalesForce_Alias = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_Alias, textBoxSalesForce_Alias, null);

            textBlockSalesForce_EmailFormat = CreateTextBlock("E-mail format:");
            comboBoxSalesForce_EmailFormat = CreateComboBox();
            comboBoxSalesForce_EmailFormat.SelectionChanged += comboBoxSalesForce_EmailFormat_SelectionChanged;
            AddRow(generalPanel, textBlockSalesForce_EmailFormat, comboBoxSalesForce_EmailFormat, null);

            textBlockSalesForce_Email = CreateTextBlock("E-mail:");
            textBoxSalesForce_Email = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_Email, textBoxSalesForce_Email, null);

            textBlockSalesForce_UsernameFormat = CreateTextBlock("User name format:");
            comboBoxSalesForce_UsernameFormat = CreateComboBox();
            comboBoxSalesForce_UsernameFormat.SelectionChanged += comboBoxSalesForce_UsernameFormat_SelectionChanged;
            AddRow(generalPanel, textBlockSalesForce_UsernameFormat, comboBoxSalesForce_UsernameFormat, null);

            textBlockSalesForce_Username = CreateTextBlock("User name:");
            textBoxSalesForce_Username = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_Username, textBoxSalesForce_Username, null);

            textBlockSalesForce_CommunityNicknameFormat = CreateTextBlock("Nickname format:");
            comboBoxSalesForce_CommunityNicknameFormat = CreateComboBox();
            comboBoxSalesForce_CommunityNicknameFormat.SelectionChanged += comboBoxSalesForce_CommunityNicknameFormat_SelectionChanged;
            AddRow(generalPanel, textBlockSalesForce_CommunityNicknameFormat, comboBoxSalesForce_CommunityNicknameFormat, null);

            textBlockSalesForce_CommunityNickname = CreateTextBlock("Nickname:");
            textBoxSalesForce_CommunityNickname = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_CommunityNickname, textBoxSalesForce_CommunityNickname, null);

            textBlockSalesForce_PasswordSetting = CreateTextBlock("Password setting:");
            comboBoxSalesForce_PasswordSetting = CreateComboBox();
            // The password setting row comes right before the password row, which uses a
            // PasswordBox.
            comboBoxSalesForce_PasswordSetting.SelectionChanged += comboBoxSalesForce_PasswordSetting_SelectionChanged;
            AddRow(generalPanel, textBlockSalesForce_PasswordSetting, comboBoxSalesForce_PasswordSetting, null);

            textBlockSalesForce_Password = CreateTextBlock("Password:");
            PasswordBoxSalesForce_Password = CreatePasswordBox();
            AddRow(generalPanel, textBlockSalesForce_Password, PasswordBoxSalesForce_Password, null);

            textBlockSalesForce_EmployeeNumber = CreateTextBlock("Employee number:");
            textBoxSalesForce_EmployeeNumber = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_EmployeeNumber, textBoxSalesForce_EmployeeNumber, null);

            textBlockSalesForce_PhoneExtension = CreateTextBlock("Phone extension:");
            textBoxSalesForce_PhoneExtension = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_PhoneExtension, textBoxSalesForce_PhoneExtension, null);

            textBlockSalesForce_Company = CreateTextBlock("Company:");
            textBoxSalesForce_Company = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_Company, textBoxSalesForce_Company, null);

            textBlockSalesForce_Department = CreateTextBlock("Department:");
            textBoxSalesForce_Department = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_Department, textBoxSalesForce_Department, null);

            textBlockSalesForce_Division = CreateTextBlock("Division:");
            textBoxSalesForce_Division = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_Division, textBoxSalesForce_Division, null);

            textBlockSalesForce_Role = CreateTextBlock("Role:");
            textBoxSalesForce_Role = CreateTextBox();
            buttonSalesForce_RoleLookup = CreateButton("...", buttonSalesForce_RoleLookup_Click);
            // Role and profile are the only rows on this page with lookup buttons.
            AddRow(generalPanel, textBlockSalesForce_Role, textBoxSalesForce_Role, buttonSalesForce_RoleLookup);

            textBlockSalesForce_Profile = CreateTextBlock("Profile:");
            textBoxSalesForce_Profile = CreateTextBox();
            buttonSalesForce_ProfileLookup = CreateButton("...", buttonSalesForce_ProfileLookup_Click);
            AddRow(generalPanel, textBlockSalesForce_Profile, textBoxSalesForce_Profile, buttonSalesForce_ProfileLookup);

            textBlockSalesForce_Fax = CreateTextBlock("Fax:");
            textBoxSalesForce_Fax = CreateTextBox();
            AddRow(generalPanel, textBlockSalesForce_Fax, textBoxSalesForce_Fax, null);

            textBlockSalesForce_EmailEncoding = CreateTextBlock("E-mail encoding:");
            comboBoxSalesForce_EmailEncoding = CreateComboBox();
            // The e-mail encoding combo box gets no items or handler here.
            AddRow(generalPanel, textBlockSalesForce_EmailEncoding, comboBoxSalesForce_EmailEncoding, null);

            checkBoxSalesForce_ActiveUser = CreateCheckBox("Active user");
            AddRow(generalPanel, null, checkBoxSalesForce_ActiveUser, null);

            // The second page's TabItem is created inline with no field, at index 1 of
            // tabControl3, after tabItem6.
            StackPanel localePanel = CreateTab(tabControl3, new TabItem(), "Address and locale");

            textBlockSalesForce_Street = CreateTextBlock("Street:");
            textBoxSalesForce_Street = CreateTextBox();
            AddRow(localePanel, textBlockSalesForce_Street, textBoxSalesForce_Street, null);

            textBlockSalesForce_City = CreateTextBlock("City:");
            textBoxSalesForce_City = CreateTextBox();
            AddRow(localePanel, textBlockSalesForce_City, textBoxSalesForce_City, null);

            textBlockSalesForce_State = CreateTextBlock("State/province:");
            textBoxSalesForce_State = CreateTextBox();
            AddRow(localePanel, textBlockSalesForce_State, textBoxSalesForce_State, null);

            textBlockSalesForce_Zip = CreateTextBlock("Zip/postal code:");
            textBoxSalesForce_Zip = CreateTextBox();
            AddRow(localePanel, textBlockSalesForce_Zip, textBoxSalesForce_Zip, null);

            textBlockSalesForce_Country = CreateTextBlock("Country:");
            // Country is a plain TextBox here, unlike the combo box on the user Active Directory
            // tab.
            textBoxSalesForce_Country = CreateTextBox();
            AddRow(localePanel, textBlockSalesForce_Country, textBoxSalesForce_Country, null);

            textBlockSalesForce_TimeZone = CreateTextBlock("Time zone:");
            comboBoxSalesForce_TimeZone = CreateComboBox();
            // Time zone, locale and language are combo boxes with no items added here.
            AddRow(localePanel, textBlockSalesForce_TimeZone, comboBoxSalesForce_TimeZone, null);

            textBlockSalesForce_Locale = CreateTextBlock("Locale:");
            comboBoxSalesForce_Locale = CreateComboBox();
            AddRow(localePanel, textBlockSalesForce_Locale, comboBoxSalesForce_Locale, null);

            textBlockSalesForce_Language = CreateTextBlock("Language:");
            comboBoxSalesForce_Language = CreateComboBox();
            AddRow(localePanel, textBlockSalesForce_Language, comboBoxSalesForce_Language, null);

            textBlockSalesForce_FederationID = CreateTextBlock("Federation ID:");
            textBoxSalesForce_FederationID = CreateTextBox();
            // The federation ID row is the last one on this page.
            AddRow(localePanel, textBlockSalesForce_FederationID, textBoxSalesForce_FederationID, null);
        }

        /// <summary>
        /// Fills the fixed 360-pixel column 2 with a vertically scrolling stack. From top to bottom
        /// it holds the User information group, the group membership caption, two group buttons,
        /// the selected groups list, the system checkboxes and the Create accounts button.
        /// </summary>
        private void CreateUserInfoColumn(Grid mainGrid)
        {
            // Unlike the other two columns, this whole column scrolls as one, so the Create
            // accounts button can scroll out of view in a short window.
            ScrollViewer scrollViewer = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Margin = new Thickness(4) };
            // Column 2 is the third, fixed 360-pixel column of the main grid.
            Grid.SetColumn(scrollViewer, 2);
            mainGrid.Children.Add(scrollViewer);
            StackPanel column = new StackPanel();
            scrollViewer.Content = column;

            groupBoxUserINfo = new GroupBox();
            StackPanel userInfoPanel = CreateGroupBox(column, groupBoxUserINfo, "User information");

            textBoxTemplate1FirstName = CreateTextBox();
            // Each of the three name boxes gets its own TextChanged handler, which also runs when
            // code sets Text.
            textBoxTemplate1FirstName.TextChanged += textBoxTemplate1FirstName_TextChanged;
            AddRow(userInfoPanel, CreateTextBlock("First name:"), textBoxTemplate1FirstName, null);

            textBoxTemplate1Initials = CreateTextBox();
            textBoxTemplate1Initials.TextChanged += textBoxTemplate1Initials_TextChanged;
            AddRow(userInfoPanel, CreateTextBlock("Initials:"), textBoxTemplate1Initials, null);

            textBoxTemplate1LastName = CreateTextBox();
            textBoxTemplate1LastName.TextChanged += textBoxTemplate1LastName_TextChanged;
            AddRow(userInfoPanel, CreateTextBlock("Last name:"), textBoxTemplate1LastName, null);

            textBoxTemplate1SamAccountName = CreateTextBox();
            textBoxTemplate1SamAccountName.TextChanged += textBoxTemplate1SamAccountName_TextChanged;
            // The Verify button sits in the button cell of the logon name row.
            btnVerifySamAccountName = CreateButton("Verify", btnVerifySamAccountName_Click);
            AddRow(userInfoPanel, CreateTextBlock("User logon name:"), textBoxTemplate1SamAccountName, btnVerifySamAccountName);

            // The UPN, display name and CN boxes are ordinary editable text boxes with no handlers
            // of their own.
            textBoxTemplate1UPN = CreateTextBox();
            AddRow(userInfoPanel, CreateTextBlock("UPN:"), textBoxTemplate1UPN, null);

            textBoxTemplate1DisplayName = CreateTextBox();
            AddRow(userInfoPanel, CreateTextBlock("Display name:"), textBoxTemplate1DisplayName, null);

            textBoxTemplate1CN = CreateTextBox();
            AddRow(userInfoPanel, CreateTextBlock("CN:"), textBoxTemplate1CN, null);

            textBoxTemplate1DeskPhone = CreateTextBox();
            AddRow(userInfoPanel, CreateTextBlock("Desk phone:"), textBoxTemplate1DeskPhone, null);

            textBoxTemplate1MobilePhone = CreateTextBox();
            AddRow(userInfoPanel, CreateTextBlock("Mobile phone:"), textBoxTemplate1MobilePhone, null);

            textBoxTemplate1Title = CreateTextBox();
            AddRow(userInfoPanel, CreateTextBlock("Title:"), textBoxTemplate1Title, null);

            textBoxTemplate1Description = CreateTextBox();
            AddRow(userInfoPanel, CreateTextBlock("Description:"), textBoxTemplate1Description, null);

            textBlockTemplate1SelectGroupMembership = CreateTextBlock("Select group membership:");
            // The caption is added straight to the column, outside the group box, so it spans the
            // full column width.
            column.Children.Add(textBlockTemplate1SelectGroupMembership);

            // The two group buttons share one horizontal StackPanel that has no field.
            StackPanel groupButtons = new StackPanel { Orientation = Orientation.Horizontal };
            buttonTemplate1ADGroups = CreateButton("AD groups...", buttonTemplate1ADGroups_Click);
            groupButtons.Children.Add(buttonTemplate1ADGroups);
            buttonTemplate1Office365Groups = CreateButton("Office 365 groups...", buttonTemplate1Office365Groups_Click);
            groupButtons.Children.Add(buttonTemplate1Office365Groups);
            column.Children.Add(groupButtons);

            listBoxTemplate1SelectedGroups = new ListBox { Height = 120, Margin = new Thickness(2) };
            column.Children.Add(listBoxTemplate1SelectedGroups);

            // A margin of 2 at the sides and 6 above and below sets the checkbox block apart from
            // the list and the button.
            wrapPanelCreateSystems = new WrapPanel { Margin = new Thickness(2, 6, 2, 6) };
            column.Children.Add(wrapPanelCreateSystems);

            checkBoxTemplate1ADaccount = CreateCheckBox("AD account");
            // Each system checkbox wires only Checked, so clearing one runs no handler from this
            // wiring.
            checkBoxTemplate1ADaccount.Checked += checkBoxTemplate1ADaccount_Checked;
            wrapPanelCreateSystems.Children.Add(checkBoxTemplate1ADaccount);

            checkBoxTemplate1ExchangeMailbox = CreateCheckBox("Exchange mailbox");
            checkBoxTemplate1ExchangeMailbox.Checked += checkBoxTemplate1ExchangeMailbox_Checked;
            wrapPanelCreateSystems.Children.Add(checkBoxTemplate1ExchangeMailbox);

            checkBoxTemplate1LyncAccount = CreateCheckBox("Lync account");
            checkBoxTemplate1LyncAccount.Checked += checkBoxTemplate1LyncAccount_Checked;
            wrapPanelCreateSystems.Children.Add(checkBoxTemplate1LyncAccount);

            checkBoxRunCustomScript = CreateCheckBox("Run custom script");
            checkBoxRunCustomScript.Checked += checkBoxRunCustomScript_Checked;
            wrapPanelCreateSystems.Children.Add(checkBoxRunCustomScript);

            checkBoxTemplate1CreateOffice365Account = CreateCheckBox("Office 365 account");
            checkBoxTemplate1CreateOffice365Account.Checked += checkBoxTemplate1CreateOffice365Account_Checked;
            wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateOffice365Account);

            checkBoxTemplate1CreateSalesForceAccount = CreateCheckBox("Salesforce account");
            checkBoxTemplate1CreateSalesForceAccount.Checked += checkBoxTemplate1CreateSalesForceAccount_Checked;
            wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateSalesForceAccount);

            buttonTemplate1CreateAccounts = CreateButton("Create accounts", buttonTemplate1CreateAccounts_Click);
            // Height 32 makes this button taller than the others, which take their height from
            // their content.
            buttonTemplate1CreateAccounts.Height = 32;
            column.Children.Add(buttonTemplate1CreateAccounts);
        }

        /// <summary>
        /// Returns a menu item with the given header and Click handler. Unlike CreateButton it has
        /// no null check, and a null handler on a routed event's add accessor makes AddHandler
        /// throw ArgumentNullException, so callers must pass a handler.
        /// </summary>
        private static MenuItem CreateMenuItem(string header, RoutedEventHandler click)
        {
            MenuItem menuItem = new MenuItem { Header = header };
            menuItem.Click += click;
            return menuItem;
        }

        /// <summary>
        /// Returns a text block with a margin of 4 at the sides and 2 above and below, centred
        /// vertically and wrapping. A long caption in the 170-pixel label column therefore breaks
        /// onto further lines instead of being cut off.
        /// </summary>
        private static TextBlock CreateTextBlock(string text)
        {
            return new TextBlock { Text = text, Margin = new Thickness(4, 2, 4, 2), VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap };
        }

        /// <summary>
        /// Returns a Label showing the given text. An empty string gives a Label with no visible
        /// text, as label1 uses.
        /// </summary>
        private static Label CreateLabel(string text)
        {
            return new Label { Content = text, VerticalAlignment = VerticalAlignment.Center };
        }

        /// <summary>
        /// Returns an empty text box with a 2-pixel margin, centred vertically so it stays in line
        /// with a wrapped caption in the same row.
        /// </summary>
        private static TextBox CreateTextBox()
        {
            return new TextBox { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
        }

        /// <summary>
        /// Same margin and alignment as CreateTextBox, so password rows line up with text rows.
        /// </summary>
        private static PasswordBox CreatePasswordBox()
        {
            return new PasswordBox { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
        }

        /// <summary>
        /// Same margin and alignment as CreateTextBox. The box starts with no items; callers add
        /// items or set a width when they need to.
        /// </summary>
        private static ComboBox CreateComboBox()
        {
            return new ComboBox { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
        }

        /// <summary>
        /// Checkboxes get a 4-pixel margin, larger than the 2 used for text fields.
        /// </summary>
        private static CheckBox CreateCheckBox(string text)
        {
            return new CheckBox { Content = text, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
        }

        /// <summary>
        /// The group name decides which buttons exclude each other. For example, the three
        /// RemoteAccess buttons clear one another, while the DomainController and
        /// CustomScriptArgument groups work independently of them.
        /// </summary>
        private static RadioButton CreateRadioButton(string text, string groupName)
        {
            return new RadioButton { Content = text, GroupName = groupName, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
        }

        /// <summary>
        /// MinWidth 24 keeps one-character buttons such as "..." and "?" at least 24 pixels wide.
        /// </summary>
        private static Button CreateButton(string text, RoutedEventHandler click)
        {
            Button button = new Button { Content = text, Margin = new Thickness(2), MinWidth = 24, VerticalAlignment = VerticalAlignment.Center };
            // A routed event's add accessor passes the handler to AddHandler, which throws on
            // null. The check lets callers pass null to get a button with no Click handler.
            if (click != null)
            {
                button.Click += click;
            }
            return button;
        }

        /// <summary>
        /// Makes a button whose content is the caller's grid, with a caption TextBlock added inside
        /// it. The grid must not already be another element's child or content, because an element
        /// can have only one logical parent.
        /// </summary>
        private static Button CreateGridButton(Grid grid, string text, RoutedEventHandler click)
        {
            grid.Children.Add(new TextBlock { Text = text, Margin = new Thickness(6, 2, 6, 2) });
            // Text is null, so the button starts with no content; the next line replaces that with
            // the grid.
            Button button = CreateButton(null, click);
            button.Content = grid;
            return button;
        }

        /// <summary>
        /// Creates a DockPanel with a 4-pixel margin in the given column of the main grid. It is
        /// used for columns 0 and 1; column 2 is built around a ScrollViewer instead.
        /// </summary>
        private static DockPanel CreateColumn(Grid mainGrid, int column)
        {
            DockPanel panel = new DockPanel { Margin = new Thickness(4) };
            Grid.SetColumn(panel, column);
            mainGrid.Children.Add(panel);
            return panel;
        }

        /// <summary>
        /// Sets the Dock attached property, then adds the element. Because the DockPanel fills its
        /// last child, docked elements must be added before the one meant to fill. Earlier children
        /// on the same side sit further out: the menu above the template bar.
        /// </summary>
        private static void AddDocked(DockPanel panel, UIElement element, Dock dock)
        {
            DockPanel.SetDock(element, dock);
            panel.Children.Add(element);
        }

        /// <summary>
        /// Sets the header and makes the tab's content a vertically scrolling ScrollViewer around a
        /// new StackPanel with a 4-pixel margin. It then appends the tab to the end of Items and
        /// returns the StackPanel for the caller's rows. The order of calls therefore sets each
        /// tab's index.
        /// </summary>
        private static StackPanel CreateTab(TabControl tabControl, TabItem tabItem, string header)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(4) };
            tabItem.Header = header;
            tabItem.Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            tabControl.Items.Add(tabItem);
            return panel;
        }

        /// <summary>
        /// Gives the group box a header, a StackPanel body and a margin of 2 at the sides and 4
        /// above and below, then adds it to the parent. It returns the body, which is where the
        /// caller's rows belong.
        /// </summary>
        private static StackPanel CreateGroupBox(Panel parent, GroupBox groupBox, string header)
        {
            StackPanel panel = new StackPanel();
            groupBox.Header = header;
            groupBox.Content = panel;
            groupBox.Margin = new Thickness(2, 4, 2, 4);
            parent.Children.Add(groupBox);
            return panel;
        }

        /// <summary>
        /// Nests a new StackPanel inside the caller's grid and adds the grid to the parent. The
        /// grid has no row or column definitions, so the panel fills it. Callers add rows to the
        /// returned panel, not to the grid.
        /// </summary>
        private static StackPanel AddGrid(Panel parent, Grid grid)
        {
            StackPanel panel = new StackPanel();
            grid.Children.Add(panel);
            parent.Children.Add(grid);
            return panel;
        }

        /// <summary>
        /// Builds a separate three-column Grid for each row: a fixed 170-pixel caption column, a
        /// star column that takes the rest, and an auto column sized to the button. Because every
        /// row has its own Grid, only the 170-pixel column lines up between rows. A 120-pixel combo
        /// box in the third cell widens that column to 124 and narrows the field.
        /// </summary>
        private static void AddRow(Panel panel, UIElement label, UIElement field, UIElement button)
        {
            Grid row = new Grid();
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(170) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Cells are filled in column order, and AddCell skips any null element, so unused
            // cells simply stay empty.
            AddCell(row, label, 0);
            AddCell(row, field, 1);
            AddCell(row, button, 2);
            panel.Children.Add(row);
        }

        /// <summary>
        /// Puts one element into the given column of the row. An element can sit in only one row,
        /// so adding the same one to a second row throws.
        /// </summary>
        private static void AddCell(Grid row, UIElement element, int column)
        {
            // Null is how callers ask for an empty cell, for example a checkbox row with no
            // caption or a text row with no button.
            if (element == null)
            {
                return;
            }
            Grid.SetColumn(element, column);
            row.Children.Add(element);
        }
    }
}
