/*
 * Shows offices from either an Office 365 store or a cached Active Directory domain import, and
 * lets the user pick one. The isAzure flag, fixed at construction, chooses the source in both the
 * background refresh and refreshOfficeView. On load the cached list appears at once; a background
 * worker may then sync or import, and its completion handler reloads the list on the UI thread.
 * Confirming a row stores it in SelectedValue and sets the static SelectionConfirmed before the
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using Microsoft.CSharp;
using System.CodeDom.Compiler;


namespace SelvaTor
{
    public partial class ActiveDirectoryOfficeLookup : Window
    {
        /// <summary>
        /// Getter only: refreshOfficeView clears and refills this same instance rather than
        /// replacing it.
        /// </summary>
        public ObservableCollectionEx<ADOffice> ADResultCollection
        {
            get { return _ADResultCollection; }
        }

        private ObservableCollectionEx<ADOffice> _ADResultCollection = new ObservableCollectionEx<ADOffice>();
        private bool isAzure;
        /// <summary>
        /// Passed to importUsers on the non-Azure path; the worker does not read the lookup-context
        /// text box filled in the constructor.
        /// </summary>
        private string lookupContextUrl;
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Raises CollectionChanged to each subscriber on that subscriber's own dispatcher thread
        /// when the subscriber is a DispatcherObject bound to another thread; all other subscribers
        /// run directly on the thread that changed the collection.
        /// </summary>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            /// <summary>
            /// Overriding the event gives this class its own subscriber list, which
            /// OnCollectionChanged reads; the base implementation is not called.
            /// </summary>
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                using (BlockReentrancy())
                {
                    // Copied to a local so the null check and the loop see the same subscriber
                    // list.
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
                            // Invoke is synchronous, so the changing thread waits, at DataBind
                            // priority, until the handler has run on the target's thread.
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
        /// The window's resources must hold a BackgroundWorker under the key "backgroundWorker";
        /// FindResource throws if the key is missing.
        /// </summary>
        public ActiveDirectoryOfficeLookup(bool azure, string contextUrl)
        {
            InitializeComponent();
            BackgroundWorker bw = this.FindResource("backgroundWorker") as BackgroundWorker;
            this.backgroundWorker = bw;
            this.isAzure = azure;
            this.lookupContextUrl = contextUrl;
            if (azure)
            {
                this.Title = "Azure Office Lookup";
            }
            else
            {
                this.Title = "Active Directory Office Lookup";
            }
            this.textBoxTemplate1ConfigLookupOU.Text = PersistSetting.getInstance().LookupContext;
        }



        /// <summary>
        /// Runs on the worker thread and only refreshes the backing store; the collection is
        /// refilled later on the UI thread. Failures become a Result string starting with "Error:"
        /// instead of an exception, so e.Error stays null, and a successful run leaves Result null.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (this.isAzure)
                {
                    Office365FileStore.getInstance().syncOffice365Offices();
                }
                else
                {
                    AdDomainCacheFile.getInstance().importUsers(lookupContextUrl);
                    
                }
            }
            catch (Exception ex)
            {
                e.Result = "Error: " + ex.Message;
            }

        } // End of BackgroundWorker_DoWork

        /// <summary>
        /// The list is reloaded after both success and failure, so a failed sync still shows
        /// whatever the store held before.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null && ((string)e.Result).StartsWith("Error:"))
            {
                System.Windows.MessageBox.Show((string)e.Result);
            }
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;

            refreshOfficeView();
        }

        private void refreshOfficeView()
        {
            IList<ADOffice> offices = null;
            if (this.isAzure)
            {
                // The file store is loaded before the manager's Offices list is read, so the read
                // sees whatever that load produced.
                Office365FileStore.getInstance().load();
                offices = Office365Manager.getInstance().Offices;
            }
            else
            {
                offices = AdDomainCacheFile.getInstance().getCachedOffices();
            }

            // Cleared before the null check, so a missing source leaves an empty list rather than
            // the previous rows.
            this._ADResultCollection.Clear();
            if (offices == null)
            {
                return;
            }
            foreach (ADOffice office in offices)
            {
                this._ADResultCollection.Add(office);
            }
            // Every refill resets the order to OfficeName ascending; the header arrow and
            // _lastHeaderClicked are left unchanged.
            this.Sort("OfficeName", ListSortDirection.Ascending);
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            refreshOfficeView();
            // A fetch starts automatically only in auto-discovery mode when the cached domain
            // config has no users; this user-count check is made for the Azure source as well.
            if (PersistSetting.getInstance().isDiscoveryInAutoMode() && AdDomainCacheFile.getInstance().DomainConfig.Users.Count() == 0)
            {
                this.backgroundWorker.RunWorkerAsync();
            } else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Collapsed;
                progressBar1.Visibility = Visibility.Collapsed;
            }
        }


        public ADOffice SelectedValue
        {
            set;
            get;
        }

        /// <summary>
        /// Static, so one confirmation is visible to every instance and to code with no reference
        /// to the window; this file only ever sets it to true.
        /// </summary>
        public static bool SelectionConfirmed
        {
            set;
            get;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (this.ListView.SelectedItem != null)
            {
                ADOffice data = this.ListView.SelectedItem as ADOffice;
                this.SelectedValue = data;
                ActiveDirectoryOfficeLookup.SelectionConfirmed = true;
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an Office.");
            }
        }



        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        /// <summary>
        /// Direction toggles only on repeated clicks of the same header: the first click gives
        /// ascending, the second descending, the third ascending again. Clicking another header
        /// restarts at ascending and clears the old header's arrow.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // Padding headers fill the space right of the last column and are not sorted.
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

                    // Each sortable column must use a Binding as its DisplayMemberBinding; the
                    // binding's path becomes the sort property name.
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
        /// Replaces any existing sort on the list's default collection view, so only one key
        /// applies at a time.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ListView.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }



        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws while a run is in progress, so extra clicks are ignored.
            if (this.backgroundWorker.IsBusy)
            {
                return;
            }
            this.backgroundWorker.RunWorkerAsync();
        }
    }
}
