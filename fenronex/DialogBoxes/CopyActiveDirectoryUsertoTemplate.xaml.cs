/*
 * Searches the directory for user accounts on a background worker, shows them in a sortable list,
 * and copies chosen attributes of one picked user into a chosen template. The search button stores
 * the escaped search text and search type in fields and starts the worker. The worker builds an
 * LDAP filter from those fields, queries the domain root and adds one row per result through the
 * dispatcher; its completion handler restores the idle UI. The copy button looks the selected user
 * up again by SamAccountName, writes each checked attribute into the template as a named item, and
 * then saves the settings. Clicking a column header re-sorts the list view's default collection
 * view.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace FenroNex.DialogBoxes
{
    public partial class CopyActiveDirectoryUsertoTemplate : Window
    {
        /// <summary>
        /// Taken from the window's resources in the constructor instead of being created here, so
        /// it exists only after InitializeComponent has run.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Backing store for the result rows; the list view shows these rows and the worker adds to
        /// it by way of the dispatcher.
        /// </summary>
        ObservableCollectionEx<ADResultData> _ADResultCollection = new ObservableCollectionEx<ADResultData>();
        /// <summary>
        /// SearchType and SearchData are written on the UI thread just before RunWorkerAsync and
        /// only read by the worker, so each search sees the values of the click that started it.
        /// </summary>
        string SearchType = "";
        string SearchData = "";
        /// <summary>
        /// Sort state kept between header clicks: the last header is used to toggle direction and
        /// to clear its arrow when another column is sorted.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        public CopyActiveDirectoryUsertoTemplate()
        {
            InitializeComponent();
            // FindResource throws if no resource with this key exists, so the window cannot be
            // built without the worker resource.
            backgroundWorker =
               (BackgroundWorker)this.FindResource("backgroundWorker");
            SelvaTor.Utility.populateTemplateCombobox(comboBoxTemplates);
        }
        public ObservableCollectionEx<ADResultData> ADResultCollection
        {
            get
            {
                return _ADResultCollection;
            }
        }
        /// <summary>
        /// Turns each LDAP filter special character into a backslash and two hex digits, e.g.
        /// "a*(b)" becomes "a\2a\28b\29". The backslash is replaced first so the backslashes added
        /// by the later replacements are not escaped again. Null is returned unchanged.
        /// </summary>
        private static string EscapeLdapFilter(string value)
        {
            if (value == null) return value;
            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // With empty search text, or a search type that matches none of the cases below,
                // the filter stays at all user objects.
                string Filter = "(&(objectClass=user))";
                if (SearchData != "")
                {
                    // SearchType is the ToString of the selected ComboBoxItem, which WPF gives as
                    // the type name, a colon and the item's content, so these literals must match
                    // the combo box items' content exactly.
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Display Name")
                    {
                        // The text, already escaped, is wrapped in wildcards so it matches
                        // anywhere in the attribute; searching Title for "Eng" gives
                        // (&(objectClass=user)(title=*Eng*)).
                        Filter = "(&(objectClass=user)(displayName=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: SamAccountName")
                    {
                        Filter = "(&(objectClass=user)(SamAccountName=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: First Name")
                    {
                        Filter = "(&(objectClass=user)(givenName=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Last Name")
                    {
                        Filter = "(&(objectClass=user)(sn=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Title")
                    {
                        Filter = "(&(objectClass=user)(title=*" + SearchData + "*))";
                    }
                    if (SearchType == "System.Windows.Controls.ComboBoxItem: Department")
                    {
                        Filter = "(&(objectClass=user)(department=*" + SearchData + "*))";
                    }


                }

                // RootDSE's defaultNamingContext gives the domain's distinguished name, which is
                // used as the base of a subtree search over the whole domain.
                System.DirectoryServices.DirectoryEntry myLdapConnection = new System.DirectoryServices.DirectoryEntry("LDAP://RootDSE");
                string defaultPath = myLdapConnection.Properties["defaultNamingContext"].Value.ToString();
                System.DirectoryServices.DirectoryEntry searchEntry = new System.DirectoryServices.DirectoryEntry("LDAP://" + defaultPath);
                System.DirectoryServices.DirectorySearcher search = new System.DirectoryServices.DirectorySearcher(searchEntry);

                search.SearchRoot = searchEntry;

                search.Filter=Filter;
                // Only these six attributes are asked for, one per list view column.
                search.PropertiesToLoad.Add("SamAccountName");
                search.PropertiesToLoad.Add("displayName");
                search.PropertiesToLoad.Add("givenName");
                search.PropertiesToLoad.Add("sn");
                search.PropertiesToLoad.Add("title");
                search.PropertiesToLoad.Add("department");
                // This caps the search at 9999 entries; the page size keeps the server's own page
                // limit from cutting the result short.
                search.SizeLimit = 9999;
                search.PageSize = 1000;
                System.DirectoryServices.SearchResultCollection results = null;

                results = search.FindAll();

                if (results != null)
                {
                    foreach (System.DirectoryServices.SearchResult result in results)
                    {
                        // Every field starts as an empty string so that a user without an
                        // attribute still gets a row with blank cells instead of nulls.
                        ADResultData dg = new ADResultData();
                        dg.ADSamAccountName = "";
                        dg.ADDisplayName = "";
                        dg.ADFirstName = "";
                        dg.ADLastName = "";
                        dg.ADTitle = "";
                        dg.ADDepartment = "";

                        if (result.Properties.Contains("SamAccountName"))
                        {
                            // Only the first value of an attribute is kept, even if it holds more.
                            dg.ADSamAccountName = result.Properties["SamAccountName"][0].ToString();
                        }

                        if (result.Properties.Contains("displayName"))
                        {
                            dg.ADDisplayName = result.Properties["displayName"][0].ToString();
                        }

                        if (result.Properties.Contains("givenName"))
                        {
                            dg.ADFirstName = result.Properties["givenName"][0].ToString();
                        }
                        if (result.Properties.Contains("sn"))
                        {
                            dg.ADLastName = result.Properties["sn"][0].ToString();
                        }

                        if (result.Properties.Contains("title"))
                        {
                            dg.ADTitle = result.Properties["title"][0].ToString();
                        }

                        if (result.Properties.Contains("department"))
                        {
                            dg.ADDepartment = result.Properties["department"][0].ToString();
                        }

                        // This runs on the worker thread; the Add itself runs on the UI thread so
                        // the collection is only ever changed there.
                        Dispatcher.Invoke(new Action(() => ADResultCollection.Add(dg)));

                    }
                }

                // Reached only if the search finished without throwing.
                searchEntry.Close();

            }
            catch (Exception exp)
            {
                // Any failure while connecting or searching ends the search here with the message
                // shown; the completed handler still runs afterwards and hides the progress
                // display.
                MessageBox.Show(exp.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Runs after DoWork returns, whether it finished or caught an error, and puts the search
        /// controls back in their idle state.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Starts the window in the same idle state the completed handler leaves it in.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            SelvaTor.PersistSetting setting = SelvaTor.PersistSetting.getInstance();
            

        }
        SelvaTor.Template _CopiedTemplate;
        /// <summary>
        /// Holds the template that was picked in the combo box when button1_Click last ran; it is
        /// set before the null check there, so it can end up null.
        /// </summary>
        public SelvaTor.Template CopiedTemplate 
        {
            get
            {
                return _CopiedTemplate;
            }
            set
            {
                _CopiedTemplate = value;
            }

        }
        /// <summary>
        /// One row of the list view; the property names are the binding paths that header clicks
        /// pass to Sort.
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
        /// <summary>
        /// Copies the checked attributes of the selected user into the selected template. Nothing
        /// happens without a template, and without a selected row only a prompt is shown. Each item
        /// is written only when its check box is checked and the user has that attribute, so
        /// missing attributes are left out of the template instead of being blanked.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {

            SelvaTor.Template template = (SelvaTor.Template)comboBoxTemplates.SelectedItem;
            CopiedTemplate= template;
            if (template == null) return;
            MainWindow main = (MainWindow)Application.Current.MainWindow; ;

            if(ListView.SelectedItem!=null)
            {
            ADResultData data = ListView.SelectedItem as ADResultData;
            // The row holds only the account name; the user is looked up again so attributes
            // beyond the list columns can be read.
            string UserAccount = data.ADSamAccountName.ToString();


            System.DirectoryServices.DirectoryEntry myLdapConnection = new System.DirectoryServices.DirectoryEntry("LDAP://RootDSE");
            string defaultPath = myLdapConnection.Properties["defaultNamingContext"].Value.ToString();
            System.DirectoryServices.DirectoryEntry searchEntry = new System.DirectoryServices.DirectoryEntry("LDAP://" + defaultPath);
            System.DirectoryServices.DirectorySearcher search = new System.DirectoryServices.DirectorySearcher(searchEntry);
            search.SearchRoot = searchEntry;

            // The name is escaped here too, because a SamAccountName can contain characters the
            // filter treats as special.
            search.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilter(UserAccount) + "))";
            search.PropertiesToLoad.Add("SamAccountName");
            search.PropertiesToLoad.Add("displayName");
            search.PropertiesToLoad.Add("givenName");
            search.PropertiesToLoad.Add("sn");
            search.PropertiesToLoad.Add("physicalDeliveryOfficeName");
            search.PropertiesToLoad.Add("postalAddress");
            search.PropertiesToLoad.Add("l");
            search.PropertiesToLoad.Add("st");
            search.PropertiesToLoad.Add("postalCode");
            search.PropertiesToLoad.Add("userAccountControl");
            search.PropertiesToLoad.Add("Company");
            search.PropertiesToLoad.Add("homedrive");
            search.PropertiesToLoad.Add("homeDirectory");
            search.PropertiesToLoad.Add("info");
            search.PropertiesToLoad.Add("memberOf");
            search.PropertiesToLoad.Add("pwdLastSet");
            search.PropertiesToLoad.Add("userPrincipalName");
            search.SizeLimit = 9999;
            System.DirectoryServices.SearchResult result = null;

            // FindOne gives the first match or null; with no match no items are written, but the
            // settings are still saved below.
            result = search.FindOne();
            if (result != null)
            {

                // Attributes below are read from the user's own directory entry, not from the
                // search result, which is why attributes outside the load list, such as
                // profilePath and scriptPath, are read here as well.
                System.DirectoryServices.DirectoryEntry user = result.GetDirectoryEntry();

                // The parent container's path without its scheme prefix is the container's
                // distinguished name, e.g. "OU=Staff,DC=example,DC=com".
                string OUPath = user.Parent.Path.ToString().Replace("LDAP://", "");

                string UserInfo;


                if (checkBoxActiveDirectoryOU.IsChecked == true)
                {
                    UserInfo = OUPath;
                    template.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", UserInfo);
                }

                if (checkBoxOffice.IsChecked == true)
                {
                    if (user.Properties.Contains("physicalDeliveryOfficeName"))
                    {
                        UserInfo = user.Properties["physicalDeliveryOfficeName"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_Office", UserInfo);
                    }
                }
                if (checkBoxStreetAddress.IsChecked == true)
                {
                    if (user.Properties.Contains("postalAddress"))
                    {
                        UserInfo = user.Properties["postalAddress"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_Street", UserInfo);
                    }
                }

                if (checkBoxCity.IsChecked == true)
                {
                    if (user.Properties.Contains("l"))
                    {
                        UserInfo = user.Properties["l"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_City", UserInfo);
                    }
                }
                if (checkBoxState.IsChecked == true)
                {
                    if (user.Properties.Contains("st"))
                    {
                        UserInfo = user.Properties["st"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_State", UserInfo);
                    }
                }
                if (checkBoxZipCode.IsChecked == true)
                {
                    if (user.Properties.Contains("postalCode"))
                    {
                        UserInfo = user.Properties["postalCode"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_Zip", UserInfo);
                    }
                }

                if (checkBoxUserAccountStatus.IsChecked == true)
                {
                    if (user.Properties.Contains("userAccountControl"))
                    {
                        // Compared as exact strings, so any other flag combination, such as one
                        // with more bits set, writes no item at all.
                        UserInfo = user.Properties["userAccountControl"][0].ToString();
                        //Normal Account = 512; Disabled User Account = 514
                        //PW Never Expires:512 = 66048; Disabled 514=66050
                        if (UserInfo == "66048")
                        {
                            template.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "True");
                        }
                        else if (UserInfo == "66050")
                        {
                            template.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "True");
                            template.addTemplateItem("UserConfig_AD_AccountDisabled", "True");
                        }
                        else if (UserInfo == "512")
                        {
                            template.addTemplateItem("UserConfig_AD_AccountDisabled", "False");
                        }
                        else if (UserInfo == "514")
                        {
                            template.addTemplateItem("UserConfig_AD_AccountDisabled", "True");
                        }
                    }
                }
                if (checkBoxCompany.IsChecked == true)
                {
                    if (user.Properties.Contains("Company"))
                    {
                        UserInfo = user.Properties["Company"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_Company", UserInfo);
                    }
                }

                if (checkBoxDepartment.IsChecked == true)
                {
                    if (user.Properties.Contains("department"))
                    {
                        UserInfo = user.Properties["department"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_Department", UserInfo);
                    }
                }

                if (checkBoxProfilePath.IsChecked == true)
                {
                    if (user.Properties.Contains("profilePath"))
                    {
                        UserInfo = user.Properties["profilePath"][0].ToString().Replace(user.Properties["SamAccountName"][0].ToString(), "%username%");
                        template.addTemplateItem("UserConfig_AD_UserProfilePath", UserInfo);
                    }
                }
                if (checkBoxDepartmentNumber.IsChecked == true)
                {
                    if (user.Properties.Contains("departmentNumber"))
                    {
                        UserInfo = user.Properties["departmentNumber"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_departmentNumber", UserInfo);
                    }
                }
                if (checkBoxdivision.IsChecked == true)
                {
                    if (user.Properties.Contains("division"))
                    {
                        UserInfo = user.Properties["division"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_division", UserInfo);
                    }
                }


                if (checkBoxHomedrive.IsChecked == true)
                {
                    if (user.Properties.Contains("homedrive"))
                    {
                        // Stored in the same "ComboBoxItem: content" form that a ComboBoxItem's
                        // ToString gives, e.g. "System.Windows.Controls.ComboBoxItem: H:".
                        UserInfo = "System.Windows.Controls.ComboBoxItem: " + user.Properties["homedrive"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_HomeFolder_Drive", UserInfo);
                    }
                }
                if (checkBoxHomeFolderDirectory.IsChecked == true)
                {
                    if (user.Properties.Contains("homedirectory"))
                    {
                        // Same %username% substitution as the profile path.
                        UserInfo = user.Properties["homedirectory"][0].ToString().Replace(user.Properties["SamAccountName"][0].ToString(), "%username%");
                        template.addTemplateItem("UserConfig_AD_HomeFolder_Path", UserInfo);
                    }
                }
                if (checkBoxScriptPath.IsChecked == true)
                {
                    if (user.Properties.Contains("scriptPath"))
                    {
                        UserInfo = user.Properties["scriptPath"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_UserProfileLogonScript", UserInfo);
                    }
                }
                if (checkBoxNotes.IsChecked == true)
                {
                    if (user.Properties.Contains("info"))
                    {
                        UserInfo = user.Properties["info"][0].ToString();
                        template.addTemplateItem("UserConfig_AD_Notes", UserInfo);
                    }
                }


                if (checkBoxUPNSuffix.IsChecked == true)
                {
                    if (user.Properties.Contains("userPrincipalName"))
                    {
                        UserInfo = user.Properties["userPrincipalName"][0].ToString();
                        UserInfo = UserInfo.Substring(UserInfo.IndexOf("@") + 1);
                        UserInfo = UserInfo.Replace("@", "");
                        template.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", UserInfo);
                       
                    }
                }




                if (checkBoxGroupMembership.IsChecked == true)
                {
                    if (user.Properties.Contains("memberOf"))
                    {
                        // The number of groups is written as its own item before the group names.
                        System.Collections.CollectionBase memberProperties = user.Properties["memberOf"];
                        int memcount = memberProperties.Count;
                        UserInfo = memcount.ToString();
                        template.addTemplateItem("UserConfig_ADGroupCount", UserInfo);
                    }

                    if (user.Properties.Contains("memberOf"))
                    {
                        System.Collections.CollectionBase memberProperties = user.Properties["memberOf"];
                        int memcount = memberProperties.Count;
                        int count = 0;
                        UserInfo = "";
                        foreach (string member in memberProperties)
                        {
                            // Each memberOf value is a group's distinguished name; binding to it
                            // gives the group's cn.
                            System.DirectoryServices.DirectoryEntry sbde = new System.DirectoryServices.DirectoryEntry("LDAP://" + member);
                            {
                                // Names are joined with a comma after each one, so groups A and B
                                // give "A,B,".
                                UserInfo = UserInfo + (sbde.Properties["cn"][0].ToString()); UserInfo = UserInfo + (",");


                                count = (count + 1);

                            }

                        }
                        template.addTemplateItem("UserConfig_ADGroup", UserInfo);
                    }
                }

                // Shown only when the user was found; the template name in it is the combo box
                // selection.
                MessageBox.Show(UserAccount + " user attributes are copied to " + template.Name + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            // Saves the settings after every copy attempt with a selected row, including when the
            // user was not found again.
            SelvaTor.PersistSetting.getInstance().SaveSetting();
            }
            else
            {
                MessageBox.Show("Please select a User.");
            }


        }
        #region sorting listview
        /// <summary>
        /// Sorts by the clicked column. A new column starts ascending and a second click on the
        /// same column reverses the direction; the padding header to the right of the last column
        /// is ignored.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null)
            {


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

                    // The sort key is the property path of the column's display binding, e.g.
                    // "ADTitle", so each sortable column needs a DisplayMemberBinding that is a
                    // Binding.
                    var columnBinding = (System.Windows.Data.Binding)headerClicked.Column.DisplayMemberBinding;
                    var sortBy = columnBinding.Path.Path;

                    Sort(sortBy, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        // Shows the arrow for the new direction using the window's header
                        // templates.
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

                    // Saved after the sort so the next click can compare against this header and
                    // direction.
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// Works on the default collection view of the list's items, so the underlying collection
        /// keeps its order and only the view is sorted. Clearing first keeps at most one sort
        /// column in effect.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(ListView.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }
        #endregion
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // The list is cleared on the UI thread before the worker starts, so results from an
            // earlier search never mix with new ones. A new search is ignored while one is still
            // running.
            if (backgroundWorker.IsBusy) return;
            ADResultCollection.Clear();
            textBlock1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;
            SearchType = comboBoxSearch.SelectedItem.ToString();
            // Escaping here means the worker only adds wildcards around text that is already safe
            // to put into a filter.
            SearchData = EscapeLdapFilter(textBoxSearch.Text);
            backgroundWorker.RunWorkerAsync();
        }
        /// <summary>
        /// Enter in the search box acts like clicking Search, busy check included.
        /// </summary>
        void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        /// <summary>
        /// Sets each of the eighteen attribute check boxes that button1_Click reads;
        /// DeselectAllClick clears the same set.
        /// </summary>
        private void SelectAllClick(object sender, RoutedEventArgs e)
        {
            checkBoxUserAccountStatus.IsChecked = true;
            checkBoxActiveDirectoryOU.IsChecked = true;
            checkBoxOffice.IsChecked = true;
            checkBoxStreetAddress.IsChecked = true;
            checkBoxCity.IsChecked = true;
            checkBoxState.IsChecked = true;
            checkBoxZipCode.IsChecked = true;
            checkBoxDepartment.IsChecked = true;
            checkBoxProfilePath.IsChecked = true;
            checkBoxDepartmentNumber.IsChecked = true;
            checkBoxdivision.IsChecked = true;
            checkBoxHomedrive.IsChecked = true;
            checkBoxHomeFolderDirectory.IsChecked = true;
            checkBoxScriptPath.IsChecked = true;
            checkBoxNotes.IsChecked = true;
            checkBoxUPNSuffix.IsChecked = true;
            checkBoxCompany.IsChecked = true;
            checkBoxGroupMembership.IsChecked = true;
        }

        private void DeselectAllClick(object sender, RoutedEventArgs e)
        {
            checkBoxUserAccountStatus.IsChecked = false;
            checkBoxActiveDirectoryOU.IsChecked = false;
            checkBoxOffice.IsChecked = false;
            checkBoxStreetAddress.IsChecked = false;
            checkBoxCity.IsChecked = false;
            checkBoxState.IsChecked = false;
            checkBoxZipCode.IsChecked = false;
            checkBoxDepartment.IsChecked = false;
            checkBoxProfilePath.IsChecked = false;
            checkBoxDepartmentNumber.IsChecked = false;
            checkBoxdivision.IsChecked = false;
            checkBoxHomedrive.IsChecked = false;
            checkBoxHomeFolderDirectory.IsChecked = false;
            checkBoxScriptPath.IsChecked = false;
            checkBoxNotes.IsChecked = false;
            checkBoxUPNSuffix.IsChecked = false;
            checkBoxCompany.IsChecked = false;
            checkBoxGroupMembership.IsChecked = false;
        }

        /// <summary>
        /// Collection whose change notifications can be raised from any thread. Each subscribed
        /// handler whose target is a dispatcher object owned by another thread is called through
        /// that object's dispatcher; the rest are called directly.
        /// </summary>
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            /// <summary>
            /// Overriding the event gives this class its own handler list, which
            /// OnCollectionChanged walks one handler at a time.
            /// </summary>
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // BlockReentrancy marks the collection busy while handlers run, so changes a
                // handler tries to make go through the base class's reentrancy check.
                using (BlockReentrancy())
                {
                    // Copied into a local so the list cannot change between the null check and the
                    // loop.
                    var eh = CollectionChanged;

                    if (eh == null) return;

                    foreach (NotifyCollectionChangedEventHandler nh in eh.GetInvocationList())
                    {
                        var dispatcherObj = nh.Target as DispatcherObject;
                        // Invoke is synchronous, so each handler finishes before the next one is
                        // called and before the change returns to the caller; DataBind priority
                        // puts it at the binding update level in the dispatcher's queue.
                        if (dispatcherObj != null && !dispatcherObj.CheckAccess())
                            dispatcherObj.Dispatcher.Invoke(DispatcherPriority.DataBind, nh, this, e);
                        else
                            nh(this, e);
                    }
                }
            }

        }
    }
}
