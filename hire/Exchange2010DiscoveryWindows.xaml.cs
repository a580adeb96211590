/*
 * Five lookup windows share one pattern for choosing an Exchange item from a list. Each takes its
 * BackgroundWorker from its own resources. On load, a window starts a background sync in
 * AdExchangeCacheFile only when discovery is in auto mode and has not run yet; otherwise it shows
 * the finished state at once. In either case it fills listBox1 from AdExchangeManager right away,
 * then fills it again when the worker completes. button1 copies the selected text into a
 * main-window text box, or into Exchange2010hostname for the server lookup, and closes; with no
 * selection it shows a message and stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SelvaTor
{
    public partial class Exchange2010MailboxDatabaseLookup : Window
    {
        /// <summary>
        /// This is the instance declared as the "backgroundWorker" resource, not a new one, so its
        /// settings come from the markup.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private string exchange2010hostname = "";

        public Exchange2010MailboxDatabaseLookup()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which loads the resources; FindResource throws
            // if the key is missing.
            this.backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it only refreshes the shared cache and touches no
        /// controls.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Do Work
            AdExchangeCacheFile.getInstance().syncExchagneDatabases();
        }

        /// <summary>
        /// Raised on the UI thread when the worker was started from it, so updating controls here
        /// is allowed.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Do something with the completed event
            textBlock1.Visibility = Visibility.Visible;
            // Matches the else branch in Window_Loaded, so both paths end with the same visible
            // state.
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            refreshMailboxDatabases();
        }
        /// <summary>
        /// Clearing first keeps entries from doubling, because this runs both at load and again
        /// after the worker finishes.
        /// </summary>
        private void refreshMailboxDatabases()
        {
            listBox1.Items.Clear();

            // Items are added as objects, so the list shows their ToString text, and that same
            // text is what button1_Click copies.
            foreach (var exchangeDatabase in AdExchangeManager.getInstance().ExchangeDatabases)
            {
                listBox1.Items.Add(exchangeDatabase);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            this.exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;

            // Syncs only once per discovery state; when the mode is not auto or discovery already
            // ran, the list shows whatever the manager holds, which may be empty.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode()  && !AdExchangeCacheFile.getInstance().isDiscoveryRun())
            {
                // RunWorkerAsync throws InvalidOperationException if the worker is already busy.
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;
            }
            // Runs while the worker may still be syncing, so cached entries appear at once and are
            // replaced when the worker completes.
            refreshMailboxDatabases();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            // SelectedItem is null when nothing is chosen, which keeps the window open with a
            // prompt.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxTemplate1Exchange2010MailboxDatabase.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an Exchange server");
            }
        }
    }

    public partial class Exchange2010MailboxFolderPolicyLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private string exchange2010hostname = "";

        public Exchange2010MailboxFolderPolicyLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Do Work
            AdExchangeCacheFile.getInstance().syncExchagneFolderPolicies();
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Do something with the completed event
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            refreshFolderPolicies();
        }
        private List<string> EXResultArrayList = new List<string>();

        private void refreshFolderPolicies()
        {
            listBox1.Items.Clear();

            // Lists the manager's ManagedFolderMailboxPolicies, which the sync in DoWork
            // refreshes.
            foreach (var policy in AdExchangeManager.getInstance().ManagedFolderMailboxPolicies)
            {
                listBox1.Items.Add(policy);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            this.exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;

            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdExchangeCacheFile.getInstance().isDiscoveryRun())
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;
            }
            refreshFolderPolicies();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                // The chosen policy text goes into the main window's managed folder policy box
                // before this window closes.
                mainWindow.textBoxTemplate1Exchange2010ManagedFolderPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a Policy");
            }
        }
    }

    public partial class Exchange2010RetentionPolicyLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private string exchange2010hostname = "";

        public Exchange2010RetentionPolicyLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Do Work
            AdExchangeCacheFile.getInstance().syncExchagneRetensionPolicies();
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Do something with the completed event
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            refreshDatabases();
        }
        private List<string> EXResultArrayList = new List<string>();

        /// <summary>
        /// Despite its name, this fills the list with the manager's RetentionPolicies.
        /// </summary>
        private void refreshDatabases()
        {
            listBox1.Items.Clear();

            foreach (var policy in AdExchangeManager.getInstance().RetentionPolicies)
            {
                listBox1.Items.Add(policy);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            this.exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;

            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdExchangeCacheFile.getInstance().isDiscoveryRun())
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;
            }
            refreshDatabases();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                // The chosen retention policy text goes into the main window before this window
                // closes.
                mainWindow.textBoxTemplate1Exchange2010RetentionPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a Policy");
            }
        }
    }

    public partial class Exchange2010serverLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;

        public Exchange2010serverLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        /// <summary>
        /// Stays null unless the user confirms a choice, so a caller reading it after the window
        /// closes must handle null.
        /// </summary>
        public string Exchange2010hostname
        {
            get;
            set;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Do Work
            AdExchangeCacheFile.getInstance().syncExchagneServers();
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Do something with the completed event
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            refreshServers();
        }
        private void refreshServers()
        {
            listBox1.Items.Clear();
            // Unlike the other lookups, this one adds only each server's ServerName, so a
            // selection is always a plain name string.
            foreach (var exchangeServer in AdExchangeManager.getInstance().Servers)
            {
                // Servers whose version is UNKNOWN are left out of the list.
                if (exchangeServer.Version != ExchangeVersion.UNKNOWN)
                {
                    listBox1.Items.Add(exchangeServer.ServerName);
                }
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // This lookup does not read the main window's server box on load; its result flows out
            // only through Exchange2010hostname.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdExchangeCacheFile.getInstance().isDiscoveryRun())
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;
            }
            refreshServers();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                // Stores the name for the caller instead of writing to the main window as the
                // other lookups do.
                this.Exchange2010hostname = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a server");
            }
        }
    }

    public partial class Exchange2010UMMailboxPolicyLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private string exchange2010hostname = "";

        public Exchange2010UMMailboxPolicyLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Do Work
            AdExchangeCacheFile.getInstance().syncExchagneUMMailboxPolicies();
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Do something with the completed event
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            refreshPolicies();
        }
        private List<string> EXResultArrayList = new List<string>();

        private void refreshPolicies()
        {
            listBox1.Items.Clear();

            // Lists the manager's UMMailboxPolicies, which DoWork refreshes through the cache
            // sync.
            foreach (var policy in AdExchangeManager.getInstance().UMMailboxPolicies)
            {
                listBox1.Items.Add(policy);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            this.exchange2010hostname = mainWindow.textBoxTemplate1Exchange2010server.Text;

            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdExchangeCacheFile.getInstance().isDiscoveryRun())
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;
            }
            refreshPolicies();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                // Writes into TextBoxUMMailboxPolicy, a different main-window field from the
                // template boxes the other policy lookups fill.
                mainWindow.TextBoxUMMailboxPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a Policy");
            }
        }
    }
}
