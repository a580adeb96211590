/*
 * Loads Salesforce user roles through the SOAP API and lets the user pick one, whose ID is copied
 * into the main window. Window_Loaded copies the admin name, password and security token into
 * fields and starts the background worker. DoWork logs in, points the binding at the server URL
 * and session returned by login, then pages through a role query with queryMore and adds each row
 * to an observable collection. That collection's subclass sends change notifications to the
 * dispatcher that owns each listener, so rows added on the worker thread can reach a WPF view.
 * Column header clicks sort the list view's default view by the column's bound property and toggle
 * the direction on repeated clicks.
 */
using ZTerm.Logging;
namespace FenroNex.DialogBoxes
{
    public partial class SalesForceRoleLookup : System.Windows.Window
    {
        /// <summary>
        /// One row per role; the property names are the binding paths that the header sort uses as
        /// sort keys.
        /// </summary>
        public class SFResultData { 
            public string SFroleName { get; set; }
            public string SFroleID { get; set; }
        }

        /// <summary>
        /// Rows are added from the worker thread, which is why this uses the dispatcher-aware
        /// collection type.
        /// </summary>
        ObservableCollectionEx<SFResultData> _SFResultCollection = new ObservableCollectionEx<SFResultData>();
        public ObservableCollectionEx<SFResultData> SFResultCollection
        {
            get { return _SFResultCollection; }
        }
        public class ObservableCollectionEx<T> : System.Collections.ObjectModel.ObservableCollection<T>
        {
            // Override the event so this class can access it
            public override event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

            protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                // Be nice - use BlockReentrancy like MSDN said
                using (BlockReentrancy())
                {
                    System.Collections.Specialized.NotifyCollectionChangedEventHandler eh = CollectionChanged;
                    if (eh != null)
                    {
                        // A handler whose target is a DispatcherObject owned by another thread is
                        // run synchronously on that object's dispatcher at DataBind priority; any
                        // other handler runs directly on the calling thread.
                        System.Delegate[] dels = eh.GetInvocationList();
                        foreach (System.Collections.Specialized.NotifyCollectionChangedEventHandler del in dels)
                        {
                            System.Windows.Threading.DispatcherObject dispObj = del.Target as System.Windows.Threading.DispatcherObject;
                            if (dispObj != null && !dispObj.CheckAccess())
                                dispObj.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, del, this, e);
                            else
                                del(this, e);
                        }
                    }
                }
            }
        }

        System.ComponentModel.BackgroundWorker backgroundWorker;

        public SalesForceRoleLookup()
        {
            InitializeComponent();
            //backgroundWorker creation
            backgroundWorker = (System.ComponentModel.BackgroundWorker)this.FindResource("backgroundWorker");
        }
        //var lists for storing reference values
        string SalesForceAdmin_UserID = "";
        string SalesForce_AdminPW = "";
        string SalesForce_AdminSecurityToken = "";
        
        void BackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                string login = SalesForceAdmin_UserID;
                // The SOAP login expects the security token appended to the password, so "pass"
                // and "TOKEN" are sent as "passTOKEN".
                string password = SalesForce_AdminPW + SalesForce_AdminSecurityToken;
                zsales.SforceService binding;
                binding = new zsales.SforceService();
                // The timeout is in milliseconds, so each call may take up to 60 seconds.
                binding.Timeout = 60000;
                zsales.LoginResult lr = null;
                try
                {
                    Logger.Log("SFRoleLookup", "Connecting to SalesForce");
                    // A SOAP fault during login is reported and the return ends DoWork; the
                    // completion handler still runs, leaving the list empty.
                    lr = binding.login(login, password);
                }
                catch (System.Web.Services.Protocols.SoapException soapErr)
                {
                    System.Windows.MessageBox.Show(soapErr.Code.ToString());
                    System.Windows.MessageBox.Show("An unexpected error has occurred: " + soapErr.Message + ". See log for more information");
                    Logger.Log("SFRoleLookup", "An unexpected error has occurred: " + soapErr.Message + ". See log for more information");
                    System.Windows.MessageBox.Show(soapErr.StackTrace);
                    return;
                }
                if (lr.passwordExpired)
                {
                    // An expired password only triggers a message, and execution continues with
                    // the returned session.
                    System.Windows.MessageBox.Show("An error has occurred. Your password has expired.");
                }
                // Later calls must go to the server URL returned by login and carry its session ID
                // in the header, or they would reach the login endpoint without a session.
                binding.Url = lr.serverUrl;
                binding.SessionHeaderValue = new zsales.SessionHeader();
                binding.SessionHeaderValue.sessionId = lr.sessionId;
                try
                {
                    zsales.QueryResult qr = null;
                    binding.QueryOptionsValue = new zsales.QueryOptions();
                    // This asks for up to 250 records per query or queryMore batch; the Specified
                    // flag must be set or the serializer leaves batchSize out of the request.
                    binding.QueryOptionsValue.batchSize = 250;
                    binding.QueryOptionsValue.batchSizeSpecified = true;

                    qr = binding.query("SELECT Name, Id FROM UserRole");
                    bool done = false;
                    // With 600 roles the loop handles batches of 250, 250 and 100, and done
                    // becomes true after the third batch.
                    while (!done)
                    {
                        for (int i = 0; i < qr.records.Length; i++)
                        {
                            zsales.sObject c = qr.records[i];
                            SFResultData sfd = new SFResultData();
                            sfd.SFroleID = "";
                            sfd.SFroleName = "";

                            // Fields come back as XML elements, and the code reads index 0 as Name
                            // and index 1 as Id in the order of the SELECT list, so changing that
                            // list shifts these indexes.
                            sfd.SFroleID = ((System.Xml.XmlElement)c.Any[1]).InnerText;
                            sfd.SFroleName = ((System.Xml.XmlElement)c.Any[0]).InnerText;
                            // Adding raises CollectionChanged on the worker thread, and
                            // ObservableCollectionEx passes it to the view's dispatcher.
                            SFResultCollection.Add(sfd);
                        }
                        if (qr.done)
                            done = true;
                        else
                            qr = binding.queryMore(qr.queryLocator);
                    }
                }
                catch (System.Web.Services.Protocols.SoapException soapErr)
                {
                    System.Windows.MessageBox.Show("An unexpected error has occurred: " + soapErr.Message + " Stack trace: " + soapErr.StackTrace);
                    Logger.Log("SFRoleLookup", "An unexpected error has occurred: " + soapErr.Message + " Stack trace: " + soapErr.StackTrace);
                }
            }
            catch (System.Exception err)
            {
                System.Windows.MessageBox.Show(err.Message, "Bralafen Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Only the status display changes here, since rows were already added to the bound
            // collection while DoWork ran.
            textBlock1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Collapsed;
            progressBar1.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void BackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow w = (MainWindow)System.Windows.Application.Current.MainWindow;
            SalesForceAdmin_UserID = w.textBoxSalesForce_AdminUserName.Text;
            SalesForce_AdminPW = w.PasswordBoxSalesForce_AdminPassword.Password;
            SalesForce_AdminSecurityToken = w.textBoxSalesForce_AdminSecurityToken.Text;
            // Starts the query only after all three credential values are captured, because DoWork
            // reads these fields.
            backgroundWorker.RunWorkerAsync();
        }
        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MainWindow w = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (ListView.SelectedItem != null)
            {
                // Rows are SFResultData objects, and the role ID rather than the name is written
                // to the main window.
                SFResultData selected = ListView.SelectedItem as SFResultData;
                w.textBoxSalesForce_Role.Text = selected.SFroleID.ToString();
                Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an Item.");
            }
        }
        /// <summary>
        /// Remembers the last sorted header and its direction so a second click on the same header
        /// reverses the order.
        /// </summary>
        System.Windows.Controls.GridViewColumnHeader _lastHeaderClicked = null;
        System.ComponentModel.ListSortDirection _lastDirection = System.ComponentModel.ListSortDirection.Ascending;

        void GridViewColumnHeaderClickedHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.GridViewColumnHeader headerClicked = e.OriginalSource as System.Windows.Controls.GridViewColumnHeader;
            if (headerClicked != null)
            {
                // The padding header is the filler area past the last column and is ignored.
                if (headerClicked.Role != System.Windows.Controls.GridViewColumnHeaderRole.Padding)
                {
                    System.ComponentModel.ListSortDirection direction;
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = System.ComponentModel.ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (_lastDirection == System.ComponentModel.ListSortDirection.Ascending)
                        {
                            direction = System.ComponentModel.ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = System.ComponentModel.ListSortDirection.Ascending;
                        }
                    }

                    System.Windows.Controls.GridViewColumn column = headerClicked.Column;
                    // The sort key is the column's DisplayMemberBinding path, such as SFroleName,
                    // so each sortable column must use a Binding there.
                    string header = ((System.Windows.Data.Binding)column.DisplayMemberBinding).Path.Path;

                    Sort(header, direction);

                    if (direction == System.ComponentModel.ListSortDirection.Ascending)
                    {
                        // The arrow templates come from the window's resources; only the header
                        // just clicked gets one.
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as System.Windows.DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as System.Windows.DataTemplate;
                    }

                    // Remove arrow from previously sorted header
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        // Clearing the old header's template leaves at most one column showing a
                        // sort arrow.
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }
        private void Sort(string sortBy, System.ComponentModel.ListSortDirection direction)
        {
            // The default view is shared by everything bound to the same source, so sorting it
            // reorders the list view.
            System.ComponentModel.ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(ListView.ItemsSource);

            // Existing descriptions are cleared so only one column is the sort key at a time.
            dataView.SortDescriptions.Clear();
            System.ComponentModel.SortDescription sd = new System.ComponentModel.SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }
    }
}
