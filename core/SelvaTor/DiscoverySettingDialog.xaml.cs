/*
 * Runs discovery of up to four systems, namely Active Directory, Exchange, Lync and Office 365,
 * each on its own BackgroundWorker, and shows their messages in a modal ProgressReportDialog.
 * Start launches one worker per checked box; each worker calls a singleton cache store and posts
 * text through ReportProgress, which the UI thread forwards to the progress dialog. Stop sets a
 * shared shouldStop flag that the workers check between steps, and also calls CancelAsync.
 * Per-system running flags drive setControlsState, which switches the button label between Start
 * and Stop. Closing the window saves the auto or manual mode choice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for DiscoverySettingDialog.xaml
    /// </summary>
    public partial class DiscoverySettingDialog : Window
    {
        /// <summary>
        /// Read by the workers only before each step, so a step already under way runs to its end
        /// after Stop.
        /// </summary>
        bool shouldStop = false;
        /// <summary>
        /// The button's label doubles as the dialog's state: buttonStartStop_Click compares it with
        /// STOP_LABEL to decide whether to stop or start.
        /// </summary>
        string STOP_LABEL = "Stop";
        string START_LABEL = "Start";
        BackgroundWorker adDiscoveryWorker;
        BackgroundWorker exchangeDiscoveryWorker;
        BackgroundWorker lyncDiscoveryWorker;
        BackgroundWorker office365DiscoveryWorker;
        /// <summary>
        /// Each flag is set true inside its worker's DoWork and set false when DoWork ends;
        /// setControlsState shows Stop while any of them is true.
        /// </summary>
        bool adDiscoveryRunning;
        bool exchangeDiscoveryRunning;
        bool lyncchangeDiscoveryRunning;
        bool office365DiscoveryRunning;

        /// <summary>
        /// Created anew on each start; progress messages that arrive while it is null are dropped.
        /// </summary>
        ProgressReportDialog discoveryProgressDialog;

        public DiscoverySettingDialog()
        {
            InitializeComponent();
            radioButtonAuto.IsChecked = PersistSetting.getInstance().isDiscoveryInAutoMode();
        }

        private void buttonStartStop_Click(object sender, RoutedEventArgs e)
        {
            // This check comes before the Stop branch, so pressing Stop with every box cleared
            // only shows the message.
            if (checkBoxActiveDirectory.IsChecked == false &&
                checkBoxExchange.IsChecked == false &&
                checkBoxLync.IsChecked == false &&
                checkBoxOffice365.IsChecked == false)
            {
                MessageBox.Show("Select at least one system to discover");
                return;
            }

            if ((string)buttonStartStop.Content == STOP_LABEL)
            {
                stopDiscovery();
            }
            else
            {
                // Reset so that a new run after an earlier Stop does not skip its steps at once.
                shouldStop = false;
                if (checkBoxActiveDirectory.IsChecked == true)
                {
                    runAdDiscovery();
                }
                if (checkBoxExchange.IsChecked == true)
                {
                    runExchangeDiscovery();
                }
                if (checkBoxLync.IsChecked == true)
                {
                    runLyncDiscovery();
                }

                if (checkBoxOffice365.IsChecked == true)
                {
                    runOffice365Discovery();
                }

                // The workers are already started here. ShowDialog blocks until the progress
                // dialog closes, and setControlsState then runs again to refresh the label from
                // the running flags.
                setControlsState();
                this.discoveryProgressDialog = new ProgressReportDialog();
                this.discoveryProgressDialog.Owner = this;
                this.discoveryProgressDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                discoveryProgressDialog.ShowDialog();

                setControlsState();
            }
        }

        /// <summary>
        /// Does not wait for the workers. It clears every running flag and resets the label at
        /// once; a worker still inside a step clears its own flag again when it returns.
        /// </summary>
        private void stopDiscovery()
        {

            shouldStop = true;

            if (adDiscoveryWorker != null)
            {
                adDiscoveryWorker.CancelAsync();
                adDiscoveryWorker = null;
            }
            if (exchangeDiscoveryWorker != null)
            {
                exchangeDiscoveryWorker.CancelAsync();
            }
            if (lyncDiscoveryWorker != null)
            {
                lyncDiscoveryWorker.CancelAsync();
            }
            if (office365DiscoveryWorker != null)
            {
                office365DiscoveryWorker.CancelAsync();
            }
            adDiscoveryRunning = exchangeDiscoveryRunning = lyncchangeDiscoveryRunning = office365DiscoveryRunning = false;
            buttonStartStop.Content = START_LABEL;
            setControlsState();
        }

        /// <summary>
        /// Each run method builds a new worker with progress and cancellation enabled, wires the
        /// shared ProgressChanged and RunWorkerCompleted handlers, and starts it. Calling it again
        /// replaces the field with a fresh worker.
        /// </summary>
        private void runOffice365Discovery()
        {
            this.office365DiscoveryWorker = new BackgroundWorker();
            office365DiscoveryWorker.WorkerReportsProgress = true;
            office365DiscoveryWorker.WorkerSupportsCancellation = true;

            office365DiscoveryWorker.DoWork += new DoWorkEventHandler(this.worker_DoWork_office365);
            office365DiscoveryWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            office365DiscoveryWorker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);

            office365DiscoveryWorker.RunWorkerAsync();
        }


        private void runLyncDiscovery()
        {
            this.lyncDiscoveryWorker = new BackgroundWorker();
            lyncDiscoveryWorker.WorkerReportsProgress = true;
            lyncDiscoveryWorker.WorkerSupportsCancellation = true;

            lyncDiscoveryWorker.DoWork += new DoWorkEventHandler(this.worker_DoWork_lync);
            lyncDiscoveryWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            lyncDiscoveryWorker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);

            lyncDiscoveryWorker.RunWorkerAsync();
        }


        private void runExchangeDiscovery()
        {
            this.exchangeDiscoveryWorker = new BackgroundWorker();
            exchangeDiscoveryWorker.WorkerReportsProgress = true;
            exchangeDiscoveryWorker.WorkerSupportsCancellation = true;

            exchangeDiscoveryWorker.DoWork += new DoWorkEventHandler(this.worker_DoWork_exchange);
            exchangeDiscoveryWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            exchangeDiscoveryWorker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);

            exchangeDiscoveryWorker.RunWorkerAsync();
        }

        private void runAdDiscovery()
        {

            this.adDiscoveryWorker = new BackgroundWorker();
            adDiscoveryWorker.WorkerReportsProgress = true;
            adDiscoveryWorker.WorkerSupportsCancellation = true;

            adDiscoveryWorker.DoWork += new DoWorkEventHandler(this.worker_DoWork_ad);
            adDiscoveryWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            adDiscoveryWorker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);

            adDiscoveryWorker.RunWorkerAsync();
        }

        private void checkBoxActiveDirectory_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Runs on a pool thread. The three imports run in order, and each is skipped once
        /// shouldStop is set. The worker is handed to the cache so the cache can report its own
        /// progress. Any exception is logged, and the running flag is cleared on both paths.
        /// </summary>
        private void worker_DoWork_ad(object sender, DoWorkEventArgs e)
        {
            try
            {
                adDiscoveryWorker.ReportProgress(0, "ActiveDirectory discovery started");
                adDiscoveryRunning = true;
                var cachePersist1 = AdDomainCacheFile.getInstance();
                cachePersist1.Worker = adDiscoveryWorker;
                if (!shouldStop)
                    cachePersist1.importUpnSuffixes();
                if (!shouldStop)
                    cachePersist1.importAllOus();
                if (!shouldStop)
                    cachePersist1.importUsers(null);
                adDiscoveryWorker.ReportProgress(0, "ActiveDirectory discovery finished");
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to run AD discovery", ex);
            }
            adDiscoveryRunning = false;
        }

        /// <summary>
        /// Sets its running flag before the try and performs a single sync step; a failure is
        /// logged and the flag is still cleared.
        /// </summary>
        private void worker_DoWork_exchange(object sender, DoWorkEventArgs e)
        {
            exchangeDiscoveryRunning = true;
            try
            {

                exchangeDiscoveryWorker.ReportProgress(0, "Exchange discovery started");
                var cachePersist2 = AdExchangeCacheFile.getInstance();
                cachePersist2.Worker = adDiscoveryWorker;
                if (!shouldStop)
                    cachePersist2.syncExchagneData1();
                exchangeDiscoveryWorker.ReportProgress(0, "Exchange discovery finished");
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to run Exchange discovery", ex);
            }
            exchangeDiscoveryRunning = false;
        }

        /// <summary>
        /// The Lync store is given no worker, so only the start and finish messages come from here.
        /// </summary>
        private void worker_DoWork_lync(object sender, DoWorkEventArgs e)
        {
            lyncchangeDiscoveryRunning = true;
            try
            {
                lyncDiscoveryWorker.ReportProgress(0, "Lync discovery started");
                var cachePersist2 = AdLyncCacheFile.getInstance();
                if (!shouldStop)
                    cachePersist2.synClyncData();
                lyncDiscoveryWorker.ReportProgress(0, "Lync discovery finished");
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Discovery", "Failed to run Lync discovery", ex);
            }
            lyncchangeDiscoveryRunning = false;
        }

        /// <summary>
        /// Unlike the other workers, a failure is reported to the progress dialog instead of being
        /// logged, and "finished" is posted even after an error. The setup calls before the try are
        /// not covered by the catch.
        /// </summary>
        private void worker_DoWork_office365(object sender, DoWorkEventArgs e)
        {
            office365DiscoveryRunning = true;
            office365DiscoveryWorker.ReportProgress(0, "Office 365 discovery started");
            var cachePersist2 = Office365FileStore.getInstance();
            cachePersist2.Worker = adDiscoveryWorker;
            try
            {
                if (!shouldStop)
                    cachePersist2.syncOffice365Data(true);
            }
            catch (Exception ex)
            {
                office365DiscoveryWorker.ReportProgress(0, "Office 365 discovery error: " + ex.Message);
            }
            office365DiscoveryWorker.ReportProgress(0, "Office 365 discovery finished");
            office365DiscoveryRunning = false;
        }

        /// <summary>
        /// Runs on the UI thread, where the workers were created, so touching the dialog here needs
        /// no dispatching.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (discoveryProgressDialog != null)
                discoveryProgressDialog.addReportEntry((string)e.UserState);
        }

        /// <summary>
        /// Raised once per worker after its DoWork returns, so the label follows whichever running
        /// flags are still set.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            setControlsState();
        }

        private void checkBoxExchange_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void checkBoxLync_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Unchecks the box again when no Office 365 user ID is configured, so an Office 365 run
        /// cannot start without one.
        /// </summary>
        private void checkBoxOffice365_Checked(object sender, RoutedEventArgs e)
        {
            Office365Manager offMan = Office365Manager.getInstance();
            if (string.IsNullOrWhiteSpace(offMan.Office365UserID))
            {
                MessageBox.Show("Please set Office 365 username at Office 365 tab in Environment Configuration first");
                this.checkBoxOffice365.IsChecked = false;
                return;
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
        /// The button is enabled only in manual mode, and its label reads Stop while any worker's
        /// running flag is set.
        /// </summary>
        private void setControlsState()
        {
            bool isManualMode = radioButtonManual.IsChecked == true;
            // The radio buttons' Checked events can fire while the XAML is still loading, before
            // buttonStartStop exists.
            if (buttonStartStop != null)
            {
                buttonStartStop.IsEnabled = isManualMode;
                if (this.adDiscoveryRunning || this.exchangeDiscoveryRunning || this.lyncchangeDiscoveryRunning || this.office365DiscoveryRunning)
                {
                    buttonStartStop.Content = STOP_LABEL;
                }
                else
                {
                    buttonStartStop.Content = START_LABEL;
                }
            }
        }

        /// <summary>
        /// Saves the mode on every close, whether or not a discovery was run.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool isManualMode = radioButtonManual.IsChecked == true;
            PersistSetting.getInstance().setDiscoveryMode(isManualMode ? DiscoveryMode.MANUAL : DiscoveryMode.AUTO);

        }
    }
}
