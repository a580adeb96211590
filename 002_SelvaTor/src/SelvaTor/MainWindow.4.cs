/*
 * Declares MainWindow's working state and its internal references to the window's WPF controls,
 * with no logic of its own. The state fields hold a background worker and a progress dialog, the
 * current and new template objects, a remembered selection index, a version number, a string-keyed
 * dictionary of session types, a macro flag and a list of messages. Only the dictionary and the
 * message list get initializers. The control fields and the other reference fields stay null until
 * code assigns them. Because the control fields are internal, any code in the assembly can reach
 * them directly, not only MainWindow.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.IO.Pipes;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Net.Sockets;
using System.Web.Services.Description;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Xml.Serialization;
using ZNCommon;
using ComboBox = System.Windows.Controls.ComboBox;
using ListView = System.Windows.Controls.ListView;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Null until assigned. BackgroundWorker runs its DoWork handler on a thread-pool thread.
        /// It raises ProgressChanged and RunWorkerCompleted on the synchronization context captured
        /// when RunWorkerAsync is called. If the worker is started from the UI thread, those two
        /// handlers may touch the controls below, but DoWork may not. Calling RunWorkerAsync again
        /// while IsBusy is still true throws InvalidOperationException, so a second run must wait
        /// for the first to finish.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Null until assigned, so any code that shows, updates or closes the progress dialog has
        /// to check or create it first. The declaration does not tie its lifetime to
        /// backgroundWorker; any pairing between the two is up to the code that uses them.
        /// </summary>
        private ShowProgressDialog progressWindows;
        private Template CurrentTemplate;
        private TemplateCopy NewTemplate;
        /// <summary>
        /// Starts at -1, the value WPF's Selector.SelectedIndex reports when nothing is selected.
        /// Real indexes are zero or greater, so -1 cannot be mistaken for an actual earlier choice.
        /// For example, the first comparison after start-up sees -1 against something like 0 and so
        /// counts as a change.
        /// </summary>
        private int PreviousSelectedIndex = -1;
        /// <summary>
        /// An int field with no initializer, so it reads 0 until assigned. Without extra state, a
        /// version that was never set cannot be told apart from one that was explicitly set to 0.
        /// </summary>
        private int office365DirSyncVersion;

        /// <summary>
        /// Created when the window is constructed, so it is never null and starts empty. With the
        /// default comparer, string keys are matched case-sensitively. Add throws ArgumentException
        /// on a duplicate key, while the indexer setter silently overwrites the old value. A null
        /// key throws. Values are typed Object, so every read needs a cast or type check back to
        /// the stored type.
        /// </summary>
        private Dictionary<string, Object> webexSessionTypes = new Dictionary<string, Object>();

        /// <summary>
        /// Has no access modifier, so it is private. As a bool field without an initializer it
        /// starts false and stays false until code sets it.
        /// </summary>
        bool macroExpansionStarted;
        /// <summary>
        /// Created at construction, so callers can Add, Clear or enumerate it without a null check.
        /// A List keeps insertion order and accepts duplicates. The same message added twice
        /// appears twice unless the adding code checks Contains first.
        /// </summary>
        private List<string> RequiredFieldMessages = new List<string>();

        /// <summary>
        /// From here on, each field refers to a WPF control and is declared internal, so it is
        /// visible to the whole assembly rather than only to this window. Every control derives
        /// from DispatcherObject. Reading or writing its properties from any thread other than the
        /// one that created it throws InvalidOperationException.
        /// </summary>
        internal Menu menu1;
        internal MenuItem MenuItemUICustomizations;
        internal MenuItem menuitemabout;
        internal MenuItem menuitemLicense;
        internal MenuItem OperatingInstructions;
        /// <summary>
        /// ProgressBar, through RangeBase, coerces Value into the Minimum to Maximum range, which
        /// is 0 to 100 unless changed. For example, setting 150 shows a full bar and reads back as
        /// 100. Work on another thread has to report progress through Dispatcher.Invoke or the
        /// worker's ProgressChanged event rather than setting Value itself.
        /// </summary>
        internal ProgressBar progressBar1;
        /// <summary>
        /// Template action buttons. A Button whose IsEnabled is false raises no Click, so disabling
        /// these is enough to stop their handlers running while other work is under way.
        /// </summary>
        internal Button buttonTemplateAdd;
        internal Button buttonTemplateRemove;
        internal Button buttonTemplateRename;
        internal Button buttonTemplateDuplicate;
        /// <summary>
        /// ComboBox here means System.Windows.Controls.ComboBox because of the alias at the top of
        /// the file. The alias keeps the name unambiguous whatever the other imported namespaces
        /// declare. SelectedIndex is -1 when nothing is selected, the same value
        /// PreviousSelectedIndex starts with. SelectedItem is then null, so readers should check
        /// before casting.
        /// </summary>
        internal ComboBox comboBoxTemplateSelection;
        internal Button buttonTemplateSearch;
        internal Button buttonSaveTemplate;
        internal Button buttonEditMacro;
        internal Grid backgroundGridFX;
        /// <summary>
        /// StatusBarItem is a ContentControl, so its Content can be set to a string or to any
        /// element. Like the other controls, it may only be updated on the UI thread.
        /// </summary>
        internal StatusBar statusBar1;
        internal StatusBarItem StatusBarItem1;
        internal Button buttonCopyResults;
        /// <summary>
        /// A second entry point for the progress display, separate from the worker. Its Click
        /// handler runs on the UI thread and so may use progressWindows directly.
        /// </summary>
        internal Button buttonShowProgress;
        internal StackPanel topParentPanel;
        internal Grid gridAllFields;
        /// <summary>
        /// When an Expander is collapsed it hides its content, but the child controls still exist
        /// and keep their values. The fields declared after it can be read and set whether or not
        /// it is expanded.
        /// </summary>
        internal Expander expanderEnvoronmentConfig;
        /// <summary>
        /// A TabControl shows only the selected tab's content. Controls on other tabs may not be
        /// loaded or laid out until their tab is shown, but their fields still refer to live
        /// objects whose properties can be read and set at any time.
        /// </summary>
        internal TabControl tabControlTemplateEnv;
        internal TabItem tabItemEnvAd;
        internal TabControl tabControl4;
        internal TabItem tabItem7;
        internal Grid grdADBasic;
        internal TextBlock textBlockTemplate1ADDomain;
        /// <summary>
        /// The text fields that follow return an empty string, not null, when cleared, because
        /// TextBox.Text defaults to an empty string. Emptiness checks therefore need
        /// string.IsNullOrWhiteSpace or an equivalent test rather than a comparison with null.
        /// </summary>
        internal TextBox textBoxTemplate1ADDomain;
        internal Button buttonTemplate1ADDomainLookup;
        internal TextBlock textBlockTemplate1EnvironmentConfigNewUsersADOU;
        internal TextBox textBoxTemplate1EnvironmentConfigADOU;
        internal Button buttonTemplate1EnvironmentConfigADOULookup;
        internal Button buttonTemplate1EnvironmentConfigADOULov;
        internal TextBlock textBlockTemplate1ADUPNSuffix;
        internal TextBox textBoxTemplate1ADUPNSuffix;
        internal Button buttonTemplate1ADUPNSuffixLookup;
        internal TextBlock textBlockTemplate1DefaultPassword;
        internal Border brddefaultpass;
        /// <summary>
        /// PasswordBox.Password is a plain CLR property, not a dependency property. It cannot be
        /// data-bound, so code must read and write it directly. It returns an empty string when
        /// nothing has been typed.
        /// </summary>
        internal PasswordBox textBoxTemplate1DefaultPassword;
        internal Button buttonTemplate1GeneratePassword;
        /// <summary>
        /// CheckBox.IsChecked is a bool?, so it can be true, false or null when IsThreeState is on.
        /// Reading it with == true treats both null and false as unchecked.
        /// </summary>
        internal CheckBox checkBoxTemplate1MustChangePasswordAtNextLogon;
        internal Grid grdUsernameFormatMacro;
        internal TextBlock textBlockTemplate1UserAccountFormat;
        /// <summary>
        /// These format fields hold the raw text the user types. Whatever expansion is applied to
        /// it happens elsewhere, so the boxes themselves put no rule on their content.
        /// </summary>
        internal TextBox textBoxTemplate1UserAccountFormat;
        internal Button buttonFormatHelp;
        internal TextBlock textBlock12;
        internal TextBox textBoxTemplate1DisplayNameFormat;
        internal Button buttonUserAccountDisplayFormatLookup;
        internal TextBlock textBlock29;
        internal TextBox textBoxTemplate1UserCNformat;
        internal TextBlock textBlock30;
        internal TextBox textBoxTemplate1UserUPNformat;
        internal Button buttonUserAccountFormatSamAccountNameLookup;
        internal TextBlock textBlock40;
        internal TextBox textBoxTemplate1UserEMailFormat;
        internal Button buttonUserAccountFormatEmailLookup;
        internal TextBlock textBlockProxyFormat;
        internal TextBox textBoxTemplate1UserProxyformat;
        internal Button buttonUserAccountFormatProxyLookup;
        internal Button buttonUserAccountCNFormatLookup;
        internal Button buttonUserAccountUPNFormatLookup;
        internal GroupBox groupBoxDomainController;
        internal Grid grdDomainController;
        /// <summary>
        /// WPF RadioButtons clear each other only when they share a GroupName or the same parent
        /// panel. With that arrangement, checking one sets the other's IsChecked to false, so code
        /// can read either one to learn the current choice.
        /// </summary>
        internal RadioButton radioButtonActiveDirectoryDCAutodiscover;
        internal RadioButton radioButtonActiveDirectorySpecifyDC;
        /// <summary>
        /// The domain-controller text and its lookup button go with the radio pair above. The text
        /// is kept even while the autodiscover option is checked, so a reader has to consult the
        /// radios to decide whether to use it.
        /// </summary>
        internal TextBox textBoxActiveDirectorySpecifyDC;
        internal Button buttonActiveDirectorySpecifyDCLookup;
        internal TabItem tabItemEnvExchange;
        internal TextBlock textBlocktemplate1exchangeversion;
        /// <summary>
        /// A version combo box followed by a TabControl of per-version pages. Changing the combo
        /// does not switch tabs by itself in WPF; any coupling between the two needs explicit
        /// handling.
        /// </summary>
        internal ComboBox comboBoxTemplate1ExchangeVersion;
        internal TabControl tabControlTemplate1ExchangeVersion;
        internal TabItem tabItemExchange2007;
        internal Grid grdExchange2007;
        internal TextBlock textBlockTemplate1Exchange2007ManagedFolderPolicy;
        internal TextBox textBoxTemplate1Exchange2007ManagedFolderPolicy;
        internal Button buttonEx2k7Help;
        internal TextBlock textBlockTemplate1Exchange2007MailboxDatabase;
        internal TextBox textBoxTemplate1Exchange2007MailboxDatabase;
        internal TextBlock textBlockTemplate1Exchange2007ActiveSyncPolicy;
        internal TextBox textBoxTemplate1Exchange2007ActiveSyncPolicy;
        internal Button buttonEx2k7ExampleHelp;
        internal TabItem tabItemExchange2010;
        internal Grid grdExchange2013;
        internal Grid grdexc1;
        internal TextBlock textBlockTemplate1Exchange2010server;
        internal TextBox textBoxTemplate1Exchange2010server;
        internal Button buttonTemplate1Exchange2010serverLookup;
        internal TextBlock textBlockTemplate1Exchange2010MailboxDatabase;
        internal TextBox textBoxTemplate1Exchange2010MailboxDatabase;
        internal Button buttonTemplate1Exchange2010MailboxDatabaseLookup;
        internal TextBlock textBlockTemplate1Exchange2010OwaPolicy;
        internal TextBox textBoxTemplate1Exchange2010OwaPolicy;
        internal Button buttonTemplate1Exchange2010OwaPolicyLookup;
        internal Grid grdexc2;
        internal TextBlock textBlockTemplate1Exchange2010ArchiveDatabase;
        internal TextBox textBoxTemplate1Exchange2010ArchiveDatabase;
        internal Button buttonTemplate1Exchange2010ArchiveDatabaseLookup;
        internal TextBlock textBlockTemplate1Exchange2010RetentionPolicy;
        internal TextBox textBoxTemplate1Exchange2010RetentionPolicy;
        internal Button buttonTemplate1Exchange2010RetentionPolicyLookup;
        internal Grid grdexc3;
        internal TextBlock textBlockTemplate1Exchange2010ActiveSyncPolicy;
        internal TextBox textBoxTemplate1Exchange2010ActiveSyncPolicy;
        internal Button buttonTemplate1Exchange2010ActiveSyncPolicyLookup;
        internal TextBlock textBlockTemplate1Exchange2010ManagedFolderPolicy;
        internal TextBox textBoxTemplate1Exchange2010ManagedFolderPolicy;
        internal Button buttonTemplate1Exchange2010ManagedFolderPolicyLookup;
        internal TextBlock textBlockTemplate1Exchange2010AddressBookPolicy;
        internal TextBox textBoxTemplate1Exchange2010AddressBookPolicy;
        internal Button buttonTemplate1Exchange2010AddressBookPolicyLookup;
        internal TabItem tabItemEnvLync;
        internal Grid grdLyncL;
        internal TextBlock textBlockTemplate1LyncFEServer;
        /// <summary>
        /// Server, policy and pool fields with matching lookup buttons. Each TextBox holds free
        /// text, and a lookup button changes it only if its Click handler writes to Text.
        /// </summary>
        internal TextBox textBoxTemplate1Lync2010FEServer;
        internal Button buttonTemplate1Lync2010FEServerLookup;
        internal TextBlock textBlockTemplate1Lync2010ConferencingPolicy;
        internal TextBox textBox1Template1Lync2010ConferencingPolicy;
        internal Button buttonTemplate1Lync2010ConferencingPolicyLookup;
        internal TextBox textBoxTemplate1Lync2010ExternalAccessPolicy;
        internal TextBlock textBlockTemplate1LyncExternalAccessPolicy;
        internal Button buttonTemplate1Lync2010ExternalAccessPolicyLookup;
        internal TextBlock textBlockTemplate1Telephony;
        /// <summary>
        /// Selection-only combo box. When IsEditable is false, Text shows the selected item's text,
        /// and it is empty when SelectedIndex is -1.
        /// </summary>
        internal ComboBox comboBoxTemplate1LyncTelephony;
        internal Grid grdLyncR;
        internal TextBlock textBlockTemplate1Lync2010RegistrarPool;
        internal TextBox textBoxTemplate1Lync2010RegistrarPool;
        internal Button buttonTemplate1Lync2010RegistrarPoolLookup;
        internal TextBlock textBlockTemplate1Lync2010SipDomain;
        internal TextBox textBoxTemplate1Lync2010SipDomain;
        internal Button buttonTemplate1Lync2010SipDomainLookup;
        internal TextBlock textBlockTemplate1EnvLyncSIPAddress;
        internal TextBox textBoxTemplate1SIPAddress;
        internal TextBlock textBlockTemplate1LyncSIPAddressType;
        internal ComboBox comboBoxTemplate1LyncSipAddressType;
        internal TabItem tabItemEnvCustomScript;
        internal TabItem tabItemEnvOffice365;
        internal TabControl tabControlOfficeEnvConfig;
        internal TabItem tabItemOffice36Account;
        internal Grid grdoffice365Account;
        internal TextBlock textBlock9;
        /// <summary>
        /// A suffix box and its lookup button for the account tab, followed by mode and environment
        /// combo boxes whose SelectedItem is null until something is chosen.
        /// </summary>
        internal TextBox textBoxTemplate1Office365UPNSuffix;
        internal Button buttonTemplate1Office365UPNSuffixLookup;
        internal TextBlock textBlockOffice365Mode;
        internal ComboBox comboBoxTemplate1Office365Mode;
        internal TextBlock textBlockOffice365AzureEnvironment;
        internal ComboBox comboBoxTemplate1Office365AzureEnvironment;
        internal TextBlock textBlockAdminConsent;
        internal Button buttonTemplate1Office365OAuth;
        /// <summary>
        /// A single option flag. As with the other check boxes, its IsChecked is a bool? and should
        /// be compared with true rather than cast.
        /// </summary>
        internal CheckBox checkBoxCloudOnly;
        internal TabItem tabItemOffice36Macro;
        internal Grid grdOffice365UsernameFormatMacro;
        internal TextBlock textBlockTemplate1Office365UserAccountFormat;
        internal TextBox textBoxTemplate1Office365UserAccountFormat;
        internal Button buttonTemplate1Office365UpnLookup;
        internal Button buttonOffice365FormatHelp;
        internal TextBlock textBlockoffice36540;
        internal TextBox textBoxTemplate1Office365UserEMailFormat;
        internal Button buttonOffice365UserAccountFormatEmailLookup;
        internal TextBlock textBlockOffice365DisplayName;
        internal TextBox textBoxTemplate1Office365DisplayNameFormat;
        internal Button buttonUserAccountOffice365DisplayFormatLookup;
        internal TextBlock textBlockOffice36512;
        internal TextBox textBoxTemplate1Office365RemoteRoutingAddressFormat;
        internal Button buttonTemplate1Office365RemoteAddressLookup;
        internal TabItem tabItemEnvSaleForce;
        internal Grid grdSalesForce;
        internal TextBlock t1extBlock2;
        internal TextBlock textB1lockSalesForce_AdminUserName;
        /// <summary>
        /// Admin credential inputs. The password sits in a PasswordBox and the other values in
        /// plain TextBoxes, so only the password is masked on screen.
        /// </summary>
        internal TextBox textBoxSalesForce_AdminUserName;
        internal TextBlock text1BlockSalesForce_AdminPassword;
        internal Border brdsalesforceadminpassword;
        /// <summary>
        /// Same PasswordBox rule as above: it cannot be bound, and its Password must be read in
        /// code on the UI thread.
        /// </summary>
        internal PasswordBox PasswordBoxSalesForce_AdminPassword;
        internal TextBlock textB1lockSalesForce_AdminSecurityToken;
        internal TextBox textBoxSalesForce_AdminSecurityToken;
        internal TextBlock textBlo1ck5;
        internal TextBlock te1xtBlock6;
        internal TextBlock textBl1ock7;
        internal TextBlock textBlock27;
        internal TabItem tabItemEnvWebEx;
        internal Grid grdWebEx;
        internal TextBox txtDomainName;
        internal TextBox txtSiteId;
        internal TextBox txtWebExId;
        internal Border brdpasswordwebex;
        internal PasswordBox txtPassword;
        internal TextBlock DomainPasswordValidation;
        internal TextBlock lblSessionType;
        /// <summary>
        /// Referred to by its qualified name MultiSelectComboBox.MultiSelectComboBox, a type from
        /// outside System.Windows.Controls. Its selection API is its own and not the standard
        /// ComboBox one.
        /// </summary>
        internal MultiSelectComboBox.MultiSelectComboBox cmbSessionType;
        /// <summary>
        /// A TextBlock next to the multi-select box. Changing its Text or Visibility is how a
        /// message beside that box would be shown.
        /// </summary>
        internal TextBlock MultiSelectComboBoxValidation;
        internal Grid grdWebEx1;
        /// <summary>
        /// Refresh button for the session-type choices. The webexSessionTypes dictionary declared
        /// above is the only Dictionary field in this class.
        /// </summary>
        internal Button btnRefreshSesstionType;
        internal Expander expanderUserConfig;
        internal TabControl tabControl3TemplateUserConfig;
        internal TabItem tabItemUserAd;
        internal Grid grid5;
        internal TabControl tabControlAd;
        internal TabItem tabItem5;
        internal Grid grdADTab1;
        internal TextBlock textBlockTemplate1Office;
        /// <summary>
        /// Address and contact fields for the user tab. Each holds free text and is empty rather
        /// than null when left blank.
        /// </summary>
        internal TextBox textBoxTemplate1Office;
        internal Button buttonTemplate1OfficeLookup;
        internal Button buttonTemplate1OfficeLovs;
        internal TextBlock textBlockTemplate1Street;
        internal TextBox textBoxTemplate1Street;
        internal TextBlock textBlockTemplate1City;
        internal TextBox textBoxTemplate1City;
        internal TextBlock textBlockTemplate1State;
        internal TextBox textBoxTemplate1State;
        internal TextBlock textBlockTemplate1Zip;
        internal TextBox textBoxTemplate1ZipCode;
        internal TextBlock textBlockTemplate1Country;
        /// <summary>
        /// Country selector. SelectedItem is null until a choice is made, so code that builds
        /// values from it has to handle the no-selection case.
        /// </summary>
        internal ComboBox comboBoxTemplate1Country;
        internal TextBlock textBlockTemplate1Fax;
        internal TextBox textBoxTemplate1Fax;
        internal TextBlock textBlockTemplate1IPphone;
        internal TextBox textBoxTemplate1IPphone;
        internal Grid grdADTab2;
        /// <summary>
        /// Account flag check boxes. Each IsChecked is independent, so a combination such as
        /// disabled together with password-never-expires is possible unless other code forbids it.
        /// </summary>
        internal CheckBox checkBoxTemplate1AccountDisabled;
        internal CheckBox checkBoxTemplate1ADPasswordneverexpires;
        internal CheckBox checkBoxTemplate1ADPasswordUserCannotChange;
        internal TextBlock textBlockTemplate1Description;
        internal TextBox textBoxTemplate1Description;
        internal TextBlock textBlockTemplate1Company;
        internal TextBox textBoxTemplate1Company;
        /// <summary>
        /// Each value box here is paired with two buttons. The boxes hold only text, so whatever
        /// those buttons fill in lands in the box's Text property.
        /// </summary>
        internal Button buttonTemplate1CompanyLookup;
        internal Button buttonTemplate1CompanyLovs;
        internal TextBlock textBlock1Department;
        internal TextBox textBoxTemplate1Department;
        internal Button buttonTemplate1DepartmentLookup;
        internal Button buttonTemplate1DepartmenetLovs;
        internal TextBlock textBlockTemplate1Manager;
        internal TextBox textBoxTemplate1Manager;
        internal Button buttonTemplate1ManagerLookup;
        internal Button buttonTemplate1ManagerLovs;
        internal TextBlock textBlockTemplate1Notes;
        internal TextBox textBoxTemplate1Notes;
        internal Grid gridUserConfigAdTab2;
        internal GroupBox groupBox2;
        internal Grid grdADTab2UserProfile;
        internal TextBlock textBlockProfilePAth;
        internal TextBox textBoxTemplate1ADUserProfilePath;
        internal TextBlock textBlock25;
        internal TextBox textBoxTemplate1ADUserProfileLogonScript;
        internal ComboBox comboBoxTemplate1ProfilePermission;
        internal GroupBox groupBoxRemoteAccessPermission3;
        internal Grid grdADTab2RemoteAccessPermission;
        /// <summary>
        /// A three-way radio group for one setting. If the three share a group, exactly one can be
        /// checked after the user picks, but before that all three may read false.
        /// </summary>
        internal RadioButton radioTemplate1ADRASDenyAccess;
        internal RadioButton radioButtonTemplate1ADRASAllowAccess;
        internal RadioButton radioButtonTemplate1ADRASThroughPolicy;
        internal GroupBox groupBox4;
        internal StackPanel grdADTab2HomeFolderPath;
        internal TextBlock textBlockTemplate1Connect;
        /// <summary>
        /// Drive combo box followed by a path TextBox. The two are separate controls, so a drive
        /// and a path have to be read and combined by code.
        /// </summary>
        internal ComboBox comboBoxTemplate1HomeFolderDrive;
        internal TextBlock textBlockTemplate1To;
        internal TextBox textBoxTemplate1HomeFolderPath;
        internal Button buttonHomeFolderFormatHelp;
        internal ComboBox comboBoxTemplate1HomeFolderPermission;
        internal GroupBox groupBox5;
        internal Grid grdADTab2RemoteAccessPermission2;
        internal TextBlock textBlock34;
        internal RadioButton radioTemplate1ExpiraionOnSetDate;
        /// <summary>
        /// DatePicker.SelectedDate is a DateTime? and is null until a date is picked. Code that
        /// reads it must handle null, and it holds a date without any set time of day.
        /// </summary>
        internal DatePicker datePickerActiveDirectoryAccountExpires;
        internal RadioButton radioTemplate1ExpiraionAfterDays;
        /// <summary>
        /// The day count is entered as text. Any numeric use needs int.TryParse or similar, since
        /// the box accepts letters, blanks and values too large for an int.
        /// </summary>
        internal TextBox textBoxTemplate1ExpirationInDays;
        internal TextBlock textBlock343;
        internal Grid grdADTab3;
        internal TextBlock textBlock19;
        internal TextBox textBoxTemplate1ADdepartmentNumber;
        internal Button buttonTemplate1ADdepartmentNumberLookup;
        internal TextBlock textBlock20;
        internal TextBox textBoxTemplate1ADdivision;
        internal Button buttonTemplate1ADdivisionLookup;
        internal TextBlock textBlock23;
        internal TextBox textBoxTemplate1ADemployeeType;
        internal Button buttonTemplate1ADemployeeTypeLookup;
        internal TextBlock textBlock17;
        internal TextBox textBoxTemplate1ADPhotoPath;
        internal Button buttonTemplate1ADPhotoPath;
        internal TextBlock textBlock18;
        internal TextBlock textBlock24;
        internal TextBox textBoxTemplate1ADWebpage;
        internal TextBlock textBlockRdpProfilePAth;
        internal TextBox textBoxTemplate1ADUserRdpProfilePath;
        internal GroupBox groupBoxRdp1;
        internal StackPanel grdADTab2RdpFolderPath;
        internal TextBlock textBlockTemplate1RdpConnect;
        internal ComboBox comboBoxTemplate1AdUserRdpHomeFolderDrive;
        internal TextBlock textBlockTemplate1RdpTo;
        internal TextBox textBoxTemplate1AdUserRdpHomeFolderPath;
        internal TabItem tabUnixAttributes;
        internal Grid grdADUnixAttibutes;
        /// <summary>
        /// These captions are Labels rather than TextBlocks. A Label is a ContentControl and
        /// supports access keys marked with an underscore, which a TextBlock does not.
        /// </summary>
        internal Label textBlockTemplate1111;
        /// <summary>
        /// NIS domain and group are combo boxes, while UID, shell and home folder are free-text
        /// boxes. A UID entered here is text and must be parsed before numeric use.
        /// </summary>
        internal ComboBox comboBoxTemplate1NisDomain;
        internal Label textBlockTemplate1113;
        internal TextBox textBoxTemplate1NisUID;
        internal Label textBlockTemplate1115;
        internal TextBox textBoxTemplate1NisLoginShell;
        internal Label textBlockTemplate1116;
        internal TextBox textBoxTemplate1NisHomeFolder;
        internal Label textBlockTemplate1112;
        internal ComboBox comboBoxTemplate1NisGroup;
        internal TabItem tabADGroups;
        internal StackPanel stkADGroups;
        internal Button buttonTemplate1ADGroups;
        internal Button buttonCopyUserGroups;
        /// <summary>
        /// ListBox of chosen groups. Its Items collection keeps insertion order and does not stop
        /// the same item from being added twice.
        /// </summary>
        internal ListBox listBoxTemplate1AdSelectedGroups;
        internal TabItem tabItemUserConfigADExtensionAttributes;
        internal Grid grdExtenstionAttr1;
        /// <summary>
        /// Fifteen extension-attribute boxes, split across two grids. Each is independent free
        /// text, so code that reads them all has to name each field, because they are not held in a
        /// collection.
        /// </summary>
        internal TextBox textBoxTemplate1ADExtensionAttribute1;
        internal TextBox textBoxTemplate1ADExtensionAttribute2;
        internal TextBox textBoxTemplate1ADExtensionAttribute3;
        internal TextBox textBoxTemplate1ADExtensionAttribute4;
        internal TextBox textBoxTemplate1ADExtensionAttribute5;
        internal TextBox textBoxTemplate1ADExtensionAttribute6;
        internal TextBox textBoxTemplate1ADExtensionAttribute7;
        internal TextBox textBoxTemplate1ADExtensionAttribute8;
        internal Grid grdExtenstionAttr2;
        internal TextBox textBoxTemplate1ADExtensionAttribute9;
        internal TextBox textBoxTemplate1ADExtensionAttribute10;
        internal TextBox textBoxTemplate1ADExtensionAttribute11;
        internal TextBox textBoxTemplate1ADExtensionAttribute12;
        internal TextBox textBoxTemplate1ADExtensionAttribute13;
        internal TextBox textBoxTemplate1ADExtensionAttribute14;
        internal TextBox textBoxTemplate1ADExtensionAttribute15;
        internal TabItem tabItemUserConfigADCustomAttributes;
        internal Grid gridCustomAttr1;
        internal Button buttonAddCustomAttribute;
        internal Button buttonDeleteCustomAttribute;
        /// <summary>
        /// ListView here means System.Windows.Controls.ListView through the alias at the top of the
        /// file. Its Items or ItemsSource holds the custom attribute rows.
        /// </summary>
        internal ListView listViewAdCustomAttributes;
        internal TabItem tabItemUserExchange;
        internal TabControl tabControlUserConfigExchange;
        internal TabItem tabItemUserConfigExchange;
        internal Grid grdGeneral1;
        internal Grid grdGenaralSMTPAddress;
        internal TextBlock textBlockTemplate1ExchangeAdditonalSMTP;
        /// <summary>
        /// SMTP address boxes with lookup buttons, followed by permission and forwarding groups.
        /// Each TextBox holds raw text, so address syntax is not checked at this level.
        /// </summary>
        internal TextBox textBoxTemplate1ExchangeAdditonalSMTP;
        internal Button buttonTemplate1ExchangeAdditonalSMTPLookup;
        internal Grid grdGenaralOverrideSMTPAddress;
        internal TextBlock textBlock26;
        internal TextBox textBoxTemplate1ExchangePrimarySMTP;
        internal Button buttonTemplate1ExchangePrimarySMTPLookup;
        internal CheckBox checkBoxTemplate1ExchangeHiddenFromGAL;
        internal GroupBox groupBoxTemplate1SendonBehalf;
        internal TextBlock textBlockTemplate1Grantthispermissionto;
        internal TextBox textBoxTemplate1GrantThispermission;
        internal Button buttonTemplate1GrantThispermission;
        internal GroupBox groupBoxTemplate1FullAccessPermission;
        internal TextBlock textBlockTemplate1Grantfullpermission;
        internal TextBox textBoxTemplate1ExchangeGrantfullaccesspermissionto;
        internal Button buttonTemplate1ExchangeGrantfullaccesspermissionto;
        internal CheckBox checkBoxTemplate1ExchangeAutoMapping;
        internal GroupBox groupBoxExchangeDeliveryOptions;
        internal CheckBox checkBoxTemplate1delivermessagetoboth;
        internal TextBlock textBlockForwardTo;
        internal TextBox textBoxTemplate1Forwardto;
        internal Button buttonTemplate1Forwardto;
        internal Grid grdgeneral2;
        internal TextBlock textBlockTemplate1ExchangeIssueWarningAt;
        /// <summary>
        /// Quota and retention values are entered as text. Any limit or unit conversion must parse
        /// them and decide how to treat blank or non-numeric input.
        /// </summary>
        internal TextBox textBoxTemplate1ExchangeIssueWarningAt;
        internal TextBlock textBlockTemplate1ExchangeProhibitSendAt;
        internal TextBox textBoxTemplate1ExchangeProhibitSendAt;
        internal TextBlock textBlockTemplate1ExchangeProhibitsendandreceiveat;
        internal TextBox textBoxTemplate1ExchangeProhibitsendandReceiveAt;
        internal TextBlock TextBlockTemplate1ExchangeKeepDeletedItemsfor;
        internal TextBox textBoxTemplate1ExchangeKeepDeletedItemsfor;
        internal TextBlock TextBlockTemplate1ExchangeArchiveQuota;
        internal TextBox textBoxTemplate1ExchangeArchiveQuota;
        internal TextBlock TextBlockTemplate1ExchangeArchiveWarningQuota;
        internal TextBox textBoxTemplate1ExchangeArchiveWarningQuota;
        internal TabItem tabItemUserConfigExchangeCustomAttributes;
        internal Grid grdCustomAttribute1;
        /// <summary>
        /// A second set of fifteen custom-attribute boxes across two grids, laid out like the
        /// extension attributes above and read the same way.
        /// </summary>
        internal TextBox textBoxTemplate1ExchangeCustomAttribute1;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute2;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute3;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute4;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute5;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute6;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute7;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute8;
        internal Grid grdCustomAttribute2;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute9;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute10;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute11;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute12;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute13;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute14;
        internal TextBox textBoxTemplate1ExchangeCustomAttribute15;
        internal TabItem tabItemUserConfigExchangeUnifiedMessaging;
        internal TabControl tabControlUM;
        internal TabItem tabItem1;
        internal Grid grdUnifiedGeneral1;
        /// <summary>
        /// The enable check box is followed by policy, notify, pilot, PIN, extension and number
        /// boxes. All of them are text, so a PIN or number typed here is not checked for digits by
        /// the control.
        /// </summary>
        internal CheckBox CheckBoxExchangeUMEnabled;
        internal Label LabelUMMailboxPolicy;
        internal Button buttonUMMailboxPolicyLookup;
        internal TextBox TextBoxUMMailboxPolicy;
        internal Label LabelExchangeUMNotifyEmail;
        internal TextBox TextBoxExchangeUMNotifyEmail;
        internal Label LabelExchangeUMPilotNumber;
        internal TextBox TextBoxExchangeUMPilotNumber;
        internal Label LabelExchangeUMPIN;
        internal TextBox TextBoxExchangeUMPIN;
        internal CheckBox CheckBoxExchangeUMPINExpired;
        internal Grid grdUnifiedGeneral2;
        internal Label LabelExchangeUMExtension;
        internal TextBox TextBoxExchangeUMExtension;
        internal Label LabelExchangeUMSIPResourceIdentifier;
        internal TextBox TextBoxExchangeUMSIPResourceIdentifier;
        internal Label LabelExchangeUMAirSyncNumber;
        internal TextBox TextBoxExchangeUMAirSyncNumber;
        internal Label LabelExchangeUMOperatorNumber;
        internal TextBox TextBoxExchangeUMOperatorNumber;
        internal TabItem tabITem2;
        internal Grid grdUnifiedAdvance1;
        internal Label LabelExchangeUMUMSMSNotificationOption;
        /// <summary>
        /// A notification-option combo box, followed by the option check boxes. Each check box's
        /// IsChecked is a bool? to be compared with true.
        /// </summary>
        internal ComboBox ComboBoxUMSMSNotificationOption;
        internal CheckBox CheckBoxExchangeUMFaxEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMSubscriberAccessEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled;
        internal Grid grdUnifiedAdvance2;
        internal CheckBox CheckBoxExchangeUMPlayOnPhoneEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMCallsFromNonUsers;
        internal CheckBox CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled;
        internal CheckBox CheckBoxExchangeUMMissedCallNotificationEnabled;
        internal CheckBox CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages;
        internal TabItem tabItemUserLync;
        internal Grid grdADLync;
        internal Grid grdADLync1;
        internal TextBlock textBlockTemplate1LocationPolicy;
        internal TextBlock textBlockTemplate1ClientPolicy;
        internal TextBlock textBlockTemplate1ClientVersionPolicy;
        /// <summary>
        /// Policy and line fields with lookup buttons. A button and its box stay unrelated until
        /// the button's Click handler writes to the box's Text.
        /// </summary>
        internal TextBox textBoxTemplate1ClientVersionPolicy;
        internal TextBox textBoxTemplate1LocationPolicy;
        internal TextBox textBoxTemplate1ClientPolicy;
        internal Button buttonTemplate1ClientVersionPolicyLookup;
        internal Button buttonTemplate1LocationPolicyLookup;
        internal Button buttonTemplate1ClientPolicyLookup;
        internal TextBlock textBlockTemplate1VoicePolicy;
        internal TextBlock textBlockTemplate1LineURI;
        internal TextBlock textBlockTemplate1LineServerURI;
        internal TextBlock textBlockTemplate1PrivateLine;
        internal TextBox textBoxTemplate1VoicePolicy;
        internal Button buttonTemplate1VoicePolicyLookup;
        internal TextBox textBoxTemplate1LineURI;
        internal TextBox textBoxTemplate1LineServerURI;
        internal TextBox textBoxTemplate1PrivateLine;
        internal Button buttonTemplate1LineURILookup;
        internal Grid grdADLync2;
        internal TextBlock textBlockTemplate1PINPolicy;
        internal TextBox textBoxTemplate1PINPolicy;
        internal Button buttonTemplate1PINPolicyLookup;
        internal TextBlock textBlockTemplate1DialPlan;
        internal TextBox textBoxTemplate1DialPlan;
        internal Button buttonTemplate1DialPlanLookup;
        internal TextBlock textBlockTemplate1Lync2010ArchivingPolicy;
        internal TextBox textBoxTemplate1Lync2010ArchivingPolicy;
        internal Button buttonTemplate1Lync2010ArchivingPolicyLookup;
        internal TabItem tabItemUserCustomScript;
        internal Grid grdCustomScript;
        /// <summary>
        /// Script path box and browse button. The path is plain text and may name a file that does
        /// not exist, so code that uses it has to check.
        /// </summary>
        internal TextBox textBoxtemplate1customscriptsscriptpath;
        internal Button buttonCustomScriptsBrowse;
        /// <summary>
        /// Two combo boxes choosing when and for which system a script runs. Each is unset, with
        /// SelectedIndex -1, until the user chooses.
        /// </summary>
        internal ComboBox comboScriptRunAt;
        internal ComboBox comboScriptItSystems;
        internal GroupBox groupBoxTemplate1CustomScriptsArgument;
        internal TextBox textBoxTemplate1CustomScriptCustomArgument;
        internal Button buttonUserScriptAumentFormatLookup;
        internal Button btnAdd;
        internal Button btnDelete;
        /// <summary>
        /// ListView of configured custom scripts, added to and removed from by the Add and Delete
        /// buttons above it.
        /// </summary>
        internal ListView ListViewCustomScripts;
        internal TabItem tabITemUserOffice365;
        internal TabControl tabControlUserConfigOffice365;
        internal TabItem tabitem_msoluser;
        internal Grid grdMSOLUser;
        internal Grid grdMSOLUser1;
        internal TextBlock textBlockTemplate1Office365Department;
        /// <summary>
        /// User property boxes for the second account tab, laid out in two grids. All are text and
        /// are empty rather than null when blank.
        /// </summary>
        internal TextBox textBoxTemplate1Office365Department;
        internal TextBlock textBlocktextBoxTemplate1Office365Office;
        internal TextBox textBoxtextBoxTemplate1Office365Office;
        internal Button buttonTemplate1Office365Lookup;
        internal Button buttonTemplate1Office365Lovs;
        internal TextBlock textBlockTemplate1Office365Fax;
        internal TextBox textBoxTemplate1Office365Fax;
        internal TextBlock textBlockTemplate1Office365Street;
        internal TextBox textBoxTemplate1Office365Street;
        internal TextBlock textBlockTemplate1Office365City;
        internal TextBox textBoxTemplate1Office365City;
        internal TextBlock textBlockTemplate1Office365Zip;
        internal TextBox textBoxTemplate1Office365Zip;
        internal Grid grdMSOLUser2;
        internal TextBlock textBlockTemplate1Office365State;
        internal TextBox textBoxTemplate1Office365State;
        internal TextBlock textBlockTemplate1Office365Company;
        internal TextBox textBoxTemplate1Office365Company;
        internal TextBlock textBlockTemplate1Office365AlternateEmail;
        internal TextBox textBoxTemplate1Office365AlternateEmail;
        internal CheckBox checkBoxTemplate1Office365PasswordNeverExpires;
        internal CheckBox checkBoxTemplate1Office36ForceChangePassword;
        internal TextBlock textBlock11;
        internal Border brdofficedefaultpass;
        /// <summary>
        /// Another PasswordBox, under the same rules: it cannot be bound, and its Password is empty
        /// when untouched.
        /// </summary>
        internal PasswordBox PasswordBoxTemplate1Office365DefaultPassword;
        internal TabItem tabitem_msolexchange;
        internal TextBlock textBlockTemplate1Office365ManagerUPN;
        internal TextBox textBoxTemplate1Office365ManagerUPN;
        internal Button buttonTemplate1Office365ManagerLookup;
        internal TextBlock textBlockTemplate1Office365AdditionalSMTPAddress;
        internal TextBox textBoxTemplate1Office365AdditionalSMTPAddress;
        internal TextBlock textBlockTemplate1Office365Forwardto;
        internal TextBox textBoxTemplate1Office365Forwardto;
        internal Button buttonTemplate1Office365ForwardtoLookup;
        internal CheckBox checkBoxHideFromGlobalAddressList;
        internal CheckBox checkBoxSharedMailbox;
        internal TabItem tabitem_msolAssignLicense;
        internal Grid grdAssignLicense;
        internal Grid grdAssignLicense1;
        /// <summary>
        /// License and service-plan boxes with lookup buttons, then a usage-location combo box. The
        /// license count appears in a Label whose Content is an object, not a string.
        /// </summary>
        internal TextBox textBoxTemplate1Office365License;
        internal Button buttonTemplate1Office365LicenseLookup;
        internal Label labelBlock110;
        internal TextBox textBoxTemplate1Office365LicenseModeAccountServicePlan;
        internal Button buttonTemplate1Office365LicenseModeAccountServicePlansLookup;
        internal ComboBox comboBoxTemplate1Office365LicenseonlyUsageLocation;
        internal Grid grdAssignLicense2;
        internal Label labelOffice365LicenseCount;
        internal TabItem tabitem_msolGroups;
        internal StackPanel stkOffice365Groups;
        internal Button buttonTemplate1Office365Groups;
        /// <summary>
        /// ListBox of chosen groups for this tab, separate from listBoxTemplate1AdSelectedGroups,
        /// so the two lists never share items.
        /// </summary>
        internal ListBox listBoxTemplate1Office365SelectedGroups;
        internal TabItem tabitem_msolMailAttributes;
        internal Grid grdHybridAttributes;
        internal Grid grdHybridAttributes1;
        /// <summary>
        /// Nine custom-attribute boxes plus two flags. As with the other attribute sets, each field
        /// is read on its own.
        /// </summary>
        internal TextBox textBoxTemplate1Office365CustomAttribute1;
        internal TextBox textBoxTemplate1Office365CustomAttribute2;
        internal TextBox textBoxTemplate1Office365CustomAttribute3;
        internal TextBox textBoxTemplate1Office365CustomAttribute4;
        internal TextBox textBoxTemplate1Office365CustomAttribute5;
        internal TextBox textBoxTemplate1Office365CustomAttribute6;
        internal TextBox textBoxTemplate1Office365CustomAttribute7;
        internal TextBox textBoxTemplate1Office365CustomAttribute8;
        internal Grid grdHybridAttributes2;
        internal TextBox textBoxTemplate1Office365CustomAttribute9;
        internal CheckBox checkBoxTemplate1Office365EnableEmailPolicy;
        internal CheckBox checkBoxTemplate1Office365HideFromGal;
        internal TabItem tabitem_msolDirSync;
        internal Grid gridAzureAdConnectServer;
        /// <summary>
        /// Server and domain-controller boxes with lookup and test buttons. Test results shown in
        /// the surrounding StackPanels would have to be added on the UI thread.
        /// </summary>
        internal TextBox textBoxTemplate1Office365DC;
        internal Button buttonTemplate1Office365DCLookup;
        internal Button buttonTemplate1Office365DCTest;
        internal Label labelOffice365ExchangeHybridserver;
        internal TextBox textBoxTemplate1Office365HybridExchangeServer;
        internal StackPanel panelOffice365TestRemoteServer;
        internal Button buttonTemplate1Office365HybridLookup;
        internal Button buttonTemplate1Office365HybridTest;
        internal Label labelOffice365ExchangeHybridDomainController;
        internal TextBox textBoxTemplate1Office365HybridDomainController;
        internal StackPanel panelOffice365TestDomainController;
        internal Button buttonDCLookup;
        internal TabItem tabItemUserSalesForce;
        internal TabControl tabControl3;
        internal TabItem tabItem6;
        internal Grid grdSalesForceTab;
        internal Grid grd1SalesForceTab;
        internal TextBlock textBlockSalesForce_AliasFormat;
        /// <summary>
        /// Format combo boxes paired with value TextBoxes. A combo box only records a choice, so
        /// turning that choice into the text next to it takes separate code.
        /// </summary>
        internal ComboBox comboBoxSalesForce_AliasFormat;
        internal TextBlock textBlockSalesForce_EmailFormat;
        internal ComboBox comboBoxSalesForce_EmailFormat;
        internal TextBlock textBlockSalesForce_UsernameFormat;
        internal ComboBox comboBoxSalesForce_UsernameFormat;
        internal TextBlock textBlockSalesForce_CommunityNicknameFormat;
        internal ComboBox comboBoxSalesForce_CommunityNicknameFormat;
        internal TextBlock textBlockSalesForce_PasswordSetting;
        internal TextBlock textBlockSalesForce_EmployeeNumber;
        internal TextBox textBoxSalesForce_EmployeeNumber;
        internal ComboBox comboBoxSalesForce_PasswordSetting;
        internal Grid grd2SalesForceTab;
        internal TextBlock textBlockSalesForce_Alias;
        internal TextBox textBoxSalesForce_Alias;
        internal TextBox textBoxSalesForce_Email;
        internal TextBox textBoxSalesForce_Username;
        internal TextBox textBoxSalesForce_CommunityNickname;
        internal Border brdsalesforcepassword;
        /// <summary>
        /// PasswordBox under the same binding and threading rules as the other password fields.
        /// </summary>
        internal PasswordBox PasswordBoxSalesForce_Password;
        internal TextBox textBoxSalesForce_PhoneExtension;
        internal TextBlock textBlockSalesForce_PhoneExtension;
        internal TextBlock textBlockSalesForce_Password;
        internal TextBlock textBlockSalesForce_CommunityNickname;
        internal TextBlock textBlockSalesForce_Username;
        internal TextBlock textBlockSalesForce_Email;
        internal Grid grdSalesForceTab2;
        internal Grid grd1SalesForceTab2;
        internal TextBlock textBlockSalesForce_Company;
        internal TextBlock textBlockSalesForce_Department;
        internal TextBlock textBlockSalesForce_Division;
        internal TextBlock textBlockSalesForce_Role;
        internal TextBlock textBlockSalesForce_Profile;
        internal TextBlock textBlockSalesForce_Fax;
        internal TextBox textBoxSalesForce_Department;
        internal TextBox textBoxSalesForce_Division;
        internal TextBox textBoxSalesForce_Role;
        internal TextBox textBoxSalesForce_Profile;
        internal TextBox textBoxSalesForce_Fax;
        internal TextBox textBoxSalesForce_Company;
        internal Button buttonSalesForce_RoleLookup;
        internal Button buttonSalesForce_ProfileLookup;
        internal Grid grd2SalesForceTab2;
        internal CheckBox checkBoxSalesForce_ActiveUser;
        /// <summary>
        /// Encoding, time-zone, locale and language combo boxes. Each one's SelectedItem is null
        /// until chosen, so readers need a default for that case.
        /// </summary>
        internal ComboBox comboBoxSalesForce_EmailEncoding;
        internal TextBlock textBlockSalesForce_EmailEncoding;
        internal Grid grdSalesForceTab3;
        internal Grid grd1SalesForceTab3;
        internal TextBlock textBlockSalesForce_Street;
        internal TextBlock textBlockSalesForce_City;
        internal TextBlock textBlockSalesForce_State;
        internal TextBlock textBlockSalesForce_Zip;
        internal TextBlock textBlockSalesForce_Country;
        internal TextBlock textBlockSalesForce_FederationID;
        internal TextBox textBoxSalesForce_Street;
        internal TextBox textBoxSalesForce_City;
        internal TextBox textBoxSalesForce_State;
        internal TextBox textBoxSalesForce_Zip;
        internal TextBox textBoxSalesForce_Country;
        internal TextBox textBoxSalesForce_FederationID;
        internal Grid grd2SalesForceTab3;
        internal TextBlock textBlockSalesForce_TimeZone;
        internal TextBlock textBlockSalesForce_Locale;
        internal TextBlock textBlockSalesForce_Language;
        internal ComboBox comboBoxSalesForce_TimeZone;
        internal ComboBox comboBoxSalesForce_Locale;
        internal ComboBox comboBoxSalesForce_Language;
        internal TabItem tabItemUserWebEx;
        internal Grid grdUserWebEx;
        /// <summary>
        /// Format text boxes for the user account and address fields. They hold patterns as typed,
        /// without any checking by the controls.
        /// </summary>
        internal TextBox txtWebExUserNameFormat;
        internal TextBox txtWebExPasswordFormat;
        internal TextBox txtCountryNumberFormat;
        internal TextBox txtCountyNumberFormat;
        internal TextBox txtWebExEmailFormat;
        internal TextBox txtAddress1Format;
        internal TextBox txtAddress2Format;
        internal TextBox txtCityFormat;
        internal TextBox txtStateFormat;
        internal TextBox txtZipCodeFormat;
        internal TextBox txtCountryFormat;
        /// <summary>
        /// Time-zone combo box. As with the other combo boxes, nothing is selected until the user
        /// chooses.
        /// </summary>
        internal ComboBox comboBoxWebExe_TimeZone;
        internal GroupBox groupBoxUserINfo;
        internal Grid gridUserInfoFirstNeme;
        internal StackPanel panelUserInfoFirstName;
        /// <summary>
        /// User information fields shared across systems, such as name, initials, account name,
        /// UPN, phones, title and addresses. Each is a TextBox, so every value is a string.
        /// </summary>
        internal TextBox textBoxTemplate1FirstName;
        internal StackPanel panelUserInfoINitial;
        internal TextBox textBoxTemplate1Initials;
        internal Label labelUserInfoSamAccountName;
        internal TextBox textBoxTemplate1SamAccountName;
        internal Label labelUserInfoUpn;
        internal TextBox textBoxTemplate1UPN;
        internal Label labelUserInfoDeskPhone;
        internal TextBox textBoxTemplate1DeskPhone;
        internal Label labelUserInfoTitle;
        internal Grid gridUserInfoTitle;
        internal TextBox textBoxTemplate1Title;
        internal Button buttonTitletextLovs;
        internal Label labelOffice365Upn;
        internal TextBox textBoxTemplate1Office365LicenseUPN;
        internal Label labelUserInfoOffice365DisplayName;
        internal TextBox textBoxTemplate1Office365DisplayName;
        internal Label labelUserInfoEmployeeId;
        internal TextBox textBoxTemplate1ADemployeeID;
        internal Label labelUserInfoEmployeeNumber;
        internal TextBox textBoxTemplate1ADemployeeNumber;
        internal Label labelUserInfoLastName;
        internal TextBox textBoxTemplate1LastName;
        internal Label labelUserInfoDisplayName;
        internal TextBox textBoxTemplate1DisplayName;
        internal Label labelUserInfoCn;
        internal TextBox textBoxTemplate1CN;
        internal Label labelUserInfoMobilePhone;
        internal TextBox textBoxTemplate1MobilePhone;
        internal Label labelUserInfoEmail;
        internal TextBox textBoxTemplate1EMail;
        internal Label labelUserInfoOffice365Email;
        internal TextBox textBoxTemplate1Office365EMail;
        internal Label labelUserInfoProxyAddress;
        internal TextBox textBoxTemplate1Proxy;
        internal Label labelUserInfoOffice365RemoteAddress;
        internal TextBox textBoxTemplate1Office365RemoteRoutingAddress;
        internal WrapPanel wrapPanelCreateSystems;
        /// <summary>
        /// One check box per target system inside a WrapPanel, which flows them onto new lines as
        /// the window narrows. Each IsChecked is separate, so any mix of systems can be selected.
        /// </summary>
        internal CheckBox checkBoxTemplate1ADaccount;
        internal CheckBox checkBoxTemplate1ExchangeMailbox;
        internal CheckBox checkBoxTemplate1LyncAccount;
        internal CheckBox checkBoxRunCustomScript;
        internal CheckBox checkBoxTemplate1CreateOffice365Account;
        internal CheckBox checkBoxTemplate1CreateSalesForceAccount;
        internal CheckBox checkBoxTemplate1CreateWebExeAccount;
        /// <summary>
        /// Create and schedule buttons. Disabling them while a creation run is in progress blocks
        /// re-entry, because a disabled Button raises no Click.
        /// </summary>
        internal Button buttonTemplate1CreateAccounts;
        internal Button buttonTemplate1ScheduleCreateAccounts;
    }
}
