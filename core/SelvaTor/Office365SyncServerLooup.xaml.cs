/*
 * Lets the user find Active Directory computer objects whose common name contains typed text, and
 * pick one of them. A search click records the text and starts the BackgroundWorker. Its DoWork
 * reads the domain naming context from RootDSE, queries computer objects, and passes back through
 * e.Result either the list of cn values or the caught exception. RunWorkerCompleted runs back on
 * the UI thread, where it either shows the exception's message or fills the list, then hides the
 * progress indicators. Confirming a selection stores it in SelectedValue, sets SelectionConfirmed
 * and closes the window, so a caller reads both after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.DirectoryServices;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Office365SyncServerLookup.xaml
    /// </summary>
    public partial class Office365SyncServerLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Set by DoWork on the worker thread and cleared in RunWorkerCompleted; together with
        /// IsBusy it keeps a second search from starting.
        /// </summary>
        private bool SearchInProgress;
        /// <summary>
        /// Copied from the text box on each click and read by DoWork, because WPF controls cannot
        /// be read from the worker thread.
        /// </summary>
        private string searchServerName = null;

        /// <summary>
        /// SelectedValue is set, and SelectionConfirmed set to true, only in button1_Click.
        /// </summary>
        public string SelectedValue { get; set; }
        public bool SelectionConfirmed { get; set; }

        public Office365SyncServerLookup()
        {
            this.InitializeComponent();
            // The worker comes from the window's resources rather than being created here;
            // FindResource throws if no resource has this key.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // The indicators appear and the list is cleared on every click, even when the guard
            // below starts no new search.
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Visibility = System.Windows.Visibility.Visible;

            listBox1.Items.Clear();

            searchServerName = textBox1.Text;

            // If a search is already running, no new one starts, so the list ends up showing that
            // search's results.
            if (!SearchInProgress && !backgroundWorker.IsBusy)
            {
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Writes each character that has meaning in an LDAP filter value as a backslash and two
        /// hex digits, so typed text matches literally; for example web*01 becomes web\2a01. All
        /// other characters pass through unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            StringBuilder escaped = new StringBuilder();

            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append(@"\5c"); break;
                    case '*': escaped.Append(@"\2a"); break;
                    case '(': escaped.Append(@"\28"); break;
                    case ')': escaped.Append(@"\29"); break;
                    case '\0': escaped.Append(@"\00"); break;
                    default: escaped.Append(c); break;
                }
            }

            return escaped.ToString();
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SearchInProgress = true;

            try
            {
                // prepare DirectorySearcher
                string Filter = @"(&(objectClass=computer))";

                // With no name, or only whitespace, every computer object in the domain matches.
                if (!String.IsNullOrWhiteSpace(searchServerName))
                {
                    // The escaped name is wrapped in wildcards for a substring match, so typing
                    // sql gives (&(objectClass=computer)(cn=*sql*)).
                    Filter = @"(&(objectClass=computer)(cn=*" + EscapeLdapFilterValue(searchServerName) + "*))";
                }

                // identify domain DN
                string defaultNamingContext = null;
                using (DirectoryEntry root = new DirectoryEntry(@"LDAP://RootDSE"))
                {
                    // RootDSE reports the distinguished name of the domain, which is used below as
                    // the search base; if anything here throws, the catch reports it.
                    defaultNamingContext = root.Properties["defaultNamingContext"].Value.ToString();
                }

                IList<string> computerList = new List<string> { };

                using (DirectoryEntry rootOU = new DirectoryEntry(@"LDAP://" + defaultNamingContext))
                {
                    DirectorySearcher search = new DirectorySearcher(rootOU);
                    search.SearchRoot = rootOU;
                    search.Filter = Filter;
                    search.PropertiesToLoad.Add("cn");
                    // Asks for at most 9999 entries, so matches beyond that are not listed.
                    search.SizeLimit = 9999;

                    SearchResultCollection allUsers = null;

                    allUsers = search.FindAll();

                    if (allUsers != null)
                    {
                        foreach (SearchResult entry in allUsers)
                        {
                            // Only cn is loaded; entries without it are skipped, and only its
                            // first value is taken.
                            if(entry.Properties.Contains("cn"))
                            {
                                computerList.Add(entry.Properties["cn"][0].ToString());
                            }
                        }
                    }
                }

                e.Result = computerList;
            }
            catch (Exception ex)
            {
                // Catching here leaves e.Error unset; otherwise reading e.Result in
                // RunWorkerCompleted would throw the wrapped exception.
                e.Result = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread, so it may touch controls. Exactly one of the two type checks
        /// matches, because DoWork always sets either a list or an exception.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SearchInProgress = false;

            if (e.Result is Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message);
            }

            if (e.Result is IList<string>)
            {
                refreshManagers((IList<string>)e.Result);
            }

            textBlock2.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void refreshManagers(IList<string> computers)
        {
            // Replaces the list contents with the computers found; an empty result leaves the box
            // empty.
            listBox1.Items.Clear();

            foreach (string computer in computers)
            {
                listBox1.Items.Add(computer);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }


        /// <summary>
        /// The progress indicators start hidden and are shown only from a search click until that
        /// search completes.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Confirms the highlighted computer name; with nothing selected the window stays open and
        /// shows a message.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                SelectedValue = listBox1.SelectedItem.ToString();
                SelectionConfirmed = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }

    }
}
