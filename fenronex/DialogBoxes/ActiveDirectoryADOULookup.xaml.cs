/*
 * Lets the user pick an Active Directory organisational unit from a tree built from the OU
 * hierarchy cached by the AdDomainCacheFile singleton, and returns the choice as a comma-joined
 * path. When discovery is in auto mode and OUs have not yet been discovered, a background worker
 * imports them, and the tree is rebuilt when it finishes. The tree is filled lazily. Each node
 * first gets only a single chain of first descendants so it shows an expander, and its full child
 * list is built when it is expanded or selected. Confirming walks from the selection up to the
 * root, then sets SelectedOu and SelectionCOnfirmed before closing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using SelvaTor;


namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ActiveDirectoryADOULookup.xaml
    /// </summary>
	public partial class ActiveDirectoryADOULookup : Window
    {
        /// <summary>
        /// Looked up from the window's resources rather than created in code.
        /// </summary>
        BackgroundWorker backgroundWorker;
        string _SelectedOu;
        bool _SelectionCOnfirmed;
        public ActiveDirectoryADOULookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
            // The import is skipped when discovery is not in auto mode or OUs were already
            // discovered; the cached tree is then shown as it is when the window loads.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && !AdDomainCacheFile.getInstance().DiscoveredOus)
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                StatusBarItemRefsh.Content = "Refreshed";
            }
        }

        /// <summary>
        /// Errors become a "Failed..." string in e.Result instead of being thrown, so a successful
        /// run leaves e.Result null.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {                
                AdDomainCacheFile dc = AdDomainCacheFile.getInstance();
                dc.importAllOus();
            }
            catch (Exception ex)
            {
                e.Result = "Failed to retrieve OUs from AD environment. Error: " + ex.Message;
            }
        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The prefix check depends on the message text set in BackgroundWorker_DoWork. The
            // tree is refreshed whether or not the import failed.
            if (e.Result != null && ((string)e.Result).StartsWith("Failed"))
            {
                 MessageBox.Show((string)e.Result);
            }
            refreshOuTree();
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            StatusBarItemRefsh.Content = "Refreshed";
        }

        /// <summary>
        /// Rebuilds the whole top-level tree on each progress report.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            refreshOuTree();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            refreshOuTree();
        }
        /// <summary>
        /// Clears the tree and rebuilds the top-level items from the cache root; a null root leaves
        /// the tree empty. Each top-level OU gets a chain of first descendants so it can be
        /// expanded, and addAllChildren fills it in fully later. Failures are logged and leave
        /// whatever items were added before the error.
        /// </summary>
        private void refreshOuTree()
        {
            string seletedValue = treeView1.SelectedValuePath;            
            treeView1.Items.Clear();
            try
            {
                AdOuOrContainer root = AdDomainCacheFile.getInstance().getCahcedOus();
                if (root == null) return;
                TreeViewItem cItem;
                foreach (AdOuOrContainer resEnt1 in root.ChildOuOrgainzations)
                {
                    cItem = createNewTreeItem(resEnt1);
                    treeView1.Items.Add(cItem);
                    if (resEnt1.ChildOuOrgainzations.Count > 0)
                    {
                        GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt(0), cItem);
                    }
                }
                treeView1.SelectedValuePath = seletedValue;                
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("OU","Failed to refresh OU list", ex);
            }
        }

        /// <summary>
        /// Builds the path upward from the selected node. It starts with the selected OU's text,
        /// appends each ancestor TreeViewItem's OU after a comma, and ends with the domain's
        /// DefaultNamingContext. Selecting Child under Parent gives "Child,Parent,&lt;naming
        /// context&gt;". With no selection a prompt is shown and the dialog stays open.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (treeView1.SelectedItem != null)
            {
                TreeViewItem parentItem = (TreeViewItem)treeView1.SelectedItem;
                string ouname = ((AdOuOrContainer)parentItem.Header).ToString();
                // The parent of a top-level item is not a TreeViewItem, so the loop breaks there.
                while (parentItem.Parent != null)
                {
                    if (parentItem.Parent is TreeViewItem)
                    {
                        parentItem = (TreeViewItem)parentItem.Parent;
                        if (parentItem.Header is AdOuOrContainer)
                        {
                            ouname = ouname + "," + ((AdOuOrContainer)parentItem.Header).ToString();
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                SelectedOu = ouname + "," + AdDomainCacheFile.getInstance().DomainConfig.DefaultNamingContext;
                SelectionCOnfirmed = true;
                Close();
            }
            else
            {
                MessageBox.Show("Please select an Item");
            }
        }
        /// <summary>
        /// Recursive builder. Branches whose Name occurs anywhere in seletedValue, as a substring
        /// match, are expanded fully; other branches get only a first-child chain.
        /// </summary>
        private void GetChildNodes(AdOuOrContainer currentResult, TreeViewItem CurrentParent, string seletedValue)
        {            
            
            TreeViewItem curItems;
            foreach (AdOuOrContainer resEnt1 in currentResult.ChildOuOrgainzations)
            {
                curItems = createNewTreeItem(resEnt1);
                CurrentParent.Items.Add(curItems);
                if (seletedValue.Contains((resEnt1.Name)))
                {
                    GetChildNodes(resEnt1, curItems, seletedValue);                    
                }
                else if (resEnt1.ChildOuOrgainzations.Count > 0)
                {
                    GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt(0), curItems);                     
                }
            }
        }

        /// <summary>
        /// Each node gets the Expanded handler, so lazy loading works at every depth.
        /// </summary>
        private TreeViewItem createNewTreeItem(AdOuOrContainer resEnt1)
        {
            TreeViewItem parentItem1 = new TreeViewItem();
            parentItem1.Header = resEnt1;
            parentItem1.Expanded += item_Expanded;
            return parentItem1;
        }
        private void item_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender is TreeViewItem)
            {
                addAllChildren((TreeViewItem)sender);
            }
        }
        /// <summary>
        /// Adds only the first child at each level, down to a leaf. This gives the parent visible
        /// children so it can be expanded; addAllChildren replaces them later. For A with children
        /// B and C, where B has child D, it adds B under A and D under B.
        /// </summary>
        private void GetChildNodeOne(AdOuOrContainer currentResult, TreeViewItem CurrentParent)
        {
            TreeViewItem curItems = createNewTreeItem(currentResult);
            CurrentParent.Items.Add(curItems);
            if (currentResult.ChildOuOrgainzations.Count > 0)
            {
                GetChildNodeOne(currentResult.ChildOuOrgainzations.ElementAt(0), curItems);
            }
        }
        public string SelectedOu
        {
            get { return _SelectedOu; }
            set { _SelectedOu = value; }
        }

        private void treeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem selItem = (TreeViewItem)treeView1.SelectedItem;
            if (selItem == null) return;
            addAllChildren(selItem);
        }
            /// <summary>
            /// Compares the item count with the OU's real child count and treats a match as already
            /// fully loaded. Otherwise it clears the placeholder chain and adds every direct child,
            /// each with its own first-child chain. For example, an OU with 3 children shows 1
            /// placeholder item, and expanding it replaces that item with 3.
            /// </summary>
            private void addAllChildren(TreeViewItem selItem) {
                if (!(selItem.Header is AdOuOrContainer)) {
                    LoggerSimple.LogError("Tree item is not ou data");                    
                    return;
                }
                AdOuOrContainer ou = (AdOuOrContainer)selItem.Header;
                if (selItem.Items.Count == ou.ChildOuOrgainzations.Count) return;
                selItem.Items.Clear();
                TreeViewItem cItem;
                foreach (AdOuOrContainer resEnt1 in ou.ChildOuOrgainzations) {
                    cItem = createNewTreeItem(resEnt1);
                    selItem.Items.Add(cItem);
                    if (resEnt1.ChildOuOrgainzations.Count > 0) {
                        GetChildNodeOne(resEnt1.ChildOuOrgainzations.ElementAt(0), cItem);
                    }
                }
            }

            /// <summary>
            /// Read by callers after the dialog closes. It is set only by button1_Click when an
            /// item was selected.
            /// </summary>
            public bool SelectionCOnfirmed {
                get { return _SelectionCOnfirmed; }
                set { _SelectionCOnfirmed = value; }
            }

            
    }
}
