using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace SelvaTor
{
    public class CopyActiveDirectoryUsertoTemplate : Window, System.Windows.Markup.IComponentConnector
    {
        private BackgroundWorker backgroundWorker;

        // Last clicked header
        private GridViewColumnHeader _lastHeaderClicked = null;
        // The direction of the sorting
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        internal System.Windows.Controls.Button button1;
        internal System.Windows.Controls.TextBlock textBlock1;
        internal System.Windows.Controls.ListView ListView;
        internal System.Windows.Controls.ProgressBar progressBar1;
        internal System.Windows.Controls.TextBlock textBlock2;
        internal System.Windows.Controls.TextBox textBoxSearch;
        internal System.Windows.Controls.Button buttonSearch;
        internal System.Windows.Controls.CheckBox checkBoxActiveUserOnly;
        internal System.Windows.Controls.ComboBox comboBoxSearch;
        internal System.Windows.Controls.ComboBox comboBoxTemplates;
        internal System.Windows.Controls.GroupBox groupBox1;
        internal System.Windows.Controls.CheckBox checkBoxUserAccountStatus;
        internal System.Windows.Controls.CheckBox checkBoxActiveDirectoryOU;
        internal System.Windows.Controls.CheckBox checkBoxOffice;
        internal System.Windows.Controls.CheckBox checkBoxStreetAddress;
        internal System.Windows.Controls.CheckBox checkBoxCity;
        internal System.Windows.Controls.CheckBox checkBoxState;
        internal System.Windows.Controls.CheckBox checkBoxCompany;
        internal System.Windows.Controls.CheckBox checkBoxDepartment;
        internal System.Windows.Controls.CheckBox checkBoxProfilePath;
        internal System.Windows.Controls.CheckBox checkBoxDepartmentNumber;
        internal System.Windows.Controls.CheckBox checkBoxdivision;
        internal System.Windows.Controls.CheckBox checkBoxHomedrive;
        internal System.Windows.Controls.CheckBox checkBoxHomeFolderDirectory;
        internal System.Windows.Controls.CheckBox checkBoxScriptPath;
        internal System.Windows.Controls.CheckBox checkBoxNotes;
        internal System.Windows.Controls.CheckBox checkBoxUPNSuffix;
        internal System.Windows.Controls.CheckBox checkBoxGroupMembership;
        internal System.Windows.Controls.CheckBox checkBoxZipCode;
        internal System.Windows.Controls.CheckBox checkBoxDescription;
        internal System.Windows.Controls.CheckBox checkBoxManager;
        private bool _contentLoaded;

        // Data structure to hold the Person property
        public class ADResultData
        {
            public string ADSamAccountName { get; set; }
            public string ADDisplayName { get; set; }
            public string ADFirstName { get; set; }
            public string ADLastName { get; set; }
            public string ADTitle { get; set; }
            public string ADDepartment { get; set; }
        }
        // The collection for the ListView
        private ObservableCollectionEx<ADResultData> _ADResultCollection = new ObservableCollectionEx<ADResultData>();
        private string SearchType = "";
        private string SearchData = "";
        private bool activeUserOnly = true;

        public CopyActiveDirectoryUsertoTemplate()
        {
            this.InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");

            // Populate Combobox with Templates
            Utility.populateTemplateCombobox(comboBoxTemplates);
        }

        // Public collection
        public ObservableCollectionEx<ADResultData> ADResultCollection => _ADResultCollection;

        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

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
                string ADFilter = "(&(objectClass=user)";

                if (activeUserOnly == true)
                {
                    ADFilter += "(!userAccountControl:1.2.840.113556.1.4.803:=2)";
                }

                if (SearchData != "")
                {
                    string searchValue = EscapeLdapFilterValue(SearchData);
                    if (SearchType == "Display Name")
                        ADFilter += "(displayName=*" + searchValue + "*)";
                    if (SearchType == "SamAccountName")
                        ADFilter += "(SamAccountName=*" + searchValue + "*)";
                    if (SearchType == "First Name")
                        ADFilter += "(givenName=*" + searchValue + "*)";
                    if (SearchType == "Last Name")
                        ADFilter += "(sn=*" + searchValue + "*)";
                    if (SearchType == "Title")
                        ADFilter += "(title=*" + searchValue + "*)";
                    if (SearchType == "Department")
                        ADFilter += "(department=*" + searchValue + "*)";
                }

                ADFilter += ")";

                DirectoryEntry entry = AdUtil.getDomainDirectoryEntry();
                DirectorySearcher search = new DirectorySearcher(entry);
                search.SearchRoot = entry;
                search.Filter = ADFilter;
                search.PropertiesToLoad.Add("SamAccountName");
                search.PropertiesToLoad.Add("displayName");
                search.PropertiesToLoad.Add("givenName");
                search.PropertiesToLoad.Add("sn");
                search.PropertiesToLoad.Add("title");
                search.PropertiesToLoad.Add("department");
                search.SizeLimit = 9999;
                search.PageSize = 1000;

                SearchResultCollection results = null;

                results = search.FindAll();

                if (results != null)
                {
                    foreach (SearchResult result in results)
                    {
                        ADResultData nres = new ADResultData();

                        nres.ADSamAccountName = "";
                        nres.ADDisplayName = "";
                        nres.ADFirstName = "";
                        nres.ADLastName = "";
                        nres.ADTitle = "";
                        nres.ADDepartment = "";

                        if (result.Properties.Contains("SamAccountName"))
                            nres.ADSamAccountName = result.Properties["SamAccountName"][0].ToString();

                        if (result.Properties.Contains("displayName"))
                            nres.ADDisplayName = result.Properties["displayName"][0].ToString();

                        if (result.Properties.Contains("givenName"))
                            nres.ADFirstName = result.Properties["givenName"][0].ToString();

                        if (result.Properties.Contains("sn"))
                            nres.ADLastName = result.Properties["sn"][0].ToString();

                        if (result.Properties.Contains("title"))
                            nres.ADTitle = result.Properties["title"][0].ToString();

                        if (result.Properties.Contains("department"))
                            nres.ADDepartment = result.Properties["department"][0].ToString();


                        Dispatcher.Invoke(new Action(() => ADResultCollection.Add(nres)));
                    }
                }
                entry.Close();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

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

            PersistSetting config = PersistSetting.getInstance();
        }
    
        public Template CopiedTemplate { get; set; }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Template selectedTemplate = (Template)comboBoxTemplates.SelectedItem;
                CopiedTemplate = selectedTemplate;
                
                if (selectedTemplate == null)
                    return;
                
                MainWindow mainAppWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                if (ListView.SelectedItem != null)
                {
                    ADResultData nres = ListView.SelectedItem as ADResultData;
                    string sam = nres.ADSamAccountName.ToString();

                    DirectoryEntry entry = AdUtil.getDomainDirectoryEntry();
                    DirectorySearcher search = new DirectorySearcher(entry);

                    search.SearchRoot = entry;
                    search.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(sam) + "))";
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

                    SearchResult resultExist = null;

                    resultExist = search.FindOne();

                    if (resultExist != null)
                    {
                        LoggerSimple.LogDebug("Started copying...");
                        
                        DirectoryEntry dirEntry = resultExist.GetDirectoryEntry();
                        String parentPath = dirEntry.Parent.Path.ToString().Replace("LDAP://", "");

                        if (checkBoxActiveDirectoryOU.IsChecked == true)
                        {
                            string ActiveDirectoryOU = parentPath;
                            selectedTemplate.addTemplateItem("EnvironmentConfig_AD_NewUserADOU", "Active Directory", ActiveDirectoryOU);
                            LoggerSimple.LogDebug($"Copied ActiveDirectoryOU: {ActiveDirectoryOU}");
                        }

                        if (checkBoxOffice.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("physicalDeliveryOfficeName"))
                            {
                                string physicalDeliveryOfficeName = dirEntry.Properties["physicalDeliveryOfficeName"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_Office", "Active Directory", physicalDeliveryOfficeName);
                                LoggerSimple.LogDebug($"Copied PhysicalDeliveryOfficeName: {physicalDeliveryOfficeName}");
                            }
                        }

                        if (checkBoxStreetAddress.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("postalAddress"))
                            {
                                string postalAddress = dirEntry.Properties["postalAddress"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_Street", "Active Directory", postalAddress);
                                LoggerSimple.LogDebug($"Copied PostalAddress: {postalAddress}");
                            }
                            if (dirEntry.Properties.Contains("streetAddress"))
                            {
                                string postalAddress = dirEntry.Properties["streetAddress"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_Street", "Active Directory", postalAddress);
                                LoggerSimple.LogDebug($"Copied StreetAddress: {postalAddress}");
                            }
                        }

                        if (checkBoxCity.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("l"))
                            {
                                string city = dirEntry.Properties["l"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_City", "Active Directory", city);
                                LoggerSimple.LogDebug($"Copied City: {city}");
                            }
                        }

                        if (checkBoxState.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("st"))
                            {
                                string state = dirEntry.Properties["st"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_State", "Active Directory", state);
                                LoggerSimple.LogDebug($"Copied State: {state}");
                            }
                        }

                        if (checkBoxZipCode.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("postalCode"))
                            {
                                string zipCode = dirEntry.Properties["postalCode"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_Zip", "Active Directory", zipCode);
                                LoggerSimple.LogDebug($"Copied PostalCode: {zipCode}");
                            }
                        }

                        if (checkBoxUserAccountStatus.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("userAccountControl"))
                            {
                                string accountStatus = dirEntry.Properties["userAccountControl"][0].ToString();

                                if (accountStatus == "66048") // Active, Password never expires
                                {
                                    selectedTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", "True");
                                    selectedTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", "False");
                                    LoggerSimple.LogDebug($"Copied PasswordNeverExpires: {"TRUE"}");
                                    LoggerSimple.LogDebug($"Copied AccountDisabled: {"FALSE"}");

                                }
                                else if (accountStatus == "66050") // Disabled
                                {
                                    selectedTemplate.addTemplateItem("UserConfig_AD_PasswordNeverExpires", "Active Directory", "True");
                                    selectedTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", "True");

                                    LoggerSimple.LogDebug($"Copied PasswordNeverExpires: {"TRUE"}");
                                    LoggerSimple.LogDebug($"Copied AccountDisabled: {"TRUE"}");

                                }
                                else if (accountStatus == "512") // Password always Expires
                                {
                                    selectedTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", "False");

                                    LoggerSimple.LogDebug($"Copied AccountDisabled: {"FALSE"}");

                                }
                                else if (accountStatus == "514") // Disabled, Password always Expires
                                {
                                    selectedTemplate.addTemplateItem("UserConfig_AD_AccountDisabled", "Active Directory", "True");

                                    LoggerSimple.LogDebug($"Copied AccountDisabled: {"TRUE"}");
                                }
                            }
                        }

                        if (checkBoxCompany.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("Company"))
                            {
                                string company = dirEntry.Properties["Company"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_Company", "Active Directory", company);
                                LoggerSimple.LogDebug($"Copied Company: {company}");
                            }
                        }

                        if (checkBoxDepartment.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("department"))
                            {
                                string department = dirEntry.Properties["department"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_Department", "Active Directory", department);
                                LoggerSimple.LogDebug($"Copied Department: {department}");
                            }
                        }

                        if (checkBoxProfilePath.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("profilePath"))
                            {
                                string profilePath = dirEntry.Properties["profilePath"][0].ToString().Replace(dirEntry.Properties["SamAccountName"][0].ToString(), "%username%");
                                selectedTemplate.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", profilePath);
                                LoggerSimple.LogDebug($"Copied ProfilePath: {profilePath}");
                            }
                        }

                        if (checkBoxDepartmentNumber.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("departmentNumber"))
                            {
                                string departmentNumber = dirEntry.Properties["departmentNumber"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_departmentNumber", "Active Directory", departmentNumber);
                                LoggerSimple.LogDebug($"Copied DepartmentNumber: {departmentNumber}");
                            }
                        }

                        if (checkBoxdivision.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("division"))
                            {
                                string division = dirEntry.Properties["division"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_division", "Active Directory", division);
                                LoggerSimple.LogDebug($"Copied Division: {division}");
                            }
                        }

                        if (checkBoxHomedrive.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("homedrive"))
                            {
                                string homedrive = dirEntry.Properties["homedrive"][0].ToString() ?? "";
                                selectedTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Drive", "Active Directory", homedrive);
                                LoggerSimple.LogDebug($"Copied homedrive: {homedrive}");
                            }
                        }

                        if (checkBoxHomeFolderDirectory.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("homedirectory"))
                            {
                                string homedirectory = dirEntry.Properties["homedirectory"][0].ToString().Replace(dirEntry.Properties["SamAccountName"][0].ToString(), "%username%");
                                selectedTemplate.addTemplateItem("UserConfig_AD_HomeFolder_Path", "Active Directory", homedirectory);
                                LoggerSimple.LogDebug($"Copied Homedrive: {homedirectory}");
                            }
                        }

                        if (checkBoxScriptPath.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("scriptPath"))
                            {
                                string scriptPath = dirEntry.Properties["scriptPath"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_UserProfileLogonScript", "Active Directory", scriptPath);
                                LoggerSimple.LogDebug($"Copied ScriptPath: {scriptPath}");
                            }
                        }

                        if (checkBoxNotes.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("info"))
                            {
                                string notes = dirEntry.Properties["info"][0].ToString();
                                selectedTemplate.addTemplateItem("UserConfig_AD_Notes", "Active Directory", notes);
                                LoggerSimple.LogDebug($"Copied Notes: {notes}");
                            }
                        }

                        if (checkBoxUPNSuffix.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("userPrincipalName"))
                            {
                                string UPNSuffix = dirEntry.Properties["userPrincipalName"][0].ToString();

                                // Check if UPN has "@" (Other values will not in correct format)
                                if (UPNSuffix.IndexOf("@") >= 0)
                                {
                                    UPNSuffix = UPNSuffix.Substring(UPNSuffix.IndexOf("@") + 1);
                                    UPNSuffix = UPNSuffix.Replace("@", "");
                                }

                                selectedTemplate.addTemplateItem("EnvironmentConfig_AD_UPNSuffix", "Active Directory", UPNSuffix);
                                LoggerSimple.LogDebug($"Copied UPN Suffix: {UPNSuffix}");
                            }
                        }

                        if (checkBoxGroupMembership.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("memberOf"))
                            {
                                PropertyValueCollection groups = dirEntry.Properties["memberOf"];
                                int checkCountGroups = groups.Count;
                                String checkCountGroupsMemberOf = checkCountGroups.ToString();
                                selectedTemplate.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", checkCountGroupsMemberOf);
                            }

                            // Store member in arraylist object for future use
                            if (dirEntry.Properties.Contains("memberOf"))
                            {
                                PropertyValueCollection groups = dirEntry.Properties["memberOf"];
                                int checkCountGroups = groups.Count;
                                int iterateGroups = 0;
                                String groupMemberOf = "";

                                foreach (string group in groups)
                                {
                                    DirectoryEntry dirEntryFromGroup = new DirectoryEntry("LDAP://" + group);
                                    groupMemberOf += dirEntryFromGroup.Properties["cn"][0].ToString();
                                    groupMemberOf += ",";
                                    iterateGroups++;
                                }

                                selectedTemplate.addTemplateItem("UserConfig_ADGroup", "Active Directory", groupMemberOf);
                                LoggerSimple.LogDebug($"Copied MemberOf: {groupMemberOf}");
                            }
                        }

                        if (checkBoxDescription.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("description"))
                            {
                                string description = dirEntry.Properties["description"][0].ToString();

                                selectedTemplate.addTemplateItem("UserConfig_AD_Description", "Active Directory", description);
                                LoggerSimple.LogDebug($"Copied Description: {description}");
                            }
                        }

                        if (checkBoxManager.IsChecked == true)
                        {
                            if (dirEntry.Properties.Contains("manager"))
                            {
                                string manager = dirEntry.Properties["manager"][0].ToString();
                                LoggerSimple.LogDebug("GetDN for: " + manager);
                                manager = manager.Replace("\\", "");
                                LoggerSimple.LogDebug("Removing Escape Char...");
                                LoggerSimple.LogDebug("DN after removing escape char: " + manager);

                                string cnManager = GetUserDn(manager);

                                selectedTemplate.addTemplateItem("UserConfig_AD_Manager", "Active Directory", cnManager);
                                LoggerSimple.LogDebug($"Copied Manager: {cnManager}");
                            }
                        }

                        mainAppWindow.comboBoxTemplateSelection_SelectionChanged(null, null);
                        MessageBox.Show(sam + " user attributes are copied to " + selectedTemplate.Name + ".", "Template configuration saved", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show("Please select a User.");
                    }

                    PersistSetting.getInstance().SaveSetting();
                }

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(ex.StackTrace);
                LoggerSimple.LogDebug("Error Msg:" + ex.Message);
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private string GetUserName(string identity)
        {
            // Check if Identity or CN
            if (identity.Contains(","))
            {
                string[] usernameSplit = identity.Split(',');
                return usernameSplit[0]; // return username
            }
            else
            {
                return identity; // return as is
            }
        }

        public string GetUserDn(string identity)
        {
            string userDN = string.Empty;
            DirectoryEntry entry = AdUtil.getDomainDirectoryEntry();
            DirectorySearcher Searcher = new DirectorySearcher(entry);
            SearchResult result = null;
            string username = GetUserName(identity);
            LoggerSimple.LogDebug("GetUserName: " + username);
            Searcher.Filter = "(&(objectClass=user)(" + username + "))";
            LoggerSimple.LogDebug("Filter: " + Searcher.Filter);
            Searcher.PageSize = 999999;
            Searcher.CacheResults = false;
            result = Searcher.FindOne();

            if (result != null)
            {
                DirectoryEntry directoryEntry = result.GetDirectoryEntry();

                if (directoryEntry.Properties["samaccountname"].Value != null)
                {
                    userDN = directoryEntry.Properties["samaccountname"][0].ToString();
                }
            }

            LoggerSimple.LogDebug("Manager: " + userDN);
            return userDN;
        }

        // Keep track of last click
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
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

                GridViewColumn column = headerClicked.Column;
                        
                // Get binding property
                string sortBy = ((System.Windows.Data.Binding)column.DisplayMemberBinding).Path.Path;
                // Sort
                Sort(sortBy, direction);

                // Add arrow template
                if (direction == ListSortDirection.Ascending)
                    headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                else
                    headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;



                if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                {
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }


                _lastHeaderClicked = headerClicked;
                _lastDirection = direction;
            }
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {
           ICollectionView dataView = CollectionViewSource.GetDefaultView(ListView.ItemsSource);
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, direction);
             dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            if (backgroundWorker.IsBusy) return;
            ADResultCollection.Clear();
            textBlock1.Visibility = Visibility.Collapsed;
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;

            SearchType = (comboBoxSearch.SelectedItem as ComboBoxItem).Content as string;
            SearchData = textBoxSearch.Text;
            activeUserOnly = checkBoxActiveUserOnly.IsChecked == true;

            backgroundWorker.RunWorkerAsync();
        }

        private void OnKeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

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
            checkBoxDescription.IsChecked = true;
            checkBoxManager.IsChecked = true;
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
            checkBoxDescription.IsChecked = false;
            checkBoxManager.IsChecked = false;
        }

        // ObservableCollection that actually supports modification from a different thread.
        public class ObservableCollectionEx<T> : ObservableCollection<T>
        {
            // Override the event so this class can access it
            public override event NotifyCollectionChangedEventHandler CollectionChanged;

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                // Be nice - use BlockReentrancy like MSDN said
                using (BlockReentrancy())
                {
                    NotifyCollectionChangedEventHandler eh = CollectionChanged;
                    if (eh != null)
                    {
                        Delegate[] dels = eh.GetInvocationList();
                        foreach (NotifyCollectionChangedEventHandler del in dels)
                        {
                            DispatcherObject dispObj = del.Target as DispatcherObject;
                            if (dispObj != null && !dispObj.CheckAccess())
                            {
                                dispObj.Dispatcher.Invoke(
                                    DispatcherPriority.DataBind,
                                    del, this, e);
                            }
                            else
                                del(this, e);
                        }
                    }
                }
            }
        }


        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Z-Hire;component/dialogboxes/copyactivedirectoryusertotemplate.xaml", System.UriKind.Relative);
        
            #line 1 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
            
            #line 10 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((CopyActiveDirectoryUsertoTemplate)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 15 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((System.ComponentModel.BackgroundWorker)(target)).DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
            
            #line default
            #line hidden
            
            #line 15 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((System.ComponentModel.BackgroundWorker)(target)).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            
            #line default
            #line hidden
            
            #line 15 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((System.ComponentModel.BackgroundWorker)(target)).ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
            
            #line default
            #line hidden
            return;
            case 3:
            this.button1 = ((System.Windows.Controls.Button)(target));
            
            #line 340 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            this.button1.Click += new System.Windows.RoutedEventHandler(this.button1_Click);
            
            #line default
            #line hidden
            return;
            case 4:
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 5:
            this.ListView = ((System.Windows.Controls.ListView)(target));
            
            #line 271 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            this.ListView.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new System.Windows.RoutedEventHandler(this.GridViewColumnHeaderClickedHandler));
            
            #line default
            #line hidden
            return;
            case 6:
            this.progressBar1 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 7:
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.textBoxSearch = ((System.Windows.Controls.TextBox)(target));
            
            #line 99 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            this.textBoxSearch.KeyDown += new System.Windows.Input.KeyEventHandler(this.OnKeyDownHandler);
            
            #line default
            #line hidden
            return;
            case 9:
            this.buttonSearch = ((System.Windows.Controls.Button)(target));
            
            #line 116 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            this.buttonSearch.Click += new System.Windows.RoutedEventHandler(this.buttonSearch_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            this.checkBoxActiveUserOnly = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 11:
            this.comboBoxSearch = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 12:
            this.comboBoxTemplates = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 13:
            this.groupBox1 = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 14:
            
            #line 376 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.SelectAllClick);
            
            #line default
            #line hidden
            return;
            case 15:
            
            #line 385 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DeselectAllClick);
            
            #line default
            #line hidden
            return;
            case 16:
            
            #line 394 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.SelectAllClick);
            
            #line default
            #line hidden
            return;
            case 17:
            
            #line 403 "..\..\..\WizardPages\CopyActiveDirectoryUsertoTemplate.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.DeselectAllClick);
            
            #line default
            #line hidden
            return;
            case 18:
            this.checkBoxUserAccountStatus = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 19:
            this.checkBoxActiveDirectoryOU = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 20:
            this.checkBoxOffice = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 21:
            this.checkBoxStreetAddress = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 22:
            this.checkBoxCity = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 23:
            this.checkBoxState = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 24:
            this.checkBoxCompany = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 25:
            this.checkBoxDepartment = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 26:
            this.checkBoxProfilePath = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 27:
            this.checkBoxDepartmentNumber = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 28:
            this.checkBoxdivision = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 29:
            this.checkBoxHomedrive = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 30:
            this.checkBoxHomeFolderDirectory = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 31:
            this.checkBoxScriptPath = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 32:
            this.checkBoxNotes = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 33:
            this.checkBoxUPNSuffix = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 34:
            this.checkBoxGroupMembership = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 35:
            this.checkBoxZipCode = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 36:
            this.checkBoxDescription = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 37:
            this.checkBoxManager = ((System.Windows.Controls.CheckBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
