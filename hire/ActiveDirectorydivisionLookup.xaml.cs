/*
 * Gathers the distinct division values set on directory user objects, sorts them and lets the user
 * copy one into the main window's division box. Loading the window always starts the background
 * worker. DoWork queries the domain on a worker thread and appends each value not yet seen to
 * ADResultArrayList. The completion handler, running on the UI thread, sorts that list and adds it
 * to the list box. The handlers share the list only in sequence, since completion fires after
 * DoWork returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    public partial class ActiveDirectorydivisionLookup
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Each non-empty division appears once; nothing clears it, so it holds the results of the
        /// one search made for this window.
        /// </summary>
        private List<string> ADResultArrayList = new List<string>();

        public ActiveDirectorydivisionLookup()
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

           
            try
            {
                DirectoryEntry adDirectoryRoot = AdUtil.getDomainDirectoryEntry();

                DirectorySearcher searcher = new DirectorySearcher(adDirectoryRoot);
                searcher.SearchRoot = adDirectoryRoot;
                // Any object whose objectClass includes user matches, which in Active Directory
                // includes computer objects; those stay only if they have a division.
                searcher.Filter = ("(&(objectClass=user))");
                searcher.PropertiesToLoad.Add("division");
                // Paging fetches up to 1000 entries per round trip, and the search ends after 9999
                // results, so a bigger directory gives a partial list.
                searcher.SizeLimit = 9999;
                searcher.PageSize = 1000;
                SearchResultCollection results = null;

                results = searcher.FindAll();

                if (results != null)
                {
                    foreach (SearchResult result in results)
                    {
                        string userFullName = "" ;
                        // A missing attribute leaves the empty string, which the next check
                        // rejects; only the first value is read if several are present.
                        if (result.Properties.Contains("division"))
                        {
                            userFullName = result.Properties["division"][0].ToString();
                        }
                        

                        // Deduplication scans the list for each entry, costing quadratic time, and
                        // compares ordinally: "East" and "east" both stay, while "East", "West",
                        // "East" becomes ["East", "West"].
                        if (userFullName != "" && !ADResultArrayList.Contains(userFullName))
                            {
                                ADResultArrayList.Add(userFullName);
                                }
                    }
                }

                //close the directory entry
                adDirectoryRoot.Close();
            }
            catch (System.Exception Ex)
            {
                // Anything added before the error remains and is listed by the completion handler.
                MessageBox.Show(Ex.Message,"Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }
        
        //BackGroundWork Worker Completed========================================
        private void BackgroundWorker_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {

            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;
            // Text order with the default comparer, so "Div10" sorts before "Div2".
            ADResultArrayList.Sort();
            foreach (string name in ADResultArrayList)
            {
                listBox1.Items.Add(name);
            }
        }

        private void BackgroundWorker_ProgressChanged(
            object sender, ProgressChangedEventArgs e)
        {
        }


        /// <summary>
        /// Handles the Window Loaded call, Imports AD users from the any network
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
                //使用多线程
                backgroundWorker.RunWorkerAsync();
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
             MainWindow oMainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                if (listBox1.SelectedItem != null)
                {
                    // Without a prior selection this branch is skipped and the window stays open.
                    oMainWindow.textBoxTemplate1ADdivision.Text = listBox1.SelectedItem.ToString();
                    this.Close();
                }
                else
                {
                        MessageBox.Show("Please select an Item");
                }
        }


    }

}
