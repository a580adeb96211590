/*
 * Copies the checkbox states of a field-customization form into a shared settings object and saves
 * them when the save button is clicked. The single handler, btnSave_Click, fetches the settings
 * instance once and writes a long series of hide flags keyed by UIHideSystem members. It then
 * writes a matching series of required flags keyed by UIRequierdSystem members, each flag read
 * from its own checkbox. After that it calls SaveSetting and closes. Every flag is read as
 * IsChecked ?? true, so a box left indeterminate counts as checked. All setter calls run before
 * SaveSetting so the save sees them, and Close runs last.
 */
using System.Windows;

namespace SelvaTor;

public partial class UICustomizations
{
    /// <summary>
    /// Click handler for the save button, and the only place in this code where the form's checkbox
    /// states become settings. It ignores sender and e, so it behaves the same however the click is
    /// raised. It does three things in fixed order: a setter call per checkbox, one SaveSetting,
    /// then Close. Each flag is read at the moment of the click, so the stored value is whatever
    /// state each box is in when Save is pressed. Earlier toggles that were undone leave no trace.
    /// No field values such as names or passwords are read here, only checkbox states.
    /// </summary>
    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
        // The instance is fetched once and the same reference receives every setter call below and
        // the final SaveSetting. Values set here and the save that follows therefore act on one
        // object. Calling getInstance again between writes would only be equivalent if it returns
        // that same object.
        PersistSetting instance = PersistSetting.getInstance();
        // IsChecked is a nullable bool, and the ?? operator turns it into the plain bool the
        // setter takes. A checked box gives true, a cleared box gives false, and an indeterminate
        // box gives null, which becomes true. So a hide flag is false only when its box was
        // explicitly cleared. The pattern repeats on every line below. Changing the fallback to
        // false on one line would make that one flag treat indeterminate as unchecked while the
        // rest did not.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEACCESS, chkHideAccess.IsChecked ?? true);
        // Each line pairs one enum key with one checkbox by hand; nothing in this code derives one
        // from the other. Renaming either the key or the checkbox means editing this line. A new
        // hideable field needs both a new checkbox and a new line here, or its flag is never
        // written by this handler.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEACCOUNTDISABLED, chkHideAccountDisabled.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEACCOUNTEXPIRESAFTER, chkHideAccountExpiresAfter.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEACCOUNTEXPIRESON, chkHideAccountExpiresOn.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEACTIVESYNCPOLICY, chkHideActiveSyncPolicy.IsChecked ?? true);
        // The setter calls in this block do not depend on one another's results. Reordering lines
        // with different keys does not change what is stored, and the alphabetical-looking order
        // is only for reading. The order that does matter is that every line sits above the
        // SaveSetting call at the end.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADDITIONALSMTPADDRESSES, chkHideAdditionalSMTP.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADSELECTGROUP, chkHideADSelectGroup.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEALLOWACCESS, chkHideAllowAccess.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEARCHIVEDATABASE, chkHideArchiveDatabase.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEARCHIVEPOLICY, chkHideArchivePolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEARCHIVEQUOTA, chkHideArchiveQuota.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEARCHIVEWARNING, chkHideArchiveWarning.IsChecked ?? true);
        // Here the key says AUTODISCOVER while the checkbox says AutoDiscovery. Key and checkbox
        // names are not always the same words, so searching for one name will not always find its
        // partner. Match each pair by this line rather than by spelling.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEAUTODISCOVER, chkHideAutoDiscovery.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECHANGEPASSWORD, chkHideChangePassword.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECITY, chkHideCity.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECLIENTPOLICY, chkHideClientPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECLIENTVERSIONPOLICY, chkHideClientVersionPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECNFORMAT, chkHideCNFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECOMPANY, chkHideCompany.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECONFERENCINGPOLICY, chkHideConferencingPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECONTROLACCESS, chkHideControlAccess.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECOUNTRY, chkHideCountry.IsChecked ?? true);
        // Only the checkbox state is passed on; no password text is read or stored by this call.
        // The flag lands under HIDEDEFAULTPASSWORD just like any other key in this block, so the
        // handler gives it no special treatment.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDEFAULTPASSWORD, chkHideDefaultPassword.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDELIVERYOPTIONS, chkHideDeliveryOptions.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDENYACCESS, chkHideDenyAccess.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDEPARTMENT, chkHideDepartment.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDEPARTMENTNUMBER, chkHideDepartmentNumber.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDESCRIPTION, chkHideDescription.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDIALPLAN, chkHideDialPlan.IsChecked ?? true);
        // Format-style keys such as this one and HIDEEMAILFORMAT, HIDECNFORMAT and HIDEUPNFORMAT
        // are written the same way as plain data fields. From this handler's point of view every
        // key is just a bool slot, whatever the key stands for.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDISPLAYNAMEFORMAT, chkHideDisplayNameFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDIVISION, chkHideDivision.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEDOMAINCONTROLLER, chkHideDomainController.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEMAILFORMAT, chkHideEmailFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEMPLOYEEID, chkHideEmployeeID.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMPLOYEENUMBER, chkHideEmployeeNumber.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEMPLOYEETYPE, chkHideEmployeeType.IsChecked ?? true);
        // The checkbox name on this line is spelled chkHideExchagneActiveSyncPolicy, and it must
        // be used exactly as spelled. The same spelling appears again in the required block
        // further down.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXCHANGEACTIVESYNC, chkHideExchagneActiveSyncPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXCHANGESERVER, chkHideExchangeServer.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTERNALACCESSPOLICY, chkHideExternalAccessPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEFAX, chkHideFax.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEHIDDENGAL, chkHideHiddenGAL.IsChecked ?? true);
        // The checkbox here is chkHideHomeFolderePath, spelled as it stands. The key
        // HIDEHOMEFOLDERPATH is paired with it only through this call.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEHOMEFOLDERPATH, chkHideHomeFolderePath.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEIPPHONE, chkHideIPPhone.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEISSUEWARNING, chkHideIssueWarning.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEJPGPHOTO, chkHideJPGPhoto.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEKEEPDELETEDITEMS, chkHideKeepDeletedItem.IsChecked ?? true);
        // The two line-URI keys are separate settings with separate checkboxes. Writing one has no
        // effect on the other, and each follows the same null-to-true rule.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDELINEURI, chkHideLineURI.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDELINEURI2, chkHideLineURI2.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDELOCATIONPOLICY, chkHideLocationPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDELOGONSCRIPT, chkHideLogonScript.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDELYNCSERVER, chkHideLyncServer.IsChecked ?? true);
        // This key is written from its own checkbox like the others. The pairing of key and box is
        // fixed only by this call, so the key name is the thing to search for when tracing this
        // setting.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMAILBOXDATABASE, chkHideMailBoxDatabase.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMANAGEDFOLDER, chkHideManagedFolder.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMANAGEDFOLDERPOLICY, chkHideManagedFolderPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMANAGER, chkHideManager.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDENEWUSERADAUTO, chkHideNewUserAD.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDENOTES, chkHideNotes.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE, chkHideOffice.IsChecked ?? true);
        // Both the key HIDEOVERIDDENSMTPADDRESSES and the checkbox chkHideOverirdeSMTP are used as
        // spelled. Changing either spelling means changing the declaration it comes from as well
        // as this line.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOVERIDDENSMTPADDRESSES, chkHideOverirdeSMTP.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOWAPOLICY, chkHideOWAPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPASSWORDEXPIRED, chkHidePasswordExpired.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPINPOLICY, chkHidePINPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPRIVATELINE, chkHidePrivateLine.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPROFILEPATH, chkHideProfilePath.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPROHIBITSEND, chkHideProhibitSend.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEREGISTRARTOOL, chkHideRegistrarTool.IsChecked ?? true);
        // HIDERETANTIONPOLICY and chkHideRetantionPolicy are used exactly as they stand. The
        // required block later uses the same spelling for its matching key and checkbox.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDERETANTIONPOLICY, chkHideRetantionPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESAMACCOUNTNAME, chkHideSamAccountName.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESIPADDRESS, chkHideSIPAddress.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESIPADDRESSTPYE, chkHideSIPAddressType.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESIPDOMAIN, chkHideSIPDomain.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESTATE, chkHideState.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESTREET, chkHideStreet.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDETELEPHONY, chkHideTelephony.IsChecked ?? true);
        // Keys for the user principal name format and suffix are separate flags. Hiding one is
        // independent of hiding the other as far as this handler is concerned.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEUPNFORMAT, chkHideUPNFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEUPNSUFFIX, chkHideUPNSuffix.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEVOICEPOLICY, chkHideVoicePolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEWEBPAGE, chkHideWebPage.IsChecked ?? true);
        // This is the last key of the first run of hide flags. The blank lines that follow only
        // group keys for reading and have no effect on behaviour.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEZIP, chkHideZip.IsChecked ?? true);

        // This group covers Office 365 keys. Their flags are read and stored exactly like the
        // earlier ones, with an indeterminate box giving true. No Office 365 service is contacted
        // here; only bools are handed to the settings object.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365USERID, chkHideOffice365UserID.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365PASSWORD, chkHideOffice365Password.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365UPNSUFFIX, chkHideOffice365UPNSuffix.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365PROVISIONING, chkHideOffice365Provisioning.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365UPNFORMAT, chkHideOffice365UPNFormat.IsChecked ?? true);

        // These keys concern SalesForce fields. As elsewhere, only the checkbox states are read,
        // so no user name, password or token value passes through this handler.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESALESFORCEUSERNAME, chkHideSalesForceUserName.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESALESFORCEPASSWORD, chkHideSalesForcePassword.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESALESFORCESECURITYTOKEN, chkHideSalesForceSecurityToken.IsChecked ?? true);
        // The script path, run-at, argument and list keys each get their own flag. Nothing here
        // checks that related flags agree with one another, for example hiding the path while
        // showing its arguments.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESCRIPTPATH, chkHideScriptPath.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDERUNAT, chkHideRunAt.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESCRIPTARGUMENT, chkHideScriptArgument.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESCRIPTLIST, chkHideScriptList.IsChecked ?? true);

        // The key HIDEOFFICE365DEARTMENT is paired with chkHideOffice365Department; the differing
        // spellings are used as they stand. Start of a run of per-field Office 365 keys.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365DEARTMENT, chkHideOffice365Department.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365OFFICE, chkHideOffice365Office.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365TELEPHONE, chkHideOffice365Fax.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365STREET, chkHideOffice365street.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CITY, chkHideOffice365City.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365ZIPPOSTALCODE, chkHideOffice365ZipPostalCode.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365STATEPROVINCE, chkHideOffice365StateProvince.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365COMPANY, chkHideOffice365Company.IsChecked ?? true);
        // The checkbox name chkHideOffice365AlernateEmailAddress is spelled as it stands, and the
        // key spells the same field as ALTERNATEEMAILADDRESS.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365ALTERNATEEMAILADDRESS, chkHideOffice365AlernateEmailAddress.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365FORCEPASSWORDCHANGE, chkHideOffice365ForceChangePassword.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365PASSWORDNEVEREXPIRES, chkHideOffice365PasswordNeverExpires.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365DEFAULTPASSWORD, chkHideOffice365DefaultPassword.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365NOTES, chkHideOffice365Notes.IsChecked ?? true);
        // The MSOL-prefixed keys start here. They are treated no differently from the Office 365
        // or directory keys; the prefix is part of the key name only.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLMANAGER, chkHideMSOLManager.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLADDITIONALSMTPADDRESS, chkHideMSOLAdditionalSMTPAddress.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLACTIVESYNCPOLICY, chkHideMSOLActiveSyncPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLRETENTIONPOLICY, chkHideMSOLRetentionPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLFORWARDTO, chkHideMSOLForwardTo.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLGRANTSENDONBEHALFTO, chkHideMSOLGrantSendOnBehalfTo.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLGRANTMAILBOXPERMISSIONTO, chkHideMSOLGrantMailboxPermissionTo.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLACCESSRIGHTS, chkHideMSOLAccessRights.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLARCHIVEMAILBOX, chkHideMSOLArhiveMailBox.IsChecked ?? true);
        // HIDEMSOLSELECTO365GROUPS is paired with chkHideSelectOffice365Groups. The two names
        // order their words differently, so match them by this line.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLSELECTO365GROUPS, chkHideSelectOffice365Groups.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLLICENSES, chkHideLicense.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLDISABLESERVICEPLANS, chkHideDisablePlans.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLUSAGELOCATION, chkHideUsageLocation.IsChecked ?? true);
        // The SFT-prefixed run begins here and continues down to the language key. Several SFT
        // keys share base names with earlier keys, such as email format, company or city. They are
        // still distinct enum members with distinct checkboxes, so each has its own stored flag.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTALIASFORMAT, chkHideAliasFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTEMAILFORMAT, chkHideSFTEmailFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTUSERNAMEFORMAT, chkHideUserNameFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTNICKNAMEFORMAT, chkHideNickNameFormat.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTPASSWORDSETTING, chkHidePasswordSetting.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTEMPLOYEENO, chkHideSFTEmployeeNumber.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTALIAS, chkHideAlias.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTUSERNAME, chkHideSFTUserName.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTEMAILADDRESS, chkHideSFTEmailAddress.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTNICKNAME, chkHideNickName.IsChecked ?? true);
        // HIDESFTDEFAULTPASSWORD is a different key from HIDEDEFAULTPASSWORD and
        // HIDEOFFICE365DEFAULTPASSWORD above. Changing one of the three boxes affects only its own
        // flag.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTDEFAULTPASSWORD, chkHideSFTDefaultPassword.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTPHONEEXTENSION, chkHidePhoneExtension.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTCOMPANY, chkHideSFTCompany.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTDEPARTMENT, chkHideSFTDepartment.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTDIVISION, chkHideSFTDivision.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTROLE, chkHideSFTRole.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTPROFILE, chkHideSFTProfile.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTFAX, chkHideSFTFax.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTACTIVEUSER, chkHideSFTActiveUser.IsChecked ?? true);
        // HIDESFTEMAILENCODING pairs with chkHideEmailEncoding, a checkbox whose name lacks the
        // SFT prefix. Searching for SFT alone will not find this box.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTEMAILENCODING, chkHideEmailEncoding.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTSTREET, chkHideSFTStreet.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTCITY, chkHideSFTCity.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTSTATE, chkHideSFTState.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTPOSTALCODE, chkHideSFTPostalCode.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTCOUNTRY, chkHideSFTCountry.IsChecked ?? true);
        // The key and checkbox both use FEDARATION as spelled; chkHideSFTTmeZone on the next line
        // is also used as it stands.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTFEDARATIONID, chkHideSFTFedarationID.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTTIMEZONE, chkHideSFTTmeZone.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTLOCALE, chkHideSFTLocale.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESFTLANGUAGE, chkHideSFTLanguage.IsChecked ?? true);

        // This key stands alone between blank lines but behaves like every other flag: one
        // checkbox, one bool, and true on indeterminate.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMSOLREMOTEROUTINGADDRESSFORMAT, chkHideRemoteRoutingAddressFormat.IsChecked ?? true);

        // The AD-prefixed keys run to the end of this group. Each is written from its own
        // checkbox, and all of them are written before the save.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADNISDOMAIN, chkHideADNISDomain.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADUID, chkHideADUID.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADLOGINSHELL, chkHideADLoginShell.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADHOMEDIRECTORY, chkHideADHomeDirectory.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADPRIMARYGROUP, chkHideADPrimaryGroup.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEADSELECTGROUP, chkHideADSelectGroup.IsChecked ?? true);


        // Extension attributes 1 through 15 follow. Each key number is paired with the checkbox of
        // the same number, so the n-th key takes chkHideExtensionAttribute n. Adding a 16th means
        // a new key, a new checkbox and a new line, since there is no loop to extend.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE1, chkHideExtensionAttribute1.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE2, chkHideExtensionAttribute2.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE3, chkHideExtensionAttribute3.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE4, chkHideExtensionAttribute4.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE5, chkHideExtensionAttribute5.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE6, chkHideExtensionAttribute6.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE7, chkHideExtensionAttribute7.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE8, chkHideExtensionAttribute8.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE9, chkHideExtensionAttribute9.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE10, chkHideExtensionAttribute10.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE11, chkHideExtensionAttribute11.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE12, chkHideExtensionAttribute12.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE13, chkHideExtensionAttribute13.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE14, chkHideExtensionAttribute14.IsChecked ?? true);
        // This is attribute 15, the last of the numbered extension-attribute hide flags written
        // here.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSIONATTRIBUTE15, chkHideExtensionAttribute15.IsChecked ?? true);

        // Custom attributes 1 through 15 follow the same numbered pattern: key CUSTOMATTRIBUTE n
        // takes checkbox CustomAttribute n. These keys are distinct from the extension-attribute
        // keys above even where the numbers match.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE1, chkHideCustomAttribute1.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE2, chkHideCustomAttribute2.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE3, chkHideCustomAttribute3.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE4, chkHideCustomAttribute4.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE5, chkHideCustomAttribute5.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE6, chkHideCustomAttribute6.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE7, chkHideCustomAttribute7.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE8, chkHideCustomAttribute8.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE9, chkHideCustomAttribute9.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE10, chkHideCustomAttribute10.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE11, chkHideCustomAttribute11.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE12, chkHideCustomAttribute12.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE13, chkHideCustomAttribute13.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE14, chkHideCustomAttribute14.IsChecked ?? true);
        // This closes the run of fifteen custom-attribute hide flags. The permission keys that
        // follow start a new group.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMATTRIBUTE15, chkHideCustomAttribute15.IsChecked ?? true);

        // The full-access key is paired with chkHideFullAcessPermission, and
        // ProhibitSendandReceiveAt is spelled as it stands on the next lines.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESENDONBEHALF, chkHideSendOnBehalf.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEFULLACCESSPERMISSION, chkHideFullAcessPermission.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPROHIBITSENDRECEIVEAT, chkHideProhibitSendandReceiveAt.IsChecked ?? true);

        // These three keys cover unified messaging and the notify-email flag. Each is set
        // independently and follows the same indeterminate-means-true rule.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEUNIFIEDEXCHANGEUM, chkHideUnifiedExchangeUM.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEUNIFIEDUMMAILBOXPOLICY, chkHideUnifiedUMMailboxPolicy.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDENOTIFYEMAIL, chkHideNotifyEmail.IsChecked ?? true);

        // A run of telephony and voicemail related keys. Several key names spell ENABLED as
        // ENBLED, and the paired checkboxes use the same spelling.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECUSTOMPILOTNUMBER, chkHideCustomPilotNumber.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPIN, chkHidePIN.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPINEXPIRED, chkHidePINExpired.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXTENSION, chkHideExtension.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESIPRESOURCEIDENTIFIER, chkHideSIPResourceIdentifier.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEAIRSYNCNUMBER, chkHideAirSyncNumber.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOPERATORNUMBER, chkHideOperatorNumber.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEUMSMSNNOTIFICATIONOPTION, chkHideUMSMSNNotificationOption.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEFAXENABLED, chkHideFAXEnabled.IsChecked ?? true);
        // Each of these keys stores whether its field is hidden, not whether the feature itself is
        // turned on. The bool passed is the checkbox state whatever the key name ends in.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPINLESSACCESSTOVOICEMAILENABLED, chkHidePinlessAccessToVoiceMailEnabled.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDESUBSCRIBERACCESSENABLED, chkHideSubscriberAccessEnabled.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDETUIACCESSTOCALENDARENABLED, chkHideTUIAccessToCalendarEnabled.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEPLAYONPHONEENABLED, chkHidePlayOnPhoneEnabled.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEALLOWUMCALLSFROMNONUSER, chkHideAllowUMCallsFromNonUser.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDECALLANSWERINGRULESENABLED, chkHideCallAnsweringRulesEnabled.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEANONYMOUSCALLERSCANLEAVEMESSAGES, chkHideAnonymousCallersCanLeaveMessages.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEAUTOMATICSPEECHRECOGNITIONENBLED, chkHideAutomaticSpeechRecognitionEnbled.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEMISSEDCALLNOTIFICATIONENBLED, chkHideMissedCallNotificationEnbled.IsChecked ?? true);
        // The DirSync, hybrid server and Office 365 domain controller keys are set here. The last
        // of them pairs with chkHideoffice365DomainController, whose lowercase o is part of its
        // name.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365DIRSYNC, chkHideOffice365DirSync.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEEXCHANGEHYBRIDSERVER, chkHideExchangeHybridServer.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365DOMAINCONTROLLER, chkHideoffice365DomainController.IsChecked ?? true);

        // Office 365 custom attributes 1 through 9 follow, key n with checkbox n. This numbered
        // run stops at 9, while the two runs above go to 15.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE1, chkHideOffice365CustomAttribute1.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE2, chkHideOffice365CustomAttribute2.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE3, chkHideOffice365CustomAttribute3.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE4, chkHideOffice365CustomAttribute4.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE5, chkHideOffice365CustomAttribute5.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE6, chkHideOffice365CustomAttribute6.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE7, chkHideOffice365CustomAttribute7.IsChecked ?? true);
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE8, chkHideOffice365CustomAttribute8.IsChecked ?? true);
        // Attribute 9 is the last hide flag written. Every call from here on targets the required
        // settings instead.
        instance.setUIHideSystemEnabled(UIHideSystem.HIDEOFFICE365CUSTOMATTRIBUTE9, chkHideOffice365CustomAttribute9.IsChecked ?? true);

        // The required flags start here. They go through a separate setter,
        // setUIRequierdSystemEnabled, keyed by the separate enum UIRequierdSystem, so a hide key
        // and a required key with the same base name are independent settings. The same IsChecked
        // ?? true rule applies, so an indeterminate box marks the field as required.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDACCESS, chkRequiredAccess.IsChecked ?? true);
        // Nothing here compares a field's required flag with its hide flag. Both flags can be true
        // for the same field after a save, and any handling of that combination is left to
        // whatever reads these settings.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDACCOUNTDISABLED, chkRequiredAccountDisabled.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDACCOUNTEXPIRESAFTER, chkRequiredAccountExpiresAfter.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDACCOUNTEXPIRESON, chkRequiredAccountExpiresOn.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDACTIVESYNCPOLICY, chkRequiredActiveSyncPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADDITIONALSMTPADDRESSES, chkRequiredAdditionalSMTP.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADSELECTGROUP, chkRequiredADSelectGroup.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDALLOWACCESS, chkRequiredAllowAccess.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDARCHIVEDATABASE, chkRequiredArchiveDatabase.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDARCHIVEPOLICY, chkRequiredArchivePolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDARCHIVEQUOTA, chkRequiredArchiveQuota.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDARCHIVEWARNING, chkRequiredArchiveWarning.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDAUTODISCOVER, chkRequiredAutoDiscovery.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCHANGEPASSWORD, chkRequiredChangePassword.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCITY, chkRequiredCity.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCLIENTPOLICY, chkRequiredClientPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCLIENTVERSIONPOLICY, chkRequiredClientVersionPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCNFORMAT, chkRequiredCNFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCOMPANY, chkRequiredCompany.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCONFERENCINGPOLICY, chkRequiredConferencingPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCONTROLACCESS, chkRequiredControlAccess.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCOUNTRY, chkRequiredCountry.IsChecked ?? true);
        // Like its hide counterpart, the required default-password flag reads only a checkbox
        // state and never a password value.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDEFAULTPASSWORD, chkRequiredDefaultPassword.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDELIVERYOPTIONS, chkRequiredDeliveryOptions.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDENYACCESS, chkRequiredDenyAccess.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDEPARTMENT, chkRequiredDepartment.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDEPARTMENTNUMBER, chkRequiredDepartmentNumber.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDESCRIPTION, chkRequiredDescription.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDIALPLAN, chkRequiredDialPlan.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDISPLAYNAMEFORMAT, chkRequiredDisplayNameFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDIVISION, chkRequiredDivision.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDDOMAINCONTROLLER, chkRequiredDomainController.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEMAILFORMAT, chkRequiredEmailFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEMPLOYEEID, chkRequiredEmployeeID.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEMPLOYEENUMBER, chkRequiredEmployeeNumber.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEMPLOYEETYPE, chkRequiredEmployeeType.IsChecked ?? true);
        // The same misspelled checkbox base name as in the hide block appears here with the
        // Required prefix. Renaming the pattern means touching both lines.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXCHANGEACTIVESYNC, chkRequiredExchagneActiveSyncPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXCHANGESERVER, chkRequiredExchangeServer.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTERNALACCESSPOLICY, chkRequiredExternalAccessPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDFAX, chkRequiredFax.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDHIDDENGAL, chkRequiredHiddenGAL.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDHOMEFOLDERPATH, chkRequiredHomeFolderePath.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDIPPHONE, chkRequiredIPPhone.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDISSUEWARNING, chkRequiredIssueWarning.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDJPGPHOTO, chkRequiredJPGPhoto.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDKEEPDELETEDITEMS, chkRequiredKeepDeletedItem.IsChecked ?? true);
        // The two required line-URI flags are separate keys with separate boxes, mirroring the
        // hide block.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDLINEURI, chkRequiredLineURI.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDLINEURI2, chkRequiredLineURI2.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDLOCATIONPOLICY, chkRequiredLocationPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDLOGONSCRIPT, chkRequiredLogonScript.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDLYNCSERVER, chkRequiredLyncServer.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMAILBOXDATABASE, chkRequiredMailBoxDatabase.IsChecked ?? true);
        // This key is paired with chkRequiredExchagneMailboxDatabase2007, a name used as it
        // stands. It is a separate key from REQUIREDMAILBOXDATABASE on the line above.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMAILBOXDATABASE2007, chkRequiredExchagneMailboxDatabase2007.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMANAGEDFOLDER, chkRequiredManagedFolder.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMANAGEDFOLDERPOLICY, chkRequiredManagedFolderPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMANAGER, chkRequiredManager.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDNEWUSERADAUTO, chkRequiredNewUserAD.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDNOTES, chkRequiredNotes.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE, chkRequiredOffice.IsChecked ?? true);
        // Required keys reuse the hide block's spellings, such as OVERIDDEN here and RETANTION
        // further down. Keep the two blocks in step when renaming.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOVERIDDENSMTPADDRESSES, chkRequiredOverirdeSMTP.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOWAPOLICY, chkRequiredOWAPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPASSWORDEXPIRED, chkRequiredPasswordExpired.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPINPOLICY, chkRequiredPINPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPRIVATELINE, chkRequiredPrivateLine.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPROFILEPATH, chkRequiredProfilePath.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPROHIBITSEND, chkRequiredProhibitSend.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDREGISTRARTOOL, chkRequiredRegistrarTool.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDRETANTIONPOLICY, chkRequiredRetantionPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSAMACCOUNTNAME, chkRequiredSamAccountName.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSIPADDRESS, chkRequiredSIPAddress.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSIPADDRESSTPYE, chkRequiredSIPAddressType.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSIPDOMAIN, chkRequiredSIPDomain.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSTATE, chkRequiredState.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSTREET, chkRequiredStreet.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDTELEPHONY, chkRequiredTelephony.IsChecked ?? true);
        // The required UPN format and suffix flags are independent of each other and of their hide
        // counterparts.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDUPNFORMAT, chkRequiredUPNFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDUPNSUFFIX, chkRequiredUPNSuffix.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDVOICEPOLICY, chkRequiredVoicePolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDWEBPAGE, chkRequiredWebPage.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDZIP, chkRequiredZip.IsChecked ?? true);
        // Required Office 365 account keys begin here. They come straight after the ZIP key
        // without a blank line, but behave the same as the grouped hide keys.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365USERID, chkRequiredOffice365UserID.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365PASSWORD, chkRequiredOffice365Password.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365UPNSUFFIX, chkRequiredOffice365UPNSuffix.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365PROVISIONING, chkRequiredOffice365Provisioning.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365UPNFORMAT, chkRequiredOffice365UPNFormat.IsChecked ?? true);

        // Required SalesForce flags, again built only from checkbox states. No credential text is
        // involved in this handler.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSALESFORCEUSERNAME, chkRequiredSalesForceUserName.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSALESFORCEPASSWORD, chkRequiredSalesForcePassword.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSALESFORCESECURITYTOKEN, chkRequiredSalesForceSecurityToken.IsChecked ?? true);
        // The required script path, run-at, argument and list keys are stored without any check
        // that they are consistent with each other.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSCRIPTPATH, chkRequiredScriptPath.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDRUNAT, chkRequiredRunAt.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSCRIPTARGUMENT, chkRequiredScriptArgument.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSCRIPTLIST, chkRequiredScriptList.IsChecked ?? true);

        // REQUIREDOFFICE365DEARTMENT pairs with chkRequiredOffice365Department, following the same
        // spelling split as the hide block.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365DEARTMENT, chkRequiredOffice365Department.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365OFFICE, chkRequiredOffice365Office.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365TELEPHONE, chkRequiredOffice365Fax.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365STREET, chkRequiredOffice365street.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CITY, chkRequiredOffice365City.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365ZIPPOSTALCODE, chkRequiredOffice365ZipPostalCode.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365STATEPROVINCE, chkRequiredOffice365StateProvince.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365COMPANY, chkRequiredOffice365Company.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365ALTERNATEEMAILADDRESS, chkRequiredOffice365AlernateEmailAddress.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365FORCEPASSWORDCHANGE, chkRequiredOffice365ForceChangePassword.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365PASSWORDNEVEREXPIRES, chkRequiredOffice365PasswordNeverExpires.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365DEFAULTPASSWORD, chkRequiredOffice365DefaultPassword.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365NOTES, chkRequiredOffice365Notes.IsChecked ?? true);
        // The required MSOL keys follow. As with the hide keys, the prefix carries no special
        // handling here.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLMANAGER, chkRequiredMSOLManager.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLADDITIONALSMTPADDRESS, chkRequiredMSOLAdditionalSMTPAddress.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLACTIVESYNCPOLICY, chkRequiredMSOLActiveSyncPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLRETENTIONPOLICY, chkRequiredMSOLRetentionPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLFORWARDTO, chkRequiredMSOLForwardTo.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLGRANTSENDONBEHALFTO, chkRequiredMSOLGrantSendOnBehalfTo.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLGRANTMAILBOXPERMISSIONTO, chkRequiredMSOLGrantMailboxPermissionTo.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLACCESSRIGHTS, chkRequiredMSOLAccessRights.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLARCHIVEMAILBOX, chkRequiredMSOLArchiveMailBox.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLSELECTO365GROUPS, chkRequiredSelectOffice365Groups.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLLICENSES, chkRequiredLicense.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLDISABLESERVICEPLANS, chkRequiredDisablePlans.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLUSAGELOCATION, chkRequiredUsageLocation.IsChecked ?? true);
        // The required SFT run begins. Each SFT key is distinct from any earlier key with a
        // similar base name.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTALIASFORMAT, chkRequiredAliasFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTEMAILFORMAT, chkRequiredSFTEmailFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTUSERNAMEFORMAT, chkRequiredUserNameFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTNICKNAMEFORMAT, chkRequiredNickNameFormat.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTPASSWORDSETTING, chkRequiredPasswordSetting.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTEMPLOYEENO, chkRequiredSFTEmployeeNumber.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTALIAS, chkRequiredAlias.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTUSERNAME, chkRequiredSFTUserName.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTEMAILADDRESS, chkRequiredSFTEmailAddress.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTNICKNAME, chkRequiredNickName.IsChecked ?? true);
        // REQUIREDSFTDEFAULTPASSWORD is independent of REQUIREDDEFAULTPASSWORD and
        // REQUIREDOFFICE365DEFAULTPASSWORD.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTDEFAULTPASSWORD, chkRequiredSFTDefaultPassword.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTPHONEEXTENSION, chkRequiredPhoneExtension.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTCOMPANY, chkRequiredSFTCompany.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTDEPARTMENT, chkRequiredSFTDepartment.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTDIVISION, chkRequiredSFTDivision.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTROLE, chkRequiredSFTRole.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTPROFILE, chkRequiredSFTProfile.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTFAX, chkRequiredSFTFax.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTACTIVEUSER, chkRequiredSFTActiveUser.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTEMAILENCODING, chkRequiredEmailEncoding.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTSTREET, chkRequiredSFTStreet.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTCITY, chkRequiredSFTCity.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTSTATE, chkRequiredSFTState.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTPOSTALCODE, chkRequiredSFTPostalCode.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTCOUNTRY, chkRequiredSFTCountry.IsChecked ?? true);
        // FEDARATION and chkRequiredSFTTmeZone on the next line keep the hide block's spelling.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTFEDARATIONID, chkRequiredSFTFedarationID.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTTIMEZONE, chkRequiredSFTTmeZone.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTLOCALE, chkRequiredSFTLocale.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSFTLANGUAGE, chkRequiredSFTLanguage.IsChecked ?? true);

        // This is the lone required remote-routing-address-format flag, matching the lone hide
        // flag of the same base name.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMSOLREMOTEROUTINGADDRESSFORMAT, chkRequiredRemoteRoutingAddressFormat.IsChecked ?? true);

        // The required AD keys follow, each from its own Required-prefixed checkbox.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADNISDOMAIN, chkRequiredADNISDomain.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADUID, chkRequiredADUID.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADLOGINSHELL, chkRequiredADLoginShell.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADHOMEDIRECTORY, chkRequiredADHomeDirectory.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADPRIMARYGROUP, chkRequiredADPrimaryGroup.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDADSELECTGROUP, chkRequiredADSelectGroup.IsChecked ?? true);

        // Required extension attributes 1 through 15 follow, each key number paired with the
        // same-numbered checkbox. An off-by-one pairing here would silently swap which field is
        // required.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE1, chkRequiredExtensionAttribute1.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE2, chkRequiredExtensionAttribute2.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE3, chkRequiredExtensionAttribute3.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE4, chkRequiredExtensionAttribute4.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE5, chkRequiredExtensionAttribute5.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE6, chkRequiredExtensionAttribute6.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE7, chkRequiredExtensionAttribute7.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE8, chkRequiredExtensionAttribute8.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE9, chkRequiredExtensionAttribute9.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE10, chkRequiredExtensionAttribute10.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE11, chkRequiredExtensionAttribute11.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE12, chkRequiredExtensionAttribute12.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE13, chkRequiredExtensionAttribute13.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE14, chkRequiredExtensionAttribute14.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSIONATTRIBUTE15, chkRequiredExtensionAttribute15.IsChecked ?? true);

        // Required custom attributes 1 through 15 follow the same numbered pairing.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE1, chkRequiredCustomAttribute1.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE2, chkRequiredCustomAttribute2.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE3, chkRequiredCustomAttribute3.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE4, chkRequiredCustomAttribute4.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE5, chkRequiredCustomAttribute5.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE6, chkRequiredCustomAttribute6.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE7, chkRequiredCustomAttribute7.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE8, chkRequiredCustomAttribute8.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE9, chkRequiredCustomAttribute9.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE10, chkRequiredCustomAttribute10.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE11, chkRequiredCustomAttribute11.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE12, chkRequiredCustomAttribute12.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE13, chkRequiredCustomAttribute13.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE14, chkRequiredCustomAttribute14.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMATTRIBUTE15, chkRequiredCustomAttribute15.IsChecked ?? true);

        // Required permission flags. The checkbox names repeat the hide block's FullAcess and
        // SendandReceive spellings.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSENDONBEHALF, chkRequiredSendOnBehalf.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDFULLACCESSPERMISSION, chkRequiredFullAcessPermission.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPROHIBITSENDRECEIVEAT, chkRequiredProhibitSendandReceiveAt.IsChecked ?? true);

        // The required unified messaging and notify-email flags are set independently of each
        // other.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDUNIFIEDEXCHANGEUM, chkRequiredUnifiedExchangeUM.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDUNIFIEDUMMAILBOXPOLICY, chkRequiredUnifiedUMMailboxPolicy.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDNOTIFYEMAIL, chkRequiredNotifyEmail.IsChecked ?? true);

        // REQUIREDCUSTOMPILOTNUMBER pairs with chkRequiredPilotNumber, which has no Custom in its
        // name. Its hide counterpart used chkHideCustomPilotNumber, so the two checkbox names
        // differ by more than the prefix.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCUSTOMPILOTNUMBER, chkRequiredPilotNumber.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPIN, chkRequiredPIN.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPINEXPIRED, chkRequiredPINExpired.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXTENSION, chkRequiredExtension.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSIPRESOURCEIDENTIFIER, chkRequiredSIPResourceIdentifier.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDAIRSYNCNUMBER, chkRequiredAirSyncNumber.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOPERATORNUMBER, chkRequiredOperatorNumber.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDUMSMSNNOTIFICATIONOPTION, chkRequiredUMSMSNNotificationOption.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDFAXENABLED, chkRequiredFAXEnabled.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPINLESSACCESSTOVOICEMAILENABLED, chkRequiredPinlessAccessToVoiceMailEnabled.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDSUBSCRIBERACCESSENABLED, chkRequiredSubscriberAccessEnabled.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDTUIACCESSTOCALENDARENABLED, chkRequiredTUIAccessToCalendarEnabled.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDPLAYONPHONEENABLED, chkRequiredPlayOnPhoneEnabled.IsChecked ?? true);
        // As in the hide block, a key ending in ENABLED stores whether its field is required, not
        // the feature's own on or off state.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDALLOWUMCALLSFROMNONUSER, chkRequiredAllowUMCallsFromNonUser.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDCALLANSWERINGRULESENABLED, chkRequiredCallAnsweringRulesEnabled.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDANONYMOUSCALLERSCANLEAVEMESSAGES, chkRequiredAnonymousCallersCanLeaveMessages.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDAUTOMATICSPEECHRECOGNITIONENBLED, chkRequiredAutomaticSpeechRecognitionEnbled.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDMISSEDCALLNOTIFICATIONENBLED, chkRequiredMissedCallNotificationEnbled.IsChecked ?? true);
        // The required DirSync, hybrid server and domain controller flags are set here.
        // chkRequiredoffice365DomainController keeps its lowercase o.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365DIRSYNC, chkRequiredOffice365DirSync.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDEXCHANGEHYBRIDSERVER, chkRequiredExchangeHybridServer.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365DOMAINCONTROLLER, chkRequiredoffice365DomainController.IsChecked ?? true);

        // Required Office 365 custom attributes 1 through 9 are the last flags written before the
        // save.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE1, chkRequiredOffice365CustomAttribute1.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE2, chkRequiredOffice365CustomAttribute2.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE3, chkRequiredOffice365CustomAttribute3.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE4, chkRequiredOffice365CustomAttribute4.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE5, chkRequiredOffice365CustomAttribute5.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE6, chkRequiredOffice365CustomAttribute6.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE7, chkRequiredOffice365CustomAttribute7.IsChecked ?? true);
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE8, chkRequiredOffice365CustomAttribute8.IsChecked ?? true);
        // Once this call returns, every required and hide flag this handler sets has been handed
        // to the instance.
        instance.setUIRequierdSystemEnabled(UIRequierdSystem.REQUIREDOFFICE365CUSTOMATTRIBUTE9, chkRequiredOffice365CustomAttribute9.IsChecked ?? true);

        // SaveSetting is called exactly once, after all setter calls, so it runs with every value
        // written above. Moving it earlier would leave the later flags out of that save. Putting
        // it inside a loop of setters would save repeatedly for no gain.
        instance.SaveSetting();
        // Close runs only if SaveSetting returns normally. If it throws, the exception leaves the
        // handler before this line and the form stays open with the user's choices still on
        // screen.
        Close();
    }
}
