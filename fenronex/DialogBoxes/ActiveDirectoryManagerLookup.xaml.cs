/*
 * Searches Active Directory for user accounts and lets the user pick one, whose account name is
 * written back into the main window. A search click stores the chosen field and the escaped text,
 * clears the result list and starts a background worker. The worker builds an LDAP filter,
 * searches the domain under its default naming context, and adds each user found as a row on the
 * UI thread. Clicking a column header sorts the default view over the list and swaps the header's
 * arrow template. The select button copies the chosen row's account name and closes the dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.DirectoryServices;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace FenroNex.DialogBoxes
{
    public partial class ActiveDirectoryManagerLookup
    {
        /// <summary>
        /// Looked up from the resources in the constructor; its IsBusy flag is what stops a second
        /// search from starting while one is still running.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Backing store for ADResultCollection; the worker fills it one row at a time through the
        /// dispatcher, and it is cleared at the start of each search.
        /// </summary>
        private readonly ObservableCollectionEx<ADResultData> _ADResultCollection = new ObservableCollectionEx<ADResultData>();
        /// <summary>
        /// Written on the UI thread just before RunWorkerAsync and read by DoWork; holds the
        /// ToString text of the selected combo box item, which DoWork compares against fixed
        /// strings to pick the LDAP attribute.
        /// </summary>
        private string SearchType = "";
        /// <summary>
        /// Search text after LDAP escaping; empty text makes DoWork list every user object.
        /// </summary>
        private string SearchData = "";
        /// <summary>
        /// Header and direction of the last sort, kept so a second click on the same header flips
        /// the direction and a click on another header can clear the old arrow.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        public ActiveDirectoryManagerLookup()
        {
            InitializeComponent();
            // FindResource throws if no resource has this key, so the window cannot be constructed
            // without it.
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        //------------------------------------------------------
        //
        //  Data Object -1-
        //
        //------------------------------------------------------

        public class ADResultData
        {
            /// <summary>
            /// One row of the result list; DoWork sets every property to an empty string before
            /// filling the ones the directory returned, so bindings and sorting never see null.
            /// </summary>
            private string _ADSamAccountName;
            public string ADSamAccountName
            {
                get { return _ADSamAccountName; }
                set { _ADSamAccountName = value; }
            }

            private string _ADDisplayName;
            public string ADDisplayName
            {
                get { return _ADDisplayName; }
                set { _ADDisplayName = value; }
            }


            private string _ADFirstName;
            public string ADFirstName
            {
                get { return _ADFirstName; }
                set { _ADFirstName = value; }
            }

            private string _ADLastName;
            public string ADLastName
            {
                get { return _ADLastName; }
                set { _ADLastName = value; }
            }


            private string _ADTitle;
            public string ADTitle
            {
                get { return _ADTitle; }
                set { _ADTitle = value; }
            }



            private string _ADDepartment;
            public string ADDepartment
            {
                get { return _ADDepartment; }
                set { _ADDepartment = value; }
            }

        }

        //------------------------------------------------------
        //
        //  ObservableCollectionEx -2-
        //
        //------------------------------------------------------

        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            /// <summary>
            /// Redeclared so that OnCollectionChanged below raises its own handler list instead of
            /// the base event.
            /// </summary>
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            /// <summary>
            /// Raises the change to each subscriber separately: a handler whose target is a
            /// DispatcherObject owned by another thread runs synchronously through that object's
            /// dispatcher at DataBind priority, and any other handler runs directly on the calling
            /// thread.
            /// </summary>
            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // Copied to a local so the null check and the invocation list use the same
                // snapshot even if subscribers change meanwhile.
                NotifyCollectionChangedEventHandler collectionChanged = CollectionChanged;
                if (collectionChanged == null) return;

                // The reentrancy block is held for the whole loop, covering dispatched handlers
                // too, since Invoke waits for each one to finish.
                using (BlockReentrancy())
                {
                    Delegate[] delegates = collectionChanged.GetInvocationList();
                    foreach (NotifyCollectionChangedEventHandler handler in delegates)
                    {
                        // Handlers with no target, such as static methods, or with a target that
                        // is not a DispatcherObject fall through to the direct call below.
                        System.Windows.Threading.DispatcherObject dispatcherObject = handler.Target as System.Windows.Threading.DispatcherObject;
                        if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                        {
                            dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind, handler, this, e);
                        }
                        else
                            handler(this, e);
                    }
                }
            }
        }

        //------------------------------------------------------
        //
        //  ADResultCollection -3-
        //
        //------------------------------------------------------

        public ObservableCollectionEx<ADResultData> ADResultCollection
        {
            // Returns the same instance for the window's lifetime, so a binding made once keeps
            // seeing every later Clear and Add.
            get { return _ADResultCollection; }
        }

        //------------------------------------------------------
        //
        //  BackgroundWorker_DoWork -4-
        //
        //------------------------------------------------------

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // load it all first
            try
            {
                // The default filter matches every user object; it stays in force when the text is
                // empty or the selected item matches none of the strings below.
                string filter = "(&(objectClass=user))";

                if (SearchData != "")
                {
                    // The compared strings are what ComboBoxItem.ToString returns: the type name,
                    // a colon and the item's content. For example, Display Name with the text smi
                    // gives (&(objectClass=user)(displayName=*smi*)), a contains match.
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Display Name")
                    {
                        filter = "(&(objectClass=user)(displayName=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: SamAccountName")
                    {
                        filter = "(&(objectClass=user)(SamAccountName=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: First Name")
                    {
                        filter = "(&(objectClass=user)(givenName=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Last Name")
                    {
                        filter = "(&(objectClass=user)(sn=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Title")
                    {
                        filter = "(&(objectClass=user)(title=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Department")
                    {
                        filter = "(&(objectClass=user)(department=*" + SearchData + "*))";
                    }

                }

                // RootDSE is read first to learn the current domain's default naming context,
                // which then becomes the search root.
                System.DirectoryServices.DirectoryEntry deRoot = new System.DirectoryServices.DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = deRoot.Properties["defaultNamingContext"].Value.ToString();
                System.DirectoryServices.DirectoryEntry de = new System.DirectoryServices.DirectoryEntry("LDAP://" + defaultNamingContext);
                System.DirectoryServices.DirectorySearcher dirSearcher = new System.DirectoryServices.DirectorySearcher(de);

                dirSearcher.SearchRoot = de;

                dirSearcher.Filter = filter;

                dirSearcher.PropertiesToLoad.Add("SamAccountName");
                dirSearcher.PropertiesToLoad.Add("displayName");
                dirSearcher.PropertiesToLoad.Add("givenName");
                dirSearcher.PropertiesToLoad.Add("sn");
                dirSearcher.PropertiesToLoad.Add("title");
                dirSearcher.PropertiesToLoad.Add("department");

                // PageSize makes the server return results in pages of 1000, while SizeLimit stops
                // the search after 9999 entries in total.
                dirSearcher.SizeLimit = 9999;
                dirSearcher.PageSize = 1000;


                System.DirectoryServices.SearchResultCollection allUsers = null;
                allUsers = dirSearcher.FindAll();

                if (allUsers != null)
                {
                    foreach (System.DirectoryServices.SearchResult values in allUsers)
                    {
                        ADResultData data = new ADResultData();

                        data.ADSamAccountName = "";
                        data.ADDisplayName = "";
                        data.ADFirstName = "";
                        data.ADLastName = "";
                        data.ADTitle = "";
                        data.ADDepartment = "";

                        // An attribute absent on an entry is not in Properties, so the Contains
                        // check avoids indexing a missing key; only the first value of each
                        // attribute is kept.
                        if (values.Properties.Contains("SamAccountName"))
                        {
                            data.ADSamAccountName = values.Properties["SamAccountName"][0].ToString();
                        }
                        if (values.Properties.Contains("displayName"))
                        {
                            data.ADDisplayName = values.Properties["displayName"][0].ToString();
                        }
                        if (values.Properties.Contains("givenName"))
                        {
                            data.ADFirstName = values.Properties["givenName"][0].ToString();
                        }
                        if (values.Properties.Contains("sn"))
                        {
                            data.ADLastName = values.Properties["sn"][0].ToString();
                        }
                        if (values.Properties.Contains("title"))
                        {
                            data.ADTitle = values.Properties["title"][0].ToString();
                        }
                        if (values.Properties.Contains("department"))
                        {
                            data.ADDepartment = values.Properties["department"][0].ToString();
                        }

                        // Called on the worker thread; the Add itself runs on the UI thread so
                        // the collection is only ever changed there.
                        Dispatcher.Invoke(new Action(() => ADResultCollection.Add(data)));
                    }
                }

                if (allUsers == null)
                {
                }

                de.Close();
            }
            catch (Exception exceptionObject)
            {
                // Rows added before the failure stay in the list, and RunWorkerCompleted still
                // runs because the exception does not escape DoWork.
                MessageBox.Show(exceptionObject.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        //------------------------------------------------------
        //
        //  BackgroundWorker_RunWorkerCompleted -5-
        //
        //------------------------------------------------------

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Restores the idle state set by Window_Loaded, hiding the busy text and progress bar
            // whether the search succeeded or failed.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
        }

        //------------------------------------------------------
        //
        //  BackgroundWorker_ProgressChanged -6-
        //
        //------------------------------------------------------

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        //------------------------------------------------------
        //
        //  Window_Loaded -7-
        //
        //------------------------------------------------------

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts in the idle state: textBlock1 is shown, and the busy text and progress bar
            // stay hidden until a search begins.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
        }

        //------------------------------------------------------
        //
        //  button1_Click -8-
        //
        //------------------------------------------------------

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The main window is cast directly, so this dialog expects the application's main
            // window to be a MainWindow.
            MainWindow wnd = (MainWindow)Application.Current.MainWindow;

            if (ListView.SelectedItem != null)
            {
                ADResultData selecteditem = ListView.SelectedItem as ADResultData;

                // Only the account name is passed back; it goes into the main window's manager
                // text box before the dialog closes.
                wnd.textBoxTemplate1Manager.Text = selecteditem.ADSamAccountName.ToString();

                Close();
            }
            else
            {
                MessageBox.Show("Please select a User.");
            }
        }

        //------------------------------------------------------
        //
        //  GridViewColumnHeaderClickedHandler -9-
        //
        //------------------------------------------------------

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            // OriginalSource gives the element actually clicked; anything other than a column
            // header is ignored.
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null)
            {
                // The padding header fills the space to the right of the last column and has no
                // column binding, so it is skipped.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // For example, a first click on Title sorts ascending, a second click
                    // descending and a third ascending again; clicking Department next restarts at
                    // ascending.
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

                    GridViewColumn gridcolumn = headerClicked.Column;
                    Binding binding = (gridcolumn.DisplayMemberBinding as Binding);
                    // The sort key is the column's binding path, such as ADLastName, so sorting
                    // relies on the column using DisplayMemberBinding.
                    string sortString = binding.Path.Path;

                    Sort(sortString, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        // The arrow templates come from the window resources; the as cast gives
                        // null if a key is absent, which leaves the header with no template.
                        headerClicked.Column.HeaderTemplate =
                            this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate =
                            this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Remove arrow from previously sorted header 
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    // Saved after the templates change, so the next click compares against this
                    // header and direction.
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        //------------------------------------------------------
        //
        //  Sort -10-
        //
        //------------------------------------------------------

        private void Sort(string sortBy, ListSortDirection direction)
        {
            // Sorting the default view reorders what the list shows without reordering the
            // collection itself.
            ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(ListView.ItemsSource);

            // Cleared first so only the clicked column sorts; without this, each click would add
            // another key behind the earlier ones.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }

        //------------------------------------------------------
        //
        //  buttonSearch_Click -11-
        //
        //------------------------------------------------------

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks, including Enter presses, while a search is running, since
            // RunWorkerAsync throws on a busy worker.
            if (backgroundWorker.IsBusy)
            {
                return;
            }

            // Cleared on the UI thread before the worker starts, so rows from an earlier search
            // never mix with new ones.
            ADResultCollection.Clear();
            textBlock1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;


            // Both values are captured here on the UI thread because DoWork reads these fields
            // rather than the controls.
            SearchType = comboBoxSearch.SelectedItem.ToString();
            SearchData = EscapeLdapFilterValue(textBoxSearch.Text);

            backgroundWorker.RunWorkerAsync();
        }

        //------------------------------------------------------
        //
        //  EscapeLdapFilterValue -12-
        //
        //------------------------------------------------------

        private static string EscapeLdapFilterValue(string value)
        {
            // Backslash is replaced before the other characters, so the backslashes those
            // replacements add are not escaped again; for example, a(b becomes a\28b.
            if (value == null)
            {
                return value;
            }

            // '*' is left as is so that wildcards keep working
            return value.Replace("\\", "\\5c").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }

        //------------------------------------------------------
        //
        //  OnKeyDownHandler -13-
        //
        //------------------------------------------------------

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Return raises Click on the search button instead of calling the handler, so it takes
            // the same path, busy check included.
            if (e.Key == Key.Return)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }


    }
}
