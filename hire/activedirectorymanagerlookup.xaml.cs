/*
 * Searches domain users by a substring of one chosen attribute, lists them in a sortable grid, and
 * copies the chosen user's SamAccountName into the main window's manager text box. The search
 * click captures the combo box choice and the escaped search text into fields, clears the list and
 * starts a background worker. The worker builds an LDAP filter, pages through all matches and adds
 * one row per user into ADResultCollection from the worker thread; ObservableCollectionEx carries
 * each change notification over to the UI thread. The completion handler only restores the idle
 * display.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.DirectoryServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Data;
using System.Windows.Input;


namespace SelvaTor
{
    public partial class ActiveDirectoryManagerLookup : Window
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Filled from the worker thread by DoWork and cleared on the UI thread by the search
        /// click.
        /// </summary>
        public ObservableCollectionEx<ADResultData> ADResultCollection
        {
            get { return _ADResultCollection; }
        }
        private ObservableCollectionEx<ADResultData> _ADResultCollection = new ObservableCollectionEx<ADResultData>();

        /// <summary>
        /// Holds the ToString of the selected ComboBoxItem, which is the type name, a colon and the
        /// item's content, e.g. System.Windows.Controls.ComboBoxItem: Title. DoWork compares it to
        /// exact literals, so a changed item caption falls back to the all-users filter.
        /// </summary>
        private string SearchType = "";
        /// <summary>
        /// Escaped search text; an empty value makes DoWork list every user.
        /// </summary>
        private string SearchData = "";

        /// <summary>
        /// One grid row per directory user; DoWork sets every property to an empty string before
        /// copying attributes, so absent attributes show blank and none stay null.
        /// </summary>
        public class ADResultData
        {
            public string ADSamAccountName
            {
                get;
                set;
            }
            public string ADDisplayName
            {
                get;
                set;
            }
            public string ADFirstName
            {
                get;
                set;
            }
            public string ADLastName
            {
                get;
                set;
            }
            public string ADTitle
            {
                get;
                set;
            }
            public string ADDepartment
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Raises CollectionChanged to each subscriber on its own dispatcher thread when the
        /// subscriber is a DispatcherObject bound to another thread. This matters here because
        /// DoWork adds rows on the worker thread.
        /// </summary>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // The reentrancy block is held for the whole notification loop, including the
                // waits on the UI thread.
                using (BlockReentrancy())
                {
                    NotifyCollectionChangedEventHandler handlers = this.CollectionChanged;
                    if (handlers == null)
                    {
                        return;
                    }

                    foreach (NotifyCollectionChangedEventHandler handler in handlers.GetInvocationList())
                    {
                        DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                        if (dispatcherObject != null && !dispatcherObject.CheckAccess())
                        {
                            // Invoke blocks the worker until the UI handler returns, so the view
                            // sees each Add before the next row is added.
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

        public ActiveDirectoryManagerLookup()
        {
            InitializeComponent();
            BackgroundWorker bw = this.FindResource("backgroundWorker") as BackgroundWorker;
            this.backgroundWorker = bw;
        }

        /// <summary>
        /// Builds the filter from SearchType and SearchData, then queries the domain. For Display
        /// Name with input smi, the filter is (&amp;(objectClass=user)(displayName=*smi*)), a
        /// contains match; empty input or an unmatched type keeps (&amp;(objectClass=user)), which
        /// returns every user. Errors are shown and swallowed, so the completion handler sees no
        /// error, and any rows added before the failure stay listed.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            DirectoryEntry entry = null;
            DirectorySearcher search = null;
            System.DirectoryServices.SearchResultCollection results = null;
            try
            {
                string filter = "(&(objectClass=user))";
                if (SearchData != "")
                {
                    // The six checks compare against distinct strings, so at most one replaces the
                    // default filter.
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

                entry = AdUtil.getDomainDirectoryEntry();

                search = new DirectorySearcher(entry);
                search.SearchRoot = entry;
                search.Filter = filter;
                search.PropertiesToLoad.Add("SamAccountName");
                search.PropertiesToLoad.Add("displayName");
                search.PropertiesToLoad.Add("givenName");
                search.PropertiesToLoad.Add("sn");
                search.PropertiesToLoad.Add("title");
                search.PropertiesToLoad.Add("department");
                // Paging keeps the directory server's own lower limit from cutting the list
                // short.
                search.SizeLimit = 9999;
                // With PageSize set, the search is paged in 1000-entry requests while SizeLimit
                // caps the total at 9999 results.
                search.PageSize = 1000;

                // The results are read as the foreach walks them; the collection is disposed in
                // the finally block.
                results = search.FindAll();


                if (results != null)
                {
                    foreach (System.DirectoryServices.SearchResult searchResult in results)
                    {

                        ADResultData addata = new ADResultData();


                        addata.ADSamAccountName = "";
                        addata.ADDisplayName = "";
                        addata.ADFirstName = "";
                        addata.ADLastName = "";
                        addata.ADTitle = "";
                        addata.ADDepartment = "";


                        if (searchResult.Properties.Contains("SamAccountName"))
                        {
                            // Only the first value of each attribute is copied.
                            addata.ADSamAccountName = searchResult.Properties["SamAccountName"][0].ToString();
                        }
                        if (searchResult.Properties.Contains("displayName"))
                        {
                            addata.ADDisplayName = searchResult.Properties["displayName"][0].ToString();
                        }
                        if (searchResult.Properties.Contains("givenName"))
                        {
                            addata.ADFirstName = searchResult.Properties["givenName"][0].ToString();
                        }
                        if (searchResult.Properties.Contains("sn"))
                        {
                            addata.ADLastName = searchResult.Properties["sn"][0].ToString();
                        }
                        if (searchResult.Properties.Contains("title"))
                        {
                            addata.ADTitle = searchResult.Properties["title"][0].ToString();
                        }
                        if (searchResult.Properties.Contains("department"))
                        {
                            addata.ADDepartment = searchResult.Properties["department"][0].ToString();
                        }

                        // Called on the worker thread; ObservableCollectionEx hands the change
                        // notification to the UI thread.
                        ADResultCollection.Add(addata);
                    } // End of foreach

                }

                entry.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);

            }
            finally
            {
                // Disposal runs in reverse order of creation and skips anything not created, for
                // example when getDomainDirectoryEntry throws and all three are still null.
                if (results != null)
                {
                    results.Dispose();
                }
                if (search != null)
                {
                    search.Dispose();
                }
                if (entry != null)
                {
                    entry.Dispose();
                }
            }

        } // End of BackgroundWorker_DoWork

        /// <summary>
        /// Only restores the idle display; the rows were already added during DoWork.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;
        }



        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The cast is made before the selection check: Application.Current.MainWindow must be
            // a MainWindow, or this throws InvalidCastException even when nothing is selected.
            MainWindow mainWin = (MainWindow)System.Windows.Application.Current.MainWindow;


            if (this.ListView.SelectedItem != null)
            {

                ADResultData data = this.ListView.SelectedItem as ADResultData;


                // ADSamAccountName was defaulted to an empty string in DoWork, so a user without
                // that attribute writes an empty manager value.
                mainWin.textBoxTemplate1Manager.Text = data.ADSamAccountName.ToString();

                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select a User.");
            }



        }



        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        /// <summary>
        /// Clicking the same header flips between ascending and descending; a different header
        /// starts at ascending, and the previous header's arrow is removed.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // Padding headers fill the space after the last column and are not sorted.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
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

                    // Every sortable column must use a Binding as its DisplayMemberBinding; the
                    // binding's path names the ADResultData property to sort on.
                    var columnBinding = (Binding)headerClicked.Column.DisplayMemberBinding;
                    var sortBy = columnBinding.Path.Path;

                    Sort(sortBy, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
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
        /// Replaces any previous sort on the default view of the list's items, so only one key
        /// applies; because that view persists, rows from a later search are placed in the same
        /// order.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ListView.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }








        /// <summary>
        /// The list is cleared and the inputs are read here on the UI thread before the worker
        /// starts, so DoWork reads only fields and no controls. comboBoxSearch must have a selected
        /// item, or the ToString call throws.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                return;
            }
            this.ADResultCollection.Clear();
            textBlock1.Visibility = Visibility.Collapsed;
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;
            this.SearchType = this.comboBoxSearch.SelectedItem.ToString();
            this.SearchData = EscapeLdapFilterValue(this.textBoxSearch.Text);
            backgroundWorker.RunWorkerAsync();
        }


        /// <summary>
        /// Escapes backslash, asterisk, parentheses and NUL as a backslash plus two hex digits, so
        /// only the * wildcards that DoWork adds around the value act as wildcards; input a*b
        /// becomes a\2ab and the filter (sn=*a\2ab*). Null or empty input is returned as is.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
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


        /// <summary>
        /// Enter raises the search button's Click event, reusing its busy check.
        /// </summary>
        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }
    }
}
