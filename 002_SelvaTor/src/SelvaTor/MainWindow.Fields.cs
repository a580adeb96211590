namespace SelvaTor
{
    // The control fields that the XAML compiler generated for MainWindow.xaml, as the code came
    // with them. MainWindow.xaml now generates them; this file stays out of the build.
    public partial class MainWindow
    {
        /// <summary>
        /// From here down, each named field is internal, so any type in this assembly can reach it.
        /// Each one is null until assigned, so code that runs before the window's elements are
        /// connected must not touch them.
        /// </summary>
        internal System.Windows.Controls.Menu menu1;
        /// <summary>
        /// MenuItem.Click bubbles, so a handler attached to a parent item or to the Menu runs for
        /// each child item's click unless e.Handled is set. Menu.IsMainMenu is true by default, so
        /// pressing Alt alone moves focus to this menu.
        /// </summary>
        internal System.Windows.Controls.MenuItem MenuItemUICustomizations;
        internal System.Windows.Controls.MenuItem menuitemabout;
        internal System.Windows.Controls.MenuItem menuitemLicense;
        internal System.Windows.Controls.MenuItem OperatingInstructions;
        /// <summary>
        /// Value is coerced into the range Minimum to Maximum, which is 0 to 100 unless changed.
        /// Setting 150 shows a full bar and -5 an empty one, so convert a count into that range
        /// before assigning it.
        /// </summary>
        internal System.Windows.Controls.ProgressBar progressBar1;
        /// <summary>
        /// Click is raised when the mouse button is released, since ClickMode.Release is the
        /// default. It is not raised while IsEnabled is false, including when a parent is disabled.
        /// Click bubbles, so a handler on a container also sees these buttons' clicks unless one
        /// marks the event handled.
        /// </summary>
        internal System.Windows.Controls.Button buttonTemplateAdd;
        internal System.Windows.Controls.Button buttonTemplateRemove;
        internal System.Windows.Controls.Button buttonTemplateRename;
        internal System.Windows.Controls.Button buttonTemplateDuplicate;
        /// <summary>
        /// SelectedIndex is -1 whenever nothing is selected, including while the list is empty.
        /// Check for -1 before using it to index the items.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBoxTemplateSelection;
        internal System.Windows.Controls.Button buttonTemplateSearch;
        internal System.Windows.Controls.Button buttonSaveTemplate;
        internal System.Windows.Controls.Button buttonEditMacro;
        /// <summary>
        /// A Panel with a null Background is not hit-testable in its empty areas, so mouse events
        /// there pass to whatever lies behind it. Any brush, even Transparent, makes the whole area
        /// receive them.
        /// </summary>
        internal System.Windows.Controls.Grid backgroundGridFX;
        internal System.Windows.Controls.Primitives.StatusBar statusBar1;
        /// <summary>
        /// Content is typed as object. A string is shown as plain text, and any other object is
        /// shown through its ToString unless a template applies.
        /// </summary>
        internal System.Windows.Controls.Primitives.StatusBarItem StatusBarItem1;
        internal System.Windows.Controls.Button buttonCopyResults;
        internal System.Windows.Controls.Button buttonShowProgress;
        /// <summary>
        /// A vertical StackPanel measures each child with unlimited height. A ScrollViewer or list
        /// placed directly inside it therefore never runs short of room and never shows its own
        /// vertical scroll bar. Content taller than the window is cut off unless a scrolling
        /// container sits above this panel.
        /// </summary>
        internal System.Windows.Controls.StackPanel topParentPanel;
        /// <summary>
        /// Grid children without Grid.Row or Grid.Column go to row 0 and column 0, and they overlap
        /// there. An index past the last defined row or column is clamped to the last one, so a
        /// child given row 5 in a three-row grid lands in row 2.
        /// </summary>
        internal System.Windows.Controls.Grid gridAllFields;
        /// <summary>
        /// IsExpanded is false unless set otherwise. Collapsing hides the content but does not
        /// remove it, so the named fields inside stay usable while collapsed.
        /// </summary>
        internal System.Windows.Controls.Expander expanderEnvoronmentConfig;
        /// <summary>
        /// Elements inside an unselected TabItem exist as objects but are not in the visual tree.
        /// Their Loaded event fires when that tab is shown, and Unloaded fires when another tab is
        /// chosen. Code that needs a control to be laid out cannot rely on tabs the user has not
        /// opened.
        /// </summary>
        internal System.Windows.Controls.TabControl tabControlTemplateEnv;
        /// <summary>
        /// Setting IsSelected to true on a tab selects it and deselects the tab that was selected
        /// before in the same TabControl. Header and Content are typed as object.
        /// </summary>
        internal System.Windows.Controls.TabItem tabItemEnvAd;
        internal System.Windows.Controls.TabControl tabControl4;
        internal System.Windows.Controls.TabItem tabItem7;
        internal System.Windows.Controls.Grid grdADBasic;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ADDomain;
        /// <summary>
        /// When Text is bound, TextBox.Text updates its source only when focus leaves the box,
        /// because LostFocus is its default UpdateSourceTrigger. Code that reads the bound source
        /// while the caret is still here sees the previous value.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1ADDomain;
        internal System.Windows.Controls.Button buttonTemplate1ADDomainLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1EnvironmentConfigNewUsersADOU;
        internal System.Windows.Controls.TextBox textBoxTemplate1EnvironmentConfigADOU;
        internal System.Windows.Controls.Button buttonTemplate1EnvironmentConfigADOULookup;
        internal System.Windows.Controls.Button buttonTemplate1EnvironmentConfigADOULov;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ADUPNSuffix;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADUPNSuffix;
        internal System.Windows.Controls.Button buttonTemplate1ADUPNSuffixLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1DefaultPassword;
        /// <summary>
        /// A Border holds a single Child. Assigning Child in code replaces the PasswordBox inside
        /// instead of adding beside it, and the field would still refer to the box that was
        /// removed.
        /// </summary>
        internal System.Windows.Controls.Border brddefaultpass;
        /// <summary>
        /// PasswordBox.Password is a plain property, not a dependency property, so it cannot be
        /// data-bound. It has to be read and written in code. The same applies to every PasswordBox
        /// in this class.
        /// </summary>
        internal System.Windows.Controls.PasswordBox textBoxTemplate1DefaultPassword;
        internal System.Windows.Controls.Button buttonTemplate1GeneratePassword;
        /// <summary>
        /// IsChecked is bool?, and it is null when a three-state box is left indeterminate. Compare
        /// with == true rather than casting to bool, because the cast throws
        /// InvalidOperationException on null.
        /// </summary>
        internal System.Windows.Controls.CheckBox checkBoxTemplate1MustChangePasswordAtNextLogon;
        internal System.Windows.Controls.Grid grdUsernameFormatMacro;
        internal System.Windows.Controls.TextBlock textBlockTemplate1UserAccountFormat;
        /// <summary>
        /// MaxLength is 0 unless set, and 0 means no limit. It restricts only typing and pasting.
        /// Text assigned in code is not cut to it.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1UserAccountFormat;
        internal System.Windows.Controls.Button buttonFormatHelp;
        internal System.Windows.Controls.TextBlock textBlock12;
        internal System.Windows.Controls.TextBox textBoxTemplate1DisplayNameFormat;
        internal System.Windows.Controls.Button buttonUserAccountDisplayFormatLookup;
        internal System.Windows.Controls.TextBlock textBlock29;
        internal System.Windows.Controls.TextBox textBoxTemplate1UserCNformat;
        internal System.Windows.Controls.TextBlock textBlock30;
        internal System.Windows.Controls.TextBox textBoxTemplate1UserUPNformat;
        internal System.Windows.Controls.Button buttonUserAccountFormatSamAccountNameLookup;
        internal System.Windows.Controls.TextBlock textBlock40;
        internal System.Windows.Controls.TextBox textBoxTemplate1UserEMailFormat;
        internal System.Windows.Controls.Button buttonUserAccountFormatEmailLookup;
        internal System.Windows.Controls.TextBlock textBlockProxyFormat;
        internal System.Windows.Controls.TextBox textBoxTemplate1UserProxyformat;
        internal System.Windows.Controls.Button buttonUserAccountFormatProxyLookup;
        internal System.Windows.Controls.Button buttonUserAccountCNFormatLookup;
        internal System.Windows.Controls.Button buttonUserAccountUPNFormatLookup;
        internal System.Windows.Controls.GroupBox groupBoxDomainController;
        internal System.Windows.Controls.Grid grdDomainController;
        /// <summary>
        /// Radio buttons without a GroupName are grouped by their parent panel. Checking one clears
        /// this pair only while both sit in the same parent, so moving either into another panel
        /// ends the exclusivity.
        /// </summary>
        internal System.Windows.Controls.RadioButton radioButtonActiveDirectoryDCAutodiscover;
        internal System.Windows.Controls.RadioButton radioButtonActiveDirectorySpecifyDC;
        internal System.Windows.Controls.TextBox textBoxActiveDirectorySpecifyDC;
        internal System.Windows.Controls.Button buttonActiveDirectorySpecifyDCLookup;
        internal System.Windows.Controls.TabItem tabItemEnvExchange;
        internal System.Windows.Controls.TextBlock textBlocktemplate1exchangeversion;
        /// <summary>
        /// Its SelectionChanged bubbles up to the surrounding tab controls. It is raised when
        /// SelectedIndex or SelectedItem is set in code as well as when the user picks, so code
        /// that fills or resets this box runs the same handlers.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBoxTemplate1ExchangeVersion;
        /// <summary>
        /// SelectionChanged is a bubbling routed event, so a selection change in the combo box
        /// above also reaches any SelectionChanged handler on this TabControl and on every
        /// enclosing one. A handler written for tab changes should check that e.Source is this
        /// control before acting, or a combo box pick will look like a tab switch.
        /// </summary>
        internal System.Windows.Controls.TabControl tabControlTemplate1ExchangeVersion;
        internal System.Windows.Controls.TabItem tabItemExchange2007;
        internal System.Windows.Controls.Grid grdExchange2007;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2007ManagedFolderPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2007ManagedFolderPolicy;
        internal System.Windows.Controls.Button buttonEx2k7Help;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2007MailboxDatabase;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2007MailboxDatabase;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2007ActiveSyncPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2007ActiveSyncPolicy;
        internal System.Windows.Controls.Button buttonEx2k7ExampleHelp;
        internal System.Windows.Controls.TabItem tabItemExchange2010;
        internal System.Windows.Controls.Grid grdExchange2013;
        internal System.Windows.Controls.Grid grdexc1;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010server;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010server;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010serverLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010MailboxDatabase;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010MailboxDatabase;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010MailboxDatabaseLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010OwaPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010OwaPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010OwaPolicyLookup;
        internal System.Windows.Controls.Grid grdexc2;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010ArchiveDatabase;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010ArchiveDatabase;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010ArchiveDatabaseLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010RetentionPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010RetentionPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010RetentionPolicyLookup;
        internal System.Windows.Controls.Grid grdexc3;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010ActiveSyncPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010ActiveSyncPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010ActiveSyncPolicyLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010ManagedFolderPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010ManagedFolderPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010ManagedFolderPolicyLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Exchange2010AddressBookPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Exchange2010AddressBookPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Exchange2010AddressBookPolicyLookup;
        internal System.Windows.Controls.TabItem tabItemEnvLync;
        internal System.Windows.Controls.Grid grdLyncL;
        internal System.Windows.Controls.TextBlock textBlockTemplate1LyncFEServer;
        internal System.Windows.Controls.TextBox textBoxTemplate1Lync2010FEServer;
        internal System.Windows.Controls.Button buttonTemplate1Lync2010FEServerLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Lync2010ConferencingPolicy;
        internal System.Windows.Controls.TextBox textBox1Template1Lync2010ConferencingPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Lync2010ConferencingPolicyLookup;
        internal System.Windows.Controls.TextBox textBoxTemplate1Lync2010ExternalAccessPolicy;
        internal System.Windows.Controls.TextBlock textBlockTemplate1LyncExternalAccessPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Lync2010ExternalAccessPolicyLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Telephony;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1LyncTelephony;
        internal System.Windows.Controls.Grid grdLyncR;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Lync2010RegistrarPool;
        internal System.Windows.Controls.TextBox textBoxTemplate1Lync2010RegistrarPool;
        internal System.Windows.Controls.Button buttonTemplate1Lync2010RegistrarPoolLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Lync2010SipDomain;
        internal System.Windows.Controls.TextBox textBoxTemplate1Lync2010SipDomain;
        internal System.Windows.Controls.Button buttonTemplate1Lync2010SipDomainLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1EnvLyncSIPAddress;
        internal System.Windows.Controls.TextBox textBoxTemplate1SIPAddress;
        internal System.Windows.Controls.TextBlock textBlockTemplate1LyncSIPAddressType;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1LyncSipAddressType;
        internal System.Windows.Controls.TabItem tabItemEnvCustomScript;
        internal System.Windows.Controls.TabItem tabItemEnvOffice365;
        internal System.Windows.Controls.TabControl tabControlOfficeEnvConfig;
        internal System.Windows.Controls.TabItem tabItemOffice36Account;
        internal System.Windows.Controls.Grid grdoffice365Account;
        internal System.Windows.Controls.TextBlock textBlock9;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365UPNSuffix;
        internal System.Windows.Controls.Button buttonTemplate1Office365UPNSuffixLookup;
        internal System.Windows.Controls.TextBlock textBlockOffice365Mode;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1Office365Mode;
        internal System.Windows.Controls.TextBlock textBlockOffice365AzureEnvironment;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1Office365AzureEnvironment;
        internal System.Windows.Controls.TextBlock textBlockAdminConsent;
        internal System.Windows.Controls.Button buttonTemplate1Office365OAuth;
        internal System.Windows.Controls.CheckBox checkBoxCloudOnly;
        internal System.Windows.Controls.TabItem tabItemOffice36Macro;
        internal System.Windows.Controls.Grid grdOffice365UsernameFormatMacro;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365UserAccountFormat;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365UserAccountFormat;
        internal System.Windows.Controls.Button buttonTemplate1Office365UpnLookup;
        internal System.Windows.Controls.Button buttonOffice365FormatHelp;
        internal System.Windows.Controls.TextBlock textBlockoffice36540;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365UserEMailFormat;
        internal System.Windows.Controls.Button buttonOffice365UserAccountFormatEmailLookup;
        internal System.Windows.Controls.TextBlock textBlockOffice365DisplayName;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365DisplayNameFormat;
        internal System.Windows.Controls.Button buttonUserAccountOffice365DisplayFormatLookup;
        internal System.Windows.Controls.TextBlock textBlockOffice36512;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365RemoteRoutingAddressFormat;
        internal System.Windows.Controls.Button buttonTemplate1Office365RemoteAddressLookup;
        internal System.Windows.Controls.TabItem tabItemEnvGoogle;
        internal System.Windows.Controls.TabControl tabControlGoogleEnvConfig;
        internal System.Windows.Controls.TabItem tabItemGoogleAccount;
        internal System.Windows.Controls.Grid grdGoogleEnvConfig;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleDomain;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleDomain;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleKeyFile;
        /// <summary>
        /// The path is raw text. This box does not check that the file exists or that the path is
        /// well formed, and the text may be empty or carry surrounding spaces.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleServiceAccountKeyFilePath;
        internal System.Windows.Controls.Button buttonTemplate1GoogleBrowseKeyFile;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleDelegatedAdminEmail;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleDelegatedAdminEmail;
        internal System.Windows.Controls.Button buttonTemplate1GoogleTestConnection;
        internal System.Windows.Controls.Button buttonTemplate1GoogleSetupWizard;
        /// <summary>
        /// TextBlock does not treat underscores as access keys, so its text shows exactly as
        /// assigned. It is not a Control: it takes no keyboard focus, the Tab key skips it, and the
        /// user cannot select or copy what it shows.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleTestResult;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleDwdNote;
        internal System.Windows.Controls.TabItem tabItemGooglePrimaryEmailFormat;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GooglePrimaryEmailFormat;
        internal System.Windows.Controls.TextBox textBoxTemplate1GooglePrimaryEmailFormat;
        internal System.Windows.Controls.Button buttonTemplate1GooglePrimaryEmailFormatLookup;
        internal System.Windows.Controls.TabItem tabItemEnvSaleForce;
        internal System.Windows.Controls.Grid grdSalesForce;
        internal System.Windows.Controls.TextBlock t1extBlock2;
        internal System.Windows.Controls.TextBlock textB1lockSalesForce_AdminUserName;
        internal System.Windows.Controls.TextBox textBoxSalesForce_AdminUserName;
        internal System.Windows.Controls.TextBlock text1BlockSalesForce_AdminPassword;
        internal System.Windows.Controls.Border brdsalesforceadminpassword;
        /// <summary>
        /// As with the default password box, this password is only reachable through the Password
        /// property in code, not through a binding.
        /// </summary>
        internal System.Windows.Controls.PasswordBox PasswordBoxSalesForce_AdminPassword;
        internal System.Windows.Controls.TextBlock textB1lockSalesForce_AdminSecurityToken;
        internal System.Windows.Controls.TextBox textBoxSalesForce_AdminSecurityToken;
        internal System.Windows.Controls.TextBlock textBlo1ck5;
        internal System.Windows.Controls.TextBlock te1xtBlock6;
        internal System.Windows.Controls.TextBlock textBl1ock7;
        internal System.Windows.Controls.TextBlock textBlock27;
        internal System.Windows.Controls.TabItem tabItemEnvWebEx;
        internal System.Windows.Controls.Grid grdWebEx;
        internal System.Windows.Controls.TextBox txtDomainName;
        internal System.Windows.Controls.TextBox txtSiteId;
        internal System.Windows.Controls.TextBox txtWebExId;
        internal System.Windows.Controls.Border brdpasswordwebex;
        /// <summary>
        /// MaxLength of 0, the default, means no limit for this PasswordBox. PasswordChanged is
        /// raised for every edit, whether typed or set in code, and its event args carry neither
        /// the old value nor the new one.
        /// </summary>
        internal System.Windows.Controls.PasswordBox txtPassword;
        /// <summary>
        /// Visibility.Collapsed removes this message from layout, while Hidden keeps its space
        /// reserved. With Hidden a blank gap stays where the message would be. With Collapsed the
        /// neighbouring elements shift when it appears.
        /// </summary>
        internal System.Windows.Controls.TextBlock DomainPasswordValidation;
        internal System.Windows.Controls.TextBlock lblSessionType;
        /// <summary>
        /// The namespace and the type share one name, so the type is written fully qualified. A
        /// bare MultiSelectComboBox would resolve to the namespace, not the control.
        /// </summary>
        internal MultiSelectComboBox.MultiSelectComboBox cmbSessionType;
        /// <summary>
        /// The same Collapsed-versus-Hidden rule applies: Collapsed frees the space, and Hidden
        /// keeps it.
        /// </summary>
        internal System.Windows.Controls.TextBlock MultiSelectComboBoxValidation;
        internal System.Windows.Controls.Grid grdWebEx1;
        internal System.Windows.Controls.Button btnRefreshSesstionType;
        /// <summary>
        /// The same applies here: the named fields inside this expander stay reachable even while
        /// it is collapsed.
        /// </summary>
        internal System.Windows.Controls.Expander expanderUserConfig;
        /// <summary>
        /// A TabControl selects its first tab by itself once its items load, so SelectedIndex reads
        /// 0 rather than -1 after that point and SelectionChanged fires then. SelectionChanged from
        /// the nested tab controls and combo boxes under it also bubbles up to here.
        /// </summary>
        internal System.Windows.Controls.TabControl tabControl3TemplateUserConfig;
        internal System.Windows.Controls.TabItem tabItemUserAd;
        internal System.Windows.Controls.Grid grid5;
        internal System.Windows.Controls.TabControl tabControlAd;
        internal System.Windows.Controls.TabItem tabItem5;
        internal System.Windows.Controls.Grid grdADTab1;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office;
        internal System.Windows.Controls.Button buttonTemplate1OfficeLookup;
        internal System.Windows.Controls.Button buttonTemplate1OfficeLovs;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Street;
        internal System.Windows.Controls.TextBox textBoxTemplate1Street;
        internal System.Windows.Controls.TextBlock textBlockTemplate1City;
        internal System.Windows.Controls.TextBox textBoxTemplate1City;
        internal System.Windows.Controls.TextBlock textBlockTemplate1State;
        internal System.Windows.Controls.TextBox textBoxTemplate1State;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Zip;
        /// <summary>
        /// The code is kept as text. Converting it to a number drops leading zeros: "02134" parses
        /// to 2134. Keep the string whenever the value is written back out.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1ZipCode;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Country;
        /// <summary>
        /// IsEditable is false unless set, so the user can only pick listed items. Text reads back
        /// the selected item's text, or an empty string when nothing is selected. When two items
        /// are equal, setting SelectedItem selects the first of them.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBoxTemplate1Country;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Fax;
        internal System.Windows.Controls.TextBox textBoxTemplate1Fax;
        internal System.Windows.Controls.TextBlock textBlockTemplate1IPphone;
        internal System.Windows.Controls.TextBox textBoxTemplate1IPphone;
        internal System.Windows.Controls.Grid grdADTab2;
        /// <summary>
        /// These also have IsChecked as bool?. IsThreeState is false unless set, so a click only
        /// toggles between true and false, but code can still assign null. Checked and Unchecked
        /// fire for changes made in code too, and Indeterminate fires when the value becomes null.
        /// </summary>
        internal System.Windows.Controls.CheckBox checkBoxTemplate1AccountDisabled;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1ADPasswordneverexpires;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1ADPasswordUserCannotChange;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Description;
        internal System.Windows.Controls.TextBox textBoxTemplate1Description;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Company;
        internal System.Windows.Controls.TextBox textBoxTemplate1Company;
        internal System.Windows.Controls.Button buttonTemplate1CompanyLookup;
        internal System.Windows.Controls.Button buttonTemplate1CompanyLovs;
        internal System.Windows.Controls.TextBlock textBlock1Department;
        internal System.Windows.Controls.TextBox textBoxTemplate1Department;
        internal System.Windows.Controls.Button buttonTemplate1DepartmentLookup;
        internal System.Windows.Controls.Button buttonTemplate1DepartmenetLovs;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Manager;
        internal System.Windows.Controls.TextBox textBoxTemplate1Manager;
        internal System.Windows.Controls.Button buttonTemplate1ManagerLookup;
        internal System.Windows.Controls.Button buttonTemplate1ManagerLovs;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Notes;
        /// <summary>
        /// AcceptsReturn is false unless set, so pressing Enter here does not insert a line break.
        /// Text assigned in code can still contain line breaks, and Text keeps them.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1Notes;
        internal System.Windows.Controls.Grid gridUserConfigAdTab2;
        internal System.Windows.Controls.GroupBox groupBox2;
        internal System.Windows.Controls.Grid grdADTab2UserProfile;
        internal System.Windows.Controls.TextBlock textBlockProfilePAth;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADUserProfilePath;
        internal System.Windows.Controls.TextBlock textBlock25;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADUserProfileLogonScript;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1ProfilePermission;
        internal System.Windows.Controls.GroupBox groupBoxRemoteAccessPermission3;
        internal System.Windows.Controls.Grid grdADTab2RemoteAccessPermission;
        /// <summary>
        /// The same parent-based grouping covers these three. All of them can start unchecked, so
        /// "exactly one is checked" holds only after the user, or code, checks one.
        /// </summary>
        internal System.Windows.Controls.RadioButton radioTemplate1ADRASDenyAccess;
        internal System.Windows.Controls.RadioButton radioButtonTemplate1ADRASAllowAccess;
        internal System.Windows.Controls.RadioButton radioButtonTemplate1ADRASThroughPolicy;
        internal System.Windows.Controls.GroupBox groupBox4;
        /// <summary>
        /// The type is StackPanel, so any Grid.Row or Grid.Column set on its children has no effect
        /// here. Children are placed one after another in declaration order, and the panel cannot
        /// have row or column definitions.
        /// </summary>
        internal System.Windows.Controls.StackPanel grdADTab2HomeFolderPath;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Connect;
        /// <summary>
        /// SelectedItem and SelectedValue are null while nothing is selected. Calling ToString on
        /// SelectedItem then throws NullReferenceException, so check for null first.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBoxTemplate1HomeFolderDrive;
        internal System.Windows.Controls.TextBlock textBlockTemplate1To;
        internal System.Windows.Controls.TextBox textBoxTemplate1HomeFolderPath;
        internal System.Windows.Controls.Button buttonHomeFolderFormatHelp;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1HomeFolderPermission;
        internal System.Windows.Controls.GroupBox groupBox5;
        internal System.Windows.Controls.Grid grdADTab2RemoteAccessPermission2;
        internal System.Windows.Controls.TextBlock textBlock34;
        /// <summary>
        /// These two expiration choices follow the same grouping rule. Both can be unchecked at
        /// once until one is chosen.
        /// </summary>
        internal System.Windows.Controls.RadioButton radioTemplate1ExpiraionOnSetDate;
        /// <summary>
        /// SelectedDate is DateTime? and is null until a date is picked. Reading .Value without
        /// checking HasValue throws InvalidOperationException.
        /// </summary>
        internal System.Windows.Controls.DatePicker datePickerActiveDirectoryAccountExpires;
        internal System.Windows.Controls.RadioButton radioTemplate1ExpiraionAfterDays;
        /// <summary>
        /// Text is a string, and TextBox itself does not limit it to digits. int.TryParse returns
        /// false for blank text, for text such as "3O", and for values above 2147483647, where
        /// int.Parse would throw instead. For example, "30" parses to 30.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1ExpirationInDays;
        internal System.Windows.Controls.TextBlock textBlock343;
        internal System.Windows.Controls.Grid grdADTab3;
        internal System.Windows.Controls.TextBlock textBlock19;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADdepartmentNumber;
        internal System.Windows.Controls.Button buttonTemplate1ADdepartmentNumberLookup;
        internal System.Windows.Controls.TextBlock textBlock20;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADdivision;
        internal System.Windows.Controls.Button buttonTemplate1ADdivisionLookup;
        internal System.Windows.Controls.TextBlock textBlock23;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADemployeeType;
        internal System.Windows.Controls.Button buttonTemplate1ADemployeeTypeLookup;
        internal System.Windows.Controls.TextBlock textBlock17;
        /// <summary>
        /// This path is unchecked text as well, and it may be empty.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1ADPhotoPath;
        internal System.Windows.Controls.Button buttonTemplate1ADPhotoPath;
        internal System.Windows.Controls.TextBlock textBlock18;
        internal System.Windows.Controls.TextBlock textBlock24;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADWebpage;
        internal System.Windows.Controls.TextBlock textBlockRdpProfilePAth;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADUserRdpProfilePath;
        internal System.Windows.Controls.GroupBox groupBoxRdp1;
        /// <summary>
        /// This is a StackPanel as well, so placement follows child order alone, and Grid attached
        /// properties on its children are ignored.
        /// </summary>
        internal System.Windows.Controls.StackPanel grdADTab2RdpFolderPath;
        internal System.Windows.Controls.TextBlock textBlockTemplate1RdpConnect;
        /// <summary>
        /// The same null-when-unselected rule applies to this drive list.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBoxTemplate1AdUserRdpHomeFolderDrive;
        internal System.Windows.Controls.TextBlock textBlockTemplate1RdpTo;
        internal System.Windows.Controls.TextBox textBoxTemplate1AdUserRdpHomeFolderPath;
        internal System.Windows.Controls.TabItem tabUnixAttributes;
        internal System.Windows.Controls.Grid grdADUnixAttibutes;
        /// <summary>
        /// The type is Label, not TextBlock, so the caption lives in Content and there is no Text
        /// property. For string Content the first single underscore marks an access key and is not
        /// drawn: "Shell_Path" shows as "ShellPath". Write "__" to show one literal underscore.
        /// </summary>
        internal System.Windows.Controls.Label textBlockTemplate1111;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1NisDomain;
        internal System.Windows.Controls.Label textBlockTemplate1113;
        /// <summary>
        /// int.TryParse with default styles accepts a leading sign and surrounding spaces, so " 42
        /// " parses to 42 and "-1" parses to -1. Any lower bound, such as zero, has to be checked
        /// after parsing.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1NisUID;
        internal System.Windows.Controls.Label textBlockTemplate1115;
        internal System.Windows.Controls.TextBox textBoxTemplate1NisLoginShell;
        internal System.Windows.Controls.Label textBlockTemplate1116;
        internal System.Windows.Controls.TextBox textBoxTemplate1NisHomeFolder;
        internal System.Windows.Controls.Label textBlockTemplate1112;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1NisGroup;
        internal System.Windows.Controls.TabItem tabADGroups;
        /// <summary>
        /// The same unlimited-height rule applies here. A ListBox placed in this panel grows with
        /// its items instead of scrolling, and it can run past the visible area.
        /// </summary>
        internal System.Windows.Controls.StackPanel stkADGroups;
        internal System.Windows.Controls.Button buttonTemplate1ADGroups;
        internal System.Windows.Controls.Button buttonCopyUserGroups;
        /// <summary>
        /// Once ItemsSource is set, Items becomes read-only and Items.Add throws
        /// InvalidOperationException. Fill this list through either the source collection or Items,
        /// never both.
        /// </summary>
        internal System.Windows.Controls.ListBox listBoxTemplate1AdSelectedGroups;
        internal System.Windows.Controls.TabItem tabItemUserConfigADExtensionAttributes;
        internal System.Windows.Controls.Grid grdExtenstionAttr1;
        /// <summary>
        /// These fifteen boxes form no array. Reaching them by number means listing every field, or
        /// looking each one up with FindName and its x:Name string. FindName returns null for a
        /// name that does not exist, such as one ending in 16.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute1;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute2;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute3;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute4;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute5;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute6;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute7;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute8;
        internal System.Windows.Controls.Grid grdExtenstionAttr2;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute9;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute10;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute11;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute12;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute13;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute14;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADExtensionAttribute15;
        internal System.Windows.Controls.TabItem tabItemUserConfigADCustomAttributes;
        internal System.Windows.Controls.Grid gridCustomAttr1;
        internal System.Windows.Controls.Button buttonAddCustomAttribute;
        internal System.Windows.Controls.Button buttonDeleteCustomAttribute;
        /// <summary>
        /// ListView derives from ListBox, so the same ItemsSource-versus-Items rule applies here.
        /// </summary>
        internal System.Windows.Controls.ListView listViewAdCustomAttributes;
        internal System.Windows.Controls.TabItem tabItemUserExchange;
        internal System.Windows.Controls.TabControl tabControlUserConfigExchange;
        internal System.Windows.Controls.TabItem tabItemUserConfigExchange;
        internal System.Windows.Controls.Grid grdGeneral1;
        internal System.Windows.Controls.Grid grdGenaralSMTPAddress;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ExchangeAdditonalSMTP;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeAdditonalSMTP;
        internal System.Windows.Controls.Button buttonTemplate1ExchangeAdditonalSMTPLookup;
        internal System.Windows.Controls.Grid grdGenaralOverrideSMTPAddress;
        internal System.Windows.Controls.TextBlock textBlock26;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangePrimarySMTP;
        internal System.Windows.Controls.Button buttonTemplate1ExchangePrimarySMTPLookup;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1ExchangeHiddenFromGAL;
        /// <summary>
        /// Setting IsEnabled to false on a GroupBox makes every control inside it report IsEnabled
        /// false. A child cannot be enabled on its own while this parent stays disabled.
        /// </summary>
        internal System.Windows.Controls.GroupBox groupBoxTemplate1SendonBehalf;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Grantthispermissionto;
        internal System.Windows.Controls.TextBox textBoxTemplate1GrantThispermission;
        internal System.Windows.Controls.Button buttonTemplate1GrantThispermission;
        /// <summary>
        /// The same parent-disables-children rule applies to this group.
        /// </summary>
        internal System.Windows.Controls.GroupBox groupBoxTemplate1FullAccessPermission;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Grantfullpermission;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeGrantfullaccesspermissionto;
        internal System.Windows.Controls.Button buttonTemplate1ExchangeGrantfullaccesspermissionto;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1ExchangeAutoMapping;
        internal System.Windows.Controls.GroupBox groupBoxExchangeDeliveryOptions;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1delivermessagetoboth;
        internal System.Windows.Controls.TextBlock textBlockForwardTo;
        internal System.Windows.Controls.TextBox textBoxTemplate1Forwardto;
        internal System.Windows.Controls.Button buttonTemplate1Forwardto;
        internal System.Windows.Controls.Grid grdgeneral2;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ExchangeIssueWarningAt;
        /// <summary>
        /// These quota and retention boxes also hold raw text. Nothing in the TextBox control
        /// restricts them to numbers, so any size has to be parsed and range-checked before use.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeIssueWarningAt;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ExchangeProhibitSendAt;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeProhibitSendAt;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ExchangeProhibitsendandreceiveat;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeProhibitsendandReceiveAt;
        internal System.Windows.Controls.TextBlock TextBlockTemplate1ExchangeKeepDeletedItemsfor;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeKeepDeletedItemsfor;
        internal System.Windows.Controls.TextBlock TextBlockTemplate1ExchangeArchiveQuota;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeArchiveQuota;
        internal System.Windows.Controls.TextBlock TextBlockTemplate1ExchangeArchiveWarningQuota;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeArchiveWarningQuota;
        internal System.Windows.Controls.TabItem tabItemUserConfigExchangeCustomAttributes;
        internal System.Windows.Controls.Grid grdCustomAttribute1;
        /// <summary>
        /// These fifteen are likewise separate fields. A numbered loop over them needs FindName or
        /// an explicit list, and it gets null for any number past 15.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute1;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute2;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute3;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute4;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute5;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute6;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute7;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute8;
        internal System.Windows.Controls.Grid grdCustomAttribute2;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute9;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute10;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute11;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute12;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute13;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute14;
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute15;
        internal System.Windows.Controls.TabItem tabItemUserConfigExchangeUnifiedMessaging;
        internal System.Windows.Controls.TabControl tabControlUM;
        internal System.Windows.Controls.TabItem tabItem1;
        internal System.Windows.Controls.Grid grdUnifiedGeneral1;
        /// <summary>
        /// Setting IsChecked in code, for example while loading saved values, raises the same
        /// Checked and Unchecked handlers as a user click.
        /// </summary>
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMEnabled;
        internal System.Windows.Controls.Label LabelUMMailboxPolicy;
        internal System.Windows.Controls.Button buttonUMMailboxPolicyLookup;
        internal System.Windows.Controls.TextBox TextBoxUMMailboxPolicy;
        internal System.Windows.Controls.Label LabelExchangeUMNotifyEmail;
        internal System.Windows.Controls.TextBox TextBoxExchangeUMNotifyEmail;
        internal System.Windows.Controls.Label LabelExchangeUMPilotNumber;
        /// <summary>
        /// This number is plain text. Parsing "0044" as an integer gives 44, so leading zeros and
        /// symbols such as "+" are lost if the value is stored as a number.
        /// </summary>
        internal System.Windows.Controls.TextBox TextBoxExchangeUMPilotNumber;
        internal System.Windows.Controls.Label LabelExchangeUMPIN;
        /// <summary>
        /// This is a TextBox, not a PasswordBox. Its Text shows the value in clear, can be
        /// data-bound, and is read like any other field.
        /// </summary>
        internal System.Windows.Controls.TextBox TextBoxExchangeUMPIN;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMPINExpired;
        internal System.Windows.Controls.Grid grdUnifiedGeneral2;
        internal System.Windows.Controls.Label LabelExchangeUMExtension;
        /// <summary>
        /// The same leading-zero rule applies: "007" as an integer is 7, so keep the text as typed.
        /// </summary>
        internal System.Windows.Controls.TextBox TextBoxExchangeUMExtension;
        internal System.Windows.Controls.Label LabelExchangeUMSIPResourceIdentifier;
        internal System.Windows.Controls.TextBox TextBoxExchangeUMSIPResourceIdentifier;
        internal System.Windows.Controls.Label LabelExchangeUMAirSyncNumber;
        internal System.Windows.Controls.TextBox TextBoxExchangeUMAirSyncNumber;
        internal System.Windows.Controls.Label LabelExchangeUMOperatorNumber;
        internal System.Windows.Controls.TextBox TextBoxExchangeUMOperatorNumber;
        internal System.Windows.Controls.TabItem tabITem2;
        internal System.Windows.Controls.Grid grdUnifiedAdvance1;
        internal System.Windows.Controls.Label LabelExchangeUMUMSMSNotificationOption;
        internal System.Windows.Controls.ComboBox ComboBoxUMSMSNotificationOption;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMFaxEnabled;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMAllowUMSubscriberAccessEnabled;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled;
        internal System.Windows.Controls.Grid grdUnifiedAdvance2;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMPlayOnPhoneEnabled;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMAllowUMCallsFromNonUsers;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMMissedCallNotificationEnabled;
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages;
        internal System.Windows.Controls.TabItem tabItemUserLync;
        internal System.Windows.Controls.Grid grdADLync;
        internal System.Windows.Controls.Grid grdADLync1;
        internal System.Windows.Controls.TextBlock textBlockTemplate1LocationPolicy;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ClientPolicy;
        internal System.Windows.Controls.TextBlock textBlockTemplate1ClientVersionPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1ClientVersionPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1LocationPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1ClientPolicy;
        internal System.Windows.Controls.Button buttonTemplate1ClientVersionPolicyLookup;
        internal System.Windows.Controls.Button buttonTemplate1LocationPolicyLookup;
        internal System.Windows.Controls.Button buttonTemplate1ClientPolicyLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1VoicePolicy;
        internal System.Windows.Controls.TextBlock textBlockTemplate1LineURI;
        internal System.Windows.Controls.TextBlock textBlockTemplate1LineServerURI;
        internal System.Windows.Controls.TextBlock textBlockTemplate1PrivateLine;
        internal System.Windows.Controls.TextBox textBoxTemplate1VoicePolicy;
        internal System.Windows.Controls.Button buttonTemplate1VoicePolicyLookup;
        internal System.Windows.Controls.TextBox textBoxTemplate1LineURI;
        internal System.Windows.Controls.TextBox textBoxTemplate1LineServerURI;
        internal System.Windows.Controls.TextBox textBoxTemplate1PrivateLine;
        internal System.Windows.Controls.Button buttonTemplate1LineURILookup;
        internal System.Windows.Controls.Grid grdADLync2;
        internal System.Windows.Controls.TextBlock textBlockTemplate1PINPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1PINPolicy;
        internal System.Windows.Controls.Button buttonTemplate1PINPolicyLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1DialPlan;
        internal System.Windows.Controls.TextBox textBoxTemplate1DialPlan;
        internal System.Windows.Controls.Button buttonTemplate1DialPlanLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Lync2010ArchivingPolicy;
        internal System.Windows.Controls.TextBox textBoxTemplate1Lync2010ArchivingPolicy;
        internal System.Windows.Controls.Button buttonTemplate1Lync2010ArchivingPolicyLookup;
        internal System.Windows.Controls.TabItem tabItemUserCustomScript;
        internal System.Windows.Controls.Grid grdCustomScript;
        /// <summary>
        /// This is the same kind of raw path text: nothing in the TextBox confirms the file exists.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxtemplate1customscriptsscriptpath;
        internal System.Windows.Controls.Button buttonCustomScriptsBrowse;
        internal System.Windows.Controls.ComboBox comboScriptRunAt;
        internal System.Windows.Controls.ComboBox comboScriptItSystems;
        internal System.Windows.Controls.GroupBox groupBoxTemplate1CustomScriptsArgument;
        internal System.Windows.Controls.TextBox textBoxTemplate1CustomScriptCustomArgument;
        internal System.Windows.Controls.Button buttonUserScriptAumentFormatLookup;
        internal System.Windows.Controls.Button btnAdd;
        internal System.Windows.Controls.Button btnDelete;
        /// <summary>
        /// The ItemsSource-versus-Items rule applies to this ListView as well.
        /// </summary>
        internal System.Windows.Controls.ListView ListViewCustomScripts;
        internal System.Windows.Controls.TabItem tabITemUserOffice365;
        internal System.Windows.Controls.TabControl tabControlUserConfigOffice365;
        internal System.Windows.Controls.TabItem tabitem_msoluser;
        internal System.Windows.Controls.Grid grdMSOLUser;
        internal System.Windows.Controls.Grid grdMSOLUser1;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365Department;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365Department;
        internal System.Windows.Controls.TextBlock textBlocktextBoxTemplate1Office365Office;
        internal System.Windows.Controls.TextBox textBoxtextBoxTemplate1Office365Office;
        internal System.Windows.Controls.Button buttonTemplate1Office365Lookup;
        internal System.Windows.Controls.Button buttonTemplate1Office365Lovs;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365Fax;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365Fax;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365Street;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365Street;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365City;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365City;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365Zip;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365Zip;
        internal System.Windows.Controls.Grid grdMSOLUser2;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365State;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365State;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365Company;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365Company;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365AlternateEmail;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365AlternateEmail;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1Office365PasswordNeverExpires;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1Office36ForceChangePassword;
        internal System.Windows.Controls.TextBlock textBlock11;
        internal System.Windows.Controls.Border brdofficedefaultpass;
        /// <summary>
        /// This is another PasswordBox, so the same rule applies: read and write Password in code.
        /// </summary>
        internal System.Windows.Controls.PasswordBox PasswordBoxTemplate1Office365DefaultPassword;
        internal System.Windows.Controls.Button buttonTemplate1Office365GeneratePassword;
        internal System.Windows.Controls.TabItem tabitem_msolexchange;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365ManagerUPN;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365ManagerUPN;
        internal System.Windows.Controls.Button buttonTemplate1Office365ManagerLookup;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365AdditionalSMTPAddress;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365AdditionalSMTPAddress;
        internal System.Windows.Controls.TextBlock textBlockTemplate1Office365Forwardto;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365Forwardto;
        internal System.Windows.Controls.Button buttonTemplate1Office365ForwardtoLookup;
        internal System.Windows.Controls.CheckBox checkBoxHideFromGlobalAddressList;
        internal System.Windows.Controls.CheckBox checkBoxSharedMailbox;
        internal System.Windows.Controls.TabItem tabitem_msolAssignLicense;
        internal System.Windows.Controls.Grid grdAssignLicense;
        internal System.Windows.Controls.Grid grdAssignLicense1;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365License;
        internal System.Windows.Controls.Button buttonTemplate1Office365LicenseLookup;
        internal System.Windows.Controls.Label labelBlock110;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365LicenseModeAccountServicePlan;
        internal System.Windows.Controls.Button buttonTemplate1Office365LicenseModeAccountServicePlansLookup;
        internal System.Windows.Controls.ComboBox comboBoxTemplate1Office365LicenseonlyUsageLocation;
        internal System.Windows.Controls.Grid grdAssignLicense2;
        /// <summary>
        /// Content is object, so a number assigned here shows through ToString, and 25 shows as
        /// "25". A string Content loses its first single underscore to access-key handling, so
        /// "Plan_A" shows as "PlanA".
        /// </summary>
        internal System.Windows.Controls.Label labelOffice365LicenseCount;
        internal System.Windows.Controls.TabItem tabitem_msolGroups;
        /// <summary>
        /// This panel is also a StackPanel, so a list inside it grows with its items and does not
        /// scroll.
        /// </summary>
        internal System.Windows.Controls.StackPanel stkOffice365Groups;
        internal System.Windows.Controls.Button buttonTemplate1Office365Groups;
        /// <summary>
        /// This list box follows the same rule: do not mix ItemsSource with direct Items changes.
        /// </summary>
        internal System.Windows.Controls.ListBox listBoxTemplate1Office365SelectedGroups;
        internal System.Windows.Controls.TabItem tabitem_msolMailAttributes;
        internal System.Windows.Controls.Grid grdHybridAttributes;
        internal System.Windows.Controls.Grid grdHybridAttributes1;
        /// <summary>
        /// This set stops at 9, unlike the two sets of fifteen in this class. A loop copied from
        /// those would get null from FindName for numbers 10 to 15.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute1;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute2;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute3;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute4;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute5;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute6;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute7;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute8;
        internal System.Windows.Controls.Grid grdHybridAttributes2;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365CustomAttribute9;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1Office365EnableEmailPolicy;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1Office365HideFromGal;
        internal System.Windows.Controls.TabItem tabitem_msolDirSync;
        internal System.Windows.Controls.Grid gridAzureAdConnectServer;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365DC;
        internal System.Windows.Controls.Button buttonTemplate1Office365DCLookup;
        internal System.Windows.Controls.Button buttonTemplate1Office365DCTest;
        internal System.Windows.Controls.Label labelOffice365ExchangeHybridserver;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365HybridExchangeServer;
        internal System.Windows.Controls.StackPanel panelOffice365TestRemoteServer;
        internal System.Windows.Controls.Button buttonTemplate1Office365HybridLookup;
        internal System.Windows.Controls.Button buttonTemplate1Office365HybridTest;
        internal System.Windows.Controls.Label labelOffice365ExchangeHybridDomainController;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365HybridDomainController;
        internal System.Windows.Controls.StackPanel panelOffice365TestDomainController;
        internal System.Windows.Controls.Button buttonDCLookup;
        internal System.Windows.Controls.TabItem tabItemUserGoogle;
        internal System.Windows.Controls.Grid grdGoogleUser;
        internal System.Windows.Controls.Grid grdGoogleUser1;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleDefaultPassword;
        /// <summary>
        /// This PasswordBox follows the same rule: it has no Text property, and reading Password
        /// from an empty box gives an empty string.
        /// </summary>
        internal System.Windows.Controls.PasswordBox PasswordBoxTemplate1GoogleDefaultPassword;
        internal System.Windows.Controls.Button buttonTemplate1GoogleGeneratePassword;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleDepartment;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleDepartment;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleCostCenter;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleCostCenter;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleEmployeeType;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleEmployeeType;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleOrgUnitPath;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleOrgUnitPath;
        internal System.Windows.Controls.Button buttonTemplate1GoogleOrgUnitPath;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleManagerEmail;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleManagerEmail;
        internal System.Windows.Controls.Button buttonTemplate1GoogleManager;
        internal System.Windows.Controls.Grid grdGoogleUser2;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleGroups;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleGroups;
        internal System.Windows.Controls.Button buttonTemplate1GoogleGroups;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleRoles;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleRoles;
        internal System.Windows.Controls.Button buttonTemplate1GoogleRoles;
        internal System.Windows.Controls.TextBlock textBlockTemplate1GoogleWorkAddress;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleWorkAddress;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1GoogleRequireUserChangePassword;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1GoogleContactSharing;
        internal System.Windows.Controls.TabItem tabItemUserSalesForce;
        internal System.Windows.Controls.TabControl tabControl3;
        internal System.Windows.Controls.TabItem tabItem6;
        internal System.Windows.Controls.Grid grdSalesForceTab;
        internal System.Windows.Controls.Grid grd1SalesForceTab;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_AliasFormat;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_AliasFormat;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_EmailFormat;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_EmailFormat;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_UsernameFormat;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_UsernameFormat;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_CommunityNicknameFormat;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_CommunityNicknameFormat;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_PasswordSetting;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_EmployeeNumber;
        internal System.Windows.Controls.TextBox textBoxSalesForce_EmployeeNumber;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_PasswordSetting;
        internal System.Windows.Controls.Grid grd2SalesForceTab;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Alias;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Alias;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Email;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Username;
        internal System.Windows.Controls.TextBox textBoxSalesForce_CommunityNickname;
        internal System.Windows.Controls.Border brdsalesforcepassword;
        internal System.Windows.Controls.PasswordBox PasswordBoxSalesForce_Password;
        internal System.Windows.Controls.TextBox textBoxSalesForce_PhoneExtension;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_PhoneExtension;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Password;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_CommunityNickname;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Username;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Email;
        internal System.Windows.Controls.Grid grdSalesForceTab2;
        internal System.Windows.Controls.Grid grd1SalesForceTab2;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Company;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Department;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Division;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Role;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Profile;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Fax;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Department;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Division;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Role;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Profile;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Fax;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Company;
        internal System.Windows.Controls.Button buttonSalesForce_RoleLookup;
        internal System.Windows.Controls.Button buttonSalesForce_ProfileLookup;
        internal System.Windows.Controls.Grid grd2SalesForceTab2;
        internal System.Windows.Controls.CheckBox checkBoxSalesForce_ActiveUser;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_EmailEncoding;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_EmailEncoding;
        internal System.Windows.Controls.Grid grdSalesForceTab3;
        internal System.Windows.Controls.Grid grd1SalesForceTab3;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Street;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_City;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_State;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Zip;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Country;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_FederationID;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Street;
        internal System.Windows.Controls.TextBox textBoxSalesForce_City;
        internal System.Windows.Controls.TextBox textBoxSalesForce_State;
        internal System.Windows.Controls.TextBox textBoxSalesForce_Zip;
        /// <summary>
        /// Country here is free text, unlike comboBoxTemplate1Country, so a value read from this
        /// box need not match any entry in that list.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxSalesForce_Country;
        internal System.Windows.Controls.TextBox textBoxSalesForce_FederationID;
        internal System.Windows.Controls.Grid grd2SalesForceTab3;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_TimeZone;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Locale;
        internal System.Windows.Controls.TextBlock textBlockSalesForce_Language;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_TimeZone;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_Locale;
        internal System.Windows.Controls.ComboBox comboBoxSalesForce_Language;
        internal System.Windows.Controls.TabItem tabItemUserWebEx;
        internal System.Windows.Controls.Grid grdUserWebEx;
        internal System.Windows.Controls.TextBox txtWebExUserNameFormat;
        internal System.Windows.Controls.TextBox txtWebExPasswordFormat;
        /// <summary>
        /// This is a separate box from txtCountyNumberFormat on the next line. The two names differ
        /// by one letter, so check which one a line of code touches.
        /// </summary>
        internal System.Windows.Controls.TextBox txtCountryNumberFormat;
        internal System.Windows.Controls.TextBox txtCountyNumberFormat;
        internal System.Windows.Controls.TextBox txtWebExEmailFormat;
        internal System.Windows.Controls.TextBox txtAddress1Format;
        internal System.Windows.Controls.TextBox txtAddress2Format;
        internal System.Windows.Controls.TextBox txtCityFormat;
        internal System.Windows.Controls.TextBox txtStateFormat;
        internal System.Windows.Controls.TextBox txtZipCodeFormat;
        internal System.Windows.Controls.TextBox txtCountryFormat;
        internal System.Windows.Controls.ComboBox comboBoxWebExe_TimeZone;
        internal System.Windows.Controls.GroupBox groupBoxUserINfo;
        internal System.Windows.Controls.Grid gridUserInfoFirstNeme;
        internal System.Windows.Controls.StackPanel panelUserInfoFirstName;
        /// <summary>
        /// TextChanged is raised for text set in code as well as for typed text. If its handler
        /// writes into another box whose handler writes back, each write raises the other's event
        /// again. The chain ends only when a write leaves the text unchanged.
        /// </summary>
        internal System.Windows.Controls.TextBox textBoxTemplate1FirstName;
        internal System.Windows.Controls.StackPanel panelUserInfoINitial;
        internal System.Windows.Controls.TextBox textBoxTemplate1Initials;
        /// <summary>
        /// A Label, unlike a TextBlock, can carry an access key in its Content. When Target is set,
        /// pressing Alt with that key moves focus to the target box. Clicking the Label with the
        /// mouse does not move focus.
        /// </summary>
        internal System.Windows.Controls.Label labelUserInfoSamAccountName;
        internal System.Windows.Controls.TextBox textBoxTemplate1SamAccountName;
        internal System.Windows.Controls.Label labelUserInfoUpn;
        internal System.Windows.Controls.TextBox textBoxTemplate1UPN;
        internal System.Windows.Controls.Label labelUserInfoDeskPhone;
        internal System.Windows.Controls.TextBox textBoxTemplate1DeskPhone;
        internal System.Windows.Controls.Label labelUserInfoTitle;
        internal System.Windows.Controls.Grid gridUserInfoTitle;
        internal System.Windows.Controls.TextBox textBoxTemplate1Title;
        internal System.Windows.Controls.Button buttonTitletextLovs;
        internal System.Windows.Controls.Label labelOffice365Upn;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365LicenseUPN;
        internal System.Windows.Controls.Label labelUserInfoOffice365DisplayName;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365DisplayName;
        internal System.Windows.Controls.Label labelUserInfoEmployeeId;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADemployeeID;
        internal System.Windows.Controls.Label labelUserInfoEmployeeNumber;
        internal System.Windows.Controls.TextBox textBoxTemplate1ADemployeeNumber;
        internal System.Windows.Controls.Label labelUserInfoGoogleTitle;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleTitle;
        internal System.Windows.Controls.Label labelUserInfoGoogleEmployeeId;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleEmployeeId;
        internal System.Windows.Controls.Label labelUserInfoGoogleHomeAddress;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleHomeAddress;
        internal System.Windows.Controls.Label labelUserInfoGoogleCustomAttributes;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleCustomAttributes;
        internal System.Windows.Controls.Label labelUserInfoLastName;
        internal System.Windows.Controls.TextBox textBoxTemplate1LastName;
        internal System.Windows.Controls.Label labelUserInfoDisplayName;
        internal System.Windows.Controls.TextBox textBoxTemplate1DisplayName;
        internal System.Windows.Controls.Label labelUserInfoCn;
        internal System.Windows.Controls.TextBox textBoxTemplate1CN;
        internal System.Windows.Controls.Label labelUserInfoMobilePhone;
        internal System.Windows.Controls.TextBox textBoxTemplate1MobilePhone;
        internal System.Windows.Controls.Label labelUserInfoEmail;
        internal System.Windows.Controls.TextBox textBoxTemplate1EMail;
        internal System.Windows.Controls.Label labelUserInfoOffice365Email;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365EMail;
        internal System.Windows.Controls.Label labelUserInfoProxyAddress;
        internal System.Windows.Controls.TextBox textBoxTemplate1Proxy;
        internal System.Windows.Controls.Label labelUserInfoOffice365RemoteAddress;
        internal System.Windows.Controls.TextBox textBoxTemplate1Office365RemoteRoutingAddress;
        internal System.Windows.Controls.Label labelUserInfoGooglePrimaryEmail;
        internal System.Windows.Controls.TextBox textBoxTemplate1GooglePrimaryEmail;
        internal System.Windows.Controls.Label labelUserInfoGoogleEmailAlias;
        internal System.Windows.Controls.TextBox textBoxTemplate1GoogleEmailAlias;
        /// <summary>
        /// WrapPanel places children left to right in declaration order and starts a new line when
        /// the remaining width is too small. Collapsing one check box closes its gap and can move
        /// the ones after it to another line. Hidden keeps the slot.
        /// </summary>
        internal System.Windows.Controls.WrapPanel wrapPanelCreateSystems;
        /// <summary>
        /// These create-system check boxes share that bool? IsChecked rule. Comparing with == true
        /// treats an indeterminate box as not selected.
        /// </summary>
        internal System.Windows.Controls.CheckBox checkBoxTemplate1ADaccount;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1ExchangeMailbox;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1LyncAccount;
        internal System.Windows.Controls.CheckBox checkBoxRunCustomScript;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1CreateOffice365Account;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1CreateGoogleAccount;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1CreateSalesForceAccount;
        internal System.Windows.Controls.CheckBox checkBoxTemplate1CreateWebExeAccount;
        internal System.Windows.Controls.Button buttonTemplate1CreateAccounts;
        internal System.Windows.Controls.Button buttonTemplate1ScheduleCreateAccounts;
        /// <summary>
        /// This is false by default. In the standard IComponentConnector pattern,
        /// InitializeComponent returns early once this is true, so a second call does not load the
        /// markup again.
        /// </summary>
        private bool _contentLoaded;
    }
}
