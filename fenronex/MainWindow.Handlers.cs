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
