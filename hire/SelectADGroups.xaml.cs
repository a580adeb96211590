/*
 * Lets the user search Active Directory for group names and build a chosen list that is written
 * back to the main window. On load it fills the search-base combo with the domain's distinguished
 * name plus its first-level OUs and containers, and copies the main window's current groups into
 * listBox2. Search copies the combo and text box values into fields, then starts a
 * BackgroundWorker whose DoWork queries the directory into ADResultArrayList. RunWorkerCompleted,
 * on the UI thread, sorts that list into listBox1. Add and Remove move names between the two
 * boxes, and button1 replaces the main window's groups with listBox2 and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class SelectADGroups : Window
    {
        /// <summary>
        /// Filled on the worker thread and read only in RunWorkerCompleted. It is cleared before
        /// each search, so results never accumulate across runs.
        /// </summary>
        private List<string> ADResultArrayList = new List<string>();
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Names joined with a trailing comma, e.g. "A,B,". It starts null, which concatenation
        /// treats as empty.
        /// </summary>
        public string ADSelectedList;
        /// <summary>
        /// Either "group" or "user", taken from comboBoxSearchType. If neither index is selected it
        /// keeps its previous value, which is "" on the first search; then none of DoWork's four
        /// queries runs and the results stay empty.
        /// </summary>
        private string SearchType = "";
        private string SearchUser = "";
        private string SearchBase = "";


        public SelectADGroups()
        {
            this.InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        /// <summary>
        /// Replaces backslash, parentheses and NUL with backslash-hex escapes, as LDAP filter
        /// strings require, so they are matched literally. For example, "a(b)" becomes "a\28b\29".
        /// An asterisk is left alone, so a typed * still acts as a wildcard.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\0':
                        sb.Append("\\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }


        /// <summary>
        /// Runs on the worker thread. SearchUser and SearchType select exactly one of the four
        /// branches below.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DirectoryEntry domainEntry = AdUtil.getDomainDirectoryEntry();
                if (SearchBase != "")
                {
                    domainEntry = new DirectoryEntry("LDAP://" + SearchBase);
                }

                DirectorySearcher searcher = new DirectorySearcher(domainEntry);
                searcher.SizeLimit = 99999;
                // A PageSize turns on paged results, so more than one server page can be returned;
                // SizeLimit caps the total.
                searcher.PageSize = 1000;
                searcher.CacheResults = false;
                // This server-side sort covers only this searcher's results. The user branch reads
                // groups from memberOf instead, and RunWorkerCompleted sorts everything again
                // anyway.
                searcher.Sort = new SortOption("cn", SortDirection.Ascending);

                //List all AD Groups
                if ((SearchUser == "") && (SearchType == "group"))
                {
                    SearchResultCollection Gresults = null;
                    searcher.Filter = ("(&(objectClass=group))");
                    Gresults = searcher.FindAll();

                    foreach (SearchResult Gresult in Gresults)
                    {
                        // Each result is expected to carry cn. A result without one throws, the
                        // catch shows the message, and names gathered before it are still listed
                        // on completion.
                        string cn = Gresult.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(cn);
                    }
                }

                //List all AD Groups with a certain name
                if ((SearchUser != "") && (SearchType == "group"))
                {
                    SearchResultCollection Gresults = null;
                    // This is a contains match. For example, the text "sales" gives
                    // (&(objectClass=group)(CN=*sales*)).
                    searcher.Filter = ("(&(objectClass=group)(CN=*" + escapeLdapFilterValue(SearchUser) + "*))");
                    Gresults = searcher.FindAll();

                    foreach (SearchResult Gresult in Gresults)
                    {
                        string cn = Gresult.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(cn);
                    }
                }

                //List all AD Groups
                if ((SearchUser == "") && (SearchType == "user"))
                {
                    // With no user name, user mode lists every group, using the same query as the
                    // empty group search.
                    SearchResultCollection Uresults = null;
                    searcher.Filter = ("(&(objectClass=group))");
                    Uresults = searcher.FindAll();

                    foreach (SearchResult Uresult in Uresults)
                    {
                        string cn = Uresult.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(cn);
                    }
                }

                //List Groups from user
                if ((SearchUser != "") && (SearchType == "user"))
                {
                    SearchResult result = null;

                    LoggerSimple.LogInfo("Searching for groups by user: (&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(SearchUser) + "))");

                    searcher.Filter = ("(&(objectClass=user)(SamAccountName=" + escapeLdapFilterValue(SearchUser) + "))");

                    result = searcher.FindOne();
                    // An exact account name is tried first; otherwise the first account whose
                    // name contains the text is taken.
                    if (result == null)
                    {
                        searcher.Filter = ("(&(objectClass=user)(SamAccountName=*" + escapeLdapFilterValue(SearchUser) + "*))");
                        result = searcher.FindOne();
                    }
                    // When no account matches, the list stays empty and no message is shown.
                    if (result != null)
                    {
                        DirectoryEntry Entry = result.GetDirectoryEntry();
                        if (Entry.Properties.Contains("memberOf"))
                        {
                            // memberOf holds group distinguished names. Each one is bound on its
                            // own to read its cn, which costs one directory request per group.
                            System.Collections.CollectionBase groups = Entry.Properties["memberOf"];
                            foreach (string group in groups)
                            {
                                DirectoryEntry gpEntry = new DirectoryEntry("LDAP://" + group);
                                string name = gpEntry.Properties["cn"][0].ToString();
                                LoggerSimple.LogInfo("Found group: " + name);
                                ADResultArrayList.Add(name);
                            }
                        }
                    }
                }
                

                // Dispose Objects
                domainEntry.Close();
            }
            catch (Exception ex)
            {
                // The exception does not reach RunWorkerCompleted, so that handler still runs,
                // re-enables Search and lists whatever was collected.
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Sort uses the default culture-aware string comparison.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonSearch.IsEnabled = true;
            //Sort
            ADResultArrayList.Sort();

            foreach (string value in ADResultArrayList)
            {
                listBox1.Items.Add(value);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// The fields are set before RunWorkerAsync, so DoWork reads the values from the moment of
        /// the click. Disabling Search keeps a second RunWorkerAsync from being called while the
        /// worker is busy, which would throw.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {

            if (comboBoxSearchType.SelectedIndex == 0)
            {
                SearchType = "group";
            }
            if (comboBoxSearchType.SelectedIndex == 1)
            {
                SearchType = "user";
            }

            ADResultArrayList.Clear();
            listBox1.Items.Clear();
            buttonSearch.IsEnabled = false;

            // No selection gives "", which means the domain root.
            SearchBase = comboBoxSearchBase.SelectedItem != null ? comboBoxSearchBase.SelectedItem.ToString() : "";
            SearchUser = textBoxGroupName.Text.ToString();
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)App.Current.MainWindow;

            mainWindow.listBoxTemplate1AdSelectedGroups.Items.Clear();

            // Whitespace-only names are skipped. The main window's list is replaced, not merged.
            foreach (string value in listBox2.Items)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    mainWindow.listBoxTemplate1AdSelectedGroups.Items.Add(value);
                    ADSelectedList = ADSelectedList + value + ",";
                }
            }

            // With no PropertyName set, the items are sorted by their own string values.
            SortDescription sd = new SortDescription();
            sd.Direction = System.ComponentModel.ListSortDirection.Ascending;

            mainWindow.listBoxTemplate1AdSelectedGroups.Items.SortDescriptions.Add(sd);

            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                String DefaultSearchBase;
                // The domain's own distinguished name goes first in the combo, so choosing it
                // searches from the root explicitly.
                DefaultSearchBase = DefaultSearchBase = AdUtil.getDNForDomain();
                DirectoryEntry Entry = AdUtil.getDomainDirectoryEntry();

                // Samples OU's
                DirectorySearcher Searcher = new DirectorySearcher(Entry);
                Searcher.Filter = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";
                Searcher.SizeLimit = int.MaxValue;
                Searcher.PageSize = int.MaxValue;
                // OneLevel returns only direct children of the domain root, not nested OUs.
                Searcher.SearchScope = SearchScope.OneLevel;

                comboBoxSearchBase.Items.Add(DefaultSearchBase);

                foreach (SearchResult container in Searcher.FindAll())
                {
                    string adpath = container.Properties["distinguishedName"][0].ToString();
                    comboBoxSearchBase.Items.Add(adpath);
                }

                // Dispose Objects
                Searcher.Dispose();
                Entry.Dispose();

                // This restore shares the try above, so a directory failure while loading search
                // bases also skips copying the preselected groups.
                MainWindow mainWindow = (MainWindow)App.Current.MainWindow;

                foreach (string value in mainWindow.listBoxTemplate1AdSelectedGroups.Items)
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        if (!listBox2.Items.Contains(value))
                        {
                            listBox2.Items.Add(value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Matching is by exact string, so an already chosen name is not added twice.
        /// </summary>
        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {
            foreach (string value in listBox1.SelectedItems)
            {
                if (!listBox2.Items.Contains(value))
                {
                    listBox2.Items.Add(value);
                }
            }

            SortDescription sd = new SortDescription();
            sd.Direction = System.ComponentModel.ListSortDirection.Ascending;

            // Each click adds another identical SortDescription; they all sort the same way, so
            // the order is unaffected.
            listBox2.Items.SortDescriptions.Add(sd);

            listBox1.SelectedItems.Clear();
        }

        private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
        {
            // The first selected item is removed over and over because each removal shrinks
            // SelectedItems; a foreach over that changing collection would throw.
            while (listBox2.SelectedItems.Count > 0)
            {
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
            }
        }
    }
}
