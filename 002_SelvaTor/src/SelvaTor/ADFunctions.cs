/*
 * Reads user attribute values from a CSV or TSV file and writes them to Active Directory over LDAP
 * through System.DirectoryServices, and rebuilds groups and their members. ScheduleTask reads the
 * file, backs up each matching user's current values to a file, writes the file's values to that
 * user, records old and new values in a DataTable, and mails an HTML summary.
 * ScheduleDynamicGroupTask deletes the tagged groups, then creates one or two groups for each
 * GroupUser and adds members through GetDN and AddToGroup. EscapeLdapFilter escapes every search
 * value that comes from input before it goes into a filter. The fields fileType, sep and usersDN
 * live on the instance, so their values carry over between calls on the same object.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.IO;
using System.Data;
using System.Text;

namespace SelvaTor
{
    class ADFunctions
    {
        string rootUserDN = string.Empty;
        List<ADUserForGroup> allReportsUser = new List<ADUserForGroup>();

        /// <summary>
        /// Escapes the five characters that have special meaning in an LDAP search filter
        /// (backslash, asterisk, both parentheses and NUL) as a backslash followed by two hex
        /// digits. For example, "a*(b)" becomes "a\2a\28b\29". Only values are passed through here:
        /// attribute names are still put into filters as they stand.
        /// </summary>
        private static string EscapeLdapFilter(string value)
        {
            // Null and empty input are returned unchanged, so a null value becomes an empty value
            // in the filter string built by the caller.
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                switch (ch)
                {
                    // The backslash is handled first in the switch, like every other character, so
                    // the backslash added by an escape is never escaped a second time.
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(ch); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds userDN to the member attribute of a group and returns "Success", or the exception's
        /// message if any step throws. The callers in this class ignore the returned string. The
        /// group is always resolved relative to the user's parent container, and CreateGroup runs
        /// before the member is added so that the group exists by then.
        /// </summary>
        public string AddToGroup(string userDN, string groupDN)
        {
            try
            {
                // Takes the parent of the user's DN by dropping everything up to the first comma.
                // For example, "CN=Jo,OU=Staff,DC=corp,DC=com" gives "OU=Staff,DC=corp,DC=com".
                string OUPath = userDN.Substring(userDN.IndexOf(",") + 1);

                // If groupDN is a full DN, its first RDN minus the three-character "CN=" prefix is
                // the group name ("CN=Sales,OU=Groups,DC=corp" gives "Sales"). Otherwise the whole
                // string is taken as the name. The Substring(3) assumes the DN starts with "CN=".
                string cnValue = groupDN.Contains("CN=")
                    ? groupDN.Split(',')[0].Substring(3)
                    : groupDN;
                // The group is created in the user's container when no group of that name exists
                // there. If it already exists, or creation fails, CreateGroup returns false and
                // the code below carries on either way.
                this.CreateGroup(cnValue, OUPath);

                if (!groupDN.Contains("CN="))
                {
                    // When only a bare name was given, the group's DN is built in the user's
                    // container, so it matches the group CreateGroup just made there.
                    groupDN = string.Format("CN={0},{1}", cnValue, OUPath);
                }

                DirectoryEntry myGroup = new DirectoryEntry("LDAP://" + groupDN);

                // Adds to the existing member values rather than replacing them. If the user is
                // already a member, CommitChanges throws and the message is returned.
                myGroup.Properties["member"].Add(userDN);
                myGroup.CommitChanges();
                myGroup.Close();

                return "Success";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Creates a group with the given CN and sAMAccountName under ouPath only when no object
        /// exists at that path. It returns true only when the group was created. It returns false
        /// both when the group already exists and when creation throws, so callers cannot tell
        /// these two cases apart.
        /// </summary>
        public bool CreateGroup(string name, string ouPath)
        {
            if (!(DirectoryEntry.Exists("LDAP://CN=" + name + "," + ouPath)))
            {
                try
                {
                    DirectoryEntry ouEntry = new DirectoryEntry("LDAP://" + ouPath);

                    DirectoryEntry child = ouEntry.Children.Add("CN=" + name, "group");

                    child.Properties["sAmAccountName"].Value = name;
                    child.CommitChanges();

                    return true;
                }
                catch (Exception e)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Looks up one object under root whose primaryKey attribute equals primaryKeyVal and
        /// returns its distinguishedName. It returns an empty string when nothing matches or when
        /// the search throws, so callers check for an empty string, not null. Only the value is
        /// escaped; primaryKey is inserted into the filter as it stands.
        /// </summary>
        public string GetDN(string primaryKeyVal, DirectoryEntry root, string primaryKey)
        {
            string ret = string.Empty;
            try
            {
                DirectorySearcher ds = new DirectorySearcher(root);

                ds.Filter = string.Format("(" + primaryKey + "={0})", EscapeLdapFilter(primaryKeyVal));
                ds.PropertiesToLoad.Add("distinguishedName");

                // When several objects match, FindOne returns only the first of them.
                SearchResult sr = ds.FindOne();

                if (sr != null)
                {
                    ret = (string)sr.Properties["distinguishedName"][0];
                }
            }
            catch (Exception e)
            {
            }
            return ret;
        }

        /// <summary>
        /// Same lookup as the overload above, but matches the objectClass given by the enum's name
        /// together with the name attribute. It searches from a new DirectoryEntry built on root's
        /// path instead of root itself. As above, it returns an empty string on no match or on any
        /// exception.
        /// </summary>
        public string GetDN(string primaryKeyVal, DirectoryEntry root, objectClass objectClass)
        {
            string ret = string.Empty;
            try
            {
                DirectoryEntry de = new DirectoryEntry(root.Path);
                DirectorySearcher ds = new DirectorySearcher(de);

                ds.Filter = "(&(objectClass=" + objectClass.ToString() + ")(name=" + EscapeLdapFilter(primaryKeyVal) + "))";

                ds.PropertiesToLoad.Add("distinguishedName");

                SearchResult sr = ds.FindOne();

                if (sr != null)
                {
                    ret = (string)sr.Properties["distinguishedName"][0];
                }
            }
            catch (Exception e)
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns the CN of each group in the memberOf attribute of the first user whose givenName
        /// equals userName. It returns an empty list when no user matches or the user has no
        /// memberOf values.
        /// </summary>
        public List<string> GetUserGroupNames(string userName)
        {
            DirectorySearcher ds = new DirectorySearcher(AdUtil.getDomainDirectoryEntry());
            // The match is on givenName, not on a login name, so when several users share that
            // value only the first result found is used.
            ds.Filter = ds.Filter = "(&(objectClass=user)(givenName=" + EscapeLdapFilter(userName) + "))";

            SearchResult r = ds.FindOne();
            List<string> ret = new List<string>();
            if (r != null)
            {
                int propCount = r.Properties["memberOf"].Count;
                if (propCount != 0)
                {
                    for (int k = 0; k < propCount; k++)
                    {
                        // Keeps only the first RDN and strips "CN=", so
                        // "CN=Sales,OU=Groups,DC=corp" gives "Sales". A comma escaped inside the
                        // CN would cut the name short here.
                        string[] temp = r.Properties["memberOf"][k].ToString().Split(',');
                        ret.Add(temp[0].Replace("CN=", ""));
                    }
                }
            }
            return ret;
        }

        public bool IsGroupExists(string groupPath)
        {
            if (!DirectoryEntry.Exists(groupPath))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the group named GroupPrefix + GroupName under ouPath and sets its groupType,
        /// sAMAccountName and both extension attributes from groupUser. ScheduleDynamicGroupTask
        /// sets extensionAttribute5 to the marker value that its cleanup step searches for. Unlike
        /// the other overload, there is no existence check and no catch: a failure propagates to
        /// the caller, and true is returned only when the commit succeeds.
        /// </summary>
        public bool CreateGroup(string ouPath, GroupUser groupUser)
        {
            string cnValue = groupUser.GroupPrefix + groupUser.GroupName;

            LoggerSimple.LogDebug("Create Group (ouPath): " + ouPath);
            LoggerSimple.LogDebug("Create Group (groupName): " + cnValue);
            LoggerSimple.LogDebug("Create Group (groupType): " + groupUser.GroupScopeAndType.ToString());
            LoggerSimple.LogDebug("Create Group (extensionAttribute4): " + groupUser.extensionAttribute4);
            LoggerSimple.LogDebug("Create Group (extensionAttribute5): " + groupUser.extensionAttribute5);

            DirectoryEntry ouEntry = new DirectoryEntry("LDAP://" + ouPath);
            DirectoryEntry child = ouEntry.Children.Add("CN=" + cnValue, "group");

            child.Properties["sAmAccountName"].Value = cnValue;
            // groupType holds both the scope and the security/distribution flags, as one integer
            // taken from GroupScopeAndType.
            child.Properties["groupType"].Value = groupUser.GroupScopeAndType;

            // Add is used when the entry does not yet hold the attribute, and Value otherwise.
            // Either way the one value from groupUser is what gets committed.
            if (!child.Properties.Contains("extensionAttribute4"))
            {
                child.Properties["extensionAttribute4"].Add(groupUser.extensionAttribute4);
            }
            else
            {
                child.Properties["extensionAttribute4"].Value = groupUser.extensionAttribute4;
            }

            if (!child.Properties.Contains("extensionAttribute5"))
            {
                child.Properties["extensionAttribute5"].Add(groupUser.extensionAttribute5);
            }
            else
            {
                child.Properties["extensionAttribute5"].Value = groupUser.extensionAttribute5;
            }

            // A single commit writes the new object together with all the properties set above.
            child.CommitChanges();
            child.Close();
            return true;
        }

        /// <summary>
        /// Deletes the object at groupPath together with any child objects, and only when it
        /// exists. Errors are written to the console, not rethrown, so callers go on as if the
        /// delete succeeded.
        /// </summary>
        public void DeleteGroup(string groupPath)
        {
            if (DirectoryEntry.Exists(groupPath))
            {
                try
                {
                    DirectoryEntry deGroup = new DirectoryEntry(groupPath);
                    deGroup.DeleteTree();
                    deGroup.CommitChanges();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Moves the object to the container at newLocation and keeps its current RDN
        /// (objADAM.Name, for example "CN=Jo"). Both arguments are full ADsPaths.
        /// </summary>
        public void MoveUser(string objectLocation, string newLocation)
        {
            DirectoryEntry objADAM = new DirectoryEntry(objectLocation);
            DirectoryEntry newParent = new DirectoryEntry(newLocation);
            string name = objADAM.Name;
            objADAM.MoveTo(newParent, name);
            newParent.Close();
            objADAM.Close();
        }

        /// <summary>
        /// fileType and sep are set by ScheduleTask and stay on the instance. Each call overwrites
        /// them.
        /// </summary>
        string fileType = string.Empty;
        string sep = string.Empty;

        /// <summary>
        /// Runs one sync job for a file. It parses the file, writes a backup of each found user's
        /// current values, applies the file's values, and sends a summary by mail. The file layout
        /// is: first row, cell 0 names the attribute used as the key to find users (for example
        /// mail); second row lists attribute names; every later row holds one user's values in that
        /// column order. A log is written alongside the job, and the finally block closes it on
        /// every path.
        /// </summary>
        public void ScheduleTask(string csvFile)
        {
            // May be null. Every mail step below checks for that, logs "Invalid Configuration" and
            // sends nothing.
            SmtpBralafen cSettings = SmtpBralafen.getSmtpSetting();
            string logDir = string.Empty;
            StreamWriter sw = null;

            LoggerSimple.LogInfo("Start to schedule data sync tasks. CSV file is: " + csvFile);

            try
            {
                // The text after the last dot is the file type. With no dot (index -1), or with
                // the dot as the first character (index 0), csv is assumed.
                int index = csvFile.LastIndexOf('.');
                if (index > 0)
                {
                    fileType = csvFile.Substring(index + 1);
                }
                else
                {
                    LoggerSimple.LogError("Unknown file type. assume to be csv: " + csvFile);
                    fileType = "csv";
                }

                logDir = "ScheduledTaskLogs\\" + csvFile.Replace("ScheduledTasks\\", "").Replace("." + fileType, "_report") + ".log";
                FileInfo fi = new FileInfo(logDir);
                if (!fi.Directory.Exists)
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }

                sw = new StreamWriter(logDir);
                sw.WriteLine("Logging started");
                sw.WriteLine("Opeing File: " + csvFile);

                if (File.Exists(csvFile))
                {
                    // Any type other than "csv" uses a tab separator for the backup file.
                    if (fileType.Equals("csv"))
                        sep = ",";
                    else
                        sep = "\t";

                    // Each ID/UserId/ColName row stores one attribute's value from before the
                    // update (PreviousValue) and after it (NewValue). The update phase finds rows
                    // here by UserId and ColName, and the mail summary lists them ordered by ID.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("ID", typeof(int));
                    dt.Columns.Add("UserId", typeof(string));
                    dt.Columns.Add("ColName", typeof(string));
                    dt.Columns.Add("PreviousValue", typeof(string));
                    dt.Columns.Add("NewValue", typeof(string));

                    int id = 0;

                    DirectoryEntry entry = AdUtil.getDomainDirectoryEntry();

                    DirectorySearcher ds = new DirectorySearcher(entry);
                    CsvRow row = new CsvRow();
                    List<string> headerRow = new List<string>();
                    string emailCol = string.Empty;

                    List<TempUser> tempUsers = new List<TempUser>();

                    // Only "csv" and "tsv" are read. For any other type no rows are parsed, so
                    // headerRow stays empty and the header trimming further down throws into the
                    // outer catch, which mails a failure notice.
                    if (fileType.Equals("csv"))
                    {
                        CsvFileReader reader = new CsvFileReader(csvFile);
                        reader.ReadRow(row);

                        // Keeps the key attribute name from the first row, then reads the second
                        // row as the header.
                        emailCol = row[0];
                        reader.ReadRow(row);
                        headerRow = row;

                        // headerRow now refers to the same CsvRow object as row, so a fresh object
                        // is used for the data rows and later reads cannot touch the header.
                        row = new CsvRow();
                        List<string> tUsers = new List<string>();
                        while (reader.ReadRow(row))
                        {
                            // Rows whose cell count differs from the header are logged with their
                            // raw text and skipped. This keeps every kept row's cells lined up by
                            // index with headerRow.
                            if (headerRow.Count == row.Count)
                            {
                                TempUser u = new TempUser();
                                // ToList copies the cells, so the same row object can be reused
                                // for the next read.
                                u.UserData = row.ToList<string>();
                                tempUsers.Add(u);
                            }
                            else
                            {
                                sw.WriteLine("Abnormal Row Detected and Skipped -> " + row.LineText);
                            }
                        }
                    }
                    else if (fileType.Equals("tsv"))
                    {
                        TsvFileReader reader = new TsvFileReader(csvFile);
                        reader.ReadRow(row);

                        emailCol = row[0];
                        reader.ReadRow(row);
                        headerRow = row;

                        row = new CsvRow();
                        List<string> tUsers = new List<string>();
                        while (reader.ReadRow(row))
                        {
                            if (headerRow.Count == row.Count)
                            {
                                TempUser u = new TempUser();
                                u.UserData = row.ToList<string>();
                                tempUsers.Add(u);
                            }
                            else
                            {
                                sw.WriteLine("Abnormal Row Detected and Skipped -> " + row.LineText);
                            }
                        }
                    }

                    sw.WriteLine("Backup Started:" + DateTime.Now);

                    string backFile = "Backups\\" + csvFile.Replace("ScheduledTasks\\", "").Replace("." + fileType, "") + "_backup." + fileType;
                    FileInfo fi1 = new FileInfo(backFile);
                    if (!fi1.Directory.Exists)
                    {
                        Directory.CreateDirectory(fi1.DirectoryName);
                    }

                    StreamWriter backSw = new StreamWriter(backFile);
                    string txtForHeaders = string.Empty;

                    foreach (string s in headerRow)
                    {
                        txtForHeaders += s + sep;
                    }

                    // Drops the trailing separator added by the loop. For headers a,b this turns
                    // "a,b," into "a,b".
                    txtForHeaders = txtForHeaders.Remove(txtForHeaders.Length - 1);

                    backSw.Write(txtForHeaders);
                    backSw.WriteLine();

                    // The key attribute named in the first row must also appear in the header row.
                    // Otherwise this index is -1 and the per-user lookup below throws.
                    int emailColIndex = headerRow.IndexOf(emailCol);

                    // Rows with ID 0 and dashes only separate the users in the DataTable.
                    dt.Rows.Add(0, "-----------", "-----------", "-----------", "-----------");

                    foreach (TempUser tu in tempUsers)
                    {
                        string emailId = tu.UserData.ToList()[emailColIndex];
                        LoggerSimple.LogError("Syncing user: " + emailId);
                        // Finds the directory user whose key attribute equals this row's key
                        // value. Only users found here get a line in the backup.
                        ds.Filter = string.Format("(" + emailCol + "={0})", EscapeLdapFilter(emailId));

                        // Loads every header attribute, plus displayName and userPrincipalName,
                        // which the summary always shows. The searcher is shared, so these names
                        // accumulate across users.
                        foreach (string colNames in headerRow)
                        {
                            ds.PropertiesToLoad.Add(colNames);

                            if (!colNames.Equals("displayName"))
                            {
                                ds.PropertiesToLoad.Add("displayName");
                            }   

                            if (!colNames.Equals("userPrincipalName"))
                            {
                                ds.PropertiesToLoad.Add("userPrincipalName");
                            }
                        }
                        SearchResult r = ds.FindOne();

                        if (r != null)
                        {
                            string txt = string.Empty;
                                                       
                            // userPrincipalName is read only when displayName is present, and
                            // left empty when it has no value.
                            if (r.Properties["displayName"].Count != 0)
                            {
                                string txt1 = r.Properties["displayName"][0].ToString();
                                // ++id gives every recorded value a unique, increasing ID. The
                                // summary later sorts by it so that values keep the order in which
                                // they were read.
                                dt.Rows.Add(++id, emailId, "displayName", txt1, "");

                                txt1 = r.Properties["userPrincipalName"].Count != 0 ? r.Properties["userPrincipalName"][0].ToString() : string.Empty;
                                dt.Rows.Add(++id, emailId, "userPrincipalName", txt1, "");
                            }


                            foreach (String colNames in headerRow)
                            {

                                // Attributes that have no value get an empty backup field and an
                                // empty PreviousValue row in the else branch.
                                if (r.Properties[colNames].Count != 0)
                                {
                                    string txt1 = string.Empty;
                                    switch (colNames)
                                    {
                                        case "accountExpires":
                                            // accountExpires is a Windows file time stored as
                                            // Int64. Int64.MaxValue leaves txt1 empty, and 0
                                            // converts to a date in 1601. Both are reported as
                                            // "Never Expire", the second only when the short date
                                            // format prints it as "01/01/1601".
                                            Int64 temp2 = (Int64)r.Properties["accountExpires"][0];

                                            if (temp2 != Int64.MaxValue)
                                            {
                                                txt1 = DateTime.FromFileTime(temp2).ToShortDateString();
                                            }
                                            dt.Rows.Add(++id, emailId, colNames, txt1.Equals("01/01/1601") || txt1.Equals("") ? "Never Expire" : txt1, "");
                                            break;
                                        // Only the first value is used, reduced to the CN of its
                                        // DN. For example, "CN=Sales,OU=Groups,DC=corp" gives
                                        // "Sales".
                                        case "manager":
                                        case "memberOf":
                                            txt1 = r.Properties[colNames][0].ToString();
                                            string[] tokens = txt1.Split(new string[] { "," }, StringSplitOptions.None);

                                            txt1 = tokens[0].Replace("CN=", "");
                                            dt.Rows.Add(++id, emailId, colNames, txt1, "");
                                            break;
                                        default:
                                            txt1 = r.Properties[colNames][0].ToString();
                                            dt.Rows.Add(++id, emailId, colNames, txt1, "");
                                            break;
                                    }

                                    // A value containing a comma is wrapped in quotes so it stays
                                    // one field in the backup.
                                    if (txt1.Contains(","))
                                        txt1 = "\"" + txt1 + "\"";

                                    txt += txt1 + sep;
                                }
                                else
                                {
                                    txt += sep;
                                    dt.Rows.Add(++id, emailId, colNames, "", "");
                                }
                            }

                            // Removes the trailing separator from this user's backup line.
                            txt = txt.Remove(txt.Length - 1);

                            backSw.Write(txt);
                            backSw.WriteLine();
                        }

                        dt.Rows.Add(0, "-----------", "-----------", "-----------", "-----------");
                    }

                    backSw.Close();

                    sw.WriteLine("Backup Completed: " + DateTime.Now);
                    sw.Write("Updating Users: " + DateTime.Now);

                    string[] dnCols = new string[] {"manager", "memeberOf"};
                    
                    foreach (TempUser tu in tempUsers)
                    {
                        string emailID = tu.UserData.ToList<string>()[emailColIndex];
                        // Doubles single quotes so that the key value can sit inside a quoted
                        // literal in the DataTable.Select expressions below. For example, O'Neil
                        // becomes O''Neil.
                        string emailIDForSelect = emailID.Replace("'", "''");

                        ds.Filter = string.Format("(" + emailCol + "={0})", EscapeLdapFilter(emailID));
                        
                        sw.Write(Environment.NewLine);
                        sw.Write("Searching User: " + emailID);
                        // Removes the key column from the header and from this user's cells, so
                        // the two lists stay aligned by index for the loop below. Remove and
                        // IndexOf both act on the first occurrence. After the first user, the
                        // header removal finds nothing and changes nothing, while each user's own
                        // cells are still trimmed.
                        headerRow.Remove(emailCol);
                        tu.UserData.RemoveAt(emailColIndex);

                        SearchResult result = ds.FindOne();

                        if (result == null)
                        {
                            sw.Write("\t User Not Found");
                            continue;
                        }
                        else
                        {
                            sw.Write("\t UserFound");
                        }

                        DirectoryEntry userEntry = result.GetDirectoryEntry();

                        // i is the position in tu.UserData that matches colNames in headerRow. It
                        // moves forward once for every column.
                        int i = 0;

                        if (headerRow.Contains("manager"))
                        {
                            // The manager cell holds a sAMAccountName and is replaced by that
                            // account's DN before it is written. An unknown account yields an
                            // empty string.
                            tu.UserData[headerRow.IndexOf("manager")] = new ADFunctions().GetDN(tu.UserData[headerRow.IndexOf("manager")], entry, "SAMAccountName");
                        }
                        foreach (String colNames in headerRow)
                        {
                            // Result.Properties only holds attributes that have a value, so this
                            // branch handles existing values and memberOf, and the else branch adds new ones.
                            if (result.Properties.Contains(colNames) || colNames.Equals("memberOf"))
                            {
                                if (colNames.Equals("accountExpires"))
                                {
                                    // An empty date or "01/01/1601" sets accountExpires to
                                    // Int64.MaxValue, which means the account never expires.
                                    if (string.IsNullOrEmpty(tu.UserData[i].Trim()) || tu.UserData[i].Trim().Equals("01/01/1601"))
                                    {
                                        userEntry.Properties["accountExpires"].Value = Convert.ToString(Int64.MaxValue);
                                        DataRow r1 = dt.Select("UserId='" + emailIDForSelect + "' AND ColName='" + colNames + "'").FirstOrDefault();
                                        r1["NewValue"] = "Never Expire";
                                    }
                                    else
                                    {
                                        // Any other value is parsed with the current culture and
                                        // stored as a file time. ToFileTime treats the parsed date
                                        // as local time.
                                        DateTime dtemp = DateTime.Parse(tu.UserData[i]);
                                        userEntry.Properties["accountExpires"].Value = Convert.ToString(dtemp.ToFileTime());
                                        DataRow r1 = dt.Select("UserId='" + emailIDForSelect + "' AND ColName='" + colNames + "'").FirstOrDefault();
                                        r1["NewValue"] = dtemp.ToShortDateString();
                                    }

                                }
                                else if (colNames.Equals("memberOf"))
                                {
                                    // The memberOf cell names a group by sAMAccountName. The user
                                    // is added to that group, and existing memberships are not
                                    // removed. If the group is not found, no membership is added
                                    // and the NewValue becomes empty.
                                    if (!tu.UserData[i].Trim().Equals(""))
                                    {
                                        ADFunctions temp = new ADFunctions();
                                        string a1 = temp.GetDN(tu.UserData[i], entry, "SAMAccountName");

                                        if (!a1.Trim().Equals(""))
                                        {
                                            temp.AddToGroup(temp.GetDN(emailID, entry, emailCol), a1);
                                        }

                                        string txt1 = string.Empty;
                                        string[] tokens = a1.Split(new string[] { "," }, StringSplitOptions.None);

                                        txt1 = tokens[0].Replace("CN=", "");

                                        DataRow r1 = dt.Select("UserId='" + emailIDForSelect + "' AND ColName='" + colNames + "'").FirstOrDefault();
                                        r1["NewValue"] = txt1;
                                    }
                                }
                                else
                                {
                                    sw.WriteLine();
                                    sw.WriteLine("Updating " + colNames + " to " + tu.UserData[i]);

                                    // An attribute that already has a value is cleared when the
                                    // cell is blank and replaced otherwise. An attribute without a
                                    // value is added only when the cell is not blank.
                                    if (result.Properties.Contains(colNames))
                                    {
                                        if (string.IsNullOrEmpty(tu.UserData[i].Trim()))
                                        {
                                            userEntry.Properties[colNames].Clear();
                                        }
                                        else
                                        {
                                            userEntry.Properties[colNames].Value = tu.UserData[i];
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(tu.UserData[i].Trim()))
                                    {
                                        userEntry.Properties[colNames].Add(tu.UserData[i]);
                                    }

                                    // sAMAccountName and mail are still written to the directory,
                                    // but their NewValue is not recorded.
                                    if (!colNames.Equals("sAMAccountName") && !colNames.Equals("mail"))
                                    {
                                        DataRow r1 = dt.Select("UserId='" + emailIDForSelect + "' AND ColName='" + colNames + "'").FirstOrDefault();
                                        if (r1 != null)
                                        {
                                            // The manager cell now holds a DN, so only its CN is
                                            // shown. For example, "CN=Sales Lead,OU=Staff,DC=corp"
                                            // gives "Sales Lead".
                                            if (colNames == "manager")
                                            {
                                                string newName = string.Empty;
                                                string[] tokens = tu.UserData[i].Split(new string[] { "," }, StringSplitOptions.None);

                                                newName = tokens[0].Replace("CN=", "");
                                                r1["NewValue"] = newName;
                                            }
                                            else
                                            {
                                                r1["NewValue"] = tu.UserData[i];
                                            }
                                        }
                                    }

                                }
                            }
                            else if (!string.IsNullOrEmpty(tu.UserData[i].Trim()))
                            {
                                // The attribute has no value yet and the cell is not blank, so the
                                // value is added as a new one.
                                userEntry.Properties[colNames].Add(tu.UserData[i]);
                                DataRow r1 = dt.Select("UserId='" + emailIDForSelect + "' AND ColName='" + colNames + "'").FirstOrDefault();
                                if (r1 != null)
                                {
                                    if (colNames == "manager")
                                    {
                                        string newName = string.Empty;
                                        string[] tokens = tu.UserData[i].Split(new string[] { "," }, StringSplitOptions.None);

                                        newName = tokens[0].Replace("CN=", "");
                                        r1["NewValue"] = newName;
                                    }
                                    else
                                    {
                                        r1["NewValue"] = tu.UserData[i];
                                    }
                                }
                            }
                            i++;
                        }

                        // All of this user's changes are sent in one commit. An error here goes to
                        // the outer catch, and users later in the file are not updated.
                        userEntry.CommitChanges();
                        userEntry.Close();

                        sw.Write("Updated");
                        sw.Write(Environment.NewLine);
                    }

                    try
                    {
                        if (cSettings != null)
                        {
                            StringBuilder sb = new StringBuilder();

                            // Maps LDAP attribute names to the labels shown in the mail. Every
                            // header attribute must have an entry here; otherwise First throws and
                            // the mail is reported as failed.
                            List<ActiveDirectoryAttribute> lista = ActiveDirectoryAttribute.GetSupportedADList();

                            for (int i = 0; i < tempUsers.Count; i++)
                            {
                                string userIDCol = dt.Select("ColName='" + emailCol + "'").First()["UserId"].ToString();

                                // Selects every recorded row for one user, sorted by ID so that
                                // values appear in the order they were read.
                                DataRow[] dr = dt.Select("UserId='" + userIDCol.Replace("'", "''") + "'", "ID asc");
                                foreach (DataRow row1 in dr)
                                {
                                    string colName = (string)row1["ColName"].ToString();
                                    if (colName.Equals("displayName"))
                                    {
                                        sb.AppendLine("Display Name: " + row1["PreviousValue"] + "<br/>");
                                        continue;
                                    }
                                    else if (colName.Equals("userPrincipalName"))
                                    {
                                        sb.AppendLine("UPN: " + row1["PreviousValue"] + "<br/>");
                                        continue;
                                    }

                                    
                                    string temp = colName;
                                    colName = lista.Where(a => a.LDAP == colName).First().ADUC;

                                    // These four attributes are renamed to their label but not
                                    // listed as previous/new pairs in the mail.
                                    if(temp.Equals("mail") || temp.Equals("c") || temp.Equals("countryCode") || temp.Equals("sAMAccountName"))
                                    {
                                        row1["ColName"] = colName;
                                        continue;
                                    }

                                    sb.AppendLine("Previous " + colName + ": " + row1["PreviousValue"] + "<br/>");
                                    sb.AppendLine("New " + colName + ": " + row1["NewValue"] + "<br/>");

                                    row1["ColName"] = colName;
                                }
                                sb.AppendLine("<br/><br/>");
                            }
                            // The body is HTML, built with br tags. The recipient is left to
                            // sendMail, which is given null.
                            cSettings.sendMail(null, "Z-Hire Data Sync Summary", sb.ToString());
                            sw.WriteLine("Email Sent to SysAdmin");
                        }
                        else
                        {
                            sw.WriteLine("Email Sending failed: Invalid Configuration!");
                        }
                    }
                    catch (Exception ex)
                    {
                        sw.WriteLine("Email Sending Failed: " + ex.Message);
                        sw.WriteLine("Stack Trace->" + ex.StackTrace);
                    }

                    return;
                }
                else
                {
                    sw.WriteLine("Invalid Paramter. File not found: " + csvFile);
                    if (cSettings != null)
                    {
                        cSettings.sendMail(null, "Z-Hire Data Sync Summary", "Task Failed: " + csvFile + Environment.NewLine + "File not found: ");
                        sw.WriteLine("Email Sent to SysAdmin");
                    }
                    else
                    {
                        sw.WriteLine("Email Sending failed: Invalid Configuration!");
                    }

                    return;
                }
            }
            catch (Exception ex)
            {
                // If the failure happened before the log file was opened, the messages are written
                // to an in-memory stream instead, so the writes and the Close in finally still
                // work.
                if (sw == null) sw = new StreamWriter(new MemoryStream());
                sw.WriteLine("Error:");
                sw.WriteLine(ex.Message);
                sw.WriteLine(ex.StackTrace);

                try
                {
                    if (cSettings != null)
                    {
                        cSettings.sendMail(null, "Z-Hire Data Sync Summary", "Task Failed: " + csvFile);
                        sw.WriteLine("Email Sent to SysAdmin");
                    }
                    else
                    {
                        sw.WriteLine("Email Sending failed: Invalid Configuration!");
                    }
                }
                catch (Exception exMail)
                {
                    sw.WriteLine("Email Sending Failed: " + exMail.Message);
                    sw.WriteLine("Stack Trace->" + exMail.StackTrace);
                }

                return;
            }
            finally
            {
                sw.Close();
            }

        }

        /// <summary>
        /// Returns false for an entry with no GUID. Otherwise it returns true unless bit 0x0002 of
        /// userAccountControl, the ACCOUNTDISABLE flag, is set. For example, 512 is active and 514
        /// (512 | 2) is disabled.
        /// </summary>
        public bool IsUserActive(DirectoryEntry de)
        {
            if (de.NativeGuid == null) return false;

            int flags = (int)de.Properties["userAccountControl"].Value;

            return !Convert.ToBoolean(flags & 0x0002);
        }

        /// <summary>
        /// Collects report DNs across AllReports calls, including its recursive calls. Because the
        /// list is never cleared, a second call on the same instance returns the earlier results as
        /// well.
        /// </summary>
        private List<string> usersDN = new List<string>();

        /// <summary>
        /// Walks the directReports chain below distinguishedName depth-first, recursing into each
        /// direct report, and returns the shared usersDN list. The rootUserDN and allReportsUser
        /// parameters hide the fields of the same names.
        /// </summary>
        public List<string> AllReports(string distinguishedName, string rootUserDN, List<ADUserForGroup> allReportsUser)
        {
            DirectoryEntry entry = AdUtil.getDomainDirectoryEntry();

            DirectorySearcher ds = new DirectorySearcher(entry);

            List<string> propertiesToReturn = new List<string>();

            ds.Filter = "(&(objectClass=User)(objectCategory=Person)(distinguishedName=" + EscapeLdapFilter(distinguishedName) + "))";
            propertiesToReturn.Add("directReports");
            propertiesToReturn.Add("distinguishedName");

            ds.PropertiesToLoad.AddRange(propertiesToReturn.ToArray());
            SearchResultCollection results = ds.FindAll();

            List<string> users = new List<string>();

            foreach (SearchResult result in results)
            {
                if (result.Properties["directReports"].Count > 0)
                {
                    foreach (string drUsersDN in result.Properties["directReports"])
                    {
                        // Skips an entry that lists itself as its own report, which would
                        // otherwise recurse without end.
                        if (drUsersDN.Equals(distinguishedName)) continue;

                        // A report is recorded only when allReportsUser has an entry whose
                        // distinguishedName equals rootUserDN.
                        string name = allReportsUser.Where(m => m.distinguishedName == rootUserDN).FirstOrDefault().distinguishedName;
                        if(name != null)
                        {
                            this.usersDN.Add(drUsersDN);
                        }
                        AllReports(drUsersDN, rootUserDN, allReportsUser);
                    }
                }
            }

            entry.Close();
            return usersDN;
        }

        /// <summary>
        /// Rebuilds the managed groups. First every group tagged ManagedByBralafen in
        /// extensionAttribute5 is deleted, then each GroupUser's group is created and filled.
        /// </summary>
        public void ScheduleDynamicGroupTask(List<GroupUser> GroupUsers)
        {
            DirectoryEntry entry = AdUtil.getDomainDirectoryEntry();

            LoggerSimple.LogDebug("LDAP initialized successfully.");

            ADFunctions aDFunctions = new ADFunctions();

            LoggerSimple.LogDebug("Cleaning old groups: started");

            DirectorySearcher searcher = new DirectorySearcher(entry);
            // Searches every group in the domain. Only those whose extensionAttribute5 equals the
            // marker that CreateGroup writes are deleted.
            searcher.Filter = "(&(objectCategory=group))";
            searcher.PropertiesToLoad.Add("extensionAttribute4");
            searcher.PropertiesToLoad.Add("extensionAttribute5");
            searcher.PropertiesToLoad.Add("name");

            SearchResultCollection group0Result = searcher.FindAll();

            if (group0Result != null)
            {
                foreach (SearchResult result in group0Result)
                {
                    if (result.Properties["extensionAttribute5"].Count > 0)
                    {
                        string value = result.Properties["extensionAttribute5"][0].ToString();

                        if (value.Equals("ManagedByBralafen"))
                        {
                            string groupPath = result.Path;
                            if (aDFunctions.IsGroupExists(groupPath))
                            {
                                aDFunctions.DeleteGroup(groupPath);
                                LoggerSimple.LogDebug("Deleting Group:" + groupPath);
                            }
                        }
                    }
                }
            }

            LoggerSimple.LogDebug("Cleaning old groups: completed");

            LoggerSimple.LogDebug("Creating new groups: started");

            List<string> recreatedGroups = new List<string>();
            List<string> createdGroups = new List<string>();

            foreach (GroupUser groupUser in GroupUsers)
            {
                // Dots are removed and commas turned into underscores, because a comma would split
                // the CN within the DN. For example, "Sales, Inc." becomes "Sales_ Inc".
                groupUser.GroupPrefix = groupUser.GroupPrefix.Replace(".", "").Replace(",", "_");
                groupUser.GroupName = groupUser.GroupName.Replace(".", "").Replace(",", "_");

                string groupName = "LDAP://CN=" + groupUser.GroupPrefix + groupUser.GroupName + "," + groupUser.OUPath;
                if (!aDFunctions.IsGroupExists(groupName))
                {
                    string cnKey = string.Empty;

                    // When both report lists are set, the group is a manager-based one. Up to two
                    // groups are made from it, with the suffixes "-All Report" and "-Direct
                    // Report"; an empty list makes no group.
                    if (groupUser.UsersForAllReport != null && groupUser.UsersForDirectReport != null)
                    {
                        string sGName = groupUser.GroupName;

                        if (groupUser.UsersForAllReport.Count > 0)
                        {
                            cnKey = groupUser.GroupPrefix + groupUser.GroupName;

                            // GroupName is changed for a moment so that CreateGroup and GetDN use
                            // the name with its suffix. It is restored from sGName afterwards.
                            // createdGroups records the name without the suffix.
                            groupUser.GroupName = groupUser.GroupName + "-All Report";
                            createdGroups.Add(cnKey);
                            aDFunctions.CreateGroup(groupUser.OUPath, groupUser);

                            LoggerSimple.LogDebug("Creating Group: " + groupUser.GroupPrefix + groupUser.GroupName);

                            // The lookup is by sAMAccountName because CreateGroup sets it to the
                            // same value as the CN.
                            string grDN = aDFunctions.GetDN(groupUser.GroupPrefix + groupUser.GroupName, entry, "SAMAccountName");

                            // Members are added only when GroupBase has the value 0.
                            if ((int)groupUser.GroupBase == 0)
                            {
                                foreach (string drUserDN in groupUser.UsersForAllReport)
                                {
                                    aDFunctions.AddToGroup(drUserDN, grDN);
                                    LoggerSimple.LogDebug("Adding User: " + drUserDN + " to " + grDN);
                                }
                            }

                            groupUser.GroupName = sGName;

                        }

                        if (groupUser.UsersForDirectReport.Count > 0)
                        {
                            cnKey = groupUser.GroupPrefix + groupUser.GroupName;

                            groupUser.GroupName = groupUser.GroupName + "-Direct Report";
                            createdGroups.Add(cnKey);
                            aDFunctions.CreateGroup(groupUser.OUPath, groupUser);

                            LoggerSimple.LogDebug("Creating Group: " + groupUser.GroupPrefix + groupUser.GroupName);

                            string grDN = aDFunctions.GetDN(groupUser.GroupPrefix + groupUser.GroupName, entry, "SAMAccountName");

                            if ((int)groupUser.GroupBase == 0)
                            {
                                foreach (string drUserDN in groupUser.UsersForDirectReport)
                                {
                                    aDFunctions.AddToGroup(drUserDN, grDN);
                                    LoggerSimple.LogDebug("Adding User: " + drUserDN + " to " + grDN);
                                }
                            }

                            groupUser.GroupName = sGName;
                        }
                    }
                    else
                    {
                        LoggerSimple.LogDebug("Creating Group: " + groupUser.GroupPrefix + groupUser.GroupName);
                        aDFunctions.CreateGroup(groupUser.OUPath, groupUser);
                        createdGroups.Add(groupUser.GroupPrefix + groupUser.GroupName);

                        // A plain group gets its members from ADUserForGroup, each resolved to a
                        // DN by sAMAccountName, and only when the group is based on an AD
                        // attribute.
                        if (groupUser.GroupBase == GroupBase.ADAttribute)
                        {
                            string grDN = aDFunctions.GetDN(groupUser.GroupPrefix + groupUser.GroupName, entry, "SAMAccountName");

                            foreach (ADUserForGroup adu in groupUser.ADUserForGroup)
                            {
                                string userDN = aDFunctions.GetDN(adu.sAMAccountName, entry, "SAMAccountName");

                                aDFunctions.AddToGroup(userDN, grDN);
                                LoggerSimple.LogDebug("Adding User: " + userDN + " to " + grDN);
                            }
                        }
                    }
                }
                else
                {
                    //check if already group is recreated OR already group is created
                    if
                    (
                           !recreatedGroups.Contains((groupUser.GroupPrefix + groupUser.GroupName), StringComparer.InvariantCultureIgnoreCase)
                        && !createdGroups.Contains((groupUser.GroupPrefix + groupUser.GroupName), StringComparer.InvariantCultureIgnoreCase)
                    )
                    {
                        // A group that exists and has not been handled yet in this run is deleted
                        // and created again, so its members match this run's data. A later
                        // GroupUser with the same name, compared without regard to case, is
                        // skipped and adds no members.
                        LoggerSimple.LogDebug("Group already exists: " + groupUser.GroupPrefix + groupUser.GroupName + ". Removing and creating with updated users");

                        groupName = "LDAP://CN=" + groupUser.GroupPrefix + groupUser.GroupName + "," + groupUser.OUPath;
                        aDFunctions.DeleteGroup(groupName);

                        LoggerSimple.LogDebug("Deleting group: " + groupUser.GroupPrefix + groupUser.GroupName);

                        recreatedGroups.Add(groupUser.GroupPrefix + groupUser.GroupName);

                        // CreateGroup throws if the delete above did not take effect, because
                        // DeleteGroup only prints its errors.
                        aDFunctions.CreateGroup(groupUser.OUPath, groupUser);

                        if (groupUser.GroupBase == GroupBase.ADAttribute && groupUser.ADUserForGroup != null)
                        {
                            string grDN = aDFunctions.GetDN(groupUser.GroupPrefix + groupUser.GroupName, entry, "SAMAccountName");

                            foreach (ADUserForGroup adu in groupUser.ADUserForGroup)
                            {
                                string userDN = aDFunctions.GetDN(adu.sAMAccountName, entry, "SAMAccountName");

                                aDFunctions.AddToGroup(userDN, grDN);
                                LoggerSimple.LogDebug("Adding User: " + userDN + " to " + grDN);
                            }
                        }
                    }
                }
            }
        }
    }
}
