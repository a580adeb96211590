/*
 * Shows and edits which IT systems are enabled and two user-summary options, using the object
 * returned by PersistSetting.getInstance() as the shared store. Window_Loaded copies the stored
 * values into the check boxes. The save button writes the check box states back into the same
 * object, calls SaveSetting to persist them and closes the window. Nothing is changed until the
 * save button is clicked, so closing the window another way leaves the stored settings as they
 * were.
 */
using System.Windows;
using SelvaTor;
using FenroNex;

namespace FenroNex {
    public partial class Configuration : System.Windows.Window {
        public Configuration() {
            this.InitializeComponent();



        }

        /// <summary>
        /// Each `?? true` treats a check box in the indeterminate (null) state as checked, so that
        /// system or option is saved as enabled. SaveSetting runs only after all nine values are
        /// set, and then the window closes.
        /// </summary>
        private void buttonShowHideSAVE_Click_1(object sender, RoutedEventArgs e) {
            PersistSetting setting = PersistSetting.getInstance();
            setting.CommonSettings.setITSystemEnabled(ITSystem.OnPremisesAD, this.checkBoxActiveDirectory.IsChecked ?? true);
            setting.CommonSettings.setITSystemEnabled(ITSystem.OnPremisesExchange, this.checkBoxExchange.IsChecked ?? true);
            setting.CommonSettings.setITSystemEnabled(ITSystem.OnPremisesExchangeUM, this.checkBoxExchangeUM.IsChecked ?? true);
            setting.CommonSettings.setITSystemEnabled(ITSystem.OnPremisesLync2010, this.checkBoxLync2010.IsChecked ?? true);
            setting.CommonSettings.setITSystemEnabled(ITSystem.OnPremisesCustomScript, this.checkBoxCustomScript.IsChecked ?? true);
            setting.CommonSettings.setITSystemEnabled(ITSystem.CloudOffice365, this.checkBoxOffice365.IsChecked ?? true);
            setting.CommonSettings.setITSystemEnabled(ITSystem.CloudSalesForce, this.checkBoxSalesForce.IsChecked ?? true);
            setting.setGenerateUserSummary(this.checkBoxGenerateUserSummaryInformation.IsChecked ?? true);
            setting.setPreviewUserSummary(this.checkBoxPreviewUserInformation.IsChecked ?? true);
            setting.SaveSetting();
            Close();
        }

        /// <summary>
        /// Fills every check box from the stored settings when the window opens, so the save
        /// handler starts from the current values rather than the defaults in the markup.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {

            PersistSetting setting = PersistSetting.getInstance();
            this.checkBoxActiveDirectory.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesAD);
            this.checkBoxExchange.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesExchange);
            this.checkBoxExchangeUM.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesExchangeUM);
            this.checkBoxLync2010.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesLync2010);
            this.checkBoxCustomScript.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesCustomScript);
            this.checkBoxOffice365.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.CloudOffice365);
            this.checkBoxSalesForce.IsChecked = setting.CommonSettings.isITSystemEnabled(ITSystem.CloudSalesForce);
            this.checkBoxGenerateUserSummaryInformation.IsChecked = setting.isGenerateUserSummary();
            this.checkBoxPreviewUserInformation.IsChecked = setting.isPreviewUserSummary();


        }


    }

}
