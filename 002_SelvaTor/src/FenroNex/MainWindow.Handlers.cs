using System;
using System.ComponentModel;
using System.Windows;
using FenroNex.AppCode;

namespace FenroNex
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs the hire collected by buttonTemplate1CreateAccounts_Click (the worker's argument)
        /// through the AppCode processors on a pool thread; progress goes back through the worker.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            NewHire nh = e.Argument as NewHire;
            HireProcessor hp = new HireProcessor(nh);
            hp.ProgressUpdateHandler += new HireProgressHandler(hp_ProgressUpdateHandler);
            try
            {
                hp.doHire();
                e.Result = e.Argument;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Tools > Environment discovery: fills the AD, Exchange, Lync and Office 365 caches the
        /// lookups read.
        /// </summary>
        private void MenuItem_ClickDiscoverySetting(object sender, RoutedEventArgs e)
        {
            DialogBoxes.DiscoverySettingDialog dialog = new DialogBoxes.DiscoverySettingDialog();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Tools > Log settings: the log level (saved in the settings) and the current log file.
        /// </summary>
        private void MenuItem_ClickLogSetting(object sender, RoutedEventArgs e)
        {
            DialogBoxes.LogSetting logSetting = new DialogBoxes.LogSetting();
            logSetting.Owner = this;
            logSetting.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            logSetting.ShowDialog();
        }

        private void hp_ProgressUpdateHandler(Object sender, Int32 progress, String message)
        {
            this.backgroundWorker.ReportProgress(progress, message);
        }

        /// <summary>
        /// MainWindow.xaml names no element: the controls are built and wired in code, so there is
        /// nothing to connect.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
        }
    }
}
