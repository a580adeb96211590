/*
 * Gathers the distinct employeeType values found on directory user objects so one can be picked
 * for the main window. Loading the window starts the background worker. DoWork searches from the
 * domain's default naming context on a worker thread and collects values into ADResultArrayList.
 * RunWorkerCompleted hides the progress indicators and fills listBox1 with the sorted values.
 * Pressing button1 writes the selected value into the main window's employeeType box and closes.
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
    /// Interaction logic for ActiveDirectoryemployeeTypeLookup.xaml
    /// </summary>
    public partial class ActiveDirectoryemployeeTypeLookup : System.Windows.Window
    {
        #region Constructor and Class variable  
        public ActiveDirectoryemployeeTypeLookup()
        {
            InitializeComponent();
            // FindResource throws if the window has no resource keyed backgroundWorker, so the
            // constructor depends on that key.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        #endregion

        /// <summary>
        /// Filled by the worker thread and read only once the worker has completed. Contains checks
        /// against it drop repeated values.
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
                searcher.PropertiesToLoad.Add("employeeType");
                // At most 9999 users are returned. Results arrive in pages of 1000.
                searcher.SizeLimit = 9999;
                searcher.PageSize = 1000;
                System.DirectoryServices.SearchResultCollection searchResults = null;
                
                searchResults = searcher.FindAll();

                if (searchResults != null)
                {
                    foreach (System.DirectoryServices.SearchResult row in searchResults)
                    {
                        // Stays empty when a user has no employeeType, and empty values never
                        // enter the list. Only the attribute's first value is read.
                        string ADResultArray = "";

                        if (row.Properties.Contains("employeeType"))
                        {
                            ADResultArray = row.Properties["employeeType"][0].ToString();
                        }

                        if (ADResultArray != "")
                        {
                            // Repeats are skipped: users typed Staff, Staff and Contractor give
                            // two entries.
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
                // Errors from binding or searching are shown here. Anything already collected is
                // still displayed when the worker completes.
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            // String ordering puts Contractor before Staff, and 10 before 9.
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
            // Without a selection the user is prompted and the dialog remains open.
            if (listBox1.SelectedItem != null)
            {
                Main.textBoxTemplate1ADemployeeType.Text = listBox1.SelectedItem.ToString();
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
