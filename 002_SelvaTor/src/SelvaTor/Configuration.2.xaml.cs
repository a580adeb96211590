/*
 * Loads the saved options into the dialog's check boxes and text box when it opens, and writes
 * them back, saves and closes when the save button is clicked. The lookup button opens the OU
 * picker as a modal dialog. Its result is copied into the lookup-context box only if the pick was
 * confirmed.
 */
using System.Collections.Generic;
using System.Windows;

namespace SelvaTor
{
    public partial class Configuration : Window
    {
        public Configuration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes each check box to its matching setting. For most of them an indeterminate (null)
        /// box counts as true, while AllowReuseSamAccountName and PromptBeforeSaving fall back to
        /// false.
        /// </summary>
        private void buttonShowHideSAVE_Click_1(object sender, RoutedEventArgs e)
        {
            var setting = PersistSetting.getInstance();
            setting.CommonSettings.setITSystemEnabled(ITSystem.ActiveDirectory, checkBoxActiveDirectory.IsChecked.GetValueOrDefault(true));
            setting.CommonSettings.setITSystemEnabled(ITSystem.Exchange, checkBoxExchange.IsChecked.GetValueOrDefault(true));
            setting.CommonSettings.setITSystemEnabled(ITSystem.ExchangeUM, checkBoxExchangeUM.IsChecked.GetValueOrDefault(true));
            setting.CommonSettings.setITSystemEnabled(ITSystem.Lync, checkBoxLync2010.IsChecked.GetValueOrDefault(true));
            setting.CommonSettings.setITSystemEnabled(ITSystem.CustomScript, checkBoxCustomScript.IsChecked.GetValueOrDefault(true));
            setting.CommonSettings.setITSystemEnabled(ITSystem.OFFICE365, checkBoxOffice365.IsChecked.GetValueOrDefault(true));
            setting.CommonSettings.setITSystemEnabled(ITSystem.Salesforce, checkBoxSalesForce.IsChecked.GetValueOrDefault(true));
            setting.CommonSettings.setITSystemEnabled(ITSystem.WebEx, checkBoxWebEx.IsChecked.GetValueOrDefault(true));
            setting.setGenerateUserSummary(checkBoxGenerateUserSummaryInformation.IsChecked.GetValueOrDefault(true));
            setting.AllowReuseSamAccountName = checkBoxAllowReuseSamAccountName.IsChecked.GetValueOrDefault();
            setting.setPreviewUserSummary(checkBoxPreviewUserInformation.IsChecked.GetValueOrDefault(true));
            setting.PromptBeforeSaving=checkBoxPromptBeforeSaving.IsChecked.GetValueOrDefault();
            setting.setIncludeUnixAttributes(checkBoxActiveDirectoryUnixAttributes.IsChecked.GetValueOrDefault(true));
            setting.setExtensionAttributes(checkBoxActiveDirectoryExtensionAttributes.IsChecked.GetValueOrDefault(true));
            // Stored as it stands, whether it came from the OU picker or was typed by the user.
            setting.LookupContext = textBoxTemplate1EnvironmentConfigLookupOU.Text;
            // Settings are saved to storage before the window closes; closing the window any other
            // way calls no save here.
            setting.SaveSetting();
            Close();
        }

        /// <summary>
        /// Mirrors the save handler, setting each control from the current settings so the dialog
        /// opens showing the stored values.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var setting = PersistSetting.getInstance();
            checkBoxActiveDirectory.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.ActiveDirectory);
            checkBoxActiveDirectoryUnixAttributes.IsChecked = setting.IncludeUnixAttributes;
            checkBoxActiveDirectoryExtensionAttributes.IsChecked = setting.extensionAttributes;
            checkBoxExchange.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.Exchange);
            checkBoxExchangeUM.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.ExchangeUM);
            checkBoxLync2010.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.Lync);
            checkBoxCustomScript.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.CustomScript);
            checkBoxOffice365.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.OFFICE365);
            checkBoxSalesForce.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.Salesforce);
            checkBoxWebEx.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.WebEx);
            checkBoxGenerateUserSummaryInformation.IsChecked = setting.isGenerateUserSummary();
            checkBoxPreviewUserInformation.IsChecked = setting.isPreviewUserSummary();
            checkBoxPromptBeforeSaving.IsChecked = setting.PromptBeforeSaving;
            checkBoxAllowReuseSamAccountName.IsChecked = setting.AllowReuseSamAccountName;
            textBoxTemplate1EnvironmentConfigLookupOU.Text = setting.LookupContext;
        }

        /// <summary>
        /// The Unix attributes option can be used only while Active Directory is checked; an
        /// unchecked or indeterminate box disables it.
        /// </summary>
        private void checkBoxActiveDirectory_Checked(object sender, RoutedEventArgs e)
        {
            checkBoxActiveDirectoryUnixAttributes.IsEnabled = checkBoxActiveDirectory.IsChecked.GetValueOrDefault();
        }

        /// <summary>
        /// ShowDialog blocks until the picker closes. If the user closes it without confirming, the
        /// text box keeps its earlier value.
        /// </summary>
        private void buttonTemplate1EnvironmentConfigLookupOu_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADOULookup lk = new ActiveDirectoryADOULookup();
            lk.Owner = this;
            lk.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lk.Owner = this;
            lk.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lk.ShowDialog();
            if (lk.SelectionCOnfirmed)
            {
                textBoxTemplate1EnvironmentConfigLookupOU.Text=lk.SelectedOu; 
            }

        }
    }
}
