/*
 * Copies the values entered in the template window's Lync, custom-script and Exchange controls
 * onto a HireDataAd object supplied by the caller, so later code can read them from that object.
 * Each method changes its argument in place and returns nothing. A field is assigned only when its
 * control holds a value, so an empty control leaves the value the object already had. The minimum
 * text length differs by group: most text boxes need more than one character, the custom
 * attributes and UM text boxes need at least one, and the phone and SIP URI boxes need more than
 * four. The line URI result depends on whether the hire already carries a telephoneNumber AD
 * property, so that property must be settled before getLyncHireDataFromUI runs.
 */
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Services;
using System;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Cryptography;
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
        /// Fills the Lync and SIP settings of the given hire from the template controls. It reads
        /// only UI state and the hire's AD properties, plus macroManager for the line URI.
        /// </summary>
        private void getLyncHireDataFromUI(HireDataAd CurrentNewHire)
        {
            // The Length > 1 test ignores single-character input as well as empty input. For
            // example, a lone "x" in the front-end server box leaves LyncFEserver unchanged.
            if (textBoxTemplate1Lync2010FEServer.Text.Length > 1)
            {
                CurrentNewHire.LyncFEserver = textBoxTemplate1Lync2010FEServer.Text;
            }

            if (textBox1Template1Lync2010ConferencingPolicy.Text.Length > 1)
            {
                CurrentNewHire.ConferencingPolicy = textBox1Template1Lync2010ConferencingPolicy.Text;
            }

            if (textBoxTemplate1Lync2010ExternalAccessPolicy.Text.Length > 1)
            {
                CurrentNewHire.ExternalAccessPolicy = textBoxTemplate1Lync2010ExternalAccessPolicy.Text;
            }

            if (textBoxTemplate1Lync2010RegistrarPool.Text.Length > 1)
            {
                CurrentNewHire.RegistrarPool = textBoxTemplate1Lync2010RegistrarPool.Text;
            }

            if (textBoxTemplate1Lync2010SipDomain.Text.Length > 1)
            {
                CurrentNewHire.SipDomain = textBoxTemplate1Lync2010SipDomain.Text;
            }

            if (textBoxTemplate1Lync2010ArchivingPolicy.Text.Length > 1)
            {
                CurrentNewHire.ArchivingPolicy = textBoxTemplate1Lync2010ArchivingPolicy.Text;
            }

            // SelectedItem is cast straight to string, so the combo box items must be plain
            // strings or the cast throws InvalidCastException. With nothing selected, the existing
            // value is kept.
            if (comboBoxTemplate1LyncSipAddressType.SelectedItem != null)
            {
                CurrentNewHire.SipAddressType = (string)comboBoxTemplate1LyncSipAddressType.SelectedItem;
            }

            if (comboBoxTemplate1LyncTelephony.SelectedItem != null)
            {
                CurrentNewHire.LyncTelephony = (string)comboBoxTemplate1LyncTelephony.SelectedItem;
            }

            if (textBoxTemplate1ClientVersionPolicy.Text.Length > 1)
            {
                CurrentNewHire.ClientVersionPolicy = textBoxTemplate1ClientVersionPolicy.Text;
            }

            if (textBoxTemplate1PINPolicy.Text.Length > 1)
            {
                CurrentNewHire.PINPolicy = textBoxTemplate1PINPolicy.Text;
            }

            if (textBoxTemplate1LocationPolicy.Text.Length > 1)
            {
                CurrentNewHire.LocationPolicy = textBoxTemplate1LocationPolicy.Text;
            }

            if (textBoxTemplate1ClientPolicy.Text.Length > 1)
            {
                CurrentNewHire.ClientPolicy = textBoxTemplate1ClientPolicy.Text;
            }

            if (textBoxTemplate1DialPlan.Text.Length > 1)
            {
                CurrentNewHire.DialPlan = textBoxTemplate1DialPlan.Text;
            }

            if (textBoxTemplate1VoicePolicy.Text.Length > 1)
            {
                CurrentNewHire.VoicePolicy = textBoxTemplate1VoicePolicy.Text;
            }

            // Needs more than four characters, so a value must be longer than a bare "tel:" to
            // count. The text is lowercased first, which lets "TEL:", "Tel:" or "tel:" all pass
            // the Contains check. Example: "+4912345" lacks the scheme and becomes "TEL:+4912345",
            // while "Tel:+4912345" becomes "tel:+4912345" and is left unprefixed.
            if (textBoxTemplate1LineURI.Text.Length > 4)
            {
                CurrentNewHire.LineURI = this.textBoxTemplate1LineURI.Text.ToLower();
                if (!CurrentNewHire.LineURI.Contains("tel:"))
                {
                    CurrentNewHire.LineURI = "TEL:" + CurrentNewHire.LineURI;
                }

                // When the hire has a telephoneNumber AD property, the typed value is replaced
                // completely. The replacement is the source value of the macro definition bound to
                // this text box by its control name, so the prefixing above has no effect on the
                // result in this case.
                if (CurrentNewHire.hasAdProperty(AdUserProperty.telephoneNumber))
                {
                    CurrentNewHire.LineURI = macroManager.getMacroSourceValue(macroManager.getMacroDefinitionByFieldName(textBoxTemplate1LineURI.Name).Name);
                }

                // Without a telephoneNumber, a value that still holds the "%deskphone%"
                // placeholder has nothing to expand from, so LineURI is cleared to null instead of
                // keeping the raw placeholder. Because of the earlier lowercasing, "%DeskPhone%"
                // typed in any case also matches.
                if (!CurrentNewHire.hasAdProperty(AdUserProperty.telephoneNumber))
                {
                    if (CurrentNewHire.LineURI.Contains("%deskphone%"))
                    {
                        CurrentNewHire.LineURI = null;
                    }
                }
            }

            // Follows the same rule as the line URI: more than four characters, lowercased, and
            // prefixed with "sip:" when missing. Example: "pool01.example.com" becomes
            // "sip:pool01.example.com". Here the added prefix is lowercase, and no macro
            // substitution takes place.
            if (textBoxTemplate1LineServerURI.Text.Length > 4)
            {
                CurrentNewHire.LineServerURI = this.textBoxTemplate1LineServerURI.Text.ToLower();
                if (!CurrentNewHire.LineServerURI.Contains("sip:"))
                {
                    CurrentNewHire.LineServerURI = "sip:" + CurrentNewHire.LineServerURI;
                }
            }

            // Handled like the line URI, with lowercasing and a "TEL:" prefix when "tel:" is
            // absent. There is no telephoneNumber or placeholder check for this field.
            if (textBoxTemplate1PrivateLine.Text.Length > 4)
            {
                CurrentNewHire.PrivateLine = this.textBoxTemplate1PrivateLine.Text.ToLower();
                if (!CurrentNewHire.PrivateLine.Contains("tel:"))
                {
                    CurrentNewHire.PrivateLine = "TEL:" + CurrentNewHire.PrivateLine;
                }
            }

            // The custom SIP address is stored exactly as typed, without lowercasing or a "sip:"
            // prefix.
            if (textBoxTemplate1SIPAddress.Text.Length > 1)
            {
                CurrentNewHire.CustomSIPAddress = textBoxTemplate1SIPAddress.Text;
            }
        }

        /// <summary>
        /// Appends the string form of each CustomScript in the list view to the hire's
        /// ListViewCustomScripts collection. It adds rather than replaces, so calling it twice on
        /// the same hire doubles the entries. Every item must be a CustomScript, or the foreach
        /// cast throws InvalidCastException. An empty list view adds nothing.
        /// </summary>
        private void getCustomScriptDataFromUI(HireDataAd CurrentNewHire)
        {
            if (ListViewCustomScripts.Items.Count > 0)
            {
                foreach (CustomScript cs in ListViewCustomScripts.Items)
                {
                    CurrentNewHire.ListViewCustomScripts.Add(cs.ToString());
                }
            }
        }

        /// <summary>
        /// Fills the Exchange mailbox, forwarding, custom attribute, unified messaging (UM), quota
        /// and address settings of the given hire from the template controls. It touches nothing
        /// but the hire and the controls.
        /// </summary>
        private void getExchangeHireDataFromUI(HireDataAd CurrentNewHire)
        {
            // The version string is cast from SelectedItem, so the items must be strings. With
            // nothing selected, the existing ExchangeVersion is kept.
            if (comboBoxTemplate1ExchangeVersion.SelectedItem != null)
            {
                CurrentNewHire.ExchangeVersion = (string)comboBoxTemplate1ExchangeVersion.SelectedItem;
            }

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

            // The true branch and the false branch are tested separately, so a check box in the
            // indeterminate (null) state leaves HiddenfromGAL at its earlier value. The other
            // paired check box blocks below follow the same pattern.
            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == true)
            {
                CurrentNewHire.HiddenfromGAL = true;
            }

            if (checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked == false)
            {
                CurrentNewHire.HiddenfromGAL = false;
            }

            // Unlike the paired true/false checks, this line maps the indeterminate state to
            // false, so AutoMapiing is always overwritten.
            CurrentNewHire.AutoMapiing = this.checkBoxTemplate1ExchangeAutoMapping.IsChecked ?? false;

            // Full-access and send-as grantees are stored as raw text. No lookup or validation
            // happens here, so a misspelled name passes through unchanged.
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

            // The primary SMTP address is taken as typed. Unlike the additional address below, its
            // spaces are not removed.
            if (textBoxTemplate1ExchangePrimarySMTP.Text.Length > 1)
            {
                CurrentNewHire.PrimarySMTPAddress = textBoxTemplate1ExchangePrimarySMTP.Text;
            }

            // Maps the "deliver to both" box onto DeliverMessagetobothforwarding. A null state
            // keeps the earlier value, as with the other paired check boxes.
            if (checkBoxTemplate1delivermessagetoboth.IsChecked == true)
            {
                CurrentNewHire.DeliverMessagetobothforwarding = true;
            }

            if (checkBoxTemplate1delivermessagetoboth.IsChecked == false)
            {
                CurrentNewHire.DeliverMessagetobothforwarding = false;
            }

            // Custom attributes use Length > 0 rather than > 1, so a single-character value such
            // as "A" is accepted for all fifteen of them.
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

            // The UM enable flag is copied on its own. The UM settings that follow are read
            // whether or not this box is checked, so they can be filled in even when UM is off.
            if (this.CheckBoxExchangeUMEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_Enabled = true;
            }

            if (this.CheckBoxExchangeUMEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_Enabled = false;
            }

            // The UM text fields also accept a single character. The PIN, extension and numbers
            // are stored as text, without any format or length check at this point.
            if (this.TextBoxUMMailboxPolicy.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_MailboxPolicy = this.TextBoxUMMailboxPolicy.Text;
            }

            if (this.TextBoxExchangeUMExtension.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_Extensions = this.TextBoxExchangeUMExtension.Text;
            }

            if (this.TextBoxExchangeUMNotifyEmail.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_NotifyEmail = this.TextBoxExchangeUMNotifyEmail.Text;
            }

            if (this.TextBoxExchangeUMPilotNumber.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_PilotNumber = this.TextBoxExchangeUMPilotNumber.Text;
            }

            if (this.TextBoxExchangeUMPIN.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_PIN = this.TextBoxExchangeUMPIN.Text;
            }

            if (this.TextBoxExchangeUMSIPResourceIdentifier.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_SIPResourceIdentifier = this.TextBoxExchangeUMSIPResourceIdentifier.Text;
            }

            // Same tri-state pattern: the PIN-expired flag changes only when the box is definitely
            // checked or unchecked.
            if (CheckBoxExchangeUMPINExpired.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_PINExpired = true;
            }

            if (CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_PINExpired = false;
            }

            if (this.TextBoxExchangeUMAirSyncNumber.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_AirSyncNumbers = this.TextBoxExchangeUMAirSyncNumber.Text;
            }

            if (this.CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_AllowUMCallsFromNonUsers = true;
            }

            if (this.CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_AllowUMCallsFromNonUsers = false;
            }

            if (this.CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_AnonymousCallersCanLeaveMessages = true;
            }

            if (this.CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_AnonymousCallersCanLeaveMessages = false;
            }

            if (this.CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_AutomaticSpeechRecognitionEnabled = true;
            }

            if (this.CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_AutomaticSpeechRecognitionEnabled = false;
            }

            if (this.CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_CallAnsweringRulesEnabled = true;
            }

            if (this.CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_CallAnsweringRulesEnabled = false;
            }

            if (this.CheckBoxExchangeUMFaxEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_FaxEnabled = true;
            }

            if (this.CheckBoxExchangeUMFaxEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_FaxEnabled = false;
            }

            if (this.CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_MissedCallNotificationEnabled = true;
            }

            if (this.CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_MissedCallNotificationEnabled = false;
            }

            // The operator number is stored as text under the same Length > 0 rule as the other UM
            // text boxes.
            if (this.TextBoxExchangeUMOperatorNumber.Text.Length > 0)
            {
                CurrentNewHire.ExchangeUM_OperatorNumber = TextBoxExchangeUMOperatorNumber.Text;
            }

            if (this.CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_PinlessAccessToVoiceMailEnabled = true;
            }

            if (this.CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_PinlessAccessToVoiceMailEnabled = false;
            }

            if (this.CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_PlayOnPhoneEnabled = true;
            }

            if (this.CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_PlayOnPhoneEnabled = false;
            }

            if (this.CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_SubscriberAccessEnabled = true;
            }

            if (this.CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_SubscriberAccessEnabled = false;
            }

            if (this.CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
            {
                CurrentNewHire.ExchangeUM_TUIAccessToCalendarEnabled = true;
            }

            if (this.CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
            {
                CurrentNewHire.ExchangeUM_TUIAccessToCalendarEnabled = false;
            }

            // The selected string is parsed by name into ExchangeUM_UMSMSNotificationOption. This
            // overload of Enum.Parse is case-sensitive and throws ArgumentException when no member
            // name matches, so the combo box items must match the enum names exactly. A non-string
            // item throws InvalidCastException at the cast.
            if (this.ComboBoxUMSMSNotificationOption.SelectedItem != null)
            {
                CurrentNewHire.ExchangeUMSMSNotificationOption =
                    (ExchangeUM_UMSMSNotificationOption)Enum.Parse(typeof(ExchangeUM_UMSMSNotificationOption), (string)this.ComboBoxUMSMSNotificationOption.SelectedItem);

            }

            // Quota values are stored as the raw text the user typed, with no parsing or unit
            // handling. Single-character entries such as "5" fail the Length > 1 test and are
            // ignored, which also holds for the warning and prohibit limits below.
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

            // The retention text for deleted items follows the same rule: it is stored unparsed,
            // and a value needs at least two characters.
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
