/*
 * Loads a CSV or TSV file of user rows, lets the operator pair file columns with directory
 * attributes and define translation rules, and then either writes a test export, updates directory
 * user objects, or registers a daily scheduled task that runs the program on an exported job file.
 * Reading a file fills rawUsers with one column-to-value dictionary per row. SetConfig captures
 * the chosen key column and mapping lists, ApplyMappings turns each row into a ZNUser, and
 * ApplyRules passes every user through each rule in turn, so SetConfig must run before the other
 * two. StartSync runs on a pool thread: it writes a backup of the current directory values, writes
 * the new values, records before and after pairs in a DataTable, and mails a summary. Settings are
 * restored from PersistSetting at startup and written back when the window closes.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Management.Automation;
using System.Linq;
using System.Diagnostics;
using Microsoft.Win32;

using System.Xml.Serialization;

using System.Security.Principal;
using System.Runtime.InteropServices;

namespace SelvaTor.DialogBoxes
{
    /// <summary>
    /// Interaction logic for DataSync.xaml
    /// </summary>
    public partial class DataSync : Window
    {
        /// <summary>
        /// Filled by ApplyMappings from the first user's mappings only. StartSync uses it as the
        /// backup file's column list and appends the primary key's LDAP name to it when it is
        /// missing.
        /// </summary>
        List<string> ldapAttribsToLoad;
        /// <summary>
        /// Header names of the loaded file in file order. AddRawUser pairs them by position with
        /// each row's values. It is null until a file has been read.
        /// </summary>
        List<string> fileColumns;
        /// <summary>
        /// Rebuilt on every ApplyMappings call. ApplyRules replaces entries in place, and later
        /// steps change attribute values on these same objects.
        /// </summary>
        List<ZNUser> Users;
        /// <summary>
        /// One dictionary per accepted row, keyed by header name. It is replaced with a new list
        /// each time a file is read and stays null until then.
        /// </summary>
        List<Dictionary<string, string>> rawUsers;
        /// <summary>
        /// Header name chosen in the column combo, captured by SetConfig. ApplyMappings uses it as
        /// a key into every row, so it must be one of fileColumns or the lookup throws.
        /// </summary>
        string column;
        /// <summary>
        /// Index from the primary key combo. 0 selects mail and 1 selects sAMAccountName; any other
        /// value leaves the key's LDAP name unset.
        /// </summary>
        int UserPrimaryKey;
        /// <summary>
        /// References to the two mapping list boxes, captured by SetConfig. Item i of the file
        /// column list pairs with item i of the attribute list.
        /// </summary>
        ListBox lbFileCols;
        ListBox lbadatts;
        /// <summary>
        /// Set only after a file was read without an exception. CheckConfig refuses to continue
        /// while it is false.
        /// </summary>
        bool FileLoaded;

        /// <summary>
        /// JobScheduled is restored from and saved to the configuration. IsJobScheduled becomes
        /// true only after a successful schtasks run in this window, and it decides whether the
        /// closing handler takes the run time from the combo boxes.
        /// </summary>
        bool JobScheduled;
        bool IsJobScheduled;

        /// <summary>
        /// Configuration as loaded at startup. The closing handler reuses its run time when no job
        /// was scheduled in this session.
        /// </summary>
        private DataSyncConfigurationData configData;

        string ErrorPath = string.Empty;

        /// <summary>
        /// Lower-case file extension, such as csv or tsv. Export and StartSync use a comma only
        /// when it is exactly csv and a tab otherwise. It also supplies the extension of the
        /// scheduled job file.
        /// </summary>
        string fileType;

        /// <summary>
        /// Creates an instance of the application.
        /// </summary>
        public DataSync()
        {
            // All startup work sits in one try, so a failure while restoring settings shows a
            // message and leaves the window open with whatever was filled in up to that point.
            try
            {
                InitializeComponent();

                // Hour items are 0 through 11 and minute items are 0, 10, 20, 30, 40 and 50. The
                // AM/PM combo picks the half of the day, and scheduling adds 12 when its second
                // entry is chosen.
                for (int i = 0; i < 12; i++)
                {
                    comboBoxHour.Items.Add(i.ToString());
                }
                for (int i = 0; i < 60; i += 10)
                {
                    comboBoxMinute.Items.Add(i.ToString());
                }

                ErrorPath = "MainWindow.xaml.cs->";
                // The data sync logger is selected at debug level before configuration loads, so
                // messages written during the load go to that log.
                LoggerSimple.setUseDataSyncLogger();
                LoggerSimple.setLogLevel(ZNLogManager.LogLevel.DEBUG);

                LoggerSimple.LogInfo("Data Sync started.");
                LoadConfigurationData();
                LoggerSimple.LogInfo("Configuration loaded successfully.");
            }
            catch (Exception ee)
            {
                MessageBox.Show("Error loading application:->" + ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Error loading DataSync->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
            }
        }

        /// <summary>
        /// Saves the current data sync configuration to persistent storage when the window is closing.
        /// </summary>
        /// <param name="sender">The object that raised the Closing event.</param>
        /// <param name="e">Provides data for the Closing event, including the ability to cancel the event.</param>
        /// <remarks>
        /// This method updates the settings with the current data source, mapping combos, and rules.  
        /// It also saves user input like schedule name and credentials, and schedules job parameters.  
        /// On failure, it logs the error and alerts the user.
        /// </remarks>
        private void Window_Closing_1(object sender, CancelEventArgs e)
        {
            //check window properties and update settings
            try
            {
                // A new object is built from the controls every time, so the saved mappings, rules
                // and schedule fields are replaced by exactly what the window shows.
                DataSyncConfigurationData config = new DataSyncConfigurationData();
                config.DataSource = txtDatasource.Text.Trim();

                config.DataMappingCSVColumnCombo = comboCSVcolumns.Text;
                config.DataMappingPrimaryKeyCombo = comboUserPrimaryKey.Text;

                // The lists are emptied before refilling, so they end up holding exactly the list
                // box contents in display order.
                config.DataMappingCSVColumns.Clear();
                config.DataMappingADAttributes.Clear();
                config.DataTranslationRules.Clear();


                // The column list and the attribute list are saved in the same order, so item i of
                // one still pairs with item i of the other after reloading.
                foreach (string csv in listboxcsvcols.Items)
                {
                    config.DataMappingCSVColumns.Add(csv);
                }
                foreach (string adatt in listboxadatts.Items)
                {
                    config.DataMappingADAttributes.Add(adatt);
                }
                foreach (RuleDS rule in listRules.Items)
                {
                    config.DataTranslationRules.Add(rule);
                }
                config.RunScheduleTaskName = txtSchedulename.Text.Trim();
                config.RunUserName = txtUsername.Text.Trim();
                config.JobScheduled = JobScheduled;
                // When the box is empty, RunPassword keeps the new object's value. The previously
                // saved encrypted password is not copied over.
                if (passwordbox.Password.Length > 0) // only save password is we have something in the box
                {
                    config.RunPassword = Security.Encrypt(passwordbox.Password);
                }
                // Times come from the combo boxes only when a job was scheduled in this window.
                // int.Parse throws on non-numeric text; the catch below then reports the error and
                // nothing is saved.
                if (IsJobScheduled)
                {
                    if (!comboBoxHour.Text.Equals(""))
                    {
                        config.RunHour = int.Parse(comboBoxHour.Text);
                    }

                    if (!comboBoxMinute.Text.Equals(""))
                    {
                        config.RunMinute = int.Parse(comboBoxMinute.Text);
                    }

                    config.RunAMPM = comboBoxAMPM.SelectedIndex;
                }
                else
                {
                    // When nothing was loaded at startup, RunHour, RunMinute and RunAMPM keep the
                    // new object's defaults.
                    if (configData != null) // if data has been previously saved, then carry on whatever scheduled time was 
                    {
                        config.RunHour = configData.RunHour;
                        config.RunMinute = configData.RunMinute;
                        config.RunAMPM = configData.RunAMPM;
                    }
                } // else save empty

                // The shared settings instance receives the whole configuration and writes it out.
                // On failure the error is shown, but the window still closes because e.Cancel is
                // never set.
                PersistSetting ps = PersistSetting.getInstance();
                ps.DataSyncConfiguration = config;
                ps.SaveSetting();

            }
            catch (Exception dm)
            {
                MessageBox.Show(dm.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Error Saving Configuration(DataSync): ");
                LoggerSimple.LogError("Error: " + dm.Message);
                LoggerSimple.LogError("StackTrace:" + dm.StackTrace);
            }
        }

        /// <summary>
        ///  Adds a raw attribute to the users dictionary hashmap
        ///  Note UI fileColumns is the same order as attributes values
        /// </summary>
        /// <param name="attributes"></param>
        private void AddRawUser(List<string> attributes)
        {
            // Values are paired by position with fileColumns, so the row needs at least as many
            // entries as there are headers. Every caller passes only rows whose count equals the
            // header count. A repeated header name makes Add throw, which aborts the file read.
            // Example: headers [id, title] and row [u1, Clerk] give {id: u1, title: Clerk}.
            Dictionary<string, string> hashedUser = new Dictionary<string, string>();
            for (int i = 0; i < fileColumns.Count; i++)
            {
                hashedUser.Add(fileColumns[i], attributes[i]);
            }
            rawUsers.Add(hashedUser);
        }

        /// <summary>
        /// Adds the specified mapping to the list.
        /// </summary>
        /// <param name="mappping">mapping</param>
        public void AddMapping(List<object> mappping)
        {
            // Element 0 goes to the file column list and element 1 to the attribute list. Adding
            // to both keeps the lists the same length, which CheckConfig checks and ApplyMappings
            // relies on.
            listboxcsvcols.Items.Add(mappping[0]);
            listboxadatts.Items.Add(mappping[1]);
        }

        /// <summary>
        /// Applies active directory rules to users
        /// </summary>
        /// 
        public void ApplyRules()
        {

            // Apply Rules
            foreach (RuleDS rule in listRules.Items)
            {
                // Each rule runs over all users before the next rule starts, and its returned user
                // replaces the stored one, so later rules see the output of earlier ones. Users
                // must already have been built by ApplyMappings. With no rules the list is left
                // unchanged.
                for (int j = 0; j < Users.Count; j++)
                {
                    Users[j] = rule.ApplyRuleToUser(Users[j]);
                }
            }
        }

        /// <summary>
        /// Applies User Attribute Mappings from File=>AD
        /// </summary>
        public void ApplyMappings()
        {
            // Both lists are recreated on every call, so the result reflects only the current rows
            // and mappings and not any earlier run.
            Users = new List<ZNUser>();
            ldapAttribsToLoad = new List<string>();

            List<ActiveDirectoryAttribute> supportedADList = ActiveDirectoryAttribute.GetSupportedADList();
            bool buildLdap = true; // we want to build the LDAPAttributes only once
            // With no file read, rawUsers is null and Users stays empty. Callers treat an empty
            // list as no data.
            if (rawUsers != null)
            {
                foreach (Dictionary<string, string> user in rawUsers)
                {

                    ZNUser u = new ZNUser();
                    u.primaryKey.columnInCSV = column;
                    // Throws KeyNotFoundException if the chosen column is not a header of the
                    // loaded file.
                    u.primaryKey.value = user[column];


                    // map user primary key
                    if (UserPrimaryKey == 0)
                    {
                        u.primaryKey.LDAP = "mail";
                        u.primaryKey.ADUC = "E-mail";

                    }
                    else if (UserPrimaryKey == 1)
                    {
                        u.primaryKey.LDAP = "sAMAccountName";
                        u.primaryKey.ADUC = "User logon name";
                    }


                    // The loop length comes from the file column list, so the attribute list must
                    // have at least as many items. CheckConfig makes both counts equal.
                    for (int i = 0; i < lbFileCols.Items.Count; i++)
                    {
                        string _aduc = lbadatts.Items[i].ToString();
                        // The list box holds the attribute's display label, and its LDAP name is
                        // looked up in the supported list. First throws when no supported
                        // attribute has that label, which aborts the whole mapping step.
                        string _ldap = (from p in supportedADList where p.ADUC == _aduc select p.LDAP).First();
                        string _fileColumn = lbFileCols.Items[i].ToString();
                        // Every row shares the same header keys, so a mapped column that exists
                        // for one row exists for all rows.
                        string _value = user[_fileColumn];
                        u.attributes.Add(new ActiveDirectoryAttribute() { ADUC = _aduc, LDAP = _ldap, columnInCSV = _fileColumn, value = _value });
                        // Only the first user adds names, because every user shares the same
                        // mapping. For example, three mappings over fifty rows give three LDAP
                        // names, not one hundred fifty.
                        if (buildLdap)
                        {
                            ldapAttribsToLoad.Add(_ldap);
                        }
                    }
                    Users.Add(u);
                    buildLdap = false;
                }
            }
        }

        /// <summary>
        /// Exports an example csv/tab separated file based on the mappings selected
        /// </summary>
        /// 
        private void Export(string path)
        {
            // Writes a preview file. The first line is the primary key's LDAP name on its own, the
            // next is a header of the first user's LDAP names (with the key appended when it is
            // missing), and then there is one line per user.
            FileInfo f = new FileInfo(path);
            string separator = fileType.Trim().Equals("csv") ? "," : "\t";
            // Creates the target directory when it does not exist. The scheduled job path points
            // into a ScheduledTasks folder that may not exist yet.
            if (!f.Directory.Exists)
            {
                System.IO.Directory.CreateDirectory(f.DirectoryName);
                LoggerSimple.LogInfo("Creating  Directory: " + f.DirectoryName);
            }

            using (StreamWriter outfile = new StreamWriter(path))
            {

                string data = string.Empty;
                // n counts the header's columns. It grows by one when the key column is appended,
                // and each row compares its own attribute count against it.
                int n = Users[0].attributes.Count;
                foreach (ActiveDirectoryAttribute attributes in Users[0].attributes)
                    data += attributes.LDAP + separator;

                // Drops the trailing separator. Users must not be empty and the first user must
                // have at least one attribute, or the indexing or Remove throws.
                data = data.Remove(data.Length - 1);
                outfile.WriteLine(Users[0].primaryKey.LDAP);
                // Contains is a substring test on the joined header text, not a match against
                // whole column names.
                if (!data.Contains(Users[0].primaryKey.LDAP))
                {
                    data += separator + Users[0].primaryKey.LDAP;
                    n++;
                }
                outfile.Write(data);
                outfile.WriteLine();

                foreach (ZNUser user in Users)
                {
                    data = string.Empty;
                    foreach (ActiveDirectoryAttribute attributes in user.attributes)
                    {
                        // Values containing a comma are wrapped in double quotes. This changes the
                        // user's attribute object itself, so the quoted value stays in Users after
                        // the export.
                        if (attributes.value.Contains(","))
                        {
                            attributes.value = "\"" + attributes.value + "\"";
                        }
                        data += attributes.value + separator;
                    }

                    // When the key column was appended, n is one more than the attribute count, so
                    // the key value fills the last column after the trailing separator. Otherwise
                    // that separator is trimmed. Example: two attributes plus the key give n = 3,
                    // and "A,B," becomes "A,B,key".
                    if (user.attributes.Count != n)
                    {
                        data += user.primaryKey.value;
                    }
                    else
                    {
                        data = data.Remove(data.Length - 1);
                    }

                    outfile.WriteLine(data);
                }
                outfile.Close();
                LoggerSimple.LogInfo("Exported: " + path);
            }
        }

        /// <summary>
        /// Replaces memberOf and manager values, which arrive as account names, with the
        /// distinguished name of the matching directory object, so the later writes receive a DN.
        /// When no object matches, the value is kept and only a debug line is logged.
        /// </summary>
        private void TransformAttributes()
        {
            string[] DNrequired = new string[] { "memberOf", "manager" };

            foreach (ZNUser z in Users)
            {
                foreach (ActiveDirectoryAttribute a in z.attributes.Where(p => DNrequired.Contains(p.LDAP)))
                {
                    // Blank values skip the lookup and stay blank.
                    if (!a.value.Trim().Equals(""))
                    {
                        DirectoryEntry ent = new DirectoryEntry();

                        DirectorySearcher t = new DirectorySearcher(ent);
                        t.PageSize = 10000;
                        // The account name is escaped before it goes into the filter, so
                        // parentheses, asterisks and backslashes match literally instead of
                        // changing the filter. The search starts from a default DirectoryEntry and
                        // covers the whole subtree.
                        t.Filter = "(&(objectCategory=*)(SAMAccountName=" + EscapeLdapFilterValue(a.value) + "))";
                        t.PropertiesToLoad.Add(a.LDAP);
                        t.PropertiesToLoad.Add("DistinguishedName");
                        t.SearchScope = SearchScope.Subtree;
                        SearchResultCollection rs = t.FindAll();

                        if (rs != null)
                        {
                            if (rs.Count != 0)
                            {
                                // get user's dn
                                string dn = (string)rs[0].Properties["DistinguishedName"][0];
                                LoggerSimple.LogDebug("DN " + a.value + " = " + dn);
                                a.value = dn;
                            }
                            else
                            {
                                LoggerSimple.LogDebug(string.Format(@"Object Name ""{0}"" not found in AD.", a.value));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes a value for use inside an LDAP search filter.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder escaped = new StringBuilder();
            // Each special character becomes a backslash followed by its two hex digits, and all
            // other characters pass through. Example: a(b* becomes a\28b\2a.
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append(@"\5c"); break;
                    case '*': escaped.Append(@"\2a"); break;
                    case '(': escaped.Append(@"\28"); break;
                    case ')': escaped.Append(@"\29"); break;
                    case '\0': escaped.Append(@"\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Escapes a value for use inside a quoted DataTable.Select expression.
        /// </summary>
        private static string EscapeSelectValue(string value)
        {
            // Doubling single quotes keeps the value inside the quoted literal of a Select filter.
            // Example: it's becomes it''s. Null is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Quotes a value as a single command line argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Backslashes that come just before a quote are doubled, and the quote gets its own
            // backslash, so the command line parser reads them back as literal characters.
            // Example: a\"b becomes a\\\"b. Null is treated as empty text.
            string escaped = System.Text.RegularExpressions.Regex.Replace(value ?? string.Empty, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they do not escape the closing quote added next.
            // Example: c:\dir\ becomes c:\dir\\ and then "c:\dir\\".
            escaped = System.Text.RegularExpressions.Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// checks steps 1-3
        /// </summary>
        private bool CheckConfig()
        {
            // Passes only when a key column is chosen, the two mapping lists have the same length
            // and a file has been read. Every failure shows the same generic message. Zero
            // mappings passes, because both counts are then zero.
            if (comboCSVcolumns.SelectedItem == null || listboxcsvcols.Items.Count != listboxadatts.Items.Count || !FileLoaded)
            {
                MessageBox.Show("Error in configuration.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// captures attributes
        /// </summary>
        private void SetConfig()
        {
            // Copies the UI choices into fields that ApplyMappings reads. Run it before
            // ApplyMappings on each run, or the previous run's choices are used.
            column = comboCSVcolumns.Text;
            UserPrimaryKey = comboUserPrimaryKey.SelectedIndex;
            lbFileCols = listboxcsvcols;
            lbadatts = listboxadatts;
        }

        /// <summary>
        /// This runs on a thread-pool thread. UI status updates, the mapping steps and the save
        /// dialog go through the Dispatcher, but the message boxes are shown from here directly.
        /// </summary>
        private void StartSync(Object state)
        {
            // Audit table with one row per user and attribute: the key value, the attribute name,
            // the value read before the update and the value written. ID follows insertion order
            // for the email, and rows with ID 0 and dashes mark the boundary between users.
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("UserId", typeof(string));
            table.Columns.Add("ColName", typeof(string));
            table.Columns.Add("PreviousValue", typeof(string));
            table.Columns.Add("NewValue", typeof(string));
            int ID = 0;
            try
            {
                // Becomes false when a group addition reports anything other than Success. The
                // summary email is sent only while it stays true.
                bool success = true;
                // Controls belong to the dispatcher thread, so the status change is queued there.
                // Passing false disables the Run button until a later update enables it again.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<string, bool>(this.UpdateSyncStatus), "Syncing...", false);

                // 1. Apply Mappings
                // 2. Apply Rules
                Dispatcher.Invoke(new Action(() => { ApplyMappings(); ApplyRules(); }));

                // Mapping and rules ran synchronously on the UI thread just before this point,
                // because they read the list boxes. With no users the button is re-enabled and the
                // run stops.
                if (Users == null || Users.Count < 1)
                {
                    MessageBox.Show("CSV contains no valid data to update in AD", "No Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                    LoggerSimple.LogWarn("CSV contains no valid data to update in AD");
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<string, bool>(this.UpdateSyncStatus), "Ready to Sync", true);
                    return;
                }

                // 3. Back up Users attributes before sync 
                foreach (ZNUser user in Users)
                {
                    // Country codes are translated on every user, and then TransformAttributes
                    // turns memberOf and manager account names into DNs, before the directory is
                    // read or written.
                    user.TranslateCountryCode();
                }
                TransformAttributes();
                // One searcher bound to the domain entry serves both the backup pass and the
                // update pass. Its PropertiesToLoad keeps growing across users.
                DirectoryEntry myLdapConnectionSearcher = AdUtil.getDomainDirectoryEntry();
                DirectorySearcher ds = new DirectorySearcher(myLdapConnectionSearcher);
                LoggerSimple.LogInfo("Using: " + myLdapConnectionSearcher.Path);
                // The dialog is created and shown through the dispatcher because it needs the UI
                // thread, while its properties are set here on the pool thread.
                SaveFileDialog saveDialog = (SaveFileDialog)Dispatcher.Invoke(new Func<SaveFileDialog>(() => new SaveFileDialog()));
                saveDialog.DefaultExt = ".txt";
                saveDialog.Filter = "CSV Files (.csv)|*.csv|TSV Files (.tsv)|*.tsv";
                bool? ShowFileDialog = (bool?)Dispatcher.Invoke(new Func<bool?>(saveDialog.ShowDialog));
                // Only an explicit false stops the run. A null result carries on with whatever
                // FileName holds.
                if (ShowFileDialog == false)   // user cancelled save file dialog
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<string, bool>(this.UpdateSyncStatus), "Ready to Sync", true);
                    return;
                }
                // The backup file starts with a header of LDAP names and then has one line per
                // user found in the directory, holding the current values in the same column
                // order.
                string path = saveDialog.FileName;
                {
                    StreamWriter outfile = new StreamWriter(path);
                    string data = string.Empty;

                    // The key attribute is added so every backup line contains the value that
                    // identifies its user, even when the key was not among the mappings.
                    if (!ldapAttribsToLoad.Contains(Users[0].primaryKey.LDAP))
                    {
                        ldapAttribsToLoad.Add(Users[0].primaryKey.LDAP);
                    }

                    string separator = fileType.Trim().Equals("csv") ? "," : "\t";

                    foreach (string attributes in ldapAttribsToLoad)
                    {
                        data += attributes + separator;
                    }


                    // Drops the trailing separator. The list cannot be empty here, because the key
                    // was just ensured.
                    data = data.Remove(data.Length - 1);
                    outfile.Write(data);
                    outfile.WriteLine();

                    // Separator row that opens the first user's group of audit rows.
                    table.Rows.Add(new object[] { 0, "-----------", "-----------", "-----------", "-----------" });
                    // user info
                    foreach (ZNUser user in Users)
                    {
                        // Builds a filter such as (mail=value). The value is escaped, and the
                        // attribute name comes from the fixed key choice.
                        ds.Filter = string.Format(@"(" + user.primaryKey.LDAP + "={0})", EscapeLdapFilterValue(user.primaryKey.value));
                        // The key is added to the user's attributes so the update pass below also
                        // covers the key attribute.
                        if (!user.attributes.Contains(user.primaryKey))
                        {
                            user.attributes.Add(user.primaryKey);
                        }

                        foreach (ActiveDirectoryAttribute a in user.attributes)
                        {
                            // displayName and userPrincipalName are requested alongside every
                            // mapped attribute, because the email summary prints them.
                            ds.PropertiesToLoad.Add(a.LDAP);
                            // include display name and user principal name as well since we'll need it when sending email
                            if (!a.LDAP.Equals("displayName"))
                            {
                                ds.PropertiesToLoad.Add("displayName");
                            }
                            if (!a.LDAP.Equals("userPrincipalName"))
                            {
                                ds.PropertiesToLoad.Add("userPrincipalName");
                            }
                        }

                        // FindOne returns null when nothing matches. Such a user gets no backup
                        // line and no audit rows, only the separator row below.
                        SearchResult rs = ds.FindOne();

                        if (rs != null)
                        {
                            data = string.Empty;

                            // The name and UPN audit rows are written only when a display name
                            // exists. The UPN is left empty when it is absent.
                            if (rs.Properties["displayName"].Count != 0)
                            {
                                string q = rs.Properties["displayName"][0].ToString();
                                table.Rows.Add(new object[] { ID = ID + 1, user.primaryKey.value, "displayName", q, "" });

                                // The UPN is read whenever a display name exists, and left empty
                                // when it is missing.
                                q = rs.Properties["userPrincipalName"].Count != 0 ? rs.Properties["userPrincipalName"][0].ToString() : string.Empty;
                                table.Rows.Add(new object[] { ID = ID + 1, user.primaryKey.value, "userPrincipalName", q, "" });
                            }

                            // Backup columns follow ldapAttribsToLoad for every user. An attribute
                            // missing on the object gives an empty field, so the columns still
                            // line up with the header.
                            foreach (string attributes in ldapAttribsToLoad)
                            {
                                if (rs.Properties[attributes].Count != 0)
                                {
                                    string q = string.Empty;
                                    switch (attributes)
                                    {
                                        case "accountExpires":
                                            // accountExpires is read as a 64-bit file time.
                                            // Int64.MaxValue leaves the text empty, and empty text
                                            // or the 1601 file-time epoch date is recorded as
                                            // Never Expire in the audit.
                                            long t = (long)rs.Properties["accountExpires"][0];
                                            if (t != Int64.MaxValue)
                                            {
                                                DateTime dt = DateTime.FromFileTime(t);
                                                q = dt.ToShortDateString();
                                            }
                                            table.Rows.Add(new object[] { ID = ID + 1, user.primaryKey.value, attributes, q.Equals("01/01/1601") || q.Equals("") ? "Never Expire" : q, "" });
                                            break;
                                        // For DN values only the first component is kept without
                                        // CN=, so CN=Sales,OU=Groups,DC=x becomes Sales. Only the
                                        // first memberOf value is read.
                                        case "manager":
                                        case "memberOf":
                                            q = rs.Properties[attributes][0].ToString();
                                            string[] rm = q.Split(',');
                                            q = rm[0].Replace("CN=", "");
                                            table.Rows.Add(new object[] { ID = ID + 1, user.primaryKey.value, attributes, q, "" });
                                            break;
                                        default:
                                            q = rs.Properties[attributes][0].ToString();
                                            // The key attributes still appear in the backup line
                                            // below, but they get no audit row.
                                            if (attributes != "sAMAccountName" && attributes != "mail") // don't record primary key
                                            {
                                                table.Rows.Add(new object[] { ID = ID + 1, user.primaryKey.value, attributes, q, "" });
                                            }
                                            break;
                                    }

                                    // Commas in a value are wrapped in double quotes so a CSV
                                    // field stays whole. The same quoting applies when the
                                    // separator is a tab.
                                    if (q.Contains(","))
                                    {
                                        q = "\"" + q + "\"";
                                    }
                                    data += q + separator;
                                }
                                else
                                {
                                    // An absent attribute keeps its column as an empty field and
                                    // gets an audit row with an empty previous value, which the
                                    // update pass can later fill with NewValue.
                                    data += separator;
                                    table.Rows.Add(new object[] { ID = ID + 1, user.primaryKey.value, attributes, "", "" });
                                }
                            }

                            data = data.Remove(data.Length - 1);
                            outfile.Write(data);
                            outfile.WriteLine();
                        }
                        table.Rows.Add(new object[] { 0, "-----------", "-----------", "-----------", "-----------" });
                    }

                    outfile.Close();
                    LoggerSimple.LogInfo("Backup Saved to: " + path);

                    // 4. Start the Sync Process
                    foreach (ZNUser user in Users)
                    {
                        // In the second pass the same filter finds each user again, the mapped
                        // values are written through that user's DirectoryEntry, and one commit
                        // per user sends them.
                        ds.Filter = string.Format(@"(" + user.primaryKey.LDAP + "={0})", EscapeLdapFilterValue(user.primaryKey.value));
                        SearchResult rs = ds.FindOne();
                        if (rs != null)
                        {
                            DirectoryEntry entry = rs.GetDirectoryEntry();

                            foreach (ActiveDirectoryAttribute attribute in user.attributes)
                            {
                                // A returned property collection holds only attributes that were
                                // requested and have a value. This branch therefore changes an
                                // existing value, and the else branch adds a first value.
                                if (rs.Properties.Contains(attribute.LDAP))
                                {
                                    switch (attribute.LDAP)
                                    {
                                        case "accountExpires":
                                            // Blank text or the epoch date sets never-expire.
                                            // Other text is parsed with DateTime.Parse in the
                                            // current culture and stored as a file-time string.
                                            // Unparsable text throws, which ends the whole run in
                                            // the catch below.
                                            if (string.IsNullOrEmpty(attribute.value.Trim()) || attribute.value.Trim().Equals("01/01/1601"))
                                            {
                                                entry.Properties["accountExpires"].Value = Convert.ToString(Int64.MaxValue);
                                                // The audit row is found by escaped key value and
                                                // attribute name. When no backup row exists the new
                                                // value is simply not recorded.
                                                DataRow r = table.Select("UserId='" + EscapeSelectValue(user.primaryKey.value) + "' AND ColName='" + attribute.LDAP + "'").FirstOrDefault();
                                                if (r != null)
                                                {
                                                    r["NewValue"] = "Never Expire";
                                                }
                                            }
                                            else
                                            {
                                                DateTime dt = DateTime.Parse(attribute.value);
                                                entry.Properties["accountExpires"].Value = Convert.ToString(dt.ToFileTime());
                                                DataRow row = table.Select("UserId='" + EscapeSelectValue(user.primaryKey.value) + "' AND ColName='" + attribute.LDAP + "'").FirstOrDefault();
                                                if (row != null)
                                                {
                                                    row["NewValue"] = dt.ToShortDateString();
                                                }
                                            }
                                            break;
                                        case "memberOf":
                                            // Group membership from this attribute is skipped when
                                            // the user carries its own memberOf list, which is
                                            // handled after the commit, or when the value is
                                            // blank.
                                            if (!string.IsNullOrEmpty(user.memberOf) || attribute.value.Trim().Equals(""))
                                            {
                                                break; // skip
                                            }
                                            ADFunctions x = new ADFunctions();
                                            // AddToGroup returns the text Success when it
                                            // succeeds. Any other text marks the run as failed and
                                            // is logged, but processing continues.
                                            string results = x.AddToGroup(x.GetDN(user.primaryKey.value, (DirectoryEntry)myLdapConnectionSearcher, user.primaryKey.LDAP), attribute.value);
                                            if (!results.Equals("Success"))
                                            {
                                                success = false;
                                                LoggerSimple.LogError("Error adding to group: " + attribute.value + " | " + results);
                                            }
                                            string q = string.Empty;
                                            // Only the first DN component, without CN=, is
                                            // recorded as the new value, the same short form used
                                            // for the previous value.
                                            string[] p = attribute.value.Split(',');
                                            q = p[0].Replace("CN=", ""); ;
                                            DataRow r1 = table.Select("UserId='" + EscapeSelectValue(user.primaryKey.value) + "' AND ColName='" + attribute.LDAP + "'").FirstOrDefault();
                                            if (r1 != null)
                                            {
                                                r1["NewValue"] = q;
                                            }
                                            break;
                                        default:
                                            // Blank input clears the attribute. Otherwise the
                                            // single value replaces what is there.
                                            if (string.IsNullOrEmpty(attribute.value.Trim()))
                                            {
                                                entry.Properties[attribute.LDAP].Clear();
                                            }
                                            else
                                            {
                                                entry.Properties[attribute.LDAP].Value = attribute.value;
                                            }

                                            // do not update primary key
                                            if (attribute.LDAP != "sAMAccountName" && attribute.LDAP != "mail")
                                            {
                                                // The key attributes are still written above but
                                                // have no audit row, so only other attributes get a
                                                // NewValue.
                                                DataRow r0 = table.Select("UserId='" + EscapeSelectValue(user.primaryKey.value) + "' AND ColName='" + attribute.LDAP + "'").FirstOrDefault();
                                                if (r0 != null)
                                                {
                                                    if (attribute.LDAP == "manager")
                                                    {
                                                        // The manager is recorded by its first DN component,
                                                        // such as Jones from CN=Jones,OU=Staff, to match the
                                                        // previous value's form.
                                                        string q0 = string.Empty;
                                                        string[] p0 = attribute.value.Split(',');
                                                        q0 = p0[0].Replace("CN=", "");
                                                        r0["NewValue"] = q0;
                                                    }
                                                    else
                                                    {
                                                        r0["NewValue"] = attribute.value;
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                                else // aduc attribute does not exist, cannot use DirectoryEntry.Clear() or DirectoryEntry.Add() can only be used on AD attributes that do not exist.
                                {
                                    // With no current value, blank input needs no change.
                                    // Non-blank input is added as the attribute's first value.
                                    if (!string.IsNullOrEmpty(attribute.value.Trim()))
                                    {
                                        string q = string.Empty;
                                        // The comparison is done in lower case, so any
                                        // capitalisation of memberOf is routed to the group path.
                                        switch (attribute.LDAP.ToLower())
                                        {
                                            case "memberof":
                                                if (string.IsNullOrEmpty(user.memberOf)) // skip this
                                                {
                                                    ADFunctions x = new ADFunctions();
                                                    string results = x.AddToGroup(x.GetDN(user.primaryKey.value, (DirectoryEntry)myLdapConnectionSearcher, user.primaryKey.LDAP), attribute.value);
                                                    if (!results.Equals("Success"))
                                                    {
                                                        success = false;
                                                        LoggerSimple.LogError("Error adding to group: " + attribute.value + " | " + results);
                                                    }
                                                }
                                                break;
                                            default:
                                                // Add on an empty property creates the attribute
                                                // when the commit runs.
                                                entry.Properties[attribute.LDAP].Add(attribute.value);
                                                break;
                                        }

                                        DataRow r = table.Select("UserId='" + EscapeSelectValue(user.primaryKey.value) + "' AND ColName='" + attribute.LDAP + "'").FirstOrDefault();
                                        if (r != null)
                                        {
                                            if (attribute.LDAP == "manager")
                                            {
                                                q = string.Empty;
                                                string[] p = attribute.value.Split(',');
                                                q = p[0].Replace("CN=", ""); ;
                                                r["NewValue"] = q;
                                            }
                                            else
                                            {
                                                r["NewValue"] = attribute.value;
                                            }
                                        }
                                    }
                                }
                            }

                            // commit all changes
                            entry.CommitChanges();
                            // All property changes were committed together. The entry's Path is
                            // still read below as the source of the move.
                            entry.Close();

                            // Move to OU
                            if (!string.IsNullOrEmpty(user.OU))
                            {
                                // The object's current LDAP path is the source of the move, and
                                // the destination is derived from the user's OU value.
                                string DestinationPath = entry.Path;
                                string ContainerPath = user.OU;
                                if (string.IsNullOrEmpty(ContainerPath))
                                {
                                    DirectoryEntry domain = AdUtil.getDomainDirectoryEntry();
                                    DirectoryEntry newOU = domain.Children.Add(user.OU, "OrganizationalUnit");
                                    newOU.CommitChanges();
                                    ADFunctions x = new ADFunctions();
                                    ContainerPath = x.GetDN(user.OU, myLdapConnectionSearcher, objectClass.organizationalUnit);
                                    ContainerPath = "LDAP://" + ContainerPath;
                                }
                                else if (ContainerPath.Contains("OU") && ContainerPath.StartsWith("CN"))
                                {
                                    int i = ContainerPath.IndexOf(",");
                                    ContainerPath = "LDAP://" + ContainerPath.Remove(0, i + 1);
                                }
                                else if (ContainerPath.StartsWith("OU"))
                                {
                                    ContainerPath = "LDAP://" + ContainerPath;
                                }
                                else
                                {
                                    ContainerPath = "LDAP://" + ContainerPath;
                                }
                                ADFunctions y = new ADFunctions();
                                y.MoveUser(DestinationPath, ContainerPath);
                            }

                            // Add user to groups
                            if (!string.IsNullOrEmpty(user.memberOf))
                            {
                                // memberOf is split on commas, and each part is looked up as a
                                // group by SAMAccountName, so entries here are names, not DNs. The
                                // user's DN is added to each group's member attribute and
                                // committed per group. Example: Sales,HR adds the user to two
                                // groups.
                                List<string> memberOfs = user.memberOf.Split(",".ToCharArray()).ToList();
                                ADFunctions w = new ADFunctions();
                                string results0 = string.Empty;
                                foreach (string d in memberOfs)
                                {
                                    results0 = "Failure";

                                    string userDN = w.GetDN(user.primaryKey.value, (DirectoryEntry)myLdapConnectionSearcher, user.primaryKey.LDAP);
                                    string edPath = w.GetDN(d, (DirectoryEntry)myLdapConnectionSearcher, "SAMAccountName");

                                    DirectoryEntry ed = new DirectoryEntry("LDAP://" + edPath);
                                    ed.Properties["member"].Add(userDN);
                                    ed.CommitChanges();
                                    ed.Close();

                                    results0 = "Success";
                                }

                                if (!results0.Equals("Success"))
                                {
                                    success = false;
                                    LoggerSimple.LogError("Error adding to group: " + user.memberOf + " | " + results0);
                                }

                                // The audit row shows only the first listed group.
                                string q = string.Empty;
                                string[] p = user.memberOf.Split(',');
                                q = p[0].Replace("CN=", ""); ;
                                DataRow r = table.Select("UserId='" + EscapeSelectValue(user.primaryKey.value) + "' AND ColName='memberOf'").FirstOrDefault();
                                if (r != null)
                                {
                                    r["NewValue"] = q;
                                }
                            }
                        }
                        else
                        {
                            // Users not found are logged and skipped, and the run continues with
                            // the next one.
                            LoggerSimple.LogInfo("User not found: " + user.primaryKey.value);
                        }
                    }

                    // Status is queued while the summary is built. It stays at Sending Email when
                    // the run had errors.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<string, bool>(this.UpdateSyncStatus), "Sending Email...", true);

                    // 5. Send email
                    if (success)
                    {
                        // The body lists, for each user, the previous name and UPN, then the
                        // previous and new value of every other audited attribute, with HTML line
                        // breaks between entries.
                        StringBuilder email = new StringBuilder();
                        List<ActiveDirectoryAttribute> supportedADList = ActiveDirectoryAttribute.GetSupportedADList();
                        foreach (ZNUser user in Users)
                        {
                            // Rows are selected by escaped key value and sorted by ID, which is
                            // insertion order. Separator rows have a different UserId and drop
                            // out.
                            DataRow[] rows = table.Select("UserId='" + EscapeSelectValue(user.primaryKey.value) + "'", "ID asc");
                            foreach (DataRow row in rows)
                            {
                                string colName = row["ColName"].ToString();
                                if (colName.Equals("displayName"))
                                {
                                    email.AppendLine("Display Name: " + row["PreviousValue"] + "<br/>");
                                }
                                else if (colName.Equals("userPrincipalName"))
                                {
                                    email.AppendLine("UPN: " + row["PreviousValue"] + "<br/>");
                                }
                                else
                                {
                                    // The LDAP name is turned back into its display label. First
                                    // throws when no supported attribute has that LDAP name, and
                                    // the catch below then reports the run as failed.
                                    colName = (from a in supportedADList where a.LDAP == colName select a.ADUC).First();
                                    email.AppendLine("Previous " + colName + ": " + row["PreviousValue"] + "<br/>");
                                    email.AppendLine("New " + colName + ": " + row["NewValue"] + "<br/>");
                                    row["ColName"] = colName;
                                }
                            }
                            email.AppendLine("<br/><br/>");
                        }

                        // When getSmtpSetting returns null, no mail is sent, but the run is still
                        // reported as completed.
                        SmtpBralafen z = SmtpBralafen.getSmtpSetting();
                        if (z != null)
                        {
                            z.sendMail((string[])null, "Z-Hire Data Sync Summary", email.ToString());
                        }
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<string, bool>(this.UpdateSyncStatus), "Completed", true);

                        LoggerSimple.LogInfo("Sync process completed successfully");
                        MessageBox.Show("Sync process completed successfully", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        // On this path the label keeps Sending Email... while the Run button is
                        // already enabled.
                        LoggerSimple.LogInfo("Sync process completed with errors");
                        MessageBox.Show("Sync process completed with errors", "Sync Completed", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception ee)
            {
                // Any exception stops the remaining users. Changes already committed for earlier
                // users stay in the directory.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action<string, bool>(this.UpdateSyncStatus), "Error in sync", true);
                LoggerSimple.LogError("Error in StartSync->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
                MessageBox.Show(ee.Message, "Error in Sync", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Builds an HTML table with a header row of column names and one row per DataRow, using
        /// each cell's ToString text.
        /// </summary>
        public string ConvertDataTableToHTML(DataTable dt)
        {
            string html = "<table>";
            //add header row
            html += "<tr>";
            for (int i = 0; i < dt.Columns.Count; i++)
                html += "<td>" + dt.Columns[i].ColumnName + "</td>";
            html += "</tr>";
            //add rows
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                html += "<tr>";
                for (int j = 0; j < dt.Columns.Count; j++)
                    html += "<td>" + dt.Rows[i][j].ToString() + "</td>";
                html += "</tr>";
            }
            html += "</table>";
            return html;
        }

        /// <summary>
        /// Must run on the UI thread, which is why StartSync reaches it through the dispatcher. The
        /// bool sets whether the Run button can be clicked.
        /// </summary>
        private void UpdateSyncStatus(string label, bool status)
        {
            lblSyncStatus.Content = label;
            btnRunSync.IsEnabled = status;
        }

        /// <summary>
        /// Load configuration data from  XML file(default)
        /// </summary>
        private void LoadConfigurationData()
        {
            // Restores the window from the shared settings. When nothing was saved, configData is
            // null and every control keeps its default.
            PersistSetting ps = PersistSetting.getInstance();
            configData = ps.DataSyncConfiguration;
            if (configData != null)
            {
                if (!(configData.DataSource.Equals("")))
                {
                    txtDatasource.Text = configData.DataSource;
                }
                // The file is read again only if it still exists. Otherwise the saved mappings are
                // still shown, but FileLoaded stays false, so CheckConfig will refuse to run.
                if (!(configData.DataSource.Equals("")) && File.Exists(configData.DataSource))
                {

                    // Takes the text after the last dot, lower-cased, so users.tsv gives tsv.
                    int start = configData.DataSource.LastIndexOf('.');
                    if (start > 0)
                    {
                        fileType = configData.DataSource.Substring(start + 1).Trim().ToLower();
                    }
                    // The reader is chosen by how the path ends. Both branches share the same row
                    // handling.
                    if (configData.DataSource.EndsWith("csv"))
                    {
                        using (CsvFileReader reader = new CsvFileReader(configData.DataSource))
                        {
                            fileColumns = new List<string>();
                            CsvRow header = new CsvRow();
                            // The first row is the header and becomes the column list.
                            reader.ReadRow(header);
                            fileColumns.AddRange(header);

                            rawUsers = new List<Dictionary<string, string>>(); //reset the user    
                            CsvRow values = new CsvRow();
                            while (reader.ReadRow(values))
                            {
                                // Rows whose field count differs from the header are logged and
                                // skipped, so each stored row covers every header.
                                if (fileColumns.Count == values.Count)
                                {
                                    AddRawUser(values);
                                }
                                else
                                {
                                    LoggerSimple.LogWarn("Abnormal Row Detected and Skipped -> " + values.LineText);
                                }
                            }
                        }
                    }
                    else if (configData.DataSource.EndsWith("tsv"))
                    {
                        using (TsvFileReader reader = new TsvFileReader(configData.DataSource))
                        {
                            fileColumns = new List<string>();
                            CsvRow header = new CsvRow();
                            reader.ReadRow(header);
                            fileColumns.AddRange(header);

                            rawUsers = new List<Dictionary<string, string>>(); //reset the user    
                            CsvRow values = new CsvRow();
                            while (reader.ReadRow(values))
                            {
                                if (fileColumns.Count == values.Count)
                                {
                                    AddRawUser(values);
                                }
                                else
                                {
                                    LoggerSimple.LogWarn("Abnormal Row Detected and Skipped -> " + values.LineText);
                                }
                            }
                        }
                    }

                    comboCSVcolumns.ItemsSource = fileColumns;
                    FileLoaded = true;
                    lblCSVLoadStatus.Content = string.Format("{0} file has been loaded successfully.", fileType.ToUpper());
                }
                comboCSVcolumns.Text = configData.DataMappingCSVColumnCombo;
                comboUserPrimaryKey.Text = configData.DataMappingPrimaryKeyCombo;
                // Mappings are restored in their saved order, so item i of each list stays paired.
                foreach (string csv in configData.DataMappingCSVColumns)
                {
                    listboxcsvcols.Items.Add(csv);
                }
                foreach (string adatt in configData.DataMappingADAttributes)
                {
                    listboxadatts.Items.Add(adatt);
                }
                foreach (RuleDS rule in configData.DataTranslationRules)
                {
                    listRules.Items.Add(rule);
                }

                JobScheduled = configData.JobScheduled;
                txtSchedulename.Text = configData.RunScheduleTaskName;
                txtUsername.Text = configData.RunUserName;
                // The password box is filled only when an encrypted value was saved.
                if (configData.RunPassword != null && configData.RunPassword.Length > 0)
                {
                    passwordbox.Password = Security.Decrypt(configData.RunPassword);
                }

                // Saved hour and minute are shown as plain numbers such as 5 and 0, matching the
                // combo items built in the constructor.
                comboBoxHour.Text = configData.RunHour.ToString();
                comboBoxMinute.Text = configData.RunMinute.ToString();
                comboBoxAMPM.SelectedIndex = configData.RunAMPM;
                if (JobScheduled)
                {
                    // Shows the saved 12-hour values padded to two digits, so 5 and 0 give 05:00.
                    // The AM/PM choice is not part of this text.
                    string time = string.Format("{0:D2}:{1:D2}", configData.RunHour, configData.RunMinute);
                    lblTask.Content = "Daily at: " + time;
                }
                else
                {
                    lblTask.Content = "Not Scheduled";
                }
            }
        }

        public static void DisplayMessage(string message)
        {
            System.Windows.MessageBox.Show(message);
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the link's address with the system's default handler and marks the event
            // handled.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void buttonOpenFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".csv";
                openFileDialog.Filter = "CSV Files (.csv)|*.csv|TSV Files (.tsv)|*.tsv"; // Filter files by extension

                // Show open file dialog box
                bool? result = openFileDialog.ShowDialog();
                // The extension is stored whenever a file name is present, before the dialog
                // result is checked.
                if (!string.IsNullOrEmpty(openFileDialog.FileName))
                {
                    int start = openFileDialog.FileName.LastIndexOf('.');
                    if (start > 0)
                    {
                        fileType = openFileDialog.FileName.Substring(start + 1).Trim().ToLower();
                    }
                }

                if (result == true)
                {
                    txtDatasource.Text = openFileDialog.FileName;
                    LoggerSimple.LogInfo(string.Format("Opening {0}: " + txtDatasource.Text, fileType));

                    // Only exactly csv uses the CSV reader. Any other extension goes to the TSV
                    // reader.
                    if (fileType == "csv")
                    {
                        using (CsvFileReader reader = new CsvFileReader(openFileDialog.FileName))
                        {
                            fileColumns = new List<string>();
                            CsvRow header = new CsvRow();
                            reader.ReadRow(header);
                            fileColumns.AddRange(header);

                            rawUsers = new List<Dictionary<string, string>>(); //reset the user    
                            CsvRow values = new CsvRow();
                            while (reader.ReadRow(values))
                            {
                                if (fileColumns.Count == values.Count)
                                {
                                    AddRawUser(values);
                                }
                                else
                                {
                                    LoggerSimple.LogWarn("Abnormal Row Detected and Skipped -> " + values.LineText);
                                }
                            }
                        }
                    }
                    else // we are assuming it is tsv
                    {
                        using (TsvFileReader reader = new TsvFileReader(openFileDialog.FileName))
                        {
                            fileColumns = new List<string>();
                            CsvRow header = new CsvRow();
                            reader.ReadRow(header);
                            fileColumns.AddRange(header);

                            rawUsers = new List<Dictionary<string, string>>(); //reset the user    
                            CsvRow values = new CsvRow();
                            while (reader.ReadRow(values))
                            {
                                if (fileColumns.Count == values.Count)
                                {
                                    AddRawUser(values);
                                }
                                else
                                {
                                    LoggerSimple.LogWarn("Abnormal Row Detected and Skipped -> " + values.LineText);
                                }
                            }
                        }
                    }
                    comboCSVcolumns.ItemsSource = fileColumns;
                    lblCSVLoadStatus.Content = string.Format("{0} file has been loaded successfully.", fileType.ToUpper());
                    // Loading a new file empties both mapping lists, so earlier pairings have to
                    // be added again against the new columns.
                    listboxcsvcols.Items.Clear();
                    listboxadatts.Items.Clear();
                    FileLoaded = true;
                    LoggerSimple.LogInfo(string.Format("{0} File loaded.", fileType));
                }
            }
            catch (Exception ex)
            {
                // A failed read marks the file as not loaded. The message names TSV when the path
                // ends in tsv and CSV otherwise.
                string type = "CSV";
                FileLoaded = false;
                if (txtDatasource.Text.EndsWith("tsv")) // we are assuming it is tsv
                {
                    type = "TSV";
                }
                MessageBox.Show(string.Format("Error reading {0} File. Make sure it has valid {0} structure.", type), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                lblCSVLoadStatus.Content = string.Format("Error reading {0} file. Make sure it has valid {0} structure.", type);
                LoggerSimple.LogError(string.Format("Error Importing {0} File->", type));
                LoggerSimple.LogError(ex.Message);
                LoggerSimple.LogError(ex.StackTrace);
            }
        }
        private void ListBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
            // Keeps both mapping lists on the same index, so selecting a row in one selects its
            // partner. The inequality check stops the two handlers from setting each other over
            // and over.
            if (listboxadatts.SelectedIndex != listboxcsvcols.SelectedIndex)
            {
                listboxadatts.SelectedIndex = listboxcsvcols.SelectedIndex;
            }
        }

        private void listboxadatts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirror of the handler above, driven from the attribute list.
            if (listboxadatts.SelectedIndex != listboxcsvcols.SelectedIndex)
            {
                listboxcsvcols.SelectedIndex = listboxadatts.SelectedIndex;
            }
        }
        private void btnAddMapping_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog receives fileColumns, which is null until a file has been read.
                AddFieldDS inputDialog = new AddFieldDS(fileColumns);
                inputDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                inputDialog.ShowDialog();
                if (inputDialog.DialogResult.HasValue)
                {
                    // Only a true result adds the pair. Element 0 is the file column and element 1
                    // the attribute label, as AddMapping expects.
                    if (inputDialog.DialogResult.Value)
                    {
                        AddMapping(inputDialog.mapping);
                        string LogMessage = string.Format("Mapped: {0}<->{1}", inputDialog.mapping[0].ToString(), inputDialog.mapping[1].ToString());
                        LoggerSimple.LogInfo(LogMessage);
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Error mapping attributes->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
            }

        }

        private void btnRemoveMapping_Click(object sender, RoutedEventArgs e)
        {
            if (listboxcsvcols.HasItems)
            {
                if (listboxcsvcols.SelectedIndex != -1)
                {
                    // The index is read from the attribute list but removed from both lists. The
                    // selection handlers keep the two indices equal.
                    int selectedIndex = listboxadatts.SelectedIndex;
                    listboxcsvcols.Items.RemoveAt(selectedIndex);
                    listboxadatts.Items.RemoveAt(selectedIndex);
                }
            }
        }
        private void btnAddRule_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DefineRuleDS inputDialog = new DefineRuleDS(fileColumns);
                inputDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                inputDialog.ShowDialog();
                if (inputDialog.DialogResult.HasValue)
                {
                    // Rules without any if statements are dropped even when the dialog returns
                    // true.
                    if (inputDialog.DialogResult.Value && inputDialog.rule.ifStatements.Count > 0)
                    {
                        listRules.Items.Add(inputDialog.rule);
                        LoggerSimple.LogDebug("Adding Rules: " + inputDialog.rule.ToString());
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Error Adding Rules->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
            }

        }

        private void btnRemoveselectedrule_Click(object sender, RoutedEventArgs e)
        {
            if (listRules.SelectedIndex != -1)
            {
                // Removes only the selected rule. Nothing happens when no rule is selected.
                listRules.Items.RemoveAt(listRules.SelectedIndex);
            }
        }

        /// <summary>
        /// Win32 logon used to test the entered credentials. SetLastError lets the failure code be
        /// read through Marshal.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool LogonUser(string lpszUsername,
                                     string lpszDomain,
                                     string lpszPassword,
                                     int dwLogonType,
                                     int dwLogonProvider,
                                     ref IntPtr phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        static extern bool CloseHandle(IntPtr handle);

        private bool VerifyUserAccount()
        {
            IntPtr userToken = new IntPtr(0);
            userToken = IntPtr.Zero;

            string userName = txtUsername.Text;
            string domainName = null;
            int userNameSplitIndex = userName.IndexOf('\\');
            if (userNameSplitIndex > 0)
            {
                domainName = userName.Substring(0, userNameSplitIndex);
                userName = userName.Substring(userNameSplitIndex + 1);
            }

            string password = passwordbox.Password;

            // On success the token is closed straight away and never used. On failure the Win32
            // error code is shown and false is returned.
            bool returnValue = LogonUser(userName, domainName, password, 3, 0, ref userToken);

            if (!returnValue)
            {
                int ret = Marshal.GetLastWin32Error();
                MessageBox.Show("Invalid username or password. Error code: " + ret.ToString());
                return false;
            }

            CloseHandle(userToken);
            return true;
        }

        private void btnVerifyCrendentials_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A blank user name is refused before any logon is attempted.
                if (string.IsNullOrWhiteSpace(txtUsername.Text))
                {
                    MessageBox.Show("Please specify a user account");
                    return;
                }
                if (VerifyUserAccount())
                {
                    MessageBox.Show("Credentials verified successfully", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                    LoggerSimple.LogInfo("User: " + txtUsername.Text + " verified successfully");
                }
                else
                {
                    LoggerSimple.LogWarn("User: " + txtUsername.Text + " verification failed");
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Error in User Verification->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
            }
        }

        /// <summary>
        /// Runs a test process and exports a csv file, to see the import/export result
        /// </summary>  
        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoggerSimple.LogInfo("Test Process Started");
                // Prepares users as a sync would, up to country code translation, but writes them
                // to a file instead of the directory. The save dialog comes before SetConfig, so
                // cancelling changes none of the captured fields.
                if (this.CheckConfig())
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.DefaultExt = "*.csv";
                    saveFileDialog.Filter = "CSV Files (.csv)|*.csv|TSV Files (.tsv)|*.tsv"; // Filter files by extension

                    bool? result = saveFileDialog.ShowDialog();
                    if (result == true)
                    {
                        this.SetConfig();
                        //  1. Apply Mappings
                        this.ApplyMappings();
                        ApplyRules();

                        if (Users == null || Users.Count < 1)
                        {
                            MessageBox.Show("File contains no valid data to update in AD", "No Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                            LoggerSimple.LogWarn("File contains no valid data to update in AD");
                            return;
                        }

                        // TransformAttributes is not called here, so memberOf and manager stay as
                        // the file gives them.
                        foreach (ZNUser user in Users)
                        {
                            user.TranslateCountryCode();
                        }

                        this.Export(saveFileDialog.FileName);
                        LoggerSimple.LogInfo("Test file created: " + saveFileDialog.FileName);
                        MessageBox.Show("Test completed successfully", "Test Completed", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Test Run Failed->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
            }
        }

        /// <summary>
        /// Starts the sync manually
        /// </summary>
        /// 
        private void btnRunSync_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoggerSimple.LogInfo("Sync process stared.");
                // Validation and capture run on the UI thread. Returning here means nothing is
                // queued.
                if (this.CheckConfig())
                {
                    this.SetConfig();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Error in Sync Process->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
                return;
            }
            // The sync is queued only after validation succeeded, and StartSync runs on a pool
            // thread so the window stays responsive.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.StartSync));
        }

        private void txtSchedulename_LostFocus(object sender, RoutedEventArgs e)
        {
            // Spaces become underscores, so Nightly run becomes Nightly_run. The same name is used
            // for the job file and for the task.
            txtSchedulename.Text = txtSchedulename.Text.Trim().Replace(" ", "_");
        }

        private void btnScheduleJob_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoggerSimple.LogInfo("Scheduling of Job Started");
                // Users are prepared as in a test run and then exported to ScheduledTasks beside
                // the entry assembly, named after the schedule with the file's extension. An
                // existing file is overwritten.
                if (this.CheckConfig())
                {
                    this.SetConfig();
                    //  1. Apply Mappings
                    this.ApplyMappings();

                    // 2. Apply Rules
                    this.ApplyRules();

                    if (Users == null || Users.Count < 1)
                    {
                        MessageBox.Show("File contains no valid data to update in AD", "No Data", MessageBoxButton.OK, MessageBoxImage.Warning);
                        LoggerSimple.LogWarn("File contains no valid data to update in AD");
                        return;
                    }

                    foreach (ZNUser user in Users)
                    {
                        user.TranslateCountryCode();
                    }

                    // 3. export the job file to the ScheduledTasks folder, overwrite if file exists.
                    this.Export(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + @"\ScheduledTasks\" + txtSchedulename.Text.Trim() + "." + fileType);
                    LoggerSimple.LogInfo("Job file created.");
                    if (string.IsNullOrWhiteSpace(txtSchedulename.Text))
                    {
                        MessageBox.Show("Please specify a name for this schedule");
                        return;
                    }

                    // The account is checked with a real logon before any task is created.
                    if (!VerifyUserAccount())
                    {
                        LoggerSimple.LogWarn("User: " + txtUsername.Text + " verification failed.");
                        return;
                    }
                    LoggerSimple.LogInfo("User: " + txtUsername.Text + " verified successfully.");

                    // int.Parse throws when a combo is empty, and the catch then reports
                    // Scheduling failed.
                    int hour = int.Parse(comboBoxHour.Text);
                    int minute = int.Parse(comboBoxMinute.Text);

                    // convert meridiem 12hr format to 24hr format for schtasks
                    if (comboBoxAMPM.SelectedIndex != 0)
                    {
                        // The second AM/PM entry adds 12, so 5 PM gives 17. An hour of 0 stays 0,
                        // or becomes 12 for the second entry.
                        hour += 12;
                    }

                    // Tomorrow's date at the chosen time is shown only in the confirmation. /ST
                    // receives the time alone, such as 17:00.
                    DateTime dt = System.DateTime.Now.AddDays(1);
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, 0);
                    string LogonDate = dt.ToString("MM/dd/yyyy");
                    string LogonStartTime = string.Format("{0:D2}:{1:D2}", hour, minute); ;

                    string[] args = System.Environment.GetCommandLineArgs();
                    // The first command line argument is the path of the running program. The task
                    // runs it with -scheduleTask and the job file's path relative to it.
                    string filePath = args[0];
                    if (filePath.Contains(" "))
                    {
                        filePath = "\\\"" + filePath + "\\\"";
                    }

                    ProcessStartInfo p = new ProcessStartInfo();
                    p.FileName = "schtasks";
                    string arguments = "/Create";
                    // Account and password go through QuoteArgument, so spaces and quotes survive
                    // command line parsing.
                    arguments += " /RU " + QuoteArgument(this.txtUsername.Text);
                    arguments += " /RP " + QuoteArgument(this.passwordbox.Password);
                    arguments += " /SC DAILY";

                    // Vista or later?
                    if (Environment.OSVersion.Version.Major > 5)
                    {
                        // When the major OS version is above 5 the task runs with highest
                        // privileges. Older versions get /V1 instead.
                        arguments += " /RL HIGHEST";
                    }
                    else
                    {
                        arguments += " /V1";
                    }

                    arguments += " /ST " + LogonStartTime;

                    // launch the program in CLI mode
                    arguments += " /TR \"" + filePath + " -scheduleTask ScheduledTasks\\" + txtSchedulename.Text.Trim() + "." + fileType.ToLower() + "\"";
                    // The task name gets the same space-to-underscore change as the job file name.
                    arguments += " /TN \"" + txtSchedulename.Text.Trim().Replace(" ", "_") + "\"";

                    // The logged copy replaces everything from /RP up to /SC with a placeholder,
                    // so the password never reaches the log. This depends on /RP coming before /SC
                    // in the string.
                    int start = arguments.IndexOf("/RP");
                    int end = arguments.IndexOf("/SC");
                    string tmpArgs = arguments.Substring(0, start) + "/RP {password} " + arguments.Substring(end);

                    LoggerSimple.LogInfo("DIAG: Scheduling Z-Hire data sync task: schtasks " + tmpArgs);
                    p.Arguments = arguments;

                    // uac on vista and higher requires admin privileges
                    if (Environment.OSVersion.Version.Major >= 6) { p.Verb = "runas"; }

                    // Nothing is started unless the user answers Yes.
                    if (System.Windows.MessageBox.Show("Schedule to update users at " + LogonStartTime + " on " + LogonDate + ".\n", "Please confirm", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.Yes)
                    {
                        // From major version 6 the runas verb raises an elevation prompt.
                        // Declining it throws, and the catch then reports the failure.
                        using (Process proc = Process.Start(p))
                        {
                            proc.WaitForExit();
                            // A non-zero exit code from schtasks means the task was not created.
                            // The flags stay unchanged.
                            if (proc.ExitCode != 0)
                            {
                                MessageBox.Show("Scheduling failed. schtasks exited with code " + proc.ExitCode, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                LoggerSimple.LogError("schtasks exited with code " + proc.ExitCode);
                                return;
                            }
                        }
                        MessageBox.Show("Scheduled. Go to Windows task scheduler to verify or modify the scheduled task", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                        LoggerSimple.LogInfo("Job Scheduled Successfully.");
                        // Both flags are set so the closing handler saves the chosen time and the
                        // scheduled state.
                        JobScheduled = IsJobScheduled = true;
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("Scheduling failed", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Error in Scheduling Task->");
                LoggerSimple.LogError(ee.Message);
                LoggerSimple.LogError(ee.StackTrace);
            }
        }
    }
}
