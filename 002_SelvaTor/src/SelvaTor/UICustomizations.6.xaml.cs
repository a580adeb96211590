/*
 * Builds, entirely in code, a window of paired checkboxes that mark each provisioning field as
 * required or hidden, and stores those choices as XML next to the entry assembly.
 * InitializeComponent nests tab items inside tab controls under two expanders that are kept
 * mutually exclusive, and registers every named element in the window's own name scope. On Loaded,
 * settings are read from TempUICustomization.xml if it exists, otherwise from UICustomization.xml.
 * Save copies UICustomization.xml to the temp name, writes the current control state into that
 * copy, copies the result to the path the user picked, then deletes the temp file and closes the
 * window.
 */
using System;
using System.IO;
using System.Management.Automation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class UICustomizations : Window
    {
        /// <summary>
        /// Hosts tabControlTemplateEnv. Expanding it collapses expanderUserConfig, and selecting
        /// the second environment tab also collapses expanderUserConfig.
        /// </summary>
        internal Expander expanderEnvoronmentConfig;
        internal TabControl tabControlTemplateEnv;
        internal TabItem groupBoxAD;
        internal TabControl tabControl4;
        internal TabItem groupBoxADBasic;
        /// <summary>
        /// Every field gets a Required/Hide pair. Each pair is passed to CreateFieldGrid in that
        /// order, so the Required box always sits in column 0 and the Hide box beside it in column
        /// 1.
        /// </summary>
        internal CheckBox chkRequiredNewUserAD, chkHideNewUserAD;
        internal CheckBox chkRequiredUPNSuffix, chkHideUPNSuffix;
        internal CheckBox chkRequiredDefaultPassword, chkHideDefaultPassword;
        internal CheckBox chkRequiredChangePassword, chkHideChangePassword;
        internal TabItem groupBoxUsernameFormatMacro;
        internal CheckBox chkRequiredSamAccountName, chkHideSamAccountName;
        internal CheckBox chkRequiredDisplayNameFormat, chkHideDisplayNameFormat;
        internal CheckBox chkRequiredCNFormat, chkHideCNFormat;
        internal CheckBox chkRequiredUPNFormat, chkHideUPNFormat;
        internal CheckBox chkRequiredEmailFormat, chkHideEmailFormat;
        internal TabItem groupBoxDomainController;
        internal CheckBox chkRequiredAutoDiscovery, chkHideAutoDiscovery;
        internal CheckBox chkRequiredDomainController, chkHideDomainController;
        internal TabItem groupBoxExchagne;
        internal TabControl tabControlTemplate1ExchangeVersion;
        internal TabItem groupBoxExchagne2007;
        internal CheckBox chkRequiredManagedFolder, chkHideManagedFolder;
        internal CheckBox chkRequiredExchagneMailboxDatabase2007, chkHideExchagneMailboxDatabase2007;
        internal CheckBox chkRequiredActiveSyncPolicy, chkHideActiveSyncPolicy;
        internal TabItem groupBoxOtherExchagne;
        internal CheckBox chkRequiredExchangeServer, chkHideExchangeServer;
        internal CheckBox chkRequiredArchiveDatabase, chkHideArchiveDatabase;
        internal CheckBox chkRequiredExchagneActiveSyncPolicy, chkHideExchagneActiveSyncPolicy;
        internal CheckBox chkRequiredMailBoxDatabase, chkHideMailBoxDatabase;
        internal CheckBox chkRequiredRetantionPolicy, chkHideRetantionPolicy;
        internal CheckBox chkRequiredManagedFolderPolicy, chkHideManagedFolderPolicy;
        internal CheckBox chkRequiredOWAPolicy, chkHideOWAPolicy;
        internal TabItem groupBoxLync;
        internal CheckBox chkRequiredLyncServer, chkHideLyncServer;
        internal CheckBox chkRequiredRegistrarTool, chkHideRegistrarTool;
        internal CheckBox chkRequiredConferencingPolicy, chkHideConferencingPolicy;
        internal CheckBox chkRequiredSIPDomain, chkHideSIPDomain;
        internal CheckBox chkRequiredExternalAccessPolicy, chkHideExternalAccessPolicy;
        internal CheckBox chkRequiredSIPAddress, chkHideSIPAddress;
        internal CheckBox chkRequiredTelephony, chkHideTelephony;
        internal CheckBox chkRequiredSIPAddressType, chkHideSIPAddressType;
        internal TabItem groupBoxOffice365;
        internal TabControl tabControlOfficeEnvConfig;
        internal TabItem groupBoxOffice365Account;
        internal CheckBox chkRequiredOffice365UserID, chkHideOffice365UserID;
        internal CheckBox chkRequiredOffice365Password, chkHideOffice365Password;
        internal CheckBox chkRequiredOffice365UPNSuffix, chkHideOffice365UPNSuffix;
        internal CheckBox chkRequiredOffice365Provisioning, chkHideOffice365Provisioning;
        internal TabItem groupBoxOffice365UserNameFormatMacro;
        internal CheckBox chkRequiredOffice365UPNFormat, chkHideOffice365UPNFormat;
        internal CheckBox chkRequiredRemoteRoutingAddressFormat, chkHideRemoteRoutingAddressFormat;
        internal TabItem groupBoxSalesForce;
        internal CheckBox chkRequiredSalesForceUserName, chkHideSalesForceUserName;
        internal CheckBox chkRequiredSalesForcePassword, chkHideSalesForcePassword;
        internal CheckBox chkRequiredSalesForceSecurityToken, chkHideSalesForceSecurityToken;

        /// <summary>
        /// Hosts tabControl3TemplateUserConfig. Expanding it collapses expanderEnvoronmentConfig,
        /// so at most one of the two expanders is open after either Expanded handler runs.
        /// </summary>
        internal Expander expanderUserConfig;
        internal TabControl tabControl3TemplateUserConfig;
        internal TabItem groupBoxUAD;
        internal TabControl tabControlAd;
        internal TabItem groupBoxADTab1;
        internal CheckBox chkRequiredOffice, chkHideOffice;
        internal CheckBox chkRequiredStreet, chkHideStreet;
        internal CheckBox chkRequiredCity, chkHideCity;
        internal CheckBox chkRequiredState, chkHideState;
        internal CheckBox chkRequiredZip, chkHideZip;
        internal CheckBox chkRequiredCountry, chkHideCountry;
        internal CheckBox chkRequiredFax, chkHideFax;
        internal CheckBox chkRequiredIPPhone, chkHideIPPhone;
        internal CheckBox chkRequiredAccountDisabled, chkHideAccountDisabled;
        internal CheckBox chkRequiredDescription, chkHideDescription;
        internal CheckBox chkRequiredCompany, chkHideCompany;
        internal CheckBox chkRequiredDepartment, chkHideDepartment;
        internal CheckBox chkRequiredManager, chkHideManager;
        internal CheckBox chkRequiredNotes, chkHideNotes;
        internal CheckBox chkRequiredPasswordExpired, chkHidePasswordExpired;
        internal TabItem groupBoxADTab2;
        internal CheckBox chkRequiredLogonScript, chkHideLogonScript;
        internal CheckBox chkRequiredProfilePath, chkHideProfilePath;
        internal CheckBox chkRequiredAccess, chkHideAccess;
        internal CheckBox chkRequiredHomeFolderePath, chkHideHomeFolderePath;
        internal CheckBox chkRequiredAllowAccess, chkHideAllowAccess;
        internal CheckBox chkRequiredDenyAccess, chkHideDenyAccess;
        internal CheckBox chkRequiredControlAccess, chkHideControlAccess;
        internal CheckBox chkRequiredAccountExpiresOn, chkHideAccountExpiresOn;
        internal CheckBox chkRequiredAccountExpiresAfter, chkHideAccountExpiresAfter;
        internal TabItem groupBoxADTab3;
        internal CheckBox chkRequiredDepartmentNumber, chkHideDepartmentNumber;
        internal CheckBox chkRequiredDivision, chkHideDivision;
        internal CheckBox chkRequiredEmployeeID, chkHideEmployeeID;
        internal CheckBox chkRequiredEmployeeNumber, chkHideEmployeeNumber;
        internal CheckBox chkRequiredEmployeeType, chkHideEmployeeType;
        internal CheckBox chkRequiredJPGPhoto, chkHideJPGPhoto;
        internal CheckBox chkRequiredWebPage, chkHideWebPage;
        internal TabItem groupUnixAttributes;
        internal CheckBox chkRequiredADNISDomain, chkHideADNISDomain;
        internal CheckBox chkRequiredADUID, chkHideADUID;
        internal CheckBox chkRequiredADLoginShell, chkHideADLoginShell;
        internal CheckBox chkRequiredADHomeDirectory, chkHideADHomeDirectory;
        internal CheckBox chkRequiredADPrimaryGroup, chkHideADPrimaryGroup;
        internal TabItem groupBoxADGroups;
        internal CheckBox chkRequiredADSelectGroup, chkHideADSelectGroup;
        internal TabItem groupBoxExtensionAttribute;
        internal CheckBox chkRequiredExtensionAttribute1, chkHideExtensionAttribute1;
        internal CheckBox chkRequiredExtensionAttribute2, chkHideExtensionAttribute2;
        internal CheckBox chkRequiredExtensionAttribute3, chkHideExtensionAttribute3;
        internal CheckBox chkRequiredExtensionAttribute4, chkHideExtensionAttribute4;
        internal CheckBox chkRequiredExtensionAttribute5, chkHideExtensionAttribute5;
        internal CheckBox chkRequiredExtensionAttribute6, chkHideExtensionAttribute6;
        internal CheckBox chkRequiredExtensionAttribute7, chkHideExtensionAttribute7;
        internal CheckBox chkRequiredExtensionAttribute8, chkHideExtensionAttribute8;
        internal CheckBox chkRequiredExtensionAttribute9, chkHideExtensionAttribute9;
        internal CheckBox chkRequiredExtensionAttribute10, chkHideExtensionAttribute10;
        internal CheckBox chkRequiredExtensionAttribute11, chkHideExtensionAttribute11;
        internal CheckBox chkRequiredExtensionAttribute12, chkHideExtensionAttribute12;
        internal CheckBox chkRequiredExtensionAttribute13, chkHideExtensionAttribute13;
        internal CheckBox chkRequiredExtensionAttribute14, chkHideExtensionAttribute14;
        internal CheckBox chkRequiredExtensionAttribute15, chkHideExtensionAttribute15;
        internal TabItem groupBoxUExchagne;
        internal TabControl tabControlUserConfigExchange;
        internal TabItem groupBoxGeneral;
        internal CheckBox chkRequiredAdditionalSMTP, chkHideAdditionalSMTP;
        internal CheckBox chkRequiredOverirdeSMTP, chkHideOverirdeSMTP;
        internal CheckBox chkRequiredHiddenGAL, chkHideHiddenGAL;
        internal CheckBox chkRequiredDeliveryOptions, chkHideDeliveryOptions;
        internal CheckBox chkRequiredIssueWarning, chkHideIssueWarning;
        internal CheckBox chkRequiredProhibitSend, chkHideProhibitSend;
        internal CheckBox chkRequiredKeepDeletedItem, chkHideKeepDeletedItem;
        internal CheckBox chkRequiredArchiveQuota, chkHideArchiveQuota;
        internal CheckBox chkRequiredArchiveWarning, chkHideArchiveWarning;
        internal CheckBox chkRequiredSendOnBehalf, chkHideSendOnBehalf;
        internal CheckBox chkRequiredFullAcessPermission, chkHideFullAcessPermission;
        internal CheckBox chkRequiredProhibitSendandReceiveAt, chkHideProhibitSendandReceiveAt;
        internal TabItem groupBoxCustomAttribute;
        internal CheckBox chkRequiredCustomAttribute1, chkHideCustomAttribute1;
        internal CheckBox chkRequiredCustomAttribute2, chkHideCustomAttribute2;
        internal CheckBox chkRequiredCustomAttribute3, chkHideCustomAttribute3;
        internal CheckBox chkRequiredCustomAttribute4, chkHideCustomAttribute4;
        internal CheckBox chkRequiredCustomAttribute5, chkHideCustomAttribute5;
        internal CheckBox chkRequiredCustomAttribute6, chkHideCustomAttribute6;
        internal CheckBox chkRequiredCustomAttribute7, chkHideCustomAttribute7;
        internal CheckBox chkRequiredCustomAttribute8, chkHideCustomAttribute8;
        internal CheckBox chkRequiredCustomAttribute9, chkHideCustomAttribute9;
        internal CheckBox chkRequiredCustomAttribute10, chkHideCustomAttribute10;
        internal CheckBox chkRequiredCustomAttribute11, chkHideCustomAttribute11;
        internal CheckBox chkRequiredCustomAttribute12, chkHideCustomAttribute12;
        internal CheckBox chkRequiredCustomAttribute13, chkHideCustomAttribute13;
        internal CheckBox chkRequiredCustomAttribute14, chkHideCustomAttribute14;
        internal CheckBox chkRequiredCustomAttribute15, chkHideCustomAttribute15;
        internal TabItem groupBoxUnifiedGeneral;
        internal CheckBox chkRequiredUnifiedExchangeUM, chkHideUnifiedExchangeUM;
        internal CheckBox chkRequiredUnifiedUMMailboxPolicy, chkHideUnifiedUMMailboxPolicy;
        internal CheckBox chkRequiredNotifyEmail, chkHideNotifyEmail;
        /// <summary>
        /// The Hide half of this pair has a different stem from its Required partner. Both are
        /// registered under exactly these names, so any lookup by name must use them as they stand.
        /// </summary>
        internal CheckBox chkRequiredPilotNumber, chkHideCustomPilotNumber;
        internal CheckBox chkRequiredPIN, chkHidePIN;
        internal CheckBox chkRequiredPINExpired, chkHidePINExpired;
        internal CheckBox chkRequiredExtension, chkHideExtension;
        internal CheckBox chkRequiredSIPResourceIdentifier, chkHideSIPResourceIdentifier;
        internal CheckBox chkRequiredAirSyncNumber, chkHideAirSyncNumber;
        internal CheckBox chkRequiredOperatorNumber, chkHideOperatorNumber;
        internal TabItem groupBoxUnifiedAdvance;
        internal CheckBox chkRequiredUMSMSNNotificationOption, chkHideUMSMSNNotificationOption;
        internal CheckBox chkRequiredFAXEnabled, chkHideFAXEnabled;
        internal CheckBox chkRequiredPinlessAccessToVoiceMailEnabled, chkHidePinlessAccessToVoiceMailEnabled;
        internal CheckBox chkRequiredSubscriberAccessEnabled, chkHideSubscriberAccessEnabled;
        internal CheckBox chkRequiredTUIAccessToCalendarEnabled, chkHideTUIAccessToCalendarEnabled;
        internal CheckBox chkRequiredPlayOnPhoneEnabled, chkHidePlayOnPhoneEnabled;
        internal CheckBox chkRequiredAllowUMCallsFromNonUser, chkHideAllowUMCallsFromNonUser;
        internal CheckBox chkRequiredCallAnsweringRulesEnabled, chkHideCallAnsweringRulesEnabled;
        internal CheckBox chkRequiredAnonymousCallersCanLeaveMessages, chkHideAnonymousCallersCanLeaveMessages;
        internal CheckBox chkRequiredAutomaticSpeechRecognitionEnbled, chkHideAutomaticSpeechRecognitionEnbled;
        internal CheckBox chkRequiredMissedCallNotificationEnbled, chkHideMissedCallNotificationEnbled;
        internal TabItem groupBoxULync;
        internal CheckBox chkRequiredClientVersionPolicy, chkHideClientVersionPolicy;
        internal CheckBox chkRequiredClientPolicy, chkHideClientPolicy;
        internal CheckBox chkRequiredPINPolicy, chkHidePINPolicy;
        internal CheckBox chkRequiredDialPlan, chkHideDialPlan;
        internal CheckBox chkRequiredLocationPolicy, chkHideLocationPolicy;
        internal CheckBox chkRequiredArchivePolicy, chkHideArchivePolicy;
        internal CheckBox chkRequiredVoicePolicy, chkHideVoicePolicy;
        internal CheckBox chkRequiredLineURI, chkHideLineURI;
        internal CheckBox chkRequiredPrivateLine, chkHidePrivateLine;
        internal CheckBox chkRequiredLineURI2, chkHideLineURI2;
        internal TabItem groupBoxCustomScript;
        internal CheckBox chkRequiredScriptPath, chkHideScriptPath;
        internal CheckBox chkRequiredRunAt, chkHideRunAt;
        internal CheckBox chkRequiredScriptArgument, chkHideScriptArgument;
        internal CheckBox chkRequiredScriptList, chkHideScriptList;
        internal TabItem groupBoxOffice3652;
        internal TabControl tabControlUserConfigOffice365;
        internal TabItem groupBoxMSOLUser;
        internal CheckBox chkRequiredOffice365Department, chkHideOffice365Department;
        internal CheckBox chkRequiredOffice365Office, chkHideOffice365Office;
        internal CheckBox chkRequiredOffice365Fax, chkHideOffice365Fax;
        internal CheckBox chkRequiredOffice365street, chkHideOffice365street;
        internal CheckBox chkRequiredOffice365City, chkHideOffice365City;
        internal CheckBox chkRequiredOffice365ZipPostalCode, chkHideOffice365ZipPostalCode;
        internal CheckBox chkRequiredOffice365StateProvince, chkHideOffice365StateProvince;
        internal CheckBox chkRequiredOffice365Company, chkHideOffice365Company;
        internal CheckBox chkRequiredOffice365AlernateEmailAddress, chkHideOffice365AlernateEmailAddress;
        internal CheckBox chkRequiredOffice365ForceChangePassword, chkHideOffice365ForceChangePassword;
        internal CheckBox chkRequiredOffice365PasswordNeverExpires, chkHideOffice365PasswordNeverExpires;
        internal CheckBox chkRequiredOffice365DefaultPassword, chkHideOffice365DefaultPassword;
        internal CheckBox chkRequiredOffice365Notes, chkHideOffice365Notes;
        internal TabItem groupBoxMSOLExchange;
        internal CheckBox chkRequiredMSOLManager, chkHideMSOLManager;
        internal CheckBox chkRequiredMSOLAdditionalSMTPAddress, chkHideMSOLAdditionalSMTPAddress;
        internal CheckBox chkRequiredMSOLActiveSyncPolicy, chkHideMSOLActiveSyncPolicy;
        internal CheckBox chkRequiredMSOLRetentionPolicy, chkHideMSOLRetentionPolicy;
        internal CheckBox chkRequiredMSOLForwardTo, chkHideMSOLForwardTo;
        internal CheckBox chkRequiredMSOLGrantSendOnBehalfTo, chkHideMSOLGrantSendOnBehalfTo;
        internal CheckBox chkRequiredMSOLGrantMailboxPermissionTo, chkHideMSOLGrantMailboxPermissionTo;
        internal CheckBox chkRequiredMSOLAccessRights, chkHideMSOLAccessRights;
        /// <summary>
        /// The Hide box's name is spelled differently from its Required partner and is registered
        /// under that spelling.
        /// </summary>
        internal CheckBox chkRequiredMSOLArchiveMailBox, chkHideMSOLArhiveMailBox;
        internal TabItem groupBoxOffice365Groups;
        internal CheckBox chkRequiredSelectOffice365Groups, chkHideSelectOffice365Groups;
        internal TabItem groupBoxAssignLicense;
        internal CheckBox chkRequiredLicense, chkHideLicense;
        internal CheckBox chkRequiredDisablePlans, chkHideDisablePlans;
        internal CheckBox chkRequiredUsageLocation, chkHideUsageLocation;
        internal TabItem groupBoxHybridDirSync;
        internal CheckBox chkRequiredOffice365DirSync, chkHideOffice365DirSync;
        internal CheckBox chkRequiredExchangeHybridServer, chkHideExchangeHybridServer;
        internal CheckBox chkRequiredoffice365DomainController, chkHideoffice365DomainController;
        internal TabItem groupBoxOffice365CustomAttribute;
        internal CheckBox chkRequiredOffice365CustomAttribute1, chkHideOffice365CustomAttribute1;
        internal CheckBox chkRequiredOffice365CustomAttribute2, chkHideOffice365CustomAttribute2;
        internal CheckBox chkRequiredOffice365CustomAttribute3, chkHideOffice365CustomAttribute3;
        internal CheckBox chkRequiredOffice365CustomAttribute4, chkHideOffice365CustomAttribute4;
        internal CheckBox chkRequiredOffice365CustomAttribute5, chkHideOffice365CustomAttribute5;
        internal CheckBox chkRequiredOffice365CustomAttribute6, chkHideOffice365CustomAttribute6;
        internal CheckBox chkRequiredOffice365CustomAttribute7, chkHideOffice365CustomAttribute7;
        internal CheckBox chkRequiredOffice365CustomAttribute8, chkHideOffice365CustomAttribute8;
        internal CheckBox chkRequiredOffice365CustomAttribute9, chkHideOffice365CustomAttribute9;
        internal TabItem groupBoxSalesForce2;
        internal TabControl tabControl3;
        internal TabItem groupBoxSalesForceTab1;
        internal CheckBox chkRequiredAliasFormat, chkHideAliasFormat;
        internal CheckBox chkRequiredSFTEmailFormat, chkHideSFTEmailFormat;
        internal CheckBox chkRequiredUserNameFormat, chkHideUserNameFormat;
        internal CheckBox chkRequiredNickNameFormat, chkHideNickNameFormat;
        internal CheckBox chkRequiredPasswordSetting, chkHidePasswordSetting;
        internal CheckBox chkRequiredSFTEmployeeNumber, chkHideSFTEmployeeNumber;
        internal CheckBox chkRequiredAlias, chkHideAlias;
        internal CheckBox chkRequiredSFTUserName, chkHideSFTUserName;
        internal CheckBox chkRequiredSFTEmailAddress, chkHideSFTEmailAddress;
        internal CheckBox chkRequiredNickName, chkHideNickName;
        internal CheckBox chkRequiredSFTDefaultPassword, chkHideSFTDefaultPassword;
        internal CheckBox chkRequiredPhoneExtension, chkHidePhoneExtension;
        internal TabItem groupBoxSalesForceTab2;
        internal CheckBox chkRequiredSFTCompany, chkHideSFTCompany;
        internal CheckBox chkRequiredSFTDepartment, chkHideSFTDepartment;
        internal CheckBox chkRequiredSFTDivision, chkHideSFTDivision;
        internal CheckBox chkRequiredSFTRole, chkHideSFTRole;
        internal CheckBox chkRequiredSFTProfile, chkHideSFTProfile;
        internal CheckBox chkRequiredSFTFax, chkHideSFTFax;
        internal CheckBox chkRequiredSFTActiveUser, chkHideSFTActiveUser;
        internal CheckBox chkRequiredEmailEncoding, chkHideEmailEncoding;
        internal TabItem groupBoxSalesForceTab3;
        internal CheckBox chkRequiredSFTStreet, chkHideSFTStreet;
        internal CheckBox chkRequiredSFTCity, chkHideSFTCity;
        internal CheckBox chkRequiredSFTState, chkHideSFTState;
        internal CheckBox chkRequiredSFTPostalCode, chkHideSFTPostalCode;
        internal CheckBox chkRequiredSFTCountry, chkHideSFTCountry;
        internal CheckBox chkRequiredSFTFedarationID, chkHideSFTFedarationID;
        internal CheckBox chkRequiredSFTTmeZone, chkHideSFTTmeZone;
        internal CheckBox chkRequiredSFTLocale, chkHideSFTLocale;
        internal CheckBox chkRequiredSFTLanguage, chkHideSFTLanguage;

        /// <summary>
        /// Cancel closes without writing anything. Save runs the temp-file copy sequence and closes
        /// only when that sequence succeeds or the file dialog is dismissed.
        /// </summary>
        internal Button btnCancel;
        internal Button btnSave;

        /// <summary>
        /// Builds the whole control tree during construction, so every field below is set before
        /// Window_Loaded applies saved settings to it.
        /// </summary>
        public UICustomizations()
        {
            // The hand-written InitializeComponent replaces XAML loading. Any control that exists
            // only in markup would therefore never be created here.
            InitializeComponent();
        }

        /// <summary>
        /// The name scope must be attached before the first Register call, because RegisterName
        /// needs a scope to hold the names. Build order is inner first: checkboxes feed a field
        /// grid, the grid becomes a tab item's content, tab items are passed to CreateTabControl,
        /// and that control becomes an outer tab item or expander content. Every name string must
        /// be unique within the scope. The buttons are docked at the bottom before the expander
        /// stack is added, so the stack fills the remaining DockPanel space.
        /// </summary>
        private void InitializeComponent()
        {
            NameScope.SetNameScope(this, new NameScope());
            Loaded += Window_Loaded;

            groupBoxADBasic = CreateTabItem("groupBoxADBasic", CreateFieldGrid(
                chkRequiredNewUserAD = CreateCheckBox("chkRequiredNewUserAD"), chkHideNewUserAD = CreateCheckBox("chkHideNewUserAD"),
                chkRequiredUPNSuffix = CreateCheckBox("chkRequiredUPNSuffix"), chkHideUPNSuffix = CreateCheckBox("chkHideUPNSuffix"),
                chkRequiredDefaultPassword = CreateCheckBox("chkRequiredDefaultPassword"), chkHideDefaultPassword = CreateCheckBox("chkHideDefaultPassword"),
                chkRequiredChangePassword = CreateCheckBox("chkRequiredChangePassword"), chkHideChangePassword = CreateCheckBox("chkHideChangePassword")));
            groupBoxUsernameFormatMacro = CreateTabItem("groupBoxUsernameFormatMacro", CreateFieldGrid(
                chkRequiredSamAccountName = CreateCheckBox("chkRequiredSamAccountName"), chkHideSamAccountName = CreateCheckBox("chkHideSamAccountName"),
                chkRequiredDisplayNameFormat = CreateCheckBox("chkRequiredDisplayNameFormat"), chkHideDisplayNameFormat = CreateCheckBox("chkHideDisplayNameFormat"),
                chkRequiredCNFormat = CreateCheckBox("chkRequiredCNFormat"), chkHideCNFormat = CreateCheckBox("chkHideCNFormat"),
                chkRequiredUPNFormat = CreateCheckBox("chkRequiredUPNFormat"), chkHideUPNFormat = CreateCheckBox("chkHideUPNFormat"),
                chkRequiredEmailFormat = CreateCheckBox("chkRequiredEmailFormat"), chkHideEmailFormat = CreateCheckBox("chkHideEmailFormat")));
            groupBoxDomainController = CreateTabItem("groupBoxDomainController", CreateFieldGrid(
                chkRequiredAutoDiscovery = CreateCheckBox("chkRequiredAutoDiscovery"), chkHideAutoDiscovery = CreateCheckBox("chkHideAutoDiscovery"),
                chkRequiredDomainController = CreateCheckBox("chkRequiredDomainController"), chkHideDomainController = CreateCheckBox("chkHideDomainController")));
            groupBoxAD = CreateTabItem("groupBoxAD", tabControl4 = CreateTabControl("tabControl4",
                groupBoxADBasic, groupBoxUsernameFormatMacro, groupBoxDomainController));

            groupBoxExchagne2007 = CreateTabItem("groupBoxExchagne2007", CreateFieldGrid(
                chkRequiredManagedFolder = CreateCheckBox("chkRequiredManagedFolder"), chkHideManagedFolder = CreateCheckBox("chkHideManagedFolder"),
                chkRequiredExchagneMailboxDatabase2007 = CreateCheckBox("chkRequiredExchagneMailboxDatabase2007"), chkHideExchagneMailboxDatabase2007 = CreateCheckBox("chkHideExchagneMailboxDatabase2007"),
                chkRequiredActiveSyncPolicy = CreateCheckBox("chkRequiredActiveSyncPolicy"), chkHideActiveSyncPolicy = CreateCheckBox("chkHideActiveSyncPolicy")));
            groupBoxOtherExchagne = CreateTabItem("groupBoxOtherExchagne", CreateFieldGrid(
                chkRequiredExchangeServer = CreateCheckBox("chkRequiredExchangeServer"), chkHideExchangeServer = CreateCheckBox("chkHideExchangeServer"),
                chkRequiredArchiveDatabase = CreateCheckBox("chkRequiredArchiveDatabase"), chkHideArchiveDatabase = CreateCheckBox("chkHideArchiveDatabase"),
                chkRequiredExchagneActiveSyncPolicy = CreateCheckBox("chkRequiredExchagneActiveSyncPolicy"), chkHideExchagneActiveSyncPolicy = CreateCheckBox("chkHideExchagneActiveSyncPolicy"),
                chkRequiredMailBoxDatabase = CreateCheckBox("chkRequiredMailBoxDatabase"), chkHideMailBoxDatabase = CreateCheckBox("chkHideMailBoxDatabase"),
                chkRequiredRetantionPolicy = CreateCheckBox("chkRequiredRetantionPolicy"), chkHideRetantionPolicy = CreateCheckBox("chkHideRetantionPolicy"),
                chkRequiredManagedFolderPolicy = CreateCheckBox("chkRequiredManagedFolderPolicy"), chkHideManagedFolderPolicy = CreateCheckBox("chkHideManagedFolderPolicy"),
                chkRequiredOWAPolicy = CreateCheckBox("chkRequiredOWAPolicy"), chkHideOWAPolicy = CreateCheckBox("chkHideOWAPolicy")));
            groupBoxExchagne = CreateTabItem("groupBoxExchagne", tabControlTemplate1ExchangeVersion = CreateTabControl("tabControlTemplate1ExchangeVersion",
                groupBoxExchagne2007, groupBoxOtherExchagne));

            groupBoxLync = CreateTabItem("groupBoxLync", CreateFieldGrid(
                chkRequiredLyncServer = CreateCheckBox("chkRequiredLyncServer"), chkHideLyncServer = CreateCheckBox("chkHideLyncServer"),
                chkRequiredRegistrarTool = CreateCheckBox("chkRequiredRegistrarTool"), chkHideRegistrarTool = CreateCheckBox("chkHideRegistrarTool"),
                chkRequiredConferencingPolicy = CreateCheckBox("chkRequiredConferencingPolicy"), chkHideConferencingPolicy = CreateCheckBox("chkHideConferencingPolicy"),
                chkRequiredSIPDomain = CreateCheckBox("chkRequiredSIPDomain"), chkHideSIPDomain = CreateCheckBox("chkHideSIPDomain"),
                chkRequiredExternalAccessPolicy = CreateCheckBox("chkRequiredExternalAccessPolicy"), chkHideExternalAccessPolicy = CreateCheckBox("chkHideExternalAccessPolicy"),
                chkRequiredSIPAddress = CreateCheckBox("chkRequiredSIPAddress"), chkHideSIPAddress = CreateCheckBox("chkHideSIPAddress"),
                chkRequiredTelephony = CreateCheckBox("chkRequiredTelephony"), chkHideTelephony = CreateCheckBox("chkHideTelephony"),
                chkRequiredSIPAddressType = CreateCheckBox("chkRequiredSIPAddressType"), chkHideSIPAddressType = CreateCheckBox("chkHideSIPAddressType")));

            groupBoxOffice365Account = CreateTabItem("groupBoxOffice365Account", CreateFieldGrid(
                chkRequiredOffice365UserID = CreateCheckBox("chkRequiredOffice365UserID"), chkHideOffice365UserID = CreateCheckBox("chkHideOffice365UserID"),
                chkRequiredOffice365Password = CreateCheckBox("chkRequiredOffice365Password"), chkHideOffice365Password = CreateCheckBox("chkHideOffice365Password"),
                chkRequiredOffice365UPNSuffix = CreateCheckBox("chkRequiredOffice365UPNSuffix"), chkHideOffice365UPNSuffix = CreateCheckBox("chkHideOffice365UPNSuffix"),
                chkRequiredOffice365Provisioning = CreateCheckBox("chkRequiredOffice365Provisioning"), chkHideOffice365Provisioning = CreateCheckBox("chkHideOffice365Provisioning")));
            groupBoxOffice365UserNameFormatMacro = CreateTabItem("groupBoxOffice365UserNameFormatMacro", CreateFieldGrid(
                chkRequiredOffice365UPNFormat = CreateCheckBox("chkRequiredOffice365UPNFormat"), chkHideOffice365UPNFormat = CreateCheckBox("chkHideOffice365UPNFormat"),
                chkRequiredRemoteRoutingAddressFormat = CreateCheckBox("chkRequiredRemoteRoutingAddressFormat"), chkHideRemoteRoutingAddressFormat = CreateCheckBox("chkHideRemoteRoutingAddressFormat")));
            groupBoxOffice365 = CreateTabItem("groupBoxOffice365", tabControlOfficeEnvConfig = CreateTabControl("tabControlOfficeEnvConfig",
                groupBoxOffice365Account, groupBoxOffice365UserNameFormatMacro));

            groupBoxSalesForce = CreateTabItem("groupBoxSalesForce", CreateFieldGrid(
                chkRequiredSalesForceUserName = CreateCheckBox("chkRequiredSalesForceUserName"), chkHideSalesForceUserName = CreateCheckBox("chkHideSalesForceUserName"),
                chkRequiredSalesForcePassword = CreateCheckBox("chkRequiredSalesForcePassword"), chkHideSalesForcePassword = CreateCheckBox("chkHideSalesForcePassword"),
                chkRequiredSalesForceSecurityToken = CreateCheckBox("chkRequiredSalesForceSecurityToken"), chkHideSalesForceSecurityToken = CreateCheckBox("chkHideSalesForceSecurityToken")));

            tabControlTemplateEnv = CreateTabControl("tabControlTemplateEnv",
                groupBoxAD, groupBoxExchagne, groupBoxLync, groupBoxOffice365, groupBoxSalesForce);
            tabControlTemplateEnv.SelectionChanged += tabControlTemplateEnv_SelectionChanged;
            expanderEnvoronmentConfig = Register("expanderEnvoronmentConfig", new Expander());
            expanderEnvoronmentConfig.Content = tabControlTemplateEnv;
            expanderEnvoronmentConfig.Expanded += expanderEnvoronmentConfig_Expanded;

            groupBoxADTab1 = CreateTabItem("groupBoxADTab1", CreateFieldGrid(
                chkRequiredOffice = CreateCheckBox("chkRequiredOffice"), chkHideOffice = CreateCheckBox("chkHideOffice"),
                chkRequiredStreet = CreateCheckBox("chkRequiredStreet"), chkHideStreet = CreateCheckBox("chkHideStreet"),
                chkRequiredCity = CreateCheckBox("chkRequiredCity"), chkHideCity = CreateCheckBox("chkHideCity"),
                chkRequiredState = CreateCheckBox("chkRequiredState"), chkHideState = CreateCheckBox("chkHideState"),
                chkRequiredZip = CreateCheckBox("chkRequiredZip"), chkHideZip = CreateCheckBox("chkHideZip"),
                chkRequiredCountry = CreateCheckBox("chkRequiredCountry"), chkHideCountry = CreateCheckBox("chkHideCountry"),
                chkRequiredFax = CreateCheckBox("chkRequiredFax"), chkHideFax = CreateCheckBox("chkHideFax"),
                chkRequiredIPPhone = CreateCheckBox("chkRequiredIPPhone"), chkHideIPPhone = CreateCheckBox("chkHideIPPhone"),
                chkRequiredAccountDisabled = CreateCheckBox("chkRequiredAccountDisabled"), chkHideAccountDisabled = CreateCheckBox("chkHideAccountDisabled"),
                chkRequiredDescription = CreateCheckBox("chkRequiredDescription"), chkHideDescription = CreateCheckBox("chkHideDescription"),
                chkRequiredCompany = CreateCheckBox("chkRequiredCompany"), chkHideCompany = CreateCheckBox("chkHideCompany"),
                chkRequiredDepartment = CreateCheckBox("chkRequiredDepartment"), chkHideDepartment = CreateCheckBox("chkHideDepartment"),
                chkRequiredManager = CreateCheckBox("chkRequiredManager"), chkHideManager = CreateCheckBox("chkHideManager"),
                chkRequiredNotes = CreateCheckBox("chkRequiredNotes"), chkHideNotes = CreateCheckBox("chkHideNotes"),
                chkRequiredPasswordExpired = CreateCheckBox("chkRequiredPasswordExpired"), chkHidePasswordExpired = CreateCheckBox("chkHidePasswordExpired")));
            groupBoxADTab2 = CreateTabItem("groupBoxADTab2", CreateFieldGrid(
                chkRequiredLogonScript = CreateCheckBox("chkRequiredLogonScript"), chkHideLogonScript = CreateCheckBox("chkHideLogonScript"),
                chkRequiredProfilePath = CreateCheckBox("chkRequiredProfilePath"), chkHideProfilePath = CreateCheckBox("chkHideProfilePath"),
                chkRequiredAccess = CreateCheckBox("chkRequiredAccess"), chkHideAccess = CreateCheckBox("chkHideAccess"),
                chkRequiredHomeFolderePath = CreateCheckBox("chkRequiredHomeFolderePath"), chkHideHomeFolderePath = CreateCheckBox("chkHideHomeFolderePath"),
                chkRequiredAllowAccess = CreateCheckBox("chkRequiredAllowAccess"), chkHideAllowAccess = CreateCheckBox("chkHideAllowAccess"),
                chkRequiredDenyAccess = CreateCheckBox("chkRequiredDenyAccess"), chkHideDenyAccess = CreateCheckBox("chkHideDenyAccess"),
                chkRequiredControlAccess = CreateCheckBox("chkRequiredControlAccess"), chkHideControlAccess = CreateCheckBox("chkHideControlAccess"),
                chkRequiredAccountExpiresOn = CreateCheckBox("chkRequiredAccountExpiresOn"), chkHideAccountExpiresOn = CreateCheckBox("chkHideAccountExpiresOn"),
                chkRequiredAccountExpiresAfter = CreateCheckBox("chkRequiredAccountExpiresAfter"), chkHideAccountExpiresAfter = CreateCheckBox("chkHideAccountExpiresAfter")));
            groupBoxADTab3 = CreateTabItem("groupBoxADTab3", CreateFieldGrid(
                chkRequiredDepartmentNumber = CreateCheckBox("chkRequiredDepartmentNumber"), chkHideDepartmentNumber = CreateCheckBox("chkHideDepartmentNumber"),
                chkRequiredDivision = CreateCheckBox("chkRequiredDivision"), chkHideDivision = CreateCheckBox("chkHideDivision"),
                chkRequiredEmployeeID = CreateCheckBox("chkRequiredEmployeeID"), chkHideEmployeeID = CreateCheckBox("chkHideEmployeeID"),
                chkRequiredEmployeeNumber = CreateCheckBox("chkRequiredEmployeeNumber"), chkHideEmployeeNumber = CreateCheckBox("chkHideEmployeeNumber"),
                chkRequiredEmployeeType = CreateCheckBox("chkRequiredEmployeeType"), chkHideEmployeeType = CreateCheckBox("chkHideEmployeeType"),
                chkRequiredJPGPhoto = CreateCheckBox("chkRequiredJPGPhoto"), chkHideJPGPhoto = CreateCheckBox("chkHideJPGPhoto"),
                chkRequiredWebPage = CreateCheckBox("chkRequiredWebPage"), chkHideWebPage = CreateCheckBox("chkHideWebPage")));
            groupUnixAttributes = CreateTabItem("groupUnixAttributes", CreateFieldGrid(
                chkRequiredADNISDomain = CreateCheckBox("chkRequiredADNISDomain"), chkHideADNISDomain = CreateCheckBox("chkHideADNISDomain"),
                chkRequiredADUID = CreateCheckBox("chkRequiredADUID"), chkHideADUID = CreateCheckBox("chkHideADUID"),
                chkRequiredADLoginShell = CreateCheckBox("chkRequiredADLoginShell"), chkHideADLoginShell = CreateCheckBox("chkHideADLoginShell"),
                chkRequiredADHomeDirectory = CreateCheckBox("chkRequiredADHomeDirectory"), chkHideADHomeDirectory = CreateCheckBox("chkHideADHomeDirectory"),
                chkRequiredADPrimaryGroup = CreateCheckBox("chkRequiredADPrimaryGroup"), chkHideADPrimaryGroup = CreateCheckBox("chkHideADPrimaryGroup")));
            groupBoxADGroups = CreateTabItem("groupBoxADGroups", CreateFieldGrid(
                chkRequiredADSelectGroup = CreateCheckBox("chkRequiredADSelectGroup"), chkHideADSelectGroup = CreateCheckBox("chkHideADSelectGroup")));
            groupBoxExtensionAttribute = CreateTabItem("groupBoxExtensionAttribute", CreateFieldGrid(
                chkRequiredExtensionAttribute1 = CreateCheckBox("chkRequiredExtensionAttribute1"), chkHideExtensionAttribute1 = CreateCheckBox("chkHideExtensionAttribute1"),
                chkRequiredExtensionAttribute2 = CreateCheckBox("chkRequiredExtensionAttribute2"), chkHideExtensionAttribute2 = CreateCheckBox("chkHideExtensionAttribute2"),
                chkRequiredExtensionAttribute3 = CreateCheckBox("chkRequiredExtensionAttribute3"), chkHideExtensionAttribute3 = CreateCheckBox("chkHideExtensionAttribute3"),
                chkRequiredExtensionAttribute4 = CreateCheckBox("chkRequiredExtensionAttribute4"), chkHideExtensionAttribute4 = CreateCheckBox("chkHideExtensionAttribute4"),
                chkRequiredExtensionAttribute5 = CreateCheckBox("chkRequiredExtensionAttribute5"), chkHideExtensionAttribute5 = CreateCheckBox("chkHideExtensionAttribute5"),
                chkRequiredExtensionAttribute6 = CreateCheckBox("chkRequiredExtensionAttribute6"), chkHideExtensionAttribute6 = CreateCheckBox("chkHideExtensionAttribute6"),
                chkRequiredExtensionAttribute7 = CreateCheckBox("chkRequiredExtensionAttribute7"), chkHideExtensionAttribute7 = CreateCheckBox("chkHideExtensionAttribute7"),
                chkRequiredExtensionAttribute8 = CreateCheckBox("chkRequiredExtensionAttribute8"), chkHideExtensionAttribute8 = CreateCheckBox("chkHideExtensionAttribute8"),
                chkRequiredExtensionAttribute9 = CreateCheckBox("chkRequiredExtensionAttribute9"), chkHideExtensionAttribute9 = CreateCheckBox("chkHideExtensionAttribute9"),
                chkRequiredExtensionAttribute10 = CreateCheckBox("chkRequiredExtensionAttribute10"), chkHideExtensionAttribute10 = CreateCheckBox("chkHideExtensionAttribute10"),
                chkRequiredExtensionAttribute11 = CreateCheckBox("chkRequiredExtensionAttribute11"), chkHideExtensionAttribute11 = CreateCheckBox("chkHideExtensionAttribute11"),
                chkRequiredExtensionAttribute12 = CreateCheckBox("chkRequiredExtensionAttribute12"), chkHideExtensionAttribute12 = CreateCheckBox("chkHideExtensionAttribute12"),
                chkRequiredExtensionAttribute13 = CreateCheckBox("chkRequiredExtensionAttribute13"), chkHideExtensionAttribute13 = CreateCheckBox("chkHideExtensionAttribute13"),
                chkRequiredExtensionAttribute14 = CreateCheckBox("chkRequiredExtensionAttribute14"), chkHideExtensionAttribute14 = CreateCheckBox("chkHideExtensionAttribute14"),
                chkRequiredExtensionAttribute15 = CreateCheckBox("chkRequiredExtensionAttribute15"), chkHideExtensionAttribute15 = CreateCheckBox("chkHideExtensionAttribute15")));
            groupBoxUAD = CreateTabItem("groupBoxUAD", tabControlAd = CreateTabControl("tabControlAd",
                groupBoxADTab1, groupBoxADTab2, groupBoxADTab3, groupUnixAttributes, groupBoxADGroups, groupBoxExtensionAttribute));

            groupBoxGeneral = CreateTabItem("groupBoxGeneral", CreateFieldGrid(
                chkRequiredAdditionalSMTP = CreateCheckBox("chkRequiredAdditionalSMTP"), chkHideAdditionalSMTP = CreateCheckBox("chkHideAdditionalSMTP"),
                chkRequiredOverirdeSMTP = CreateCheckBox("chkRequiredOverirdeSMTP"), chkHideOverirdeSMTP = CreateCheckBox("chkHideOverirdeSMTP"),
                chkRequiredHiddenGAL = CreateCheckBox("chkRequiredHiddenGAL"), chkHideHiddenGAL = CreateCheckBox("chkHideHiddenGAL"),
                chkRequiredDeliveryOptions = CreateCheckBox("chkRequiredDeliveryOptions"), chkHideDeliveryOptions = CreateCheckBox("chkHideDeliveryOptions"),
                chkRequiredIssueWarning = CreateCheckBox("chkRequiredIssueWarning"), chkHideIssueWarning = CreateCheckBox("chkHideIssueWarning"),
                chkRequiredProhibitSend = CreateCheckBox("chkRequiredProhibitSend"), chkHideProhibitSend = CreateCheckBox("chkHideProhibitSend"),
                chkRequiredKeepDeletedItem = CreateCheckBox("chkRequiredKeepDeletedItem"), chkHideKeepDeletedItem = CreateCheckBox("chkHideKeepDeletedItem"),
                chkRequiredArchiveQuota = CreateCheckBox("chkRequiredArchiveQuota"), chkHideArchiveQuota = CreateCheckBox("chkHideArchiveQuota"),
                chkRequiredArchiveWarning = CreateCheckBox("chkRequiredArchiveWarning"), chkHideArchiveWarning = CreateCheckBox("chkHideArchiveWarning"),
                chkRequiredSendOnBehalf = CreateCheckBox("chkRequiredSendOnBehalf"), chkHideSendOnBehalf = CreateCheckBox("chkHideSendOnBehalf"),
                chkRequiredFullAcessPermission = CreateCheckBox("chkRequiredFullAcessPermission"), chkHideFullAcessPermission = CreateCheckBox("chkHideFullAcessPermission"),
                chkRequiredProhibitSendandReceiveAt = CreateCheckBox("chkRequiredProhibitSendandReceiveAt"), chkHideProhibitSendandReceiveAt = CreateCheckBox("chkHideProhibitSendandReceiveAt")));
            groupBoxCustomAttribute = CreateTabItem("groupBoxCustomAttribute", CreateFieldGrid(
                chkRequiredCustomAttribute1 = CreateCheckBox("chkRequiredCustomAttribute1"), chkHideCustomAttribute1 = CreateCheckBox("chkHideCustomAttribute1"),
                chkRequiredCustomAttribute2 = CreateCheckBox("chkRequiredCustomAttribute2"), chkHideCustomAttribute2 = CreateCheckBox("chkHideCustomAttribute2"),
                chkRequiredCustomAttribute3 = CreateCheckBox("chkRequiredCustomAttribute3"), chkHideCustomAttribute3 = CreateCheckBox("chkHideCustomAttribute3"),
                chkRequiredCustomAttribute4 = CreateCheckBox("chkRequiredCustomAttribute4"), chkHideCustomAttribute4 = CreateCheckBox("chkHideCustomAttribute4"),
                chkRequiredCustomAttribute5 = CreateCheckBox("chkRequiredCustomAttribute5"), chkHideCustomAttribute5 = CreateCheckBox("chkHideCustomAttribute5"),
                chkRequiredCustomAttribute6 = CreateCheckBox("chkRequiredCustomAttribute6"), chkHideCustomAttribute6 = CreateCheckBox("chkHideCustomAttribute6"),
                chkRequiredCustomAttribute7 = CreateCheckBox("chkRequiredCustomAttribute7"), chkHideCustomAttribute7 = CreateCheckBox("chkHideCustomAttribute7"),
                chkRequiredCustomAttribute8 = CreateCheckBox("chkRequiredCustomAttribute8"), chkHideCustomAttribute8 = CreateCheckBox("chkHideCustomAttribute8"),
                chkRequiredCustomAttribute9 = CreateCheckBox("chkRequiredCustomAttribute9"), chkHideCustomAttribute9 = CreateCheckBox("chkHideCustomAttribute9"),
                chkRequiredCustomAttribute10 = CreateCheckBox("chkRequiredCustomAttribute10"), chkHideCustomAttribute10 = CreateCheckBox("chkHideCustomAttribute10"),
                chkRequiredCustomAttribute11 = CreateCheckBox("chkRequiredCustomAttribute11"), chkHideCustomAttribute11 = CreateCheckBox("chkHideCustomAttribute11"),
                chkRequiredCustomAttribute12 = CreateCheckBox("chkRequiredCustomAttribute12"), chkHideCustomAttribute12 = CreateCheckBox("chkHideCustomAttribute12"),
                chkRequiredCustomAttribute13 = CreateCheckBox("chkRequiredCustomAttribute13"), chkHideCustomAttribute13 = CreateCheckBox("chkHideCustomAttribute13"),
                chkRequiredCustomAttribute14 = CreateCheckBox("chkRequiredCustomAttribute14"), chkHideCustomAttribute14 = CreateCheckBox("chkHideCustomAttribute14"),
                chkRequiredCustomAttribute15 = CreateCheckBox("chkRequiredCustomAttribute15"), chkHideCustomAttribute15 = CreateCheckBox("chkHideCustomAttribute15")));
            groupBoxUnifiedGeneral = CreateTabItem("groupBoxUnifiedGeneral", CreateFieldGrid(
                chkRequiredUnifiedExchangeUM = CreateCheckBox("chkRequiredUnifiedExchangeUM"), chkHideUnifiedExchangeUM = CreateCheckBox("chkHideUnifiedExchangeUM"),
                chkRequiredUnifiedUMMailboxPolicy = CreateCheckBox("chkRequiredUnifiedUMMailboxPolicy"), chkHideUnifiedUMMailboxPolicy = CreateCheckBox("chkHideUnifiedUMMailboxPolicy"),
                chkRequiredNotifyEmail = CreateCheckBox("chkRequiredNotifyEmail"), chkHideNotifyEmail = CreateCheckBox("chkHideNotifyEmail"),
                chkRequiredPilotNumber = CreateCheckBox("chkRequiredPilotNumber"), chkHideCustomPilotNumber = CreateCheckBox("chkHideCustomPilotNumber"),
                chkRequiredPIN = CreateCheckBox("chkRequiredPIN"), chkHidePIN = CreateCheckBox("chkHidePIN"),
                chkRequiredPINExpired = CreateCheckBox("chkRequiredPINExpired"), chkHidePINExpired = CreateCheckBox("chkHidePINExpired"),
                chkRequiredExtension = CreateCheckBox("chkRequiredExtension"), chkHideExtension = CreateCheckBox("chkHideExtension"),
                chkRequiredSIPResourceIdentifier = CreateCheckBox("chkRequiredSIPResourceIdentifier"), chkHideSIPResourceIdentifier = CreateCheckBox("chkHideSIPResourceIdentifier"),
                chkRequiredAirSyncNumber = CreateCheckBox("chkRequiredAirSyncNumber"), chkHideAirSyncNumber = CreateCheckBox("chkHideAirSyncNumber"),
                chkRequiredOperatorNumber = CreateCheckBox("chkRequiredOperatorNumber"), chkHideOperatorNumber = CreateCheckBox("chkHideOperatorNumber")));
            groupBoxUnifiedAdvance = CreateTabItem("groupBoxUnifiedAdvance", CreateFieldGrid(
                chkRequiredUMSMSNNotificationOption = CreateCheckBox("chkRequiredUMSMSNNotificationOption"), chkHideUMSMSNNotificationOption = CreateCheckBox("chkHideUMSMSNNotificationOption"),
                chkRequiredFAXEnabled = CreateCheckBox("chkRequiredFAXEnabled"), chkHideFAXEnabled = CreateCheckBox("chkHideFAXEnabled"),
                chkRequiredPinlessAccessToVoiceMailEnabled = CreateCheckBox("chkRequiredPinlessAccessToVoiceMailEnabled"), chkHidePinlessAccessToVoiceMailEnabled = CreateCheckBox("chkHidePinlessAccessToVoiceMailEnabled"),
                chkRequiredSubscriberAccessEnabled = CreateCheckBox("chkRequiredSubscriberAccessEnabled"), chkHideSubscriberAccessEnabled = CreateCheckBox("chkHideSubscriberAccessEnabled"),
                chkRequiredTUIAccessToCalendarEnabled = CreateCheckBox("chkRequiredTUIAccessToCalendarEnabled"), chkHideTUIAccessToCalendarEnabled = CreateCheckBox("chkHideTUIAccessToCalendarEnabled"),
                chkRequiredPlayOnPhoneEnabled = CreateCheckBox("chkRequiredPlayOnPhoneEnabled"), chkHidePlayOnPhoneEnabled = CreateCheckBox("chkHidePlayOnPhoneEnabled"),
                chkRequiredAllowUMCallsFromNonUser = CreateCheckBox("chkRequiredAllowUMCallsFromNonUser"), chkHideAllowUMCallsFromNonUser = CreateCheckBox("chkHideAllowUMCallsFromNonUser"),
                chkRequiredCallAnsweringRulesEnabled = CreateCheckBox("chkRequiredCallAnsweringRulesEnabled"), chkHideCallAnsweringRulesEnabled = CreateCheckBox("chkHideCallAnsweringRulesEnabled"),
                chkRequiredAnonymousCallersCanLeaveMessages = CreateCheckBox("chkRequiredAnonymousCallersCanLeaveMessages"), chkHideAnonymousCallersCanLeaveMessages = CreateCheckBox("chkHideAnonymousCallersCanLeaveMessages"),
                chkRequiredAutomaticSpeechRecognitionEnbled = CreateCheckBox("chkRequiredAutomaticSpeechRecognitionEnbled"), chkHideAutomaticSpeechRecognitionEnbled = CreateCheckBox("chkHideAutomaticSpeechRecognitionEnbled"),
                chkRequiredMissedCallNotificationEnbled = CreateCheckBox("chkRequiredMissedCallNotificationEnbled"), chkHideMissedCallNotificationEnbled = CreateCheckBox("chkHideMissedCallNotificationEnbled")));
            groupBoxUExchagne = CreateTabItem("groupBoxUExchagne", tabControlUserConfigExchange = CreateTabControl("tabControlUserConfigExchange",
                groupBoxGeneral, groupBoxCustomAttribute, groupBoxUnifiedGeneral, groupBoxUnifiedAdvance));

            groupBoxULync = CreateTabItem("groupBoxULync", CreateFieldGrid(
                chkRequiredClientVersionPolicy = CreateCheckBox("chkRequiredClientVersionPolicy"), chkHideClientVersionPolicy = CreateCheckBox("chkHideClientVersionPolicy"),
                chkRequiredClientPolicy = CreateCheckBox("chkRequiredClientPolicy"), chkHideClientPolicy = CreateCheckBox("chkHideClientPolicy"),
                chkRequiredPINPolicy = CreateCheckBox("chkRequiredPINPolicy"), chkHidePINPolicy = CreateCheckBox("chkHidePINPolicy"),
                chkRequiredDialPlan = CreateCheckBox("chkRequiredDialPlan"), chkHideDialPlan = CreateCheckBox("chkHideDialPlan"),
                chkRequiredLocationPolicy = CreateCheckBox("chkRequiredLocationPolicy"), chkHideLocationPolicy = CreateCheckBox("chkHideLocationPolicy"),
                chkRequiredArchivePolicy = CreateCheckBox("chkRequiredArchivePolicy"), chkHideArchivePolicy = CreateCheckBox("chkHideArchivePolicy"),
                chkRequiredVoicePolicy = CreateCheckBox("chkRequiredVoicePolicy"), chkHideVoicePolicy = CreateCheckBox("chkHideVoicePolicy"),
                chkRequiredLineURI = CreateCheckBox("chkRequiredLineURI"), chkHideLineURI = CreateCheckBox("chkHideLineURI"),
                chkRequiredPrivateLine = CreateCheckBox("chkRequiredPrivateLine"), chkHidePrivateLine = CreateCheckBox("chkHidePrivateLine"),
                chkRequiredLineURI2 = CreateCheckBox("chkRequiredLineURI2"), chkHideLineURI2 = CreateCheckBox("chkHideLineURI2")));

            groupBoxCustomScript = CreateTabItem("groupBoxCustomScript", CreateFieldGrid(
                chkRequiredScriptPath = CreateCheckBox("chkRequiredScriptPath"), chkHideScriptPath = CreateCheckBox("chkHideScriptPath"),
                chkRequiredRunAt = CreateCheckBox("chkRequiredRunAt"), chkHideRunAt = CreateCheckBox("chkHideRunAt"),
                chkRequiredScriptArgument = CreateCheckBox("chkRequiredScriptArgument"), chkHideScriptArgument = CreateCheckBox("chkHideScriptArgument"),
                chkRequiredScriptList = CreateCheckBox("chkRequiredScriptList"), chkHideScriptList = CreateCheckBox("chkHideScriptList")));

            groupBoxMSOLUser = CreateTabItem("groupBoxMSOLUser", CreateFieldGrid(
                chkRequiredOffice365Department = CreateCheckBox("chkRequiredOffice365Department"), chkHideOffice365Department = CreateCheckBox("chkHideOffice365Department"),
                chkRequiredOffice365Office = CreateCheckBox("chkRequiredOffice365Office"), chkHideOffice365Office = CreateCheckBox("chkHideOffice365Office"),
                chkRequiredOffice365Fax = CreateCheckBox("chkRequiredOffice365Fax"), chkHideOffice365Fax = CreateCheckBox("chkHideOffice365Fax"),
                chkRequiredOffice365street = CreateCheckBox("chkRequiredOffice365street"), chkHideOffice365street = CreateCheckBox("chkHideOffice365street"),
                chkRequiredOffice365City = CreateCheckBox("chkRequiredOffice365City"), chkHideOffice365City = CreateCheckBox("chkHideOffice365City"),
                chkRequiredOffice365ZipPostalCode = CreateCheckBox("chkRequiredOffice365ZipPostalCode"), chkHideOffice365ZipPostalCode = CreateCheckBox("chkHideOffice365ZipPostalCode"),
                chkRequiredOffice365StateProvince = CreateCheckBox("chkRequiredOffice365StateProvince"), chkHideOffice365StateProvince = CreateCheckBox("chkHideOffice365StateProvince"),
                chkRequiredOffice365Company = CreateCheckBox("chkRequiredOffice365Company"), chkHideOffice365Company = CreateCheckBox("chkHideOffice365Company"),
                chkRequiredOffice365AlernateEmailAddress = CreateCheckBox("chkRequiredOffice365AlernateEmailAddress"), chkHideOffice365AlernateEmailAddress = CreateCheckBox("chkHideOffice365AlernateEmailAddress"),
                chkRequiredOffice365ForceChangePassword = CreateCheckBox("chkRequiredOffice365ForceChangePassword"), chkHideOffice365ForceChangePassword = CreateCheckBox("chkHideOffice365ForceChangePassword"),
                chkRequiredOffice365PasswordNeverExpires = CreateCheckBox("chkRequiredOffice365PasswordNeverExpires"), chkHideOffice365PasswordNeverExpires = CreateCheckBox("chkHideOffice365PasswordNeverExpires"),
                chkRequiredOffice365DefaultPassword = CreateCheckBox("chkRequiredOffice365DefaultPassword"), chkHideOffice365DefaultPassword = CreateCheckBox("chkHideOffice365DefaultPassword"),
                chkRequiredOffice365Notes = CreateCheckBox("chkRequiredOffice365Notes"), chkHideOffice365Notes = CreateCheckBox("chkHideOffice365Notes")));
            groupBoxMSOLExchange = CreateTabItem("groupBoxMSOLExchange", CreateFieldGrid(
                chkRequiredMSOLManager = CreateCheckBox("chkRequiredMSOLManager"), chkHideMSOLManager = CreateCheckBox("chkHideMSOLManager"),
                chkRequiredMSOLAdditionalSMTPAddress = CreateCheckBox("chkRequiredMSOLAdditionalSMTPAddress"), chkHideMSOLAdditionalSMTPAddress = CreateCheckBox("chkHideMSOLAdditionalSMTPAddress"),
                chkRequiredMSOLActiveSyncPolicy = CreateCheckBox("chkRequiredMSOLActiveSyncPolicy"), chkHideMSOLActiveSyncPolicy = CreateCheckBox("chkHideMSOLActiveSyncPolicy"),
                chkRequiredMSOLRetentionPolicy = CreateCheckBox("chkRequiredMSOLRetentionPolicy"), chkHideMSOLRetentionPolicy = CreateCheckBox("chkHideMSOLRetentionPolicy"),
                chkRequiredMSOLForwardTo = CreateCheckBox("chkRequiredMSOLForwardTo"), chkHideMSOLForwardTo = CreateCheckBox("chkHideMSOLForwardTo"),
                chkRequiredMSOLGrantSendOnBehalfTo = CreateCheckBox("chkRequiredMSOLGrantSendOnBehalfTo"), chkHideMSOLGrantSendOnBehalfTo = CreateCheckBox("chkHideMSOLGrantSendOnBehalfTo"),
                chkRequiredMSOLGrantMailboxPermissionTo = CreateCheckBox("chkRequiredMSOLGrantMailboxPermissionTo"), chkHideMSOLGrantMailboxPermissionTo = CreateCheckBox("chkHideMSOLGrantMailboxPermissionTo"),
                chkRequiredMSOLAccessRights = CreateCheckBox("chkRequiredMSOLAccessRights"), chkHideMSOLAccessRights = CreateCheckBox("chkHideMSOLAccessRights"),
                chkRequiredMSOLArchiveMailBox = CreateCheckBox("chkRequiredMSOLArchiveMailBox"), chkHideMSOLArhiveMailBox = CreateCheckBox("chkHideMSOLArhiveMailBox")));
            groupBoxOffice365Groups = CreateTabItem("groupBoxOffice365Groups", CreateFieldGrid(
                chkRequiredSelectOffice365Groups = CreateCheckBox("chkRequiredSelectOffice365Groups"), chkHideSelectOffice365Groups = CreateCheckBox("chkHideSelectOffice365Groups")));
            groupBoxAssignLicense = CreateTabItem("groupBoxAssignLicense", CreateFieldGrid(
                chkRequiredLicense = CreateCheckBox("chkRequiredLicense"), chkHideLicense = CreateCheckBox("chkHideLicense"),
                chkRequiredDisablePlans = CreateCheckBox("chkRequiredDisablePlans"), chkHideDisablePlans = CreateCheckBox("chkHideDisablePlans"),
                chkRequiredUsageLocation = CreateCheckBox("chkRequiredUsageLocation"), chkHideUsageLocation = CreateCheckBox("chkHideUsageLocation")));
            groupBoxHybridDirSync = CreateTabItem("groupBoxHybridDirSync", CreateFieldGrid(
                chkRequiredOffice365DirSync = CreateCheckBox("chkRequiredOffice365DirSync"), chkHideOffice365DirSync = CreateCheckBox("chkHideOffice365DirSync"),
                chkRequiredExchangeHybridServer = CreateCheckBox("chkRequiredExchangeHybridServer"), chkHideExchangeHybridServer = CreateCheckBox("chkHideExchangeHybridServer"),
                chkRequiredoffice365DomainController = CreateCheckBox("chkRequiredoffice365DomainController"), chkHideoffice365DomainController = CreateCheckBox("chkHideoffice365DomainController")));
            groupBoxOffice365CustomAttribute = CreateTabItem("groupBoxOffice365CustomAttribute", CreateFieldGrid(
                chkRequiredOffice365CustomAttribute1 = CreateCheckBox("chkRequiredOffice365CustomAttribute1"), chkHideOffice365CustomAttribute1 = CreateCheckBox("chkHideOffice365CustomAttribute1"),
                chkRequiredOffice365CustomAttribute2 = CreateCheckBox("chkRequiredOffice365CustomAttribute2"), chkHideOffice365CustomAttribute2 = CreateCheckBox("chkHideOffice365CustomAttribute2"),
                chkRequiredOffice365CustomAttribute3 = CreateCheckBox("chkRequiredOffice365CustomAttribute3"), chkHideOffice365CustomAttribute3 = CreateCheckBox("chkHideOffice365CustomAttribute3"),
                chkRequiredOffice365CustomAttribute4 = CreateCheckBox("chkRequiredOffice365CustomAttribute4"), chkHideOffice365CustomAttribute4 = CreateCheckBox("chkHideOffice365CustomAttribute4"),
                chkRequiredOffice365CustomAttribute5 = CreateCheckBox("chkRequiredOffice365CustomAttribute5"), chkHideOffice365CustomAttribute5 = CreateCheckBox("chkHideOffice365CustomAttribute5"),
                chkRequiredOffice365CustomAttribute6 = CreateCheckBox("chkRequiredOffice365CustomAttribute6"), chkHideOffice365CustomAttribute6 = CreateCheckBox("chkHideOffice365CustomAttribute6"),
                chkRequiredOffice365CustomAttribute7 = CreateCheckBox("chkRequiredOffice365CustomAttribute7"), chkHideOffice365CustomAttribute7 = CreateCheckBox("chkHideOffice365CustomAttribute7"),
                chkRequiredOffice365CustomAttribute8 = CreateCheckBox("chkRequiredOffice365CustomAttribute8"), chkHideOffice365CustomAttribute8 = CreateCheckBox("chkHideOffice365CustomAttribute8"),
                chkRequiredOffice365CustomAttribute9 = CreateCheckBox("chkRequiredOffice365CustomAttribute9"), chkHideOffice365CustomAttribute9 = CreateCheckBox("chkHideOffice365CustomAttribute9")));
            groupBoxOffice3652 = CreateTabItem("groupBoxOffice3652", tabControlUserConfigOffice365 = CreateTabControl("tabControlUserConfigOffice365",
                groupBoxMSOLUser, groupBoxMSOLExchange, groupBoxOffice365Groups, groupBoxAssignLicense, groupBoxHybridDirSync, groupBoxOffice365CustomAttribute));

            groupBoxSalesForceTab1 = CreateTabItem("groupBoxSalesForceTab1", CreateFieldGrid(
                chkRequiredAliasFormat = CreateCheckBox("chkRequiredAliasFormat"), chkHideAliasFormat = CreateCheckBox("chkHideAliasFormat"),
                chkRequiredSFTEmailFormat = CreateCheckBox("chkRequiredSFTEmailFormat"), chkHideSFTEmailFormat = CreateCheckBox("chkHideSFTEmailFormat"),
                chkRequiredUserNameFormat = CreateCheckBox("chkRequiredUserNameFormat"), chkHideUserNameFormat = CreateCheckBox("chkHideUserNameFormat"),
                chkRequiredNickNameFormat = CreateCheckBox("chkRequiredNickNameFormat"), chkHideNickNameFormat = CreateCheckBox("chkHideNickNameFormat"),
                chkRequiredPasswordSetting = CreateCheckBox("chkRequiredPasswordSetting"), chkHidePasswordSetting = CreateCheckBox("chkHidePasswordSetting"),
                chkRequiredSFTEmployeeNumber = CreateCheckBox("chkRequiredSFTEmployeeNumber"), chkHideSFTEmployeeNumber = CreateCheckBox("chkHideSFTEmployeeNumber"),
                chkRequiredAlias = CreateCheckBox("chkRequiredAlias"), chkHideAlias = CreateCheckBox("chkHideAlias"),
                chkRequiredSFTUserName = CreateCheckBox("chkRequiredSFTUserName"), chkHideSFTUserName = CreateCheckBox("chkHideSFTUserName"),
                chkRequiredSFTEmailAddress = CreateCheckBox("chkRequiredSFTEmailAddress"), chkHideSFTEmailAddress = CreateCheckBox("chkHideSFTEmailAddress"),
                chkRequiredNickName = CreateCheckBox("chkRequiredNickName"), chkHideNickName = CreateCheckBox("chkHideNickName"),
                chkRequiredSFTDefaultPassword = CreateCheckBox("chkRequiredSFTDefaultPassword"), chkHideSFTDefaultPassword = CreateCheckBox("chkHideSFTDefaultPassword"),
                chkRequiredPhoneExtension = CreateCheckBox("chkRequiredPhoneExtension"), chkHidePhoneExtension = CreateCheckBox("chkHidePhoneExtension")));
            groupBoxSalesForceTab2 = CreateTabItem("groupBoxSalesForceTab2", CreateFieldGrid(
                chkRequiredSFTCompany = CreateCheckBox("chkRequiredSFTCompany"), chkHideSFTCompany = CreateCheckBox("chkHideSFTCompany"),
                chkRequiredSFTDepartment = CreateCheckBox("chkRequiredSFTDepartment"), chkHideSFTDepartment = CreateCheckBox("chkHideSFTDepartment"),
                chkRequiredSFTDivision = CreateCheckBox("chkRequiredSFTDivision"), chkHideSFTDivision = CreateCheckBox("chkHideSFTDivision"),
                chkRequiredSFTRole = CreateCheckBox("chkRequiredSFTRole"), chkHideSFTRole = CreateCheckBox("chkHideSFTRole"),
                chkRequiredSFTProfile = CreateCheckBox("chkRequiredSFTProfile"), chkHideSFTProfile = CreateCheckBox("chkHideSFTProfile"),
                chkRequiredSFTFax = CreateCheckBox("chkRequiredSFTFax"), chkHideSFTFax = CreateCheckBox("chkHideSFTFax"),
                chkRequiredSFTActiveUser = CreateCheckBox("chkRequiredSFTActiveUser"), chkHideSFTActiveUser = CreateCheckBox("chkHideSFTActiveUser"),
                chkRequiredEmailEncoding = CreateCheckBox("chkRequiredEmailEncoding"), chkHideEmailEncoding = CreateCheckBox("chkHideEmailEncoding")));
            groupBoxSalesForceTab3 = CreateTabItem("groupBoxSalesForceTab3", CreateFieldGrid(
                chkRequiredSFTStreet = CreateCheckBox("chkRequiredSFTStreet"), chkHideSFTStreet = CreateCheckBox("chkHideSFTStreet"),
                chkRequiredSFTCity = CreateCheckBox("chkRequiredSFTCity"), chkHideSFTCity = CreateCheckBox("chkHideSFTCity"),
                chkRequiredSFTState = CreateCheckBox("chkRequiredSFTState"), chkHideSFTState = CreateCheckBox("chkHideSFTState"),
                chkRequiredSFTPostalCode = CreateCheckBox("chkRequiredSFTPostalCode"), chkHideSFTPostalCode = CreateCheckBox("chkHideSFTPostalCode"),
                chkRequiredSFTCountry = CreateCheckBox("chkRequiredSFTCountry"), chkHideSFTCountry = CreateCheckBox("chkHideSFTCountry"),
                chkRequiredSFTFedarationID = CreateCheckBox("chkRequiredSFTFedarationID"), chkHideSFTFedarationID = CreateCheckBox("chkHideSFTFedarationID"),
                chkRequiredSFTTmeZone = CreateCheckBox("chkRequiredSFTTmeZone"), chkHideSFTTmeZone = CreateCheckBox("chkHideSFTTmeZone"),
                chkRequiredSFTLocale = CreateCheckBox("chkRequiredSFTLocale"), chkHideSFTLocale = CreateCheckBox("chkHideSFTLocale"),
                chkRequiredSFTLanguage = CreateCheckBox("chkRequiredSFTLanguage"), chkHideSFTLanguage = CreateCheckBox("chkHideSFTLanguage")));
            groupBoxSalesForce2 = CreateTabItem("groupBoxSalesForce2", tabControl3 = CreateTabControl("tabControl3",
                groupBoxSalesForceTab1, groupBoxSalesForceTab2, groupBoxSalesForceTab3));

            tabControl3TemplateUserConfig = CreateTabControl("tabControl3TemplateUserConfig",
                groupBoxUAD, groupBoxUExchagne, groupBoxULync, groupBoxCustomScript, groupBoxOffice3652, groupBoxSalesForce2);
            tabControl3TemplateUserConfig.SelectionChanged += tabControl3TemplateUserConfig_SelectionChanged;
            expanderUserConfig = Register("expanderUserConfig", new Expander());
            expanderUserConfig.Content = tabControl3TemplateUserConfig;
            expanderUserConfig.Expanded += expanderUserConfig_Expanded;

            btnCancel = Register("btnCancel", new Button());
            btnCancel.Content = "Cancel";
            btnCancel.Margin = new Thickness(5);
            btnCancel.Click += btnCancel_Click;
            btnSave = Register("btnSave", new Button());
            btnSave.Content = "Save";
            btnSave.Margin = new Thickness(5);
            btnSave.Click += btnSave_Click;

            StackPanel expanders = new StackPanel();
            expanders.Children.Add(expanderEnvoronmentConfig);
            expanders.Children.Add(expanderUserConfig);

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Children.Add(btnCancel);
            buttons.Children.Add(btnSave);

            DockPanel root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(expanders);
            Content = root;
        }

        /// <summary>
        /// Gives an element both its Name and an entry in the window's name scope, so FindName on
        /// the window can resolve it. The element is returned so callers can assign and register in
        /// one expression. A name already in the scope makes NameScope throw, which would abort
        /// construction.
        /// </summary>
        private T Register<T>(string name, T element) where T : FrameworkElement
        {
            // Setting Name alone does not add the element to the scope; the next call does that.
            element.Name = name;
            RegisterName(name, element);
            return element;
        }

        /// <summary>
        /// No Content is set, so the checkbox has no caption from this code. Only the margin and
        /// the registered name are applied.
        /// </summary>
        private CheckBox CreateCheckBox(string name)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Margin = new Thickness(5);
            // The box is registered under the exact name string passed in, which is the same text
            // as the field it is assigned to.
            return Register(name, checkBox);
        }

        /// <summary>
        /// Only the content and the name are set here; the tab item's Header is left unset.
        /// </summary>
        private TabItem CreateTabItem(string name, UIElement content)
        {
            TabItem tabItem = Register(name, new TabItem());
            tabItem.Content = content;
            return tabItem;
        }

        /// <summary>
        /// Items are added in argument order, so a tab's SelectedIndex equals its argument
        /// position. For example, in tabControlTemplateEnv groupBoxAD is 0 and groupBoxExchagne is
        /// 1.
        /// </summary>
        private TabControl CreateTabControl(string name, params TabItem[] items)
        {
            TabControl tabControl = Register(name, new TabControl());
            // An empty items array produces a registered TabControl with no tabs.
            foreach (TabItem item in items)
            {
                tabControl.Items.Add(item);
            }
            return tabControl;
        }

        /// <summary>
        /// Lays checkboxes out in two columns, filling rows left to right. With five boxes, indexes
        /// 0 and 1 go to row 0, 2 and 3 to row 1, and 4 to row 2 column 0. That gives three rows,
        /// with the last row's right cell empty.
        /// </summary>
        private ScrollViewer CreateFieldGrid(params CheckBox[] checkBoxes)
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < checkBoxes.Length; i++)
            {
                // A new auto-height row is added only on even indexes, so the row count is
                // ceil(n/2). Every later i / 2 therefore points at a row that already exists.
                if (i % 2 == 0)
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                // Integer division maps each consecutive pair to one row. The remainder below
                // picks the column, 0 for even indexes and 1 for odd.
                Grid.SetRow(checkBoxes[i], i / 2);
                Grid.SetColumn(checkBoxes[i], i % 2);
                grid.Children.Add(checkBoxes[i]);
            }
            // Long tabs such as the fifteen extension-attribute pairs get a vertical scrollbar
            // here only when the grid exceeds the available height.
            ScrollViewer scrollViewer = new ScrollViewer();
            scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            scrollViewer.Content = grid;
            return scrollViewer;
        }

        /// <summary>
        /// Collapsing the other expander raises its Collapsed event, not Expanded. The two handlers
        /// therefore never trigger each other in a loop.
        /// </summary>
        private void expanderEnvoronmentConfig_Expanded(object sender, RoutedEventArgs e)
        {
            expanderUserConfig.IsExpanded = false;
        }

        /// <summary>
        /// Mirror of the environment handler, so opening either expander always closes the other
        /// one.
        /// </summary>
        private void expanderUserConfig_Expanded(object sender, RoutedEventArgs e)
        {
            expanderEnvoronmentConfig.IsExpanded = false;
        }

        /// <summary>
        /// SelectionChanged is a bubbling routed event, so tab changes in nested controls such as
        /// tabControlTemplate1ExchangeVersion also reach this handler. Only the outer control's
        /// SelectedIndex is tested. Index 1 is groupBoxExchagne, the second item passed to
        /// tabControlTemplateEnv. Index -1 (no selection) and every other index leave the expanders
        /// unchanged.
        /// </summary>
        private void tabControlTemplateEnv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabControlTemplateEnv.SelectedIndex == 1)
            {
                   // Collapses the user-configuration expander whenever the outer environment
                   // selection is on the second tab. That includes inner tab changes bubbling up
                   // while it stays selected.
                   expanderUserConfig.IsExpanded = false;
            }
        }

        /// <summary>
        /// Receives this control's own selection changes plus those bubbling from its nested tab
        /// controls, and takes no action for any of them.
        /// </summary>
        private void tabControl3TemplateUserConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        

        /// <summary>
        /// Applies saved settings once the window has loaded. If neither file exists, no method is
        /// called and every checkbox keeps its default unchecked state.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception during the file check or either read call ends the load. The message
            // is shown and the window stays open with whatever state was applied before the
            // failure.
            try
            {
                // The temp file wins over the main file when both exist. Both names are resolved
                // in the directory holding the entry assembly, not the current working directory.
                if (File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml")))
                {
                    // Both read calls receive false; btnSave_Click passes true to
                    // ReadOrSaveXmlForUIControlLabels. The same file path is handed to both calls,
                    // field call first.
                    ReadXmlForUIControlField(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"), false);
                    ReadOrSaveXmlForUIControlLabels(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"), false);
                                     
                }
                else if (File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "UICustomization.xml")))
                {
                    // Same two calls in the same order as the temp-file branch, but against
                    // UICustomization.xml.
                    ReadXmlForUIControlField(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "UICustomization.xml"), false);
                    ReadOrSaveXmlForUIControlLabels(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "UICustomization.xml"), false);
                  
                }
            }
          
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Save sequence: delete any stale temp file, copy the main file to the temp name, write
        /// control state into the temp copy, copy it to the chosen path, delete the temp file, then
        /// close. The main UICustomization.xml is only read here, never written.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // With AddExtension true and DefaultExt ".xml", a name typed without an extension gets
            // .xml appended by the dialog.
            Microsoft.Win32.SaveFileDialog fdlg = new Microsoft.Win32.SaveFileDialog();
            fdlg.AddExtension = true;
            fdlg.DefaultExt = ".xml";
            // ShowDialog returns bool?, so comparing with true treats both false and null as a
            // cancel, which takes the else branch.
            if (fdlg.ShowDialog() == true)
            {
                try
                {
                // A leftover temp file is removed first because the following File.Copy has no
                // overwrite flag and would throw IOException if the target existed.
                if (File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml")))
                {
                    File.Delete(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"));

                }
                // The main file serves as the base that the current state is written into. If
                // UICustomization.xml is missing, File.Copy throws FileNotFoundException and the
                // catch below reports it.
                File.Copy(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "UICustomization.xml"), System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"));

                // true is passed here, unlike the false used on load. The temp copy, not the main
                // file, receives the changes.
                ReadOrSaveXmlForUIControlLabels(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"), true);

               // The overwrite flag is true, so an existing file at the chosen path is replaced
               // without a further prompt.
               File.Copy(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"), fdlg.FileName,true);
                // Removing the temp file makes the next Window_Loaded fall back to
                // UICustomization.xml.
                File.Delete(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"));
                // Reached only when every step above succeeded; on any exception the window stays
                // open.
                this.Close();
                }
                catch (Exception ex)
                {
                    // The failing step's message is shown first. The temp file is then removed so
                    // a partial copy is not picked up by the next load.
                    MessageBox.Show(ex.Message);
                    // The cleanup delete has its own empty catch, so a second failure cannot
                    // escape the click handler.
                    try
                    {
                        File.Delete(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "TempUICustomization.xml"));
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            else
            {
                // Dismissing the save dialog closes the whole window without writing any file.
                Close();
            }
            
        }


        /// <summary>
        /// Closes without touching any file. A temp file left by an earlier failed step would still
        /// take precedence on the next load.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }

}
