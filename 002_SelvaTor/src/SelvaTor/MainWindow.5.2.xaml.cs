/*
 * Reads the main window's Exchange unified messaging controls, its fifteen Exchange custom
 * attribute boxes and its fifteen Active Directory extension attribute boxes. It records each one
 * on a target object through addTemplateItem, as a key, a group label and a string value. Each of
 * the three groups has one method for a TemplateCopy and one for a Template, and the two make the
 * same control reads in the same order. So both targets get the same items for the same window
 * state. The methods share no fields and need no call order among themselves, but they read the
 * controls as they stand at call time.
 */
using System;
using System.DirectoryServices;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.DirectoryServices.ActiveDirectory;
using System.Resources;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        // copies the parameters from the window to the template copy
        void CopysaveExchangeUmAttributes(TemplateCopy tp)
        {
            // CheckBox.IsChecked is a bool?, so each box is tested once against true and once
            // against false. When IsChecked is null, as with an indeterminate three-state box,
            // neither branch runs and no item for UserConfig_ExchangeUM_Enabled is written at all.
            // Checked gives the text True and unchecked gives False.
            if (CheckBoxExchangeUMEnabled.IsChecked == true)
            {
                // The flag is stored as text rather than as a bool; True is the same spelling
                // bool.ToString gives, so bool.Parse would turn it back into true.
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", BoolValue);
            }
            // Text box values go through without trimming or checking, so an empty box is stored
            // as an empty string rather than left out.
            tp.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", "Exchange 2010", TextBoxUMMailboxPolicy.Text);

            // The extension text is stored as one string, with any separators the user typed kept
            // inside it; nothing here splits it into separate numbers.
            tp.addTemplateItem("UserConfig_ExchangeUM_Extensions", "Exchange 2010", TextBoxExchangeUMExtension.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_NotifyEmail", "Exchange 2010", TextBoxExchangeUMNotifyEmail.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", "Exchange 2010", TextBoxExchangeUMPilotNumber.Text);

            // The PIN is copied exactly as typed, with no length or digit check at this point, so
            // any format rule has to be applied wherever the item is later read.
            tp.addTemplateItem("UserConfig_ExchangeUM_PIN", "Exchange 2010", TextBoxExchangeUMPIN.Text);

            // Same three-way pattern as the enabled flag: True, False, or no PINExpired item when
            // the check box state is null.
            if (CheckBoxExchangeUMPINExpired.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", BoolValue);
            }

            // The SIP resource identifier and the AirSync numbers below are plain text copies,
            // each under its own key, in the order the window lists them.
            tp.addTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier", "Exchange 2010", TextBoxExchangeUMSIPResourceIdentifier.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers", "Exchange 2010", TextBoxExchangeUMAirSyncNumber.Text);

            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Active Directory", BoolValue);
            }

            // Each remaining UM flag follows the same rule: one item per check box when its state
            // is true or false, and none when it is null. So the number of UM items written can
            // vary from call to call.
            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", BoolValue);
            }

            // Fax, missed call notification and the later access flags each write under their own
            // key, so a flag that is left unset does not disturb the others.
            if (CheckBoxExchangeUMFaxEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMFaxEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", BoolValue);
            }

            // The operator number sits between the flags and is written unconditionally, empty or
            // not, like the other text boxes in this method.
            tp.addTemplateItem("UserConfig_ExchangeUM_OperatorNumber", "Exchange 2010", TextBoxExchangeUMOperatorNumber.Text);

            // The check box name carries AllowUM, but the key written here is
            // PinlessAccessToVoiceMailEnabled; the key, not the control name, is what ends up in
            // the template.
            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", BoolValue);
            }

            // Subscriber access is stored under SubscriberAccessEnabled, without the AllowUM part
            // of its check box name.
            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", BoolValue);
            }

            // Here the key keeps the AllowUMTUIAccessToCalendarEnabled form, matching the check
            // box name, unlike the flags just above.
            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", BoolValue);
            }

            // SelectedIndex is -1 when nothing is selected, and then no SMS notification option
            // item is written. The selected item is cast straight to string, so the combo box must
            // hold string items; any other item type would make the cast throw
            // InvalidCastException.
            if (ComboBoxUMSMSNotificationOption.SelectedIndex != -1)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption", "Exchange 2010", (string)ComboBoxUMSMSNotificationOption.SelectedItem);
            }
        }
        /// <summary>
        /// Copies the fifteen custom attribute boxes onto keys UserConfig_Exchange_CustomAttribute1
        /// to 15 under the Exchange 2010 label. Box numbers match key numbers, so the box ending in
        /// 7 fills CustomAttribute7.
        /// </summary>
        void CopysaveExchangeCustomAttributes(TemplateCopy tp)
        {
            // The first attribute is written only when its Text is not null, and ToString on a
            // string gives back the same text. With null, no CustomAttribute1 item is added, while
            // the other fourteen are still added.
            if (textBoxTemplate1ExchangeCustomAttribute1.Text != null)
            {
                String ex;
                ex = textBoxTemplate1ExchangeCustomAttribute1.Text.ToString();

                tp.addTemplateItem("UserConfig_Exchange_CustomAttribute1", "Exchange 2010", ex);
            }
            // Attributes 2 to 15 are passed without a null check; each call runs whatever the box
            // holds, so these fourteen keys are written on every call.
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
        /// Copies the fifteen Active Directory extension attribute boxes onto keys
        /// UserConfig_AD_ExtensionAttribute1 to 15 under the Active Directory label. There are
        /// fifteen unconditional calls, so every key is written each time, empty boxes included.
        /// Box number and key number match one to one.
        /// </summary>
        void CopysaveADExtensionAttributes(TemplateCopy tp)
        {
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
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute15", "Active Directory", textBoxTemplate1ADExtensionAttribute15.Text);
        }

        /// <summary>
        /// Overload for a Template target: the same control reads, keys, labels and order as the
        /// TemplateCopy version above. The compiler picks between them by the argument type, so a
        /// UM key or control change made in one should be made in the other to keep both targets
        /// alike.
        /// </summary>
        void CopysaveExchangeUmAttributes(Template tp)
        {
            // A null IsChecked again writes nothing for the enabled key, so a Template filled from
            // an indeterminate box has no UserConfig_ExchangeUM_Enabled item.
            if (CheckBoxExchangeUMEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", BoolValue);
            }
            // Text values, from the mailbox policy down to the PIN, are written as typed, empty
            // strings included, just as in the TemplateCopy overload.
            tp.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", "Exchange 2010", TextBoxUMMailboxPolicy.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_Extensions", "Exchange 2010", TextBoxExchangeUMExtension.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_NotifyEmail", "Exchange 2010", TextBoxExchangeUMNotifyEmail.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", "Exchange 2010", TextBoxExchangeUMPilotNumber.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_PIN", "Exchange 2010", TextBoxExchangeUMPIN.Text);

            // PINExpired gets True, False or no item, depending on whether the check box state is
            // true, false or null.
            if (CheckBoxExchangeUMPINExpired.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", BoolValue);
            }

            // The SIP resource identifier and the AirSync numbers are stored as raw text under
            // their own keys.
            tp.addTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier", "Exchange 2010", TextBoxExchangeUMSIPResourceIdentifier.Text);

            tp.addTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers", "Exchange 2010", TextBoxExchangeUMAirSyncNumber.Text);

            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Active Directory", BoolValue);
            }

            // From here to the calendar flag, each check box adds at most one item, so a Template
            // built from a window with unset boxes holds fewer UM items than one built from a
            // fully set window.
            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMFaxEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMFaxEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", BoolValue);
            }

            // The operator number is written unconditionally, between the missed call flag and the
            // pinless access flag, in the same place as in the TemplateCopy version.
            tp.addTemplateItem("UserConfig_ExchangeUM_OperatorNumber", "Exchange 2010", TextBoxExchangeUMOperatorNumber.Text);

            // The key drops the AllowUM part of the check box name, as in the TemplateCopy
            // overload, so both targets store the same key.
            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", BoolValue);
            }

            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", BoolValue);
            }

            // The calendar flag keeps the AllowUMTUIAccessToCalendarEnabled key, the same as in
            // the TemplateCopy overload.
            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
            {
                String BoolValue;
                BoolValue = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", BoolValue);
            }
            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
            {
                String BoolValue;
                BoolValue = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", BoolValue);
            }

            // With no selection (index -1), the SMS option is left out of the Template. A
            // non-string selected item would throw on the cast before anything is added.
            if (ComboBoxUMSMSNotificationOption.SelectedIndex != -1)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption", "Exchange 2010", (string)ComboBoxUMSMSNotificationOption.SelectedItem);
            }
        }
        /// <summary>
        /// Custom attribute overload for a Template, with the same fifteen keys under the Exchange
        /// 2010 label and the same handling as the TemplateCopy version.
        /// </summary>
        void CopysaveExchangeCustomAttributes(Template tp)
        {
            // Only CustomAttribute1 depends on a non-null Text; when that text is present,
            // ToString returns it unchanged before it is stored.
            if (textBoxTemplate1ExchangeCustomAttribute1.Text != null)
            {
                String ex;
                ex = textBoxTemplate1ExchangeCustomAttribute1.Text.ToString();

                tp.addTemplateItem("UserConfig_Exchange_CustomAttribute1", "Exchange 2010", ex);
            }
            // The other fourteen attributes are added on each call, whatever their boxes contain.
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
        /// Extension attribute overload for a Template: fifteen unconditional calls under the
        /// Active Directory label, in box order 1 to 15, the same as the TemplateCopy version.
        /// </summary>
        void CopysaveADExtensionAttributes(Template tp)
        {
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
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute15", "Active Directory", textBoxTemplate1ADExtensionAttribute15.Text);
        }
    }
}
