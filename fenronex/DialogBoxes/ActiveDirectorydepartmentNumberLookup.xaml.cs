/*
 * Collects the distinct departmentNumber values held by directory user objects and lets the user
 * pick one for the main window. Window_Loaded starts the background worker. DoWork runs the LDAP
 * search off the UI thread and fills ADResultArrayList. RunWorkerCompleted then swaps the waiting
 * indicators for the results, sorts the list and loads it into listBox1. button1_Click copies the
 * chosen value into the main window's departmentNumber box and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.DirectoryServices;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ActiveDirectorydepartmentNumberLookup.xaml
    /// </summary>
    public partial class ActiveDirectorydepartmentNumberLookup : System.Windows.Window
    {
        #region Constructor and Class variable  
        public ActiveDirectorydepartmentNumberLookup()
        {
            InitializeComponent();
            // The worker comes from the window's resources, and FindResource throws if no resource
            // has the key backgroundWorker.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        #endregion

        /// <summary>
        /// Only DoWork writes to this list, and RunWorkerCompleted reads it after the search ends.
        /// It also serves as the duplicate filter.
        /// </summary>
        List<string> ADResultArrayList = new List<string>();
        
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DirectoryEntry entry = new DirectoryEntry("LDAP://RootDSE");

                string baseDN = entry.Properties["defaultNamingContext"].Value.ToString();
                DirectoryEntry root = new DirectoryEntry("LDAP://" + baseDN);
                DirectorySearcher searcher = new DirectorySearcher(root);
                searcher.SearchRoot = root;
                searcher.Filter = "(&(objectClass=user))";
                searcher.PropertiesToLoad.Add("departmentNumber");
                // A nonzero PageSize makes the search paged, so more than one server page of users
                // can come back. SizeLimit stops it after 9999 entries.
                searcher.SizeLimit = 9999;
                searcher.PageSize = 1000;
                System.DirectoryServices.SearchResultCollection searchResults = null;
                
                searchResults = searcher.FindAll();

                if (searchResults != null)
                {
                    foreach (System.DirectoryServices.SearchResult row in searchResults)
                    {
                        // Users without the attribute leave this empty and are skipped. Only the
                        // first value of a multi-valued attribute is kept.
                        string ADResultArray = "";

                        if (row.Properties.Contains("departmentNumber"))
                        {
                            ADResultArray = row.Properties["departmentNumber"][0].ToString();
                        }

                        if (ADResultArray != "")
                        {
                            // The linear Contains keeps one copy of each value. Values 42, 42 and
                            // 7 on three users yield 42 and 7.
                            if (!ADResultArrayList.Contains(ADResultArray))
                            {
                                ADResultArrayList.Add(ADResultArray);
                            }
                        }
                    }
                }
                root.Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreachable domain, ends up here. Values gathered before
                // it are still listed on completion.
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            // The sort compares strings, not numbers, so 9 and 10 are listed as 10 then 9.
            ADResultArrayList.Sort();
            foreach (string item in ADResultArrayList) { listBox1.Items.Add(item); }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) { }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            backgroundWorker.RunWorkerAsync();        
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow Main = (MainWindow)System.Windows.Application.Current.MainWindow;
            // With no selection the dialog stays open so the user can choose again.
            if (listBox1.SelectedItem != null)
            {
                Main.textBoxTemplate1ADdepartmentNumber.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an Item");
            }
        }

        private System.ComponentModel.BackgroundWorker backgroundWorker;
    }
}
