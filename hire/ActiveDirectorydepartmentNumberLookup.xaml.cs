/*
 * Collects the distinct departmentNumber values found on directory user objects, sorts them and
 * lets the user copy one into the main window's department number box. Loading the window always
 * starts the background worker. DoWork searches the domain on a worker thread and adds each new
 * value to ADResultArrayList. The completion handler, on the UI thread, sorts that list and fills
 * the list box. The list is read only after DoWork has returned, so the two handlers never use it
 * at the same time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    public partial class ActiveDirectorydepartmentNumberLookup
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Holds each non-empty value once; it is never cleared, so it reflects the single search
        /// run for this window.
        /// </summary>
        private List<string> ADResultArrayList = new List<string>();

        public ActiveDirectorydepartmentNumberLookup()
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
                // Matches every object whose objectClass includes user; in Active Directory that
                // also covers computer objects, which are kept only if they carry the attribute.
                searcher.Filter = ("(&(objectClass=user))");
                searcher.PropertiesToLoad.Add("departmentNumber");
                // PageSize makes the search paged in blocks of up to 1000 entries, and SizeLimit
                // stops it after 9999 results, so a larger directory yields an incomplete list.
                searcher.SizeLimit = 9999;
                searcher.PageSize = 1000;
                SearchResultCollection results = null;

                results = searcher.FindAll();

                if (results != null)
                {
                    foreach (SearchResult result in results)
                    {
                        string userFullName = "" ;
                        // Entries without the attribute keep the empty string and are dropped by
                        // the next check; when the attribute holds several values only the first
                        // is used.
                        if (result.Properties.Contains("departmentNumber"))
                        {
                            userFullName = result.Properties["departmentNumber"][0].ToString();
                        }
                        

                        // The linear Contains makes deduplication quadratic in the number of
                        // values; it compares ordinally, so "A1" and "a1" are both kept, while
                        // "10", "20", "10" yields ["10", "20"].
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
                // Values gathered before the failure stay in the list and are still shown by the
                // completion handler.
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
            // Sorting is textual, not numeric, so "10" comes before "9".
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
                    // The window closes only after a value has been copied.
                    oMainWindow.textBoxTemplate1ADdepartmentNumber.Text = listBox1.SelectedItem.ToString();
                    this.Close();
                }
                else
                {
                        MessageBox.Show("Please select an Item");
                }
        }


    }

}
