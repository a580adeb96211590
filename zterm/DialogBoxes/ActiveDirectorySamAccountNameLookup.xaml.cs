/*
 * Lets the user search the directory for user accounts and copy one account's SamAccountName into
 * the main window. buttonSearch_Click saves the chosen attribute and the search text into fields
 * and starts the background worker. BackgroundWorker_DoWork builds an LDAP filter from those
 * fields, searches the whole default domain and adds one ADResultData per hit to
 * ADResultCollection. Those adds happen off the UI thread, so ObservableCollectionEx forwards each
 * change notification to its listener's dispatcher. RunWorkerCompleted restores the idle display,
 * header clicks sort the list view, and button1_Click returns the selected row.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Threading;
using System.DirectoryServices;


namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ActiveDirectorySamAccountNameLookup.xaml
    /// </summary>
    public partial class ActiveDirectorySamAccountNameLookup : Window
    {
        /// <summary>
        /// One search hit. DoWork first sets all six properties to "", so any attribute missing
        /// from a directory entry shows as empty text, never null.
        /// </summary>
        public class ADResultData
        {
            public string ADSamAccountName { get; set; }
            public string ADDisplayName { get; set; }
            public string ADFirstName { get; set; }
            public string ADLastName { get; set; }
            public string ADTitle { get; set; }
            public string ADDepartment { get; set; }
        }

        // Raises collection change notifications on the dispatcher thread of each listener
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            /// <summary>
            /// Overriding the event means subscribers are stored in this class, not the base, and
            /// OnCollectionChanged below walks that list itself.
            /// </summary>
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            /// <summary>
            /// Each handler is called on the right thread. If the handler's target is a
            /// DispatcherObject owned by another thread, Dispatcher.Invoke runs it synchronously at
            /// DataBind priority, so the worker waits until the UI has processed one Add before
            /// making the next. Any other handler, including one already on its own thread, runs
            /// directly on the calling thread.
            /// </summary>
            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // BlockReentrancy marks the collection busy while listeners are notified.
                // Disposing the returned object at the end of the using block allows changes
                // again.
                using (IDisposable reentrancyBlock = BlockReentrancy())
                {
                    // The delegate is copied to a local first, so a subscriber leaving mid-loop
                    // does not change the list being walked.
                    NotifyCollectionChangedEventHandler collectionChanged = CollectionChanged;
                    // With no subscribers there is nothing to notify.
                    if (collectionChanged == null) return;

                    foreach (NotifyCollectionChangedEventHandler handler in collectionChanged.GetInvocationList())
                    {
                        DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                        if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                        {
                            dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                        }
                        else
                        {
                            handler(this, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Taken from the window's resources in the constructor. This handler's search button
        /// refuses to start it while it is busy.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// The same collection instance is kept for the window's lifetime. Each search clears it
        /// instead of replacing it, so anything bound to ADResultCollection stays attached.
        /// </summary>
        private ObservableCollectionEx<ADResultData> _ADResultCollection = new ObservableCollectionEx<ADResultData>();
        /// <summary>
        /// SearchType and SearchData are copies of control values taken on the UI thread in
        /// buttonSearch_Click. DoWork reads them because the worker thread cannot read the
        /// controls.
        /// </summary>
        private string SearchType = "";
        private string SearchData = "";

        // Add Sorting by Column
        private GridViewColumnHeader _lastHeaderClicked = null;
        /// <summary>
        /// Together with _lastHeaderClicked, this records the last sort so that clicking the same
        /// header again reverses it.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;


        public ActiveDirectorySamAccountNameLookup()
        {
            InitializeComponent();
            // FindResource throws if the key is absent. It has to run after InitializeComponent,
            // which loads the window's resources.
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        public ObservableCollectionEx<ADResultData> ADResultCollection
        {
            get
            {
                return this._ADResultCollection;
            }
        }

        /// <summary>
        /// Escapes the characters that have special meaning in an LDAP filter value, one character
        /// at a time, so no escape is ever escaped twice. For example, "Smith (IT)" becomes "Smith
        /// \28IT\29". A typed "*" becomes "\2a" and matches a literal asterisk, while the wildcards
        /// that DoWork wraps around the value still match any text.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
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

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // ------------ query users for listing
                string query = "(&(objectClass=user))";

                // If the search text is empty, the filter stays at the all-users query above.
                if (SearchData != "")
                {
                    string searchValue = EscapeLdapFilterValue(SearchData);
                    // SearchType holds ComboBoxItem.ToString(), which is the type name, ": " and
                    // the item's content, so the content must match one of these strings exactly.
                    // If none matches, the all-users filter is used. For example, Title with "Eng"
                    // gives (&(objectClass=user)(title=*Eng*)).
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Display Name")
                    {
                        query = "(&(objectClass=user)(displayName=*" + searchValue + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: SamAccountName")
                    {
                        query = "(&(objectClass=user)(SamAccountName=*" + searchValue + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: First Name")
                    {
                        query = "(&(objectClass=user)(givenName=*" + searchValue + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Last Name")
                    {
                        query = "(&(objectClass=user)(sn=*" + searchValue + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Title")
                    {
                        query = "(&(objectClass=user)(title=*" + searchValue + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Department")
                    {
                        query = "(&(objectClass=user)(department=*" + searchValue + "*))";
                    }
                }

                // ------------
                DirectoryEntry defaultNamingContext = new DirectoryEntry("LDAP://RootDSE");
                // Binds to RootDSE only to read defaultNamingContext, the distinguished name of
                // the current domain. The next entry binds to that name, so the search covers the
                // whole domain. A failure to reach the directory throws into the catch below.
                String domain = defaultNamingContext.Properties["defaultNamingContext"].Value.ToString(); // get domain name

                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://" + domain); // search entire domain
                DirectorySearcher searcher = new DirectorySearcher(rootDSE);

                searcher.SearchRoot = rootDSE;
                searcher.Filter = (query);

                // Only these six attributes are fetched, and they are the same six read into each
                // row below. A new column needs its attribute added here as well.
                searcher.PropertiesToLoad.Add("SamAccountName");
                searcher.PropertiesToLoad.Add("displayName");
                searcher.PropertiesToLoad.Add("givenName");
                searcher.PropertiesToLoad.Add("sn");
                searcher.PropertiesToLoad.Add("title");
                searcher.PropertiesToLoad.Add("department");

                //It could be that there are more users in the Active Directory then you have specified as the size limit of the query. 
                //Default value on the Active Directory searcher limit is 1000
                //Set the limit to the maximum
                searcher.SizeLimit = 9999;
                // A non-zero PageSize makes the searcher fetch results in pages of 1000, so a
                // server's per-query limit does not cut the list short. SizeLimit still stops the
                // total at 9999.
                searcher.PageSize = 1000;

                SearchResultCollection Usersresults = null;
                Usersresults = searcher.FindAll();

                // Store
                if (Usersresults != null)
                {
                    // Each hit becomes one row. Adding it raises a notification that
                    // ObservableCollectionEx sends on to the UI thread.
                    foreach (SearchResult Usersresult in Usersresults)
                    {
                        ADResultData ADResultData1 = new ADResultData();
                        ADResultData1.ADSamAccountName = "";
                        ADResultData1.ADDisplayName = "";
                        ADResultData1.ADFirstName = "";
                        ADResultData1.ADLastName = "";
                        ADResultData1.ADTitle = "";
                        ADResultData1.ADDepartment = "";

                        if (Usersresult.Properties.Contains("SamAccountName") == true)
                        {
                            // Only the first value of each attribute is used. Each Contains check
                            // prevents an exception when an entry lacks that attribute.
                            ADResultData1.ADSamAccountName = Usersresult.Properties["SamAccountName"][0].ToString();
                        }
                        if (Usersresult.Properties.Contains("displayName") == true)
                        {
                            ADResultData1.ADDisplayName = Usersresult.Properties["displayName"][0].ToString();
                        }
                        if (Usersresult.Properties.Contains("givenName") == true)
                        {
                            ADResultData1.ADFirstName = Usersresult.Properties["givenName"][0].ToString();
                        }
                        if (Usersresult.Properties.Contains("sn") == true)
                        {
                            ADResultData1.ADLastName = Usersresult.Properties["sn"][0].ToString();
                        }
                        if (Usersresult.Properties.Contains("title") == true)
                        {
                            ADResultData1.ADTitle = Usersresult.Properties["title"][0].ToString();
                        }
                        if (Usersresult.Properties.Contains("department") == true)
                        {
                            ADResultData1.ADDepartment = Usersresult.Properties["department"][0].ToString();
                        }
                        // add to Observable Collection
                        ADResultCollection.Add(ADResultData1);
                    }//end foreach (SearchResult usersresult in usersresults)
                }//end: if (usersresults != null)

                rootDSE.Close();

            }
            catch (Exception ex)
            {
                // Errors are shown and swallowed here, so the worker still completes normally and
                // RunWorkerCompleted restores the idle display. Rows added before the failure stay
                // in the list.
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Returns the display to the same idle state that Window_Loaded sets: prompt shown,
            // loading text and progress bar hidden.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden; // Loading
            progressBar1.Visibility = Visibility.Hidden; // progressBar1
        }
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden; // Loading
            progressBar1.Visibility = Visibility.Hidden; // progressBar1
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            MainWindow qwindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (ListView.SelectedItem != null)
            {
                ADResultData _ADResultData;
                _ADResultData = ListView.SelectedItem as ADResultData;
                qwindow.textBoxSamAccountName.Text = _ADResultData.ADSamAccountName.ToString();
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select a User.");
            }
        }


        /// Sorting GridView by column...==================
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            // Clicks whose source is not a column header are ignored.
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // The padding header is the filler area to the right of the last column, and it
                // has no column to sort.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // A new column always starts ascending, and repeated clicks on the same column
                    // alternate. For example, clicking ADTitle three times sorts ascending, then
                    // descending, then ascending.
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
                    var columnBinding = headerClicked.Column.DisplayMemberBinding as Binding;
                    // The sort key is the binding path of the column's DisplayMemberBinding, such
                    // as "ADTitle", so it names an ADResultData property.
                    var sortBy = columnBinding.Path.Path; // get path for the binding
                    Sort(sortBy, direction); // sort the items

                    if (direction == ListSortDirection.Ascending)
                    {
                        // The arrow templates come from the window's resources. If a key is
                        // missing, the as cast gives null and the header falls back to its default
                        // look.
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Remove arrow from previously sorted header
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        // Clearing the previous header's template keeps the arrow on one column at
                        // a time.
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }


                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {

            // The default view is the one the ListView displays. Clearing its sort descriptions
            // leaves a single sort key. The sort stays on this view, so rows added by later
            // searches are placed in sorted order.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(ListView.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }    


        //==================================================

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException if the worker is already running,
            // and this check avoids that.
            if (backgroundWorker.IsBusy)
            {
                return;
            }

            // The previous results are cleared on the UI thread before the worker starts adding
            // new ones.
            ADResultCollection.Clear();

            textBlock1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Visible; // Loading
            progressBar1.Visibility = Visibility.Visible; // progressBar1
            // An item must be selected in comboBoxSearch, because ToString on a null SelectedItem
            // throws.
            SearchType = comboBoxSearch.SelectedItem.ToString();
            SearchData = textBoxSearch.Text;

            // Search stays enabled here; a second click while the worker runs is ignored above.
            backgroundWorker.RunWorkerAsync();
        }
    }
}
