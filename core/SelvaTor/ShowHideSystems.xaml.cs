/*
 * Edits which of seven IT systems are enabled in the shared PersistSetting singleton.
 * Window_Loaded copies each system's flag into its checkbox. The save handler writes every
 * checkbox back, persists the settings with SaveSetting and closes the window. Closing without
 * saving writes nothing, so the stored settings keep their earlier values.
 */
using System.Windows;

namespace SelvaTor
{
    public partial class ShowHideSystems : Window
    {
        public ShowHideSystems()
        {
            InitializeComponent();
        }


        private void buttonShowHideSAVE_Click(object sender, RoutedEventArgs e)
        {
            PersistSetting ps = PersistSetting.getInstance();
            // A checkbox in the indeterminate state reports null, which is stored as enabled.
            ps.CommonSettings.setITSystemEnabled(ITSystem.AD, checkBoxActiveDirectory.IsChecked ?? true);
            ps.CommonSettings.setITSystemEnabled(ITSystem.O365Exchange, checkBoxExchange.IsChecked ?? true);
            ps.CommonSettings.setITSystemEnabled(ITSystem.O365ExchangeUM, checkBoxExchangeUm.IsChecked ?? true);
            ps.CommonSettings.setITSystemEnabled(ITSystem.Lync2010, checkBoxLync2010.IsChecked ?? true);
            ps.CommonSettings.setITSystemEnabled(ITSystem.FileOperation, checkBoxFileOperation.IsChecked ?? true);
            ps.CommonSettings.setITSystemEnabled(ITSystem.EAzure, checkBoxOffice365.IsChecked ?? true);
            ps.CommonSettings.setITSystemEnabled(ITSystem.Salesforce, checkBoxSalesForce.IsChecked ?? true);

            // All seven flags are set in CommonSettings first and saved once afterwards, so the
            // saved settings hold every change together.
            ps.SaveSetting();
            Close();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PersistSetting ps = PersistSetting.getInstance();
            checkBoxActiveDirectory.IsChecked = ps.CommonSettings.isITSystemEnabled(ITSystem.AD);
            checkBoxExchange.IsChecked = ps.CommonSettings.isITSystemEnabled(ITSystem.O365Exchange);
            checkBoxExchangeUm.IsChecked = ps.CommonSettings.isITSystemEnabled(ITSystem.O365ExchangeUM);
            checkBoxLync2010.IsChecked = ps.CommonSettings.isITSystemEnabled(ITSystem.Lync2010);
            checkBoxFileOperation.IsChecked = ps.CommonSettings.isITSystemEnabled(ITSystem.FileOperation);
            checkBoxOffice365.IsChecked = ps.CommonSettings.isITSystemEnabled(ITSystem.EAzure);
            checkBoxSalesForce.IsChecked = ps.CommonSettings.isITSystemEnabled(ITSystem.Salesforce);
        }
    }
}
