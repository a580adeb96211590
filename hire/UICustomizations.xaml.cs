/*
 * Lets a user choose, for each of 47 input fields shown in another window, whether that field must
 * be filled in and whether it is hidden. On load, each pair of checkboxes is set from a newly
 * built UIConfig, and a box is ticked only when its string is exactly "True". On save, every box
 * is written back into a new UIConfig and persisted by xmlSave. The same choices then become two
 * lists of control names, which go to the PersistSetting singleton and are saved through
 * SaveSetting. Cancel and the close button only close the window.
 */
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UICustomizations.xaml
    /// </summary>
    public partial class UICustomizations : Window
    {
        /// <summary>
        /// Runs only InitializeComponent. The checkboxes get their stored values later, in
        /// UICustomizations_Loaded, so until that handler has run they hold whatever the XAML sets.
        /// </summary>
        public UICustomizations()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes without touching UIConfig or PersistSetting. Checkbox changes exist only in the
        /// controls until btnSave_Click runs, so any unsaved ticks are dropped here.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds a fresh UIConfig from the current checkbox states and writes it out through
        /// xmlSave. Each field is stored as the string "True" or "False" (from bool.ToString),
        /// which is the exact text the Loaded handler compares against bool.TrueString, so the two
        /// methods must keep using the same spelling. The same choices go to the window as the
        /// hidden and required lists of PersistSetting.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // A new instance is filled field by field. All 94 Required and Hide strings are
            // assigned below before xmlSave, so every one of them reflects the current checkbox
            // state at save time, not a value the instance held when it was constructed.
            UIConfig UI = new UIConfig();

            // IsChecked is a bool?, so this test holds only for a ticked box. Both an unticked box
            // (false) and an indeterminate one (null) take the else branch. Example: IsChecked
            // null, so null == true is false, and RequiredAdditionalSMTP becomes "False".
            if (chkRequiredAdditionalSMTP.IsChecked == (bool)true)
            {
                UI.RequiredAdditionalSMTP = true.ToString();
            }
            else
            {
                UI.RequiredAdditionalSMTP = false.ToString();
            }

            // The Hide flag is stored on its own, even when the Required box of the same field is
            // also ticked, so both strings can be "True" together in UIConfig. Reopening the
            // window then shows both boxes ticked, although collectWindowItems gives that field's
            // control names only to the required list.
            if (chkHideAdditionalSMTP.IsChecked == (bool)true)
            {
                UI.HideAdditionalSMTP = true.ToString();
            }
            else
            {
                UI.HideAdditionalSMTP = false.ToString();
            }

            // This pair decides where textBlock26, textBoxTemplate1ExchangePrimarySMTP and
            // buttonTemplate1ExchangePrimarySMTPLookup go in the control lists built after
            // xmlSave. RequiredOverirdeSMTP and HideOverirdeSMTP are read again in the Loaded
            // handler, so renaming either means changing both methods and UIConfig together.
            if (chkRequiredOverirdeSMTP.IsChecked == (bool)true)
            {
                UI.RequiredOverirdeSMTP = true.ToString();
            }
            else
            {
                UI.RequiredOverirdeSMTP = false.ToString();
            }

            if (chkHideOverirdeSMTP.IsChecked == (bool)true)
            {
                UI.HideOverirdeSMTP = true.ToString();
            }
            else
            {
                UI.HideOverirdeSMTP = false.ToString();
            }

            // The HiddenGAL pair governs a single control, checkBoxTemplate1ExchangeHiddenFromGAL.
            // Ticking Required here therefore adds exactly one name to the required list built
            // further down.
            if (chkRequiredHiddenGAL.IsChecked == (bool)true)
            {
                UI.RequiredHiddenGAL = true.ToString();
            }
            else
            {
                UI.RequiredHiddenGAL = false.ToString();
            }

            if (chkHideHiddenGAL.IsChecked == (bool)true)
            {
                UI.HideHiddenGAL = true.ToString();
            }
            else
            {
                UI.HideHiddenGAL = false.ToString();
            }

            // The DeliveryOptions pair covers four controls: the deliver-to-both checkbox and the
            // forward-to label, text box and button. One tick here moves all four names into the
            // same list.
            if (chkRequiredDeliveryOptions.IsChecked == (bool)true)
            {
                UI.RequiredDeliveryOptions = true.ToString();
            }
            else
            {
                UI.RequiredDeliveryOptions = false.ToString();
            }

            if (chkHideDeliveryOptions.IsChecked == (bool)true)
            {
                UI.HideDeliveryOptions = true.ToString();
            }
            else
            {
                UI.HideDeliveryOptions = false.ToString();
            }

            // The IssueWarning, ProhibitSend, KeepDeletedItem, ArchiveQuota and ArchiveWarning
            // pairs that follow each map to one label and one text box in the lists, so each
            // ticked pair contributes two names.
            if (chkRequiredIssueWarning.IsChecked == (bool)true)
            {
                UI.RequiredIssueWarning = true.ToString();
            }
            else
            {
                UI.RequiredIssueWarning = false.ToString();
            }

            if (chkHideIssueWarning.IsChecked == (bool)true)
            {
                UI.HideIssueWarning = true.ToString();
            }
            else
            {
                UI.HideIssueWarning = false.ToString();
            }

            if (chkRequiredProhibitSend.IsChecked == (bool)true)
            {
                UI.RequiredProhibitSend = true.ToString();
            }
            else
            {
                UI.RequiredProhibitSend = false.ToString();
            }

            if (chkHideProhibitSend.IsChecked == (bool)true)
            {
                UI.HideProhibitSend = true.ToString();
            }
            else
            {
                UI.HideProhibitSend = false.ToString();
            }

            if (chkRequiredKeepDeletedItem.IsChecked == (bool)true)
            {
                UI.RequiredKeepDeletedItem = true.ToString();
            }
            else
            {
                UI.RequiredKeepDeletedItem = false.ToString();
            }

            if (chkHideKeepDeletedItem.IsChecked == (bool)true)
            {
                UI.HideKeepDeletedItem = true.ToString();
            }
            else
            {
                UI.HideKeepDeletedItem = false.ToString();
            }

            if (chkRequiredArchiveQuota.IsChecked == (bool)true)
            {
                UI.RequiredArchiveQuota = true.ToString();
            }
            else
            {
                UI.RequiredArchiveQuota = false.ToString();
            }

            if (chkHideArchiveQuota.IsChecked == (bool)true)
            {
                UI.HideArchiveQuota = true.ToString();
            }
            else
            {
                UI.HideArchiveQuota = false.ToString();
            }

            if (chkRequiredArchiveWarning.IsChecked == (bool)true)
            {
                UI.RequiredArchiveWarning = true.ToString();
            }
            else
            {
                UI.RequiredArchiveWarning = false.ToString();
            }

            if (chkHideArchiveWarning.IsChecked == (bool)true)
            {
                UI.HideArchiveWarning = true.ToString();
            }
            else
            {
                UI.HideArchiveWarning = false.ToString();
            }

            // SendOnBehalf, like FullAcessPermission below, maps to a group box plus a text box.
            // The group box name goes into the lists as well as the text box inside it.
            if (chkRequiredSendOnBehalf.IsChecked == (bool)true)
            {
                UI.RequiredSendOnBehalf = true.ToString();
            }
            else
            {
                UI.RequiredSendOnBehalf = false.ToString();
            }

            if (chkHideSendOnBehalf.IsChecked == (bool)true)
            {
                UI.HideSendOnBehalf = true.ToString();
            }
            else
            {
                UI.HideSendOnBehalf = false.ToString();
            }

            if (chkRequiredFullAcessPermission.IsChecked == (bool)true)
            {
                UI.RequiredFullAcessPermission = true.ToString();
            }
            else
            {
                UI.RequiredFullAcessPermission = false.ToString();
            }

            if (chkHideFullAcessPermission.IsChecked == (bool)true)
            {
                UI.HideFullAcessPermission = true.ToString();
            }
            else
            {
                UI.HideFullAcessPermission = false.ToString();
            }

            if (chkRequiredProhibitSendandReceiveAt.IsChecked == (bool)true)
            {
                UI.RequiredProhibitSendandReceiveAt = true.ToString();
            }
            else
            {
                UI.RequiredProhibitSendandReceiveAt = false.ToString();
            }

            if (chkHideProhibitSendandReceiveAt.IsChecked == (bool)true)
            {
                UI.HideProhibitSendandReceiveAt = true.ToString();
            }
            else
            {
                UI.HideProhibitSendandReceiveAt = false.ToString();
            }

            // From here through the MissedCallNotification pair, the fields map to controls whose
            // names begin with LabelExchangeUM, TextBoxExchangeUM, TextBoxUM, buttonUM,
            // CheckBoxExchangeUM or ComboBoxUM. UnifiedExchangeUM itself maps to one checkbox,
            // CheckBoxExchangeUMEnabled.
            if (chkRequiredUnifiedExchangeUM.IsChecked == (bool)true)
            {
                UI.RequiredUnifiedExchangeUM = true.ToString();
            }
            else
            {
                UI.RequiredUnifiedExchangeUM = false.ToString();
            }

            if (chkHideUnifiedExchangeUM.IsChecked == (bool)true)
            {
                UI.HideUnifiedExchangeUM = true.ToString();
            }
            else
            {
                UI.HideUnifiedExchangeUM = false.ToString();
            }

            if (chkRequiredUnifiedUMMailboxPolicy.IsChecked == (bool)true)
            {
                UI.RequiredUnifiedUMMailboxPolicy = true.ToString();
            }
            else
            {
                UI.RequiredUnifiedUMMailboxPolicy = false.ToString();
            }

            if (chkHideUnifiedUMMailboxPolicy.IsChecked == (bool)true)
            {
                UI.HideUnifiedUMMailboxPolicy = true.ToString();
            }
            else
            {
                UI.HideUnifiedUMMailboxPolicy = false.ToString();
            }

            if (chkRequiredNotifyEmail.IsChecked == (bool)true)
            {
                UI.RequiredNotifyEmail = true.ToString();
            }
            else
            {
                UI.RequiredNotifyEmail = false.ToString();
            }

            if (chkHideNotifyEmail.IsChecked == (bool)true)
            {
                UI.HideNotifyEmail = true.ToString();
            }
            else
            {
                UI.HideNotifyEmail = false.ToString();
            }

            // RequiredPilotNumber is paired with HideCustomPilotNumber, two names that do not
            // match. The same pairing is used in collectWindowItems and in the Loaded handler, and
            // it must stay consistent in all three places.
            if (chkRequiredPilotNumber.IsChecked == (bool)true)
            {
                UI.RequiredPilotNumber = true.ToString();
            }
            else
            {
                UI.RequiredPilotNumber = false.ToString();
            }

            if (chkHideCustomPilotNumber.IsChecked == (bool)true)
            {
                UI.HideCustomPilotNumber = true.ToString();
            }
            else
            {
                UI.HideCustomPilotNumber = false.ToString();
            }

            if (chkRequiredPIN.IsChecked == (bool)true)
            {
                UI.RequiredPIN = true.ToString();
            }
            else
            {
                UI.RequiredPIN = false.ToString();
            }

            if (chkHidePIN.IsChecked == (bool)true)
            {
                UI.HidePIN = true.ToString();
            }
            else
            {
                UI.HidePIN = false.ToString();
            }

            if (chkRequiredPINExpired.IsChecked == (bool)true)
            {
                UI.RequiredPINExpired = true.ToString();
            }
            else
            {
                UI.RequiredPINExpired = false.ToString();
            }

            if (chkHidePINExpired.IsChecked == (bool)true)
            {
                UI.HidePINExpired = true.ToString();
            }
            else
            {
                UI.HidePINExpired = false.ToString();
            }

            if (chkRequiredExtension.IsChecked == (bool)true)
            {
                UI.RequiredExtension = true.ToString();
            }
            else
            {
                UI.RequiredExtension = false.ToString();
            }

            if (chkHideExtension.IsChecked == (bool)true)
            {
                UI.HideExtension = true.ToString();
            }
            else
            {
                UI.HideExtension = false.ToString();
            }

            if (chkRequiredSIPResourceIdentifier.IsChecked == (bool)true)
            {
                UI.RequiredSIPResourceIdentifier = true.ToString();
            }
            else
            {
                UI.RequiredSIPResourceIdentifier = false.ToString();
            }

            if (chkHideSIPResourceIdentifier.IsChecked == (bool)true)
            {
                UI.HideSIPResourceIdentifier = true.ToString();
            }
            else
            {
                UI.HideSIPResourceIdentifier = false.ToString();
            }

            if (chkRequiredAirSyncNumber.IsChecked == (bool)true)
            {
                UI.RequiredAirSyncNumber = true.ToString();
            }
            else
            {
                UI.RequiredAirSyncNumber = false.ToString();
            }

            if (chkHideAirSyncNumber.IsChecked == (bool)true)
            {
                UI.HideAirSyncNumber = true.ToString();
            }
            else
            {
                UI.HideAirSyncNumber = false.ToString();
            }

            if (chkRequiredOperatorNumber.IsChecked == (bool)true)
            {
                UI.RequiredOperatorNumber = true.ToString();
            }
            else
            {
                UI.RequiredOperatorNumber = false.ToString();
            }

            if (chkHideOperatorNumber.IsChecked == (bool)true)
            {
                UI.HideOperatorNumber = true.ToString();
            }
            else
            {
                UI.HideOperatorNumber = false.ToString();
            }

            // The UMSMSNNotificationOption pair governs a label and
            // ComboBoxUMSMSNotificationOption, the only combo box among the UM fields in the
            // lists.
            if (chkRequiredUMSMSNNotificationOption.IsChecked == (bool)true)
            {
                UI.RequiredUMSMSNNotificationOption = true.ToString();
            }
            else
            {
                UI.RequiredUMSMSNNotificationOption = false.ToString();
            }

            if (chkHideUMSMSNNotificationOption.IsChecked == (bool)true)
            {
                UI.HideUMSMSNNotificationOption = true.ToString();
            }
            else
            {
                UI.HideUMSMSNNotificationOption = false.ToString();
            }

            // FAXEnabled and the eight boolean UM options after it each map to a single checkbox
            // on the target window. A ticked Required or Hide box therefore adds one name per
            // field.
            if (chkRequiredFAXEnabled.IsChecked == (bool)true)
            {
                UI.RequiredFAXEnabled = true.ToString();
            }
            else
            {
                UI.RequiredFAXEnabled = false.ToString();
            }

            if (chkHideFAXEnabled.IsChecked == (bool)true)
            {
                UI.HideFAXEnabled = true.ToString();
            }
            else
            {
                UI.HideFAXEnabled = false.ToString();
            }

            if (chkRequiredPinlessAccessToVoiceMailEnabled.IsChecked == (bool)true)
            {
                UI.RequiredPinlessAccessToVoiceMailEnabled = true.ToString();
            }
            else
            {
                UI.RequiredPinlessAccessToVoiceMailEnabled = false.ToString();
            }

            if (chkHidePinlessAccessToVoiceMailEnabled.IsChecked == (bool)true)
            {
                UI.HidePinlessAccessToVoiceMailEnabled = true.ToString();
            }
            else
            {
                UI.HidePinlessAccessToVoiceMailEnabled = false.ToString();
            }

            if (chkRequiredSubscriberAccessEnabled.IsChecked == (bool)true)
            {
                UI.RequiredSubscriberAccessEnabled = true.ToString();
            }
            else
            {
                UI.RequiredSubscriberAccessEnabled = false.ToString();
            }

            if (chkHideSubscriberAccessEnabled.IsChecked == (bool)true)
            {
                UI.HideSubscriberAccessEnabled = true.ToString();
            }
            else
            {
                UI.HideSubscriberAccessEnabled = false.ToString();
            }

            if (chkRequiredTUIAccessToCalendarEnabled.IsChecked == (bool)true)
            {
                UI.RequiredTUIAccessToCalendarEnabled = true.ToString();
            }
            else
            {
                UI.RequiredTUIAccessToCalendarEnabled = false.ToString();
            }

            if (chkHideTUIAccessToCalendarEnabled.IsChecked == (bool)true)
            {
                UI.HideTUIAccessToCalendarEnabled = true.ToString();
            }
            else
            {
                UI.HideTUIAccessToCalendarEnabled = false.ToString();
            }

            if (chkRequiredPlayOnPhoneEnabled.IsChecked == (bool)true)
            {
                UI.RequiredPlayOnPhoneEnabled = true.ToString();
            }
            else
            {
                UI.RequiredPlayOnPhoneEnabled = false.ToString();
            }

            if (chkHidePlayOnPhoneEnabled.IsChecked == (bool)true)
            {
                UI.HidePlayOnPhoneEnabled = true.ToString();
            }
            else
            {
                UI.HidePlayOnPhoneEnabled = false.ToString();
            }

            if (chkRequiredAllowUMCallsFromNonUser.IsChecked == (bool)true)
            {
                UI.RequiredAllowUMCallsFromNonUser = true.ToString();
            }
            else
            {
                UI.RequiredAllowUMCallsFromNonUser = false.ToString();
            }

            if (chkHideAllowUMCallsFromNonUser.IsChecked == (bool)true)
            {
                UI.HideAllowUMCallsFromNonUser = true.ToString();
            }
            else
            {
                UI.HideAllowUMCallsFromNonUser = false.ToString();
            }

            if (chkRequiredCallAnsweringRulesEnabled.IsChecked == (bool)true)
            {
                UI.RequiredCallAnsweringRulesEnabled = true.ToString();
            }
            else
            {
                UI.RequiredCallAnsweringRulesEnabled = false.ToString();
            }

            if (chkHideCallAnsweringRulesEnabled.IsChecked == (bool)true)
            {
                UI.HideCallAnsweringRulesEnabled = true.ToString();
            }
            else
            {
                UI.HideCallAnsweringRulesEnabled = false.ToString();
            }

            if (chkRequiredAnonymousCallersCanLeaveMessages.IsChecked == (bool)true)
            {
                UI.RequiredAnonymousCallersCanLeaveMessages = true.ToString();
            }
            else
            {
                UI.RequiredAnonymousCallersCanLeaveMessages = false.ToString();
            }

            if (chkHideAnonymousCallersCanLeaveMessages.IsChecked == (bool)true)
            {
                UI.HideAnonymousCallersCanLeaveMessages = true.ToString();
            }
            else
            {
                UI.HideAnonymousCallersCanLeaveMessages = false.ToString();
            }

            if (chkRequiredAutomaticSpeechRecognitionEnbled.IsChecked == (bool)true)
            {
                UI.RequiredAutomaticSpeechRecognitionEnbled = true.ToString();
            }
            else
            {
                UI.RequiredAutomaticSpeechRecognitionEnbled = false.ToString();
            }

            if (chkHideAutomaticSpeechRecognitionEnbled.IsChecked == (bool)true)
            {
                UI.HideAutomaticSpeechRecognitionEnbled = true.ToString();
            }
            else
            {
                UI.HideAutomaticSpeechRecognitionEnbled = false.ToString();
            }

            if (chkRequiredMissedCallNotificationEnbled.IsChecked == (bool)true)
            {
                UI.RequiredMissedCallNotificationEnbled = true.ToString();
            }
            else
            {
                UI.RequiredMissedCallNotificationEnbled = false.ToString();
            }

            if (chkHideMissedCallNotificationEnbled.IsChecked == (bool)true)
            {
                UI.HideMissedCallNotificationEnbled = true.ToString();
            }
            else
            {
                UI.HideMissedCallNotificationEnbled = false.ToString();
            }

            // The ClientVersionPolicy pair and the six pairs after it, down to LineURI, map to a
            // label, a text box and a Lookup button each. A ticked pair thus contributes three
            // names.
            if (chkRequiredClientVersionPolicy.IsChecked == (bool)true)
            {
                UI.RequiredClientVersionPolicy = true.ToString();
            }
            else
            {
                UI.RequiredClientVersionPolicy = false.ToString();
            }

            if (chkHideClientVersionPolicy.IsChecked == (bool)true)
            {
                UI.HideClientVersionPolicy = true.ToString();
            }
            else
            {
                UI.HideClientVersionPolicy = false.ToString();
            }

            if (chkRequiredClientPolicy.IsChecked == (bool)true)
            {
                UI.RequiredClientPolicy = true.ToString();
            }
            else
            {
                UI.RequiredClientPolicy = false.ToString();
            }

            if (chkHideClientPolicy.IsChecked == (bool)true)
            {
                UI.HideClientPolicy = true.ToString();
            }
            else
            {
                UI.HideClientPolicy = false.ToString();
            }

            if (chkRequiredPINPolicy.IsChecked == (bool)true)
            {
                UI.RequiredPINPolicy = true.ToString();
            }
            else
            {
                UI.RequiredPINPolicy = false.ToString();
            }

            if (chkHidePINPolicy.IsChecked == (bool)true)
            {
                UI.HidePINPolicy = true.ToString();
            }
            else
            {
                UI.HidePINPolicy = false.ToString();
            }

            if (chkRequiredDialPlan.IsChecked == (bool)true)
            {
                UI.RequiredDialPlan = true.ToString();
            }
            else
            {
                UI.RequiredDialPlan = false.ToString();
            }

            if (chkHideDialPlan.IsChecked == (bool)true)
            {
                UI.HideDialPlan = true.ToString();
            }
            else
            {
                UI.HideDialPlan = false.ToString();
            }

            if (chkRequiredLocationPolicy.IsChecked == (bool)true)
            {
                UI.RequiredLocationPolicy = true.ToString();
            }
            else
            {
                UI.RequiredLocationPolicy = false.ToString();
            }

            if (chkHideLocationPolicy.IsChecked == (bool)true)
            {
                UI.HideLocationPolicy = true.ToString();
            }
            else
            {
                UI.HideLocationPolicy = false.ToString();
            }

            if (chkRequiredArchivePolicy.IsChecked == (bool)true)
            {
                UI.RequiredArchivePolicy = true.ToString();
            }
            else
            {
                UI.RequiredArchivePolicy = false.ToString();
            }

            if (chkHideArchivePolicy.IsChecked == (bool)true)
            {
                UI.HideArchivePolicy = true.ToString();
            }
            else
            {
                UI.HideArchivePolicy = false.ToString();
            }

            if (chkRequiredVoicePolicy.IsChecked == (bool)true)
            {
                UI.RequiredVoicePolicy = true.ToString();
            }
            else
            {
                UI.RequiredVoicePolicy = false.ToString();
            }

            if (chkHideVoicePolicy.IsChecked == (bool)true)
            {
                UI.HideVoicePolicy = true.ToString();
            }
            else
            {
                UI.HideVoicePolicy = false.ToString();
            }

            if (chkRequiredLineURI.IsChecked == (bool)true)
            {
                UI.RequiredLineURI = true.ToString();
            }
            else
            {
                UI.RequiredLineURI = false.ToString();
            }

            if (chkHideLineURI.IsChecked == (bool)true)
            {
                UI.HideLineURI = true.ToString();
            }
            else
            {
                UI.HideLineURI = false.ToString();
            }

            // PrivateLine and LineURI2 map to a label and a text box only, with no Lookup button.
            // LineURI2 points at the LineServerURI controls, not the LineURI ones.
            if (chkRequiredPrivateLine.IsChecked == (bool)true)
            {
                UI.RequiredPrivateLine = true.ToString();
            }
            else
            {
                UI.RequiredPrivateLine = false.ToString();
            }

            if (chkHidePrivateLine.IsChecked == (bool)true)
            {
                UI.HidePrivateLine = true.ToString();
            }
            else
            {
                UI.HidePrivateLine = false.ToString();
            }

            if (chkRequiredLineURI2.IsChecked == (bool)true)
            {
                UI.RequiredLineURI2 = true.ToString();
            }
            else
            {
                UI.RequiredLineURI2 = false.ToString();
            }

            if (chkHideLineURI2.IsChecked == (bool)true)
            {
                UI.HideLineURI2 = true.ToString();
            }
            else
            {
                UI.HideLineURI2 = false.ToString();
            }

            // The last four pairs govern the custom-script area. ScriptPath maps to a path text
            // box and a browse button. RunAt maps to one combo box, ScriptArgument to a text box
            // and a lookup button, and ScriptList to the script list view.
            if (chkRequiredScriptPath.IsChecked == (bool)true)
            {
                UI.RequiredScriptPath = true.ToString();
            }
            else
            {
                UI.RequiredScriptPath = false.ToString();
            }

            if (chkHideScriptPath.IsChecked == (bool)true)
            {
                UI.HideScriptPath = true.ToString();
            }
            else
            {
                UI.HideScriptPath = false.ToString();
            }

            if (chkRequiredRunAt.IsChecked == (bool)true)
            {
                UI.RequiredRunAt = true.ToString();
            }
            else
            {
                UI.RequiredRunAt = false.ToString();
            }

            if (chkHideRunAt.IsChecked == (bool)true)
            {
                UI.HideRunAt = true.ToString();
            }
            else
            {
                UI.HideRunAt = false.ToString();
            }

            if (chkRequiredScriptArgument.IsChecked == (bool)true)
            {
                UI.RequiredScriptArgument = true.ToString();
            }
            else
            {
                UI.RequiredScriptArgument = false.ToString();
            }

            if (chkHideScriptArgument.IsChecked == (bool)true)
            {
                UI.HideScriptArgument = true.ToString();
            }
            else
            {
                UI.HideScriptArgument = false.ToString();
            }

            if (chkRequiredScriptList.IsChecked == (bool)true)
            {
                UI.RequiredScriptList = true.ToString();
            }
            else
            {
                UI.RequiredScriptList = false.ToString();
            }

            // This is the last of the 94 assignments. The Loaded handler reads the same 94
            // properties in the same pairs, so a field added here needs a matching block there and
            // a collectWindowItems call below.
            if (chkHideScriptList.IsChecked == (bool)true)
            {
                UI.HideScriptList = true.ToString();
            }
            else
            {
                UI.HideScriptList = false.ToString();
            }

            // UIConfig is written before any PersistSetting work. If xmlSave throws, the exception
            // leaves this handler, the control lists are neither built nor saved, and no
            // confirmation appears.
            UI.xmlSave();

            // The window hides the controls PersistSetting.HiddenItems names and checks those
            // RequitedItems names on create (customizeUiItems, UIValidation).
            PersistSetting pSetting = PersistSetting.getInstance();
            // Both lists start empty on every save. An unticked box therefore drops its control
            // names on the next save instead of leaving them behind from an earlier one.
            IList<string> requiredItemMap = new List<string>();
            IList<string> hiddenItemMap = new List<string>();
            // Each call links one Required/Hide pair to the control names it governs, and the call
            // order sets the order of names in both lists. Example: only chkHideAdditionalSMTP is
            // ticked. hiddenItemMap then gains the three AdditonalSMTP names, and requiredItemMap
            // gains none from this call.
            collectWindowItems(chkRequiredAdditionalSMTP, chkHideAdditionalSMTP, requiredItemMap, hiddenItemMap, "textBlockTemplate1ExchangeAdditonalSMTP", "textBoxTemplate1ExchangeAdditonalSMTP", "buttonTemplate1ExchangeAdditonalSMTPLookup");
            collectWindowItems(chkRequiredOverirdeSMTP, chkHideOverirdeSMTP, requiredItemMap, hiddenItemMap, "textBlock26", "textBoxTemplate1ExchangePrimarySMTP", "buttonTemplate1ExchangePrimarySMTPLookup");
            // A call with one name still follows the same rule. If both HiddenGAL boxes are
            // ticked, checkBoxTemplate1ExchangeHiddenFromGAL goes only to requiredItemMap.
            collectWindowItems(chkRequiredHiddenGAL, chkHideHiddenGAL, requiredItemMap, hiddenItemMap, "checkBoxTemplate1ExchangeHiddenFromGAL");
            collectWindowItems(chkRequiredDeliveryOptions, chkHideDeliveryOptions, requiredItemMap, hiddenItemMap, "checkBoxTemplate1delivermessagetoboth", "textBlockForwardTo", "textBoxTemplate1Forwardto", "buttonTemplate1Forwardto");
            collectWindowItems(chkRequiredIssueWarning, chkHideIssueWarning, requiredItemMap, hiddenItemMap, "textBlockTemplate1ExchangeIssueWarningAt", "textBoxTemplate1ExchangeIssueWarningAt");
            collectWindowItems(chkRequiredProhibitSend, chkHideProhibitSend, requiredItemMap, hiddenItemMap, "textBlockTemplate1ExchangeProhibitSendAt", "textBoxTemplate1ExchangeProhibitSendAt");
            collectWindowItems(chkRequiredKeepDeletedItem, chkHideKeepDeletedItem, requiredItemMap, hiddenItemMap, "TextBlockTemplate1ExchangeKeepDeletedItemsfor", "textBoxTemplate1ExchangeKeepDeletedItemsfor");
            collectWindowItems(chkRequiredArchiveQuota, chkHideArchiveQuota, requiredItemMap, hiddenItemMap, "TextBlockTemplate1ExchangeArchiveQuota", "textBoxTemplate1ExchangeArchiveQuota");
            collectWindowItems(chkRequiredArchiveWarning, chkHideArchiveWarning, requiredItemMap, hiddenItemMap, "TextBlockTemplate1ExchangeArchiveWarningQuota", "textBoxTemplate1ExchangeArchiveWarningQuota");
            collectWindowItems(chkRequiredSendOnBehalf, chkHideSendOnBehalf, requiredItemMap, hiddenItemMap, "groupBoxTemplate1SendonBehalf", "textBoxTemplate1GrantThispermission");
            collectWindowItems(chkRequiredFullAcessPermission, chkHideFullAcessPermission, requiredItemMap, hiddenItemMap, "groupBoxTemplate1FullAccessPermission", "textBoxTemplate1ExchangeGrantfullaccesspermissionto");
            collectWindowItems(chkRequiredProhibitSendandReceiveAt, chkHideProhibitSendandReceiveAt, requiredItemMap, hiddenItemMap, "textBlockTemplate1ExchangeProhibitsendandreceiveat", "textBoxTemplate1ExchangeProhibitsendandReceiveAt");
            collectWindowItems(chkRequiredUnifiedExchangeUM, chkHideUnifiedExchangeUM, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMEnabled");
            collectWindowItems(chkRequiredUnifiedUMMailboxPolicy, chkHideUnifiedUMMailboxPolicy, requiredItemMap, hiddenItemMap, "LabelUMMailboxPolicy", "TextBoxUMMailboxPolicy", "buttonUMMailboxPolicyLookup");
            collectWindowItems(chkRequiredNotifyEmail, chkHideNotifyEmail, requiredItemMap, hiddenItemMap, "LabelExchangeUMNotifyEmail", "TextBoxExchangeUMNotifyEmail");
            // The pilot-number call uses chkRequiredPilotNumber with chkHideCustomPilotNumber, the
            // same pairing the UIConfig fields use.
            collectWindowItems(chkRequiredPilotNumber, chkHideCustomPilotNumber, requiredItemMap, hiddenItemMap, "LabelExchangeUMPilotNumber", "TextBoxExchangeUMPilotNumber");
            collectWindowItems(chkRequiredPIN, chkHidePIN, requiredItemMap, hiddenItemMap, "LabelExchangeUMPIN", "TextBoxExchangeUMPIN");
            collectWindowItems(chkRequiredPINExpired, chkHidePINExpired, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMPINExpired");
            collectWindowItems(chkRequiredExtension, chkHideExtension, requiredItemMap, hiddenItemMap, "LabelExchangeUMExtension", "TextBoxExchangeUMExtension");
            collectWindowItems(chkRequiredSIPResourceIdentifier, chkHideSIPResourceIdentifier, requiredItemMap, hiddenItemMap, "LabelExchangeUMSIPResourceIdentifier", "TextBoxExchangeUMSIPResourceIdentifier");
            collectWindowItems(chkRequiredAirSyncNumber, chkHideAirSyncNumber, requiredItemMap, hiddenItemMap, "LabelExchangeUMAirSyncNumber", "TextBoxExchangeUMAirSyncNumber");
            collectWindowItems(chkRequiredOperatorNumber, chkHideOperatorNumber, requiredItemMap, hiddenItemMap, "LabelExchangeUMOperatorNumber", "TextBoxExchangeUMOperatorNumber");
            // The SMS notification option is the only UM entry whose input is a combo box. The
            // lists carry only names, so the control's type makes no difference here.
            collectWindowItems(chkRequiredUMSMSNNotificationOption, chkHideUMSMSNNotificationOption, requiredItemMap, hiddenItemMap, "LabelExchangeUMUMSMSNotificationOption", "ComboBoxUMSMSNotificationOption");
            collectWindowItems(chkRequiredFAXEnabled, chkHideFAXEnabled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMFaxEnabled");
            collectWindowItems(chkRequiredPinlessAccessToVoiceMailEnabled, chkHidePinlessAccessToVoiceMailEnabled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled");
            collectWindowItems(chkRequiredSubscriberAccessEnabled, chkHideSubscriberAccessEnabled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMAllowUMSubscriberAccessEnabled");
            collectWindowItems(chkRequiredTUIAccessToCalendarEnabled, chkHideTUIAccessToCalendarEnabled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled");
            collectWindowItems(chkRequiredPlayOnPhoneEnabled, chkHidePlayOnPhoneEnabled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMPlayOnPhoneEnabled");
            collectWindowItems(chkRequiredAllowUMCallsFromNonUser, chkHideAllowUMCallsFromNonUser, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMAllowUMCallsFromNonUsers");
            collectWindowItems(chkRequiredCallAnsweringRulesEnabled, chkHideCallAnsweringRulesEnabled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled");
            collectWindowItems(chkRequiredAnonymousCallersCanLeaveMessages, chkHideAnonymousCallersCanLeaveMessages, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages");
            collectWindowItems(chkRequiredAutomaticSpeechRecognitionEnbled, chkHideAutomaticSpeechRecognitionEnbled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled");
            collectWindowItems(chkRequiredMissedCallNotificationEnbled, chkHideMissedCallNotificationEnbled, requiredItemMap, hiddenItemMap, "CheckBoxExchangeUMMissedCallNotificationEnabled");
            collectWindowItems(chkRequiredClientVersionPolicy, chkHideClientVersionPolicy, requiredItemMap, hiddenItemMap, "textBlockTemplate1ClientVersionPolicy", "textBoxTemplate1ClientVersionPolicy", "buttonTemplate1ClientVersionPolicyLookup");
            collectWindowItems(chkRequiredClientPolicy, chkHideClientPolicy, requiredItemMap, hiddenItemMap, "textBlockTemplate1ClientPolicy", "textBoxTemplate1ClientPolicy", "buttonTemplate1ClientPolicyLookup");
            collectWindowItems(chkRequiredPINPolicy, chkHidePINPolicy, requiredItemMap, hiddenItemMap, "textBlockTemplate1PINPolicy", "textBoxTemplate1PINPolicy", "buttonTemplate1PINPolicyLookup");
            collectWindowItems(chkRequiredDialPlan, chkHideDialPlan, requiredItemMap, hiddenItemMap, "textBlockTemplate1DialPlan", "textBoxTemplate1DialPlan", "buttonTemplate1DialPlanLookup");
            collectWindowItems(chkRequiredLocationPolicy, chkHideLocationPolicy, requiredItemMap, hiddenItemMap, "textBlockTemplate1LocationPolicy", "textBoxTemplate1LocationPolicy", "buttonTemplate1LocationPolicyLookup");
            collectWindowItems(chkRequiredArchivePolicy, chkHideArchivePolicy, requiredItemMap, hiddenItemMap, "textBlockTemplate1Lync2010ArchivingPolicy", "textBoxTemplate1Lync2010ArchivingPolicy", "buttonTemplate1Lync2010ArchivingPolicyLookup");
            collectWindowItems(chkRequiredVoicePolicy, chkHideVoicePolicy, requiredItemMap, hiddenItemMap, "textBlockTemplate1VoicePolicy", "textBoxTemplate1VoicePolicy", "buttonTemplate1VoicePolicyLookup");
            collectWindowItems(chkRequiredLineURI, chkHideLineURI, requiredItemMap, hiddenItemMap, "textBlockTemplate1LineURI", "textBoxTemplate1LineURI", "buttonTemplate1LineURILookup");
            collectWindowItems(chkRequiredPrivateLine, chkHidePrivateLine, requiredItemMap, hiddenItemMap, "textBlockTemplate1PrivateLine", "textBoxTemplate1PrivateLine");
            collectWindowItems(chkRequiredLineURI2, chkHideLineURI2, requiredItemMap, hiddenItemMap, "textBlockTemplate1LineServerURI", "textBoxTemplate1LineServerURI");
            // The script fields come last. Their names mix cases (textBoxtemplate1...,
            // comboScriptRunAt, ListViewCustomScripts), and each string is passed exactly as
            // written to the lists the window reads.
            collectWindowItems(chkRequiredScriptPath, chkHideScriptPath, requiredItemMap, hiddenItemMap, "textBoxtemplate1customscriptsscriptpath", "buttonCustomScriptsBrowse");
            collectWindowItems(chkRequiredRunAt, chkHideRunAt, requiredItemMap, hiddenItemMap, "comboScriptRunAt");
            collectWindowItems(chkRequiredScriptArgument, chkHideScriptArgument, requiredItemMap, hiddenItemMap, "textBoxTemplate1CustomScriptCustomArgument", "buttonUserScriptAumentFormatLookup");
            collectWindowItems(chkRequiredScriptList, chkHideScriptList, requiredItemMap, hiddenItemMap, "ListViewCustomScripts");
            // Both lists replace the singleton's previous ones outright, with nothing merged. A
            // field that was listed before and is unticked now disappears from the saved settings.
            pSetting.RequitedItems = requiredItemMap;
            pSetting.HiddenItems = hiddenItemMap;
            // SaveSetting runs only after both lists are assigned, so the required and hidden
            // lists are saved together in a single call.
            pSetting.SaveSetting();

            // Reached only when xmlSave and SaveSetting both returned without throwing, so the
            // message means both stores were written.
            MessageBox.Show("Settings saved.");
        }

        /// <summary>
        /// Adds the window's controls of one field to the required or the hidden list. Required
        /// and Hidden are mutually exclusive in the saved data; if both are checked, only the
        /// Required entry is written.
        /// </summary>
        private void collectWindowItems(CheckBox required, CheckBox hide, IList<string> requiredItemMap, IList<string> hiddenItemMap, params string[] controlNames)
        {
            // The Required/Hide test gives the same answer for every name in one call, so all
            // names of a field go to the same list or to none. An empty controlNames makes the
            // call a no-op. Names are appended without a duplicate check, so a name passed in two
            // calls is added twice.
            foreach (string controlName in controlNames)
            {
                // As in the save blocks, == true treats an indeterminate (null) box as not ticked.
                // A null Required box therefore falls through to the Hide test.
                if (required.IsChecked == true)
                {
                    requiredItemMap.Add(controlName);
                }
                else if (hide.IsChecked == true)
                {
                    hiddenItemMap.Add(controlName);
                }
            }
        }

        /// <summary>
        /// Any change on a box routed here enables Save. Nothing in this class sets
        /// btnSave.IsEnabled back to false, so Save stays enabled for the rest of the window's
        /// life.
        /// </summary>
        private void CheckboxCheckChanged(object sender, RoutedEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        /// <summary>
        /// Any key press in a control routed here enables Save, including keys that change no text,
        /// such as arrows or Tab.
        /// </summary>
        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            this.btnSave.IsEnabled = true;
        }

        /// <summary>
        /// Fills all 94 checkboxes from a new UIConfig. Each box is set to true or false, never
        /// left null, so btnSave_Click later reads a definite state for every box that has not been
        /// touched since loading.
        /// </summary>
        private void UICustomizations_Loaded(object sender, RoutedEventArgs e)
        {
            // Only properties are read from this instance and nothing is written back here.
            // Whatever values its construction supplies are what the boxes show.
            UIConfig UIConfigFile = new UIConfig();

            // The test is an ordinal, case-sensitive string equality with bool.TrueString, which
            // is "True". Example: "True" ticks the box, while "true", "False", "" or null all
            // leave it unticked. A missing or differently cased value therefore shows as unticked
            // rather than raising an error.
            if (UIConfigFile.RequiredAdditionalSMTP == (bool.TrueString))
            {
                chkRequiredAdditionalSMTP.IsChecked = true;
            }
            else
            {
                // The explicit false matters because it overrides any IsChecked value set in the
                // XAML. The box then shows the stored state even when the designer default is
                // ticked.
                chkRequiredAdditionalSMTP.IsChecked = false;
            }

            // Hide is read on its own, like Required. A stored pair with both strings "True"
            // reloads with both boxes ticked, and saving again without changes writes both back as
            // "True".
            if (UIConfigFile.HideAdditionalSMTP == (bool.TrueString))
            {
                chkHideAdditionalSMTP.IsChecked = true;
            }
            else
            {
                chkHideAdditionalSMTP.IsChecked = false;
            }

            // Reads the same Overirde-named properties that btnSave_Click writes. The two methods
            // must use the same property for each box, or a saved tick reloads on the wrong
            // checkbox.
            if (UIConfigFile.RequiredOverirdeSMTP == (bool.TrueString))
            {
                chkRequiredOverirdeSMTP.IsChecked = true;
            }
            else
            {
                chkRequiredOverirdeSMTP.IsChecked = false;
            }

            if (UIConfigFile.HideOverirdeSMTP == (bool.TrueString))
            {
                chkHideOverirdeSMTP.IsChecked = true;
            }
            else
            {
                chkHideOverirdeSMTP.IsChecked = false;
            }

            if (UIConfigFile.RequiredHiddenGAL == (bool.TrueString))
            {
                chkRequiredHiddenGAL.IsChecked = true;
            }
            else
            {
                chkRequiredHiddenGAL.IsChecked = false;
            }

            if (UIConfigFile.HideHiddenGAL == (bool.TrueString))
            {
                chkHideHiddenGAL.IsChecked = true;
            }
            else
            {
                chkHideHiddenGAL.IsChecked = false;
            }

            if (UIConfigFile.RequiredDeliveryOptions == (bool.TrueString))
            {
                chkRequiredDeliveryOptions.IsChecked = true;
            }
            else
            {
                chkRequiredDeliveryOptions.IsChecked = false;
            }

            if (UIConfigFile.HideDeliveryOptions == (bool.TrueString))
            {
                chkHideDeliveryOptions.IsChecked = true;
            }
            else
            {
                chkHideDeliveryOptions.IsChecked = false;
            }

            if (UIConfigFile.RequiredIssueWarning == (bool.TrueString))
            {
                chkRequiredIssueWarning.IsChecked = true;
            }
            else
            {
                chkRequiredIssueWarning.IsChecked = false;
            }

            if (UIConfigFile.HideIssueWarning == (bool.TrueString))
            {
                chkHideIssueWarning.IsChecked = true;
            }
            else
            {
                chkHideIssueWarning.IsChecked = false;
            }

            if (UIConfigFile.RequiredProhibitSend == (bool.TrueString))
            {
                chkRequiredProhibitSend.IsChecked = true;
            }
            else
            {
                chkRequiredProhibitSend.IsChecked = false;
            }

            if (UIConfigFile.HideProhibitSend == (bool.TrueString))
            {
                chkHideProhibitSend.IsChecked = true;
            }
            else
            {
                chkHideProhibitSend.IsChecked = false;
            }

            if (UIConfigFile.RequiredKeepDeletedItem == (bool.TrueString))
            {
                chkRequiredKeepDeletedItem.IsChecked = true;
            }
            else
            {
                chkRequiredKeepDeletedItem.IsChecked = false;
            }

            if (UIConfigFile.HideKeepDeletedItem == (bool.TrueString))
            {
                chkHideKeepDeletedItem.IsChecked = true;
            }
            else
            {
                chkHideKeepDeletedItem.IsChecked = false;
            }

            if (UIConfigFile.RequiredArchiveQuota == (bool.TrueString))
            {
                chkRequiredArchiveQuota.IsChecked = true;
            }
            else
            {
                chkRequiredArchiveQuota.IsChecked = false;
            }

            if (UIConfigFile.HideArchiveQuota == (bool.TrueString))
            {
                chkHideArchiveQuota.IsChecked = true;
            }
            else
            {
                chkHideArchiveQuota.IsChecked = false;
            }

            if (UIConfigFile.RequiredArchiveWarning == (bool.TrueString))
            {
                chkRequiredArchiveWarning.IsChecked = true;
            }
            else
            {
                chkRequiredArchiveWarning.IsChecked = false;
            }

            if (UIConfigFile.HideArchiveWarning == (bool.TrueString))
            {
                chkHideArchiveWarning.IsChecked = true;
            }
            else
            {
                chkHideArchiveWarning.IsChecked = false;
            }

            if (UIConfigFile.RequiredSendOnBehalf == (bool.TrueString))
            {
                chkRequiredSendOnBehalf.IsChecked = true;
            }
            else
            {
                chkRequiredSendOnBehalf.IsChecked = false;
            }

            if (UIConfigFile.HideSendOnBehalf == (bool.TrueString))
            {
                chkHideSendOnBehalf.IsChecked = true;
            }
            else
            {
                chkHideSendOnBehalf.IsChecked = false;
            }

            if (UIConfigFile.RequiredFullAcessPermission == (bool.TrueString))
            {
                chkRequiredFullAcessPermission.IsChecked = true;
            }
            else
            {
                chkRequiredFullAcessPermission.IsChecked = false;
            }

            if (UIConfigFile.HideFullAcessPermission == (bool.TrueString))
            {
                chkHideFullAcessPermission.IsChecked = true;
            }
            else
            {
                chkHideFullAcessPermission.IsChecked = false;
            }

            if (UIConfigFile.RequiredProhibitSendandReceiveAt == (bool.TrueString))
            {
                chkRequiredProhibitSendandReceiveAt.IsChecked = true;
            }
            else
            {
                chkRequiredProhibitSendandReceiveAt.IsChecked = false;
            }

            if (UIConfigFile.HideProhibitSendandReceiveAt == (bool.TrueString))
            {
                chkHideProhibitSendandReceiveAt.IsChecked = true;
            }
            else
            {
                chkHideProhibitSendandReceiveAt.IsChecked = false;
            }

            // From here through the MissedCallNotification pair the blocks load the UM fields, in
            // the same order as btnSave_Click writes them. Keeping the order aligned makes a
            // missing or swapped block easy to spot.
            if (UIConfigFile.RequiredUnifiedExchangeUM == (bool.TrueString))
            {
                chkRequiredUnifiedExchangeUM.IsChecked = true;
            }
            else
            {
                chkRequiredUnifiedExchangeUM.IsChecked = false;
            }

            if (UIConfigFile.HideUnifiedExchangeUM == (bool.TrueString))
            {
                chkHideUnifiedExchangeUM.IsChecked = true;
            }
            else
            {
                chkHideUnifiedExchangeUM.IsChecked = false;
            }

            if (UIConfigFile.RequiredUnifiedUMMailboxPolicy == (bool.TrueString))
            {
                chkRequiredUnifiedUMMailboxPolicy.IsChecked = true;
            }
            else
            {
                chkRequiredUnifiedUMMailboxPolicy.IsChecked = false;
            }

            if (UIConfigFile.HideUnifiedUMMailboxPolicy == (bool.TrueString))
            {
                chkHideUnifiedUMMailboxPolicy.IsChecked = true;
            }
            else
            {
                chkHideUnifiedUMMailboxPolicy.IsChecked = false;
            }

            if (UIConfigFile.RequiredNotifyEmail == (bool.TrueString))
            {
                chkRequiredNotifyEmail.IsChecked = true;
            }
            else
            {
                chkRequiredNotifyEmail.IsChecked = false;
            }

            if (UIConfigFile.HideNotifyEmail == (bool.TrueString))
            {
                chkHideNotifyEmail.IsChecked = true;
            }
            else
            {
                chkHideNotifyEmail.IsChecked = false;
            }

            // RequiredPilotNumber loads chkRequiredPilotNumber, and the next block loads
            // chkHideCustomPilotNumber from HideCustomPilotNumber, matching the mixed pairing in
            // btnSave_Click.
            if (UIConfigFile.RequiredPilotNumber == (bool.TrueString))
            {
                chkRequiredPilotNumber.IsChecked = true;
            }
            else
            {
                chkRequiredPilotNumber.IsChecked = false;
            }

            if (UIConfigFile.HideCustomPilotNumber == (bool.TrueString))
            {
                chkHideCustomPilotNumber.IsChecked = true;
            }
            else
            {
                chkHideCustomPilotNumber.IsChecked = false;
            }

            if (UIConfigFile.RequiredPIN == (bool.TrueString))
            {
                chkRequiredPIN.IsChecked = true;
            }
            else
            {
                chkRequiredPIN.IsChecked = false;
            }

            if (UIConfigFile.HidePIN == (bool.TrueString))
            {
                chkHidePIN.IsChecked = true;
            }
            else
            {
                chkHidePIN.IsChecked = false;
            }

            if (UIConfigFile.RequiredPINExpired == (bool.TrueString))
            {
                chkRequiredPINExpired.IsChecked = true;
            }
            else
            {
                chkRequiredPINExpired.IsChecked = false;
            }

            if (UIConfigFile.HidePINExpired == (bool.TrueString))
            {
                chkHidePINExpired.IsChecked = true;
            }
            else
            {
                chkHidePINExpired.IsChecked = false;
            }

            if (UIConfigFile.RequiredExtension == (bool.TrueString))
            {
                chkRequiredExtension.IsChecked = true;
            }
            else
            {
                chkRequiredExtension.IsChecked = false;
            }

            if (UIConfigFile.HideExtension == (bool.TrueString))
            {
                chkHideExtension.IsChecked = true;
            }
            else
            {
                chkHideExtension.IsChecked = false;
            }

            if (UIConfigFile.RequiredSIPResourceIdentifier == (bool.TrueString))
            {
                chkRequiredSIPResourceIdentifier.IsChecked = true;
            }
            else
            {
                chkRequiredSIPResourceIdentifier.IsChecked = false;
            }

            if (UIConfigFile.HideSIPResourceIdentifier == (bool.TrueString))
            {
                chkHideSIPResourceIdentifier.IsChecked = true;
            }
            else
            {
                chkHideSIPResourceIdentifier.IsChecked = false;
            }

            if (UIConfigFile.RequiredAirSyncNumber == (bool.TrueString))
            {
                chkRequiredAirSyncNumber.IsChecked = true;
            }
            else
            {
                chkRequiredAirSyncNumber.IsChecked = false;
            }

            if (UIConfigFile.HideAirSyncNumber == (bool.TrueString))
            {
                chkHideAirSyncNumber.IsChecked = true;
            }
            else
            {
                chkHideAirSyncNumber.IsChecked = false;
            }

            if (UIConfigFile.RequiredOperatorNumber == (bool.TrueString))
            {
                chkRequiredOperatorNumber.IsChecked = true;
            }
            else
            {
                chkRequiredOperatorNumber.IsChecked = false;
            }

            if (UIConfigFile.HideOperatorNumber == (bool.TrueString))
            {
                chkHideOperatorNumber.IsChecked = true;
            }
            else
            {
                chkHideOperatorNumber.IsChecked = false;
            }

            if (UIConfigFile.RequiredUMSMSNNotificationOption == (bool.TrueString))
            {
                chkRequiredUMSMSNNotificationOption.IsChecked = true;
            }
            else
            {
                chkRequiredUMSMSNNotificationOption.IsChecked = false;
            }

            if (UIConfigFile.HideUMSMSNNotificationOption == (bool.TrueString))
            {
                chkHideUMSMSNNotificationOption.IsChecked = true;
            }
            else
            {
                chkHideUMSMSNNotificationOption.IsChecked = false;
            }

            if (UIConfigFile.RequiredFAXEnabled == (bool.TrueString))
            {
                chkRequiredFAXEnabled.IsChecked = true;
            }
            else
            {
                chkRequiredFAXEnabled.IsChecked = false;
            }

            if (UIConfigFile.HideFAXEnabled == (bool.TrueString))
            {
                chkHideFAXEnabled.IsChecked = true;
            }
            else
            {
                chkHideFAXEnabled.IsChecked = false;
            }

            if (UIConfigFile.RequiredPinlessAccessToVoiceMailEnabled == (bool.TrueString))
            {
                chkRequiredPinlessAccessToVoiceMailEnabled.IsChecked = true;
            }
            else
            {
                chkRequiredPinlessAccessToVoiceMailEnabled.IsChecked = false;
            }

            if (UIConfigFile.HidePinlessAccessToVoiceMailEnabled == (bool.TrueString))
            {
                chkHidePinlessAccessToVoiceMailEnabled.IsChecked = true;
            }
            else
            {
                chkHidePinlessAccessToVoiceMailEnabled.IsChecked = false;
            }

            if (UIConfigFile.RequiredSubscriberAccessEnabled == (bool.TrueString))
            {
                chkRequiredSubscriberAccessEnabled.IsChecked = true;
            }
            else
            {
                chkRequiredSubscriberAccessEnabled.IsChecked = false;
            }

            if (UIConfigFile.HideSubscriberAccessEnabled == (bool.TrueString))
            {
                chkHideSubscriberAccessEnabled.IsChecked = true;
            }
            else
            {
                chkHideSubscriberAccessEnabled.IsChecked = false;
            }

            if (UIConfigFile.RequiredTUIAccessToCalendarEnabled == (bool.TrueString))
            {
                chkRequiredTUIAccessToCalendarEnabled.IsChecked = true;
            }
            else
            {
                chkRequiredTUIAccessToCalendarEnabled.IsChecked = false;
            }

            if (UIConfigFile.HideTUIAccessToCalendarEnabled == (bool.TrueString))
            {
                chkHideTUIAccessToCalendarEnabled.IsChecked = true;
            }
            else
            {
                chkHideTUIAccessToCalendarEnabled.IsChecked = false;
            }

            if (UIConfigFile.RequiredPlayOnPhoneEnabled == (bool.TrueString))
            {
                chkRequiredPlayOnPhoneEnabled.IsChecked = true;
            }
            else
            {
                chkRequiredPlayOnPhoneEnabled.IsChecked = false;
            }

            if (UIConfigFile.HidePlayOnPhoneEnabled == (bool.TrueString))
            {
                chkHidePlayOnPhoneEnabled.IsChecked = true;
            }
            else
            {
                chkHidePlayOnPhoneEnabled.IsChecked = false;
            }

            if (UIConfigFile.RequiredAllowUMCallsFromNonUser == (bool.TrueString))
            {
                chkRequiredAllowUMCallsFromNonUser.IsChecked = true;
            }
            else
            {
                chkRequiredAllowUMCallsFromNonUser.IsChecked = false;
            }

            if (UIConfigFile.HideAllowUMCallsFromNonUser == (bool.TrueString))
            {
                chkHideAllowUMCallsFromNonUser.IsChecked = true;
            }
            else
            {
                chkHideAllowUMCallsFromNonUser.IsChecked = false;
            }

            if (UIConfigFile.RequiredCallAnsweringRulesEnabled == (bool.TrueString))
            {
                chkRequiredCallAnsweringRulesEnabled.IsChecked = true;
            }
            else
            {
                chkRequiredCallAnsweringRulesEnabled.IsChecked = false;
            }

            if (UIConfigFile.HideCallAnsweringRulesEnabled == (bool.TrueString))
            {
                chkHideCallAnsweringRulesEnabled.IsChecked = true;
            }
            else
            {
                chkHideCallAnsweringRulesEnabled.IsChecked = false;
            }

            if (UIConfigFile.RequiredAnonymousCallersCanLeaveMessages == (bool.TrueString))
            {
                chkRequiredAnonymousCallersCanLeaveMessages.IsChecked = true;
            }
            else
            {
                chkRequiredAnonymousCallersCanLeaveMessages.IsChecked = false;
            }

            if (UIConfigFile.HideAnonymousCallersCanLeaveMessages == (bool.TrueString))
            {
                chkHideAnonymousCallersCanLeaveMessages.IsChecked = true;
            }
            else
            {
                chkHideAnonymousCallersCanLeaveMessages.IsChecked = false;
            }

            if (UIConfigFile.RequiredAutomaticSpeechRecognitionEnbled == (bool.TrueString))
            {
                chkRequiredAutomaticSpeechRecognitionEnbled.IsChecked = true;
            }
            else
            {
                chkRequiredAutomaticSpeechRecognitionEnbled.IsChecked = false;
            }

            if (UIConfigFile.HideAutomaticSpeechRecognitionEnbled == (bool.TrueString))
            {
                chkHideAutomaticSpeechRecognitionEnbled.IsChecked = true;
            }
            else
            {
                chkHideAutomaticSpeechRecognitionEnbled.IsChecked = false;
            }

            if (UIConfigFile.RequiredMissedCallNotificationEnbled == (bool.TrueString))
            {
                chkRequiredMissedCallNotificationEnbled.IsChecked = true;
            }
            else
            {
                chkRequiredMissedCallNotificationEnbled.IsChecked = false;
            }

            if (UIConfigFile.HideMissedCallNotificationEnbled == (bool.TrueString))
            {
                chkHideMissedCallNotificationEnbled.IsChecked = true;
            }
            else
            {
                chkHideMissedCallNotificationEnbled.IsChecked = false;
            }

            // The policy pairs (ClientVersion, Client, PIN, DialPlan, Location, Archive, Voice)
            // and the line fields follow. Each is loaded with the same "True"-only test as every
            // other block.
            if (UIConfigFile.RequiredClientVersionPolicy == (bool.TrueString))
            {
                chkRequiredClientVersionPolicy.IsChecked = true;
            }
            else
            {
                chkRequiredClientVersionPolicy.IsChecked = false;
            }

            if (UIConfigFile.HideClientVersionPolicy == (bool.TrueString))
            {
                chkHideClientVersionPolicy.IsChecked = true;
            }
            else
            {
                chkHideClientVersionPolicy.IsChecked = false;
            }

            if (UIConfigFile.RequiredClientPolicy == (bool.TrueString))
            {
                chkRequiredClientPolicy.IsChecked = true;
            }
            else
            {
                chkRequiredClientPolicy.IsChecked = false;
            }

            if (UIConfigFile.HideClientPolicy == (bool.TrueString))
            {
                chkHideClientPolicy.IsChecked = true;
            }
            else
            {
                chkHideClientPolicy.IsChecked = false;
            }

            if (UIConfigFile.RequiredPINPolicy == (bool.TrueString))
            {
                chkRequiredPINPolicy.IsChecked = true;
            }
            else
            {
                chkRequiredPINPolicy.IsChecked = false;
            }

            if (UIConfigFile.HidePINPolicy == (bool.TrueString))
            {
                chkHidePINPolicy.IsChecked = true;
            }
            else
            {
                chkHidePINPolicy.IsChecked = false;
            }

            if (UIConfigFile.RequiredDialPlan == (bool.TrueString))
            {
                chkRequiredDialPlan.IsChecked = true;
            }
            else
            {
                chkRequiredDialPlan.IsChecked = false;
            }

            if (UIConfigFile.HideDialPlan == (bool.TrueString))
            {
                chkHideDialPlan.IsChecked = true;
            }
            else
            {
                chkHideDialPlan.IsChecked = false;
            }

            if (UIConfigFile.RequiredLocationPolicy == (bool.TrueString))
            {
                chkRequiredLocationPolicy.IsChecked = true;
            }
            else
            {
                chkRequiredLocationPolicy.IsChecked = false;
            }

            if (UIConfigFile.HideLocationPolicy == (bool.TrueString))
            {
                chkHideLocationPolicy.IsChecked = true;
            }
            else
            {
                chkHideLocationPolicy.IsChecked = false;
            }

            if (UIConfigFile.RequiredArchivePolicy == (bool.TrueString))
            {
                chkRequiredArchivePolicy.IsChecked = true;
            }
            else
            {
                chkRequiredArchivePolicy.IsChecked = false;
            }

            if (UIConfigFile.HideArchivePolicy == (bool.TrueString))
            {
                chkHideArchivePolicy.IsChecked = true;
            }
            else
            {
                chkHideArchivePolicy.IsChecked = false;
            }

            if (UIConfigFile.RequiredVoicePolicy == (bool.TrueString))
            {
                chkRequiredVoicePolicy.IsChecked = true;
            }
            else
            {
                chkRequiredVoicePolicy.IsChecked = false;
            }

            if (UIConfigFile.HideVoicePolicy == (bool.TrueString))
            {
                chkHideVoicePolicy.IsChecked = true;
            }
            else
            {
                chkHideVoicePolicy.IsChecked = false;
            }

            if (UIConfigFile.RequiredLineURI == (bool.TrueString))
            {
                chkRequiredLineURI.IsChecked = true;
            }
            else
            {
                chkRequiredLineURI.IsChecked = false;
            }

            if (UIConfigFile.HideLineURI == (bool.TrueString))
            {
                chkHideLineURI.IsChecked = true;
            }
            else
            {
                chkHideLineURI.IsChecked = false;
            }

            if (UIConfigFile.RequiredPrivateLine == (bool.TrueString))
            {
                chkRequiredPrivateLine.IsChecked = true;
            }
            else
            {
                chkRequiredPrivateLine.IsChecked = false;
            }

            if (UIConfigFile.HidePrivateLine == (bool.TrueString))
            {
                chkHidePrivateLine.IsChecked = true;
            }
            else
            {
                chkHidePrivateLine.IsChecked = false;
            }

            if (UIConfigFile.RequiredLineURI2 == (bool.TrueString))
            {
                chkRequiredLineURI2.IsChecked = true;
            }
            else
            {
                chkRequiredLineURI2.IsChecked = false;
            }

            if (UIConfigFile.HideLineURI2 == (bool.TrueString))
            {
                chkHideLineURI2.IsChecked = true;
            }
            else
            {
                chkHideLineURI2.IsChecked = false;
            }

            // The script pairs are loaded last, mirroring the end of btnSave_Click.
            if (UIConfigFile.RequiredScriptPath == (bool.TrueString))
            {
                chkRequiredScriptPath.IsChecked = true;
            }
            else
            {
                chkRequiredScriptPath.IsChecked = false;
            }

            if (UIConfigFile.HideScriptPath == (bool.TrueString))
            {
                chkHideScriptPath.IsChecked = true;
            }
            else
            {
                chkHideScriptPath.IsChecked = false;
            }

            if (UIConfigFile.RequiredRunAt == (bool.TrueString))
            {
                chkRequiredRunAt.IsChecked = true;
            }
            else
            {
                chkRequiredRunAt.IsChecked = false;
            }

            if (UIConfigFile.HideRunAt == (bool.TrueString))
            {
                chkHideRunAt.IsChecked = true;
            }
            else
            {
                chkHideRunAt.IsChecked = false;
            }

            if (UIConfigFile.RequiredScriptArgument == (bool.TrueString))
            {
                chkRequiredScriptArgument.IsChecked = true;
            }
            else
            {
                chkRequiredScriptArgument.IsChecked = false;
            }

            if (UIConfigFile.HideScriptArgument == (bool.TrueString))
            {
                chkHideScriptArgument.IsChecked = true;
            }
            else
            {
                chkHideScriptArgument.IsChecked = false;
            }

            if (UIConfigFile.RequiredScriptList == (bool.TrueString))
            {
                chkRequiredScriptList.IsChecked = true;
            }
            else
            {
                chkRequiredScriptList.IsChecked = false;
            }

            // This last block completes the 94 boxes. After it, the window shows the stored state
            // and no file or setting has been written.
            if (UIConfigFile.HideScriptList == (bool.TrueString))
            {
                chkHideScriptList.IsChecked = true;
            }
            else
            {
                chkHideScriptList.IsChecked = false;
            }

            
        }


        #region window title - drag, close
        /// <summary>
        /// Moves the window when its title bar is pressed, since the window uses its own title bar
        /// with its own close button.
        /// </summary>
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws an InvalidOperationException unless the left mouse button is down.
            // This check limits the call to left-button presses, and other buttons do nothing.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                this.DragMove();
        }

        /// <summary>
        /// Same effect as btnCancel_Click: the window closes and unsaved checkbox changes are
        /// dropped.
        /// </summary>
        private void btnCloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
