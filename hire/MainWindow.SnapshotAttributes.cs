/*
 * Copies the current state of the window's user-configuration controls into a template object, one
 * key at a time, through that object's addTemplateItem(key, category, value) method. There are
 * three groups: unified messaging settings, fifteen Exchange custom attributes and fifteen AD
 * extension attributes. Each group has one overload that takes a TemplateCopy and one that takes a
 * Template, with the same keys, categories and conditions. Check boxes become the strings "True"
 * or "False", text boxes pass their Text as it stands, and the SMS notification combo box passes
 * its selected item. The methods only read controls and write to the object passed in, so what
 * happens to a repeated key is decided by addTemplateItem.
 */
using System.Data.SqlClient;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Writes the unified messaging settings into a TemplateCopy. Each check box is tested once
        /// against true and once against false. A checked box writes "True", an unchecked one
        /// writes "False", and a box whose IsChecked is null writes nothing for its key. Text boxes
        /// are written without any condition.
        /// </summary>
        private void CopysaveExchangeUmAttributes(TemplateCopy tp)
		{
			// IsChecked is a bool?, so it has to be compared with true explicitly. For example, a
			// ticked enable box adds the item ("UserConfig_ExchangeUM_Enabled", "Exchange 2010",
			// "True").
			if (CheckBoxExchangeUMEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", convertedbool);
			}
			// This is a second if rather than an else. An indeterminate box, where IsChecked is
			// null, matches neither test, so the key is left out of the template instead of being
			// written as "False".
			if (CheckBoxExchangeUMEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", convertedbool);
			}
			// The mailbox policy, extension, notify email, pilot number and PIN are taken from
			// their text boxes exactly as typed. Nothing here trims or validates them.
			tp.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", "Exchange 2010", TextBoxUMMailboxPolicy.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_Extensions", "Exchange 2010", TextBoxExchangeUMExtension.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_NotifyEmail", "Exchange 2010", TextBoxExchangeUMNotifyEmail.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", "Exchange 2010", TextBoxExchangeUMPilotNumber.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_PIN", "Exchange 2010", TextBoxExchangeUMPIN.Text);
			// Follows the same true/false/null pattern as the enable box. A ticked box adds
			// ("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", "True").
			if (CheckBoxExchangeUMPINExpired.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMPINExpired.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", convertedbool);
			}
			// The SIP resource identifier and the AirSync numbers are plain text fields written on
			// every call.
			tp.addTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier", "Exchange 2010", TextBoxExchangeUMSIPResourceIdentifier.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers", "Exchange 2010", TextBoxExchangeUMAirSyncNumber.Text);
			if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Active Directory", convertedbool);
			}
			// From here the remaining check boxes each get their own true test and false test, so
			// each key is written at most once per call.
			if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", convertedbool);
			}
			// The key is built from the setting name, not the control name. The box
			// CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled writes the key
			// UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled.
			if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", convertedbool);
			}
			// Fax enablement follows the same pattern. An unticked box adds
			// ("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", "False").
			if (CheckBoxExchangeUMFaxEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMFaxEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", convertedbool);
			}
			// The operator number sits between check box pairs, but it is written on every call
			// with whatever text the box holds.
			tp.addTemplateItem("UserConfig_ExchangeUM_OperatorNumber", "Exchange 2010", TextBoxExchangeUMOperatorNumber.Text);
			if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", convertedbool);
			}
			// Subscriber access is read from the box with the AllowUM prefix and written under the
			// shorter key UserConfig_ExchangeUM_SubscriberAccessEnabled.
			if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", convertedbool);
			}
			// Here the key keeps the AllowUMTUI wording of the control name.
			if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", convertedbool);
			}
			// A SelectedIndex of -1 means nothing is selected, and then the key is omitted rather
			// than written empty. When an entry is selected, the cast requires SelectedItem to be
			// a string; any other item type throws InvalidCastException.
			if (ComboBoxUMSMSNotificationOption.SelectedIndex != -1)
			{
				tp.addTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption", "Exchange 2010", (string)ComboBoxUMSMSNotificationOption.SelectedItem);
			}
		}

		/// <summary>
		/// Writes Exchange custom attributes 1 to 15 into a TemplateCopy, all under the category
		/// "Exchange 2010". Each key ends in the same number as its text box, so box 7 feeds
		/// UserConfig_Exchange_CustomAttribute7.
		/// </summary>
		private void CopysaveExchangeCustomAttributes(TemplateCopy tp)
		{
			// Only attribute 1 is guarded by a null test. When Text is not null, calling ToString
			// on a string returns the same text, so the value written matches what the other
			// fields would write.
			if (textBoxTemplate1ExchangeCustomAttribute1.Text != null)
			{
				string ExchangeCustomAttribute1 = textBoxTemplate1ExchangeCustomAttribute1.Text.ToString();
				tp.addTemplateItem("UserConfig_Exchange_CustomAttribute1", "Exchange 2010", ExchangeCustomAttribute1);
			}
			// Attributes 2 to 15 pass Text straight through, with no test, so all of them are
			// added on every call.
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute2", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute2.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute3", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute3.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute4", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute4.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute5", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute5.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute6", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute6.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute7", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute7.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute8", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute8.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute9", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute9.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute10", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute10.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute11", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute11.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute12", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute12.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute13", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute13.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute14", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute14.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute15", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute15.Text);
		}

		/// <summary>
		/// Writes AD extension attributes 1 to 15 into a TemplateCopy under the category "Active
		/// Directory". There are no conditions, so every call adds all fifteen keys, and each key's
		/// number matches its text box.
		/// </summary>
		private void CopysaveADExtensionAttributes(TemplateCopy tp)
		{
			// For example, if box 1 holds the text abc, this adds
			// ("UserConfig_AD_ExtensionAttribute1", "Active Directory", "abc").
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute1", "Active Directory", textBoxTemplate1ADExtensionAttribute1.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute2", "Active Directory", textBoxTemplate1ADExtensionAttribute2.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute3", "Active Directory", textBoxTemplate1ADExtensionAttribute3.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute4", "Active Directory", textBoxTemplate1ADExtensionAttribute4.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute5", "Active Directory", textBoxTemplate1ADExtensionAttribute5.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute6", "Active Directory", textBoxTemplate1ADExtensionAttribute6.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute7", "Active Directory", textBoxTemplate1ADExtensionAttribute7.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute8", "Active Directory", textBoxTemplate1ADExtensionAttribute8.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute9", "Active Directory", textBoxTemplate1ADExtensionAttribute9.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute10", "Active Directory", textBoxTemplate1ADExtensionAttribute10.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute11", "Active Directory", textBoxTemplate1ADExtensionAttribute11.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute12", "Active Directory", textBoxTemplate1ADExtensionAttribute12.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute13", "Active Directory", textBoxTemplate1ADExtensionAttribute13.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute14", "Active Directory", textBoxTemplate1ADExtensionAttribute14.Text);
			// The fifteenth attribute is the last key this overload writes.
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute15", "Active Directory", textBoxTemplate1ADExtensionAttribute15.Text);
		}

		/// <summary>
		/// This is the Template overload of the unified messaging copy. Its keys, categories and
		/// null handling match the TemplateCopy version, and the compiler picks between the two by
		/// the static type of the argument. A change to one list of keys therefore leaves the other
		/// unchanged unless it is edited as well.
		/// </summary>
		private void CopysaveExchangeUmAttributes(Template tp)
		{
			// A checked box adds "True" for UserConfig_ExchangeUM_Enabled.
			if (CheckBoxExchangeUMEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", convertedbool);
			}
			// An unchecked box adds "False". An indeterminate box adds nothing for this key.
			if (CheckBoxExchangeUMEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", convertedbool);
			}
			// These text fields are written with no condition, in the same order as in the
			// TemplateCopy overload.
			tp.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", "Exchange 2010", TextBoxUMMailboxPolicy.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_Extensions", "Exchange 2010", TextBoxExchangeUMExtension.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_NotifyEmail", "Exchange 2010", TextBoxExchangeUMNotifyEmail.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", "Exchange 2010", TextBoxExchangeUMPilotNumber.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_PIN", "Exchange 2010", TextBoxExchangeUMPIN.Text);
			// A ticked PIN-expired box writes "True", an unticked one writes "False", and a null
			// state writes nothing.
			if (CheckBoxExchangeUMPINExpired.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMPINExpired.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", convertedbool);
			}
			// The SIP identifier and AirSync numbers are copied as typed.
			tp.addTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier", "Exchange 2010", TextBoxExchangeUMSIPResourceIdentifier.Text);
			tp.addTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers", "Exchange 2010", TextBoxExchangeUMAirSyncNumber.Text);
			if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Active Directory", convertedbool);
			}
			// Each remaining boolean setting uses two separate if tests, so only a definite true
			// or false state produces an item.
			if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", convertedbool);
			}
			// Fax enablement adds "True" or "False" under the category "Exchange 2010".
			if (CheckBoxExchangeUMFaxEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMFaxEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", convertedbool);
			}
			// The operator number is always written, even when its box is empty.
			tp.addTemplateItem("UserConfig_ExchangeUM_OperatorNumber", "Exchange 2010", TextBoxExchangeUMOperatorNumber.Text);
			if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", convertedbool);
			}
			// Play-on-phone follows the same pattern of two tests with no else.
			if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", convertedbool);
			}
			// This is the last check box pair; the SMS option comes after it.
			if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
			{
				string convertedbool = "True";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", convertedbool);
			}
			if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
			{
				string convertedbool = "False";
				tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", convertedbool);
			}
			// Nothing is written when no entry is selected (index -1). A selected entry must be a
			// string for the cast to succeed.
			if (ComboBoxUMSMSNotificationOption.SelectedIndex != -1)
			{
				tp.addTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption", "Exchange 2010", (string)ComboBoxUMSMSNotificationOption.SelectedItem);
			}
		}

		/// <summary>
		/// This is the Template overload for Exchange custom attributes 1 to 15, matching the
		/// TemplateCopy version key for key.
		/// </summary>
		private void CopysaveExchangeCustomAttributes(Template tp)
		{
			// As in the other overload, only attribute 1 is tested for null before its text is
			// written.
			if (textBoxTemplate1ExchangeCustomAttribute1.Text != null)
			{
				string ExchangeCustomAttribute1 = textBoxTemplate1ExchangeCustomAttribute1.Text.ToString();
				tp.addTemplateItem("UserConfig_Exchange_CustomAttribute1", "Exchange 2010", ExchangeCustomAttribute1);
			}
			// Attributes 2 to 15 are added on every call with their current Text.
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute2", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute2.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute3", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute3.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute4", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute4.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute5", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute5.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute6", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute6.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute7", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute7.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute8", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute8.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute9", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute9.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute10", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute10.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute11", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute11.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute12", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute12.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute13", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute13.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute14", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute14.Text);
			tp.addTemplateItem("UserConfig_Exchange_CustomAttribute15", "Exchange 2010", textBoxTemplate1ExchangeCustomAttribute15.Text);
		}

		/// <summary>
		/// This is the Template overload for AD extension attributes. It adds fifteen keys under
		/// the category "Active Directory" with no conditions.
		/// </summary>
		private void CopysaveADExtensionAttributes(Template tp)
		{
			// If box 1 is empty, the key is still added, carrying that box's text unchanged.
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute1", "Active Directory", textBoxTemplate1ADExtensionAttribute1.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute2", "Active Directory", textBoxTemplate1ADExtensionAttribute2.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute3", "Active Directory", textBoxTemplate1ADExtensionAttribute3.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute4", "Active Directory", textBoxTemplate1ADExtensionAttribute4.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute5", "Active Directory", textBoxTemplate1ADExtensionAttribute5.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute6", "Active Directory", textBoxTemplate1ADExtensionAttribute6.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute7", "Active Directory", textBoxTemplate1ADExtensionAttribute7.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute8", "Active Directory", textBoxTemplate1ADExtensionAttribute8.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute9", "Active Directory", textBoxTemplate1ADExtensionAttribute9.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute10", "Active Directory", textBoxTemplate1ADExtensionAttribute10.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute11", "Active Directory", textBoxTemplate1ADExtensionAttribute11.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute12", "Active Directory", textBoxTemplate1ADExtensionAttribute12.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute13", "Active Directory", textBoxTemplate1ADExtensionAttribute13.Text);
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute14", "Active Directory", textBoxTemplate1ADExtensionAttribute14.Text);
			// The fifteenth attribute is the final item written to the template.
			tp.addTemplateItem("UserConfig_AD_ExtensionAttribute15", "Active Directory", textBoxTemplate1ADExtensionAttribute15.Text);
        }
    }
}
