/*
 * Fills a pick list with the distinct company names found on user objects in the current domain,
 * then writes the chosen name into the main window. Window_Loaded starts the worker. DoWork runs
 * on a worker thread and only fills ADResultArrayList. RunWorkerCompleted then runs on the UI
 * thread, sorts that list and copies it into listBox1. The list is the only state the two threads
 * share, and the order of events keeps them apart: it is written only before completion and read
 * only after. button1_Click can be pressed at any time, but the list box stays empty until loading
 * has finished.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes
{
    public partial class ActiveDirectoryCompanyLookup
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        /// <summary>
        /// Distinct non-empty company names gathered by DoWork and read only after it completes.
        /// </summary>
        private List<string> ADResultArrayList = new List<string>();

        public ActiveDirectoryCompanyLookup()
        {
            InitializeComponent();
            // The worker is defined in the window's resources, so it can only be looked up after
            // InitializeComponent has loaded them; FindResource throws if no resource has that
            // key.
            backgroundWorker = (System.ComponentModel.BackgroundWorker)FindResource("backgroundWorker");
        }

        //------------------------------------------------------
        //
        //  BackgroundWorker_DoWork
        //
        //------------------------------------------------------

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // load it all first
            try
            {
                System.DirectoryServices.DirectoryEntry deRoot = new System.DirectoryServices.DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = deRoot.Properties["defaultNamingContext"].Value.ToString();
                System.DirectoryServices.DirectoryEntry de = new System.DirectoryServices.DirectoryEntry("LDAP://" + defaultNamingContext);
                System.DirectoryServices.DirectorySearcher dirSearcher = new System.DirectoryServices.DirectorySearcher(de);

                dirSearcher.SearchRoot = de;

                // Every user object is read; only the company attribute is loaded.
                dirSearcher.Filter = "(&(objectClass=user))";

                dirSearcher.PropertiesToLoad.Add("company");

                // Results arrive in pages of 1000, so 2500 users take three pages; the size limit
                // stops the search at 9999 entries, and users beyond that never reach the list.
                dirSearcher.SizeLimit = 9999;
                dirSearcher.PageSize = 1000;

                System.DirectoryServices.SearchResultCollection allUsers = null;
                allUsers = dirSearcher.FindAll();

                if (allUsers != null)
                {
                    foreach (System.DirectoryServices.SearchResult values in allUsers)
                    {
                        string company = "";
                        if (values.Properties.Contains("company"))
                        {
                            // Only the first value of the attribute is used.
                            company = values.Properties["company"][0].ToString();
                        }

                        // Users without a company are skipped, and Contains keeps each name once
                        // (case-sensitive).
                        if (company != "")
                        {
                            if (!ADResultArrayList.Contains(company))
                            {
                                ADResultArrayList.Add(company);
                            }
                        }
                    }
                }

                if (allUsers == null)
                {
                }

                de.Close();
            }
            catch (Exception exceptionObject)
            {
                // A failure such as an unreachable domain ends the load here, but the exception is
                // swallowed. The worker therefore completes normally, and RunWorkerCompleted still
                // shows whatever names were gathered before the error.
                MessageBox.Show(exceptionObject.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        //------------------------------------------------------
        //
        //  BackgroundWorker_RunWorkerCompleted
        //
        //------------------------------------------------------

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The list is sorted and copied into the ListBox here because this handler runs on the
            // UI thread, which owns listBox1.
            textBlock1.Visibility = Visibility.Visible;
            // textBlock1 appears while textBlock2 and the progress bar hide, marking the end of
            // loading whether it succeeded or failed.
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;

            // finished load

            ADResultArrayList.Sort();

            // Sort uses the default string comparer, so the order follows the current culture's
            // rules rather than raw character codes.
            foreach (string data in ADResultArrayList)
            {
                listBox1.Items.Add(data);
            }

        }

        //------------------------------------------------------
        //
        //  BackgroundWorker_ProgressChanged
        //
        //------------------------------------------------------

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        //------------------------------------------------------
        //
        //  Window_Loaded
        //
        //------------------------------------------------------

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading starts as soon as the window opens.
            backgroundWorker.RunWorkerAsync();
        }

        //------------------------------------------------------
        //
        //  button1_Click
        //
        //------------------------------------------------------

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The cast requires the application's main window to be a MainWindow and throws
            // InvalidCastException otherwise.
            MainWindow wnd = (MainWindow)Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                // The chosen text goes straight into the main window's company field.
                wnd.textBoxTemplate1Company.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select an Item");
            }
        }
    }
}
