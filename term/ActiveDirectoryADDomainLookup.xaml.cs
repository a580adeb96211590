/*
 * Lets the user pick a domain from the cached list in a dialog. On load it shows the cached
 * domains, and only when auto discovery is on and no list is cached does it import them in the
 * background and show the list once the import finishes. Confirming stores the selected entry's
 * text in SelectedValue and sets Confirmed before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using SelvaTor;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for ActiveDirectoryADDomainLookup.xaml
    /// </summary>
    public partial class ActiveDirectoryADDomainLookup : Window
    {
        BackgroundWorker backgroundWorker;

        public bool Confirmed { get; set; }
        public string SelectedValue { get; set; }

        public ActiveDirectoryADDomainLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        /// <summary>
        /// A null cache leaves the list box as it is instead of clearing it; otherwise its items
        /// are replaced by the cached domains in order.
        /// </summary>
        private void updateDomainList()
        {
            IList<string> domains = AdDomainCacheFile.getDomains();
            if (domains == null)
            {
                return;
            }

            listBox1.Items.Clear();
            foreach (string domain in domains)
            {
                listBox1.Items.Add(domain);
            }
        }

        #region BackGround Worker Events

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                AdDomainCacheFile.importDomains();
            }
            catch (Exception ex)
            {
                // The error goes back as a result string starting with "Failed", which the
                // completion handler checks for.
                e.Result = "Failed to retrieve UPN suffixes from AD environment. Error: " + ex.Message;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result !=null && ((string)e.Result).StartsWith("Failed"))
            {
                MessageBox.Show((string)e.Result);
            }
            // These match the no-import branch of Window_Loaded, hiding the progress display once
            // the list is final.
            textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = Visibility.Hidden;
            this.progressBar1.Visibility = Visibility.Hidden;
            // The list is refreshed even after a failed import, showing whatever the cache holds.
            this.updateDomainList();
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            this.updateDomainList();
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && AdDomainCacheFile.getDomains() == null)
            {
                this.backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                this.textBlock2.Visibility = Visibility.Hidden;
                this.progressBar1.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Setting bool here so we know if use clicked confirm
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            // Reset first so that a click without a selection leaves Confirmed false.
            this.Confirmed = false;

            if (this.listBox1.SelectedItem != null)
            {
                SelectedValue = this.listBox1.SelectedItem.ToString();
                this.Confirmed = true;
                this.Close(); 
            }
            else
                MessageBox.Show("Please select an Item");
        }
    }
}
