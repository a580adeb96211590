/*
 * Lets the user edit the persisted application settings in a WPF window. Window_Loaded copies
 * PersistSetting values into the checkboxes and the lookup OU box, and the save button writes them
 * all back, saves and closes the window. The CustomScript flag saved here is the one that
 * HireProcessor.doHire checks before running any custom script. The OU lookup button opens a modal
 * picker and copies its selection into the text box only when the selection is confirmed; nothing
 * is persisted until save.
 */
using System.Windows;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Configuration.xaml
    /// </summary>
    public partial class Configuration : Window
    {
        public Configuration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes every control back into the shared PersistSetting instance before SaveSetting;
        /// closing the window any other way leaves the settings untouched by this window.
        /// </summary>
        private void buttonShowHideSAVE_Click_1(object sender, RoutedEventArgs e)
        {
            PersistSetting settingInstance = PersistSetting.getInstance();
            // A null (indeterminate) checkbox state saves as enabled for each system flag, because
            // GetValueOrDefault(true) is used.
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.ActiveDirectory, this.checkBoxActiveDirectory.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.Exchange, this.checkBoxExchange.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.ExchangeUM, this.checkBoxExchangeUM.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.LyncServer2010, this.checkBoxLync2010.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.CustomScript, this.checkBoxCustomScript.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.Office365, this.checkBoxOffice365.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.GoogleAdminSDK, this.checkBoxGoogle.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.SalesForce, this.checkBoxSalesForce.IsChecked.GetValueOrDefault(true));
            settingInstance.CommonSettings.setITSystemEnabled(ITSystem.WebEx, this.checkBoxWebEx.IsChecked.GetValueOrDefault(true));

            settingInstance.setGenerateUserSummary(this.checkBoxGenerateUserSummaryInformation.IsChecked.GetValueOrDefault(true));
            // This line and PromptBeforeSaving use GetValueOrDefault() with no argument, so a null
            // state saves as false here, unlike the lines that pass true.
            settingInstance.AllowReuseSamAccountName = checkBoxAllowReuseSamAccountName.IsChecked.GetValueOrDefault();
            settingInstance.setPreviewUserSummary(this.checkBoxPreviewUserInformation.IsChecked.GetValueOrDefault(true));
            settingInstance.PromptBeforeSaving = this.checkBoxPromptBeforeSaving.IsChecked.GetValueOrDefault();

            settingInstance.setIncludeUnixAttributes(this.checkBoxActiveDirectoryUnixAttributes.IsChecked.GetValueOrDefault(true));
            settingInstance.setExtensionAttributes(this.checkBoxActiveDirectoryExtensionAttributes.IsChecked.GetValueOrDefault(true));
            // The OU text is stored exactly as typed, including an empty string; this handler does
            // not check it.
            settingInstance.LookupContext = this.textBoxTemplate1EnvironmentConfigLookupOU.Text;

            // SaveSetting comes after all the assignments, so a single call persists the full set
            // before the window closes.
            settingInstance.SaveSetting();
            this.Close();
        }

        /// <summary>
        /// Fills each control from PersistSetting, so saving without any edits writes the same
        /// values back.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PersistSetting settingInstance = PersistSetting.getInstance();
            this.checkBoxActiveDirectory.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.ActiveDirectory);
            this.checkBoxActiveDirectoryUnixAttributes.IsChecked = settingInstance.IncludeUnixAttributes;
            this.checkBoxActiveDirectoryExtensionAttributes.IsChecked = settingInstance.extensionAttributes;
            this.checkBoxExchange.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.Exchange);
            this.checkBoxExchangeUM.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.ExchangeUM);
            this.checkBoxLync2010.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.LyncServer2010);
            this.checkBoxCustomScript.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.CustomScript);
            this.checkBoxOffice365.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.Office365);
            this.checkBoxGoogle.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.GoogleAdminSDK);
            this.checkBoxSalesForce.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.SalesForce);
            this.checkBoxWebEx.IsChecked = settingInstance.CommonSettings.isITSystemEnabled(ITSystem.WebEx);

            checkBoxGenerateUserSummaryInformation.IsChecked = settingInstance.isGenerateUserSummary();
            checkBoxPreviewUserInformation.IsChecked = settingInstance.isPreviewUserSummary();
            checkBoxPromptBeforeSaving.IsChecked = settingInstance.PromptBeforeSaving;
            checkBoxAllowReuseSamAccountName.IsChecked = settingInstance.AllowReuseSamAccountName;

            this.textBoxTemplate1EnvironmentConfigLookupOU.Text = settingInstance.LookupContext;
        }

        /// <summary>
        /// Only the unix attributes box follows the AD checkbox; the extension attributes box stays
        /// enabled either way.
        /// </summary>
        private void checkBoxActiveDirectory_Checked(object sender, RoutedEventArgs e)
        {
            this.checkBoxActiveDirectoryUnixAttributes.IsEnabled = this.checkBoxActiveDirectory.IsChecked.GetValueOrDefault();
        }

        /// <summary>
        /// Opens the OU picker as a modal dialog centred over this window; ShowDialog blocks until
        /// the picker closes.
        /// </summary>
        private void buttonTemplate1EnvironmentConfigLookupOu_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryADOULookup lookup = new ActiveDirectoryADOULookup();
            lookup.Owner = this;
            lookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lookup.Owner = this;
            lookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();

            // An unconfirmed lookup leaves the current OU text unchanged.
            if (lookup.SelectionCOnfirmed)
            {
                this.textBoxTemplate1EnvironmentConfigLookupOU.Text = lookup.SelectedOu;
            }
        }
    }
}
