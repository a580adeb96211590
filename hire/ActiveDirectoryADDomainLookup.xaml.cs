/*
 * Lists the known domains from the domain cache and lets the user pick one, which is exposed
 * through SelectedValue and Confirmed. When the window loads it shows whatever is cached. If
 * automatic discovery is on and nothing is cached, it imports the domains on a background worker
 * and refreshes the list when that finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{

    public partial class ActiveDirectoryADDomainLookup : Window
    {
        private BackgroundWorker backgroundWorker;

        public bool Confirmed { get; set; }
        public string SelectedValue { get; set; }

        public ActiveDirectoryADDomainLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        private void updateDomainList()
        {
            IList<string> suffixes = AdDomainCacheFile.getDomains();
            // A null list means nothing has been imported yet, and the list box is left as it is
            // rather than cleared.
            if (suffixes == null)
            {
                return;
            }
            listBox1.Items.Clear();
            foreach (string s in suffixes)
            {
                listBox1.Items.Add(s);
            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                AdDomainCacheFile.importDomains();
            }
            catch (Exception ex)
            {
                // The error becomes a result string beginning with "Failed", which the completion
                // handler checks before showing it.
                e.Result = "Failed to retrieve UPN suffixes from AD environment. Error: " + ex.Message;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null && (string)e.Result != null && ((string)e.Result).StartsWith("Failed"))
                MessageBox.Show((string)e.Result);
            // Swaps the two status texts and hides the progress bar, the same end state the load
            // handler sets when no import is needed.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            updateDomainList();
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            updateDomainList();
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && AdDomainCacheFile.getDomains() == null)
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)System.Windows.Application.Current.MainWindow;
            // Reset first, so Confirmed becomes true only when an item is actually selected.
            Confirmed = false;
            if (listBox1.SelectedItem != null)
            {
                SelectedValue = listBox1.SelectedItem.ToString();
                Confirmed = true;
                Close();
            }
            else
            {
                MessageBox.Show("Please select an Item");
            }
        }


    }
}
