/*
 * Lets the user pick a Google Workspace organisational unit path from a tree. On load, a
 * BackgroundWorker fetches all org unit paths through GoogleLookupCache. The completion handler
 * keeps them in allPaths, and BuildTree filters them by the search text, adds missing ancestors,
 * sorts them and nests each node under its parent path. The first completed load selects and
 * reveals the node for the path given to the constructor. Select stores the chosen node's path in
 * SelectedOrgUnitPath and closes.
 */
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class SelectGoogleOrgUnit : Window
    {
        private BackgroundWorker backgroundWorker;
        private GoogleIdentitySettings googleSettings;

        public string SelectedOrgUnitPath { get; private set; }

        
        public SelectGoogleOrgUnit(GoogleIdentitySettings googleSettings) : this(googleSettings, null)
        {
        }

        bool prefilled = false;

        string currentPath;

        public SelectGoogleOrgUnit(GoogleIdentitySettings googleSettings, string currentPath)
        {
            InitializeComponent();
            this.googleSettings = googleSettings;
            this.currentPath = currentPath;
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }


        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GoogleLookupCache cache = new GoogleLookupCache(GoogleServiceManager.CreateDirectoryService(googleSettings));
                // Failures travel back as the Result so the completion handler can show them.
                e.Result = cache.GetOrgUnitPaths();
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }

        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonSearch.IsEnabled = true;

            if (e.Result is Exception ex)
            {
                MessageBox.Show(ex.Message, "Failed");
                progressBar1.Visibility = Visibility.Hidden;
                textBlock2.Visibility = Visibility.Hidden;
                return;
            }

            // A successful result must implement IList<string>; copying it lets BuildTree filter
            // it again.
            allPaths = ((IList<string>)e.Result).ToList();
            BuildTree();
            progressBar1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Hidden;

            if (!prefilled)
            {
                prefilled = true;
                PrefillSelectedFromTextbox();
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private List<string> allPaths = new List<string>();
        /// <summary>
        /// Filter text read by BuildTree, copied from the text box before each fetch.
        /// </summary>
        private string SearchUser = "";


        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                return;
            }
            progressBar1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Visible;

            treeViewOrgUnits.Items.Clear();
            buttonSearch.IsEnabled = false;
            SearchUser = this.textBoxSearch.Text.ToString();
            backgroundWorker.RunWorkerAsync();
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            var item = treeViewOrgUnits.SelectedItem as TreeViewItem;
            if (item == null) return;

            // Tag carries the full path while Header shows only the last segment.
            var path = item.Tag as string;
            if (string.IsNullOrWhiteSpace(path)) return;

            SelectedOrgUnitPath = path;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void treeViewOrgUnits_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-click acts on the current selection; with no node selected nothing happens.
            buttonSelect_Click(sender, null);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            buttonSearch_Click(null, null);
        }

        private void BuildTree()
        {
            treeViewOrgUnits.Items.Clear();

            string search = (SearchUser ?? "").ToLower();

            // 1) Filter
            var filtered = new List<string>();
            foreach (string p in allPaths)
            {
                // Matching is a case-insensitive substring test on the full path, so "sales" keeps
                // both "/Europe/Sales" and "/Sales/Team".
                if (string.IsNullOrEmpty(search) || p.ToLower().Contains(search))
                {
                    filtered.Add(p);
                    // Include ancestors so tree structure is valid
                    string parent = ParentPath(p);
                    // Ancestors are added until one is already present or the root has been added,
                    // e.g. a match on "/A/B" adds "/A" and then "/".
                    while (parent != null && !filtered.Contains(parent))
                    {
                        filtered.Add(parent);
                        parent = ParentPath(parent);
                    }
                }
            }

            // 2) Sort by path
            filtered = filtered
                .OrderBy(p => p)
                .ToList();

            // 3) Build tree
            var dict = new Dictionary<string, TreeViewItem>(StringComparer.OrdinalIgnoreCase);

            // A parent path is a prefix of its children's paths, so sorting puts it first and its
            // item already sits in dict when a child arrives.
            foreach (string p in filtered)
            {
                var item = new TreeViewItem();
                // The root "/" keeps its slash as header; other nodes show the text after the last
                // slash, e.g. "/Europe/Sales" shows "Sales".
                item.Header = (p == "/") ? "/" : p.Substring(p.LastIndexOf('/') + 1);
                item.Tag = p;
                dict[p] = item;

                string parent = ParentPath(p);
                // Only "/" or an empty path has no parent and becomes a top-level item.
                if (parent == null)
                {
                    treeViewOrgUnits.Items.Add(item);
                }
                else
                {
                    // Lookup ignores case because of the dictionary's comparer, so "/Sales" can
                    // parent "/sales/Team".
                    if (dict.TryGetValue(parent, out var parentItem))
                    {
                        parentItem.Items.Add(item);
                    }
                    else
                    {
                        // Safety fallback (shouldn't happen if parents were included)
                        treeViewOrgUnits.Items.Add(item);
                    }
                }
            }

            // Expand rules
            if (!string.IsNullOrEmpty(search))
            {
                // searching: expand ALL nodes
                foreach (TreeViewItem root in treeViewOrgUnits.Items)
                {
                    // While searching, every node is expanded so all matches show; without a
                    // search only top-level items open.
                    ExpandAll(root);
                }
            }
            else
            {
                // not searching: expand only roots
                foreach (TreeViewItem root in treeViewOrgUnits.Items)
                {
                    root.IsExpanded = true;
                }
            }
        }

        private string ParentPath(string path)
        {
            // Returns null for the root or empty input, "/" for a top-level path such as "/Sales"
            // or "Sales", and otherwise the text before the last slash, e.g. "/A/B/C" gives
            // "/A/B".
            if (string.IsNullOrEmpty(path) || path == "/") return null;
            int idx = path.LastIndexOf('/');
            if (idx <= 0) return "/";
            return path.Substring(0, idx);
        }

        private void ExpandAll(TreeViewItem item)
        {
            // Recursion opens every descendant.
            item.IsExpanded = true;
            foreach (TreeViewItem child in item.Items)
            {
                ExpandAll(child);
            }
        }

        private void PrefillSelectedFromTextbox()
        {
            string target = currentPath;

            if (string.IsNullOrWhiteSpace(target))
                return;

            target = target.Trim();

            // Searches the whole tree depth-first; if the path was filtered out or does not exist,
            // nothing is selected.
            var node = FindNode(target);
            if (node == null)
                return;

            // Expand parents so the node is visible
            var parent = node.Parent as TreeViewItem;
            // Ancestors are opened upward so the node is visible even when only roots were
            // expanded.
            while (parent != null)
            {
                parent.IsExpanded = true;
                parent = parent.Parent as TreeViewItem;
            }

            node.IsSelected = true;
            node.BringIntoView();
        }

        private TreeViewItem FindNode(string path)
        {
            foreach (TreeViewItem root in treeViewOrgUnits.Items)
            {
                var found = FindNodeRecursive(root, path);
                if (found != null)
                    return found;
            }
            return null;
        }

        private TreeViewItem FindNodeRecursive(TreeViewItem item, string path)
        {
            // Path comparison ignores case, matching the dictionary used in BuildTree.
            if (string.Equals(item.Tag as string, path, StringComparison.OrdinalIgnoreCase))
                return item;

            foreach (TreeViewItem child in item.Items)
            {
                var found = FindNodeRecursive(child, path);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
