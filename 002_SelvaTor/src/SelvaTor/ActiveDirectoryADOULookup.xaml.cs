/*
 * Shows the working domain's cached organizational units as a tree that fills in as the user opens
 * it, and lets the user pick one as a comma-joined path. The constructor starts a background
 * import only if automatic discovery is on and this domain's OUs were never discovered. The tree
 * is drawn from the cache on load and drawn again when the import ends. Each node starts with only
 * its first-child chain beneath it, so it shows an expander, and its real children are built when
 * it is opened or selected. The caller reads SelectedOu only if SelectionCOnfirmed is true after
 * the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class ActiveDirectoryADOULookup : Window
    {
        /// <summary>
        /// Taken from the window's resources by FindResource; RunWorkerCompleted and
        /// ProgressChanged run on the UI thread, so their handlers may touch controls.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        public ActiveDirectoryADOULookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
            // Discovery happens once per domain cache: with auto mode off or OUs already marked
            // discovered, the cached tree is taken as current.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdDomainCacheFile.getInstance(AdDomainManager.getInstance().WorkDomain).DiscoveredOus)
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                StatusBarItemRefsh.Content = "Refreshed";

            }
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                AdDomainCacheFile acf = AdDomainCacheFile.getInstance(AdDomainManager.getInstance().WorkDomain);
                acf.importAllOus();
            }
            catch (Exception ex)
            {
                // The exception is turned into a result string that begins with "Failed", so the
                // completion handler can spot the error by that prefix.
                e.Result = "Failed to retrieve OUs from AD environment. Error: " + ex.Message;
            }

        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A successful import leaves Result null, so no message appears; in both cases the
            // tree is redrawn from what the cache now holds.
            if (e.Result != null && (string)e.Result != null && ((string)e.Result).StartsWith("Failed"))
                MessageBox.Show((string)e.Result);
            refreshOuTree();
            textBlock1.Visibility = Visibility.Visible;
            StatusBarItemRefsh.Content = "Refreshed";

        }


        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            refreshOuTree();

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            refreshOuTree();
        }

        private void refreshOuTree()
        {
            // The tree is rebuilt from scratch, so SelectedValuePath is saved here and restored
            // afterwards.
            string selsectedValue = treeView1.SelectedValuePath;
            treeView1.Items.Clear();
            try
            {
                AdOuOrContainer ouOrContainerResultGroup = AdDomainCacheFile.getInstance(AdDomainManager.getInstance().WorkDomain).getCahcedOus();

                if (ouOrContainerResultGroup == null)
                {
                    return;
                }

                // Only the root's direct children become top-level items, and each gets a
                // first-child placeholder chain instead of its full subtree.
                foreach (AdOuOrContainer resEnt in ouOrContainerResultGroup.ChildOuOrgainzations)
                {
                    TreeViewItem newTreeViewItem = createNewTreeItem(resEnt);
                    treeView1.Items.Add(newTreeViewItem);
                    if (resEnt.ChildOuOrgainzations.Count > 0)
                    {
                        this.GetChildNodeOne(resEnt.ChildOuOrgainzations.ElementAt<AdOuOrContainer>(0), newTreeViewItem);
                    }
                }
                treeView1.SelectedValuePath = selsectedValue;
            }
            catch (Exception ex)
            {
                // A failure is logged, not shown, and can leave the tree partly filled.
                LoggerSimple.LogError("OU", "Failed to refresh OU list", ex);
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (treeView1.SelectedItem != null)
            {
                TreeViewItem TrvwItem = (TreeViewItem)treeView1.SelectedItem;
                // Walks up from the selected node and appends each ancestor's text after a comma,
                // so picking B under A gives "B,A".
                string OUString = ((AdOuOrContainer)TrvwItem.Header).ToString();
                while (TrvwItem.Parent != null)
                {
                    if (!(TrvwItem.Parent is TreeViewItem))
                    {
                        break;
                    }
                    TrvwItem = (TreeViewItem)TrvwItem.Parent;
                    if (TrvwItem.Header is AdOuOrContainer)
                        OUString = OUString + "," + ((AdOuOrContainer)TrvwItem.Header).ToString();
                }

                // Appends the default naming context of the default cache instance: "B,A,"
                // followed by that context.
                SelectedOu = OUString
                    + "," + AdDomainCacheFile.getInstance().DomainConfig.DefaultNamingContext;
                // Set before Close, so after ShowDialog returns the caller can tell a confirmed
                // pick from a dismissed window.
                SelectionCOnfirmed = true;
                Close();
            }
            else
            {
                MessageBox.Show("Please select an Item");
            }
        }

        /// <summary>
        /// Fully expands each child whose Name occurs anywhere in seletedValue (a substring test,
        /// not an exact match) and gives the other children only a first-child placeholder.
        /// </summary>
        private void GetChildNodes(AdOuOrContainer currentResult, TreeViewItem CurrentParent, string seletedValue)
        {

            foreach (AdOuOrContainer resEnt1 in currentResult.ChildOuOrgainzations)
            {
                {
                    TreeViewItem newTreeViewItem = createNewTreeItem(resEnt1);

                    CurrentParent.Items.Add(newTreeViewItem);
                    if (seletedValue.Contains(resEnt1.Name))
                    {
                        GetChildNodes(resEnt1, newTreeViewItem, seletedValue);
                    }
                    else if (resEnt1.ChildOuOrgainzations.Count > 0)
                    {
                        this.GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt<AdOuOrContainer>(0), newTreeViewItem);
                    }
                }
            }
        }

        /// <summary>
        /// wrapper for item creation to have it one place.
        /// </summary>
        /// <param name="resEnt1"></param>
        /// <returns></returns>
        private TreeViewItem createNewTreeItem(AdOuOrContainer resEnt1)
        {
            // The Header holds the AdOuOrContainer itself; addAllChildren and the OK handler cast
            // it back.
            TreeViewItem newTreeViewItem = new TreeViewItem();

            newTreeViewItem.Header = resEnt1;
            newTreeViewItem.Expanded += new RoutedEventHandler(item_Expanded);
            return newTreeViewItem;

        }

        private void item_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender is TreeViewItem)
            {
                addAllChildren((TreeViewItem)sender);
            }
        }



        /// <summary>
        /// Adds currentResult, then recurses into its first child only, so the placeholder is one
        /// chain as deep as the first-child path; a leaf ends it.
        /// </summary>
        private void GetChildNodeOne(AdOuOrContainer currentResult, TreeViewItem CurrentParent)
        {
            TreeViewItem newTreeViewItem = createNewTreeItem(currentResult);

            CurrentParent.Items.Add(newTreeViewItem);
            if (currentResult.ChildOuOrgainzations.Count > 0)
            {
                this.GetChildNodeOne(currentResult.ChildOuOrgainzations.ElementAt<AdOuOrContainer>(0), newTreeViewItem);
            }
        }
        public string SelectedOu { get; set; }

        private void treeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem selItem = (TreeViewItem)treeView1.SelectedItem;
            if (selItem == null)
                return;
            addAllChildren(selItem);
        }

        private void addAllChildren(TreeViewItem selItem)
        {
            if (!(selItem.Header is AdOuOrContainer))
            {
                LoggerSimple.LogError("Tree item is not ou data");
                return;
            }
            AdOuOrContainer entForTree = (AdOuOrContainer)selItem.Header;
            // Equal counts mean the children are already complete. A node with three child OUs
            // holds one placeholder, and 1 ≠ 3, so it is rebuilt. A node with one child already
            // shows that child and is left alone.
            if (selItem.Items.Count == entForTree.ChildOuOrgainzations.Count)
                return;
            selItem.Items.Clear();
            foreach (AdOuOrContainer resEnt1 in entForTree.ChildOuOrgainzations)
            {
                TreeViewItem newTreeViewItem = createNewTreeItem(resEnt1);
                selItem.Items.Add(newTreeViewItem);
                if (resEnt1.ChildOuOrgainzations.Count > 0)
                {
                    GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt<AdOuOrContainer>(0), newTreeViewItem);
                }
            }


        }

        public bool SelectionCOnfirmed { get; set; }
    }
}
