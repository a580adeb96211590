/*
 * Builds a tree of Active Directory organizational units and containers so the user can pick one
 * and return its distinguished name to the main window. On load it reads the domain's default
 * naming context from RootDSE and searches one level below the domain root for OUs and containers.
 * For each hit it adds a top-level tree item, then GetChildNodes recurses beneath it adding only
 * organizational units. The OK button copies the selected item's header into the main window's OU
 * text box and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.DirectoryServices;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ActiveDirectoryADOULookup.xaml
    /// </summary>
    public partial class ActiveDirectoryADOULookup : Window
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private List<string> ADResultArrayList = new List<string>();

        public ActiveDirectoryADOULookup()
        {
            InitializeComponent();
            // FindResource throws if the XAML resources hold no entry keyed backgroundWorker, so
            // the window cannot be built without it.
            this.backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            //Not used right now
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
        }

        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            //Not used right now
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Connect to Active Directory
                DirectoryEntry adRoot = new DirectoryEntry("LDAP://RootDSE");
                string strADName = adRoot.Properties["defaultNamingContext"].Value.ToString();
                DirectoryEntry de = new DirectoryEntry("LDAP://" + strADName);
                DirectorySearcher deSearch = new DirectorySearcher(de);
                // Only this first level also accepts containers such as CN=Users; deeper levels in
                // GetChildNodes accept organizational units alone.
                deSearch.Filter = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";
                deSearch.SizeLimit = System.Int32.MaxValue;
                deSearch.PageSize = System.Int32.MaxValue;
                // OneLevel returns direct children only; the recursion through GetChildNodes
                // supplies the deeper levels.
                deSearch.SearchScope = SearchScope.OneLevel;

                foreach (SearchResult result in deSearch.FindAll())
                {
                    // The distinguished name serves as both the visible header and the value later
                    // handed back to the main window.
                    string name = result.Properties["distinguishedName"][0].ToString();
                    TreeViewItem item = new TreeViewItem();
                    item.Header = name;
                    treeView1.Items.Add(item);
                    // Depth-first: each item's whole subtree is filled before its next sibling is
                    // added.
                    GetChildNodes(result, item);
                }

                deSearch.Dispose();
                de.Dispose();

            }
            catch (Exception ex)
            {
                // Any failure, including one inside the recursion, lands here and leaves whatever
                // items were already added in the tree.
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (treeView1.SelectedItem != null)
            {
                TreeViewItem tmpItem = (TreeViewItem)treeView1.SelectedItem;
                // Header holds the distinguished name string set when the item was built.
                mainWindow.textBoxEnvironmentConfigADOU.Text = tmpItem.Header.ToString();
                this.Close();
            }
            else
            {
                // Without a selection the dialog stays open.
                System.Windows.MessageBox.Show("Please select an Item");
            }
        }

        /// <summary>
        /// Binds a new searcher at the found object's own entry and lists its direct
        /// organizational-unit children, recursing until an OU has none; exceptions are not caught
        /// here and propagate to Window_Loaded.
        /// </summary>
        public void GetChildNodes(SearchResult currentResult, TreeViewItem CurrentParent)
        {
            //establish the variables to search the directory
            DirectorySearcher deSearch = new DirectorySearcher(currentResult.GetDirectoryEntry());

            //This is your search filter
            deSearch.Filter = "(objectClass=organizationalUnit)";
            deSearch.SizeLimit = System.Int32.MaxValue;
            deSearch.PageSize = System.Int32.MaxValue;
            deSearch.SearchScope = SearchScope.OneLevel;

            foreach (SearchResult result in deSearch.FindAll())
            {
                string name = result.Properties["distinguishedName"][0].ToString();
                TreeViewItem item = new TreeViewItem();
                item.Header = name;
                CurrentParent.Items.Add(item);
                GetChildNodes(result, item);
            }
        }
    }
}
