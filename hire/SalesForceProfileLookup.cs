/*
 * Lists Salesforce profile names and ids, loaded in the background through the zsales SOAP binding
 * with admin credentials read from the main window, and writes the chosen profile's id back into
 * the main window. Window_Loaded copies the credentials on the UI thread and starts the worker;
 * DoWork logs in, switches the binding to the returned server and session, pages through the
 * Profile query and adds each row to SFResultCollection. ObservableCollectionEx passes each
 * collection change to every subscriber on that subscriber's own dispatcher thread, so rows added
 * by the worker reach the bound list. Header clicks sort the list's default view and move the
 * arrow template between columns.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace SelvaTor
{
    public partial class SalesForceProfileLookup : Window
    {
        /// <summary>
        /// Taken from the window's resources in the constructor and started once from
        /// Window_Loaded.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Filled on the worker thread and read by the bound list; exposed through
        /// SFResultCollection.
        /// </summary>
        private ObservableCollectionEx<SFResultData> _SFResultCollection = new ObservableCollectionEx<SFResultData>();
        /// <summary>
        /// These three stay empty until Window_Loaded copies them from the main window; DoWork only
        /// reads them.
        /// </summary>
        private string SalesForceAdmin_UserID = "";
        private string SalesForce_AdminPW = "";
        private string SalesForce_AdminSecurityToken = "";
        #region Class SFResultData
        /// <summary>
        /// One list row; the property names are what the columns' binding paths name, and Sort uses
        /// those paths.
        /// </summary>
        public class SFResultData
        {
            public string SFprofileName { get; set; }
            public string SFprofileID { get; set; }
        }
        #endregion
         
        public SalesForceProfileLookup()
        {
            InitializeComponent();

            // FindResource throws if no resource has the key "backgroundWorker".
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        #region SFResultCollection
        public ObservableCollectionEx<SFResultData> SFResultCollection
        {
            get
            {
                return this._SFResultCollection;
            }
        }
        #endregion
        /// <summary>
        /// This class extends ObservableCollection by providing an event that 
        /// works even if the items in the collection are on a different thread.
        /// This prevents cross-threading exceptions.
        /// </summary>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            // Redeclare the event handler from the base class, so that we
            // can add the dispatcher marshalling to it.
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            // Override the OnCollectionChanged handler.
            // Caution: This event will be raised for whatever thread invoked the handler
            //  - it will be the thread that was used to perform the update.
            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // Be nice - use BlockReentrancy like MSDN said
                using (BlockReentrancy())
                {
                    // The delegate is copied once, so the invocation list is fixed for this raise
                    // even if handlers change meanwhile.
                    NotifyCollectionChangedEventHandler eventHandler = CollectionChanged;
                    if (eventHandler == null)
                        return;

                    // Walk through invocation list
                    Delegate[] delegates = eventHandler.GetInvocationList();
                    foreach (NotifyCollectionChangedEventHandler handler in delegates)
                    {
                        // Handlers whose target is not a DispatcherObject, or is on the current
                        // thread, run directly. For the others Dispatcher.Invoke is synchronous,
                        // so the worker waits until the UI thread has handled each Add before
                        // adding the next row.
                        DispatcherObject dispatcherObject = handler.Target as DispatcherObject;

                        // If the subscriber is a DispatcherObject and different thread
                        if (dispatcherObject != null && dispatcherObject.CheckAccess() == false)
                            // Invoke handler in the target dispatcher's thread
                            dispatcherObject.Dispatcher.Invoke(DispatcherPriority.DataBind,
                                                               handler,
                                                               this,
                                     new object[] { e });
                        else // Execute handler as is
                            handler(this, e);
                    }
                }
            }

        }

        #region Sorting

        /// <summary>
        /// The last header clicked and its direction decide whether the next click toggles or
        /// starts fresh at Ascending.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        #endregion

        #region Event handlers

        #region BackgroundWorker
        private void BackgroundWorker_DoWork(
            object sender, DoWorkEventArgs e)
        {
            try
            {
                string SalesForceAdmin_UserName = SalesForceAdmin_UserID;
                // The login call takes the password with the security token appended; for example
                // password "pw" and token "tk" are sent as "pwtk".
                string SalesForceAdmin_PasswordandToken = SalesForce_AdminPW + SalesForce_AdminSecurityToken;
                zsales.SforceService sfdcbinding = new zsales.SforceService();
                // Timeout is in milliseconds, so each SOAP call may take up to 60 seconds.
                sfdcbinding.Timeout = 60000;

                zsales.LoginResult lr = null;

                // A SoapException here is reported and leaves lr null, so the method returns with
                // an empty list; other exceptions go to the outer catch.
                try
                {
                    LoggerSimple.LogInfo("SFRoleLookup", "Connecting to SalesForce");
                    lr = sfdcbinding.login(SalesForceAdmin_UserName, SalesForceAdmin_PasswordandToken);
                }
                catch (System.Web.Services.Protocols.SoapException ex1)
                {
                    System.Windows.MessageBox.Show(ex1.Code.ToString());
                    System.Windows.MessageBox.Show("An unexpected error has occurred: " + ex1.Message + ". See log for more information");

                    LoggerSimple.LogError("SFRoleLookup", "An unexpected error has occurred", ex1);

                    System.Windows.MessageBox.Show(ex1.StackTrace);
                }
                if (lr == null)
                {
                    return;
                }
                // An expired password is only reported; the code still goes on to use the session.
                if (lr.passwordExpired)
                {
                    System.Windows.MessageBox.Show("An error has occurred. Your password has expired.");
                }
                // Later calls must go to the server URL returned by login and carry its session
                // id; query would fail against the login endpoint without a session.
                sfdcbinding.Url = lr.serverUrl;
                sfdcbinding.SessionHeaderValue = new zsales.SessionHeader();
                sfdcbinding.SessionHeaderValue.sessionId = lr.sessionId;


                // Create the SalesForce Query Statement and Query

                try
                {

                    zsales.QueryResult qr = null;

                    sfdcbinding.QueryOptionsValue = new zsales.QueryOptions();
                    // Asks for up to 250 records per page; the server may return pages of another
                    // size.
                    sfdcbinding.QueryOptionsValue.batchSize = 250;
                    sfdcbinding.QueryOptionsValue.batchSizeSpecified = true;

                    qr = sfdcbinding.query("SELECT Name, Id FROM Profile");

                    // Each page's records are added, then queryMore fetches the next page with the
                    // locator until qr.done; for example 600 profiles arrive over several pages.
                    bool done = false;
                    while (!done)
                    {
                        for (int i = 0; i < qr.records.Length; ++i)
                        {

                            zsales.sObject c = qr.records[i];

                            SFResultData d = new SFResultData();
                            d.SFprofileID = "";
                            d.SFprofileName = "";

                            // The code takes Any[0] as the name and Any[1] as the id, matching the
                            // order Name, Id in the SELECT.
                            d.SFprofileID = c.Any[1].InnerText;
                            d.SFprofileName = c.Any[0].InnerText;

                            // Runs on the worker thread; ObservableCollectionEx moves the change
                            // notice to the list's thread.
                            SFResultCollection.Add(d);
                        }
                        if (qr.done)
                        {
                            done = true;
                        }
                        else
                        {
                            qr = sfdcbinding.queryMore(qr.queryLocator);
                        }
                    }
                }
                catch (System.Web.Services.Protocols.SoapException ex)
                {
                    System.Windows.MessageBox.Show("An unexpected error has occurred: " + ex.Message + " Stack trace: " + ex.StackTrace);
                    LoggerSimple.LogError("SFRoleLookup", "An unexpected error has occurred: ", ex);
                }
            }
            catch (Exception ex)
            {
                // Any exception other than the SoapExceptions handled above ends the load with a
                // warning box; rows already added stay in the list.
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Runs after DoWork returns in any way, including the early return after a failed login,
        /// so the progress display is always cleared.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(
            object sender, RunWorkerCompletedEventArgs e)
        {
            //  "Completed"
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// DoWork never reports progress, so this handler has nothing to do.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(
            object sender, ProgressChangedEventArgs e)
        {
        }
        #endregion
        #region Window
        /// <summary>
        /// The credentials are read here on the UI thread because WPF controls can't be read from
        /// the worker thread; the cast requires the application's main window to be a MainWindow.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Start the BackgroundWorker.
            MainWindow w = (MainWindow)Application.Current.MainWindow;
            SalesForceAdmin_UserID = w.textBoxSalesForce_AdminUserName.Text;
            SalesForce_AdminPW = w.PasswordBoxSalesForce_AdminPassword.Password;
            SalesForce_AdminSecurityToken = w.textBoxSalesForce_AdminSecurityToken.Text;
            backgroundWorker.RunWorkerAsync();
        }
        #endregion
        #region Button-click
        /// <summary>
        /// Writes the selected profile's id, not its name, into the main window's profile box and
        /// closes; with no selection the window stays open.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow w = (MainWindow)Application.Current.MainWindow;

            if (ListView.SelectedItem != null)
            {

                SFResultData d = ListView.SelectedItem as SFResultData;
                w.textBoxSalesForce_Profile.Text = d.SFprofileID.ToString();

                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an Item.");
            }
        }
        #endregion
        #region Header-click

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // The padding header fills space past the last column and has no column, so it is
                // skipped.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // A new header starts Ascending; clicking the same header again flips between
                    // Ascending and Descending.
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
                    GridViewColumn col = headerClicked.Column;
                    // Each sortable column must use a Binding as its DisplayMemberBinding; its
                    // path, such as SFprofileName, becomes the sort property.
                    Binding bi = (Binding)col.DisplayMemberBinding;

                    string header = bi.Path.Path;

                    Sort(header, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Only one header shows an arrow: the previous one loses its template when
                    // another column is clicked.
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;

                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Sorts the default view of the list's ItemsSource; clearing first means only one column's
        /// sort applies at a time.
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

    }

}
