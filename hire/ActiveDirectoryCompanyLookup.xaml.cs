/*
 * Shows the company names kept by the AdDomainCacheFile singleton and copies the selected one into
 * the main window's company text box. Loading fills the list from the cache at once. When the
 * persisted setting puts discovery in auto mode and the cache reports that companies are not yet
 * discovered, the background worker imports them on a worker thread. Its completion handler then
 * reloads the list from the cache on the UI thread.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class ActiveDirectoryCompanyLookup
    {
        /// <summary>
        /// Taken from the window's resources by key, which exist only after InitializeComponent has
        /// loaded the XAML; Window_Loaded starts it at most once per window.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        public ActiveDirectoryCompanyLookup()
        {
            InitializeComponent();
            // This gets the object that you inserted into the Resources in XAML
            // Notice that when creating a handler for the
            // RunWorkerCompleted event, the signature is:
            // RunWorkerCompletedEventHandler, so you have specific event
            // arguments
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }
   
        //BackGroundWork call =====================
        private void BackgroundWorker_DoWork(
        object sender, DoWorkEventArgs e)
        {
            // This method starts on a different thread.

            AdDomainCacheFile.getInstance().importCompanies();
        }
        
        //BackGroundWork Worker Completed========================================
        private void BackgroundWorker_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised on the UI thread once the import ends, so touching the list box here is
            // allowed; the list is rebuilt from the cache, not from anything the worker returns.
            refreshCompanies();
        }

        /// <summary>
        /// Clears before adding, so running it both on load and after the import leaves no
        /// duplicates; names keep the order the cache returns, and an empty cache gives an empty
        /// list.
        /// </summary>
        private void refreshCompanies()
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;

            listBox1.Items.Clear();
            IList<string> adUserList = AdDomainCacheFile.getInstance().getCachedCompanies(); ;

            foreach (string company in adUserList)
            {
                listBox1.Items.Add(company);
            }
        }

        private void BackgroundWorker_ProgressChanged(
            object sender, ProgressChangedEventArgs e)
        {
        } 
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.refreshCompanies();

            if (!PersistSetting.getInstance().isDiscoveryInAutoMode())
            {
                LoggerSimple.LogInfo("Discovery is set to run manually. Skip auto company discovery");
            }

            // The import runs only in auto mode and only while the cache has not discovered
            // companies; otherwise the list filled by the refresh above is final.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdDomainCacheFile.getInstance().DiscoveredCompanies)
            {
                backgroundWorker.RunWorkerAsync();
            }
            else{
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Collapsed;
                progressBar1.Visibility = Visibility.Collapsed;
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

             // The cast throws if the application's main window is not a MainWindow.
             MainWindow oMainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

             // With nothing selected the window stays open so the user can choose again.
             if (listBox1.SelectedItem != null)
                {
                    oMainWindow.textBoxTemplate1Company.Text = listBox1.SelectedItem.ToString();
                    this.Close();
                }
                else
                {
                        MessageBox.Show("Please select an Item");
                }
        }

    }

}
