/*
 * Copies Exchange unified messaging settings and fifteen custom attributes from the window's
 * controls into a Template as named string items, and loads the list of templates into the
 * template selection combo box. The two save helpers write into a Template the caller supplies,
 * adding at most one item per control under a fixed key. Check boxes become the text "True" or
 * "False", and text box contents are passed through as they are. initTemplates fills the combo box
 * first and only then reselects the template whose name is stored in the persisted settings.
 */
namespace FenroNex
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Security.Permissions;
    using SelvaTor;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {

        /// <summary>
        /// Writes every unified messaging control of the form into tp. Text boxes and the SMS
        /// option are written under keys prefixed "UserConfig_ExchangeUM_", and each check box adds
        /// its own key. The order of the calls only sets the order in which items are added.
        /// </summary>
        private void saveExchangeUmAttributes(Template tp)
        {
            // IsChecked is a nullable bool, so each check box takes two separate tests.
            // GetValueOrDefault is true only for true, and "== false" matches only false. For an
            // indeterminate box (null), the first test sees false and null == false is also false,
            // so no item is added for that key at all.
            if (CheckBoxExchangeUMEnabled.IsChecked.GetValueOrDefault())
            {
                // The value is stored as the literal text "True" rather than a bool, because
                // template items carry strings; the matching "False" branch below keeps the same
                // spelling.
                string str = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", str);
            }
            if (CheckBoxExchangeUMEnabled.IsChecked == false)
            {
                string str2 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_Enabled", str2);
            }
            // Text box values are added without any check, so an empty box still produces an item
            // whose value is the empty string.
            tp.addTemplateItem("UserConfig_ExchangeUM_MailboxPolicy", this.TextBoxUMMailboxPolicy.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_Extensions", this.TextBoxExchangeUMExtension.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_NotifyEmail", this.TextBoxExchangeUMNotifyEmail.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_PilotNumber", this.TextBoxExchangeUMPilotNumber.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_PIN", this.TextBoxExchangeUMPIN.Text);
            // This uses the same three-state pattern as the enabled flag: "True" when checked,
            // "False" when unchecked, and no PINExpired item when the box is indeterminate.
            if (this.CheckBoxExchangeUMPINExpired.IsChecked.GetValueOrDefault())
            {
                string str3 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", str3);
            }
            if (this.CheckBoxExchangeUMPINExpired.IsChecked == false)
            {
                string str4 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PINExpired", str4);
            }
            tp.addTemplateItem("UserConfig_ExchangeUM_SIPResourceIdentifier", this.TextBoxExchangeUMSIPResourceIdentifier.Text);
            tp.addTemplateItem("UserConfig_ExchangeUM_AirSyncNumbers", this.TextBoxExchangeUMAirSyncNumber.Text);
            if (this.CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked.GetValueOrDefault())
            {
                string str5 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", str5);
            }
            if (this.CheckBoxExchangeUMAllowUMCallsFromNonUsers.IsChecked == false)
            {
                string str6 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMCallsFromNonUsers", str6);
            }
            if (this.CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked.GetValueOrDefault())
            {
                string str7 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", str7);
            }
            if (this.CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages.IsChecked == false)
            {
                string str8 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AnonymousCallersCanLeaveMessages", str8);
            }
            if (this.CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked.GetValueOrDefault())
            {
                string str9 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", str9);
            }
            if (this.CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled.IsChecked == false)
            {
                string str10 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AutomaticSpeechRecognitionEnabled", str10);
            }
            if (this.CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked.GetValueOrDefault())
            {
                string str11 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", str11);
            }
            if (this.CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled.IsChecked == false)
            {
                string str12 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_CallAnsweringRulesEnabled", str12);
            }
            if (this.CheckBoxExchangeUMFaxEnabled.IsChecked.GetValueOrDefault())
            {
                string str13 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", str13);
            }
            if (this.CheckBoxExchangeUMFaxEnabled.IsChecked == false)
            {
                string str14 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_FaxEnabled", str14);
            }
            if (this.CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked.GetValueOrDefault())
            {
                string str15 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", str15);
            }
            if (this.CheckBoxExchangeUMMissedCallNotificationEnabled.IsChecked == false)
            {
                string str16 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_MissedCallNotificationEnabled", str16);
            }
            // The operator number sits between the check box groups but, like the other text
            // fields, is always written.
            tp.addTemplateItem("UserConfig_ExchangeUM_OperatorNumber", this.TextBoxExchangeUMOperatorNumber.Text);
            if (this.CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked.GetValueOrDefault())
            {
                string str17 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", str17);
            }
            if (this.CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled.IsChecked == false)
            {
                string str18 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PinlessAccessToVoiceMailEnabled", str18);
            }
            if (this.CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked.GetValueOrDefault())
            {
                string str19 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", str19);
            }
            if (this.CheckBoxExchangeUMPlayOnPhoneEnabled.IsChecked == false)
            {
                string str20 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_PlayOnPhoneEnabled", str20);
            }
            if (this.CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked.GetValueOrDefault())
            {
                string str21 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", str21);
            }
            if (this.CheckBoxExchangeUMAllowUMSubscriberAccessEnabled.IsChecked == false)
            {
                string str22 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_SubscriberAccessEnabled", str22);
            }
            if (this.CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked.GetValueOrDefault())
            {
                string str23 = "True";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", str23);
            }
            if (this.CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled.IsChecked == false)
            {
                string str24 = "False";
                tp.addTemplateItem("UserConfig_ExchangeUM_AllowUMTUIAccessToCalendarEnabled", str24);
            }
            // A SelectedIndex of -1 means nothing is selected in the combo box, and in that case
            // the UMSMSNotificationOption key is left out of the template entirely instead of
            // being written empty.
            if (this.ComboBoxUMSMSNotificationOption.SelectedIndex != -1)
            {
                // The cast requires the selected item to be a string. Items of any other type
                // would make the cast throw before anything is added.
                string str25 = ((string) (this.ComboBoxUMSMSNotificationOption.SelectedItem));
                tp.addTemplateItem("UserConfig_ExchangeUM_UMSMSNotificationOption", str25);
            }
        }
        
        /// <summary>
        /// Copies the fifteen custom attribute text boxes into tp under keys ending in the matching
        /// attribute number, 1 to 15.
        /// </summary>
        private void saveExchangeCustomAttributes(Template tp)
        {
            // Only custom attribute 1 is guarded. Its item is added only when Text is not null,
            // and calling ToString on that string yields the same text.
            if (this.textBoxTemplate1ExchangeCustomAttribute1.Text != null)
            {
                string value = this.textBoxTemplate1ExchangeCustomAttribute1.Text.ToString();
                tp.addTemplateItem("UserConfig_Exchange_CustomAttribute1", value);
            }
            // Attributes 2 to 15 are added without a null check, so whatever Text holds, including
            // an empty string, becomes the item's value.
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute2", this.textBoxTemplate1ExchangeCustomAttribute2.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute3", this.textBoxTemplate1ExchangeCustomAttribute3.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute4", this.textBoxTemplate1ExchangeCustomAttribute4.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute5", this.textBoxTemplate1ExchangeCustomAttribute5.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute6", this.textBoxTemplate1ExchangeCustomAttribute6.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute7", this.textBoxTemplate1ExchangeCustomAttribute7.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute8", this.textBoxTemplate1ExchangeCustomAttribute8.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute9", this.textBoxTemplate1ExchangeCustomAttribute9.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute10", this.textBoxTemplate1ExchangeCustomAttribute10.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute11", this.textBoxTemplate1ExchangeCustomAttribute11.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute12", this.textBoxTemplate1ExchangeCustomAttribute12.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute13", this.textBoxTemplate1ExchangeCustomAttribute13.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute14", this.textBoxTemplate1ExchangeCustomAttribute14.Text);
            tp.addTemplateItem("UserConfig_Exchange_CustomAttribute15", this.textBoxTemplate1ExchangeCustomAttribute15.Text);
        }
        
        /// <summary>
        /// Sets up template selection when the window loads its template controls. It fills the
        /// combo box, then selects the template last recorded in the persisted settings, if there
        /// is one.
        /// </summary>
        private void initTemplates()
        {
            // Populating the combo box must come first, because the saved template can only become
            // the selected item once it is among the combo box items.
            Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
            // A null, empty or whitespace-only stored name skips reselection, leaving the combo
            // box in whatever state populateTemplateCombobox left it.
            if (!string.IsNullOrWhiteSpace(PersistSetting.getInstance().CurrentTemplateName))
            {
                // The template is looked up by the stored name through the TemplateManager
                // singleton. The same object is then assigned to the combo box below, rather than
                // the name string.
                Template t = TemplateManager.getInstance().getTemplate(PersistSetting.getInstance().CurrentTemplateName);
                this.comboBoxTemplateSelection.SelectedItem = t;
            }
        }
    }
}
