/*
 * Defines two enums that list the same form fields and settings in the same order, plus a
 * progress-callback delegate type that takes a sender and an integer progress value.
 */
using System.Windows;

namespace SelvaTor
{
	/// <summary>
	/// No member has an explicit value, so each value is its position: ADSelectGroup is 0, ALL is 6
	/// and LineURI2 is 81.
	/// </summary>
	public enum UIHideSystem
	{
		ADSelectGroup,
		ExchangeServer,
		ArchiveDatabase,
		ArchivePolicy,

		NewUserAD,
		UPNSuffix,
		ALL,
		DefaultPassword,
		ChangePassword,
		SamAccountName,
		DisplayNameFormat,
		CNFormat,
		UPNFormat,
		EmailFormat,
		AutoDiscovery,
		DomainController,
		ManagedFolder,

		MailBoxDatabase,
		ActiveSyncPolicy,
		ExchagneActiveSyncPolicy,
		MailBoxDatabase2,
		RetantionPolicy,
		ManagedFolderPolicy,
		OWAPolicy,

		LyncServer,
		RegistrarTool,
		ConferencingPolicy,
		SIPDomain,
		ExternalAccessPolicy,
		SIPAddress,
		Telephony,
		SIPAddressType,

		Office,
		Street,
		City,
		State,
		Zip,
		Country,
		Fax,
		IPPhone,

		AccountDisabled,
		Description,
		Company,
		Department,
		Manager,
		Notes,
		PasswordExpired,
		LogonScript,
		ProfilePath,
		Access,
		HomeFolderePath,
		AllowAccess,
		DenyAccess,
		ControlAccess,
		AccountExpiresOn,
		AccountExpiresAfter,
		DepartmentNumber,
		Division,
		EmployeeID,
		EmployeeNumber,
		EmployeeType,
		JPGPhoto,
		WebPage,

		AdditionalSMTP,
		OverirdeSMTP,
		HiddenGAL,
		DeliveryOptions,
		IssueWarning,
		ProhibitSend,
		KeepDeletedItem,
		ArchiveQuota,
		ArchiveWarning,
		ClientVersionPolicy,
		ClientPolicy,
		PINPolicy,
		DialPlan,
		LocationPolicy,
		ArchivingPolicy,
		VoicePolicy,

		LineURI,
		PrivateLine,
		/// <summary>
		/// As the highest value, LineURI2 gives the member count through (int)LineURI2 + 1, which
		/// is 82.
		/// </summary>
		LineURI2 // keep it last
	}

	/// <summary>
	/// Mirrors UIHideSystem member for member, so casting a value between the two enums lands on
	/// the member of the same name; for example, (UIRequierdSystem)(int)UIHideSystem.ALL is ALL.
	/// Inserting a member in only one of the enums breaks that match.
	/// </summary>
	public enum UIRequierdSystem
	{
		ADSelectGroup,
		ExchangeServer,
		ArchiveDatabase,
		ArchivePolicy,

		NewUserAD,
		UPNSuffix,
		ALL,
		DefaultPassword,
		ChangePassword,
		SamAccountName,
		DisplayNameFormat,
		CNFormat,
		UPNFormat,
		EmailFormat,
		AutoDiscovery,
		DomainController,
		ManagedFolder,

		MailBoxDatabase,
		ActiveSyncPolicy,
		ExchagneActiveSyncPolicy,
		MailBoxDatabase2,
		RetantionPolicy,
		ManagedFolderPolicy,
		OWAPolicy,

		LyncServer,
		RegistrarTool,
		ConferencingPolicy,
		SIPDomain,
		ExternalAccessPolicy,
		SIPAddress,
		Telephony,
		SIPAddressType,

		Office,
		Street,
		City,
		State,
		Zip,
		Country,
		Fax,
		IPPhone,

		AccountDisabled,
		Description,
		Company,
		Department,
		Manager,
		Notes,
		PasswordExpired,
		LogonScript,
		ProfilePath,
		Access,
		HomeFolderePath,
		AllowAccess,
		DenyAccess,
		ControlAccess,
		AccountExpiresOn,
		AccountExpiresAfter,
		DepartmentNumber,
		Division,
		EmployeeID,
		EmployeeNumber,
		EmployeeType,
		JPGPhoto,
		WebPage,

		AdditionalSMTP,
		OverirdeSMTP,
		HiddenGAL,
		DeliveryOptions,
		IssueWarning,
		ProhibitSend,
		KeepDeletedItem,
		ArchiveQuota,
		ArchiveWarning,
		ClientVersionPolicy,
		ClientPolicy,
		PINPolicy,
		DialPlan,
		LocationPolicy,
		ArchivingPolicy,
		VoicePolicy,

		LineURI,
		PrivateLine,
		/// <summary>
		/// As in UIHideSystem, this last member is 81, so the member count is 82.
		/// </summary>
		LineURI2 // keep it last
	}

	// delegates
	public delegate void ZTermProcessorProgressHandler(object sender, int progress);
}
