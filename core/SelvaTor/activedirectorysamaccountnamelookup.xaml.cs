/*
 * A WPF window that lets a user search for people in on-premises Active Directory, Office 365 or
 * Google Workspace and pick one or more of them. The constructor builds the list of sources from
 * the settings, and changing the source rebuilds the search-field list and the label. A search
 * copies the chosen source, field and text into fields, clears the results and starts a
 * BackgroundWorker. The worker branches on the source and posts each user it finds back to the UI
 * thread, where the users are added to ADResultCollection. When the worker completes, the progress
 * indicators are hidden and any exception stored as the result is shown; the OK button copies the
 * selected rows into a public list and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.DirectoryServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using SelvaTor.AppCode.OAuth;




namespace SelvaTor
{

    public partial class ActiveDirectorySamAccountNameLookup : Window
    {
        /// <summary>
        /// Taken from the window's resources in the constructor rather than created here;
        /// buttonSearch_Click is what starts it.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// May be null; Google is offered only when this is non-null and IsConfigured() holds, and
        /// searchUsersInGoogle builds its directory service from it.
        /// </summary>
        private GoogleIdentitySettings googleSettings;


        //Sorting
        private GridViewColumnHeader _lastHeaderClicked;
        /// <summary>
        /// Together with _lastHeaderClicked, decides whether the next click on a header reverses
        /// the order or starts again at ascending.
        /// </summary>
        private ListSortDirection _lastDirection;
        /// <summary>
        /// Set in buttonSearch_Click and cleared in RunWorkerCompleted, so a second click cannot
        /// call RunWorkerAsync while the worker is still busy, which BackgroundWorker rejects with
        /// an exception.
        /// </summary>
        private bool backGroundRunning;

        /// <summary>
        /// Receives the results from every source, and the results are added only in dispatcher
        /// callbacks on the UI thread.
        /// </summary>
        private ObservableCollectionEx<AdUser> _ADResultCollection = new ObservableCollectionEx<AdUser>();
        /// <summary>
        /// These three strings are copied from the controls on the UI thread when a search starts,
        /// so the worker thread reads them instead of touching the controls.
        /// </summary>
        private String SearchType = "";
        private String SearchData = "";
        private String SearchSource = "";


        /// <summary>
        /// Filled by button1_Click with every selected AdUser before the window closes, for the
        /// caller to read afterwards.
        /// </summary>
        public List<AdUser> selectedUserPrincipleNames = new List<AdUser>();

        /// <summary>
        /// The order in which sources are added matters, because SelectedIndex = 0 makes the first
        /// one the default. For example, a cloud-only setup with Google configured offers "Office
        /// 365" and "Google" and starts on "Office 365".
        /// </summary>
        public ActiveDirectorySamAccountNameLookup(GoogleIdentitySettings googleSettings = null)
        {

            InitializeComponent();
            this.googleSettings = googleSettings;
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");

            bool isAzureType = PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment;

            if (!isAzureType)
            {
                comboBoxSource.Items.Add("Active Directory");
            }
            if ((PersistSetting.getInstance().CommonSettings.OauthIdentity != null && PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent) || isAzureType)
            {
                comboBoxSource.Items.Add("Office 365");
            }
            if (googleSettings != null && googleSettings.IsConfigured())
            {
                comboBoxSource.Items.Add("Google");
            }
            comboBoxSource.SelectedIndex = 0;
            // Attached only after the initial selection, so setting SelectedIndex does not fire
            // it; the two refresh calls at the end of the constructor do that work explicitly.
            comboBoxSource.SelectionChanged += comboBoxSource_SelectionChanged;

            // In a cloud-only setup the account-name column is titled Alias, and the window title
            // changes only when Office 365 is the sole source, meaning Google was not added.
            if (isAzureType)
            {
                samAccountNameColumn.Header = "Alias";
                if (comboBoxSource.Items.Count == 1) this.Title = "Azure User Lookup";
                textBlockSelectUser.Text = "Select user from Azure AD";
            }
            RefreshSearchTypes();
            UpdateSourceLabel();
        }

        private void comboBoxSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshSearchTypes();
            UpdateSourceLabel();
        }

        /// <summary>
        /// Any selection other than Google or Office 365, including no selection, gets the Active
        /// Directory text.
        /// </summary>
        private void UpdateSourceLabel()
        {
            var source = comboBoxSource.SelectedItem as string;
            if (source == "Google")
            {
                textBlockSelectUser.Text = "Select user from Google Workspace";
            }
            else if (source == "Office 365")
            {
                textBlockSelectUser.Text = "Select user from Azure AD";
            }
            else
            {
                textBlockSelectUser.Text = "Select User from Active Directory";
            }
        }
        /// <summary>
        /// These display texts double as the keys the search methods switch on, because
        /// buttonSearch_Click stores the selected text itself. SamAccountName is offered only for
        /// Active Directory, and the list goes back to its first entry after every rebuild.
        /// </summary>
        private void RefreshSearchTypes()
        {
            comboBoxSearch.Items.Clear();
            comboBoxSearch.Items.Add("Display Name");
            if ((comboBoxSource.SelectedItem as string) == "Active Directory")
            {
                comboBoxSearch.Items.Add("SamAccountName");
            }
            comboBoxSearch.Items.Add("User Principal Name");
            comboBoxSearch.Items.Add("First Name");
            comboBoxSearch.Items.Add("Last Name");
            comboBoxSearch.Items.Add("Title");
            comboBoxSearch.Items.Add("Department");
            comboBoxSearch.Items.Add("Any");
            comboBoxSearch.SelectedIndex = 0;
        }

        public ObservableCollectionEx<AdUser> ADResultCollection { get { return _ADResultCollection; } }

        /// <summary>
        /// Runs on the worker thread. Any source that is neither Google nor Office 365 goes to the
        /// LDAP search.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (SearchSource == "Google")
            {
                searchUsersInGoogle(sender, e);
            }
            else if (SearchSource == "Office 365")
            {
                searchUsersInAzureAD(sender, e);
            }
            else
            {
                searchUsersInAD(sender, e);
            }
        }

        /// <summary>
        /// Unlike the other searches, the whole result arrives as one list and is added in a single
        /// dispatcher callback.
        /// </summary>
        private void searchUsersInAzureAD(object sender, DoWorkEventArgs e)
        {
            var users = OAuthHelper.lookupUsers(SearchType, SearchData);
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(addAzureResult), users);
        }

        /// <summary>
        /// Runs on the UI thread; it expects an IList&lt;AdUser&gt; and tags each user with its
        /// source before adding it.
        /// </summary>
        private void addAzureResult(object users)
        {
            foreach (var user in (IList<AdUser>)users)
            {
                user.Source = "Office 365";
                _ADResultCollection.Add(user);
            }
        }

        /// <summary>
        /// Reads every user through GoogleLookupCache and filters on the client with a
        /// case-insensitive substring test. A null or empty search text matches every user. For
        /// example, text "Smi" with type "Last Name" gives needle "smi", which matches family name
        /// "Smith" because "smith" contains "smi".
        /// </summary>
        private void searchUsersInGoogle(object sender, DoWorkEventArgs e)
        {
            try
            {
                var lookupCache = new GoogleLookupCache(GoogleServiceManager.CreateDirectoryService(googleSettings));
                var needle = (SearchData ?? "").ToLower();
                foreach (var gUser in lookupCache.GetUsers())
                {
                    // Falls back to given and family name when FullName is blank. For example,
                    // given "Ana" with a null family name gives "Ana ", which is trimmed to "Ana".
                    var displayName = gUser.Name?.FullName ?? "";
                    if (string.IsNullOrWhiteSpace(displayName) && gUser.Name != null)
                    {
                        displayName = ((gUser.Name.GivenName + " " + gUser.Name.FamilyName).Trim());
                    }
                    var givenName = gUser.Name?.GivenName ?? "";
                    var familyName = gUser.Name?.FamilyName ?? "";
                    var primaryEmail = gUser.PrimaryEmail ?? "";
                    var title = "";
                    var department = "";
                    // Only the first organization entry supplies the title and department.
                    if (gUser.Organizations != null && gUser.Organizations.Count > 0)
                    {
                        title = gUser.Organizations[0].Title ?? "";
                        department = gUser.Organizations[0].Department ?? "";
                    }

                    // Client-side filter by search type
                    bool match = false;
                    if (string.IsNullOrEmpty(needle))
                    {
                        match = true;
                    }
                    else
                    {
                        switch (SearchType)
                        {
                            case "Display Name": match = displayName.ToLower().Contains(needle); break;
                            case "User Principal Name": match = primaryEmail.ToLower().Contains(needle); break;
                            case "First Name": match = givenName.ToLower().Contains(needle); break;
                            case "Last Name": match = familyName.ToLower().Contains(needle); break;
                            case "Title": match = title.ToLower().Contains(needle); break;
                            case "Department": match = department.ToLower().Contains(needle); break;
                            // Reached for "Any", which matches when the needle appears in any of
                            // the six fields.
                            default:
                                match = displayName.ToLower().Contains(needle)
                                     || primaryEmail.ToLower().Contains(needle)
                                     || givenName.ToLower().Contains(needle)
                                     || familyName.ToLower().Contains(needle)
                                     || title.ToLower().Contains(needle)
                                     || department.ToLower().Contains(needle);
                                break;
                        }
                    }

                    if (match)
                    {
                        var adUser = new AdUser();
                        adUser.Source = "Google";
                        // Takes the raw PrimaryEmail, which may be null, rather than the
                        // empty-string copy used for filtering.
                        adUser.PrincipalName = gUser.PrimaryEmail;
                        adUser.DisplayName = displayName;
                        adUser.FirstName = givenName;
                        adUser.LastName = familyName;
                        adUser.Title = title;
                        adUser.Department = department;
                        // Each match is posted separately at Background priority, so the list
                        // fills while the loop is still running.
                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(addAdResult), adUser);
                    }
                }
            }
            catch (Exception ex)
            {
                // Stored so that RunWorkerCompleted shows it. Users posted before the failure stay
                // in the list.
                e.Result = ex;
                LoggerSimple.LogError("Google", "Google user lookup failed", ex);
            }
        }

        /// <summary>
        /// Builds an LDAP filter from the search type, optionally impersonates the configured
        /// run-as account, pages through the matches and posts each user to the UI thread.
        /// </summary>
        private void searchUsersInAD(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Matches every user object. It stays in use when the text is empty, and for
                // "Any", which has no branch below.
                string searchString = "(&(objectClass=user))";
                if (SearchData != "")
                {
                    // Escaping happens before the value is wrapped in wildcards, so characters the
                    // user types, such as * ( ) \, are matched literally. For example, "a*b"
                    // becomes "*a\2ab*".
                    string escapedData = EscapeLdapFilterValue(SearchData);
                    //If the SearchData is empty - search the whole AD.
                    if (SearchType == "Display Name")
                    {
                        searchString = "(&(objectClass=user)(displayName=*" + escapedData + "*))";
                    }
                    else if (SearchType == "User Principal Name")
                    {
                        searchString = "(&(objectClass=user)(UserPrincipalName=*" + escapedData + "*))";
                    }
                    else if (SearchType == "SamAccountName")
                    {
                        searchString = "(&(objectClass=user)(samAccountName=*" + escapedData + "*))";
                    }
                    else if (SearchType == "First Name")
                    {
                        searchString = "(&(objectClass=user)(givenName=*" + escapedData + "*))";
                    }
                    else if (SearchType == "Last Name")
                    {
                        searchString = "(&(objectClass=user)(sn=*" + escapedData + "*))";
                    }
                    else if (SearchType == "Title")
                    {
                        searchString = "(&(objectClass=user)(title=*" + escapedData + "*))";
                    }
                    else if (SearchType == "Department")
                    {
                        searchString = "(&(objectClass=user)(department=*" + escapedData + "*))";
                    }
                }
                //added to use Run as credientials to avoid double hop issues
                RunAsConfiguration runAsConfig = PersistSetting.getInstance().RunAsConfig;
                WrapperImpersonationContext impersonationContext = null;
                // Impersonation is entered before the domain entry is opened, so the directory
                // bind and search use the run-as account. The password is stored encrypted and is
                // decrypted only here.
                if (runAsConfig != null && runAsConfig.EnableRunAs)
                {
                    LoggerSimple.LogInfo("AD", "Searching users, running as: " + runAsConfig.UserName);
                    impersonationContext = new WrapperImpersonationContext(runAsConfig.DomainName, runAsConfig.UserName, Crypto.decrypt(runAsConfig.Password));
                    impersonationContext.Enter();
                }
                try
                {
                using (var domainEntry = AdUtil.getDomainDirectoryEntry())
                {
                    // Only the attributes listed here come back, and they are the same names
                    // looked up in result.Properties below.
                    var searcher = new DirectorySearcher(domainEntry);
                    searcher.SearchRoot = domainEntry;
                    searcher.Filter = searchString;
                    searcher.PropertiesToLoad.Add("UserPrincipalName");
                    searcher.PropertiesToLoad.Add("displayName");
                    searcher.PropertiesToLoad.Add("samAccountName");
                    searcher.PropertiesToLoad.Add("givenName");
                    searcher.PropertiesToLoad.Add("sn");
                    searcher.PropertiesToLoad.Add("title");
                    searcher.PropertiesToLoad.Add("department");
                    searcher.PropertiesToLoad.Add("manager");
                    // Caps the number of entries FindAll returns; paging keeps the server's own
                    // per-query limit from cutting the result short.
                    searcher.SizeLimit = 9999;
                    // Together with the size limit above, this means at most 9999 entries, fetched
                    // in pages of 1000, so at most ten pages.
                    searcher.PageSize = 1000;
                    SearchResultCollection res = null;
                    res = searcher.FindAll();

                    if (res != null)
                    {
                        foreach (SearchResult result in res)
                        {
                            AdUser adUser = new AdUser();
                            adUser.Source = "Active Directory";
                            // Every attribute is optional and only its first value is kept. The
                            // manager value is stored as the directory returns it and is not
                            // resolved to a name.
                            if (result.Properties.Contains("UserPrincipalName"))
                            {
                                adUser.PrincipalName = result.Properties["UserPrincipalName"][0].ToString();
                            }
                            if (result.Properties.Contains("samAccountName"))
                            {
                                adUser.SAMAccountName = result.Properties["samAccountName"][0].ToString();
                            }
                            if (result.Properties.Contains("displayName"))
                            {
                                adUser.DisplayName = result.Properties["displayName"][0].ToString();
                            }
                            if (result.Properties.Contains("givenName"))
                            {
                                adUser.FirstName = result.Properties["givenName"][0].ToString();
                            }
                            if (result.Properties.Contains("sn"))
                            {
                                adUser.LastName = result.Properties["sn"][0].ToString();
                            }
                            if (result.Properties.Contains("title"))
                            {
                                adUser.Title = result.Properties["title"][0].ToString();
                            }
                            if (result.Properties.Contains("department"))
                            {
                                adUser.Department = result.Properties["department"][0].ToString();
                            }
                            if (result.Properties.Contains("manager"))
                            {
                                adUser.ManagerName = result.Properties["manager"][0].ToString();
                            }
                            Dispatcher.BeginInvoke(DispatcherPriority.Background, new ParameterizedThreadStart(addAdResult), adUser);
                        }

                    }
                }
                }
                finally
                {
                    // Runs even if the bind or search throws, so the worker thread does not keep
                    // the run-as identity.
                    if (impersonationContext != null) impersonationContext.Leave();
                }

            }
            catch (Exception ex)
            {
                // Same hand-off as the Google search: the completion handler shows the exception's
                // message.
                e.Result = ex;
                LoggerSimple.LogError("AD", "samAccount lookup failed", ex);
            }

        }

        /// <summary>
        /// Replaces backslash, asterisk, both parentheses and NUL with a backslash and two hex
        /// digits, and passes every other character through. Null or empty input is returned
        /// unchanged. For example, "R&amp;D (EU)" becomes "R&amp;D \28EU\29".
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            var sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Invoked through the dispatcher, so the add and the resulting change notification happen
        /// on the UI thread.
        /// </summary>
        private void addAdResult(object item)
        {
            ADResultCollection.Add((AdUser)item);
        }

        /// <summary>
        /// Raised on the UI thread after DoWork returns. It restores the idle layout and clears
        /// backGroundRunning so that another search can start.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null && e.Result is System.Exception)
            {
                MessageBox.Show("Error: " + ((Exception)(e.Result)).Message);
            }
            //The backgroundworker only completes once all of the searching is done, so update the progressbar accordingly
            textBlockSelectUser.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            backGroundRunning = false;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {



        }


        /// <summary>
        /// Starts in the same idle layout that RunWorkerCompleted restores.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlockSelectUser.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;

        }

        /// <summary>
        /// A non-null SelectedItem means at least one row is selected. Every selected row is then
        /// appended and the window closes; otherwise the list is emptied and the window stays open.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (ListView.SelectedItem != null)
            {
                foreach (AdUser user in ListView.SelectedItems)
                {
                    selectedUserPrincipleNames.Add(user);
                }
                Close();
            }
            else
            {
                selectedUserPrincipleNames.Clear();
                MessageBox.Show("Please select a User.");
            }
        }

        /// <summary>
        /// A header that was not the last one clicked starts at ascending, and a repeat click flips
        /// the direction. For example, clicking Name gives ascending, clicking it again gives
        /// descending, and clicking Title then gives ascending and removes the arrow from Name.
        /// Padding headers are ignored.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null)
            {
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }

                    // The sort key is the column's bound property path, so a sortable column has
                    // to be bound through DisplayMemberBinding.
                    var columnBinding = (Binding)headerClicked.Column.DisplayMemberBinding;
                    var sortBy = columnBinding.Path.Path;


                    Sort(sortBy, direction);
                    //Set the Arrows
                    if (direction == ListSortDirection.Ascending)
                    {

                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;

                    }
                    else
                    {

                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }
                    //Remove Arrow on last Header
                    if (_lastHeaderClicked != null && !headerClicked.Equals(_lastHeaderClicked))
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// Replaces any earlier sort with this single key on the default view of the list's items
        /// source, then refreshes the view so it reorders.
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

        /// <summary>
        /// The results are cleared and the indicators switched before the worker starts. A missing
        /// source selection falls back to Active Directory.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {

            if (backGroundRunning)
            {
                return;
            }
            backGroundRunning = true;
            ADResultCollection.Clear();
            textBlockSelectUser.Visibility = System.Windows.Visibility.Hidden;
            textBlock2.Visibility = System.Windows.Visibility.Visible;
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            // SelectionBoxItem holds the selected entry's text, which the searches compare against
            // their literal field names.
            SearchType = comboBoxSearch.SelectionBoxItem.ToString();
            SearchData = textBoxSearch.Text;
            SearchSource = (comboBoxSource.SelectedItem as string) ?? "Active Directory";

            backgroundWorker.RunWorkerAsync();
        }
        /// <summary>
        /// This adds blocking behavior to ObservableCollection, for threaded operations. 
        /// Adapted from https://msdn.microsoft.com/en-us/library/ee712808%28v=vs.110%29.aspx?f=255&MSPPError=-2147217396
        /// This was added to fix the error when searching for very large directories - "This type of CollectionView does not support changes to its SourceCollection from a thread different from the Dispatcher thread"
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            // Override the event so this class can access it
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            /// <summary>
            /// Raises the event to each subscriber in turn. A subscriber that is a DispatcherObject
            /// owned by another thread is called synchronously through its own dispatcher at
            /// DataBind priority, and every other subscriber is called on the current thread.
            /// BlockReentrancy stops a handler from changing the collection during the
            /// notification.
            /// </summary>
            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // Be nice - use BlockReentrancy like MSDN said
                using (BlockReentrancy())
                {
                    // Reads the overriding event's own delegate, since that is where subscriptions
                    // to this class are stored.
                    NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
                    if (eventHandler == null)
                        return;


                    // Walk thru invocation list
                    foreach (NotifyCollectionChangedEventHandler handler in eventHandler.GetInvocationList())
                    {
                        // Handlers whose target is not a DispatcherObject, including static
                        // handlers with a null target, fall through to a direct call.
                        DispatcherObject dispatcherObject = handler.Target as DispatcherObject;

                        // If the subscriber is a DispatcherObject and different thread
                        if (dispatcherObject != null && !dispatcherObject.CheckAccess())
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
