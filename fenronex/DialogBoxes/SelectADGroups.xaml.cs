using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows;

namespace FenroNex.DialogBoxes {
    /// <summary>
    /// This code is for the following purposes:
    /// 1. Query groups and users from Active Directory
    /// 2. Add groups to MainWindow.listBoxTemplate1SelectedGroups
    /// </summary>
    public partial class SelectADGroups : Window {
        /// <summary>
        /// Taken from the window resources so the worker's handlers are the ones wired up in the
        /// XAML.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Initialize our result list
        /// </summary>
        List<string> ADResultArrayList = new List<string>();
        /// <summary>
        /// Set on the UI thread before every run and only read by the worker, so changing them
        /// mid-search has no effect until the next run.
        /// </summary>
        string SearchType = "";     //group or user
        string SearchUser = "";     //empty if none specified
        string SearchBase = "";     //Domain or one of the OUs

        /// <summary>
        /// This code initializes all the main elements.
        /// </summary>
        public SelectADGroups() {
            InitializeComponent();
            // The constructor must look the worker up after InitializeComponent, because the
            // resource only exists once the XAML is loaded.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private static string EscapeLdapFilterValue(string value) {
            // Backslash is replaced first; otherwise the backslashes added for the parentheses
            // would be escaped again. For example, "a(b" becomes "a\28b". An asterisk is left as
            // it is, so a typed "*" still acts as a wildcard inside the filter.
            return value.Replace("\\", "\\5c").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }

        /// <summary>
        /// This code is for the following purpose:
        /// 1. Query Active Directory Groups and/or Users
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                // RootDSE supplies the default naming context, so the domain root is found without
                // a hard-coded name.
                DirectoryEntry entry = new DirectoryEntry("LDAP://RootDSE");
                String domainName = entry.Properties["defaultNamingContext"].Value.ToString();
                DirectoryEntry root = new DirectoryEntry("LDAP://" + domainName);

                //also search in OUs
                if (this.SearchBase != "") {
                    // A chosen search base replaces the domain root entirely. The entry created
                    // above is then never closed.
                    root = new DirectoryEntry("LDAP://" + this.SearchBase);
                }

                DirectorySearcher dSearcher = new DirectorySearcher(root);
                // This limit is an upper bound only; paging below keeps the directory's own
                // per-query limit from cutting the result short.
                dSearcher.SizeLimit = 99999;    //up to 99,999 entries in SearchResultCollection
                dSearcher.PageSize = Int32.MaxValue;
                dSearcher.CacheResults = false;    //improving performance, should be false for large amount of results
                // Server-side sort by cn. The list is sorted again on completion because memberOf
                // results do not pass through this searcher.
                dSearcher.Sort = new SortOption("cn", SortDirection.Ascending);
                SearchResult sResult;
                string ADEntity;

                //Search Group - empty user field
                if (SearchUser == "" && SearchType == "group") {
                    SearchResultCollection results = null;
                    dSearcher.Filter = "(&(objectClass=group))";
                    results = dSearcher.FindAll();

                    foreach (SearchResult result in results) {
                        sResult = (SearchResult)result;
                        // Reads only the first cn value. A result without cn throws, and the catch
                        // below then ends the whole search.
                        ADEntity = sResult.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(ADEntity);
                    }
                }

                //Search Group - With User Field
                if (SearchUser != "" && SearchType == "group") {
                    SearchResultCollection results = null;
                    // Matches cn containing the text anywhere, so "sales" also finds
                    // "presales-team".
                    dSearcher.Filter = "(&(objectClass=group)(CN=*" + EscapeLdapFilterValue(SearchUser) + "*))";
                    results = dSearcher.FindAll();

                    foreach (SearchResult result in results) {
                        sResult = (SearchResult)result;
                        ADEntity = sResult.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(ADEntity);
                    }
                }

                //User search - empty User field lists all groups
                if (SearchUser == "" && SearchType == "user") {
                    SearchResultCollection results = null;
                    dSearcher.Filter = "(&(objectClass=group))";
                    results = dSearcher.FindAll();

                    foreach (SearchResult result in results) {
                        sResult = (SearchResult)result;
                        ADEntity = sResult.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(ADEntity);
                    }
                }

                //User search - All groups the user is a member of
                if (SearchUser != "" && SearchType == "user") {
                    SearchResult result = null;
                    // An exact account name is tried first. Otherwise the user name is wildcarded
                    // on both sides and FindOne is used, so if several accounts match, only one of
                    // them has its groups listed.
                    dSearcher.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(SearchUser) + "))";
                    result = dSearcher.FindOne();
                    if (result == null) {
                        dSearcher.Filter = "(&(objectClass=user)(SamAccountName=*" + EscapeLdapFilterValue(SearchUser) + "*))";
                        result = dSearcher.FindOne();
                    }

                    if (result != null) {
                        DirectoryEntry directoryEntryUser = result.GetDirectoryEntry();

                        // Users with no memberOf value give an empty result rather than an error.
                        // The primary group is not stored in memberOf, so it is never listed here.
                        if (directoryEntryUser.Properties.Contains("memberOf")) {
                            System.DirectoryServices.PropertyValueCollection memberof = directoryEntryUser.Properties["memberOf"];

                            foreach (string dn in memberof) {
                                // Binds once per group to read its cn, so a user in many groups
                                // costs one extra directory round trip each.
                                DirectoryEntry group = new DirectoryEntry("LDAP://" + dn);
                                ADEntity = group.Properties["cn"][0].ToString();
                                ADResultArrayList.Add(ADEntity);
                            }
                        }
                    }
                }

                root.Close();
                entry.Close();
            } catch (Exception ex) {
                // This runs on the worker thread. RunWorkerCompleted still fires afterwards, so
                // the search button is re-enabled even after an error.
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            buttonSearch.IsEnabled = true;

            //sort the resultarraylist
            ADResultArrayList.Sort();

            //Fill our ListBox Items with the ArrayList
            foreach (var item in ADResultArrayList) {
                listBox1.Items.Add(item);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {

        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e) {
            // Any index other than 0 or 1 leaves SearchType as it was from the previous search.
            if (comboBoxSearchType.SelectedIndex == 0) {
                this.SearchType = "group";
            }
            if (comboBoxSearchType.SelectedIndex == 1) {
                this.SearchType = "user";
            }

            //Reset Result ListBox and ArrayList
            ADResultArrayList.Clear();
            // Clearing the list before the run matters: the worker only appends, so old results
            // would otherwise stay mixed in.
            listBox1.Items.Clear();

            //Disable the search button so the user can't click it again
            buttonSearch.IsEnabled = false;

            //Search Base field
            this.SearchBase = comboBoxSearchBase.SelectedItem != null ? comboBoxSearchBase.SelectedItem.ToString() : "";

            //User Search Field
            this.SearchUser = textBoxGroupName.Text.ToString();

            // Throws if a run is still busy. Disabling the button above is what prevents that.
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            // Assumes the application's main window is a MainWindow; the cast throws otherwise.
            MainWindow mw = (MainWindow)Application.Current.MainWindow;

            //Clear the Selected Groups ListBox
            mw.listBoxTemplate1SelectedGroups.Items.Clear();

            //Add the selected groups to the Selected Groups List in MainWindow
            foreach (string item in listBox2.Items) {
                //avoid whitespaces
                if (string.IsNullOrWhiteSpace(item)) {
                    continue;
                }
                mw.listBoxTemplate1SelectedGroups.Items.Add(item);
            }
            // With no property name set, the sort compares the items themselves, which are the
            // group name strings.
            SortDescription sd = new SortDescription();
            sd.Direction = ListSortDirection.Ascending;
            mw.listBoxTemplate1SelectedGroups.Items.SortDescriptions.Add(sd);

            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                //Locate the root container
                DirectoryEntry entry = new DirectoryEntry("LDAP://RootDSE");
                String domainName = entry.Properties["defaultNamingContext"].Value.ToString();
                DirectoryEntry root = new DirectoryEntry("LDAP://" + domainName);
                DirectorySearcher dSearcher = new DirectorySearcher(root);

                //Search for all organizational units and containers
                dSearcher.Filter = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";
                // These values effectively lift the limits. A non-zero PageSize turns on paged
                // search, so results are not capped by the server's single-page limit.
                dSearcher.SizeLimit = Int32.MaxValue;
                dSearcher.PageSize = Int32.MaxValue;
                // OneLevel lists only the direct children of the domain root; nested OUs cannot be
                // chosen as a search base.
                dSearcher.SearchScope = SearchScope.OneLevel;
                // The domain itself is always the first entry, so a whole-domain search stays
                // available.
                comboBoxSearchBase.Items.Add(domainName);

                foreach (SearchResult sr in dSearcher.FindAll()) {
                    String ouPath = sr.Properties["distinguishedName"][0].ToString();
                    comboBoxSearchBase.Items.Add(ouPath);
                }

                //dispose
                dSearcher.Dispose();
                root.Dispose();

                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                //Add the selected Groups in MainWindow to listBox2 in AD Select Groups Window
                foreach (string item in mw.listBoxTemplate1SelectedGroups.Items) {
                    // Skips blanks and duplicates that may already be in the main window's list.
                    if (!string.IsNullOrWhiteSpace(item) && !listBox2.Items.Contains(item)) {
                        listBox2.Items.Add(item);
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void buttonADD_Click(object sender, RoutedEventArgs e) {
            //Add the selected Group to listBox2
            foreach (string item in listBox1.SelectedItems) {
                //avoid duplicates
                if (!listBox2.Items.Contains(item)) {
                    listBox2.Items.Add(item);
                }
            }
            //sort the listbox items
            SortDescription sd = new SortDescription();
            sd.Direction = ListSortDirection.Ascending;
            listBox2.Items.SortDescriptions.Add(sd);

            // Clear selected items on ListBox 1
            listBox1.SelectedItems.Clear();
        }
        private void buttonREMOVE_Click(object sender, RoutedEventArgs e) {
            //Remove Selected Group
            while (listBox2.SelectedItems.Count > 0) {
                // Always removes the first selected item. Removing it also drops it from
                // SelectedItems, so the loop ends; iterating the collection with foreach while
                // removing would throw.
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
            }
        }
    }
}
