using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace SelvaTor
{
    /// <summary>
    /// The required and hidden flags of the Exchange, Lync and script fields, as set in the UI
    /// customizations window. Each flag is the text "True" or "False". A new instance holds what
    /// was last saved in UIConfig.xml beside the program (all unset when nothing was saved);
    /// xmlSave writes the current values there.
    /// </summary>
    public class UIConfig
    {
        /// <summary>
        /// The file sits in the program's base directory, so every user of this installation reads
        /// and writes the same file.
        /// </summary>
        private static readonly string documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UIConfig.xml");

        /// <summary>
        /// Each public property is filled from the child element with the same name. Elements
        /// without a matching property are ignored, and properties without an element stay null.
        /// When the file is missing, everything stays null. Renaming a property drops its saved
        /// value on the next load.
        /// </summary>
        public UIConfig()
        {
            if (!File.Exists(documentPath))
                return;
            XElement document = XElement.Load(documentPath);
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                XElement element = document.Element(property.Name);
                // The element text is set as a string, so every public property must stay a string
                // or loading throws.
                if (element != null)
                    property.SetValue(this, element.Value, null);
            }
        }

        /// <summary>
        /// Replaces the whole file with one element per public property. A null value is written as
        /// an empty element, so after a save and reload it reads back as "" instead of null.
        /// </summary>
        public void xmlSave()
        {
            XElement document = new XElement("UIConfig");
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                document.Add(new XElement(property.Name, property.GetValue(this, null) ?? ""));
            }
            document.Save(documentPath);
        }

        /// <summary>
        /// These property names are the stored element names exactly as written. Changing any
        /// spelling makes previously saved values for that flag unreadable.
        /// </summary>
        public string HideAdditionalSMTP { get; set; }
        public string HideAirSyncNumber { get; set; }
        public string HideAllowUMCallsFromNonUser { get; set; }
        public string HideAnonymousCallersCanLeaveMessages { get; set; }
        public string HideArchivePolicy { get; set; }
        public string HideArchiveQuota { get; set; }
        public string HideArchiveWarning { get; set; }
        public string HideAutomaticSpeechRecognitionEnbled { get; set; }
        public string HideCallAnsweringRulesEnabled { get; set; }
        public string HideClientPolicy { get; set; }
        public string HideClientVersionPolicy { get; set; }
        public string HideCustomPilotNumber { get; set; }
        public string HideDeliveryOptions { get; set; }
        public string HideDialPlan { get; set; }
        public string HideExtension { get; set; }
        public string HideFAXEnabled { get; set; }
        public string HideFullAcessPermission { get; set; }
        public string HideHiddenGAL { get; set; }
        public string HideIssueWarning { get; set; }
        public string HideKeepDeletedItem { get; set; }
        public string HideLineURI { get; set; }
        public string HideLineURI2 { get; set; }
        public string HideLocationPolicy { get; set; }
        public string HideMissedCallNotificationEnbled { get; set; }
        public string HideNotifyEmail { get; set; }
        public string HideOperatorNumber { get; set; }
        public string HideOverirdeSMTP { get; set; }
        public string HidePIN { get; set; }
        public string HidePINExpired { get; set; }
        public string HidePINPolicy { get; set; }
        public string HidePinlessAccessToVoiceMailEnabled { get; set; }
        public string HidePlayOnPhoneEnabled { get; set; }
        public string HidePrivateLine { get; set; }
        public string HideProhibitSend { get; set; }
        public string HideProhibitSendandReceiveAt { get; set; }
        public string HideRunAt { get; set; }
        public string HideSIPResourceIdentifier { get; set; }
        public string HideScriptArgument { get; set; }
        public string HideScriptList { get; set; }
        public string HideScriptPath { get; set; }
        public string HideSendOnBehalf { get; set; }
        public string HideSubscriberAccessEnabled { get; set; }
        public string HideTUIAccessToCalendarEnabled { get; set; }
        public string HideUMSMSNNotificationOption { get; set; }
        public string HideUnifiedExchangeUM { get; set; }
        public string HideUnifiedUMMailboxPolicy { get; set; }
        public string HideVoicePolicy { get; set; }
        public string RequiredAdditionalSMTP { get; set; }
        public string RequiredAirSyncNumber { get; set; }
        public string RequiredAllowUMCallsFromNonUser { get; set; }
        public string RequiredAnonymousCallersCanLeaveMessages { get; set; }
        public string RequiredArchivePolicy { get; set; }
        public string RequiredArchiveQuota { get; set; }
        public string RequiredArchiveWarning { get; set; }
        public string RequiredAutomaticSpeechRecognitionEnbled { get; set; }
        public string RequiredCallAnsweringRulesEnabled { get; set; }
        public string RequiredClientPolicy { get; set; }
        public string RequiredClientVersionPolicy { get; set; }
        public string RequiredDeliveryOptions { get; set; }
        public string RequiredDialPlan { get; set; }
        public string RequiredExtension { get; set; }
        public string RequiredFAXEnabled { get; set; }
        public string RequiredFullAcessPermission { get; set; }
        public string RequiredHiddenGAL { get; set; }
        public string RequiredIssueWarning { get; set; }
        public string RequiredKeepDeletedItem { get; set; }
        public string RequiredLineURI { get; set; }
        public string RequiredLineURI2 { get; set; }
        public string RequiredLocationPolicy { get; set; }
        public string RequiredMissedCallNotificationEnbled { get; set; }
        public string RequiredNotifyEmail { get; set; }
        public string RequiredOperatorNumber { get; set; }
        public string RequiredOverirdeSMTP { get; set; }
        public string RequiredPIN { get; set; }
        public string RequiredPINExpired { get; set; }
        public string RequiredPINPolicy { get; set; }
        public string RequiredPilotNumber { get; set; }
        public string RequiredPinlessAccessToVoiceMailEnabled { get; set; }
        public string RequiredPlayOnPhoneEnabled { get; set; }
        public string RequiredPrivateLine { get; set; }
        public string RequiredProhibitSend { get; set; }
        public string RequiredProhibitSendandReceiveAt { get; set; }
        public string RequiredRunAt { get; set; }
        public string RequiredSIPResourceIdentifier { get; set; }
        public string RequiredScriptArgument { get; set; }
        public string RequiredScriptList { get; set; }
        public string RequiredScriptPath { get; set; }
        public string RequiredSendOnBehalf { get; set; }
        public string RequiredSubscriberAccessEnabled { get; set; }
        public string RequiredTUIAccessToCalendarEnabled { get; set; }
        public string RequiredUMSMSNNotificationOption { get; set; }
        public string RequiredUnifiedExchangeUM { get; set; }
        public string RequiredUnifiedUMMailboxPolicy { get; set; }
        public string RequiredVoicePolicy { get; set; }
    }
}
