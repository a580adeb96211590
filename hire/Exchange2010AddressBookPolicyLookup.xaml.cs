/*
 * Lists Exchange address book policies and copies the chosen one into the main window's policy
 * text box. On load it shows the known policies at once. If discovery is in auto mode and has not
 * yet run, it syncs the policies on a background worker while the progress bar is shown. When the
 * sync completes, it hides the progress bar and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Exchange2010AddressBookPolicyLookup.xaml
    /// </summary>
    public partial class Exchange2010AddressBookPolicyLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        private string exchange2010hostname = "";
        private List<string> EXResultArrayList = new List<string>();

        public Exchange2010AddressBookPolicyLookup()
        {
            InitializeComponent();
            // The worker is declared as a XAML resource and looked up by key. FindResource throws
            // if that key is missing.
            backgroundWorker=(BackgroundWorker)this.FindResource("backgroundWorker");
        }

        #region BackGround Worker Methods

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread and touches no UI elements. The results are read later from
            // AdExchangeManager.
            AdExchangeCacheFile.getInstance().syncAddressBookPolicies();
        }

        /// <summary>
        /// Raised on the UI thread that started the worker, which lets it change visibility and
        /// reload the list.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            refreshFolderPolicies();
        }

        private void refreshFolderPolicies()
        {
            // Clearing first keeps repeated calls, on load and after the sync, from adding
            // duplicates.
            listBox1.Items.Clear();
            foreach (String s in AdExchangeManager.getInstance().AddressBookPolicies)
            {
                listBox1.Items.Add(s);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The cast requires the application's main window to be a MainWindow. The hostname is
            // read from that window's text box.
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            this.exchange2010hostname = mw.textBoxTemplate1Exchange2010server.Text;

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
            // Runs whether or not a sync started, so cached policies appear while the sync is
            // still in progress.
            refreshFolderPolicies();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            // With nothing selected, a prompt is shown and the window stays open.
            if (listBox1.SelectedItem != null)
            {
                mw.textBoxTemplate1Exchange2010AddressBookPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a Policy");
            }
        }
    }
}
