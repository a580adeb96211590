/*
 * Builds a sorted list of the distinct employeeType values on directory user objects and copies
 * the chosen one into the main window's employee type box. Loading the window always starts the
 * background worker. DoWork searches the domain on a worker thread and records each unseen value
 * in ADResultArrayList. The completion handler, raised on the UI thread, sorts that list and fills
 * the list box from it. Because completion follows the end of DoWork, the list is never touched by
 * both handlers at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    public partial class ActiveDirectoryemployeeTypeLookup
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Stores every non-empty type once; it is never cleared, so it carries only the single
        /// search made for this window.
        /// </summary>
        private List<string> ADResultArrayList = new List<string>();

        public ActiveDirectoryemployeeTypeLookup()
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
                // The filter accepts any object whose objectClass includes user, which in Active
                // Directory includes computers; they survive only if they carry an employeeType.
                searcher.Filter = ("(&(objectClass=user))");
                searcher.PropertiesToLoad.Add("employeeType");
                // Results arrive in pages of up to 1000, and the search stops at 9999 results, so
                // any beyond that are not listed.
                searcher.SizeLimit = 9999;
                searcher.PageSize = 1000;
                SearchResultCollection results = null;

                results = searcher.FindAll();

                if (results != null)
                {
                    foreach (SearchResult result in results)
                    {
                        string userFullName = "" ;
                        // Entries lacking the attribute stay at the empty string and are skipped
                        // next; from a multi-valued attribute only the first value is taken.
                        if (result.Properties.Contains("employeeType"))
                        {
                            userFullName = result.Properties["employeeType"][0].ToString();
                        }
                        

                        // Each lookup scans the whole list, so the cost grows quadratically, and
                        // matching is ordinal: "Contractor" and "contractor" are both kept, while
                        // "Staff", "Intern", "Staff" gives ["Staff", "Intern"].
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
                // Types found before the exception are kept and still displayed when the worker
                // completes.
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
            // Default string ordering, so "Intern" precedes "Staff" and "10" precedes "9".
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
                    // The window closes only once a type has been written to the main window.
                    oMainWindow.textBoxTemplate1ADemployeeType.Text = listBox1.SelectedItem.ToString();
                    this.Close();
                }
                else
                {
                        MessageBox.Show("Please select an Item");
                }
        }


    }

}
