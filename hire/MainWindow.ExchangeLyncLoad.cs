/*
 * Fills the Exchange and Lync pages of the main window's template editor from a Template's stored
 * settings. Each setting is fetched by a fixed key through getTemplateItem, and its Value is shown
 * as text, with an empty string when the key is missing. Boolean settings are kept as the strings
 * "True" and "False" and mostly written to a check box only on an exact match. The Exchange method
 * also chooses which Exchange version tab is selected and enabled. When the template names an
 * Exchange 2010 server, it can replace the server config held by the AdExchangeManager singleton,
 * which is state shared with the rest of the program.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using System.Web.Services.Protocols;
using System.Runtime.Serialization.Json;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Copies every Exchange-related template item into its control. Text boxes get "" when an
        /// item is missing, so text left over from an earlier template is cleared. Most check
        /// boxes, however, change only on an exact "True" or "False", so a missing item keeps
        /// whatever state the box already had.
        /// </summary>
        private void switchExchangeTemplateData(Template template)
        {
            //Exchange version
            TemplateItem item = template.getTemplateItem("EnvironmentConfig_ExchangeVersion");
            // A template without a version item is treated as Exchange 2007. Any stored value is
            // turned into text with ToString before it is compared with the version constants.
            string exchangeVersion = (item is null) ? IdentConstants.Exchange_2007 : item.Value.ToString();
            // The combo box is selected with the version string itself, so the selection depends
            // on the combo holding the same string values.
            comboBoxTemplate1ExchangeVersion.SelectedItem = exchangeVersion;
            //Exchange server version
            tabControlTemplate1ExchangeVersion.SelectedItem = (exchangeVersion == IdentConstants.Exchange_2007) ? tabItemExchange2007: tabItemExchange2010;
            // The tab control is enabled unconditionally, so whichever tab is chosen below can be
            // used.
            tabControlTemplate1ExchangeVersion.IsEnabled = true;
            // This branch uses the same test as the tab selection above, which keeps the selected
            // tab and the enabled tab in step.
            if (exchangeVersion == IdentConstants.Exchange_2007)
            {
                // For 2007, only the 2007 tab stays enabled, so the user can't move to the 2010
                // settings while this version is chosen.
                tabItemExchange2007.IsEnabled = true;
                tabItemExchange2010.IsEnabled = false;
            }
            else
            {
                // For any version other than 2007, only the 2010 tab is enabled.
                tabItemExchange2007.IsEnabled = false;
                tabItemExchange2010.IsEnabled = true;
            }
            
            //environment
                
            item = template.getTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase");
            // The 2007 environment fields are filled whatever version is selected, so both tabs
            // hold the template's values even while one of them is disabled.
            textBoxTemplate1Exchange2007MailboxDatabase.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy");
            textBoxTemplate1Exchange2007ManagedFolderPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy");
            textBoxTemplate1Exchange2007ActiveSyncPolicy.Text = (item is null) ? "" : item.Value.ToString();

            // This key has no "EnvironmentConfig_" prefix, unlike its neighbours, so it must be
            // stored under exactly this name for the server to load.
            item = template.getTemplateItem("Exchange2010_Server");
            if (item != null)
            {
                textBoxTemplate1Exchange2010server.Text = item.Value.ToString();
                // AdExchangeManager is reached through getInstance, so any server config set here
                // is seen by all code that uses the same instance.
                AdExchangeManager adExchangeManager = AdExchangeManager.getInstance();
                // The config is looked up by the server name as stored in the template.
                AdExchangeConfig adExchangeConfig = adExchangeManager.getServerConfig(item.Value.ToString());
                // When no config is found for the name, the previous ExchangeServerConfig stays in
                // place. The text box still shows the new server name, so the two can differ.
                if (adExchangeConfig != null)
                {
                    // Done only when a 2010 server item exists. A template without one leaves the
                    // shared config untouched and only empties the text box.
                    adExchangeManager.ExchangeServerConfig = adExchangeConfig;
                }
            }
            else { textBoxTemplate1Exchange2010server.Text = ""; }

            // The 2010 database and policy items that follow all use the same rule: a missing item
            // gives an empty box.
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase");
            textBoxTemplate1Exchange2010MailboxDatabase.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase");
            textBoxTemplate1Exchange2010ArchiveDatabase.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy");
            textBoxTemplate1Exchange2010RetentionPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy");
            textBoxTemplate1Exchange2010AddressBookPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy");
            textBoxTemplate1Exchange2010ActiveSyncPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy");
            textBoxTemplate1Exchange2010OwaPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy");
            textBoxTemplate1Exchange2010ManagedFolderPolicy.Text = (item is null) ? "" : item.Value.ToString();

            //User
            item = template.getTemplateItem("UserConfig_Exchange_HiddenFromGAL");
            // The flag is read as text: a missing item gives "", and "True" or "False" are the
            // only values the next two lines act on.
            string hiddenFromGAL = (item is null) ? "" : item.Value.ToString();
            // A value such as "true" in lower case matches neither test, because the comparison is
            // exact and case-sensitive, so the box keeps its earlier state.
            if (hiddenFromGAL == "True") { checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked = true; }
            if (hiddenFromGAL == "False") { checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_Exchange_AutoMapping");
            string value = (item is null) ? "" : item.Value.ToString();
            // Unlike the other flags, AutoMapping is always set. Anything other than exactly
            // "True", including a missing item, unchecks it.
            checkBoxTemplate1ExchangeAutoMapping.IsChecked = (value == "True") ? true : false;

            item = template.getTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto");
            // The full-access and send-as entries are shown as stored text. Nothing here parses
            // them or checks them against the directory.
            textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_GrantSendasPermissionto");
            // The send-as key fills textBoxTemplate1GrantThispermission, whose name doesn't follow
            // the key's wording.
            textBoxTemplate1GrantThispermission.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_Forwardto");
            textBoxTemplate1Forwardto.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox");
            string deliverMessagesToBoth = (item is null) ? "" : item.Value.ToString();
            // Same exact-match rule as the hidden-from-GAL flag. For example, a template without
            // this item leaves the forwarding check box as the previous template set it.
            if (deliverMessagesToBoth == "True") { checkBoxTemplate1delivermessagetoboth.IsChecked = true; }
            if (deliverMessagesToBoth == "False") { checkBoxTemplate1delivermessagetoboth.IsChecked = false; }
            
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute1");
            // Custom attributes 1 to 15 map one to one, by number, from key to text box, and each
            // is cleared when its key is missing.
            textBoxTemplate1ExchangeCustomAttribute1.Text = (item is null) ? "" : item.Value.ToString();
            
            
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute2");
            textBoxTemplate1ExchangeCustomAttribute2.Text = (item is null) ? "" : item.Value.ToString();
           
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute3");
            textBoxTemplate1ExchangeCustomAttribute3.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute4");
            textBoxTemplate1ExchangeCustomAttribute4.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute5");
            textBoxTemplate1ExchangeCustomAttribute5.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute6");
            textBoxTemplate1ExchangeCustomAttribute6.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute7");
            textBoxTemplate1ExchangeCustomAttribute7.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute8");
            textBoxTemplate1ExchangeCustomAttribute8.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute9");
            textBoxTemplate1ExchangeCustomAttribute9.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute10");
            textBoxTemplate1ExchangeCustomAttribute10.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute11");
            textBoxTemplate1ExchangeCustomAttribute11.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute12");
            textBoxTemplate1ExchangeCustomAttribute12.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute13");
            textBoxTemplate1ExchangeCustomAttribute13.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute14");
            textBoxTemplate1ExchangeCustomAttribute14.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute15");
            textBoxTemplate1ExchangeCustomAttribute15.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_MailboxPolicy");
            // The unified messaging block starts here. Its text items follow the empty-string
            // rule, and its flags follow the exact "True"/"False" rule.
            TextBoxUMMailboxPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_Enabled");
            string UMEnabled = (item is null) ? "" : item.Value.ToString();
            // Missing or unrecognised values leave CheckBoxExchangeUMEnabled unchanged rather than
            // cleared.
            if (UMEnabled == "True") { CheckBoxExchangeUMEnabled.IsChecked = true; }
            if (UMEnabled == "False") { CheckBoxExchangeUMEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_Extensions");
            TextBoxExchangeUMExtension.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_NotifyEmail");
            TextBoxExchangeUMNotifyEmail.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_PilotNumber");
            TextBoxExchangeUMPilotNumber.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_PIN");
            // The PIN is copied into the text box as the stored text, without any formatting or
            // checks.
            TextBoxExchangeUMPIN.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_PINExpired");
            string UMPINExpired = (item is null) ? "" : item.Value.ToString();
            // The PIN-expired flag is set only on an exact match, like the other unified messaging
            // flags.
            if (UMPINExpired == "True") { CheckBoxExchangeUMPINExpired.IsChecked = true; }
            if (UMPINExpired == "False") { CheckBoxExchangeUMPINExpired.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier");
            TextBoxExchangeUMSIPResourceIdentifier.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers");
            TextBoxExchangeUMAirSyncNumber.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers");
            string UMAllowUMCallsFromNonUsers = (item is null) ? "" : item.Value.ToString();
            // The control names in this block don't always match their keys; several add
            // "AllowUM". For example, CallAnsweringRulesEnabled fills
            // CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.
            if (UMAllowUMCallsFromNonUsers == "True") { CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked = true; }
            if (UMAllowUMCallsFromNonUsers == "False") { CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages");
            string UMAnonymousCallersCanLeaveMessages = (item is null) ? "" : item.Value.ToString();
            if (UMAnonymousCallersCanLeaveMessages == "True") { CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked = true; }
            if (UMAnonymousCallersCanLeaveMessages == "False") { CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled");
            string UMAutomaticSpeechRecognitionEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMAutomaticSpeechRecognitionEnabled == "True") { CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked = true; }
            if (UMAutomaticSpeechRecognitionEnabled == "False") { CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled");
            string UMCallAnsweringRulesEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMCallAnsweringRulesEnabled == "True") { CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked = true; }
            if (UMCallAnsweringRulesEnabled == "False") { CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_FaxEnabled");
            string UMFaxEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMFaxEnabled == "True") { CheckBoxExchangeUMFaxEnabled.IsChecked = true; }
            if (UMFaxEnabled == "False") { CheckBoxExchangeUMFaxEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled");
            string UMMissedCallNotificationEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMMissedCallNotificationEnabled == "True") { CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked = true; }
            if (UMMissedCallNotificationEnabled == "False") { CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_OperatorNumber");
            // The operator number is plain text, like the pilot number and extensions above.
            TextBoxExchangeUMOperatorNumber.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled");
            string UMPinlessAccessToVoiceMailEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMPinlessAccessToVoiceMailEnabled == "True") { CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked = true; }
            if (UMPinlessAccessToVoiceMailEnabled == "False") { CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled");
            string UMPlayOnPhoneEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMPlayOnPhoneEnabled == "True") { CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked = true; }
            if (UMPlayOnPhoneEnabled == "False") { CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled");
            string UMSubscriberAccessEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMSubscriberAccessEnabled == "True") { CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked = true; }
            if (UMSubscriberAccessEnabled == "False") { CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled");
            string UMAllowUMTUIAccessToCalendarEnabled = (item is null) ? "" : item.Value.ToString();
            if (UMAllowUMTUIAccessToCalendarEnabled == "True") { CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked = true; }
            if (UMAllowUMTUIAccessToCalendarEnabled == "False") { CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked = false; }

            item = template.getTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption");
            // With no item, SelectedItem is set to the key string itself. With an item, the raw
            // Value object is used without ToString, so a match depends on the Value's type and
            // equality with the combo's items, not on its text.
            ComboBoxUMSMSNotificationOption.SelectedItem = (item is null) ? "UserConfig_ExchangeUM_UMSMSNotificationOption" : (object)item.Value;
                
            item = template.getTemplateItem("UserConfig_Exchange_ArchiveQuota");
            // Quota values are shown exactly as stored. No unit conversion or number parsing
            // happens here.
            textBoxTemplate1ExchangeArchiveQuota.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_ArchiveWarningQuota");
            textBoxTemplate1ExchangeArchiveWarningQuota.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("UserConfig_Exchange_IssueWarningAt");
            // The warning, prohibit-send and prohibit-send-and-receive limits are filled
            // independently. Nothing here checks that they are in order.
            textBoxTemplate1ExchangeIssueWarningAt.Text = (item is null) ? "" : item.Value.ToString();
          
            item = template.getTemplateItem("UserConfig_Exchange_ProhibitSendAt");
            textBoxTemplate1ExchangeProhibitSendAt.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt");
            textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor");
            // The retention period for deleted items is the last Exchange field. Like the quotas,
            // it is cleared when missing.
            textBoxTemplate1ExchangeKeepDeletedItemsfor.Text = (item is null) ? "" : item.Value.ToString();

        }
        /// <summary>
        /// Copies the Lync template items into their controls, using the same
        /// missing-item-to-empty-text rule as the Exchange method. Only the peer-to-peer
        /// audio/video flag is handled differently. This method doesn't touch the version tabs or
        /// AdExchangeManager.
        /// </summary>
        private void switchLyncTemplateData(Template template)
        {
            TemplateItem item = template.getTemplateItem("EnvironmentConfig_Lync2010_FEserver");
            // The front-end server name is only displayed here. Unlike the Exchange 2010 server,
            // no config lookup follows.
            textBoxTemplate1Lync2010FEServer.Text = (item is null) ? "" : item.Value.ToString();
            
            item = template.getTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy");
            textBox1Template1Lync2010ConferencingPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy");
            textBoxTemplate1Lync2010ExternalAccessPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("EnvironmentConfig_Lync2010_PeertoPeerAV");
            // The flag is read as text so that it can be compared exactly with "True" and "False".
            string lyncPeerToPeerAV = (item is null) ? "" : item.Value.ToString();
            if (lyncPeerToPeerAV == "True")
            {
                // The flag is stored as a boolean string but shown as a combo index: "True"
                // selects index 1 and "False" selects index 0.
                comboBoxTemplate1LyncTelephony.SelectedIndex = 1;
            }
            // Any other value, including a missing item (""), matches neither test, so the
            // telephony combo keeps its current selection.
            if (lyncPeerToPeerAV == "False")
            {
                comboBoxTemplate1LyncTelephony.SelectedIndex = 0;
            }

            item = template.getTemplateItem("UserConfig_Lync2010_Clientversionpolicy");
            // The user-level Lync policies below are plain text fields and are cleared when their
            // key is missing.
            textBoxTemplate1ClientVersionPolicy.Text = (item is null) ? "" : item.Value.ToString();
           
            item = template.getTemplateItem("UserConfig_Lync2010_PINPolicy");
            textBoxTemplate1PINPolicy.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Lync2010_LocationPolicy");
            textBoxTemplate1LocationPolicy.Text = (item is null) ? "" : item.Value.ToString();
           
            item = template.getTemplateItem("UserConfig_Lync2010_ClientPolicy");
            textBoxTemplate1ClientPolicy.Text = (item is null) ? "" : item.Value.ToString();
          
            item = template.getTemplateItem("UserConfig_Lync2010_DialPlan");
            textBoxTemplate1DialPlan.Text = (item is null) ? "" : item.Value.ToString();
           
            item = template.getTemplateItem("UserConfig_Lync2010_VoicePolicy");
            textBoxTemplate1VoicePolicy.Text = (item is null) ? "" : item.Value.ToString();
          
            item = template.getTemplateItem("UserConfig_Lync2010_LineURI");
            // The line URI and line server URI are copied as stored, without any format checks.
            textBoxTemplate1LineURI.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Lync2010_LineServerURI");
            textBoxTemplate1LineServerURI.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Lync2010_PrivateLine");
            textBoxTemplate1PrivateLine.Text = (item is null) ? "" : item.Value.ToString();

            item = template.getTemplateItem("UserConfig_Lync2010_CustomSIPAddress");
            // The custom SIP address is the last Lync field and is cleared like the others when
            // its key is missing.
            textBoxTemplate1SIPAddress.Text = (item is null) ? "" : item.Value.ToString();
        }
    }

}
