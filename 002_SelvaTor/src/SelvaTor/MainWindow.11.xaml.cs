/*
 * Copies the Exchange mailbox, permission, forwarding, custom-attribute, Unified Messaging, quota
 * and address settings from the window's template controls onto a HireDataAd object. Each text box
 * is copied only when its text is long enough, and each check box only when it is checked or
 * unchecked. Any field left blank, too short or indeterminate keeps whatever value the object
 * already held, so the call layers the form's input over the object's existing state. Nothing is
 * returned; the caller's object is changed in place.
 */
using System;
using System.Windows;

namespace SelvaTor
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Mutates CurrentNewHire in place and returns nothing. A null argument fails with
		/// NullReferenceException no later than the AutoMapiing assignment, because that line runs
		/// unconditionally.
		/// </summary>
		private void getExchangeHireDataFromUI(HireDataAd CurrentNewHire)
		{
			// The selected item is cast straight to string, so the combo box must be filled with
			// strings; any other item type throws InvalidCastException. With no selection,
			// ExchangeVersion keeps its prior value.
			if (comboBoxTemplate1ExchangeVersion.SelectedItem != null)
			{
				CurrentNewHire.ExchangeVersion = (string)comboBoxTemplate1ExchangeVersion.SelectedItem;
			}
			// Most plain text fields use a threshold of more than one character. A one-character
			// entry such as "A" is ignored and the property is left as it was, while "DB01" is
			// copied verbatim, without trimming or validation.
			if (textBoxTemplate1Exchange2007MailboxDatabase.Text.Length > 1)
			{
				CurrentNewHire.Exchange2007MailboxDatabase = textBoxTemplate1Exchange2007MailboxDatabase.Text;
			}
			if (textBoxTemplate1Exchange2007ManagedFolderPolicy.Text.Length > 1)
			{
				CurrentNewHire.Exchange2007ManagedFolderPolicy = textBoxTemplate1Exchange2007ManagedFolderPolicy.Text;
			}
			if (textBoxTemplate1Exchange2007ActiveSyncPolicy.Text.Length > 1)
			{
				CurrentNewHire.Exchange2007ActiveSyncPolicy = textBoxTemplate1Exchange2007ActiveSyncPolicy.Text;
			}
			if (textBoxTemplate1Exchange2010server.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010Server = textBoxTemplate1Exchange2010server.Text;
			}
			if (textBoxTemplate1Exchange2010MailboxDatabase.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010MailboxDatabase = textBoxTemplate1Exchange2010MailboxDatabase.Text;
			}
			if (textBoxTemplate1Exchange2010ArchiveDatabase.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010ArchiveDatabase = textBoxTemplate1Exchange2010ArchiveDatabase.Text;
			}
			if (textBoxTemplate1Exchange2010RetentionPolicy.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010RetentionPolicy = textBoxTemplate1Exchange2010RetentionPolicy.Text;
			}
			if (textBoxTemplate1Exchange2010AddressBookPolicy.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010AddressBookPolicy = textBoxTemplate1Exchange2010AddressBookPolicy.Text;
			}
			if (textBoxTemplate1Exchange2010ActiveSyncPolicy.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010ActiveSyncPolicy = textBoxTemplate1Exchange2010ActiveSyncPolicy.Text;
			}
			if (textBoxTemplate1Exchange2010OwaPolicy.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010OWAPolicy = textBoxTemplate1Exchange2010OwaPolicy.Text;
			}
			if (textBoxTemplate1Exchange2010ManagedFolderPolicy.Text.Length > 1)
			{
				CurrentNewHire.Exchange2010ManagedFolderPolicy = textBoxTemplate1Exchange2010ManagedFolderPolicy.Text;
			}
			// IsChecked is a nullable bool, so two separate tests are needed. An indeterminate
			// (null) check box matches neither test, and HiddenfromGAL keeps its earlier value.
			// The same true/false pair pattern is used for every later check box except
			// auto-mapping.
			if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == true)
			{
				CurrentNewHire.HiddenfromGAL = true;
			}
			if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
			{
				CurrentNewHire.HiddenfromGAL = false;
			}
			// Unlike the paired tests, GetValueOrDefault maps an indeterminate check box to false.
			// AutoMapiing is therefore overwritten on every call, even when the other flags are
			// left alone.
			CurrentNewHire.AutoMapiing = checkBoxTemplate1ExchangeAutoMapping.IsChecked.GetValueOrDefault();
			// The permission and forwarding targets are taken as raw text; nothing here resolves
			// or checks them against the directory.
			if (textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text.Length > 1)
			{
				CurrentNewHire.GrantFullAccessPermissionTo = textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text;
			}
			if (textBoxTemplate1GrantThispermission.Text.Length > 1)
			{
				CurrentNewHire.GrantSendAsPermissionTo = textBoxTemplate1GrantThispermission.Text;
			}
			if (textBoxTemplate1Forwardto.Text.Length > 1)
			{
				CurrentNewHire.ForwardTo = textBoxTemplate1Forwardto.Text;
			}
			if (textBoxTemplate1ExchangePrimarySMTP.Text.Length > 1)
			{
				CurrentNewHire.PrimarySMTPAddress = textBoxTemplate1ExchangePrimarySMTP.Text;
			}
			// Same nullable pattern as the GAL flag: only an explicit checked or unchecked state
			// replaces DeliverMessagetobothforwarding.
			if (checkBoxTemplate1delivermessagetoboth.IsChecked == true)
			{
				CurrentNewHire.DeliverMessagetobothforwarding = true;
			}
			if (checkBoxTemplate1delivermessagetoboth.IsChecked == false)
			{
				CurrentNewHire.DeliverMessagetobothforwarding = false;
			}
			// The fifteen custom attributes use a threshold of more than zero characters, not more
			// than one. A single character such as "X" is copied here, although the same entry
			// would be dropped in the mailbox fields above. An empty box still leaves the property
			// untouched rather than clearing it.
			if (textBoxTemplate1ExchangeCustomAttribute1.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute1 = textBoxTemplate1ExchangeCustomAttribute1.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute2.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute2 = textBoxTemplate1ExchangeCustomAttribute2.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute3.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute3 = textBoxTemplate1ExchangeCustomAttribute3.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute4.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute4 = textBoxTemplate1ExchangeCustomAttribute4.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute5.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute5 = textBoxTemplate1ExchangeCustomAttribute5.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute6.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute6 = textBoxTemplate1ExchangeCustomAttribute6.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute7.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute7 = textBoxTemplate1ExchangeCustomAttribute7.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute8.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute8 = textBoxTemplate1ExchangeCustomAttribute8.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute9.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute9 = textBoxTemplate1ExchangeCustomAttribute9.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute10.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute10 = textBoxTemplate1ExchangeCustomAttribute10.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute11.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute11 = textBoxTemplate1ExchangeCustomAttribute11.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute12.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute12 = textBoxTemplate1ExchangeCustomAttribute12.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute13.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute13 = textBoxTemplate1ExchangeCustomAttribute13.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute14.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute14 = textBoxTemplate1ExchangeCustomAttribute14.Text;
			}
			if (textBoxTemplate1ExchangeCustomAttribute15.Text.Length > 0)
			{
				CurrentNewHire.CustomAttribute15 = textBoxTemplate1ExchangeCustomAttribute15.Text;
			}
			// The Unified Messaging enable flag follows the same nullable pattern, so an
			// indeterminate check box leaves ExchangeUM_Enabled as it was. The UM text fields
			// below are copied regardless of whether this box is checked.
			if (CheckBoxExchangeUMEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_Enabled = true;
			}
			if (CheckBoxExchangeUMEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_Enabled = false;
			}
			// Like the custom attributes, the UM text fields accept any non-empty entry, so even a
			// one-digit extension or PIN is copied.
			if (TextBoxUMMailboxPolicy.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_MailboxPolicy = TextBoxUMMailboxPolicy.Text;
			}
			if (TextBoxExchangeUMExtension.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_Extensions = TextBoxExchangeUMExtension.Text;
			}
			if (TextBoxExchangeUMNotifyEmail.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_NotifyEmail = TextBoxExchangeUMNotifyEmail.Text;
			}
			if (TextBoxExchangeUMPilotNumber.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_PilotNumber = TextBoxExchangeUMPilotNumber.Text;
			}
			// The PIN is stored as the literal text typed, with no format or length check in this
			// method.
			if (TextBoxExchangeUMPIN.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_PIN = TextBoxExchangeUMPIN.Text;
			}
			if (TextBoxExchangeUMSIPResourceIdentifier.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_SIPResourceIdentifier = TextBoxExchangeUMSIPResourceIdentifier.Text;
			}
			// Each of the following UM feature flags is copied only for an explicit checked or
			// unchecked state, using the same two-test pattern.
			if (CheckBoxExchangeUMPINExpired.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_PINExpired = true;
			}
			if (CheckBoxExchangeUMPINExpired.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_PINExpired = false;
			}
			if (TextBoxExchangeUMAirSyncNumber.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_AirSyncNumbers = TextBoxExchangeUMAirSyncNumber.Text;
			}
			if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_AllowUMCallsFromNonUsers = true;
			}
			if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_AllowUMCallsFromNonUsers = false;
			}
			if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_AnonymousCallersCanLeaveMessages = true;
			}
			if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_AnonymousCallersCanLeaveMessages = false;
			}
			if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_AutomaticSpeechRecognitionEnabled = true;
			}
			if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_AutomaticSpeechRecognitionEnabled = false;
			}
			if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_CallAnsweringRulesEnabled = true;
			}
			if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_CallAnsweringRulesEnabled = false;
			}
			if (CheckBoxExchangeUMFaxEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_FaxEnabled = true;
			}
			if (CheckBoxExchangeUMFaxEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_FaxEnabled = false;
			}
			if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_MissedCallNotificationEnabled = true;
			}
			if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_MissedCallNotificationEnabled = false;
			}
			if (TextBoxExchangeUMOperatorNumber.Text.Length > 0)
			{
				CurrentNewHire.ExchangeUM_OperatorNumber = TextBoxExchangeUMOperatorNumber.Text;
			}
			if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_PinlessAccessToVoiceMailEnabled = true;
			}
			if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_PinlessAccessToVoiceMailEnabled = false;
			}
			if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_PlayOnPhoneEnabled = true;
			}
			if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_PlayOnPhoneEnabled = false;
			}
			if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_SubscriberAccessEnabled = true;
			}
			if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_SubscriberAccessEnabled = false;
			}
			if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
			{
				CurrentNewHire.ExchangeUM_TUIAccessToCalendarEnabled = true;
			}
			if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
			{
				CurrentNewHire.ExchangeUM_TUIAccessToCalendarEnabled = false;
			}
			// The selected item must be a string that exactly matches an
			// ExchangeUM_UMSMSNotificationOption member name (Enum.Parse here is case-sensitive).
			// An unknown name throws ArgumentException. Because the assignments run in order, such
			// an exception leaves every property above already set and the quota and SMTP fields
			// below unchanged.
			if (ComboBoxUMSMSNotificationOption.SelectedItem != null)
			{
				CurrentNewHire.ExchangeUMSMSNotificationOption = (ExchangeUM_UMSMSNotificationOption)Enum.Parse(typeof(ExchangeUM_UMSMSNotificationOption), (string)ComboBoxUMSMSNotificationOption.SelectedItem);
			}
			// Quota and retention values return to the more-than-one-character threshold. They are
			// stored as text exactly as typed, so any units or number format are kept without
			// being parsed here.
			if (textBoxTemplate1ExchangeArchiveQuota.Text.Length > 1)
			{
				CurrentNewHire.ExchangeArchiveQuota = textBoxTemplate1ExchangeArchiveQuota.Text;
			}
			if (textBoxTemplate1ExchangeArchiveWarningQuota.Text.Length > 1)
			{
				CurrentNewHire.ExchangeArchiveWarningQuota = textBoxTemplate1ExchangeArchiveWarningQuota.Text;
			}
			if (textBoxTemplate1ExchangeIssueWarningAt.Text.Length > 1)
			{
				CurrentNewHire.IssueWarningAt = textBoxTemplate1ExchangeIssueWarningAt.Text;
			}
			if (textBoxTemplate1ExchangeProhibitSendAt.Text.Length > 1)
			{
				CurrentNewHire.ProhibitSendAt = textBoxTemplate1ExchangeProhibitSendAt.Text;
			}
			if (textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text.Length > 1)
			{
				CurrentNewHire.ProhibitSendandReceiveAt = textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text;
			}
			// Keepdeleteditemsfor is likewise stored as the raw string; no conversion to a time
			// span happens in this method.
			if (textBoxTemplate1ExchangeKeepDeletedItemsfor.Text.Length > 1)
			{
				CurrentNewHire.Keepdeleteditemsfor = textBoxTemplate1ExchangeKeepDeletedItemsfor.Text;
			}
			if (textBoxTemplate1ExchangeAdditonalSMTP.Text.Length > 1)
			{
				CurrentNewHire.AdditionalSMTPAddress = textBoxTemplate1ExchangeAdditonalSMTP.Text.Replace(" ", "");
			}
		}
	}
}
