/*
 * A settings dialog chooses between automatic and manual discovery. In manual mode, Start launches
 * discovery for each checked system (Active Directory, Exchange, Lync, Office 365) on its own
 * BackgroundWorker. Every worker sends its text updates through worker_ProgressChanged into a
 * modal ProgressReportDialog. Each worker sets and clears a running flag, and setControlsState
 * reads those flags to switch the button between Start and Stop. Stopping sets a shared shouldStop
 * flag that the workers check before each step, and the selected mode is saved when the window
 * closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.DirectoryServices;
using SelvaTor;
using BelneZo;
using FenroNex.AppCode;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for DiscoverySettingDialog.xaml
    /// </summary>
    public partial class DiscoverySettingDialog : Window
    {
        /// <summary>
        /// The button's Content is compared with this label to decide whether a click should stop
        /// discovery or start it.
        /// </summary>
        private readonly string STOP_LABEL = "Stop";
        private readonly string START_LABEL = "Start";
        /// <summary>
        /// Written on the UI thread and read by the worker threads before each step, so a step that
        /// has already started runs to completion.
        /// </summary>
        private bool shouldStop = false;
        private BackgroundWorker adDiscoveryWorker = null;
        private BackgroundWorker exchangeDiscoveryWorker = null;
        private BackgroundWorker lyncDiscoveryWorker = null;
        private BackgroundWorker office365DiscoveryWorker = null;
        private ProgressReportDialog discoveryProgressDialog = null;

        /// <summary>
        /// Set and cleared inside the DoWork handlers on worker threads, and read by
        /// setControlsState on the UI thread.
        /// </summary>
        private bool adDiscoveryRunning = false;
        private bool exchangeDiscoveryRunning = false;
        private bool lyncchangeDiscoveryRunning = false;
        private bool office365DiscoveryRunning = false;

        public DiscoverySettingDialog()
        {
            InitializeComponent();
            //--initialize controls---
            radioButtonAuto.IsChecked = PersistSetting.getInstance().isDiscoveryInAutoMode();
            radioButtonManual.IsChecked = !radioButtonAuto.IsChecked;
        }

        private void buttonStartStop_Click(object sender, RoutedEventArgs e)
        {
            if ((checkBoxActiveDirectory.IsChecked == false)
            && (checkBoxExchange.IsChecked == false)
            && (checkBoxLync.IsChecked == false)
            && (checkBoxOffice365.IsChecked == false))
            {
                MessageBox.Show("Select at least one system to discover");
                return;
            }

            if (this.buttonStartStop.Content == STOP_LABEL)
            {
                stopDiscovery();
                return;
            }
            
            // Cleared so that an earlier Stop does not make the new run skip its steps.
            shouldStop = false;

            //--create thread and start thread here
            if ((checkBoxActiveDirectory.IsChecked == true))
            {
                runAdDiscovery();
            }

            if ((checkBoxExchange.IsChecked == true))
            {
                runExchangeDiscovery();
            }

            if ((checkBoxLync.IsChecked == true))
            {
                runLyncDiscovery();
            }

            if ((checkBoxOffice365.IsChecked == true))
            {
                runOffice365Discovery();
            }

            setControlsState();


            //--start progress report dialog---
            this.discoveryProgressDialog = new ProgressReportDialog();
            discoveryProgressDialog.Owner = this;
            discoveryProgressDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog blocks this handler until the progress dialog closes, while the dialog's
            // message loop still delivers progress events. The button state is refreshed again
            // after the dialog closes.
            this.discoveryProgressDialog.ShowDialog();

            setControlsState();
        }

        private void stopDiscovery()
        {
            // CancelAsync only sets CancellationPending, and these DoWork handlers never read it,
            // so the workers stop through shouldStop at their next check.
            shouldStop = true;
            if (this.adDiscoveryWorker != null)
            {
                this.adDiscoveryWorker.CancelAsync();
                this.adDiscoveryWorker = null;
            }

            if (this.exchangeDiscoveryWorker != null)
            {
                this.exchangeDiscoveryWorker.CancelAsync();
            }

            if (this.lyncDiscoveryWorker != null)
            {
                this.lyncDiscoveryWorker.CancelAsync();
            }

            if (this.office365DiscoveryWorker != null)
            {
                this.office365DiscoveryWorker.CancelAsync();
            }

            // The flags are cleared right away, so the button goes back to Start even while a
            // worker is still finishing its current step.
            adDiscoveryRunning = exchangeDiscoveryRunning = lyncchangeDiscoveryRunning = office365DiscoveryRunning = false;
            this.buttonStartStop.Content = this.START_LABEL;
            setControlsState();
        }

        private void runOffice365Discovery()
        {
            // Each start creates a new worker with progress and cancellation support, attached to
            // the shared completion and progress handlers; the other run methods follow the same
            // pattern.
            this.office365DiscoveryWorker = new BackgroundWorker();
            this.office365DiscoveryWorker.WorkerReportsProgress = true;
            this.office365DiscoveryWorker.WorkerSupportsCancellation = true;
            this.office365DiscoveryWorker.DoWork += worker_DoWork_office365;
            this.office365DiscoveryWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            this.office365DiscoveryWorker.ProgressChanged += worker_ProgressChanged;
            this.office365DiscoveryWorker.RunWorkerAsync();
        }

   
        private void runLyncDiscovery()
        {
            this.lyncDiscoveryWorker = new BackgroundWorker();
            this.lyncDiscoveryWorker.WorkerReportsProgress = true;
            this.lyncDiscoveryWorker.WorkerSupportsCancellation = true;
            this.lyncDiscoveryWorker.DoWork += worker_DoWork_lync;
            this.lyncDiscoveryWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            this.lyncDiscoveryWorker.ProgressChanged += worker_ProgressChanged;
            this.lyncDiscoveryWorker.RunWorkerAsync();
        }

        private void runExchangeDiscovery()
        {
            this.exchangeDiscoveryWorker = new BackgroundWorker();
            this.exchangeDiscoveryWorker.WorkerReportsProgress = true;
            this.exchangeDiscoveryWorker.WorkerSupportsCancellation = true;
            this.exchangeDiscoveryWorker.DoWork += worker_DoWork_exchange;
            this.exchangeDiscoveryWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            this.exchangeDiscoveryWorker.ProgressChanged += worker_ProgressChanged;
            this.exchangeDiscoveryWorker.RunWorkerAsync();
        }

        private void runAdDiscovery()
        {
            this.adDiscoveryWorker = new BackgroundWorker();
            this.adDiscoveryWorker.WorkerReportsProgress = true;
            this.adDiscoveryWorker.WorkerSupportsCancellation = true;
            this.adDiscoveryWorker.DoWork += worker_DoWork_ad;
            this.adDiscoveryWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
            this.adDiscoveryWorker.ProgressChanged += worker_ProgressChanged;
            this.adDiscoveryWorker.RunWorkerAsync();
        }

        private void checkBoxActiveDirectory_Checked(object sender, RoutedEventArgs e)
        {
        }
       
        /// <summary>
        /// Imports UPN suffixes, then OUs, then users, skipping each step once shouldStop is set.
        /// An exception is logged and ends the remaining steps, and the running flag is cleared
        /// after the catch so it is reset in either case.
        /// </summary>
        void worker_DoWork_ad(object sender, DoWorkEventArgs e)
        {
            try
            {
                // ReportProgress from this worker thread is raised as ProgressChanged on the UI
                // thread that created the worker.
                this.adDiscoveryWorker.ReportProgress(0, "ActiveDirectory discovery started");

                this.adDiscoveryRunning = true;
                AdDomainCacheFile adDomainCacheFile = AdDomainCacheFile.getInstance();

                //--report progress on new domain discovered---
                adDomainCacheFile.Worker = this.adDiscoveryWorker;

                if (!shouldStop)
                    adDomainCacheFile.importUpnSuffixes();

                if (!shouldStop)
                    adDomainCacheFile.importAllOus();

                if (!shouldStop)
                    adDomainCacheFile.importUsers(null);

                this.adDiscoveryWorker.ReportProgress(0, "ActiveDirectory discovery finished");
            }
            catch (Exception ae)
            {
                LoggerSimple.LogError("Discovery", "Failed to run AD discovery", ae);
            }
            this.adDiscoveryRunning = false;
        }

        void worker_DoWork_exchange(object sender, DoWorkEventArgs e)
        {
            this.exchangeDiscoveryRunning = true;
            try
            {
                this.exchangeDiscoveryWorker.ReportProgress(0, "Exchange discovery started");
                AdExchangeCacheFile exFile = AdExchangeCacheFile.getInstance();

                exFile.Worker = adDiscoveryWorker;

                // Exchange sync is a single step, so shouldStop is checked only once, before it
                // starts.
                if (!shouldStop)
                    exFile.syncExchagneData1();

                this.exchangeDiscoveryWorker.ReportProgress(0, "Exchange discovery finished");
            }
            catch (Exception ae)
            {
                LoggerSimple.LogError("Discovery", "Failed to run Exchange discovery", ae);
            }
            this.exchangeDiscoveryRunning = false;
        }

        void worker_DoWork_lync(object sender, DoWorkEventArgs e)
        {
            this.lyncchangeDiscoveryRunning = true;
            try
            {
                this.lyncDiscoveryWorker.ReportProgress(0, "Lync discovery started");

                AdLyncCacheFile lyncFile = AdLyncCacheFile.getInstance();

                if (!shouldStop)
                    lyncFile.synClyncData();

                this.lyncDiscoveryWorker.ReportProgress(0, "Lync discovery finished");
            }
            catch (Exception ae)
            {
                LoggerSimple.LogError("Discovery", "Failed to run Lync discovery", ae);
            }
            this.lyncchangeDiscoveryRunning = false;
        }

        /// <summary>
        /// Office365FileStore.syncOffice365Data returns silently if a sync is already running.
        /// Errors here are reported to the progress dialog instead of being logged, and the
        /// finished message is still sent after an error.
        /// </summary>
        void worker_DoWork_office365(object sender, DoWorkEventArgs e)
        {
            this.office365DiscoveryRunning = true;

            this.office365DiscoveryWorker.ReportProgress(0, "Office 365 discovery started");
            Office365FileStore office365FileStore = Office365FileStore.getInstance();

            office365FileStore.Worker = adDiscoveryWorker;

            try
            {
                if (!shouldStop)
                    office365FileStore.syncOffice365Data(true);
            }
            catch (Exception ae)
            {
                this.office365DiscoveryWorker.ReportProgress(0, "Office 365 discovery error: " + ae.Message);
            }
            this.office365DiscoveryWorker.ReportProgress(0, "Office 365 discovery finished");
            this.office365DiscoveryRunning = false;
        }

 
        /// <summary>
        /// Every worker's progress arrives here on the UI thread; only the message string in
        /// UserState is used, and the percentage is ignored.
        /// </summary>
        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.discoveryProgressDialog != null)
                this.discoveryProgressDialog.addReportEntry((String)e.UserState);
        }

        /// <summary>
        /// Runs when any worker completes, so the label can change back to Start once no running
        /// flag is left set.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            setControlsState();
        }

        private void checkBoxExchange_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void checkBoxLync_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void checkBoxOffice365_Checked(object sender, RoutedEventArgs e)
        {
            Office365Manager office365 = Office365Manager.getInstance();
            // Office 365 discovery needs a configured user ID, so the box is unchecked again until
            // one is set.
            if (String.IsNullOrWhiteSpace(office365.Office365UserID))
            {
                MessageBox.Show("Please set Office 365 username at Office 365 tab in Environment Configuration first");
                this.checkBoxOffice365.IsChecked = false;
            }
        }

        private void radioButtonAuto_Checked(object sender, RoutedEventArgs e)
        {
            setControlsState();
        }

        private void radioButtonManual_Checked_1(object sender, RoutedEventArgs e)
        {
            setControlsState();
        }
        /// <summary>
        /// Start/Stop is enabled only in manual mode, and it shows Stop while any running flag is
        /// set. The null check lets this run before buttonStartStop has been assigned.
        /// </summary>
        private void setControlsState()
        {
            bool manual = radioButtonManual.IsChecked == true;

            if (this.buttonStartStop != null)
            {
                this.buttonStartStop.IsEnabled = manual;
                if (this.adDiscoveryRunning
                    || this.exchangeDiscoveryRunning
                    || this.lyncchangeDiscoveryRunning
                    || this.office365DiscoveryRunning)
                {
                    this.buttonStartStop.Content = this.STOP_LABEL;
                }
                else
                {
                    this.buttonStartStop.Content = this.START_LABEL;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool manual = radioButtonManual.IsChecked == true;
            // Manual selected saves MANUAL; anything else saves AUTO, which
            // Office365FileStore.isDiscoveryRun later reads through isDiscoveryInAutoMode.
            PersistSetting.getInstance().setDiscoveryMode(manual ? DiscoveryMode.MANUAL: DiscoveryMode.AUTO);
        }
    }
}
