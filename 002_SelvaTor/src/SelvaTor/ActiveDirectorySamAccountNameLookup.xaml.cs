/*
 * Runs a user search in a lookup window and collects the rows the user picks. A search click
 * copies the chosen field and the typed text into fields. A BackgroundWorker then queries either
 * Azure AD through OAuthHelper or on-premises Active Directory through an LDAP filter, depending
 * on the CloudOnlyEnvironment setting. Results are posted back to the UI thread and added to
 * ADResultCollection, and the worker's completion handler restores the idle layout and clears the
 * busy flag. Column headers sort the list, and the OK handler copies the selected rows into
 * selectedUserPrincipleNames before closing, for the caller to read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.DirectoryServices;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Controls;
using SelvaTor.AppCode.OAuth;

namespace SelvaTor
{

    /// <summary>
    /// Interaction logic for ActiveDirectorySamAccountNameLookup.xaml
    /// </summary>
    public partial class ActiveDirectorySamAccountNameLookup : Window
    {
        /// <summary>
        /// Only one run can be in progress at a time; buttonSearch_Click checks backGroundRunning
        /// before starting it.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Filled only by button1_Click, with every selected row, just before the window closes, so
        /// the caller reads it after the window has shut. It stays empty if the window is closed
        /// any other way.
        /// </summary>
        public List<AdUser> selectedUserPrincipleNames = new List<AdUser> ();
        public ActiveDirectorySamAccountNameLookup()
        {
            InitializeComponent();
            // Looked up rather than created here, so the instance is the one declared among the
            // window's resources.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");

            // In a cloud-only setup the same columns show Azure data. The sAMAccountName column is
            // therefore relabelled, and that option is left out of the search list below.
            if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                samAccountNameColumn.Header = "Alias";
                this.Title = "Azure User Lookup";
                textBlockSelectUser.Text = "Select user from Azure AD";

            }

            // The item text doubles as the search key. searchUsersInAD compares SearchType against
            // these exact strings, so renaming one here breaks its filter branch. "Any" matches no
            // branch there, so an AD search with "Any" ignores the typed text and returns all user
            // objects.
            comboBoxSearch.Items.Add("Display Name");
            if (!PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                comboBoxSearch.Items.Add("SamAccountName");
            }
            comboBoxSearch.Items.Add("User Principal Name");
            comboBoxSearch.Items.Add("First Name");
            comboBoxSearch.Items.Add("Last Name");
            comboBoxSearch.Items.Add("Title");
            comboBoxSearch.Items.Add("Department");
            comboBoxSearch.Items.Add("Any");



        }
        /// <summary>
        /// Created once and only cleared between searches, so anything bound to it keeps the same
        /// instance for the life of the window.
        /// </summary>
        private ObservableCollectionEx<AdUser> _ADResultCollection = new ObservableCollectionEx<AdUser>();

        public ObservableCollectionEx<AdUser> ADResultCollection
        {
            get { return _ADResultCollection; }
        }

        /// <summary>
        /// Runs on a worker thread and reads the cloud-only setting again on each run to pick which
        /// directory to query.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            if ( PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
            {
                searchUsersInAzureAD(sender,e);
            }
            else
            {
                searchUsersInAD(sender, e);
            }

        }

        /// <summary>
        /// Both are written on the UI thread in buttonSearch_Click just before RunWorkerAsync, and
        /// only read by the worker afterwards, so the worker never touches the controls.
        /// </summary>
        private string SearchType = "";
        private string SearchData = "";

        private void searchUsersInAzureAD(object sender, DoWorkEventArgs e  )
        {
            // SearchType is passed as the combo box text, for example "Last Name"; how it maps to
            // a query is decided inside OAuthHelper. There is no try block here, so an exception
            // from the lookup reaches RunWorkerCompleted as e.Error.
            IList<AdUser> users = OAuthHelper.lookupUsers(SearchType, SearchData);
            // The whole result list is handed to the UI thread in one queued call, so the
            // collection is changed on the thread that owns the ListView. Background priority lets
            // input and rendering queued at higher priority run first.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ParameterizedThreadStart(addAzureResult), users);
        }

        private void addAzureResult(Object users)
        {
            foreach( var user in (IList<AdUser>)users )
            {
                _ADResultCollection.Add(user);
            }
        }

        /// <summary>
        /// Escapes the LDAP filter special characters from RFC 4515 as a backslash plus two hex
        /// digits, so typed text is matched literally. Example: a(b*c becomes a\28b\2ac. Null and
        /// empty strings come back unchanged.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }

            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        private void searchUsersInAD(object sender, DoWorkEventArgs e)
        {
            try
            {
                // With empty search text this filter stands, matching every object of class user.
                string filter = "(&(objectClass=user))";
                if (SearchData != "")
                {
                    // Escaping happens before the value is wrapped in the code's own * wildcards,
                    // so those stay wildcards while a typed * only matches a literal asterisk.
                    // Example: Last Name with O(B gives (&(objectClass=user)(sn=*O\28B*)), a
                    // substring match on the surname.
                    string searchValue = escapeLdapFilterValue(SearchData);
                    if (SearchType == "Display Name")
                    {
                        filter = "(&(objectClass=user)(displayName=*" + searchValue + "*))";
                    }
                    else if (SearchType == "User Principal Name")
                    {
                        filter = "(&(objectClass=user)(UserPrincipalName=*" + searchValue + "*))";
                    }
                    else if (SearchType == "SamAccountName")
                    {
                        filter = "(&(objectClass=user)(samAccountName=*" + searchValue + "*))";
                    }
                    else if (SearchType == "First Name")
                    {
                        filter = "(&(objectClass=user)(givenName=*" + searchValue + "*))";
                    }
                    else if (SearchType == "Last Name")
                    {
                        filter = "(&(objectClass=user)(sn=*" + searchValue + "*))";
                    }
                    else if (SearchType == "Title")
                    {
                        filter = "(&(objectClass=user)(title=*" + searchValue + "*))";
                    }
                    else if (SearchType == "Department")
                    {
                        filter = "(&(objectClass=user)(department=*" + searchValue + "*))";
                    }
                }

                // When run-as is enabled, the search is done under the stored account. Its
                // password is kept encrypted in settings and only decrypted here to build the
                // impersonation context.
                RunAsConfiguration runAsConfig = PersistSetting.getInstance().RunAsConfig;
                WrapperImpersonationContext impersonationContext = null;
                if (runAsConfig != null && runAsConfig.EnableRunAs)
                {
                    LoggerSimple.LogInfo("AD", "Searching users, running as: " + runAsConfig.UserName);
                    impersonationContext = new WrapperImpersonationContext(runAsConfig.DomainName, runAsConfig.UserName, Crypto.decrypt(runAsConfig.Password));
                    impersonationContext.Enter();
                }

                try
                {
                // The searcher is rooted at the domain entry from AdUtil, and with
                // DirectorySearcher's default subtree scope everything below that entry is
                // searched.
                using (DirectoryEntry entry = AdUtil.getDomainDirectoryEntry())
                {
                    DirectorySearcher dSearch = new DirectorySearcher(entry);

                    dSearch.SearchRoot = entry;
                    dSearch.Filter = filter;
                    // Only these attributes come back in each result; reading any other attribute
                    // from a SearchResult below would find it missing.
                    dSearch.PropertiesToLoad.Add("UserPrincipalName");
                    dSearch.PropertiesToLoad.Add("displayName");
                    dSearch.PropertiesToLoad.Add("samAccountName");
                    dSearch.PropertiesToLoad.Add("givenName");
                    dSearch.PropertiesToLoad.Add("sn");
                    dSearch.PropertiesToLoad.Add("title");
                    dSearch.PropertiesToLoad.Add("department");
                    dSearch.PropertiesToLoad.Add("manager");
                    // Caps the number of returned entries. Paging keeps the server's own lower
                    // limit from cutting the result short.
                    dSearch.SizeLimit = 9999;
                    dSearch.PageSize = 1000;

                    SearchResultCollection resultCollection = null;

                    resultCollection = dSearch.FindAll();

                    if (resultCollection != null)
                    {

                        // Every attribute is optional on an entry. A missing one leaves the AdUser
                        // property at its default, and for multi-valued attributes only the first
                        // value is kept.
                        foreach (SearchResult resEnt in resultCollection)
                        {
                            AdUser user = new AdUser();
                            if (resEnt.Properties.Contains("UserPrincipalName"))
                            {
                                user.PrincipalName = resEnt.Properties["UserPrincipalName"][0].ToString();
                            }
                            if (resEnt.Properties.Contains("samAccountName"))
                            {
                                user.SAMAccountName = resEnt.Properties["samAccountName"][0].ToString();
                            }
                            if (resEnt.Properties.Contains("displayName"))
                            {
                                user.DisplayName = resEnt.Properties["displayName"][0].ToString();
                            }
                            if (resEnt.Properties.Contains("givenName"))
                            {
                                user.FirstName = resEnt.Properties["givenName"][0].ToString();
                            }
                            if (resEnt.Properties.Contains("sn"))
                            {
                                user.LastName = resEnt.Properties["sn"][0].ToString();
                            }
                            if (resEnt.Properties.Contains("title"))
                            {
                                user.Title = resEnt.Properties["title"][0].ToString();
                            }
                            if (resEnt.Properties.Contains("department"))
                            {
                                user.Department = resEnt.Properties["department"][0].ToString();
                            }
                            if (resEnt.Properties.Contains("manager"))
                            {
                                // In Active Directory the manager attribute holds the manager's
                                // distinguished name, so that string is what ManagerName receives.
                                user.ManagerName = resEnt.Properties["manager"][0].ToString();
                            }

                            // Each user is queued to the UI thread on its own, so rows appear
                            // while the search is still running, and enumeration goes on without
                            // waiting for the add.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ParameterizedThreadStart(addAdResult), user);



                        }



                    }
                }
                }
                finally
                {
                    // Leave runs on every path once Enter has succeeded, before the catch is reached.
                    if (impersonationContext != null)
                    {
                        impersonationContext.Leave();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is stored as the result instead of being rethrown, so the worker
                // completes normally and RunWorkerCompleted shows it through its e.Result branch.
                e.Result = ex;
                LoggerSimple.LogError("AD", "samAccount lookup failed", ex);

            }
        }

        /// <summary>
        /// Runs on the UI thread through the Dispatcher. The cast relies on the queued argument
        /// being the AdUser built in searchUsersInAD.
        /// </summary>
        private void addAdResult(Object item)
        {
            ADResultCollection.Add((AdUser)item);
        }

        /// <summary>
        /// Runs back on the UI thread. e.Error carries exceptions that escaped DoWork, such as from
        /// the Azure path, while e.Result carries the one caught in the AD path. In every case the
        /// idle layout is restored and the busy flag is cleared so another search can start.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("Error: " + e.Error.Message);
            }
            else if (e.Result != null)
            {
                if (e.Result is Exception)
                {
                    MessageBox.Show("Error: " + ((Exception)e.Result).Message);
                }
            }

            textBlockSelectUser.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            backGroundRunning = false;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Sets the idle layout: the prompt is visible and the progress text and bar are hidden,
        /// the same state RunWorkerCompleted restores.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlockSelectUser.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// OK handler. SelectedItem is null when nothing is selected; otherwise every selected row
        /// is appended and the window closes. With no selection the list is cleared and the window
        /// stays open.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (ListView.SelectedItem != null)
            {
                foreach (AdUser item in ListView.SelectedItems)
                {
                    selectedUserPrincipleNames.Add(item);

                }
                this.Close();
            }
            else
            {
                selectedUserPrincipleNames.Clear();
                MessageBox.Show("Please select a User.");
            }

        }


        // Listview column header column sorting 

        #region Sorting
        private GridViewColumnHeader _lastHeaderClicked;
        private ListSortDirection _lastDirection;

        /// <summary>
        /// Clicking the header of the column already sorted flips its direction, and any other
        /// header starts ascending. The padding header, the empty area to the right of the last
        /// column, is ignored.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender,
                                                        RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked =
                  e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction;

            if (headerClicked != null)
            {
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }

                    GridViewColumn column = headerClicked.Column;
                    // The sort key is the property path of the column's DisplayMemberBinding. Each
                    // sortable column must therefore bind through DisplayMemberBinding with a
                    // Binding; a column that uses only a cell template has none, and this line
                    // throws.
                    string sortBy = ((System.Windows.Data.Binding)(column.DisplayMemberBinding)).Path.Path;

                    Sort(sortBy, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        // Arrow templates are looked up in this window's resources. A missing key
                        // gives a null template, which shows the plain header.
                        headerClicked.Column.HeaderTemplate =
                          Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate =
                        Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Remove arrow from previously sorted header
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }


                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// Sorts the default view of the ListView's source, which is the same view the ListView
        /// shows, so rows reorder without touching the collection. Earlier sort descriptions are
        /// cleared first, so only one column sorts at a time.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView =
              CollectionViewSource.GetDefaultView(ListView.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }
        #endregion
        /// <summary>
        /// True from a search click until RunWorkerCompleted. Starting the worker while it is busy
        /// would make RunWorkerAsync throw InvalidOperationException, so clicks in between are
        /// ignored.
        /// </summary>
        private bool backGroundRunning = false;
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            if (backGroundRunning)
            {
                return;
            }

            backGroundRunning = true;

            // Old rows are cleared before the worker starts, so a new search never mixes with
            // earlier results.
            ADResultCollection.Clear();

            textBlockSelectUser.Visibility = System.Windows.Visibility.Hidden;
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Visibility = System.Windows.Visibility.Visible;

            // SelectionBoxItem is the text shown in the combo box, one of the strings added in the
            // constructor.
            SearchType = comboBoxSearch.SelectionBoxItem.ToString();
            SearchData = textBoxSearch.Text;

            backgroundWorker.RunWorkerAsync();

        }

        /// <summary>
        /// Raises CollectionChanged on each subscriber's own thread. The event is overridden so its
        /// invocation list can be walked, and each handler whose target is a DispatcherObject owned
        /// by another thread is run through that object's Dispatcher.
        /// </summary>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            // Override the event so this class can access it
            public override event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

            protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // Be nice - use BlockReentrancy like MSDN said
                using (BlockReentrancy())
                {
                    System.Collections.Specialized.NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
                    if (eventHandler == null)
                        return;

                    // Dispatcher.Invoke is synchronous, so the thread that changed the collection
                    // waits, at DataBind priority, until each cross-thread handler has run.
                    Delegate[] delegates = eventHandler.GetInvocationList();
                    // Walk thru invocation list
                    foreach (System.Collections.Specialized.NotifyCollectionChangedEventHandler handler in delegates)
                    {
                        // A handler with no target, such as a static method, or whose target is
                        // not a DispatcherObject, runs on the raising thread.
                        DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                        // If the subscriber is a DispatcherObject and different thread
                        if (dispatcherObject != null && dispatcherObject.CheckAccess() == false)
                        {
                            // Invoke handler in the target dispatcher's thread
                            dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                        }
                        else // Execute handler as is
                            handler(this, e);
                    }
                }
            }
        }
    }
}
