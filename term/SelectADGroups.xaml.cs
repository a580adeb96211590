/*
 * Lets the user browse Active Directory and build a list of group names that is written back to
 * the main window. Searches run on a BackgroundWorker taken from the XAML resources.
 * buttonSearch_Click copies the search type, text and base into fields and disables its button;
 * DoWork queries the directory into ADResultArrayList; RunWorkerCompleted sorts that list into
 * listBox1 and re-enables the button. Results are moved into listBox2, which starts with the main
 * window's groups, and button1 replaces the main window's group list with listBox2's contents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.DirectoryServices;
using System.Linq;

namespace SelvaTor
{
    public partial class SelectADGroups : Window
    {
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Filled on the worker thread and read only after the worker completes; buttonSearch_Click
        /// clears it before each run.
        /// </summary>
        List<string> ADResultArrayList = new List<string>();
        /// <summary>
        /// Either "group" or "user"; any other value matches no branch in DoWork, so a search
        /// returns nothing.
        /// </summary>
        string SearchType = "";
        string SearchUser = "";
        /// <summary>
        /// Distinguished name of the container to search under; empty means the domain root from
        /// AdUtil.
        /// </summary>
        string SearchBase = "";

        public SelectADGroups()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        //AD query. Gets groups for user or user for group.
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {


                DirectoryEntry d = AdUtil.getDomainDirectoryEntry();
                // A chosen search base replaces the domain entry with an LDAP path built from its
                // distinguished name.
                if (SearchBase != "")
                {

                    d = new DirectoryEntry("LDAP://" + SearchBase);
                }

                DirectorySearcher searcher = new DirectorySearcher(d);

                searcher.SizeLimit = 99999;
                // A nonzero PageSize makes the searcher fetch results in pages of 1000, with
                // SizeLimit capping the total at 99999 entries.
                searcher.PageSize = 1000;
                searcher.CacheResults = false;

                //sort the results
                searcher.Sort = new SortOption("cn", SortDirection.Ascending);

                //Find all groups
                if (SearchUser == "" && SearchType == "group")
                {
                    searcher.Filter = "(&(objectClass=group))";
                    foreach (var o in searcher.FindAll())
                    {
                        string groupname = ((SearchResult)o).Properties["cn"][0].ToString();
                        ADResultArrayList.Add(groupname);

                    }
                }

                //Search for group
                if (SearchUser != "" && SearchType == "group")
                {
                    // The *text* pattern matches any group whose name contains the text, so "adm"
                    // finds both "Admins" and "Sadmin".
                    searcher.Filter = "(&(objectClass=group)(CN=*" + escapeLdapValue(SearchUser) + "*))";
                    foreach (var o in searcher.FindAll())
                    {
                        string groupname = ((SearchResult)o).Properties["cn"][0].ToString();
                        ADResultArrayList.Add(groupname);

                    }
                }

                //Find all users  
                if (SearchUser == "" && SearchType == "user")
                {
                    searcher.Filter = "(&(objectClass=group))";
                    foreach (var o in searcher.FindAll())
                    {
                        string groupname = ((SearchResult)o).Properties["cn"][0].ToString();
                        ADResultArrayList.Add(groupname);

                    }
                }

                //Search for user
                if (SearchUser != "" && SearchType == "user")
                {
                    SearchResult result = null;
                    // An exact account name is tried first; otherwise the first account whose
                    // name contains the text is taken.
                    searcher.Filter = "(&(objectClass=user)(SamAccountName=" + escapeLdapValue(SearchUser) + "))";
                    result = searcher.FindOne();
                    if (result == null)
                    {
                        searcher.Filter = "(&(objectClass=user)(SamAccountName=*" + escapeLdapValue(SearchUser) + "*))";
                        result = searcher.FindOne();
                    }

                    if (result != null)
                    {
                        //memberOf for specific user
                        DirectoryEntry entry = result.GetDirectoryEntry();
                        // memberOf holds distinguished names, so each one is opened as its own
                        // LDAP entry just to read its cn; a user with no memberOf values adds
                        // nothing.
                        if (entry.Properties.Contains("memberOf"))
                        {
                            foreach (string path in entry.Properties["memberOf"])
                            {
                                DirectoryEntry g = new DirectoryEntry("LDAP://" + path);
                                string name = g.Properties["cn"][0].ToString();
                                ADResultArrayList.Add(name);
                            }
                        }
                    }
                }

                d.Close();

            }
            catch (Exception exc)
            {
                // The exception is caught here, so the worker still completes normally and the
                // button is re-enabled with whatever results were gathered before the error.
                MessageBox.Show(exc.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Replaces backslash, parentheses and NUL with a backslash and two hex digits, so those
        /// characters are matched literally inside the filter; every other character, including
        /// '*', passes through unchanged.
        /// </summary>
        private static string escapeLdapValue(string value)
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

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Fill the result list
            buttonSearch.IsEnabled = true;
            ADResultArrayList.Sort();
            foreach (string item in ADResultArrayList)
            {
                listBox1.Items.Add(item);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }


        /// <summary>
        /// Copies the UI inputs into fields before the worker starts, so DoWork never reads
        /// controls. If the type combo has neither index 0 nor 1, SearchType keeps its value from
        /// the previous search, or stays empty on the first, and nothing is found.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            //Check if user want to search for group or user
            if (comboBoxSearchType.SelectedIndex == 0)
            {
                SearchType = "group";
            }

            if (comboBoxSearchType.SelectedIndex == 1)
            {
                SearchType = "user";
            }
            //Clear results
            ADResultArrayList.Clear();
            listBox1.Items.Clear();
            //Disable buttonSearch clicking
            buttonSearch.IsEnabled = false;
            SearchBase = comboBoxSearchBase.SelectedItem == null ? "" : comboBoxSearchBase.SelectedItem.ToString();
            SearchUser = textBoxGroupName.Text.ToString();
            // RunWorkerAsync fails if the worker is still busy; the disabled button prevents a
            // second search until RunWorkerCompleted re-enables it.
            backgroundWorker.RunWorkerAsync();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Add searchbases combobox
                string FQDN = AdUtil.getDNForDomain();
                DirectoryEntry d = AdUtil.getDomainDirectoryEntry();
                DirectorySearcher searcher = new DirectorySearcher(d);
                // The search bases are the domain's own distinguished name followed by the OUs and
                // containers directly beneath it, one level only.
                searcher.Filter = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";
                searcher.SizeLimit = int.MaxValue;
                searcher.PageSize = int.MaxValue;
                searcher.SearchScope = SearchScope.OneLevel;
                comboBoxSearchBase.Items.Add(FQDN);
                foreach (var o in searcher.FindAll())
                {
                    string ou = ((SearchResult)o).Properties["distinguishedName"][0].ToString();
                    comboBoxSearchBase.Items.Add(ou);
                }

                searcher.Dispose();
                d.Dispose();

                //Add groups selected in the main window
                MainWindow mainWin = (MainWindow)Application.Current.MainWindow;
                // Groups already chosen in the main window are copied in, skipping blank and
                // repeated names.
                foreach (string item in mainWin.listBoxADgroups.Items)
                {
                    if (!string.IsNullOrWhiteSpace(item) && !listBox2.Items.Contains(item))
                    {
                        listBox2.Items.Add(item);
                    }

                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }


        //Remove ADgroups.
        private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
        {
                // Each removal shrinks SelectedItems, so the loop keeps taking index 0 instead of
                // enumerating a collection it is modifying.
                while (listBox2.SelectedItems.Count > 0)
                    listBox2.Items.Remove(listBox2.SelectedItems[0]);
        }

        //ADD ADgroups.
        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {
            // Contains keeps listBox2 free of duplicates, and a sort description with an empty
            // property name sorts the strings by their own value.
            foreach (string item in listBox1.SelectedItems)
            {
                if (!listBox2.Items.Contains(item))
                    listBox2.Items.Add(item);
            }

            // Sort the items
            listBox2.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("", System.ComponentModel.ListSortDirection.Ascending));

            // Clear selected listitems after copy
            listBox1.SelectedItems.Clear();

        }

        /// <summary>
        /// Replaces rather than merges the main window's group list, dropping blank entries, then
        /// sorts it the same way as listBox2.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWin = (MainWindow)Application.Current.MainWindow;

            mainWin.listBoxADgroups.Items.Clear();
            foreach (string item in listBox2.Items)
            {
                if (!string.IsNullOrWhiteSpace(item))
                {
                    mainWin.listBoxADgroups.Items.Add(item);
                }
            }

            // Sort the items
            mainWin.listBoxADgroups.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("", System.ComponentModel.ListSortDirection.Ascending));

            Close();
        }


    }
}
