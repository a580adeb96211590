/*
 * Reads and changes Active Directory objects through System.DirectoryServices. It finds
 * distinguished names by attribute, creates, fills, moves and deletes groups, and applies a
 * delimited file of attribute values to user accounts. ScheduleTask reads the file and writes a
 * backup file plus a summary DataTable of the current values. It then writes the new values to
 * each user and mails the summary using the SMTP settings object. ScheduleDynamicGroupTask deletes
 * groups that carry its marker in extensionAttribute5, then rebuilds groups from GroupUser entries
 * by calling CreateGroup, GetDN and AddToGroup in that order. ScheduleTask sets the fileType and
 * sep fields, AllReports fills usersDN, and all three keep their values on the instance between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text;

namespace SelvaTor
{
    /// <summary>
    /// Holds no directory connection of its own. Each method opens its DirectoryEntry objects from
    /// paths or from AdUtil.getDomainDirectoryEntry().
    /// </summary>
    public class ADFunctions
    {
        private string rootUserDN = string.Empty;
        private List<ADUserForGroup> allReportsUser = new List<ADUserForGroup>();
        /// <summary>
        /// Extension taken from the input path by ScheduleTask. It picks the reader, the separator
        /// and the backup and log file names.
        /// </summary>
        private string fileType = string.Empty;
        /// <summary>
        /// Field separator for the backup file: "," when fileType is "csv", otherwise a tab.
        /// </summary>
        private string sep = string.Empty;
        /// <summary>
        /// Results list for AllReports. It keeps growing across recursive calls and across later
        /// calls on the same instance, and AllReports returns this same list.
        /// </summary>
        private List<string> usersDN = new List<string>();
        /// <summary>
        /// Adds a user to a group, creating the group first in the user's own OU. The OU is
        /// everything after the first comma of userDN. Example: userDN "CN=Ann,OU=Sales,DC=x,DC=y"
        /// with groupDN "Team" gives OU "OU=Sales,DC=x,DC=y" and group DN
        /// "CN=Team,OU=Sales,DC=x,DC=y".
        /// </summary>
        public string AddToGroup(string userDN,string groupDN)
        {
            try
            {
                DirectoryEntry group;
                // Drops the user's own RDN, so the group is created beside the user.
                string ou = userDN.Substring(userDN.IndexOf(",") + 1);
                // When groupDN is already a DN, takes its first RDN without the "CN=" prefix, so
                // "CN=Team,OU=HR,DC=x" yields "Team". Otherwise the whole string is the name.
                string ADGroupName = groupDN.Contains("CN=") ? groupDN.Split(",".ToCharArray())[0].Substring(3) : groupDN;
                // Called with the user's OU even when groupDN points elsewhere. It returns false
                // without error when a group of that name already exists there.
                CreateGroup(ADGroupName, ou);
                if(!groupDN.Contains("CN="))
                    groupDN = String.Format(@"CN={0},{1}", ADGroupName, ou);

                var group_path = "LDAP://" + (groupDN);
                group = new DirectoryEntry(group_path);

                // Membership is written on the group's member attribute, not on the user. The
                // directory then reflects it in the user's memberOf.
                group.Properties["member"].Add(userDN);
                group.CommitChanges();
                group.Close();
                return "Success";
            }
            catch (Exception ex)
            {
                // Any failure, including one raised on commit, is returned as its message text
                // instead of "Success". The callers in this class ignore the returned string.
                return ex.Message;
            }
        }
        /// <summary>
        /// Creates a group with only its CN and sAMAccountName set. It returns true on creation and
        /// false both when the group already exists and when creation throws.
        /// </summary>
        public bool CreateGroup(string name,string ouPath)
        {
                // Checks the same path that the child add below would produce, so an existing
                // group is never added twice.
                if (!DirectoryEntry.Exists("LDAP://CN=" + name + "," + ouPath))
                {
                    try
                    {
                        var parent = new DirectoryEntry("LDAP://" + ouPath);
                        var group = parent.Children.Add("CN=" + name, "group");
                        group.Properties["sAmAccountName"].Value = name;
                        group.CommitChanges();
                        return true;
                    }
                    catch (Exception ex)
                    {
                    return false;
                }
                }
                else
                    return false;
        }
        /// <summary>
        /// Finds an object's distinguished name by matching one attribute, e.g. primaryKey
        /// "sAMAccountName" and value "j(doe" give filter "(sAMAccountName=j\28doe)". It returns
        /// the empty string when nothing matches or the search throws, and callers treat empty as
        /// "not found".
        /// </summary>
        public string GetDN(string primaryKeyVal,DirectoryEntry root,string primaryKey)
        {
            string userDN = string.Empty;
            DirectorySearcher search = new DirectorySearcher(root);
            search.Filter = "(" + primaryKey + "={0})";
            // Only the value is escaped; the attribute name goes into the filter as given.
            search.Filter = string.Format(search.Filter, EscapeLdapFilterValue(primaryKeyVal));
            // Only the DN is needed, so nothing else is loaded.
            search.PropertiesToLoad.Add("distinguishedName");
            try
            {
                SearchResult result = search.FindOne();
                if (result != null)
                {
                    userDN = (string)result.Properties["distinguishedName"][0];
                }
            }
            catch (Exception ex)
            {

            }
            return userDN;
        }
        /// <summary>
        /// Same lookup, but it matches the name attribute within one objectClass, whose ToString()
        /// text goes into the filter. It searches from a fresh DirectoryEntry on root's path and
        /// also returns empty on a miss or an error.
        /// </summary>
        public string GetDN(string primaryKeyVal,DirectoryEntry root, objectClass objectClass)
        {
            string userDN = string.Empty;
            DirectorySearcher search = new DirectorySearcher(new DirectoryEntry(root.Path));
            search.Filter = "(&(objectClass="+objectClass.ToString()+")(name=" + EscapeLdapFilterValue(primaryKeyVal) + "))";
            search.PropertiesToLoad.Add("distinguishedName");
            try
            {
                SearchResult result = search.FindOne();
                if (result != null)
                {
                    userDN = (string)result.Properties["distinguishedName"][0];
                }
            }
            catch (Exception ex)
            {

            }
            return userDN;
        }
        /// <summary>
        /// Returns the names of groups for the first user whose givenName equals userName. Each
        /// memberOf DN is cut to its first RDN, e.g. "CN=Sales Team,OU=Groups,DC=x" becomes "Sales
        /// Team". It returns an empty list when no user matches.
        /// </summary>
        public List<string> GetUserGroupNames(string userName)
        {

            // Unlike GetDN, exceptions from this search are not caught here.
            DirectorySearcher search = new DirectorySearcher(AdUtil.getDomainDirectoryEntry());
            search.Filter = "(&(objectClass=user)(givenName=" + EscapeLdapFilterValue(userName) + "))";
            SearchResult result = search.FindOne();

            List<string> groups = new List<string>();
            if (result != null)
            {
                int numberOfGroups = result.Properties["memberOf"].Count;
                if (numberOfGroups != 0)
                {
                    for (int propertyCounter = 0; propertyCounter < numberOfGroups; propertyCounter++)
                    {
                        string[] keys = result.Properties["memberOf"][propertyCounter].ToString().Split(",".ToCharArray());
                        groups.Add(keys[0].Replace("CN=", ""));
                    }
                }
            }
            return groups;
        }
        public bool IsGroupExists(string groupPath)
        {

            if (DirectoryEntry.Exists(groupPath))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Creates a group named GroupPrefix + GroupName with the given groupType and extension
        /// attributes. It returns true after commit. There is no try block, so directory errors
        /// reach the caller. extensionAttribute5 carries the marker that ScheduleDynamicGroupTask
        /// searches for when it cleans up.
        /// </summary>
        public bool CreateGroup(string ouPath, GroupUser groupUser)
        {
            var groupName = groupUser.GroupPrefix + groupUser.GroupName;

            LoggerSimple.LogDebug("Create Group (ouPath): " + ouPath);
            LoggerSimple.LogDebug("Create Group (groupName): " + groupName);
            LoggerSimple.LogDebug("Create Group (groupType): " + groupUser.GroupScopeAndType.ToString());
            LoggerSimple.LogDebug("Create Group (extensionAttribute4): " + groupUser.extensionAttribute4);
            LoggerSimple.LogDebug("Create Group (extensionAttribute5): " + groupUser.extensionAttribute5);

            var parent = new DirectoryEntry("LDAP://" + ouPath);

            DirectoryEntry group = parent.Children.Add("CN=" + groupName, "group");
            group.Properties["sAmAccountName"].Value = groupName;
            // GroupScopeAndType is written as is; its numeric value decides the group's scope and
            // whether it is a security group.
            group.Properties["groupType"].Value = groupUser.GroupScopeAndType;

            // Add is used when the property cache has no entry for the attribute yet, and Value
            // otherwise. Either way, one value is set before commit.
            if (!group.Properties.Contains("extensionAttribute4"))
                group.Properties["extensionAttribute4"].Add(groupUser.extensionAttribute4);
            else
                group.Properties["extensionAttribute4"].Value = groupUser.extensionAttribute4;

            if (!group.Properties.Contains("extensionAttribute5"))
                group.Properties["extensionAttribute5"].Add(groupUser.extensionAttribute5);
            else
                group.Properties["extensionAttribute5"].Value = groupUser.extensionAttribute5;

            group.CommitChanges();
            group.Close();

            return true;
        }
        /// <summary>
        /// Deletes the object at a full ADsPath together with anything beneath it. A missing path
        /// is a silent no-op, and errors are logged at info level and not rethrown.
        /// </summary>
        public void DeleteGroup(string groupPath)
        {
            if (DirectoryEntry.Exists(groupPath))
            {
                try
                {
                    DirectoryEntry group = new DirectoryEntry(groupPath);
                    group.DeleteTree();
                    group.CommitChanges();
                }
                catch (Exception e)
                {
                    LoggerSimple.LogInfo(e.Message.ToString());
                }
            }
        }
        /// <summary>
        /// Moves any object at the first ADsPath under the container at the second, keeping its
        /// RDN. obEntry.Name already includes the "CN=" prefix, so it passes straight to MoveTo.
        /// </summary>
        public void MoveUser(string objectLocation, string newLocation)
        {
            DirectoryEntry obEntry = new DirectoryEntry(objectLocation);
            DirectoryEntry newLoc = new DirectoryEntry(newLocation);

            string cn = obEntry.Name;

            //moving the object to the new OU
            obEntry.MoveTo(newLoc, cn);

            newLoc.Close();
            obEntry.Close();
        }
        /// <summary>
        /// Runs one sync job in three passes. First it reads the file. Then it backs up the current
        /// values into a backup file and the summary table. Finally it writes the file's values to
        /// each user and mails the summary. File layout: row 1, cell 1 names the key attribute; row
        /// 2 lists the attribute columns; later rows hold one user each. Exceptions are caught and
        /// logged to the task log.
        /// </summary>
        public void ScheduleTask(string csvFile)
        {
            // Fetched before the try block, so a failure here escapes the method instead of
            // reaching the catch below.
            SmtpBralafen smtp = SmtpBralafen.getSmtpSetting();
            StreamWriter sw = null;

            LoggerSimple.LogInfo("Start to schedule data sync tasks. CSV file is: " + csvFile);

            try
            {
                int extIndex = csvFile.LastIndexOf('.');
                // A path with no dot, or whose only dot is at position 0, is treated as csv.
                if (extIndex > 0)
                {
                    fileType = csvFile.Substring(extIndex + 1);
                }
                else
                {
                    LoggerSimple.LogError("Unknown file type. assume to be csv: " + csvFile);
                    fileType = "csv";
                }

                FileInfo logFileInfo = new FileInfo("ScheduledTaskLogs" + "\\" + (csvFile.Replace("ScheduledTasks\\", "").Replace("." + fileType, "_report")) + ".log");

                if (!logFileInfo.Directory.Exists)
                    Directory.CreateDirectory(logFileInfo.DirectoryName);
                sw = new StreamWriter("ScheduledTaskLogs" + "\\" + (csvFile.Replace("ScheduledTasks\\", "").Replace("." + fileType, "_report")) + ".log");

                sw.WriteLine("Logging started");
                sw.WriteLine("Opeing File: " + csvFile);
                if (File.Exists(csvFile))
                {
                    // Any existing file with an extension other than "csv" uses a tab here. Only
                    // "csv" and "tsv" get a reader below, so any other extension leaves usersData
                    // empty.
                    sep = fileType.Equals("csv") ? "," : "\t";
                    // The summary keeps one row per user and attribute, holding the value before
                    // and after. Rows with ID 0 and dashes mark the boundaries between users.
                    DataTable summary = new DataTable();
                    summary.Columns.Add("ID", typeof(int));
                    summary.Columns.Add("UserId", typeof(string));
                    summary.Columns.Add("ColName", typeof(string));
                    summary.Columns.Add("PreviousValue", typeof(string));
                    summary.Columns.Add("NewValue", typeof(string));
                    int summaryId = 0;

                    DirectoryEntry dEntry;
                    DirectorySearcher dSearcher;

                    dEntry = AdUtil.getDomainDirectoryEntry();
                    dSearcher = new DirectorySearcher(dEntry);

                    CsvRow csvColumns = new CsvRow();
                    List<string> columnList = new List<string>();
                    string primaryKey = string.Empty;
                    List<TempUser> usersData = new List<TempUser>();
                    if (fileType.Equals("csv"))
                    {
                        using (CsvFileReader reader = new CsvFileReader(csvFile))
                        {
                            // The first row is read only for its first cell, the key attribute
                            // name, before the same row object is filled again.
                            reader.ReadRow(csvColumns);
                            primaryKey = csvColumns[0];

                            // The second row holds the attribute names, in the same order as the
                            // values in each data row.
                            reader.ReadRow(csvColumns);
                            columnList = csvColumns;

                            // A new row object is needed because columnList now refers to the old
                            // one, and later reads would otherwise overwrite the header list.
                            csvColumns = new CsvRow();
                            while (reader.ReadRow(csvColumns))
                            {
                                // Rows whose cell count differs from the header are written to the
                                // task log and left out of both passes.
                                if (columnList.Count == csvColumns.Count)
                                {
                                    TempUser tempUser = new TempUser();
                                    tempUser.UserData = csvColumns.ToList();
                                    usersData.Add(tempUser);
                                }
                                else
                                    sw.WriteLine("Abnormal Row Detected and Skipped -> " + csvColumns.LineText);

                            }
                        }
                    }
                    else if (fileType.Equals("tsv"))
                    {
                        using (TsvFileReader reader = new TsvFileReader(csvFile))
                        {
                            reader.ReadRow(csvColumns);
                            primaryKey = csvColumns[0];

                            // TSV files follow the same three-part layout as the CSV branch above.
                            reader.ReadRow(csvColumns);
                            columnList = csvColumns;

                            csvColumns = new CsvRow();
                            while (reader.ReadRow(csvColumns))
                            {
                                if (columnList.Count == csvColumns.Count)
                                {
                                    TempUser tempUser = new TempUser();
                                    tempUser.UserData = csvColumns.ToList();
                                    usersData.Add(tempUser);
                                }
                                else
                                    sw.WriteLine("Abnormal Row Detected and Skipped -> " + csvColumns.LineText);

                            }
                        }
                    }

                    sw.WriteLine("Backup Started:" + DateTime.Now.ToString());
                    FileInfo backupFileInfo;
                    if (fileType.Equals("csv"))
                        backupFileInfo = new FileInfo("Backups" + "\\" + (csvFile.Replace("ScheduledTasks\\", "").Replace("." + fileType, "")) + "_backup." + fileType);
                    else
                        backupFileInfo = new FileInfo("Backups" + "\\" + (csvFile.Replace("ScheduledTasks\\", "").Replace("." + fileType, "")) + "_backup." + fileType);
                    if (!backupFileInfo.Directory.Exists)
                        Directory.CreateDirectory(backupFileInfo.DirectoryName);
                    StreamWriter backupwriter = new StreamWriter("Backups" + "\\" + (csvFile.Replace("ScheduledTasks\\", "").Replace("." + fileType, "")) + "_backup." + fileType);
                    string columns = string.Empty;
                    foreach (string item in columnList)
                    {
                        columns += (item + sep);
                    }
                    // Strips the trailing separator. An empty header makes Remove(-1) throw, which
                    // the outer catch logs.
                    columns = columns.Remove(columns.Length - 1);
                    backupwriter.Write(columns);
                    backupwriter.WriteLine();
                    // Position of the key column in each data row. If the key attribute is not
                    // among the headers, this is -1 and the indexing below throws.
                    int index = columnList.IndexOf(primaryKey);
                    summary.Rows.Add(0, "-----------", "-----------", "-----------", "-----------");
                    foreach (var user in usersData)
                    {
                        string primaryKeyVal = user.UserData.ToList()[index];
                        LoggerSimple.LogError("Syncing user: " + primaryKeyVal);
                        // The key attribute name goes into the filter unescaped and the value is
                        // escaped, as in GetDN.
                        dSearcher.Filter = string.Format("(" + primaryKey + "={0})", EscapeLdapFilterValue(primaryKeyVal));
                        foreach (string column in columnList)
                        {
                            // Every file column is loaded, plus displayName and userPrincipalName,
                            // so the summary can show who each block belongs to. The loaded
                            // properties stay on dSearcher for the update pass.
                            dSearcher.PropertiesToLoad.Add(column);
                            if (!column.Equals("displayName"))
                                dSearcher.PropertiesToLoad.Add("displayName");
                            if (!column.Equals("userPrincipalName"))
                                dSearcher.PropertiesToLoad.Add("userPrincipalName");
                        }
                        // Only the first match is backed up. Users that are not found get no
                        // backup line, only a separator row in the summary.
                        SearchResult result = dSearcher.FindOne();

                        if (result != null)
                        {
                            string row = string.Empty;
                            // The UPN row is read only when displayName is present, and left
                            // empty when userPrincipalName has no value.
                            if (result.Properties["displayName"].Count != 0)
                            {
                                string value = result.Properties["displayName"][0].ToString();
                                summary.Rows.Add(++summaryId, primaryKeyVal, "displayName", value, "");
                                value = result.Properties["userPrincipalName"].Count != 0 ? result.Properties["userPrincipalName"][0].ToString() : string.Empty;
                                summary.Rows.Add(++summaryId, primaryKeyVal, "userPrincipalName", value, "");
                            }
                            // Writes one field per header column in header order, so the backup
                            // file lines up with its header row.
                            foreach (string column in columnList)
                            {
                                if (result.Properties[column].Count != 0)
                                {
                                    string value = string.Empty;
                                    switch (column)
                                    {
                                        case "accountExpires":
                                            // The large integer attribute arrives as a long.
                                            // long.MaxValue leaves value empty, and both empty and
                                            // "01/01/1601" are shown as "Never Expire".
                                            long longData = (long)result.Properties["accountExpires"][0];
                                            if (longData != long.MaxValue)
                                                value = DateTime.FromFileTime(longData).ToShortDateString();
                                            summary.Rows.Add(++summaryId, primaryKeyVal, column, (value.Equals("01/01/1601") || value.Equals("")) ? "Never Expire" : value, "");
                                            break;
                                        case "manager":
                                        case "memberOf":
                                            // For DN-valued columns only the first value's leading
                                            // RDN is kept, so "CN=Ann Lee,OU=Staff,DC=x" is
                                            // written as "Ann Lee".
                                            value = result.Properties[column][0].ToString();
                                            value = value.Split(',')[0].Replace("CN=", "");
                                            summary.Rows.Add(++summaryId, primaryKeyVal, column, value, "");
                                            break;
                                        default:
                                            value = result.Properties[column][0].ToString();
                                            summary.Rows.Add(++summaryId, primaryKeyVal, column, value, "");
                                            break;
                                    }

                                    // Values containing a comma are wrapped in double quotes, e.g.
                                    // Lee, Ann becomes "Lee, Ann". This is done for tab-separated
                                    // output too.
                                    if (value.Contains(","))
                                        value = "\"" + value + "\"";
                                    row = row + value + sep;
                                }
                                else
                                {
                                    // An attribute with no value still gets an empty field, so
                                    // later columns keep their positions.
                                    row += sep;
                                    summary.Rows.Add(++summaryId, primaryKeyVal, column, "", "");
                                }
                            }
                            row = row.Remove(row.Length - 1);
                            backupwriter.Write(row);
                            backupwriter.WriteLine();
                        }
                        // Added for every user, found or not, so each block in the summary is
                        // closed off.
                        summary.Rows.Add(0, "-----------", "-----------", "-----------", "-----------");
                    }
                    // The backup is closed before any directory write starts.
                    backupwriter.Close();
                    sw.WriteLine("Backup Completed: " + DateTime.Now.ToString());
                    sw.Write("Updating Users: " + DateTime.Now.ToString());
                    // The update pass runs the same key lookups again, this time with the key
                    // column taken out of the data.
                    foreach (var user in usersData)
                    {
                        string primaryKeyVal = user.UserData.ToList()[index];
                        dSearcher.Filter = string.Format("(" + primaryKey + "={0})", EscapeLdapFilterValue(primaryKeyVal));
                        sw.Write(Environment.NewLine);
                        sw.Write("Searching User: " + primaryKeyVal);
                        // Taking the key out of both lists keeps user.UserData[i] aligned with
                        // columnList[i], which colIndex relies on below.
                        columnList.Remove(primaryKey);
                        user.UserData.RemoveAt(index);
                        // Because PropertiesToLoad still holds the columns added in the backup
                        // pass, result.Properties.Contains reports which of those attributes
                        // currently have values.
                        SearchResult result = dSearcher.FindOne();
                        if (result == null)
                        {
                            sw.Write("\t User Not Found");
                        }
                        else
                        {
                            sw.Write("\t UserFound");
                            // Changes are staged on this entry and written together by
                            // CommitChanges at the end of the user's columns.
                            DirectoryEntry userForUpdate = result.GetDirectoryEntry();

                            //Prepare data for Update
                            //Update User
                            int colIndex = 0;
                            if (columnList.Contains("manager"))
                            {
                                // The file gives the manager as a sAMAccountName. The manager
                                // attribute stores a DN, so the value is resolved first. An
                                // unknown name becomes empty, which later clears or skips the
                                // attribute.
                                user.UserData[columnList.IndexOf("manager")] = new ADFunctions().GetDN(user.UserData[columnList.IndexOf("manager")], dEntry, "SAMAccountName");
                            }
                            foreach (var column in columnList)
                            {
                                // The branches differ because Contains is true only for attributes
                                // that currently hold a value. Attributes with values, and memberOf,
                                // take a switch; other empty ones are only added.
                                if (result.Properties.Contains(column) || column == "memberOf")
                                {
                                    switch (column)
                                    {
                                        case "accountExpires":
                                            // An empty cell or "01/01/1601" stores long.MaxValue,
                                            // the same value the backup pass shows as "Never
                                            // Expire".
                                            if (string.IsNullOrEmpty(user.UserData[colIndex].Trim()) || user.UserData[colIndex].Trim().Equals("01/01/1601"))
                                            {
                                                userForUpdate.Properties["accountExpires"].Value = Convert.ToString(long.MaxValue);
                                                summary.Select("UserId='" + primaryKeyVal + "' AND ColName='" + column + "'").FirstOrDefault()["NewValue"] = "Never Expire";
                                            }
                                            else
                                            {
                                                // Parsed using the current culture. A value that
                                                // cannot be parsed throws, and the outer catch ends
                                                // the whole run.
                                                DateTime expires = DateTime.Parse(user.UserData[colIndex]);
                                                userForUpdate.Properties["accountExpires"].Value = Convert.ToString(expires.ToFileTime());
                                                summary.Select("UserId='" + primaryKeyVal + "' AND ColName='" + column + "'").FirstOrDefault()["NewValue"] = expires.ToShortDateString();
                                            }
                                            break;
                                        case "memberOf":
                                            // An empty memberOf cell adds nothing and removes no
                                            // existing membership.
                                            if (!user.UserData[colIndex].Trim().Equals(""))
                                            {
                                                ADFunctions program = new ADFunctions();
                                                // The cell holds the group's sAMAccountName. The
                                                // user's DN is looked up again by the key attribute,
                                                // and the membership is written on the group through
                                                // AddToGroup.
                                                string groupDN = program.GetDN(user.UserData[colIndex], dEntry, "SAMAccountName");
                                                if (!groupDN.Trim().Equals(""))
                                                    program.AddToGroup(program.GetDN(primaryKeyVal, dEntry, primaryKey), groupDN);
                                                string data = string.Empty;
                                                // When the group is not found, groupDN is empty and
                                                // the summary's new value becomes empty as well.
                                                data = groupDN.Split(',')[0].Replace("CN=", "");
                                                summary.Select("UserId='" + primaryKeyVal + "' AND ColName='" + column + "'").FirstOrDefault()["NewValue"] = data;
                                            }
                                            break;
                                        default:
                                            sw.WriteLine();
                                            sw.WriteLine("Updating " + column + " to " + user.UserData[colIndex]);
                                            // An attribute that has a value is replaced, or
                                            // cleared when the cell is blank. One without a value
                                            // is only added to, and a blank cell leaves it
                                            // untouched.
                                            if (result.Properties.Contains(column))
                                            {
                                                if (string.IsNullOrEmpty(user.UserData[colIndex].Trim()))
                                                    userForUpdate.Properties[column].Clear();
                                                else
                                                    userForUpdate.Properties[column].Value = user.UserData[colIndex];
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(user.UserData[colIndex].Trim()))
                                                    userForUpdate.Properties[column].Add(user.UserData[colIndex]);
                                            }
                                            // sAMAccountName and mail keep an empty NewValue in
                                            // the summary; their new values are not recorded
                                            // there.
                                            if (!(column == "sAMAccountName" || column == "mail"))
                                            {
                                                DataRow row = summary.Select("UserId='" + primaryKeyVal + "' AND ColName='" + column + "'").FirstOrDefault(); ;
                                                if (row != null)
                                                {
                                                    // The manager cell holds a DN by now, so the summary
                                                    // shows its first RDN without "CN=".
                                                    if (column == "manager")
                                                    {
                                                        string data = string.Empty;
                                                        data = user.UserData[colIndex].Split(',')[0].Replace("CN=", "");
                                                        row["NewValue"] = data;
                                                    }
                                                    else
                                                    {
                                                        row["NewValue"] = user.UserData[colIndex];
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    // A column whose attribute was not returned is written only
                                    // when its cell is non-blank.
                                    if (!string.IsNullOrEmpty(user.UserData[colIndex].Trim()))
                                    {
                                        userForUpdate.Properties[column].Add(user.UserData[colIndex]);
                                        DataRow row = summary.Select("UserId='" + primaryKeyVal + "' AND ColName='" + column + "'").FirstOrDefault(); ;
                                        if (row != null)
                                        {
                                            if (column == "manager")
                                            {
                                                string data = string.Empty;
                                                data = user.UserData[colIndex].Split(',')[0].Replace("CN=", "");
                                                row["NewValue"] = data;
                                            }
                                            else
                                            {
                                                row["NewValue"] = user.UserData[colIndex];
                                            }
                                        }
                                    }
                                }
                                // Advances once per column on every branch, keeping colIndex in
                                // step with columnList.
                                colIndex++;
                            }
                            // All staged changes for the user are sent in one commit. A directory
                            // error here throws to the outer catch and stops the remaining users.
                            userForUpdate.CommitChanges();
                            userForUpdate.Close();
                            sw.Write("Updated");
                            sw.Write(Environment.NewLine);
                        }
                    }
                    // The mail step has its own try, so a failure while building or sending the
                    // mail is logged without losing the finished updates.
                    try
                    {
                        if (smtp != null)
                        {
                            StringBuilder sb = new StringBuilder();
                            var ADAttributeList = ActiveDirectoryAttribute.GetSupportedADList();
                            for (int rowindex = 0; rowindex < usersData.Count; rowindex++)
                            {
                                // Reads the UserId of the first summary row whose ColName is the
                                // key attribute, then collects that user's rows in ID order.
                                var adAttribute = summary.Select("ColName='" + primaryKey + "'").First()["UserId"].ToString();
                                var rows = summary.Select("UserId='" + adAttribute + "'", "ID asc");
                                foreach (DataRow row in rows)
                                {
                                    var colName = row["ColName"].ToString();
                                    if (colName.Equals("displayName"))
                                    {
                                        sb.AppendLine("Display Name: " + row["PreviousValue"].ToString() + "<br/>");
                                    }
                                    else if (colName.Equals("userPrincipalName"))
                                    {
                                        sb.AppendLine("UPN: " + row["PreviousValue"].ToString() + "<br/>");
                                    }
                                    else
                                    {
                                        var col = colName;
                                        // Turns the LDAP attribute name into its display label
                                        // from the supported list. A name missing from that list
                                        // makes First() throw, which the catch below logs.
                                        colName = (ADAttributeList.Where(a => a.LDAP == colName).First()).ADUC;
                                        // These attributes are left out of the mail body but still
                                        // get their ColName relabelled below.
                                        if (!col.Equals("mail")
                                            && !col.Equals("c")
                                            && !col.Equals("countryCode")
                                            && !col.Equals("sAMAccountName"))
                                        {
                                            sb.AppendLine("Previous " + colName + ": " + row["PreviousValue"].ToString() + "<br/>");
                                            sb.AppendLine("New " + colName + ": " + row["NewValue"].ToString() + "<br/>");
                                        }
                                        // Writes the display label back into the summary table,
                                        // replacing the LDAP name in ColName.
                                        row["ColName"] = colName;
                                    }
                                }
                                sb.AppendLine("<br/><br/>");
                            }

                            // The cast selects the string[] overload of sendMail for the null
                            // recipients argument.
                            smtp.sendMail((string[])null, "Z-Hire Data Sync Summary", sb.ToString());
                            sw.WriteLine("Email Sent to SysAdmin");
                        }
                        else
                            sw.WriteLine("Email Sending failed: Invalid Configuration!");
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
                    // A path that does not exist produces only a failure notice by mail; no backup
                    // or update is attempted.
                    sw.WriteLine("Invalid Paramter. File not found: " + csvFile);
                    if (smtp != null)
                    {
                        smtp.sendMail((string[])null, "Z-Hire Data Sync Summary", "Task Failed: " + csvFile + Environment.NewLine + "File not found: ");
                        sw.WriteLine("Email Sent to SysAdmin");
                    }
                    else
                        sw.WriteLine("Email Sending failed: Invalid Configuration!");
                }
            }
            catch (Exception ex)
            {
                // If the error came before the log file opened, an in-memory writer takes the
                // error lines so that they and the Close in finally do not fail.
                if (sw == null) sw = new StreamWriter(new MemoryStream());
                sw.WriteLine("Error:");
                sw.WriteLine(ex.Message);
                sw.WriteLine(ex.StackTrace);

                try
                {
                    if (smtp != null)
                    {
                        // The six-argument overload is used here, with the extra arguments null.
                        smtp.sendMail((string[])null, "Z-Hire Data Sync Summary", "Task Failed: " + csvFile, null, null, null);
                        sw.WriteLine("Email Sent to SysAdmin");
                    }
                    else
                        sw.WriteLine("Email Sending failed: Invalid Configuration!");
                }
                catch (Exception ex2)
                {
                    sw.WriteLine("Email Sending Failed: " + ex2.Message);
                    sw.WriteLine("Stack Trace->" + ex2.StackTrace);

                
                }
                return;
            }
            finally
            {
                // Closes the log on every path.
                sw.Close();
            }
        }
        /// <summary>
        /// Escapes the characters that have special meaning in an LDAP filter value as backslash
        /// plus two hex digits, e.g. "a*(b)" becomes "a\2a\28b\29". Null returns null, which string
        /// concatenation in the callers turns into an empty value.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
                return null;
            StringBuilder escaped = new StringBuilder(value.Length);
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
        public bool IsUserActive(DirectoryEntry de)
        {
            // check whether it is a user object
            if (de.NativeGuid == null)
            {
                return false;
            }
            // check whether the account is enabled
            int flags = (int)de.Properties["userAccountControl"].Value;
            // Bit 0x0002 of userAccountControl marks a disabled account. Example: 514 (0x202) & 2
            // = 2, so false; 512 (0x200) & 2 = 0, so true.
            return !Convert.ToBoolean(flags & 0x0002);
        }        
        /// <summary>
        /// Walks the directReports chain below distinguishedName recursively and gathers report DNs
        /// into the usersDN field. The parameters rootUserDN and allReportsUser shadow the fields
        /// of the same names.
        /// </summary>
        public List<string> AllReports(string distinguishedName, string rootUserDN, List<ADUserForGroup> allReportsUser)
        {
            DirectoryEntry dEntry = AdUtil.getDomainDirectoryEntry();
            DirectorySearcher dSearcher = new DirectorySearcher(dEntry);
            List<String> props = new List<string>();
            // Matches the one person object with this DN; FindAll is still used, and each match is
            // processed.
            dSearcher.Filter = "(&(objectClass=User)(objectCategory=Person)(distinguishedName=" + EscapeLdapFilterValue(distinguishedName) + "))";
            props.Add("directReports");
            props.Add("distinguishedName");
            dSearcher.PropertiesToLoad.AddRange(props.ToArray());
            SearchResultCollection results = dSearcher.FindAll();
            foreach (SearchResult result in results)
            {
                if (result.Properties["directReports"].Count > 0)
                {
                    foreach (string reportDN in result.Properties["directReports"])
                    {
                        // An entry listing itself as its own report is skipped, so it does not
                        // recurse into itself.
                        if (!reportDN.Equals(distinguishedName))
                        {
                            // A report is recorded only when the lookup of rootUserDN in
                            // allReportsUser gives an entry with a non-null distinguishedName. The
                            // recursion below runs either way.
                            var item = allReportsUser.Where(m => m.distinguishedName == rootUserDN).FirstOrDefault();
                            if (item.distinguishedName != null)
                            {
                                usersDN.Add(reportDN);
                            } 
                            AllReports(reportDN, rootUserDN, allReportsUser);
                        }
                    }
                }
            }
            dEntry.Close();
            // Returns the shared field, so the list also holds DNs from earlier calls on this
            // instance.
            return usersDN;
        }
        /// <summary>
        /// Deletes every group whose extensionAttribute5 is "ManagedByBralafen", then recreates the
        /// groups from the input list. CreateGroup has to set that same marker for the next run to
        /// clean up.
        /// </summary>
        public void ScheduleDynamicGroupTask(List<GroupUser> GroupUsers)
        {
            // Cleanup runs over every group in the domain before any creation, so groups created
            // in this run are not deleted by it.
            DirectoryEntry dEntry = AdUtil.getDomainDirectoryEntry();
            LoggerSimple.LogDebug("LDAP initialized successfully.");
            // Group work goes through a separate instance. Its state is never shared with this
            // one.
            ADFunctions func = new ADFunctions();
            LoggerSimple.LogDebug("Cleaning old groups: started");
            DirectorySearcher dSearcher = new DirectorySearcher(dEntry);
            dSearcher.Filter = "(&(objectCategory=group))";
            dSearcher.PropertiesToLoad.Add("extensionAttribute4");
            dSearcher.PropertiesToLoad.Add("extensionAttribute5");
            dSearcher.PropertiesToLoad.Add("name");
            var allGroupResults = dSearcher.FindAll();
            if (allGroupResults != null)
            {
                foreach (SearchResult result in allGroupResults)
                {
                    // A group is deleted only when the first value of extensionAttribute5 equals
                    // the marker.
                    if (result.Properties["extensionAttribute5"].Count > 0 &&
                    result.Properties["extensionAttribute5"][0].ToString().Equals("ManagedByBralafen"))
                    {

                        string path = result.Path;
                        if (func.IsGroupExists(path))
                        {
                            func.DeleteGroup(path);
                            LoggerSimple.LogDebug("Deleting Group:" + path);
                        }

                    }
                }
            }
            LoggerSimple.LogDebug("Cleaning old groups: completed");
            LoggerSimple.LogDebug("Creating new groups: started");
            // createdGroups records groups deleted and rebuilt in this run, and allReportedGroups
            // records names handled by the creation branch. Both are compared case-insensitively,
            // so a repeated entry is processed once.
            List<string> createdGroups = new List<string>();
            List<string> allReportedGroups = new List<string>();

            foreach (GroupUser groupDetail in GroupUsers)
            {
                // Setting prefix and name spaces
                groupDetail.GroupPrefix = groupDetail.GroupPrefix.Replace(".", "").Replace(",", "_");
                groupDetail.GroupName = groupDetail.GroupName.Replace(".", "").Replace(",", "_");

                //Group Full Path
                var fullGroupPath = "LDAP://CN=" + groupDetail.GroupPrefix + groupDetail.GroupName + "," + groupDetail.OUPath;

                // Creating new One
                if (!func.IsGroupExists(fullGroupPath))
                {
                    // The existence check above uses the name without any report suffix.
                    string adGroup = string.Empty;
                    //ALL report delcaration
                    if (groupDetail.UsersForAllReport != null && groupDetail.UsersForDirectReport != null)
                    {
                        // GroupName is changed for a while so that CreateGroup, which names the
                        // group GroupPrefix + GroupName, picks up the suffix. The original is
                        // restored after each variant.
                        string originalGroupName = groupDetail.GroupName;
                        if (groupDetail.UsersForAllReport.Count > 0)
                        {
                            // Suffix for all report
                            adGroup = groupDetail.GroupPrefix + groupDetail.GroupName;
                            // Example: prefix "DL-" and name "Sales" create "DL-Sales-All Report",
                            // with "DL-Sales" recorded in allReportedGroups.
                            groupDetail.GroupName = groupDetail.GroupName + "-All Report";
                            allReportedGroups.Add(adGroup);
                            func.CreateGroup(groupDetail.OUPath, groupDetail);
                            LoggerSimple.LogDebug("Creating Group: " + groupDetail.GroupPrefix + groupDetail.GroupName);
                            // The DN is looked up by the new group's sAMAccountName, which
                            // CreateGroup set to the same full name.
                            string ADGroupDN = func.GetDN(groupDetail.GroupPrefix + groupDetail.GroupName, dEntry, "SAMAccountName");
                            // Members are added only for OrganizationStructure groups; the
                            // UsersForAllReport entries are used as DNs as given.
                            if (groupDetail.GroupBase == GroupBase.OrganizationStructure)//For Organization Structure
                            {
                                foreach (string userDN in groupDetail.UsersForAllReport)
                                {
                                    func.AddToGroup(userDN, ADGroupDN);
                                    LoggerSimple.LogDebug("Adding User: " + userDN + " to " + ADGroupDN);
                                }
                            }
                            // Restored so the Direct Report variant below builds its name from the
                            // base name.
                            groupDetail.GroupName = originalGroupName;

                        }

                        if (groupDetail.UsersForDirectReport.Count > 0)
                        {
                            // Suffix for direct report
                            adGroup = groupDetail.GroupPrefix + groupDetail.GroupName;
                            // Example: "DL-Sales" becomes "DL-Sales-Direct Report". Both variants
                            // can be created from one entry.
                            groupDetail.GroupName = groupDetail.GroupName + "-Direct Report";
                            //Indicators for checking already created group
                            allReportedGroups.Add(adGroup);
                            func.CreateGroup(groupDetail.OUPath, groupDetail);
                            LoggerSimple.LogDebug("Creating Group: " + groupDetail.GroupPrefix + groupDetail.GroupName);
                            string ADGroupDN = func.GetDN(groupDetail.GroupPrefix + groupDetail.GroupName, dEntry, "SAMAccountName");
                            if (groupDetail.GroupBase == GroupBase.OrganizationStructure)//For Organization Structure
                            {
                                foreach (string userDN in groupDetail.UsersForDirectReport)
                                {
                                    func.AddToGroup(userDN, ADGroupDN);
                                    LoggerSimple.LogDebug("Adding User: " + userDN + " to " + ADGroupDN);
                                }
                            }
                            groupDetail.GroupName = originalGroupName;
                        }
                    }
                    //No All Report
                    else
                    {

                        // Used when either report list is null. One group is created under the
                        // base name.
                        LoggerSimple.LogDebug("Creating Group: " + groupDetail.GroupPrefix + groupDetail.GroupName);
                        func.CreateGroup(groupDetail.OUPath, groupDetail);
                        // Indicators for checking alreading created group
                        allReportedGroups.Add(groupDetail.GroupPrefix + groupDetail.GroupName);

                        //AD attribute
                        if (groupDetail.GroupBase == GroupBase.ADAttribute)
                        {
                            // For ADAttribute groups, the members are given by sAMAccountName and
                            // each one is resolved to a DN before it is added.
                            string ADGroupDN = func.GetDN(groupDetail.GroupPrefix + groupDetail.GroupName, dEntry, "SAMAccountName");
                            foreach (ADUserForGroup user in groupDetail.ADUserForGroup)
                            {
                                string userDN = func.GetDN(user.sAMAccountName, dEntry, "SAMAccountName");
                                func.AddToGroup(userDN, ADGroupDN);
                                LoggerSimple.LogDebug("Adding User: " + userDN + " to " + ADGroupDN);
                            }
                        }

                    }
                }
                // checking if other groups already created. 
                else if (!createdGroups.Contains(groupDetail.GroupPrefix + groupDetail.GroupName, StringComparer.InvariantCultureIgnoreCase)
                        && !allReportedGroups.Contains(groupDetail.GroupPrefix + groupDetail.GroupName, StringComparer.InvariantCultureIgnoreCase))
                {
                    // Reached when the base group exists and no entry in this run has handled that
                    // name yet, for example a group without the marker. It is deleted and then
                    // rebuilt.
                    LoggerSimple.LogDebug("Group already exists: " + groupDetail.GroupPrefix + groupDetail.GroupName + ". Removing and creating with updated users");
                    fullGroupPath = "LDAP://CN=" + groupDetail.GroupPrefix + groupDetail.GroupName + "," + groupDetail.OUPath;
                    func.DeleteGroup(fullGroupPath);
                    LoggerSimple.LogDebug("Deleting group: " + groupDetail.GroupPrefix + groupDetail.GroupName);
                    // Recorded before recreation, so a later entry with the same name (in any
                    // case) skips both branches.
                    createdGroups.Add(groupDetail.GroupPrefix + groupDetail.GroupName);
                    func.CreateGroup(groupDetail.OUPath, groupDetail);
                    // Only ADAttribute groups get members on this path. Report-based entries are
                    // recreated empty under the base name.
                    if (groupDetail.GroupBase == GroupBase.ADAttribute && groupDetail.ADUserForGroup != null)
                    {
                        string ADGroupDN = func.GetDN(groupDetail.GroupPrefix + groupDetail.GroupName, dEntry, "SAMAccountName");
                        foreach (ADUserForGroup user in groupDetail.ADUserForGroup)
                        {
                            string userDN = func.GetDN(user.sAMAccountName, dEntry, "SAMAccountName");
                            func.AddToGroup(userDN, ADGroupDN);
                            LoggerSimple.LogDebug("Adding User: " + userDN + " to " + ADGroupDN);
                        }
                    }
                }
            }
        }
    }
}
