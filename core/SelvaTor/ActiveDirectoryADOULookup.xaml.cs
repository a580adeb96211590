/*
 * Shows the work domain's cached organizational units as a tree in a dialog and returns the chosen
 * one as a comma-joined path. When auto discovery is on and the domain's OUs have not been
 * discovered yet, the constructor starts a background import, and its completion rebuilds the tree
 * from the cache; otherwise the tree is built from the cache when the window loads. To keep the
 * tree small, each node first gets only a chain of first children, and its full child list is
 * built when it is expanded or selected. Confirming walks from the selected item up to the root
 * and stores the result in SelectedOu.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SelvaTor;
using System.ComponentModel;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for ActiveDirectoryADOULookup.xaml
    /// </summary>
    public partial class ActiveDirectoryADOULookup : Window
    {
        /// <summary>
        /// Set only by the confirm button: the selected item and its ancestors joined by commas,
        /// followed by the domain's default naming context.
        /// </summary>
        public string SelectedOu { get; set; }
        BackgroundWorker backgroundWorker;

        /// <summary>
        /// Becomes true only after a successful confirm, so the caller can tell a confirmed choice
        /// from a window that was simply closed.
        /// </summary>
        public bool SelectionCOnfirmed { get; set; }

        public ActiveDirectoryADOULookup()
        {
            InitializeComponent();
            // The worker comes from the window's XAML resources rather than being created here.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
            // Discovery runs only in auto mode and only while the cache says this domain's OUs are
            // not yet discovered; after that, opening the dialog again uses the cache without
            // querying AD.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && AdDomainCacheFile.getInstance(AdDomainManager.getInstance().WorkDomain).DiscoveredOus == false)
            {
                this.backgroundWorker.RunWorkerAsync();
            }
            else
            {
                this.StatusBarItemRefsh.Content = "Refreshed";
            }
        }

        #region BackGround Worker Events

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread and only fills the domain cache; the tree is rebuilt
                // later, in the completion handler.
                AdDomainCacheFile.getInstance(AdDomainManager.getInstance().WorkDomain).importAllOus();
            }
            catch (Exception ex)
            {
                // The error is passed back as a result string starting with "Failed" instead of
                // being rethrown, and the completion handler tests for that prefix.
                e.Result = "Failed to retrieve OUs from AD environment. Error: " + ex.Message;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null && ((string)e.Result).StartsWith("Failed"))
            {
                MessageBox.Show((string)e.Result);
            }

            // The tree is rebuilt even after a failure, showing whatever the cache holds.
            refreshOuTree();

            this.textBlock1.Visibility = Visibility.Visible;
            this.StatusBarItemRefsh.Content = "Refreshed";
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Refresh
            refreshOuTree();
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            refreshOuTree();
        }

        /// <summary>
        /// Each child of the cached root becomes a top-level item and gets only its first-child
        /// chain, so it can show an expander without loading every descendant. If the cache has no
        /// root, the tree stays empty because it was already cleared. Errors are logged, not shown
        /// to the user.
        /// </summary>
        private void refreshOuTree()
        {
            // Getting selected value
            string seletedValue = this.treeView1.SelectedValuePath;

            // Clearing list.
            this.treeView1.Items.Clear();
            try
            {
                // Creating root item
                AdOuOrContainer entity = AdDomainCacheFile.getInstance(AdDomainManager.getInstance().WorkDomain).getCahcedOus();
                if (entity == null)
                {
                    return;
                }

                foreach (AdOuOrContainer resEnt1 in entity.ChildOuOrgainzations)
                {
                    TreeViewItem parentItem = createNewTreeItem(resEnt1);

                    // This adds root ou to the tree
                    this.treeView1.Items.Add(parentItem);

                    if (resEnt1.ChildOuOrgainzations.Count > 0)
                    {
                        GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt(0), parentItem);
                    }
                }
                // Important to reset selected value.
                this.treeView1.SelectedValuePath = seletedValue;
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("OU", "Failed to refresh OU list", ex);
            }
        }

        /// <summary>
        /// Builds the path from the selected item upward: if the headers of the selected item, its
        /// parent and its top-level ancestor give A, B and C, the value is "A,B,C" plus "," and the
        /// naming context. The loop stops once the parent is not a TreeViewItem, which is the tree
        /// itself.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (this.treeView1.SelectedItem != null)
            {
                TreeViewItem ti = (TreeViewItem)treeView1.SelectedItem;
                string value = ((AdOuOrContainer)ti.Header).ToString();
                while (ti.Parent != null)
                {
                    if (ti.Parent is TreeViewItem)
                    {
                        ti = (TreeViewItem)ti.Parent;
                        if (ti.Header is AdOuOrContainer)
                            value = value + "," + ((AdOuOrContainer)ti.Header).ToString();
                    }
                    else
                        break;
                }

                this.SelectedOu = value + "," + AdDomainCacheFile.getInstance().DomainConfig.DefaultNamingContext;

                this.SelectionCOnfirmed = true;
                this.Close();
            }
            else
                MessageBox.Show("Please select an Item");
        }

        private void GetChildNodes(AdOuOrContainer currentResult, TreeViewItem CurrentParent, string seletedValue)
        {
            foreach (AdOuOrContainer resEnt1 in currentResult.ChildOuOrgainzations)
            {
                // Creat new entry
                TreeViewItem tvi = createNewTreeItem(resEnt1);

                // Add item to current parent
                CurrentParent.Items.Add(tvi);

                // Determin how to seach next step
                // if child was one of the selected
                if (seletedValue.Contains(resEnt1.Name))
                {
                    GetChildNodes(resEnt1, tvi, seletedValue);
                }
                // Here we grab only first result. This is to preven allocating too much memory that might leav us on out of memore exception.
                else if (resEnt1.ChildOuOrgainzations.Count > 0)
                {
                    GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt(0), tvi);
                }
            }
        }


        /// <summary>
        /// Each item holds its model object as the header, which addAllChildren and the confirm
        /// button read back, and gets the Expanded handler that loads its full child list.
        /// </summary>
        private TreeViewItem createNewTreeItem(AdOuOrContainer resEnt1)
        {
            // Creat new entry
            TreeViewItem tvi = new TreeViewItem();
            tvi.Header = resEnt1;
            tvi.Expanded += new RoutedEventHandler(item_Expanded);
            return tvi;
        }

        /// <summary>
        /// Expanded is a bubbling routed event, so ancestors' handlers also run when a descendant
        /// expands; for them the count check in addAllChildren normally returns at once.
        /// </summary>
        private void item_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender is TreeViewItem)
            {
                addAllChildren((TreeViewItem)sender);
            }
        }

        /// <summary>
        /// Adds currentResult under the parent, then recurses into only its first child, giving one
        /// chain: if B has child D and B's parent also has child C, calling with B adds B and then
        /// D, while C waits until its parent is expanded or selected.
        /// </summary>
        private void GetChildNodeOne(AdOuOrContainer currentResult, TreeViewItem CurrentParent)
        {
            // Creat new entry
            TreeViewItem tvi = createNewTreeItem(currentResult);

            // Add the current result to the parent
            CurrentParent.Items.Add(tvi);

            if (currentResult.ChildOuOrgainzations.Count > 0)
            {
                GetChildNodeOne(currentResult.ChildOuOrgainzations.ElementAt(0), tvi);
            }
        }

        private void treeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem ti = (TreeViewItem)treeView1.SelectedItem;
            if (ti == null)
            {
                return;
            }

            // Selecting an item loads its full children, just as expanding it does.
            addAllChildren(ti);
        }

        /// <summary>
        /// Replaces a node's first-child chain with all of its children, each given its own
        /// first-child chain.
        /// </summary>
        private void addAllChildren(TreeViewItem selItem)
        {
            // Get selected item ou name
            if (!(selItem.Header is AdOuOrContainer))
            {
                LoggerSimple.LogError("Tree item is not ou data");
                return;
            }

            AdOuOrContainer result1 = (AdOuOrContainer)selItem.Header;
            // Equal counts are taken to mean the node is complete: 0 for a leaf, or 1 when its
            // only child was already added by the chain. A node with three children that holds one
            // chain item gives 1 against 3, so it is cleared and rebuilt.
            if (selItem.Items.Count == result1.ChildOuOrgainzations.Count)
            {
                return;
            }

            // Updating Childs
            selItem.Items.Clear();

            foreach (AdOuOrContainer resEnt1 in result1.ChildOuOrgainzations)
            {
                TreeViewItem tvi = createNewTreeItem(resEnt1);

                // Add the current result to the parent
                selItem.Items.Add(tvi);

                // Determin how to seach next step
                if (resEnt1.ChildOuOrgainzations.Count > 0)
                {
                    GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt(0), tvi);
                }
            }
        }


    }
}
