/*
 * Lets the user search Active Directory for computer objects whose common name contains some typed
 * text, and pick one of them. A search click copies the text into a field and starts the
 * background worker. DoWork runs the LDAP query off the UI thread and returns either the list of
 * names or the caught exception through e.Result. RunWorkerCompleted then shows the error or fills
 * the list box, and hides the progress indicators. Confirming a selection stores it in
 * SelectedValue, sets SelectionConfirmed and closes the window so the caller can read both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Management.Automation;



using System.DirectoryServices.AccountManagement;
using System.DirectoryServices;

using System.ComponentModel;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Office365SyncServerLookup.xaml
    /// </summary>
    public partial class Office365SyncServerLookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        /// <summary>
        /// True from the moment a search starts until RunWorkerCompleted clears it; it keeps
        /// RunWorkerAsync from being called while the worker is still busy, which BackgroundWorker
        /// rejects with an exception.
        /// </summary>
        private bool SearchInProgress;
        private string searchServerName;

        public string SelectedValue { get; set; }
        public Boolean SelectionConfirmed { get; set; }

        public Office365SyncServerLookup()
        {
            InitializeComponent();
            this.backgroundWorker = ((System.ComponentModel.BackgroundWorker)(this.FindResource("backgroundWorker")));
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            listBox1.Items.Clear();

            // Copied into a field because DoWork runs on another thread and must not touch the
            // text box; a click during a running search updates this value but starts no second
            // run.
            searchServerName = textBox1.Text;

            if (!SearchInProgress)
            {
                SearchInProgress = true;
                backgroundWorker.RunWorkerAsync();
            }
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        { 
            this.SearchInProgress = true;

            try
            {
                string SearchString = "(&(objectClass=computer))";

                if (!string.IsNullOrWhiteSpace(searchServerName))
                {
                    // For the input sql the filter becomes (&(objectClass=computer)(cn=*sql*)),
                    // which matches any common name containing that text.
                    SearchString = "(&(objectClass=computer)(cn=*" + EscapeLdapFilterValue(searchServerName) + "*))";
                }

                string root = null;
                using (DirectoryEntry ldap = new DirectoryEntry("LDAP://RootDSE"))
                {
                    // The default naming context is the root of the current domain, so the search
                    // below covers the whole domain.
                    root = ldap.Properties["defaultNamingContext"].Value.ToString();
                }

                IList<string> computers = new List<string>();
                using (DirectoryEntry entry = new DirectoryEntry("LDAP://" + root))
                {
                    // Create DirectorySearcher
                    DirectorySearcher ds = new DirectorySearcher(entry);
                    //set search root
                    ds.SearchRoot = entry;

                    //Set filter
                    ds.Filter = SearchString;
                    //load properties
                    ds.PropertiesToLoad.Add("cn");
                    // Caps the number of entries the search returns.
                    ds.SizeLimit = 9999;

                    SearchResultCollection results = null;
                    //Execute search
                    results = ds.FindAll();


                    if (results != null)
                    {
                        foreach (SearchResult searchResult in results)
                        {
                            if (searchResult.Properties.Contains("cn"))
                            {
                                // Only the first cn value is kept, and entries without a cn are
                                // skipped.
                                computers.Add(searchResult.Properties["cn"][0].ToString());
                            }
                        }
                    }
                }
                e.Result = computers;
            }
            catch (Exception ex)
            {
                // The failure is returned rather than rethrown so that RunWorkerCompleted can show
                // its message on the UI thread.
                e.Result = ex;
            }
        }

        private static string EscapeLdapFilterValue(string value)
        {
            // The backslash is replaced first so that the backslashes added by the later
            // replacements are not escaped a second time; for example a*b becomes a\2ab.
            return value
                .Replace("\\", "\\5c")
                .Replace("*", "\\2a")
                .Replace("(", "\\28")
                .Replace(")", "\\29")
                .Replace("\0", "\\00");
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.SearchInProgress = false;

            if (e.Result is Exception)
            {
                System.Windows.MessageBox.Show(((Exception)e.Result).Message);
            }

            if (e.Result is IList<string>)
            {
                refreshManagers((IList<string>)e.Result);
            }

            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
        }

        private void refreshManagers(IList<string> computers)
        {
            listBox1.Items.Clear();

            foreach (string computer in computers)
            {
                listBox1.Items.Add(computer);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
        }

    

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                this.SelectedValue = listBox1.SelectedItem.ToString();
                // Callers check this flag to tell a confirmed pick apart from a window closed any
                // other way.
                this.SelectionConfirmed = true;
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a User");
            }
        }
    }
}
