/*
 * Copies the unified-messaging, custom-attribute and extension-attribute fields of the form into a
 * Template as named items, decides which environment and user-configuration tabs appear from the
 * persisted settings, and reloads the whole form when another template is picked in the selection
 * combo box. On a selection change the window first compares the edited values against the
 * snapshot held in CurrentTemplate, may save them back into the previously selected template, then
 * loads the new template and caches a fresh snapshot. CurrentTemplate, NewTemplate and
 * PreviousSelectedIndex are shared by these steps. The change check therefore has to run before
 * DataSwitch, which overwrites both the snapshot and the remembered index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Reflection;
using System.Web;
using System.Windows;
using System.Windows.Controls;

using ZNCCommon.Classes;
using ZNCCommon.Manager;
using ZNCommon.Linq;
using ZNCommon.Utilities;
using SelvaTor.Properties;
using System.Xml.Linq;
using System.Web.Services;
using System.Security.Policy;
using System.Windows.Markup;

using System.Xml.Serialization;
using System.Security.Principal;
using SelvaTor.ZNTab.IdentTemplate;
using SelvaTor.ZNTab.ZNRapid;


namespace SelvaTor
{
    public partial class MainWindow : Window
    {
        #region UI save system 
        /// <summary>
        /// Writes every unified-messaging control into tp as one named item under a category
        /// string. Text boxes are stored as typed, and each checkbox becomes the text "True" or
        /// "False". IsChecked is a nullable bool, so a checkbox in the indeterminate (null) state
        /// matches neither its true nor its false branch and produces no item at all.
        /// </summary>
        private void saveExchangeUmAttributes(Template tp)
        {
            // For example, a ticked box adds the item with value "True", a cleared box adds it
            // with "False", and an indeterminate box adds nothing.
            if (this.CheckBoxExchangeUMEnabled.IsChecked == true)
            {
                string strCheckBoxExchangeUMEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", strCheckBoxExchangeUMEnabled);
            }
            if (this.CheckBoxExchangeUMEnabled.IsChecked == false)
            {
                string strCheckBoxExchangeUMEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", strCheckBoxExchangeUMEnabled);
            }
            // Text box values are added whatever their content, so an empty box still produces an
            // item with an empty string rather than being left out.
            tp.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", "Exchange 2010", this.TextBoxUMMailboxPolicy.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_Extensions", "Exchange 2010", this.TextBoxExchangeUMExtension.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_NotifyEmail", "Exchange 2010", this.TextBoxExchangeUMNotifyEmail.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", "Exchange 2010", this.TextBoxExchangeUMPilotNumber.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_PIN", "Exchange 2010", this.TextBoxExchangeUMPIN.Text);
            // Same true/false pattern as above; the later checkbox blocks all repeat it with their
            // own item keys.
            if (this.CheckBoxExchangeUMPINExpired.IsChecked == true)
            {
                string strCheckBoxExchangeUMPINExpired = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", strCheckBoxExchangeUMPINExpired);
            }
            if (this.CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                string strCheckBoxExchangeUMPINExpired = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", strCheckBoxExchangeUMPINExpired);
            }
            tp.addTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier", "Exchange 2010", this.TextBoxExchangeUMSIPResourceIdentifier.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers", "Exchange 2010", this.TextBoxExchangeUMAirSyncNumber.Text);
            if (this.CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
            {
                string strTextBoxExchangeUMAllowUMCallsFromNonUsers = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Exchange 2010", strTextBoxExchangeUMAllowUMCallsFromNonUsers);
            }
            if (this.CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
            {
                string strTextBoxExchangeUMAllowUMCallsFromNonUsers = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Active Directory", strTextBoxExchangeUMAllowUMCallsFromNonUsers);
            }
            if (this.CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
            {
                string strCheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", strCheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages);
            }
            if (this.CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
            {
                string strCheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", strCheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages);
            }
            if (this.CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
            {
                string strTextBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", strTextBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
            {
                string strTextBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", strTextBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
            {
                string strTextBoxExchangeUMAllowUMCallAnsweringRulesEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", strTextBoxExchangeUMAllowUMCallAnsweringRulesEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
            {
                string strTextBoxExchangeUMAllowUMCallAnsweringRulesEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", strTextBoxExchangeUMAllowUMCallAnsweringRulesEnabled);
            }
            if (this.CheckBoxExchangeUMFaxEnabled.IsChecked == true)
            {
                string strCheckBoxExchangeUMFaxEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", strCheckBoxExchangeUMFaxEnabled);
            }
            if (this.CheckBoxExchangeUMFaxEnabled.IsChecked == false)
            {
                string strCheckBoxExchangeUMFaxEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", strCheckBoxExchangeUMFaxEnabled);
            }
            if (this.CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
            {
                string strCheckBoxExchangeUMMissedCallNotificationEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", strCheckBoxExchangeUMMissedCallNotificationEnabled);
            }
            if (this.CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
            {
                string strCheckBoxExchangeUMMissedCallNotificationEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", strCheckBoxExchangeUMMissedCallNotificationEnabled);
            }
            // The operator number is a plain text box and is added unconditionally, like the other
            // text fields.
            tp.addTemplateItem("UserConfig_ExchangeUM_OperatorNumber", "Exchange 2010", this.TextBoxExchangeUMOperatorNumber.Text);
            if (this.CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
            {
                string strCheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", strCheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
            {
                string strCheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", strCheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled);
            }
            if (this.CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
            {
                string strCheckBoxExchangeUMPlayOnPhoneEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", strCheckBoxExchangeUMPlayOnPhoneEnabled);
            }
            if (this.CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
            {
                string strCheckBoxExchangeUMPlayOnPhoneEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", strCheckBoxExchangeUMPlayOnPhoneEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
            {
                string strCheckBoxExchangeUMAllowUMSubscriberAccessEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", strCheckBoxExchangeUMAllowUMSubscriberAccessEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
            {
                string strCheckBoxExchangeUMAllowUMSubscriberAccessEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", strCheckBoxExchangeUMAllowUMSubscriberAccessEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
            {
                string strCheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", strCheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled);
            }
            if (this.CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
            {
                string strCheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", strCheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled);
            }
            // SelectedIndex is -1 when nothing is chosen, and then no SMS notification item is
            // written, so a template saved this way has no value for that key. The selected item
            // is cast to string, so the combo box must hold string items or the cast throws.
            if (this.ComboBoxUMSMSNotificationOption.SelectedIndex != -1)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption", "Exchange 2010", (string)this.ComboBoxUMSMSNotificationOption.SelectedItem);
            }


        }

        /// <summary>
        /// Stores the fifteen custom-attribute text boxes as items numbered 1 to 15 under one
        /// category string. The number in each key matches the numeric suffix of its text box, so
        /// adding or renaming a box means keeping the key and the control name in step.
        /// </summary>
        private void saveExchangeCustomAttributes(Template tp)
        {
            if (textBoxTemplate1ExchangeCustomAttribute1.Text != null)
            {
                string val = this.textBoxTemplate1ExchangeCustomAttribute1.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_CustomAttribute1", "Exchange 2010", val);
            }
            // From here on each value is added without a check, so empty boxes still create items
            // with empty strings.
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute2", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute2.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute3", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute3.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute4", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute4.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute5", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute5.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute6", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute6.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute7", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute7.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute8", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute8.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute9", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute9.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute10", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute10.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute11", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute11.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute12", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute12.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute13", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute13.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute14", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute14.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute15", "Exchange 2010", this.textBoxTemplate1ExchangeCustomAttribute15.Text);

        }

        /// <summary>
        /// Stores the fifteen extension-attribute text boxes as items numbered 1 to 15 under one
        /// category string. Each is added even when empty, and the key number matches the text box
        /// suffix.
        /// </summary>
        private void saveADExtensionAttributes(Template tp)
        {
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute1", "Active Directory", this.textBoxTemplate1ADExtensionAttribute1.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute2", "Active Directory", this.textBoxTemplate1ADExtensionAttribute2.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute3", "Active Directory", this.textBoxTemplate1ADExtensionAttribute3.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute4", "Active Directory", this.textBoxTemplate1ADExtensionAttribute4.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute5", "Active Directory", this.textBoxTemplate1ADExtensionAttribute5.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute6", "Active Directory", this.textBoxTemplate1ADExtensionAttribute6.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute7", "Active Directory", this.textBoxTemplate1ADExtensionAttribute7.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute8", "Active Directory", this.textBoxTemplate1ADExtensionAttribute8.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute9", "Active Directory", this.textBoxTemplate1ADExtensionAttribute9.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute10", "Active Directory", this.textBoxTemplate1ADExtensionAttribute10.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute11", "Active Directory", this.textBoxTemplate1ADExtensionAttribute11.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute12", "Active Directory", this.textBoxTemplate1ADExtensionAttribute12.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute13", "Active Directory", this.textBoxTemplate1ADExtensionAttribute13.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute14", "Active Directory", this.textBoxTemplate1ADExtensionAttribute14.Text);
            tp.addTemplateItem("UserConfig_AD_ExtensionAttribute15", "Active Directory", this.textBoxTemplate1ADExtensionAttribute15.Text);
        }
        #endregion

        /// <summary>
        /// Select which tab items are visible
        /// </summary>
        private void showOrHideItSystem()
        {
            // The two tab controls and the wrap panel are emptied first, so each call rebuilds
            // them purely from the current settings. The order of the if blocks below sets the
            // order of tabs and creation checkboxes.
            this.tabControlTemplateEnv.Items.Clear();
            this.tabControl3TemplateUserConfig.Items.Clear();
            this.wrapPanelCreateSystems.Children.Clear();
            PersistSetting ps = PersistSetting.getInstance();

            // When the cloud-only flag is set, the first four systems are left out even if
            // enabled, while the last three blocks ignore this flag and depend only on their own
            // enabled setting.
            bool isCloudOnly = ps.CommonSettings.CloudOnlyEnvironment;


            if (!isCloudOnly && ps.CommonSettings.isITSystemEnabled(ITSystem.AD))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvAd);
                tabControl3TemplateUserConfig.Items.Add(this.tabItemUserAd);
                wrapPanelCreateSystems.Children.Add(this.checkBoxTemplate1ADaccount);
                // The groups button is made Visible here and Hidden in the else branch. Hidden
                // keeps its layout space, unlike the Collapsed value used for the two sub-tabs
                // below.
                this.buttonTemplate1ADGroups.Visibility = Visibility.Visible;

                // These two sub-tabs are only toggled inside this branch. When this system is off
                // they keep whatever Visibility they had, but their parent tab is not added to the
                // control anyway.
                this.tabUnixAttributes.Visibility = ps.IncludeUnixAttributes ? Visibility.Visible : Visibility.Collapsed;
                this.tabItemUserConfigADExtensionAttributes.Visibility = ps.extensionAttributes ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                // Reached both when the system is disabled and when the cloud-only flag is set.
                this.buttonTemplate1ADGroups.Visibility = Visibility.Hidden;
            }

            if (!isCloudOnly && ps.CommonSettings.isITSystemEnabled(ITSystem.Exchange))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvExchange);
                tabControl3TemplateUserConfig.Items.Add(this.tabItemUserExchange);
                wrapPanelCreateSystems.Children.Add(this.checkBoxTemplate1ExchangeMailbox);
            }

            if (!isCloudOnly && ps.CommonSettings.isITSystemEnabled(ITSystem.Lync))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvLync);
                tabControl3TemplateUserConfig.Items.Add(this.tabItemUserLync);
                wrapPanelCreateSystems.Children.Add(this.checkBoxTemplate1LyncAccount);
            }

            if (!isCloudOnly && ps.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvCustomScript);
                tabControl3TemplateUserConfig.Items.Add(this.tabItemUserCustomScript);
                wrapPanelCreateSystems.Children.Add(this.checkBoxRunCustomScript);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.Office365))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvOffice365);
                tabControl3TemplateUserConfig.Items.Add(this.tabITemUserOffice365);
                wrapPanelCreateSystems.Children.Add(this.checkBoxTemplate1CreateOffice365Account);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.Salesforce))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvSaleForce);
                tabControl3TemplateUserConfig.Items.Add(this.tabItemUserSalesForce);
                wrapPanelCreateSystems.Children.Add(this.checkBoxTemplate1CreateSalesForceAccount);
            }

            if (ps.CommonSettings.isITSystemEnabled(ITSystem.WebEx))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvWebEx);
                tabControl3TemplateUserConfig.Items.Add(this.tabItemUserWebEx);
                wrapPanelCreateSystems.Children.Add(this.checkBoxTemplate1CreateWebExeAccount);
            }

            // Only when exactly one environment tab was added is a hidden, empty TabItem appended,
            // bringing the count to two. For example, cloud-only mode with just the Office365
            // system enabled adds one tab and then this filler, while zero or two or more tabs
            // leave the control unchanged.
            if (tabControlTemplateEnv.Items.Count == 1)
            {
                TabItem newTab = new TabItem();
                newTab.Visibility = Visibility.Hidden;
                tabControlTemplateEnv.Items.Add(newTab);
            }

            // These refreshes run after the tab lists are rebuilt, so the sub-tab and user-info
            // visibility matches the systems just added.
            initExchangeUserConfigTab();
            showHideOffice365UserInfo();

            // In cloud-only mode the user-config tab for tabITemUserOffice365 is selected so the
            // form opens on it. The setting is read again here instead of reusing isCloudOnly.
            if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                tabITemUserOffice365.IsSelected = true;
            }

        }

        /// <summary>
        /// Adds or removes the custom-attributes and unified-messaging sub-tabs according to the
        /// selected version string and the ExchangeUM system flag. Every Add is guarded by
        /// Contains, so the repeated calls from showOrHideItSystem and switchTemplate never insert
        /// a tab twice. A selected version equal to IdentConstants.Exchange_2007 removes both
        /// sub-tabs. Any other value adds custom attributes and adds or removes unified messaging
        /// depending on the flag.
        /// </summary>
        private void initExchangeUserConfigTab()
        {
            string ver = (string)this.comboBoxTemplate1ExchangeVersion.SelectedItem;
            if (ver != IdentConstants.Exchange_2007)
            {
                if (!tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeCustomAttributes))
                {
                    tabControlUserConfigExchange.Items.Add(this.tabItemUserConfigExchangeCustomAttributes);
                }
                // Unified messaging depends on its own system flag in addition to the version, so
                // it can be absent while the custom-attributes tab is present.
                if (PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.ExchangeUM))
                {
                    if (!tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                    {
                        tabControlUserConfigExchange.Items.Add(this.tabItemUserConfigExchangeUnifiedMessaging);
                    }
                }
                else if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                {
                    tabControlUserConfigExchange.Items.Remove(this.tabItemUserConfigExchangeUnifiedMessaging);
                }
            }
            else
            {
                if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeCustomAttributes))
                {
                    tabControlUserConfigExchange.Items.Remove(this.tabItemUserConfigExchangeCustomAttributes);
                }
                if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                {
                    tabControlUserConfigExchange.Items.Remove(this.tabItemUserConfigExchangeUnifiedMessaging);
                }
            }

        }
        

        /// <summary>
        /// Selection-change handler for the template combo box. The unsaved-changes check only runs
        /// once a snapshot exists, so the very first selection goes straight to DataSwitch. The
        /// check must come first because DataSwitch replaces CurrentTemplate and
        /// PreviousSelectedIndex with values for the new selection.
        /// </summary>
        public void comboBoxTemplateSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //check change before switching to next data
            if(CurrentTemplate != null)
            {
                this.IsDataChange();
            }

            this.DataSwitch();
        }

        /// <summary>
        /// method checks what data is selected N refreshes the screen
        /// </summary>
        private void DataSwitch()
        {
            // Loads the newly selected template into the form and records its index and a snapshot
            // for the next change check.
            Template template = (Template)this.comboBoxTemplateSelection.SelectedItem;
            // The index is recorded before the null check, so clearing the selection stores -1 as
            // the previous index.
            PreviousSelectedIndex = this.comboBoxTemplateSelection.SelectedIndex;


            if (template == null)
            {
                return;
            }

            // The form is filled first. The snapshot below is taken afterwards, so it becomes the
            // baseline that IsDataChange compares against on the next selection change.
            switchTemplate(template);

            try
            {
                //initialize the current template holder frm selected data
                CurrentTemplate = DeepCopy.ObjectDeepCopy(GetCurrentTemplate());
            }
            catch (Exception exc)
            {
                // If building the snapshot fails, the error is only logged and CurrentTemplate
                // keeps its earlier value, so the next comparison uses that older baseline.
                LoggerSimple.LogError("Template", "Failed to cache current values", exc);
            }
        }

        /// <summary>
        /// chage detection logic
        /// </summary>
        private void IsDataChange()
        {
            // Builds NewTemplate from GetNewTemplate and compares the item lists of both templates
            // with CompareObject.CompareList. The user is asked about saving only when the lists
            // differ and PromptBeforeSaving is on. With that setting off, isConfirm stays false
            // and differing edits are dropped without a save when the new template loads.
            try
            {
                //take data copy
                this.NewTemplate = DeepCopy.ObjectDeepCopy(GetNewTemplate());

                //get current and new Template data value in list
                CurrentTemplateValueList = new List<TemplateItem>(CurrentTemplate.Values);
                // Both sides are compared as plain lists built from each template's Values.
                NewTemplateValueList = new List<TemplateItem>(this.NewTemplate.Values);

                //compare
                if (!CompareObject.CompareList(CurrentTemplateValueList, NewTemplateValueList))
                {
                    //show confirmation
                    bool isConfirm = false;
                    // A "No" answer also leaves isConfirm false, so the edits are discarded
                    // exactly as when prompting is turned off.
                    if (PersistSetting.getInstance().PromptBeforeSaving)
                    {
                        MessageBoxResult confirmationResult = MessageBox.Show("There are unsaved changes in the template, do you want to save the template ?", "Warning", MessageBoxButton.YesNo);

                        if (confirmationResult == MessageBoxResult.Yes)
                        {
                            isConfirm = true;                            
                        }
                    }
                    if(isConfirm)
                    {
                        try
                        {
                            //get which combo box item & save
                            Template th = (Template)this.comboBoxTemplateSelection.Items.GetItemAt(this.PreviousSelectedIndex);
                            // The template saved is the one at PreviousSelectedIndex, which the
                            // edits belong to, because the combo box already points at the new
                            // selection. A null entry ends the method without saving.
                            if(th == null) { return; }

                            // The template is cleared before saveTemplate runs, so the save starts
                            // from an empty template rather than adding onto the items it held
                            // before.
                            th.Clear();
                            saveTemplate(th);
                        }catch(Exception e)
                        {
                            // A failed save is logged and shown to the user, but the selection
                            // change still proceeds and the form is then refilled from the new
                            // template.
                            LoggerSimple.LogError( "Template","Failed to save template", e);
                            MessageBox.Show(e.Message, "Failed to save template");
                        }
                        
                    }

                }

            }
            catch (Exception e)
            {
            }
        }



        /// <summary>
        /// Fills the whole form from template. It sets the window title, runs each system's loader,
        /// refreshes the version-dependent sub-tabs, then writes macro-driven fields, the
        /// conferencing setting and the custom-script list. The title has the form "&lt;assembly
        /// name&gt; &lt;version&gt; |  &lt;template name&gt;", with two spaces after the bar. When
        /// the assembly version is null, the null-conditional call gives an empty part and two
        /// spaces appear before the bar.
        /// </summary>
        private void switchTemplate(Template template)
        {
            //check version
            System.Reflection.AssemblyName version = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            this.Title = version.Name + " " + version.Version?.ToString() + " |  " + template.Name;

            populateADGroups(template);

            //AD

            switchADTemplateData(template);

            //EX
            switchExchangeTemplateData(template);

            //Lync
            switchLyncTemplateData(template);

            //Office
            switchOffice365TemplateData(template);

            //Sales
            switchSalsForceTempalteData(template);

            //update Exchange tabs
            initExchangeUserConfigTab();


            //update UI assigned by Macro Manager
            IDictionary<string, FrameworkElement> elements = new SortedList<string, FrameworkElement>();
   
            // Collects the input elements under gridAllFields into elements, keyed by the name
            // each macro refers to through UIFieldName.
            Utility.FindAllInputFields(gridAllFields, elements);
            // For each defined macro whose field is found, FormatString is replaced by the
            // template's value when TemplateItemName is set; the value may be null. The result is
            // then written into the field. This assignment changes the definition object returned
            // by the macro manager, not a local copy.
            foreach (MacroDefinition mDef in this.macroManager.getAllDefinedMacros())
            {
                if (elements.ContainsKey(mDef.UIFieldName))
                {
                    FrameworkElement element = elements[mDef.UIFieldName];

                    //Get template value if item has been set
                    if (!String.IsNullOrWhiteSpace(mDef.TemplateItemName))
                    {
                        //format string can be null
                        mDef.FormatString = template.getTemplateItemValueAsString(mDef.TemplateItemName);
                    }

                    // When TemplateItemName is blank, the macro's existing FormatString is written
                    // unchanged.
                    Utility.setInputFieldValue(element, mDef.FormatString);
                }
                else
                {
                    // Macros naming a field that is not in gridAllFields are only logged at debug
                    // level and skipped, so the rest of the form still loads.
                    LoggerSimple.LogDebug("Invalid macro definition, cann find UI field: " + mDef.UIFieldName);                    
                }
            }

            // The conferencing session type is read by its literal item key and passed to
            // initWebEx.
            String conferencing = template.getTemplateItemValueAsString("EnvironmentConfig_WebEx_SessionType");
            initWebEx(conferencing);


            //update custom scripts
            CustomScriptManager csMan = CustomScriptManager.getInstance();
            // The template keeps its custom scripts as a single string item. It is handed to the
            // manager singleton, and _customScriptList is then cleared and refilled from the
            // manager. The list therefore holds only the scripts of the template just loaded, not
            // a buildup across template switches.
            String scriptTemplateAsString = template.getTemplateItemValueAsString(IdentConstants.TasksCustomScripts);

            csMan.initScripts(scriptTemplateAsString);
            this._customScriptList.Clear();
            foreach (CustomScript script in csMan.getCustomScripts())
            {
                _customScriptList.Add(script);
            }

            
        }



    }
}
