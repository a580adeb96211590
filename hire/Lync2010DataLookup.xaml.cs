/*
 * Shows Lync archiving policy names for the user to pick, and copies the chosen one into the main
 * window's Lync 2010 archiving policy text box. On load, if AdLyncCacheFile reports that discovery
 * has not run, the BackgroundWorker calls synClyncData on a worker thread, and the list is
 * refilled when it completes. Otherwise the progress indicators are hidden at once. In both cases
 * the list is filled from BelneZo.AdLyncManager's CsArchivingPolicies on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Lync2010DataLookup.xaml
    /// </summary>
    public partial class Lync2010DataLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        private String lync2010hostname = "";
        private List<string> LyncResultArrayList = new List<string>();

        public Lync2010DataLookup(string title)
        {
            this.InitializeComponent();
            this.Title = title;
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        /// <summary>
        /// Returns no result; the completion handler reloads the list from AdLyncManager rather
        /// than reading e.Result.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            AdLyncCacheFile.getInstance().synClyncData();
        }


        /// <summary>
        /// Replaces the progress indicators with textBlock1 and reloads the list with whatever the
        /// sync has loaded.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;

            refreshPolicies();
        }

        private void refreshPolicies()
        {
            listBox1.Items.Clear();

            // Policies come from the shared AdLyncManager instance, so the list reflects whatever
            // it holds when this is called.
            foreach (string policyName in BelneZo.AdLyncManager.getInstance().CsArchivingPolicies)
            {
                listBox1.Items.Add(policyName);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;

            // The cast throws unless the application's main window is a MainWindow.
            lync2010hostname = mw.textBoxTemplate1Lync2010FEServer.Text;

            // When discovery has already run, no sync starts and the cached policies are shown at
            // once.
            if (AdLyncCacheFile.getInstance().isDiscoveryRun() == false)
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = System.Windows.Visibility.Visible;
                textBlock2.Visibility = System.Windows.Visibility.Collapsed;    
                progressBar1.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Runs even right after a sync has started, so the list first shows the policies
            // already held and is filled again when the worker completes.
            refreshPolicies();
        }

        /// <summary>
        /// Writes the chosen policy straight into the main window's text box and closes; with
        /// nothing selected the window stays open.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = (MainWindow)Application.Current.MainWindow;            
            
            if (listBox1.SelectedItem != null)
            {
                mw.textBoxTemplate1Lync2010ArchivingPolicy.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }
            
            
        }

    }
}
