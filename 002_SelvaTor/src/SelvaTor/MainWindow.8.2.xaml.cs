/*
 * Loads a saved Template into the window's Exchange and Lync template controls, one key at a time
 * through getTemplateItem. Each value is turned into text, a checkbox state, a combo selection or
 * a tab choice. When a key is missing, a text box is emptied, the Exchange version falls back to
 * Exchange 2007, and most "True"/"False" checkboxes keep whatever state they already had. When the
 * template names an Exchange 2010 server, the shared AdExchangeManager singleton is pointed at
 * that server's configuration. Loading a template therefore changes state outside this window as
 * well as the controls.
 */
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region new template
        /// <summary>
        /// Fills the Exchange part of the template editor from the template. It sets the version
        /// and tab state first, then the 2007 and 2010 environment fields, then the per-user
        /// mailbox, unified messaging and quota fields. Each lookup reuses the single item
        /// variable, so each value is read straight after its own getTemplateItem call.
        /// </summary>
        private void switchExchangeTemplateData(Template template)
        {
            //Exchange
            TemplateItem item = template.getTemplateItem("EnvironmentConfig_ExchangeVersion");
            // A missing version key counts as Exchange 2007. A stored version is used as text, and
            // any value other than Exchange_2007 is handled as 2010 in the branches below.
            string templateExchangeVersion = item == null ? IdentConstants.Exchange_2007 : item.Value.ToString();              
            comboBoxTemplate1ExchangeVersion.SelectedItem = templateExchangeVersion;
            // Picks the visible tab from the same version string. For example, Exchange_2007
            // selects tabItemExchange2007, while any other string, including an unexpected one,
            // selects tabItemExchange2010.
            tabControlTemplate1ExchangeVersion.SelectedItem = templateExchangeVersion == IdentConstants.Exchange_2007 ? tabItemExchange2007 : tabItemExchange2010;
            // The tab control is enabled as a whole here. The branch below then disables the tab
            // for the other version, so only the fields matching the template's version can be
            // edited.
            tabControlTemplate1ExchangeVersion.IsEnabled = true;
            if (templateExchangeVersion == IdentConstants.Exchange_2007)
            {
                tabItemExchange2007.IsEnabled = true;
                tabItemExchange2010.IsEnabled = false;
            }
            else
            {
                tabItemExchange2007.IsEnabled = false;
                tabItemExchange2010.IsEnabled = true;
            }
            //Exchange 2007
            item = template.getTemplateItem("EnvironmentConfig_Exchange2007_mailboxdatabase");
            // Missing keys become an empty string rather than being skipped. This clears any value
            // left in the box from a template loaded earlier.
            textBoxTemplate1Exchange2007MailboxDatabase.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2007_ManagedFolderPolicy");
            textBoxTemplate1Exchange2007ManagedFolderPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2007_ActiveSyncPolicy");
            textBoxTemplate1Exchange2007ActiveSyncPolicy.Text = item == null ? "" : item.Value.ToString();

            //Exchange 2010
            item = template.getTemplateItem("Exchange2010_Server");
            // The server name is shown in the text box and is also used to look up a live
            // configuration from the shared manager.
            if (item != null)
            {
                textBoxTemplate1Exchange2010server.Text = item.Value.ToString();
                // AdExchangeManager is used as a process-wide singleton. Assigning its
                // ExchangeServerConfig affects every other caller that reads the current server
                // configuration, not just this window.
                AdExchangeManager adExchangeManager = AdExchangeManager.getInstance();
                AdExchangeConfig exchangeConfig = adExchangeManager.getServerConfig(item.Value.ToString());
                // A null lookup result leaves the manager's previous configuration in place, so a
                // template naming an unknown server does not clear the one already in use.
                if (exchangeConfig != null)
                {
                    adExchangeManager.ExchangeServerConfig = exchangeConfig;
                }
            }
            else
            {
                // With no server in the template, only the text box is cleared. The manager's
                // current ExchangeServerConfig is left as it was.
                textBoxTemplate1Exchange2010server.Text = "";
            }
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_mailboxdatabase");
            textBoxTemplate1Exchange2010MailboxDatabase.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_archivedatabase");
            textBoxTemplate1Exchange2010ArchiveDatabase.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_RetentionPolicy");
            textBoxTemplate1Exchange2010RetentionPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_AddressBookPolicy");
            textBoxTemplate1Exchange2010AddressBookPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_ActiveSyncPolicy");
            textBoxTemplate1Exchange2010ActiveSyncPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_OWAPolicy");
            textBoxTemplate1Exchange2010OwaPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Exchange2010_ManagedFolderPolicy");
            textBoxTemplate1Exchange2010ManagedFolderPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_HiddenFromGAL");
            string templateExchangeGAL = item == null ? "" : item.Value.ToString();
            // Only the exact, case-sensitive strings "True" and "False" change this checkbox. A
            // missing key, or a value such as "true", matches neither test and leaves the box
            // checked or unchecked as before. The same two-test pattern recurs for the other flags
            // below.
            if (templateExchangeGAL == "True")
            {
                checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked = true;
            }
            if (templateExchangeGAL == "False")
            {
                checkBoxTemplate1ExchangeHiddenFromGAL.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_Exchange_AutoMapping");
            string templateAutoMapping = item == null ? "" : item.Value.ToString();
            // Unlike the two-test flags, this one is set outright: any value other than exactly
            // "True", including a missing key, unchecks the box.
            checkBoxTemplate1ExchangeAutoMapping.IsChecked = templateAutoMapping == "True";
            item = template.getTemplateItem("UserConfig_Exchange_GrantFullAccessPermissionto");
            textBoxTemplate1ExchangeGrantfullaccesspermissionto.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_GrantSendasPermissionto");
            // The Send-As key is written into textBoxTemplate1GrantThispermission, which sits next
            // to the full-access box.
            textBoxTemplate1GrantThispermission.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_Forwardto");
            textBoxTemplate1Forwardto.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_Delivermessagetobothforwardingaddressandmailbox");
            string templateDelivermessagetoboth = item == null ? "" : item.Value.ToString();
            if (templateDelivermessagetoboth == "True")
            {
                checkBoxTemplate1delivermessagetoboth.IsChecked = true;
            }
            if (templateDelivermessagetoboth == "False")
            {
                checkBoxTemplate1delivermessagetoboth.IsChecked = false;
            }
            // Custom attributes 1 to 15 each map one key to one text box in numeric order. A
            // missing attribute clears only its own box.
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute1");
            textBoxTemplate1ExchangeCustomAttribute1.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute2");
            textBoxTemplate1ExchangeCustomAttribute2.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute3");
            textBoxTemplate1ExchangeCustomAttribute3.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute4");
            textBoxTemplate1ExchangeCustomAttribute4.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute5");
            textBoxTemplate1ExchangeCustomAttribute5.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute6");
            textBoxTemplate1ExchangeCustomAttribute6.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute7");
            textBoxTemplate1ExchangeCustomAttribute7.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute8");
            textBoxTemplate1ExchangeCustomAttribute8.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute9");
            textBoxTemplate1ExchangeCustomAttribute9.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute10");
            textBoxTemplate1ExchangeCustomAttribute10.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute11");
            textBoxTemplate1ExchangeCustomAttribute11.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute12");
            textBoxTemplate1ExchangeCustomAttribute12.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute13");
            textBoxTemplate1ExchangeCustomAttribute13.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute14");
            textBoxTemplate1ExchangeCustomAttribute14.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_CustomAttribute15");
            textBoxTemplate1ExchangeCustomAttribute15.Text = item == null ? "" : item.Value.ToString();
            // The unified messaging settings start here and mix text fields with the same two-test
            // "True"/"False" checkbox pattern.
            item = template.getTemplateItem("UserConfig_ExchangeUM_MailboxPolicy");
            TextBoxUMMailboxPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_Enabled");
            string templateExchangeEnableUM = item == null ? "" : item.Value.ToString();
            if (templateExchangeEnableUM == "True")
            {
                CheckBoxExchangeUMEnabled.IsChecked = true;
            }
            if (templateExchangeEnableUM == "False")
            {
                CheckBoxExchangeUMEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_Extensions");
            TextBoxExchangeUMExtension.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_NotifyEmail");
            TextBoxExchangeUMNotifyEmail.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_PilotNumber");
            TextBoxExchangeUMPilotNumber.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_PIN");
            // The PIN is copied as plain text with no format check, just like the other text
            // fields.
            TextBoxExchangeUMPIN.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_PINExpired");
            // PINExpired uses the two-test pattern, so a template without this key keeps the
            // checkbox state from the previous template.
            string templateUMPINExpired = item == null ? "" : item.Value.ToString();
            if (templateUMPINExpired == "True")
            {
                CheckBoxExchangeUMPINExpired.IsChecked = true;
            }
            if (templateUMPINExpired == "False")
            {
                CheckBoxExchangeUMPINExpired.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier");
            TextBoxExchangeUMSIPResourceIdentifier.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers");
            TextBoxExchangeUMAirSyncNumber.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers");
            string templateAllowUMCallsFromNonUsers = item == null ? "" : item.Value.ToString();
            if (templateAllowUMCallsFromNonUsers == "True")
            {
                CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked = true;
            }
            if (templateAllowUMCallsFromNonUsers == "False")
            {
                CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages");
            string templateAnonymousCallersCanLeaveMessages = item == null ? "" : item.Value.ToString();
            if (templateAnonymousCallersCanLeaveMessages == "True")
            {
                CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked = true;
            }
            if (templateAnonymousCallersCanLeaveMessages == "False")
            {
                CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled");
            string templateAutomaticSpeechRecognitionEnabled = item == null ? "" : item.Value.ToString();
            if (templateAutomaticSpeechRecognitionEnabled == "True")
            {
                CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked = true;
            }
            if (templateAutomaticSpeechRecognitionEnabled == "False")
            {
                CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled");
            string templateCallAnsweringRulesEnabled = item == null ? "" : item.Value.ToString();
            if (templateCallAnsweringRulesEnabled == "True")
            {
                CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked = true;
            }
            if (templateCallAnsweringRulesEnabled == "False")
            {
                CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_FaxEnabled");
            string templateUMFaxEnabled = item == null ? "" : item.Value.ToString();
            if (templateUMFaxEnabled == "True")
            {
                CheckBoxExchangeUMFaxEnabled.IsChecked = true;
            }
            if (templateUMFaxEnabled == "False")
            {
                CheckBoxExchangeUMFaxEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled");
            string templateMissedCallNotificationEnabled = item == null ? "" : item.Value.ToString();
            if (templateMissedCallNotificationEnabled == "True")
            {
                CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked = true;
            }
            if (templateMissedCallNotificationEnabled == "False")
            {
                CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_OperatorNumber");
            TextBoxExchangeUMOperatorNumber.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled");
            string templatePinlessAccessToVoiceMailEnabled = item == null ? "" : item.Value.ToString();
            if (templatePinlessAccessToVoiceMailEnabled == "True")
            {
                CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked = true;
            }
            if (templatePinlessAccessToVoiceMailEnabled == "False")
            {
                CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled");
            string templatePlayOnPhoneEnabled = item == null ? "" : item.Value.ToString();
            if (templatePlayOnPhoneEnabled == "True")
            {
                CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked = true;
            }
            if (templatePlayOnPhoneEnabled == "False")
            {
                CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled");
            string templateSubscriberAccessEnabled = item == null ? "" : item.Value.ToString();
            if (templateSubscriberAccessEnabled == "True")
            {
                CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked = true;
            }
            if (templateSubscriberAccessEnabled == "False")
            {
                CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled");
            string templateAllowUMTUIAccessToCalendarEnabled = item == null ? "" : item.Value.ToString();
            if (templateAllowUMTUIAccessToCalendarEnabled == "True")
            {
                CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked = true;
            }
            if (templateAllowUMTUIAccessToCalendarEnabled == "False")
            {
                CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked = false;
            }
            item = template.getTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption");
            // The stored value object is assigned directly, not its ToString text, so the combo
            // only shows a selection when an item equal to that object exists. When the key is
            // missing, the key name string itself is used as the fallback selection.
            ComboBoxUMSMSNotificationOption.SelectedItem = item == null ? "UserConfig_ExchangeUM_UMSMSNotificationOption" : item.Value;
            item = template.getTemplateItem("UserConfig_Exchange_ArchiveQuota");
            // The quota fields are copied as raw text. Nothing here parses or range-checks the
            // sizes, so checking has to happen wherever these boxes are read back.
            textBoxTemplate1ExchangeArchiveQuota.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_ArchiveWarningQuota");
            textBoxTemplate1ExchangeArchiveWarningQuota.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_IssueWarningAt");
            textBoxTemplate1ExchangeIssueWarningAt.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_ProhibitSendAt");
            textBoxTemplate1ExchangeProhibitSendAt.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_ProhibitSendandReceiveAt");
            textBoxTemplate1ExchangeProhibitsendandReceiveAt.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Exchange_KeepDeletedItemsfor");
            // Last Exchange field. Nothing from the Lync section is touched here;
            // switchLyncTemplateData loads that part separately.
            textBoxTemplate1ExchangeKeepDeletedItemsfor.Text = item == null ? "" : item.Value.ToString();
        }

        /// <summary>
        /// Fills the Lync part of the template editor from the template. It reads the front-end
        /// server and environment policies first, then the per-user policy and line settings. It
        /// uses the same missing-key rule: text boxes are emptied and the telephony combo is left
        /// unchanged.
        /// </summary>
        private void switchLyncTemplateData(Template template)
        {
            TemplateItem item = template.getTemplateItem("EnvironmentConfig_Lync2010_FEserver");
            textBoxTemplate1Lync2010FEServer.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Lync2010_ConferencingPolicy");
            textBox1Template1Lync2010ConferencingPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Lync2010_ExternalAccessPolicy");
            textBoxTemplate1Lync2010ExternalAccessPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("EnvironmentConfig_Lync2010_PeertoPeerAV");
            string templatePeertoPeerAV = item == null ? "" : item.Value.ToString();
            // The peer-to-peer audio/video flag is mapped onto a combo index rather than a
            // checkbox. "True" selects index 1 and "False" selects index 0. Any other value, or a
            // missing key, leaves the current selection.
            if (templatePeertoPeerAV == "True")
            {
                comboBoxTemplate1LyncTelephony.SelectedIndex = 1;
            }
            if (templatePeertoPeerAV == "False")
            {
                comboBoxTemplate1LyncTelephony.SelectedIndex = 0;
            }
            // The user-level Lync policies are plain text copies. An empty box means the template
            // did not set that policy.
            item = template.getTemplateItem("UserConfig_Lync2010_Clientversionpolicy");
            textBoxTemplate1ClientVersionPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_PINPolicy");
            textBoxTemplate1PINPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_LocationPolicy");
            textBoxTemplate1LocationPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_ClientPolicy");
            textBoxTemplate1ClientPolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_DialPlan");
            textBoxTemplate1DialPlan.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_VoicePolicy");
            textBoxTemplate1VoicePolicy.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_LineURI");
            // The line URI and line server URI are copied as text with no format check, so a
            // malformed URI stored in the template shows up unchanged.
            textBoxTemplate1LineURI.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_LineServerURI");
            textBoxTemplate1LineServerURI.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_PrivateLine");
            textBoxTemplate1PrivateLine.Text = item == null ? "" : item.Value.ToString();
            item = template.getTemplateItem("UserConfig_Lync2010_CustomSIPAddress");
            // The custom SIP address key fills textBoxTemplate1SIPAddress. A missing key clears
            // it, like the other text fields.
            textBoxTemplate1SIPAddress.Text = item == null ? "" : item.Value.ToString();
        }
        #endregion
    }
}
