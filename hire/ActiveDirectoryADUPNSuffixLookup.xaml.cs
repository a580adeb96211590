/*
 * Lists the cached UPN suffixes and writes the chosen one straight into the main window's UPN
 * suffix text box. When the window loads it fills the list from the cache. If automatic discovery
 * is on and the cache holds no suffixes, it imports them on a background worker and fills the list
 * again on completion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class ActiveDirectoryADUPNSuffixLookup : Window
    {
        private BackgroundWorker backgroundWorker;

        public ActiveDirectoryADUPNSuffixLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
          
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread and only updates the cache; the list box is filled
                // again in the completion handler on the UI thread.
                AdDomainCacheFile.getInstance().importUpnSuffixes();
            }
            catch (Exception ex)
            {
                e.Result = "Failed to retrieve UPN suffixes from AD environment. Error: " + ex.Message;
            }
        }

        private void updateUpnList()
        {
            IList<string> suffixes = AdDomainCacheFile.getInstance().getCachedUpnSuffixes();
            // Cleared first, so the second fill after an import replaces the suffixes shown on
            // load instead of adding to them.
            listBox1.Items.Clear();
            foreach (string s in suffixes)
            {
                listBox1.Items.Add(s);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null && (string)e.Result != null && ((string)e.Result).StartsWith("Failed"))
                MessageBox.Show((string)e.Result);
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            updateUpnList();
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            updateUpnList();
            // An empty cached suffix list triggers discovery; if any suffix is cached, the list is
            // taken as current.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() &&  AdDomainCacheFile.getInstance().DomainConfig.UpnSuffixes.Count() == 0)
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
            if(listBox1.SelectedItem!=null)
            {
                // This dialog sets no result property. The pick goes straight into the main
                // window's text box, and the cast assumes the application's main window is a
                // MainWindow.
                mw.textBoxTemplate1ADUPNSuffix.Text = listBox1.SelectedItem.ToString();
                Close();
            
            }
            else
            {
                MessageBox.Show("Please select an Item");
            }
        }


    }
}
