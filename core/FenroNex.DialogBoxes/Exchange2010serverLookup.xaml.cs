/*
 * Dialog that lists known Exchange servers and hands back the one the user picks. On load it shows
 * the cached server list at once. When discovery is in auto mode and has not run in the last 24
 * hours, it also starts a background sync; completion hides the progress display and refills the
 * list. The chosen name stays in Exchange2010hostname for the caller to read after the window
 * closes.
 */
using System.Windows;
using ZTerm;
using SelvaTor;
using FenroNex.AppCode;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Exchange2010serverLookup.xaml
    /// </summary>
    public partial class Exchange2010serverLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private string _hostname;
        public Exchange2010serverLookup()
        {
            InitializeComponent();

            // The worker is defined in the window's resources, so this key must match the one
            // declared in the XAML.
            this.backgroundWorker = ((System.ComponentModel.BackgroundWorker)(this.FindResource("backgroundWorker")));

        }

        public string Exchange2010hostname
        {
            get { return this._hostname; }
            set { this._hostname = value; }
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            AdExchangeCacheFile.getInstance().syncExchagneServers();
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, so the UI elements can be
        /// changed directly here.
        /// </summary>
        void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = Visibility.Collapsed;
            this.progressBar1.Visibility = Visibility.Collapsed;
            refreshServers();
        }

        private void refreshServers()
        {
            this.listBox1.Items.Clear();

            var servers = SelvaTor.AdExchangeManager.getInstance().Servers;

            foreach (var exconfig in servers)
            {

                // Exchange 2007 entries are skipped; servers of every other version are listed by
                // name.
                if (exconfig.Version == ExchangeVersion.Exchange_2007)
                {
                    continue;

                }

                this.listBox1.Items.Add(exconfig.ServerName);
            }
        }

        void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var opSetting = PersistSetting.getInstance();
            
            if (opSetting.isDiscoveryInAutoMode() && !AdExchangeCacheFile.getInstance().isDiscoveryRun())
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                this.textBlock1.Visibility = Visibility.Visible;
                this.textBlock2.Visibility = Visibility.Collapsed;
                this.progressBar1.Visibility = Visibility.Collapsed;
            }

            // Called in both branches so cached servers appear while a sync is still running; the
            // completion handler fills the list again.
            refreshServers();

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (this.listBox1.SelectedItem != null)
            {
                // Stays null if the window is closed without choosing a server here.
                this.Exchange2010hostname = this.listBox1.SelectedItem.ToString();
                this.Close();

            }
            else
            {
                MessageBox.Show("Please select a server");
            }

        }
    }
}
