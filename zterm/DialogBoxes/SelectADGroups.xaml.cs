/*
 * Builds a list of Active Directory group names for the main window. On load, the search-base
 * combo box is filled with the domain root and its top-level containers, and listBox2 is filled
 * with the groups the main window already holds. A search click stores the search type, base and
 * text in fields and starts the background worker. DoWork queries AD and collects group names,
 * which RunWorkerCompleted sorts into listBox1. The user copies picks into listBox2 and removes
 * entries from it, and the OK button replaces the main window's group list with listBox2.
 */
using System.Windows;
using System.Windows.Controls;
using System.DirectoryServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for SelectADGroups.xaml
    /// </summary>
    public partial class SelectADGroups : Window
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Written only by DoWork and read only after it ends, in RunWorkerCompleted; each search
        /// clears it before the worker starts.
        /// </summary>
        List<string> ADResultArrayList = new List<string>();

        /// <summary>
        /// "group" or "user", set from the combo box index at each search; an index other than 0 or
        /// 1 keeps the previous value, and the starting empty value matches no branch in DoWork.
        /// </summary>
        string SearchType = "";
        string SearchUser = "";
        /// <summary>
        /// A distinguished name from the search-base combo box; empty means the domain root.
        /// </summary>
        string SearchBase = "";

        public SelectADGroups()
        {
            InitializeComponent();
            
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private static string EscapeLdapFilterValue(string value)
        {
            // The backslash is replaced first so the backslashes added for the other characters
            // are not escaped again: "a(b" becomes "a\28b". The asterisk is left as it is, so a *
            // typed in the text still acts as a wildcard.
            return value.Replace("\\", "\\5c").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try {
                DirectoryEntry rootdse = new DirectoryEntry("LDAP://RootDSE");
                String domain = rootdse.Properties["defaultNamingContext"].Value.ToString();
                DirectoryEntry de = new DirectoryEntry("LDAP://" + domain);

                if (SearchBase != "")
                {
                    de = new DirectoryEntry("LDAP://" + SearchBase);
                }

                DirectorySearcher deSearch = new DirectorySearcher(de);
                // 99999 asks for more than the default limit; paging keeps the server's own
                // per-query limit from cutting the result short.
                deSearch.SizeLimit = 99999;
                deSearch.PageSize = 1000;
                deSearch.CacheResults = false;
                // Asks the server to return results ordered by cn; RunWorkerCompleted sorts the
                // list again in any case.
                deSearch.Sort = new SortOption("cn", SortDirection.Ascending);
                if (SearchUser == "" && SearchType == "group")
                {
                    SearchResultCollection results = null; deSearch.Filter = "(&(objectClass=group))";
                    results = deSearch.FindAll();
                    foreach (SearchResult sr in results)
                    {
                        string adgroup = sr.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(adgroup);
                    }
                }

                // For the text "sales" the filter is "(&(objectClass=group)(CN=*sales*))", so any
                // group whose cn contains it is matched.
                if (SearchUser != "" && SearchType == "group")
                {
                    SearchResultCollection results = null; deSearch.Filter = "(&(objectClass=group)(CN=*" + EscapeLdapFilterValue(SearchUser) + "*))";
                    results = deSearch.FindAll();
                    foreach (SearchResult sr in results)
                    {
                        string adgroup = sr.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(adgroup);
                    }
                }
                
                // With the user type and no text, this gives the same list of every group as the
                // empty group search.
                if (SearchUser == "" && SearchType == "user")
                {
                    SearchResultCollection results = null; deSearch.Filter = "(&(objectClass=group))";
                    results = deSearch.FindAll();
                    foreach (SearchResult sr in results)
                    {
                        string adgroup = sr.Properties["cn"][0].ToString();
                        ADResultArrayList.Add(adgroup);
                    }
                }
                
                if (SearchUser != "" && SearchType == "user")
                {
                    // An exact account name is tried first. Otherwise FindOne takes only the first
                    // match, so a partial name that fits several accounts shows the groups of just
                    // one of them.
                    SearchResult result = null; deSearch.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(SearchUser) + "))";
                    result = deSearch.FindOne();
                    if (result == null)
                    {
                        deSearch.Filter = "(&(objectClass=user)(SamAccountName=*" + EscapeLdapFilterValue(SearchUser) + "*))";
                        result = deSearch.FindOne();
                    }
                    // If no account matches either filter, no groups are added and the list stays
                    // empty.
                    if (result != null)
                    {
                        DirectoryEntry mem = result.GetDirectoryEntry();
                        // An account in no groups has no memberOf value, so the property is
                        // checked before it is read.
                        if (mem.Properties.Contains("memberOf"))
                        {
                            PropertyValueCollection pvc = mem.Properties["memberOf"];
                            foreach (String group in pvc)
                            {
                                // Each memberOf value is a group's distinguished name, so the
                                // group is bound directly to read its cn.
                                DirectoryEntry gDE = new DirectoryEntry("LDAP://" + group);
                                string adgroup = gDE.Properties["cn"][0].ToString();
                                ADResultArrayList.Add(adgroup);

                            }

                        }
                    }

                }
                

                de.Close();
                rootdse.Close();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation); }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
         

            buttonSearch.IsEnabled = true;

            // The result list is only touched here, after the worker has finished, so the UI
            // thread and the worker never use it at once.
            ADResultArrayList.Sort();
            
            foreach (string s in ADResultArrayList)
            {

                listBox1.Items.Add(s);

            }
           
            
          
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }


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

            // No selected base leaves SearchBase empty, and DoWork then searches from the domain
            // root.
            SearchBase = comboBoxSearchBase.SelectedItem != null ? comboBoxSearchBase.SelectedItem.ToString() : "";
            SearchUser = textBoxGroupName.Text.ToString();

            backgroundWorker.RunWorkerAsync();



        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow w2 = (MainWindow)System.Windows.Application.Current.MainWindow;
            w2.listBoxADgroups.Items.Clear();

            // Blank entries are skipped, so the main window gets only real group names.
            foreach (string adgroup in listBox2.Items)
            {
                if (String.IsNullOrWhiteSpace(adgroup))
	            {
            		continue;
	            }
                else
                w2.listBoxADgroups.Items.Add(adgroup);
            }

            SortDescription sd = new SortDescription();
            sd.Direction = ListSortDirection.Ascending;
            // A SortDescription with no property name sorts the items by their own value, here the
            // group name strings.
            w2.listBoxADgroups.Items.SortDescriptions.Add(sd);

           

            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Get Root Domain Info
                DirectoryEntry rootdse = new DirectoryEntry("LDAP://RootDSE");
                String domain = rootdse.Properties["defaultNamingContext"].Value.ToString();
                DirectoryEntry de = new DirectoryEntry("LDAP://" + domain);

                //Find Containers and Organizational Units
                DirectorySearcher deSearch = new DirectorySearcher(de);
                deSearch.Filter = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";
                deSearch.SizeLimit = System.Int32.MaxValue;
                deSearch.PageSize = System.Int32.MaxValue;
                // Only containers directly under the domain root are listed; an organizational
                // unit nested inside another does not appear as a base.
                deSearch.SearchScope = SearchScope.OneLevel;

                //Set first item as Root Domain
                comboBoxSearchBase.Items.Add(domain);

                foreach (SearchResult result in deSearch.FindAll())
                {
                    string name = result.Properties["distinguishedName"][0].ToString();
                    comboBoxSearchBase.Items.Add(name);
                }

                deSearch.Dispose();
                de.Dispose();


                //Populate Listbox 2 with Current Groups in List
                MainWindow w2 = (MainWindow)System.Windows.Application.Current.MainWindow;
                foreach (string adgroup in w2.listBoxADgroups.Items)
                {
                    // Blank names and repeats from the main window are skipped, so listBox2 holds
                    // each group once.
                    if (!String.IsNullOrWhiteSpace(adgroup) && !listBox2.Items.Contains(adgroup))
                    {
                        listBox2.Items.Add(adgroup);
                    }

                }

            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation); }
          

        }

        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {
            foreach (string adgroup in listBox1.SelectedItems )
            {

                // A group already in listBox2 is not added again, so adding the same pick twice
                // changes nothing.
                if (!listBox2.Items.Contains(adgroup))
                {
                    listBox2.Items.Add(adgroup);
                }
                      
            }
            SortDescription sd = new SortDescription();
            sd.Direction = ListSortDirection.Ascending;
            listBox2.Items.SortDescriptions.Add(sd);
          

            // Clearing the selection leaves listBox1 ready for the next set of picks.
            listBox1.SelectedItems.Clear();
        }

        private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
        {
            // Each removal drops the item from SelectedItems, so index 0 moves on to the next
            // selected item. A foreach over SelectedItems would fail, because the collection
            // changes while it is being read.
            while (listBox2.SelectedItems.Count > 0)
            {
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
            }

        }
    }
}
