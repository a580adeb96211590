/*
 * Fills the customization window's hide and required check boxes from stored settings as the
 * window loads. One PersistSetting object, fetched once, answers one query per assignment. The
 * hide region passes UIHideSystem members to isUIHideSystemEnabled and writes each answer to a
 * chkHide control. The required region does the same with UIRequierdSystem members,
 * isUIRequierdSystemEnabled and chkRequired controls. Each answer goes straight into IsChecked, so
 * the window opens showing the saved state. The handler only reads settings and never writes back
 * to PersistSetting.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UICustomizations.xaml
    /// </summary>
    public partial class UICustomizations : Window
    {
        /// <summary>
        /// Runs on the window's Loaded event. By then the controls declared with names in the
        /// window's markup have been created and assigned to their chk fields, so every field used
        /// below refers to a live control. A chk name used here must match a named element in that
        /// markup, or the field does not exist and the build fails. The handler has no return value
        /// and no branching. Its only effect is the sequence of IsChecked assignments, done in the
        /// order written.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The settings object is fetched once and held in a local. All of the hundreds of
            // lookups below go through this same instance rather than calling getInstance again
            // per box. If getInstance returned null, the first isUIHideSystemEnabled call would
            // throw a NullReferenceException. No box would then be set and the rest of the handler
            // would not run.
            PersistSetting persistSetting = PersistSetting.getInstance();

            #region UIHideSystem

            // Access is kept apart from AllowAccess, DenyAccess and ControlAccess further down;
            // those are separate members with separate flags. When adding or moving a line, pair
            // the control with the member of the same suffix. Otherwise a box will show another
            // field's stored flag, and nothing at run time detects the mismatch.
            chkHideAccess.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Access);
            chkHideAccountDisabled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AccountDisabled);
            chkHideAccountExpiresAfter.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AccountExpiresAfter);
            // AccountExpiresAfter and AccountExpiresOn are two separate flags. Ticking one box
            // says nothing about the other, because each comes from its own lookup. A user can
            // therefore find both ticked, one ticked or neither, exactly as stored.
            chkHideAccountExpiresOn.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AccountExpiresOn);
            chkHideActiveSyncPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ActiveSyncPolicy);
            chkHideAdditionalSMTP.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AdditionalSMTP);
            // ADSelectGroup is looked up here and again near the end of this region with the same
            // member. Both calls pass identical arguments, so the box receives the same stored
            // value twice. The later assignment determines what the box shows.
            chkHideADSelectGroup.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADSelectGroup);
            chkHideAllowAccess.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AllowAccess);
            chkHideArchiveDatabase.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ArchiveDatabase);
            chkHideArchivePolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ArchivePolicy);
            chkHideArchiveQuota.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ArchiveQuota);
            chkHideArchiveWarning.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ArchiveWarning);
            // The order of these lines is roughly alphabetical by member name at the start of the
            // region, but that is a layout habit, not a rule the code depends on. A new line can
            // go anywhere in the region without changing behavior. Keeping the alphabetical run
            // makes it easier to check that every hide member has its line.
            chkHideAutoDiscovery.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AutoDiscovery);
            chkHideChangePassword.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ChangePassword);
            chkHideCity.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.City);
            chkHideClientPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ClientPolicy);
            chkHideClientVersionPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ClientVersionPolicy);
            // CNFormat is the first of several format flags spread through the region:
            // DisplayNameFormat, UPNFormat, EmailFormat, Office365UPNFormat, AliasFormat,
            // SFTEmailFormat, UserNameFormat, NickNameFormat and RemoteRoutingAddressFormat. Each
            // has its own member and lookup. Hiding one format field leaves the others as stored.
            chkHideCNFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.CNFormat);
            chkHideCompany.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Company);
            chkHideConferencingPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ConferencingPolicy);
            chkHideControlAccess.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ControlAccess);
            chkHideCountry.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Country);
            // DefaultPassword here is separate from Office365DefaultPassword and
            // SFTDefaultPassword later in the region. The three boxes read three different
            // members, so their ticks can differ.
            chkHideDefaultPassword.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DefaultPassword);
            chkHideDeliveryOptions.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DeliveryOptions);
            chkHideDenyAccess.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DenyAccess);
            chkHideDepartment.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Department);
            // DepartmentNumber and Department are separate members with separate boxes. They are
            // looked up one after the other, but neither result affects the other.
            chkHideDepartmentNumber.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DepartmentNumber);
            chkHideDescription.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Description);
            chkHideDialPlan.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DialPlan);
            chkHideDisplayNameFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DisplayNameFormat);
            chkHideDivision.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Division);
            // From here the region continues through directory and mail-server fields. The pattern
            // stays the same: one box, one member, one lookup, with no conditions. A field whose
            // box is missing from this handler keeps whatever initial state its control had and
            // does not reflect the stored setting.
            chkHideDomainController.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DomainController);
            chkHideEmployeeID.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.EmployeeID);
            chkHideEmployeeNumber.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.EmployeeNumber);
            chkHideEmployeeType.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.EmployeeType);
            // ExchagneActiveSyncPolicy is a different member from ActiveSyncPolicy above and
            // MSOLActiveSyncPolicy below, despite the shared wording. All three are looked up
            // independently. The spelling in the control and member names must be kept exactly as
            // written, because the names are resolved at compile time.
            chkHideExchagneActiveSyncPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ExchagneActiveSyncPolicy);
            chkHideExchangeServer.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ExchangeServer);
            chkHideExternalAccessPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ExternalAccessPolicy);
            // Fax is one of four fax-related flags in this region, alongside Office365Fax, SFTFax
            // and UnifiedFAXEnabled. They are independent, so hiding one fax field in the settings
            // does not tick the other fax boxes here.
            chkHideFax.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Fax);
            chkHideHiddenGAL.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.HiddenGAL);
            chkHideHomeFolderePath.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.HomeFolderePath);
            chkHideIPPhone.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.IPPhone);
            chkHideIssueWarning.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.IssueWarning);
            // Photo, deleted-item and warning flags follow the same one-line pattern. Each lookup
            // returns the flag for exactly the member passed, and the handler applies no
            // defaulting of its own. Whatever isUIHideSystemEnabled returns is what the box shows.
            chkHideJPGPhoto.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.JPGPhoto);
            chkHideKeepDeletedItem.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.KeepDeletedItem);
            // LineURI and LineURI2 are two distinct members, each with its own box. The trailing 2
            // is part of the name on both the control and the member, so the pair lines up by
            // matching suffix.
            chkHideLineURI.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.LineURI);
            chkHideLineURI2.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.LineURI2);
            chkHideLocationPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.LocationPolicy);
            chkHideLogonScript.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.LogonScript);
            chkHideLyncServer.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.LyncServer);
            // MailBoxDatabase and ExchagneMailboxDatabase2007 on the next line are separate
            // members. The digits are part of the member name, not a parameter, so each needs its
            // own line and box.
            chkHideMailBoxDatabase.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MailBoxDatabase);
            chkHideExchagneMailboxDatabase2007.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ExchagneMailboxDatabase2007);
            chkHideManagedFolder.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ManagedFolder);
            chkHideManagedFolderPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ManagedFolderPolicy);
            chkHideManager.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Manager);
            // NewUserAD has its own flag like any other field. The handler does not treat any
            // member as a master switch that would tick or untick other boxes; every box reflects
            // only its own stored value.
            chkHideNewUserAD.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.NewUserAD);
            chkHideNotes.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Notes);
            chkHideOffice.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office);
            // The control and member both carry the name OverirdeSMTP. The two names agree, so
            // this pair follows the usual rule of matching control suffix to member name.
            chkHideOverirdeSMTP.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.OverirdeSMTP);
            chkHideOWAPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.OWAPolicy);
            chkHidePasswordExpired.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PasswordExpired);
            chkHidePINPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PINPolicy);
            chkHidePrivateLine.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PrivateLine);
            chkHideProfilePath.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ProfilePath);
            chkHideProhibitSend.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ProhibitSend);
            // The box is named chkHideRegistrarTool, but it reads the RegistrarPool member. Anyone
            // searching for the box by member name, or the reverse, has to allow for the different
            // suffix. The required region repeats the same pairing with chkRequiredRegistrarTool.
            chkHideRegistrarTool.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.RegistrarPool);
            // RetantionPolicy is spelled this way on both the control and the member, and
            // MSOLRetentionPolicy further down is a separate member. Renaming either side alone
            // breaks compilation, because control fields and members are referenced directly by
            // name.
            chkHideRetantionPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.RetantionPolicy);
            chkHideSamAccountName.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SamAccountName);
            chkHideSIPAddress.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SIPAddress);
            chkHideSIPAddressType.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SIPAddressType);
            chkHideSIPDomain.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SIPDomain);
            chkHideState.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.State);
            chkHideStreet.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Street);
            chkHideTelephony.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Telephony);
            chkHideUPNSuffix.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UPNSuffix);
            chkHideVoicePolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.VoicePolicy);
            chkHideWebPage.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.WebPage);
            chkHideZip.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Zip);
            // UPNFormat and EmailFormat start a run of fields that are not in alphabetical order.
            // From this point on, lines follow groups of related members rather than the alphabet,
            // which again does not change behavior.
            chkHideUPNFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UPNFormat);
            chkHideEmailFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.EmailFormat);
            // The Office365-prefixed members start here and run through this stretch. They are
            // separate from the unprefixed fields of the same suffix above. For example,
            // Office365City and City are looked up independently, so one can be ticked while the
            // other is not.
            chkHideOffice365UserID.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365UserID);
            chkHideOffice365Password.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365Password);
            chkHideOffice365UPNSuffix.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365UPNSuffix);
            chkHideOffice365Provisioning.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365Provisioning);
            chkHideOffice365UPNFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365UPNFormat);
            // The SalesForce-prefixed flags for user name, password and security token are three
            // independent lookups. The handler does not link them; ticking the password box on
            // load depends only on the stored SalesForcePassword flag.
            chkHideSalesForceUserName.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SalesForceUserName);
            chkHideSalesForcePassword.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SalesForcePassword);
            chkHideSalesForceSecurityToken.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SalesForceSecurityToken);
            // ScriptPath, RunAt, ScriptArgument and ScriptList form a group of four independent
            // flags. Their boxes can open in any combination of ticked and unticked.
            chkHideScriptPath.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ScriptPath);
            chkHideRunAt.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.RunAt);
            chkHideScriptArgument.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ScriptArgument);
            chkHideScriptList.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ScriptList);
            // The Office365 address and organization fields continue the prefix group. Each reads
            // the member carrying the same suffix as its box, such as Office365street for
            // chkHideOffice365street, including the lower-case letter in street.
            chkHideOffice365Department.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365Department);
            chkHideOffice365Office.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365Office);
            chkHideOffice365Fax.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365Fax);
            chkHideOffice365street.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365street);
            chkHideOffice365City.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365City);
            chkHideOffice365ZipPostalCode.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365ZipPostalCode);
            chkHideOffice365StateProvince.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365StateProvince);
            chkHideOffice365Company.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365Company);
            // AlernateEmailAddress is spelled the same way on both the control and the member, so
            // the pair matches as written. The lines after it cover the Office365 password and
            // notes flags.
            chkHideOffice365AlernateEmailAddress.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365AlernateEmailAddress);
            chkHideOffice365ForceChangePassword.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365ForceChangePassword);
            chkHideOffice365PasswordNeverExpires.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365PasswordNeverExpires);
            chkHideOffice365DefaultPassword.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365DefaultPassword);
            chkHideOffice365Notes.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365Notes);
            // The MSOL-prefixed members run from Manager through ArchiveMailBox. They are separate
            // from the unprefixed Manager and AdditionalSMTP flags earlier, even where the
            // suffixes match.
            chkHideMSOLManager.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLManager);
            chkHideMSOLAdditionalSMTPAddress.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLAdditionalSMTPAddress);
            chkHideMSOLActiveSyncPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLActiveSyncPolicy);
            chkHideMSOLRetentionPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLRetentionPolicy);
            chkHideMSOLForwardTo.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLForwardTo);
            chkHideMSOLGrantSendOnBehalfTo.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLGrantSendOnBehalfTo);
            chkHideMSOLGrantMailboxPermissionTo.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLGrantMailboxPermissionTo);
            chkHideMSOLAccessRights.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLAccessRights);
            // The control is named chkHideMSOLArhiveMailBox, while the member it reads is
            // MSOLArchiveMailBox, so the names are spelled differently. The required region's box
            // for the same member is named chkRequiredMSOLArchiveMailBox, so the hide and required
            // controls for this field do not share a suffix.
            chkHideMSOLArhiveMailBox.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MSOLArchiveMailBox);
            chkHideSelectOffice365Groups.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SelectOffice365Groups);
            // License, DisablePlans and UsageLocation are three independent flags. A maintainer
            // adding a related field should add a line in this region and a matching line in the
            // required region, so both boxes load their stored state.
            chkHideLicense.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.License);
            chkHideDisablePlans.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.DisablePlans);
            chkHideUsageLocation.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UsageLocation);
            // From AliasFormat the region moves into the SFT-prefixed fields together with a few
            // unprefixed ones such as Alias, NickName, PhoneExtension and EmailEncoding. Being
            // placed among SFT lines does not tie the unprefixed members to SFT in any way; each
            // line stands alone.
            chkHideAliasFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AliasFormat);
            chkHideSFTEmailFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTEmailFormat);
            chkHideUserNameFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UserNameFormat);
            chkHideNickNameFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.NickNameFormat);
            chkHidePasswordSetting.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PasswordSetting);
            // SFTEmployeeNumber is separate from EmployeeNumber earlier. The two boxes read
            // different members and can differ on load.
            chkHideSFTEmployeeNumber.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTEmployeeNumber);
            chkHideAlias.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Alias);
            chkHideSFTUserName.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTUserName);
            chkHideSFTEmailAddress.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTEmailAddress);
            chkHideNickName.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.NickName);
            chkHideSFTDefaultPassword.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTDefaultPassword);
            chkHidePhoneExtension.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PhoneExtension);
            chkHideSFTCompany.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTCompany);
            chkHideSFTDepartment.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTDepartment);
            chkHideSFTDivision.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTDivision);
            chkHideSFTRole.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTRole);
            chkHideSFTProfile.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTProfile);
            chkHideSFTFax.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTFax);
            chkHideSFTActiveUser.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTActiveUser);
            // EmailEncoding sits between SFTActiveUser and SFTStreet without the SFT prefix. Its
            // position carries no meaning for the lookup; only the member passed decides which
            // flag is read.
            chkHideEmailEncoding.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.EmailEncoding);
            chkHideSFTStreet.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTStreet);
            chkHideSFTCity.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTCity);
            chkHideSFTState.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTState);
            chkHideSFTPostalCode.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTPostalCode);
            chkHideSFTCountry.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTCountry);
            // The names SFTFedarationID and SFTTmeZone are spelled this way on both the control
            // and the member. They must be kept identical on both sides for the code to compile.
            chkHideSFTFedarationID.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTFedarationID);
            chkHideSFTTmeZone.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTTmeZone);
            chkHideSFTLocale.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTLocale);
            chkHideSFTLanguage.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SFTLanguage);
            // RemoteRoutingAddressFormat is one more format flag, looked up independently of the
            // other format members noted earlier.
            chkHideRemoteRoutingAddressFormat.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.RemoteRoutingAddressFormat);
            // The AD-prefixed fields for NIS domain, UID, login shell, home directory and primary
            // group are five separate flags. ADHomeDirectory is a different member from
            // HomeFolderePath earlier in the region.
            chkHideADNISDomain.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADNISDomain);
            chkHideADUID.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADUID);
            chkHideADLoginShell.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADLoginShell);
            chkHideADHomeDirectory.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADHomeDirectory);
            chkHideADPrimaryGroup.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADPrimaryGroup);
            chkHideADSelectGroup.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADSelectGroup);
            // The extension-attribute boxes drop the AD prefix that their members carry:
            // chkHideExtensionAttribute1 reads ADExtensionAttribute1, and so on up to 15. The
            // number in the control name matches the number in the member name on every line from
            // here to ExtensionAttribute15.
            chkHideExtensionAttribute1.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute1);
            chkHideExtensionAttribute2.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute2);
            chkHideExtensionAttribute3.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute3);
            chkHideExtensionAttribute4.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute4);
            chkHideExtensionAttribute5.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute5);
            chkHideExtensionAttribute6.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute6);
            chkHideExtensionAttribute7.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute7);
            chkHideExtensionAttribute8.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute8);
            chkHideExtensionAttribute9.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute9);
            chkHideExtensionAttribute10.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute10);
            chkHideExtensionAttribute11.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute11);
            chkHideExtensionAttribute12.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute12);
            chkHideExtensionAttribute13.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute13);
            chkHideExtensionAttribute14.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute14);
            chkHideExtensionAttribute15.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADExtensionAttribute15);
            // SendOnBehalf, FullAcessPermission and ProhibitSendandReceiveAt come between the
            // extension and custom attribute runs. They are independent of MSOLGrantSendOnBehalfTo
            // and of ProhibitSend earlier.
            chkHideSendOnBehalf.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SendOnBehalf);
            chkHideFullAcessPermission.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.FullAcessPermission);
            chkHideProhibitSendandReceiveAt.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ProhibitSendandReceiveAt);
            // The custom-attribute boxes also drop the AD prefix: chkHideCustomAttribute1 reads
            // ADCustomAttribute1, through 15. These are distinct from the Office365
            // custom-attribute boxes at the end of the region, which read different members.
            chkHideCustomAttribute1.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute1);
            chkHideCustomAttribute2.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute2);
            chkHideCustomAttribute3.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute3);
            chkHideCustomAttribute4.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute4);
            chkHideCustomAttribute5.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute5);
            chkHideCustomAttribute6.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute6);
            chkHideCustomAttribute7.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute7);
            chkHideCustomAttribute8.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute8);
            chkHideCustomAttribute9.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute9);
            chkHideCustomAttribute10.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute10);
            chkHideCustomAttribute11.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute11);
            chkHideCustomAttribute12.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute12);
            chkHideCustomAttribute13.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute13);
            chkHideCustomAttribute14.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute14);
            chkHideCustomAttribute15.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.ADCustomAttribute15);
            // From UnifiedExchangeUM on, the remaining flags are mostly Unified- and UM-named
            // fields. Several box names here leave out the Unified prefix their member carries, so
            // the control suffix alone does not give the member name.
            chkHideUnifiedExchangeUM.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UnifiedExchangeUM);
            chkHideUnifiedUMMailboxPolicy.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UnifiedUMMailboxPolicy);
            chkHideNotifyEmail.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.NotifyEmail);
            // The box is named chkHideCustomPilotNumber but reads PilotNumber. It has nothing to
            // do with the CustomAttribute boxes above, despite the shared word Custom.
            chkHideCustomPilotNumber.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PilotNumber);
            // chkHidePIN reads UnifiedPIN, chkHidePINExpired reads UnifiedPINExpired, and
            // chkHideExtension reads UnifiedExtension. chkHidePIN is separate from
            // chkHidePINPolicy earlier, which reads PINPolicy.
            chkHidePIN.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UnifiedPIN);
            chkHidePINExpired.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UnifiedPINExpired);
            chkHideExtension.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UnifiedExtension);
            chkHideSIPResourceIdentifier.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SIPResourceIdentifier);
            chkHideAirSyncNumber.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AirSyncNumber);
            chkHideOperatorNumber.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.OperatorNumber);
            chkHideUMSMSNNotificationOption.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UMSMSNNotificationOption);
            // chkHideFAXEnabled reads UnifiedFAXEnabled. The lines after it read members whose
            // names match their boxes directly, down to MissedCallNotificationEnbled.
            chkHideFAXEnabled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.UnifiedFAXEnabled);
            chkHidePinlessAccessToVoiceMailEnabled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PinlessAccessToVoiceMailEnabled);
            chkHideSubscriberAccessEnabled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.SubscriberAccessEnabled);
            chkHideTUIAccessToCalendarEnabled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.TUIAccessToCalendarEnabled);
            chkHidePlayOnPhoneEnabled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.PlayOnPhoneEnabled);
            chkHideAllowUMCallsFromNonUser.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AllowUMCallsFromNonUser);
            chkHideCallAnsweringRulesEnabled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.CallAnsweringRulesEnabled);
            chkHideAnonymousCallersCanLeaveMessages.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AnonymousCallersCanLeaveMessages);
            // The names AutomaticSpeechRecognitionEnbled and MissedCallNotificationEnbled are
            // spelled this way on both the box and the member, and they must stay identical on
            // both sides.
            chkHideAutomaticSpeechRecognitionEnbled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.AutomaticSpeechRecognitionEnbled);
            chkHideMissedCallNotificationEnbled.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.MissedCallNotificationEnbled);
            // The last run is Office365 hybrid-related. chkHideExchangeHybridServer reads
            // Office365ExchangeHybridServer, and chkHideoffice365DomainController, with a
            // lower-case o, reads Office365DomainController. That box is separate from
            // chkHideDomainController, which reads DomainController.
            chkHideOffice365DirSync.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365DirSync);
            chkHideExchangeHybridServer.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365ExchangeHybridServer);
            chkHideoffice365DomainController.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365DomainController);
            // The boxes named Office365CustomAttribute1 to 9 read the Office365HybridAttribute
            // members with the same number. For example, chkHideOffice365CustomAttribute4 shows
            // the flag for Office365HybridAttribute4. This run covers nine numbers, against
            // fifteen for the AD custom and extension attributes.
            chkHideOffice365CustomAttribute1.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute1);
            chkHideOffice365CustomAttribute2.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute2);
            chkHideOffice365CustomAttribute3.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute3);
            chkHideOffice365CustomAttribute4.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute4);
            chkHideOffice365CustomAttribute5.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute5);
            chkHideOffice365CustomAttribute6.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute6);
            chkHideOffice365CustomAttribute7.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute7);
            chkHideOffice365CustomAttribute8.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute8);
            chkHideOffice365CustomAttribute9.IsChecked = persistSetting.isUIHideSystemEnabled(UIHideSystem.Office365HybridAttribute9);
            #endregion

            #region UIRequierdSystem            
            // The required region repeats the pattern for required flags: UIRequierdSystem
            // members, isUIRequierdSystemEnabled, and chkRequired boxes. The hide and required
            // lookups take members of two different types. A line copied from the hide region
            // therefore needs its control prefix, method name and type name all changed. Nothing
            // here compares the two regions, so a field can open with both its hide and its
            // required box ticked if both flags are stored that way.
            chkRequiredAccess.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Access);
            // Trace for one field: if the stored required flag for AccountDisabled is true and its
            // hide flag is false, chkRequiredAccountDisabled opens ticked and
            // chkHideAccountDisabled opens unticked. The two values come from separate methods and
            // are never combined.
            chkRequiredAccountDisabled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AccountDisabled);
            chkRequiredAccountExpiresAfter.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AccountExpiresAfter);
            chkRequiredAccountExpiresOn.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AccountExpiresOn);
            chkRequiredActiveSyncPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ActiveSyncPolicy);
            chkRequiredAdditionalSMTP.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AdditionalSMTP);
            // As in the hide region, ADSelectGroup is read here and again later with the same
            // member. The later assignment sets the final state, and both calls pass identical
            // arguments.
            chkRequiredADSelectGroup.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADSelectGroup);
            chkRequiredAllowAccess.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AllowAccess);
            chkRequiredArchiveDatabase.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ArchiveDatabase);
            chkRequiredArchivePolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ArchivePolicy);
            chkRequiredArchiveQuota.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ArchiveQuota);
            chkRequiredArchiveWarning.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ArchiveWarning);
            chkRequiredAutoDiscovery.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AutoDiscovery);
            chkRequiredChangePassword.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ChangePassword);
            chkRequiredCity.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.City);
            chkRequiredClientPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ClientPolicy);
            chkRequiredClientVersionPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ClientVersionPolicy);
            chkRequiredCNFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.CNFormat);
            chkRequiredCompany.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Company);
            chkRequiredConferencingPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ConferencingPolicy);
            chkRequiredControlAccess.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ControlAccess);
            chkRequiredCountry.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Country);
            // DefaultPassword, Office365DefaultPassword and SFTDefaultPassword stay three
            // independent required flags, matching the separation used for the hide boxes.
            chkRequiredDefaultPassword.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DefaultPassword);
            chkRequiredDeliveryOptions.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DeliveryOptions);
            chkRequiredDenyAccess.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DenyAccess);
            chkRequiredDepartment.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Department);
            chkRequiredDepartmentNumber.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DepartmentNumber);
            chkRequiredDescription.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Description);
            chkRequiredDialPlan.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DialPlan);
            chkRequiredDisplayNameFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DisplayNameFormat);
            chkRequiredDivision.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Division);
            chkRequiredDomainController.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DomainController);
            chkRequiredEmployeeID.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.EmployeeID);
            chkRequiredEmployeeNumber.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.EmployeeNumber);
            chkRequiredEmployeeType.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.EmployeeType);
            // ExchagneActiveSyncPolicy, ActiveSyncPolicy and MSOLActiveSyncPolicy are three
            // separate required members, read independently, just as in the hide region.
            chkRequiredExchagneActiveSyncPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ExchagneActiveSyncPolicy);
            chkRequiredExchangeServer.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ExchangeServer);
            chkRequiredExternalAccessPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ExternalAccessPolicy);
            chkRequiredFax.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Fax);
            chkRequiredHiddenGAL.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.HiddenGAL);
            chkRequiredHomeFolderePath.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.HomeFolderePath);
            chkRequiredIPPhone.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.IPPhone);
            chkRequiredIssueWarning.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.IssueWarning);
            chkRequiredJPGPhoto.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.JPGPhoto);
            chkRequiredKeepDeletedItem.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.KeepDeletedItem);
            chkRequiredLineURI.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.LineURI);
            chkRequiredLineURI2.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.LineURI2);
            chkRequiredLocationPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.LocationPolicy);
            chkRequiredLogonScript.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.LogonScript);
            chkRequiredLyncServer.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.LyncServer);
            // MailBoxDatabase and ExchagneMailboxDatabase2007 are separate required members, each
            // with its own box.
            chkRequiredMailBoxDatabase.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MailBoxDatabase);
            chkRequiredExchagneMailboxDatabase2007.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ExchagneMailboxDatabase2007);
            chkRequiredManagedFolder.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ManagedFolder);
            chkRequiredManagedFolderPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ManagedFolderPolicy);
            chkRequiredManager.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Manager);
            chkRequiredNewUserAD.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.NewUserAD);
            chkRequiredNotes.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Notes);
            chkRequiredOffice.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office);
            chkRequiredOverirdeSMTP.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.OverirdeSMTP);
            chkRequiredOWAPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.OWAPolicy);
            chkRequiredPasswordExpired.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PasswordExpired);
            chkRequiredPINPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PINPolicy);
            chkRequiredPrivateLine.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PrivateLine);
            chkRequiredProfilePath.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ProfilePath);
            chkRequiredProhibitSend.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ProhibitSend);
            // chkRequiredRegistrarTool reads RegistrarPool, mirroring chkHideRegistrarTool. A
            // search for the member by the control's suffix will not find this line.
            chkRequiredRegistrarTool.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.RegistrarPool);
            chkRequiredRetantionPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.RetantionPolicy);
            chkRequiredSamAccountName.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SamAccountName);
            chkRequiredSIPAddress.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SIPAddress);
            chkRequiredSIPAddressType.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SIPAddressType);
            chkRequiredSIPDomain.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SIPDomain);
            chkRequiredState.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.State);
            chkRequiredStreet.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Street);
            chkRequiredTelephony.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Telephony);
            chkRequiredUPNSuffix.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UPNSuffix);
            chkRequiredVoicePolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.VoicePolicy);
            chkRequiredWebPage.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.WebPage);
            chkRequiredZip.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Zip);
            // This is where the required region leaves alphabetical order, at the same point as
            // the hide region. The two regions follow the same sequence through the SFT and AD
            // fields, which makes it easier to check that a hide line has its required
            // counterpart.
            chkRequiredUPNFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UPNFormat);
            chkRequiredEmailFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.EmailFormat);
            chkRequiredOffice365UserID.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365UserID);
            chkRequiredOffice365Password.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365Password);
            chkRequiredOffice365UPNSuffix.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365UPNSuffix);
            chkRequiredOffice365Provisioning.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365Provisioning);
            chkRequiredOffice365UPNFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365UPNFormat);
            // The SalesForce-prefixed required flags are independent of the hide flags for the
            // same fields. For instance, a field can be stored as required but not hidden, and the
            // boxes will show exactly that.
            chkRequiredSalesForceUserName.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SalesForceUserName);
            chkRequiredSalesForcePassword.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SalesForcePassword);
            chkRequiredSalesForceSecurityToken.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SalesForceSecurityToken);
            chkRequiredScriptPath.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ScriptPath);
            chkRequiredRunAt.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.RunAt);
            chkRequiredScriptArgument.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ScriptArgument);
            chkRequiredScriptList.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ScriptList);
            chkRequiredOffice365Department.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365Department);
            chkRequiredOffice365Office.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365Office);
            chkRequiredOffice365Fax.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365Fax);
            chkRequiredOffice365street.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365street);
            chkRequiredOffice365City.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365City);
            chkRequiredOffice365ZipPostalCode.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365ZipPostalCode);
            chkRequiredOffice365StateProvince.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365StateProvince);
            chkRequiredOffice365Company.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365Company);
            chkRequiredOffice365AlernateEmailAddress.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365AlernateEmailAddress);
            chkRequiredOffice365ForceChangePassword.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365ForceChangePassword);
            chkRequiredOffice365PasswordNeverExpires.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365PasswordNeverExpires);
            chkRequiredOffice365DefaultPassword.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365DefaultPassword);
            chkRequiredOffice365Notes.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365Notes);
            chkRequiredMSOLManager.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLManager);
            chkRequiredMSOLAdditionalSMTPAddress.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLAdditionalSMTPAddress);
            chkRequiredMSOLActiveSyncPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLActiveSyncPolicy);
            chkRequiredMSOLRetentionPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLRetentionPolicy);
            chkRequiredMSOLForwardTo.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLForwardTo);
            chkRequiredMSOLGrantSendOnBehalfTo.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLGrantSendOnBehalfTo);
            chkRequiredMSOLGrantMailboxPermissionTo.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLGrantMailboxPermissionTo);
            chkRequiredMSOLAccessRights.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLAccessRights);
            // Unlike the hide box for this member, the required control is named
            // chkRequiredMSOLArchiveMailBox, spelled the same as the MSOLArchiveMailBox member.
            chkRequiredMSOLArchiveMailBox.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MSOLArchiveMailBox);
            chkRequiredSelectOffice365Groups.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SelectOffice365Groups);
            chkRequiredLicense.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.License);
            chkRequiredDisablePlans.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.DisablePlans);
            chkRequiredUsageLocation.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UsageLocation);
            chkRequiredAliasFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AliasFormat);
            chkRequiredSFTEmailFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTEmailFormat);
            chkRequiredUserNameFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UserNameFormat);
            chkRequiredNickNameFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.NickNameFormat);
            chkRequiredPasswordSetting.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PasswordSetting);
            chkRequiredSFTEmployeeNumber.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTEmployeeNumber);
            chkRequiredAlias.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Alias);
            chkRequiredSFTUserName.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTUserName);
            chkRequiredSFTEmailAddress.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTEmailAddress);
            chkRequiredNickName.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.NickName);
            chkRequiredSFTDefaultPassword.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTDefaultPassword);
            chkRequiredPhoneExtension.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PhoneExtension);
            chkRequiredSFTCompany.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTCompany);
            chkRequiredSFTDepartment.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTDepartment);
            chkRequiredSFTDivision.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTDivision);
            chkRequiredSFTRole.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTRole);
            chkRequiredSFTProfile.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTProfile);
            chkRequiredSFTFax.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTFax);
            chkRequiredSFTActiveUser.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTActiveUser);
            // EmailEncoding again sits among the SFT fields without the prefix. Its required flag
            // is read through the same one-line pattern.
            chkRequiredEmailEncoding.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.EmailEncoding);
            chkRequiredSFTStreet.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTStreet);
            chkRequiredSFTCity.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTCity);
            chkRequiredSFTState.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTState);
            chkRequiredSFTPostalCode.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTPostalCode);
            chkRequiredSFTCountry.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTCountry);
            chkRequiredSFTFedarationID.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTFedarationID);
            chkRequiredSFTTmeZone.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTTmeZone);
            chkRequiredSFTLocale.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTLocale);
            chkRequiredSFTLanguage.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SFTLanguage);
            chkRequiredRemoteRoutingAddressFormat.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.RemoteRoutingAddressFormat);
            chkRequiredADNISDomain.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADNISDomain);
            chkRequiredADUID.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADUID);
            chkRequiredADLoginShell.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADLoginShell);
            chkRequiredADHomeDirectory.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADHomeDirectory);
            chkRequiredADPrimaryGroup.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADPrimaryGroup);
            chkRequiredADSelectGroup.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADSelectGroup);
            // chkRequiredExtensionAttribute1 to 15 read ADExtensionAttribute1 to 15, dropping the
            // AD prefix the same way as the hide boxes.
            chkRequiredExtensionAttribute1.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute1);
            chkRequiredExtensionAttribute2.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute2);
            chkRequiredExtensionAttribute3.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute3);
            chkRequiredExtensionAttribute4.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute4);
            chkRequiredExtensionAttribute5.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute5);
            chkRequiredExtensionAttribute6.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute6);
            chkRequiredExtensionAttribute7.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute7);
            chkRequiredExtensionAttribute8.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute8);
            chkRequiredExtensionAttribute9.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute9);
            chkRequiredExtensionAttribute10.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute10);
            chkRequiredExtensionAttribute11.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute11);
            chkRequiredExtensionAttribute12.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute12);
            chkRequiredExtensionAttribute13.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute13);
            chkRequiredExtensionAttribute14.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute14);
            chkRequiredExtensionAttribute15.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADExtensionAttribute15);
            // In this region the custom-attribute run follows directly after the extension
            // attributes. In the hide region, SendOnBehalf and the two lines after it come between
            // those runs. Since the lines are independent, this difference in order has no effect
            // on the result.
            chkRequiredCustomAttribute1.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute1);
            chkRequiredCustomAttribute2.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute2);
            chkRequiredCustomAttribute3.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute3);
            chkRequiredCustomAttribute4.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute4);
            chkRequiredCustomAttribute5.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute5);
            chkRequiredCustomAttribute6.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute6);
            chkRequiredCustomAttribute7.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute7);
            chkRequiredCustomAttribute8.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute8);
            chkRequiredCustomAttribute9.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute9);
            chkRequiredCustomAttribute10.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute10);
            chkRequiredCustomAttribute11.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute11);
            chkRequiredCustomAttribute12.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute12);
            chkRequiredCustomAttribute13.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute13);
            chkRequiredCustomAttribute14.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute14);
            chkRequiredCustomAttribute15.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ADCustomAttribute15);
            // SendOnBehalf, FullAcessPermission and ProhibitSendandReceiveAt are read here after
            // the custom attributes. The names are spelled as in the hide region.
            chkRequiredSendOnBehalf.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SendOnBehalf);
            chkRequiredFullAcessPermission.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.FullAcessPermission);
            chkRequiredProhibitSendandReceiveAt.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.ProhibitSendandReceiveAt);
            chkRequiredUnifiedExchangeUM.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UnifiedExchangeUM);
            chkRequiredUnifiedUMMailboxPolicy.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UnifiedUMMailboxPolicy);
            chkRequiredNotifyEmail.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.NotifyEmail);
            // chkRequiredPilotNumber reads PilotNumber. Unlike the hide box, whose name carries an
            // extra Custom, the required control's name matches its member.
            chkRequiredPilotNumber.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PilotNumber);
            // chkRequiredPIN, chkRequiredPINExpired, chkRequiredExtension and
            // chkRequiredFAXEnabled read the Unified-prefixed members. This matches the naming
            // used by their hide counterparts.
            chkRequiredPIN.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UnifiedPIN);
            chkRequiredPINExpired.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UnifiedPINExpired);
            chkRequiredExtension.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UnifiedExtension);
            chkRequiredSIPResourceIdentifier.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SIPResourceIdentifier);
            chkRequiredAirSyncNumber.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AirSyncNumber);
            chkRequiredOperatorNumber.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.OperatorNumber);
            chkRequiredUMSMSNNotificationOption.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UMSMSNNotificationOption);
            chkRequiredFAXEnabled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.UnifiedFAXEnabled);
            // The voice-mail and calling flags from here to MissedCallNotificationEnbled pair
            // boxes with members of the same name. Each one is a separate lookup with no
            // dependence on the others.
            chkRequiredPinlessAccessToVoiceMailEnabled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PinlessAccessToVoiceMailEnabled);
            chkRequiredSubscriberAccessEnabled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.SubscriberAccessEnabled);
            chkRequiredTUIAccessToCalendarEnabled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.TUIAccessToCalendarEnabled);
            chkRequiredPlayOnPhoneEnabled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.PlayOnPhoneEnabled);
            chkRequiredAllowUMCallsFromNonUser.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AllowUMCallsFromNonUser);
            chkRequiredCallAnsweringRulesEnabled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.CallAnsweringRulesEnabled);
            chkRequiredAnonymousCallersCanLeaveMessages.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AnonymousCallersCanLeaveMessages);
            chkRequiredAutomaticSpeechRecognitionEnbled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.AutomaticSpeechRecognitionEnbled);
            chkRequiredMissedCallNotificationEnbled.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.MissedCallNotificationEnbled);
            // The Office365 hybrid run ends the handler. chkRequiredExchangeHybridServer reads
            // Office365ExchangeHybridServer, and chkRequiredoffice365DomainController reads
            // Office365DomainController.
            chkRequiredOffice365DirSync.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365DirSync);
            chkRequiredExchangeHybridServer.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365ExchangeHybridServer);
            chkRequiredoffice365DomainController.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365DomainController);
            // chkRequiredOffice365CustomAttribute1 to 9 read Office365HybridAttribute1 to 9, the
            // same pairing as the hide boxes. If no earlier line threw, these nine lines are the
            // last assignments made, and the window is fully populated with stored required and
            // hide states once they finish.
            chkRequiredOffice365CustomAttribute1.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute1);
            chkRequiredOffice365CustomAttribute2.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute2);
            chkRequiredOffice365CustomAttribute3.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute3);
            chkRequiredOffice365CustomAttribute4.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute4);
            chkRequiredOffice365CustomAttribute5.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute5);
            chkRequiredOffice365CustomAttribute6.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute6);
            chkRequiredOffice365CustomAttribute7.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute7);
            chkRequiredOffice365CustomAttribute8.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute8);
            chkRequiredOffice365CustomAttribute9.IsChecked = persistSetting.isUIRequierdSystemEnabled(UIRequierdSystem.Office365HybridAttribute9);
            #endregion
        }
    }
}
