/*
 * Loads every Salesforce Profile's name and Id over the zsales SOAP binding and lets the user pick
 * one, writing its Id into the main window. Window_Loaded copies the admin credentials from the
 * main window and starts the worker. DoWork logs in, switches the binding to the returned server
 * and session, then pages through a query, adding each row to SFResultCollection. That collection
 * marshals change notifications to their owners' dispatchers because it is filled off the UI
 * thread. Column header clicks re-sort the list view's default collection view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Web.Services;
using System.Web.Services.Protocols;
using ZTerm.Logging;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for SalesForceProfileLookup.xaml
    /// </summary>
    public partial class SalesForceProfileLookup : System.Windows.Window
    {
        #region Constructor and Class variable  
        public SalesForceProfileLookup()
        {
            InitializeComponent();
            // FindResource throws if the window defines no resource keyed backgroundWorker.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        #endregion

        /// <summary>
        /// One row of the profile list: the display name and the Id that is copied out.
        /// </summary>
        public class SFResultData
        {
            private string _SFprofileName;
            private string _SFprofileID;
            public string SFprofileName { get { return _SFprofileName; } set { _SFprofileName = value; } }
            public string SFprofileID { get { return _SFprofileID; } set { _SFprofileID = value; } }
        }

        /// <summary>
        /// Replaces the CollectionChanged event so that adding items from the worker thread does
        /// not call UI-bound handlers directly.
        /// </summary>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            // Occurs when the collection changes.
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            // Raises the CollectionChanged event.
            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // BlockReentrancy marks the collection busy while handlers run, and disposing it
                // clears the mark.
                using (BlockReentrancy())
                {
                    NotifyCollectionChangedEventHandler eh = CollectionChanged;
                    if (eh != null)
                    {
                        Delegate[] dels = eh.GetInvocationList();
                        foreach (NotifyCollectionChangedEventHandler del in dels)
                        {
                            // A handler whose target is a dispatcher object owned by another
                            // thread, such as a collection view, is run synchronously on that
                            // object's dispatcher at DataBind priority. Other handlers run on the
                            // calling thread.
                            DispatcherObject dispObj = del.Target as DispatcherObject;
                            if (dispObj != null && !dispObj.CheckAccess())
                                dispObj.Dispatcher.Invoke(DispatcherPriority.DataBind, del, this, e);
                            else
                                del(this, e);
                        }
                    }
                }
            }
        }

        private ObservableCollectionEx<SFResultData> _SFResultCollection = new ObservableCollectionEx<SFResultData>();
        /// <summary>
        /// Read by the list view's binding and appended to by DoWork. It is never cleared, so each
        /// load adds to it.
        /// </summary>
        public ObservableCollectionEx<SFResultData> SFResultCollection { get { return _SFResultCollection; } }

        /// <summary>
        /// Copied from the main window on load so the worker never reads UI controls.
        /// </summary>
        string SalesForceAdmin_UserID = "";
        string SalesForce_AdminPW = "";
        string SalesForce_AdminSecurityToken = "";

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                String username = SalesForceAdmin_UserID;
                // The security token is appended straight after the password, so password abc with
                // token XYZ is sent as abcXYZ.
                String password = SalesForce_AdminPW + SalesForce_AdminSecurityToken;
                zsales.SforceService binding = new zsales.SforceService();
                // Timeout is in milliseconds, which gives 60 seconds per call.
                binding.Timeout = 60000;
                zsales.LoginResult lr = null;
                try
                {
                    Logger.Log("SFRoleLookup", "Connecting to SalesForce");
                    lr = binding.login(username, password);
                }
                catch (SoapException ex)
                {
                    // A login fault shows its code, message and stack trace, logs the message, and
                    // returns, leaving the collection empty. RunWorkerCompleted still runs.
                    System.Windows.MessageBox.Show(ex.Code.ToString());
                    System.Windows.MessageBox.Show("An unexpected error has occurred: " + ex.Message + ". See log for more information");
                    Logger.Log("SFRoleLookup", "An unexpected error has occurred: " + ex.Message + ". See log for more information");
                    System.Windows.MessageBox.Show(ex.StackTrace);
                    return;
                }

                // An expired password is only reported. Execution continues with the session
                // returned.
                if (lr.passwordExpired)
                {
                    System.Windows.MessageBox.Show("An error has occurred. Your password has expired.");
                }

                // Later calls must go to the server the login names and carry its session id.
                // Without this the query would go to the login endpoint unauthenticated.
                binding.Url = lr.serverUrl;
                binding.SessionHeaderValue = new zsales.SessionHeader();
                binding.SessionHeaderValue.sessionId = lr.sessionId;

                try
                {
                    zsales.QueryResult qr = null;

                    binding.QueryOptionsValue = new zsales.QueryOptions();
                    binding.QueryOptionsValue.batchSize = 250;
                    // Without the Specified flag the SOAP serializer omits batchSize and the
                    // server default applies.
                    binding.QueryOptionsValue.batchSizeSpecified = true;
                    // With batches of 250, 600 profiles would arrive as 250, 250 and 100, which
                    // needs two queryMore calls.
                    qr = binding.query("SELECT Name, Id FROM Profile");
                    bool done = false;
                    while (!done)
                    {
                        for (int counter = 0; counter < qr.records.Length; counter++)
                        {
                            zsales.sObject c = qr.records[counter];
                            SFResultData SF = new SFResultData();
                            SF.SFprofileID = "";
                            SF.SFprofileName = "";
                            // The indexes assume fields come back in the SELECT's order: Any[0] is
                            // Name and Any[1] is Id.
                            SF.SFprofileID = c.Any[1].InnerText.ToString();
                            SF.SFprofileName = c.Any[0].InnerText.ToString();
                            SFResultCollection.Add(SF);
                        }
                        // qr.done marks the last batch. Otherwise the query locator fetches the
                        // next one.
                        if (qr.done)
                            done = true;
                        else
                            qr = binding.queryMore(qr.queryLocator);
                    }
                }
                catch (SoapException ex)
                {
                    // Query faults are shown and logged. Profiles added before the fault stay in
                    // the list.
                    System.Windows.MessageBox.Show("An unexpected error has occurred: " + ex.Message + " Stack trace: " + ex.StackTrace);
                    Logger.Log("SFRoleLookup", "An unexpected error has occurred: " + ex.Message + " Stack trace: " + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Rows are already bound through SFResultCollection, so only the indicators change here.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
            progressBar1.Visibility = System.Windows.Visibility.Hidden;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) { }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow Main = (MainWindow)System.Windows.Application.Current.MainWindow;
            SalesForceAdmin_UserID = Main.textBoxSalesForce_AdminUserName.Text;
            // The password is read from a PasswordBox through its Password property.
            SalesForce_AdminPW = Main.PasswordBoxSalesForce_AdminPassword.Password;
            SalesForce_AdminSecurityToken = Main.textBoxSalesForce_AdminSecurityToken.Text;
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow Main = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (ListView.SelectedItem != null)
            {
                SFResultData brands = ListView.SelectedItem as SFResultData;
                // The profile's Id, not its name, is written to the main window.
                Main.textBoxSalesForce_Profile.Text = brands.SFprofileID.ToString();
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an Item.");
            }
        }

        /// <summary>
        /// Remembers the last sorted header and direction between clicks so a repeat click can
        /// toggle.
        /// </summary>
        GridViewColumnHeader _lastHeaderClicked = null;
        ListSortDirection _lastDirection = ListSortDirection.Ascending;

        void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {
                // Padding headers fill the space beyond the last column and carry no column, so
                // they are ignored.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // For example, clicking Name sorts ascending, clicking Name again sorts
                    // descending, and then clicking Id starts Id ascending.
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
                    // Each sortable column needs a Binding as its DisplayMemberBinding. Its path,
                    // such as SFprofileName, is the property name used for sorting.
                    var columnBinding = (Binding)headerClicked.Column.DisplayMemberBinding;
                    var sortBy = columnBinding.Path.Path;

                    Sort(sortBy, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }
                    // Only the current sort column keeps an arrow template.
                    if ((_lastHeaderClicked != null) && (_lastHeaderClicked != headerClicked))
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }


                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(ListView.ItemsSource);
            // Clearing first means only one column sorts at a time, and Refresh reorders the view
            // without touching the collection itself.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }

        private System.ComponentModel.BackgroundWorker backgroundWorker;
    }
}
