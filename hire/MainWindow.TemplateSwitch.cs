/*
 * Moves template data between a Template object and the main window's template editor controls,
 * and adapts which tabs are shown. The save methods read checkboxes and text boxes and append
 * named items through addTemplateItem, each tagged with a system string. showOrHideItSystem
 * rebuilds the environment tabs, the user-configuration tabs and the account checkboxes from the
 * persisted settings, and initExchangeUserConfigTab adds or removes the Exchange sub-tabs. When
 * the template combo box changes, IsDataChange compares the last loaded snapshot with the form's
 * values and may save them into the previous template. DataSwitch then loads the new template
 * through switchTemplate and takes a fresh snapshot, with CurrentTemplate and
 * PreviousSelectedIndex as shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


using System.Security.Policy;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Save all attributes which are specific for Exchange UM.
        /// </summary>
        /// <param name="tp"></param>
        private void saveExchangeUmAttributes(Template tp)
        {
            // IsChecked is a nullable bool: true writes "True" and false writes "False". An
            // indeterminate (null) checkbox matches neither test, so no item is written for it.
            // Every flag below uses the same pairing.
            if (CheckBoxExchangeUMEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", "Exchange 2010", @"False");
            }
            // Text values are stored exactly as typed, including empty strings, and nothing is
            // validated here.
            tp.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", "Exchange 2010", TextBoxUMMailboxPolicy.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_Extensions", "Exchange 2010", TextBoxExchangeUMExtension.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_NotifyEmail", "Exchange 2010", TextBoxExchangeUMNotifyEmail.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", "Exchange 2010", TextBoxExchangeUMPilotNumber.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_PIN", "Exchange 2010", TextBoxExchangeUMPIN.Text);
            if (CheckBoxExchangeUMPINExpired.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", "Exchange 2010", @"False");
            }
            tp.addTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier", "Exchange 2010", TextBoxExchangeUMSIPResourceIdentifier.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers", "Exchange 2010", TextBoxExchangeUMAirSyncNumber.Text);

            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", "Active Directory", @"False");
            }
            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", "Exchange 2010", @"False");
            }
            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", "Exchange 2010", @"False");
            }
            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", "Exchange 2010", @"False");
            }
            if (CheckBoxExchangeUMFaxEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMFaxEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", "Exchange 2010", @"False");
            }
            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", "Exchange 2010", @"False");
            }
            // Items are appended in the order of these calls, so the operator number lands between
            // the flag pairs.
            tp.addTemplateItem("UserConfig_ExchangeUM_OperatorNumber", "Exchange 2010", TextBoxExchangeUMOperatorNumber.Text);
            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", "Exchange 2010", @"False");
            }
            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", "Exchange 2010", @"False");
            }
            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", "Exchange 2010", @"False");
            }
            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == true)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", @"True");
            }
            if (CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", "Exchange 2010", @"False");
            }
            // SelectedIndex is -1 when nothing is chosen, and then no notification-option item is
            // written. Otherwise the selected item is cast to string, so the combo box must hold
            // plain strings or the cast throws.
            if (ComboBoxUMSMSNotificationOption.SelectedIndex != -1)
            {
                tp.addTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption", "Exchange 2010", (string)ComboBoxUMSMSNotificationOption.SelectedItem);
            }
        }

        /// <summary>
        /// Save all custom attributes from the Exchange tab.
        /// </summary>
        /// <param name="tp"></param>
        private void saveExchangeCustomAttributes(Template tp)
        {
            // Attribute 1 is written only when its box's Text is non-null, while attributes 2 to
            // 15 are written unconditionally, each under its matching
            // UserConfig_Exchange_CustomAttributeN name.
            if (textBoxTemplate1ExchangeCustomAttribute1.Text != null)
            {
                string strExchangeAttribute1 = textBoxTemplate1ExchangeCustomAttribute1.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_CustomAttribute1", "Exchange 2010", strExchangeAttribute1);
            }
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
        /// Save all defined extension attributes.
        /// </summary>
        /// <param name="tp"></param>
        private void saveADExtensionAttributes(Template tp)
        {
            // Each of the fifteen extension-attribute boxes becomes one item named
            // UserConfig_AD_ExtensionAttributeN with the Active Directory tag. They are written in
            // order 1 to 15, even when empty.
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
        /// show or hide It System.
        /// </summary>
        private void showOrHideItSystem()
        {

            // All three containers are emptied first, so repeated calls rebuild the layout from
            // scratch instead of appending duplicate tabs and checkboxes. The order of the Add
            // calls below then sets the tab and checkbox order.
            tabControlTemplateEnv.Items.Clear();
            tabControl3TemplateUserConfig.Items.Clear();
            wrapPanelCreateSystems.Children.Clear();


            PersistSetting pSetting = PersistSetting.getInstance();
            // bcloud is true when the environment is not cloud-only. It gates the on-premises
            // systems: Active Directory, Exchange, Lync and custom scripts. Office 365, Google,
            // SalesForce and WebEx depend only on their own enabled flag.
            bool bcloud = !pSetting.CommonSettings.CloudOnlyEnvironment;
            if (bcloud && pSetting.CommonSettings.isITSystemEnabled(ITSystem.ActiveDirectory))
            {
                // Each enabled system contributes three matching parts: an environment tab, a
                // user-configuration tab and a create-account checkbox.
                tabControlTemplateEnv.Items.Add(tabItemEnvAd);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserAd);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1ADaccount);

                buttonTemplate1ADGroups.Visibility = Visibility.Visible;
                // The Unix and extension-attribute sub-tabs follow their own persisted flags, but
                // only inside this branch. When AD is not shown, they keep whatever visibility
                // they already had.
                tabUnixAttributes.Visibility = pSetting.IncludeUnixAttributes ? Visibility.Visible : Visibility.Collapsed;
                tabItemUserConfigADExtensionAttributes.Visibility = pSetting.extensionAttributes ? Visibility.Visible : Visibility.Collapsed;

            }
            else
            {
                // Hidden, unlike Collapsed, keeps the button's layout space reserved.
                buttonTemplate1ADGroups.Visibility = Visibility.Hidden;
            }

            if (bcloud && pSetting.CommonSettings.isITSystemEnabled(ITSystem.Exchange))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvExchange);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserExchange);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1ExchangeMailbox);

            }
            if (bcloud && pSetting.CommonSettings.isITSystemEnabled(ITSystem.Lync))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvLync);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserLync);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1LyncAccount);
            }
            if (bcloud && pSetting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvCustomScript);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserCustomScript);
                wrapPanelCreateSystems.Children.Add(checkBoxRunCustomScript);
            }

            if (pSetting.CommonSettings.isITSystemEnabled(ITSystem.Office365))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvOffice365);
                tabControl3TemplateUserConfig.Items.Add(tabITemUserOffice365);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateOffice365Account);
            }

            if (pSetting.CommonSettings.isITSystemEnabled(ITSystem.Google))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvGoogle);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserGoogle);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateGoogleAccount);
            }

            if (pSetting.CommonSettings.isITSystemEnabled(ITSystem.SaleForce))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvSaleForce);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserSalesForce);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateSalesForceAccount);
            }
            if (pSetting.CommonSettings.isITSystemEnabled(ITSystem.WebEx))
            {
                tabControlTemplateEnv.Items.Add(tabItemEnvWebEx);
                tabControl3TemplateUserConfig.Items.Add(tabItemUserWebEx);
                wrapPanelCreateSystems.Children.Add(checkBoxTemplate1CreateWebExeAccount);
            }

            // When exactly one environment tab was added, a hidden, empty TabItem is appended so
            // the control holds two items.
            if (tabControlTemplateEnv.Items.Count == 1)
            {
                var emptyTab = new TabItem();
                emptyTab.Visibility = Visibility.Hidden;
                tabControlTemplateEnv.Items.Add(emptyTab);
            }

            // Exchange sub-tabs and the Office 365 and Google user fields are refreshed only after
            // the tab sets are rebuilt.
            initExchangeUserConfigTab();
            showHideOffice365UserInfo();
            showHideGoogleUserInfo();

            // In a cloud-only environment the on-premises user tabs were skipped above, so the
            // Office 365 user tab is selected.
            if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                tabITemUserOffice365.IsSelected = true;
            }

        }

        /// <summary>
        /// initializes visibility for exchange tab "user configuration"
        /// </summary>
        private void initExchangeUserConfigTab()
        {
            // if exchange 2010 selected
            if ((string)comboBoxTemplate1ExchangeVersion.SelectedItem != IdentConstants.Exchange_2007)
            {
                //add exchange attributes tab
                if (!tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeCustomAttributes))
                {
                    // Any selection other than IdentConstants.Exchange_2007 takes this branch,
                    // including no selection at all (a null item). Every add and remove here is
                    // guarded by Contains, so the method can run repeatedly and each sub-tab
                    // appears at most once.
                    tabControlUserConfigExchange.Items.Add(tabItemUserConfigExchangeCustomAttributes);
                }

                //add UM features
                if (PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.ExchangeUM))
                {
                    // The unified messaging sub-tab also requires ExchangeUM to be enabled in the
                    // settings, and it is removed when it is not.
                    if (!tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                    {
                        tabControlUserConfigExchange.Items.Add(tabItemUserConfigExchangeUnifiedMessaging);
                    }
                }
                else
                {
                    if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                    {
                        tabControlUserConfigExchange.Items.Remove(tabItemUserConfigExchangeUnifiedMessaging);
                    }
                }
            }
            else
            {
                //Remove extended tabs
                if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeCustomAttributes))
                {
                    // With Exchange_2007 selected, both the custom attribute and unified messaging
                    // sub-tabs are taken out.
                    tabControlUserConfigExchange.Items.Remove(tabItemUserConfigExchangeCustomAttributes);
                }
                if (tabControlUserConfigExchange.Items.Contains(tabItemUserConfigExchangeUnifiedMessaging))
                {
                    tabControlUserConfigExchange.Items.Remove(tabItemUserConfigExchangeUnifiedMessaging);
                }
            }

        }

        /// <summary>
        /// Order matters here. IsDataChange runs first, while the form still shows the old template
        /// and PreviousSelectedIndex still points at it. Only then does DataSwitch overwrite both.
        /// On the first selection CurrentTemplate is null, so there is no snapshot to compare
        /// against.
        /// </summary>
        public void comboBoxTemplateSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //  show changes of switching
            if (CurrentTemplate != null)
            {
                IsDataChange();
            }

            DataSwitch();
        }

        /// <summary>
        /// Backup Current Display Template before Selecting  NewTemplate Object type and Display
        /// </summary>
        private void DataSwitch()
        {
            // SelectedItem is already the new choice when this runs. The index is recorded even
            // when the item is null, so a later IsDataChange saves into this position.
            Template newTemplate = (Template)comboBoxTemplateSelection.SelectedItem;
            PreviousSelectedIndex = comboBoxTemplateSelection.SelectedIndex;

            if (newTemplate == null)
            {
                return;
            }

            // The controls are filled from the new template before the snapshot below is taken, so
            // the snapshot reflects the loaded values.
            switchTemplate(newTemplate);

            try
            {
                // The deep copy becomes the baseline that the next IsDataChange compares against.
                // If copying fails, the error is logged and CurrentTemplate keeps its earlier
                // value.
                CurrentTemplate = DeepCopy.ObjectDeepCopy<Template>(GetCurrentTemplate());
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Template", "Failed to cache current values", ex);
            }
        }

        /// <summary>
        /// Any exception outside the inner save block is caught and discarded, and the caller then
        /// continues to DataSwitch.
        /// </summary>
        private void IsDataChange()
        {
            try
            {
                // Lists are built from the Values of both templates and compared with CompareList.
                // A false result is treated as unsaved changes.
                NewTemplate = DeepCopy.ObjectDeepCopy<TemplateCopy>(GetNewTemplate());

                CurrentTemplateValueList = new List<TemplateItem>(CurrentTemplate.Values);
                NewTemplateValueList = new List<TemplateItem>(NewTemplate.Values);

                if (!CompareObject.CompareList<TemplateItem>(CurrentTemplateValueList, NewTemplateValueList))
                {
                    bool isSave = false;

                    // Saving happens only when PromptBeforeSaving is on and the user answers Yes.
                    // With the setting off, differing values are neither prompted for nor saved.
                    if (PersistSetting.getInstance().PromptBeforeSaving)
                    {
                        var Result = System.Windows.MessageBox.Show("There are unsaved changes in the template, do you want to save the template ?", "Warning", System.Windows.MessageBoxButton.YesNo);

                        if (Result == System.Windows.MessageBoxResult.Yes)
                        {
                            isSave = true;
                        }
                    }

                    if (isSave)
                    {
                        try
                        {
                            // PreviousSelectedIndex was set by the last DataSwitch, so this
                            // fetches the template that was shown before the current selection
                            // change.
                            Template previousTemplate = (Template)comboBoxTemplateSelection.Items.GetItemAt(PreviousSelectedIndex);

                            if (previousTemplate == null)
                            {
                                return;
                            }

                            // The previous template is emptied before saveTemplate writes into it,
                            // so the save starts from an empty template rather than merging with
                            // its old items.
                            previousTemplate.Clear();
                            saveTemplate(previousTemplate);
                        }
                        catch (Exception ex)
                        {
                            // A failed save is logged and shown in a message box, and the
                            // selection change still goes ahead afterwards.
                            LoggerSimple.LogError("Template", "Failed to save template", ex);
                            System.Windows.MessageBox.Show(ex.Message, "Failed to save template");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        private void switchTemplate(Template template)
        {
            // Cleared before any field is filled, so loading values does not trigger macro
            // recomputation.
            macroExpansionStarted = false;
            System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            this.Title = assemblyName.Name + " " + assemblyName.Version?.ToString() + " |  " + template.Name;

            // Each per-system loader reads its own items from the template into the controls.
            populateADGroups(template);
            switchADTemplateData(template);
            switchExchangeTemplateData(template);
            switchLyncTemplateData(template);
            switchOffice365TemplateData(template);

            switchSalsForceTempalteData(template);

            // Re-run after the loaders so the Exchange sub-tabs match the version selection as it
            // stands after loading.
            initExchangeUserConfigTab();

            // Input fields under gridAllFields are collected into a name-keyed list, which is used
            // to find each macro's target control.
            IDictionary<string, System.Windows.FrameworkElement> fieldInputList = new SortedList<string, System.Windows.FrameworkElement>();
            Utility.FindAllInputFields(gridAllFields, fieldInputList);

            // Each defined macro fills at most one field, looked up by its UIFieldName.
            foreach (MacroDefinition def in macroManager.getAllDefinedMacros())
            {
                if (fieldInputList.ContainsKey(def.UIFieldName))
                {
                    System.Windows.FrameworkElement field = fieldInputList[def.UIFieldName];

                    // update macro definion if item can be found.
                    if (!string.IsNullOrWhiteSpace(def.TemplateItemName))
                    {
                        // When a macro names a template item, that item's value replaces the
                        // macro's FormatString, so the definition itself changes with each
                        // template. Otherwise the earlier FormatString is kept and written to the
                        // field.
                        def.FormatString = template.getTemplateItemValueAsString(def.TemplateItemName);
                    }

                    Utility.setInputFieldValue(field, def.FormatString);
                }
                else
                {
                    // Macros whose UI field cannot be found are logged at debug level and
                    // otherwise skipped.
                    LoggerSimple.LogDebug(@"Invalid macro definition, cann find UI field: " +
                        def.UIFieldName
                        );
                }
            }

            // WebEx connection fields are read straight from template items. The stored admin
            // password goes through Crypto.decrypt before reaching the password box.
            txtDomainName.Text = template.getTemplateItemValueAsString(IdentConstants.EnvironmentConfig_WebEx_DomainName);
            txtSiteId.Text = template.getTemplateItemValueAsString(IdentConstants.EnvironmentConfig_WebEx_Site_ID);
            txtWebExId.Text = template.getTemplateItemValueAsString(IdentConstants.EnvironmentConfig_WebEx_AdminUser);
            txtPassword.Password = Crypto.decrypt(template.getTemplateItemValueAsString(IdentConstants.EnvironmentConfig_WebEx_AdminPassword));
            // The session type is read with a literal key and handed to initWebEx.
            string MeetingType = template.getTemplateItemValueAsString("EnvironmentConfig_WebEx_SessionType");
            initWebEx(MeetingType);

            // The shared CustomScriptManager is reinitialised from the template's script string.
            // _customScriptList is then cleared and refilled from it, so it lists only this
            // template's scripts.
            CustomScriptManager csm = CustomScriptManager.getInstance();
            string strScripts = template.getTemplateItemValueAsString(IdentConstants.TasksCustomScripts);
            csm.initScripts(strScripts);
            _customScriptList.Clear();
            foreach (CustomScript cscript in csm.getCustomScripts())
            {
                _customScriptList.Add(cscript);
            }
            // Macro fields are computed once with all values in place, before edits are allowed to
            // trigger recomputation.
            computeAllMacroFields();
            // From here on, edits to the input fields recompute the macro fields (tb_TextChanged).
            macroExpansionStarted = true;
        }
    }
}
