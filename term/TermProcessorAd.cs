/*
 * Runs the Active Directory and file-system steps that terminate one user account: it edits
 * attributes and group membership, disables the account, resets the password, moves or deletes the
 * account, exports its data to settings, and copies, removes or takes ownership of its home,
 * profile and custom folders. The user's DirectoryEntry is looked up once and cached in a field,
 * so every public method works on the same object. The domain entry is set only by doAdOperation,
 * and the group steps search under it. Each step checks its own task flag, then logs, reports
 * progress and adds a notification message; on failure it sets the shared
 * IdentConstants.CompletedWithErrors flag rather than throwing, except in the ownership methods,
 * which let exceptions escape. A folder path containing '%' is built from the user's AD attributes
 * through resolveUserAttributeFormartMacro; otherwise it is built from the configured folder, in
 * most cases with the sAMAccountName appended.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SelvaTor
{
    /// <summary>
    /// class TermProcessorAd handles Active Driectory user operations.
    /// </summary>
    public class TermProcessorAd : TermProcessorBase, IDisposable
    {
        /// <summary>
        /// Cached user entry, filled on first use by getUserDirectoryEntry and shared by every
        /// public method. A null lookup result is not kept, so the search runs again on the next
        /// call. Released in Dispose.
        /// </summary>
        private DirectoryEntry userDirectoryEntry;
        /// <summary>
        /// Search root for the group lookups in addUserToGroup and removeAdGroups. It is assigned
        /// only in doAdOperation, so those helpers depend on that call having run first. Released
        /// in Dispose.
        /// </summary>
        private DirectoryEntry domainDirectoryEntry;

        /// <summary>
        /// Passes the term data, message store and progress handler through to TermProcessorBase;
        /// this class adds no setup of its own, and both cached entries stay null until first
        /// needed.
        /// </summary>
        public TermProcessorAd(NewTermData currentTermUser, NotificationMessageStore messageStore, ZTermProcessorProgressHandler progressHandler) : base(currentTermUser, messageStore, progressHandler)
        {
        }

        /// <summary>
        ///  The function performs AD operations specified in the ZTerm configuration file.
        /// The function logs exceptions and adds them as notification messages.
        /// </summary>
        public void doAdOperation(NewTermData currentTermUser)
        {
            // One outer handler covers everything outside the steps' own handlers, such as the
            // domain or user lookup and the final CommitChanges; an exception there ends the run,
            // is logged and marks the run as completed with errors.
            try
            {
                // The whole AD pass is gated by this one flag; when it is off, nothing is looked
                // up and no entry is cached.
                if (!currentTermUser.UserConfigADAccount)
                {
                    LoggerSimple.LogDebug("Skip AD operation. AD operation is not enabled");
                    return;
                }

                // Stored in the field before any step runs, because addUserToGroup and
                // removeAdGroups build their searches from it.
                domainDirectoryEntry = AdUtil.getDomainDirectoryEntry();
                DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);
                // A missing user is logged but does not set CompletedWithErrors and adds no
                // notification, unlike failures inside the steps.
                if (TermADUser == null)
                {
                    LoggerSimple.LogError("Cannot find user: " + currentTermUser.UserAdData.SAMAccountName + " in AD");
                    return;
                }

                // Steps run in a fixed order and most call CommitChanges themselves, so a failing
                // step is logged and skipped while earlier steps stay saved. Progress reported
                // along the way is 75, 80, 82, 85 and 95, then 90 for the move and attribute
                // steps.
                setAdDescription(TermADUser, currentTermUser);
                setAdNotes(TermADUser, currentTermUser);
                clearAdManager(TermADUser, currentTermUser);
                removeAdGroups(TermADUser, currentTermUser);
                disableAdAccount(TermADUser, currentTermUser);
                resetAdPassword(TermADUser, currentTermUser);

                // The move is skipped when the account is to be deleted. It comes before
                // addUserToGroup, which passes TermADUser.Path, read after the move, to each
                // group.
                moveToTermedOu(TermADUser, currentTermUser);

                addUserToGroup(TermADUser, currentTermUser);

                modifyAdAttrs(TermADUser, currentTermUser);
                setCustomAdAttrs(TermADUser, currentTermUser);

                // Final commit for anything still pending on the entry. It must come before
                // removeAdAccount, because after DeleteTree the user entry can no longer be
                // committed.
                TermADUser.CommitChanges();
                this.addNotificationMessage("AD Operation. Committed changes", currentTermUser);

                // Deletion runs last because every earlier step writes to this same entry.
                removeAdAccount(TermADUser, currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Applies each configured AdAttributeModification in list order and commits after each
        /// one. Values go through MacroManager first; a value is parsed to bool when the
        /// attribute's required type is bool, and is otherwise written as a string. Because one
        /// handler wraps the whole loop, the first failure stops all remaining modifications.
        /// </summary>
        private void modifyAdAttrs(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            if (currentTermUser.adAttribModifications.Count == 0)
            {
                return;
            }
            try
            {
                this.ReportProgress(90);
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Modifying AD attributes");

                foreach (AdAttributeModification mod in currentTermUser.adAttribModifications)
                {
                    string propName = mod.adProperty.ToString();
                    // Macros are expanded before any type conversion, so a bool attribute can take
                    // its value from a macro.
                    string propVal = MacroManager.getInstance().computeMacro(mod.newValue);


                    // Only string and bool are handled; for any other required type the expanded
                    // text stays a string. Boolean.Parse accepts "true" or "false" in any letter
                    // case and throws on other text, which lands in the catch below.
                    Type requiredType = AdUserPropertyHelper.getModifiableAttributeType(mod.adProperty);
                    Object val = propVal;
                    if (requiredType != typeof(string))
                    {
                        if (requiredType == typeof(bool))
                        {
                            val = Boolean.Parse(propVal);
                        }
                    }

                    // Append and Prepend join the new text to the current first value as plain
                    // strings, with no separator. For example, a current value "Sales" with new
                    // value "-old" gives "Sales-old" for Append and "-oldSales" for Prepend. With
                    // no current value, the new value is written alone.
                    if (mod.action == AdAttributeAction.Append || mod.action == AdAttributeAction.Prepend)
                    {
                        PropertyValueCollection existingValues = TermADUser.Properties[propName];
                        if (existingValues != null && existingValues.Count > 0)
                        {
                            string curVal = existingValues[0].ToString();
                            if (mod.action == AdAttributeAction.Append)
                            {
                                val = curVal + (val != null ? val.ToString() : null);
                            }
                            else
                            {
                                // Prepend
                                val = (val != null ? val.ToString() : null) + curVal;
                            }
                        }
                    }

                    // Clear empties the attribute and ignores the computed value, although the
                    // notification below still prints that value.
                    if (mod.action == AdAttributeAction.Clear)
                    {
                        TermADUser.Properties[propName].Clear();
                    }
                    else
                    {
                        TermADUser.Properties[propName].Value = val;
                    }

                    // Committed per modification, so modifications made before a failing one stay
                    // saved.
                    TermADUser.CommitChanges();
                    this.addNotificationMessage("AD Attribution Modification. Set AD attribute \"" + propName + "' field to " + (val != null ? val.ToString() : null), currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD attribute modification failed.", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD attribute modification failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Adds each custom key/value pair, after macro expansion, as an extra value of the
        /// attribute named by the key. Add appends to the attribute's value collection rather than
        /// replacing it. Each entry has its own handler, so a bad entry is only logged and the rest
        /// still run; that inner failure does not set CompletedWithErrors.
        /// </summary>
        private void setCustomAdAttrs(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            // A null dictionary and an empty one both mean there is nothing to do.
            if (currentTermUser.CustomAttrbutes == null || currentTermUser.CustomAttrbutes.Count == 0)
            {
                return;
            }

            try
            {
                this.ReportProgress(90);
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Setting Custom AD attributes");

                foreach (KeyValuePair<string, string> customEntry in currentTermUser.CustomAttrbutes)
                {
                    try
                    {
                        String val = MacroManager.getInstance().computeMacro(customEntry.Value);
                        TermADUser.Properties[customEntry.Key].Add(val);
                        TermADUser.CommitChanges();
                        // The message shows the raw configured value, not the macro-expanded text
                        // that was stored.
                        this.addNotificationMessage("Custom Attributes: Set AD attribute \"" + customEntry.Key + "' field to " + customEntry.Value, currentTermUser);
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed to set custom atttribute", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD custom attribute setting failed.", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD custom attribute setting failed. Error: " + ex.Message, currentTermUser);
            }
        }

        private void moveToTermedOu(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TasksADMoveToTermedOU & !currentTermUser.TasksADRemoveAccount)
                {
                    this.ReportProgress(90);

                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Moving user to domain: " + currentTermUser.EnvConfigADTermDomain);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Moving user to OU: " + currentTermUser.EnvConfigADTermOU);

                    // Only EnvConfigADTermOU forms the target path; the domain value is only
                    // logged above.
                    DirectoryEntry typlDomain = new DirectoryEntry("LDAP://" + currentTermUser.EnvConfigADTermOU);
                    TermADUser.MoveTo(typlDomain);
                    TermADUser.CommitChanges();
                    this.addNotificationMessage("AD Operation. Move user to: " + currentTermUser.EnvConfigADTermOU, currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Move user to termed OU", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Deletes the account and everything beneath it when the removal task is set.
        /// </summary>
        private void removeAdAccount(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TasksADRemoveAccount)
                {
                    this.ReportProgress(99);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Removing AD Account …");
                    // Use the Parent object to commit the change. The TermADUser object has been deleted at that time.
                    DirectoryEntry parentDir = TermADUser.Parent;
                    // DeleteTree removes the object together with any child objects. The parent is
                    // then committed and closed, while the deleted entry stays cached in
                    // userDirectoryEntry.
                    TermADUser.DeleteTree();
                    parentDir.CommitChanges();
                    parentDir.Close();
                    this.addNotificationMessage("AD Operation. Remove account", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Remove AD Account", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Adds the user to each named group, found by common name under the domain entry. Blank
        /// names and the literal "Domain Users" are skipped. Each group has its own handler, so a
        /// failure is logged, flagged in CompletedWithErrors and reported, and the next group is
        /// still tried.
        /// </summary>
        private void addUserToGroup(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            if (currentTermUser.TaskADGroups != null)
            {
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Setting Active Directory groups ");

                foreach (string adGroup in currentTermUser.TaskADGroups)
                {
                    if (!string.IsNullOrWhiteSpace(adGroup) && adGroup != "Domain Users")
                    {
                        try
                        {
                            LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Adding user to Active Directory group: " + adGroup);
                            // The name is escaped before it goes into the filter, so characters
                            // such as parentheses cannot change the filter's structure. FindOne
                            // returns null when no group matches, and the following
                            // GetDirectoryEntry call then throws; the handler below reports that
                            // for this group. If several groups share the cn, FindOne returns one
                            // of them.
                            DirectoryEntry AdGroupDirectoryEntry = new DirectorySearcher(domainDirectoryEntry) { SearchRoot = domainDirectoryEntry, Filter = "(&(objectClass=group)(cn=" + escapeLdapFilterValue(adGroup) + "))", PageSize = 9999999 }.FindOne().GetDirectoryEntry();
                            // The ADSI Add method takes the member's ADsPath, here the user's
                            // current Path.
                            AdGroupDirectoryEntry.Invoke("Add", new object[] { TermADUser.Path.ToString() });
                            AdGroupDirectoryEntry.Close();
                            this.addNotificationMessage("AD Operation. Add  user to group: " + adGroup, currentTermUser);
                        }
                        catch (Exception ex)
                        {
                            LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "ZTerm AD operation failed", ex);
                            IdentConstants.CompletedWithErrors = true;
                            this.addNotificationMessage("AD Operation. Failed to add user to group: " + adGroup + ". Error: " + ex.Message, currentTermUser);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes the characters that are special in an LDAP search filter value as a backslash
        /// plus two hex digits. The backslash is replaced first; if it were replaced later, the
        /// backslashes added by the other replacements would be escaped again. Example: "R&amp;D
        /// (EU)" becomes "R&amp;D \28EU\29". Null or empty input is returned unchanged.
        /// </summary>
        private static string escapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return value.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");
        }

        /// <summary>
        /// Sets the password to the configured reset value through the ADSI SetPassword method. It
        /// needs both the task flag and a non-blank configured password; otherwise it does nothing
        /// and logs nothing.
        /// </summary>
        private void resetAdPassword(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TasksADResetADPassword && !string.IsNullOrWhiteSpace(currentTermUser.EnvConfigADResetPassword))
                {
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Resetting AD Password");
                    TermADUser.Invoke("SetPassword", new object[] { currentTermUser.EnvConfigADResetPassword });
                    TermADUser.CommitChanges();
                    this.addNotificationMessage("AD Operation. Reset  AD password", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Reset AD Password.", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Writes the fixed value 514 to userAccountControl through ADSI Put. Put replaces the
        /// whole attribute value, so whatever flags were set before are not kept.
        /// </summary>
        private void disableAdAccount(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TasksADDisableADAccount)
                {
                    this.ReportProgress(95);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Disable AD Account");
                    TermADUser.Invoke("Put", new object[] { "userAccountControl", 514 });
                    TermADUser.CommitChanges();
                    this.addNotificationMessage("AD Operation. Disable AD account", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Disable AD Account", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Removes every value of the manager attribute and commits at once.
        /// </summary>
        private void clearAdManager(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TasksADClearManager)
                {
                    this.ReportProgress(82);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Setting AD mananger field to null");
                    TermADUser.Properties["manager"].Clear();
                    TermADUser.CommitChanges();
                    this.addNotificationMessage("AD Operation. Set AD manager field to null", currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Clear AD Manager", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Writes the macro-expanded notes into the info attribute. Unless the operation is
        /// "Replace", an existing first value is combined: "Prepend" gives new + ", " + old, and
        /// "Append" gives old + ". " + new. For example, new "Left" and old "Hired" give "Left,
        /// Hired" or "Hired. Left". Any other operation text, or an empty attribute, writes the new
        /// text alone.
        /// </summary>
        private void setAdNotes(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(currentTermUser.TasksADNotes))
                {
                    this.ReportProgress(80);

                    // The log shows the raw configured text; the expanded text is computed on the
                    // next line, and the notification below also reports the raw text.
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Setting AD Notes field to " + currentTermUser.TasksADNotes);
                    string notes = MacroManager.getInstance().computeMacro(currentTermUser.TasksADNotes);

                    if (!"Replace".Equals(currentTermUser.TasksADNotesOperation))
                    {
                        PropertyValueCollection col = TermADUser.Properties["info"];
                        if (col != null && col.Count > 0)
                        {
                            string val = col[0].ToString();
                            if ("Prepend".Equals(currentTermUser.TasksADNotesOperation))
                            {
                                notes = notes + ", " + val;
                            }
                            else if ("Append".Equals(currentTermUser.TasksADNotesOperation))
                            {
                                notes = val + ". " + notes;
                            }
                        }
                    }

                    TermADUser.Properties["info"].Value = notes;
                    TermADUser.CommitChanges();
                    this.addNotificationMessage("AD Operation. Set AD notes field to " + currentTermUser.TasksADNotes, currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Set AD Notes.", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Same combine rules as setAdNotes, applied to the Description attribute; here the logged
        /// value is the macro-expanded one.
        /// </summary>
        private void setAdDescription(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(currentTermUser.TasksADDescription))
                {
                    this.ReportProgress(75);
                    string desc = MacroManager.getInstance().computeMacro(currentTermUser.TasksADDescription);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Setting AD description field to: " + desc);

                    if (!"Replace".Equals(currentTermUser.TasksADDescriptionOperation))
                    {
                        PropertyValueCollection col = TermADUser.Properties["Description"];
                        if (col != null && col.Count > 0)
                        {
                            string val = col[0].ToString();
                            if ("Prepend".Equals(currentTermUser.TasksADDescriptionOperation))
                            {
                                desc = desc + ", " + val;
                            }
                            else if ("Append".Equals(currentTermUser.TasksADDescriptionOperation))
                            {
                                desc = val + ". " + desc;
                            }
                        }
                    }

                    TermADUser.Properties["Description"].Value = desc;
                    TermADUser.CommitChanges();
                    this.addNotificationMessage("AD Operation. Set AD description field to " + currentTermUser.TasksADDescription, currentTermUser);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Set AD description field.", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Removes the user from every group listed in its memberOf values, finding each group by
        /// distinguished name. memberOf does not list the account's primary group, so that
        /// membership is untouched. Per-group failures are only logged: they do not set
        /// CompletedWithErrors or add a notification.
        /// </summary>
        private void removeAdGroups(DirectoryEntry TermADUser, NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.TasksADRemoveGroups)
                {
                    this.ReportProgress(85);
                    LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Removing AD groups …");

                    foreach (string adGroup in TermADUser.Properties["memberOf"])
                    {
                        LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Removing user from group: " + adGroup);

                        try
                        {
                            // When the DN matches nothing, FindOne returns null and
                            // GetDirectoryEntry throws; the inner handler logs that for this group
                            // only.
                            DirectoryEntry groupDirectoryEntry = new DirectorySearcher(domainDirectoryEntry) { SearchRoot = domainDirectoryEntry, Filter = "(distinguishedname=" + escapeLdapFilterValue(adGroup) + ")" }.FindOne().GetDirectoryEntry();
                            groupDirectoryEntry.Invoke("remove", new object[] { TermADUser.Path.ToString() });
                            this.addNotificationMessage("AD Operation. Remove from AD group: " + adGroup, currentTermUser);
                        }
                        catch (Exception ex)
                        {
                            LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Failed to remove user from AD group: " + adGroup, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Remove AD groups", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Writes selected attributes, proxy addresses and group memberships into ExportSettings,
        /// all keyed under the user's sAMAccountName with paths beginning "/ActiveDirectory/". Does
        /// nothing when the AD flag is off or the user is not found.
        /// </summary>
        public void exportAdDataToXml(ExportSettings ExportSettingsInstance, NewTermData currentTermUser)
        {
            try
            {
                if (currentTermUser.UserConfigADAccount)
                {
                    DirectoryEntry ExportUserdirectoryEntry = getUserDirectoryEntry(currentTermUser);
                    // Checks the cached field, which getUserDirectoryEntry has just filled, so it
                    // is null exactly when the local entry is null.
                    if (userDirectoryEntry == null)
                    {
                        return;
                    }

                    // Each name in adExportProperties is exported only if it has a value, and only
                    // its first value is exported.
                    foreach (string name in adExportProperties)
                    {
                        exportAdPropertyToXml(ExportSettingsInstance, ExportUserdirectoryEntry, name, currentTermUser);
                    }

                    // Export proxy addresses
                    PropertyValueCollection proxys = ExportUserdirectoryEntry.Properties["proxyAddresses"];
                    // The count is written before the numbered entries, which start at 1; two
                    // proxy addresses give ProxyAddressCount = 2, then ProxyAddress1 and
                    // ProxyAddress2.
                    int proxyAddressListcount = proxys.Count;
                    ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, "/ActiveDirectory/ProxyAddressCount", proxyAddressListcount);
                    int count = 1;
                    foreach (string proxySmtp in proxys)
                    {
                        string Pname = "/ActiveDirectory/ProxyAddress" + count.ToString();
                        ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, Pname, proxySmtp);
                        count += 1;
                    }

                    // Export group memberships
                    PropertyValueCollection groups = ExportUserdirectoryEntry.Properties["memberOf"];
                    // Groups use the same scheme under different names: GroupsListcount, then
                    // Group1, Group2 and so on, each holding one memberOf value as stored.
                    int GroupListcount = groups.Count;
                    ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, "/ActiveDirectory/GroupsListcount", GroupListcount);
                    int count2 = 1;
                    foreach (string group in groups)
                    {
                        string Gname = "/ActiveDirectory/Group" + count2.ToString();
                        ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, Gname, group);
                        count2 += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "AD operation failed: Export AD Data to XML", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("AD Operation failed. Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Writes the first value of one attribute as text under "/ActiveDirectory/" plus the
        /// attribute name; an attribute with no value writes nothing.
        /// </summary>
        private void exportAdPropertyToXml(ExportSettings ExportSettingsInstance, DirectoryEntry ExportUserdirectoryEntry, string name, NewTermData currentTermUser)
        {
            if (ExportUserdirectoryEntry.Properties[name].Value != null)
            {
                string val = ExportUserdirectoryEntry.Properties[name][0].ToString();
                ExportSettingsInstance.PutSetting(currentTermUser.UserAdData.SAMAccountName, "/ActiveDirectory/" + name, val);
            }
        }

        /// <summary>
        /// Makes the executing user the owner of the folder named in homeDirectory. Only the owner
        /// in the security descriptor changes; the access rules read from the folder are written
        /// back with it. Returns false only when the user is not found, and true when homeDirectory
        /// is unset. Exceptions from reading or writing the access control are not caught here.
        /// </summary>
        public bool takeOwnershipHomeFolder(NewTermData currentTermUser)
        {
            LoggerSimple.LogDebug("Getting Home Directory for: " + currentTermUser.UserAdData.SAMAccountName);
            DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);
            if (TermADUser == null)
            {
                return false;
            }

            if (TermADUser.Properties["homeDirectory"].Value != null)
            {
                string filePath = TermADUser.Properties["homeDirectory"][0].ToString();
                LoggerSimple.LogDebug("Home Directory is: " + filePath);
                LoggerSimple.LogInfo("Taking ownership of: " + filePath);
                LoggerSimple.LogDebug("Taking ownership of: " + filePath);
                // The account name is translated to a security identifier when SetOwner runs, so
                // an unknown account fails there.
                IdentityReference securityIdentifier = new NTAccount(currentTermUser.ExecutingUser);
                DirectoryInfo objDirectoryInfo = new DirectoryInfo(filePath);
                DirectorySecurity objDirectorySecurity = objDirectoryInfo.GetAccessControl();
                objDirectorySecurity.SetOwner(securityIdentifier);
                objDirectoryInfo.SetAccessControl(objDirectorySecurity);
                LoggerSimple.LogDebug(string.Format("Ownership of {0} is taken successfully.", filePath));
                LoggerSimple.LogInfo(string.Format("Ownership of {0} is taken successfully.", filePath));
                this.addNotificationMessage(string.Format("Ownership of {0} is taken successfully.", filePath), currentTermUser);
            }
            else
            {
                LoggerSimple.LogWarn("Home directory is not set on " + currentTermUser.UserAdData.SAMAccountName);
            }
            return true;
        }

        /// <summary>
        /// Same steps as takeOwnershipHomeFolder, applied to the path in profilePath.
        /// </summary>
        public bool takeOwnershipProfileFolder(NewTermData currentTermUser)
        {
            LoggerSimple.LogDebug("Getting Profile Directory for: " + currentTermUser.UserAdData.SAMAccountName);
            DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);
            if (TermADUser == null)
            {
                return false;
            }

            if (TermADUser.Properties["profilePath"].Value != null)
            {
                string filePath = TermADUser.Properties["profilePath"][0].ToString();
                LoggerSimple.LogDebug("Profile Directory is: " + filePath);
                LoggerSimple.LogInfo("Taking ownership of: " + filePath);
                LoggerSimple.LogDebug("Taking ownership of: " + filePath);
                IdentityReference securityIdentifier = new NTAccount(currentTermUser.ExecutingUser);
                DirectoryInfo objDirectoryInfo = new DirectoryInfo(filePath);
                DirectorySecurity objDirectorySecurity = objDirectoryInfo.GetAccessControl();
                objDirectorySecurity.SetOwner(securityIdentifier);
                objDirectoryInfo.SetAccessControl(objDirectorySecurity);
                LoggerSimple.LogDebug(string.Format("Ownership of {0} is taken successfully.", filePath));
                LoggerSimple.LogInfo(string.Format("Ownership of {0} is taken successfully.", filePath));
                this.addNotificationMessage(string.Format("Ownership of {0} is taken successfully.", filePath), currentTermUser);
            }
            else
            {
                LoggerSimple.LogWarn("Profile directory is not set on " + currentTermUser.UserAdData.SAMAccountName);
            }

            return true;
        }

        /// <summary>
        /// Takes ownership of the custom source folder. Unlike copyCustomFolder and
        /// removeCustomFolder, a path without macros is used exactly as configured, with no
        /// sAMAccountName appended. No AD lookup happens unless the path contains '%'. Returns true
        /// on every normal return; failures propagate to the caller.
        /// </summary>
        public bool takeOwnershipCustomFolder(NewTermData currentTermUser)
        {
            string folderpath = null;
            if (currentTermUser.EnvConfigCustomFolderFolerSrctPath.Contains('%'))
            {
                folderpath = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigCustomFolderFolerSrctPath, currentTermUser);
            }

            // resolveUserAttributeFormartMacro returns null when no attribute names are found, so
            // a path with a stray '%' falls back to the configured text.
            if (folderpath == null)
            {
                folderpath = currentTermUser.EnvConfigCustomFolderFolerSrctPath;
            }

            LoggerSimple.LogDebug("Custom Directory is: " + folderpath);

            LoggerSimple.LogInfo("Taking ownership of: " + folderpath);
            LoggerSimple.LogDebug("Taking ownership of: " + folderpath);
            IdentityReference securityIdentifier = new NTAccount(currentTermUser.ExecutingUser);
            DirectoryInfo objDirectoryInfo = new DirectoryInfo(folderpath);
            DirectorySecurity objDirectorySecurity = objDirectoryInfo.GetAccessControl();
            objDirectorySecurity.SetOwner(securityIdentifier);
            objDirectoryInfo.SetAccessControl(objDirectorySecurity);
            LoggerSimple.LogDebug(string.Format("Ownership of {0} is taken successfully.", folderpath));
            LoggerSimple.LogInfo(string.Format("Ownership of {0} is taken successfully.", folderpath));
            this.addNotificationMessage(string.Format("Ownership of {0} is taken successfully.", folderpath), currentTermUser);

            return true;
        }

        /// <summary>
        /// Transfers the profile folder. Returns true when the task is off or the target is blank,
        /// and false when the user is not found or an exception occurs. The source is the
        /// profilePath attribute, and it is handed to Util.DirectoryMove.
        /// </summary>
        public bool copyProfilePath(NewTermData currentTermUser)
        {
            if (!currentTermUser.TaskscheckBoxCopyProfilePathto)
            {
                LoggerSimple.LogDebug("Should not copy profile path. Task is not selected");
                return true;
            }

            if (string.IsNullOrWhiteSpace(currentTermUser.TaskstextBoxCopyProfilePathto))
            {
                // Empty path is invalid. We will do nothing
                return true;
            }

            try
            {
                this.ReportProgress(15);

                String copyToPath = null;
                if (currentTermUser.TaskstextBoxCopyProfilePathto.Contains('%'))
                {
                    copyToPath = resolveUserAttributeFormartMacro(currentTermUser.TaskstextBoxCopyProfilePathto, currentTermUser);
                }

                if (copyToPath == null)
                {
                    copyToPath = currentTermUser.TaskstextBoxCopyProfilePathto + "\\" + currentTermUser.UserAdData.SAMAccountName;
                }

                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: copying profile path to " + copyToPath);

                DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);
                if (TermADUser == null)
                {
                    return false;
                }

                if (TermADUser.Properties["profilePath"].Value != null)
                {
                    string sourcePath = TermADUser.Properties["profilePath"][0].ToString();
                    Util.DirectoryMove(currentTermUser.UserAdData.SAMAccountName /*we need actual username here..not the config*/, sourcePath, copyToPath);
                    LoggerSimple.LogDebug(string.Format("Profile is copied from {0} to {1}", sourcePath, copyToPath));
                    this.addNotificationMessage(string.Format("Profile is copied from {0} to {1}", sourcePath, copyToPath), currentTermUser);
                }
                else
                {
                    LoggerSimple.LogWarn("Profile path is not set on " + currentTermUser.UserAdData.SAMAccountName + ". Data will not be copied.");
                }

                // This second, generic message is added even when profilePath is unset and nothing
                // was transferred.
                this.addNotificationMessage("File Operation: Copy Profile Path", currentTermUser);

                return true;
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Profile path copying failed", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("Profile path copying failed: Error: " + ex.Message, currentTermUser);
                return false;
            }
        }


        /// <summary>
        /// Deletes the folder in profilePath, with all its contents, when the task is selected. An
        /// unset attribute only logs a warning, and failures are reported rather than thrown.
        /// </summary>
        public void removeProfilePath(NewTermData currentTermUser)
        {
            if (!currentTermUser.TaskscheckBoxRemoveProfilePath)
            {
                LoggerSimple.LogDebug("Should not remove profile path. Task is not selected");
                return;
            }

            try
            {
                this.ReportProgress(15);

                DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);
                if (TermADUser == null)
                {
                    return;
                }

                if (TermADUser.Properties["profilePath"].Value != null)
                {
                    string removeFrom = TermADUser.Properties["profilePath"][0].ToString();
                    // Recursive delete, so files and subfolders go too; a missing folder throws
                    // and is reported in the handler.
                    Directory.Delete(removeFrom, true);
                    LoggerSimple.LogDebug(string.Format("Profile path is removed from {0} ", removeFrom));
                    this.addNotificationMessage(string.Format("File Operation: Profile is removed from {0}", removeFrom), currentTermUser);
                }
                else
                {
                    LoggerSimple.LogWarn("Profile path is not set on " + currentTermUser.UserAdData.SAMAccountName + ". Data will not be removed.");
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Profile path removing failed", ex);
                IdentConstants.CompletedWithErrors = true;
                this.addNotificationMessage("Profile path removing failed: Error: " + ex.Message, currentTermUser);
            }
        }

        /// <summary>
        /// Returns the cached user entry and runs the AdUtil lookup only while the cache is empty.
        /// The argument is used only for that first lookup, so later calls return the first user's
        /// entry whatever term data is passed.
        /// </summary>
        private DirectoryEntry getUserDirectoryEntry(NewTermData currentTermUser)
        {
            if (userDirectoryEntry == null)
            {
                // Lazy evaluation
                userDirectoryEntry = AdUtil.getUserDirectoryEntry(currentTermUser.UserAdData);
            }
            return userDirectoryEntry;
        }

        /// <summary>
        /// Copies the homeDirectory folder to the configured destination, into a subfolder named
        /// after the account unless the destination contains macros. Returns true when the task is
        /// off or the copy is done, and false when the user is not found or the copy fails.
        /// </summary>
        public bool copyHomeFolder(NewTermData currentTermUser)
        {
            if (!currentTermUser.TasksFileMoveHomeFolder)
            {
                LoggerSimple.LogDebug("Should not copy home folder. Task is not selected");
                return true;
            }

            try
            {
                this.ReportProgress(15);

                String copyToPath = null;
                if (currentTermUser.EnvConfigFileHomeFolerDestPath.Contains('%'))
                {
                    copyToPath = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigFileHomeFolerDestPath, currentTermUser);
                }
                if (copyToPath == null)
                {
                    copyToPath = currentTermUser.EnvConfigFileHomeFolerDestPath + "\\" + currentTermUser.UserAdData.SAMAccountName;
                }

                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Copying home folderto " + copyToPath);

                DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);
                if (TermADUser == null)
                {
                    return false;
                }

                if (TermADUser.Properties["homeDirectory"].Value != null)
                {
                    string sourcePath = TermADUser.Properties["homeDirectory"][0].ToString();
                    Util.DirectoryCopy(currentTermUser.UserAdData.SAMAccountName, sourcePath, copyToPath, true);
                    LoggerSimple.LogDebug(string.Format("Home folder is copied from {0} to {1}", sourcePath, copyToPath));
                    this.addNotificationMessage(string.Format("Home folder is copied from {0} to {1}", sourcePath, copyToPath), currentTermUser);
                }
                else
                {
                    LoggerSimple.LogWarn("Home directory is not set on " + currentTermUser.UserAdData.SAMAccountName + ". Data will not be copied.");
                }

                // Added in both branches, so it also appears when homeDirectory is unset.
                this.addNotificationMessage("File Operation: Copy Home Folder", currentTermUser);

                return true;
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Home folder copying failed", ex);
                this.addNotificationMessage("Home folder copying failed. Error: " + ex.Message, currentTermUser);
                IdentConstants.CompletedWithErrors = true;
                return false;
            }
        }

        /// <summary>
        /// Copies the custom folder, resolving source and destination separately. Each uses its
        /// macros when it contains '%' and they resolve; otherwise it is the configured path plus
        /// "\" plus the sAMAccountName. No AD entry is read unless a macro needs one.
        /// </summary>
        public bool copyCustomFolder(NewTermData currentTermUser)
        {
            if (!currentTermUser.TasksFileCopyCustomFolder)
            {
                LoggerSimple.LogDebug("Should not copy custom folder. Task is not selected");
                return true;
            }

            try
            {
                this.ReportProgress(15);

                string copyFromPath = null;
                if (currentTermUser.EnvConfigCustomFolderFolerSrctPath.Contains('%'))
                {
                    copyFromPath = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigCustomFolderFolerSrctPath, currentTermUser);
                }
                if (copyFromPath == null)
                {
                    copyFromPath = currentTermUser.EnvConfigCustomFolderFolerSrctPath + "\\" + currentTermUser.UserAdData.SAMAccountName;
                }

                string copyToPath = null;
                if (currentTermUser.EnvConfigCustomFolderFolerDstPath.Contains('%'))
                {
                    copyToPath = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigCustomFolderFolerDstPath, currentTermUser);
                }
                if (copyToPath == null)
                {
                    copyToPath = currentTermUser.EnvConfigCustomFolderFolerDstPath + "\\" + currentTermUser.UserAdData.SAMAccountName;
                }

                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Copying custom folder from: " + copyFromPath + " to: " + copyToPath);
                Util.DirectoryCopy(currentTermUser.UserAdData.SAMAccountName, copyFromPath, copyToPath, true);
                LoggerSimple.LogDebug(string.Format("Custom folder is copied from {0} to {1}", copyFromPath, copyToPath));
                this.addNotificationMessage(string.Format("File Operation: Custom folder is copied from {0} to {1}", copyFromPath, copyToPath), currentTermUser);
                return true;
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Custom folder copying failed", ex);
                this.addNotificationMessage("Cusomt folder copying failed. Error: " + ex.Message, currentTermUser);
                IdentConstants.CompletedWithErrors = true;
                return false;
            }
        }

        /// <summary>
        /// Recursively deletes the same folder that copyCustomFolder uses as its source, resolved
        /// the same way. Called before the copy, it would leave nothing to copy.
        /// </summary>
        public void removeCustomFolder(NewTermData currentTermUser)
        {
            if (!currentTermUser.TasksFileRemoveCustomFolder)
            {
                LoggerSimple.LogDebug("Should not remove custom folder. Task is not selected");
                return;
            }

            try
            {
                this.ReportProgress(15);

                String copyFromPath = null;
                if (currentTermUser.EnvConfigCustomFolderFolerSrctPath.Contains('%'))
                {
                    copyFromPath = resolveUserAttributeFormartMacro(currentTermUser.EnvConfigCustomFolderFolerSrctPath, currentTermUser);
                }
                if (copyFromPath == null)
                {
                    copyFromPath = currentTermUser.EnvConfigCustomFolderFolerSrctPath + "\\" + currentTermUser.UserAdData.SAMAccountName;
                }
                string removeFrom = copyFromPath;
                LoggerSimple.LogInfo(currentTermUser.UserAdData.SAMAccountName, "Info: Removing custom folder: " + removeFrom);
                Directory.Delete(removeFrom, true);
                LoggerSimple.LogDebug(string.Format("Custom folder is removed: {0}", removeFrom));
                this.addNotificationMessage(string.Format("File Operation: Custom folder is removed: {0}", removeFrom), currentTermUser);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Custom folder removing failed", ex);
                this.addNotificationMessage("Cusomt folder removing failed. Error: " + ex.Message, currentTermUser);
                IdentConstants.CompletedWithErrors = true;
            }
        }

        /// <summary>
        /// Builds a path from a format containing attribute macros. Returns null when the format
        /// names no attributes, which callers take as a cue to use their default path. Otherwise it
        /// gathers a value for each name and lets MacroExpander substitute them.
        /// </summary>
        protected string resolveUserAttributeFormartMacro(string vformart, NewTermData currentTermUser)
        {
            string[] usedMacros = MacroExpander.extractAttributeNames(vformart);
            if (usedMacros.Count() == 0)
            {
                return null;
            }
            // Values are kept under the bare name, without the token's (function) and [n] parts,
            // which is the key MacroExpander looks up. Duplicate names simply overwrite the same
            // key. An attribute that is missing makes getAttributeValue throw, which aborts the
            // whole expansion.
            IDictionary<string, string> attributeValueMap = new SortedList<string, string>();
            foreach (string attribName in usedMacros.Select(m => m.Split('(', '[')[0]))
            {
                /* Handle Non AD variables here */

                String val = null;
                // CurrentDate, matched ignoring case, is filled from AdUtil instead of from the
                // directory.
                if ("CurrentDate".Equals(attribName, StringComparison.InvariantCultureIgnoreCase))
                {
                    val = AdUtil.generateCurrentDateString();
                }
                else
                {
                    // Not a non-standard attribute, try to take it as AD attribute
                    val = getAttributeValue(attribName, currentTermUser);
                }

                attributeValueMap[attribName] = val;
            }

            // MacroExpander replaces the tokens in the original format text using the collected
            // values.
            return (new MacroExpander(attributeValueMap)).expandFormatMacro(vformart);
        }

        /// <summary>
        /// Reads one attribute of the cached user entry as text. A known alias is first mapped to
        /// its AdUserProperty name; otherwise the name is used as given. Only the first value of a
        /// multi-valued attribute is returned, and an absent or empty attribute throws, which stops
        /// the whole macro expansion.
        /// </summary>
        private string getAttributeValue(string attribName, NewTermData currentTermUser)
        {
            AdUserProperty alias = AdUserPropertyHelper.getMappedAlias(attribName);
            if (alias != AdUserProperty.NOT_VALID)
            {
                attribName = alias.ToString();
            }

            DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);

            if (TermADUser.Properties.Contains(attribName) && TermADUser.Properties[attribName].Count > 0)
            {
                return TermADUser.Properties[attribName][0].ToString();
            }

            throw new Exception("Invalid AD attribute in Macro format");
        }

        /// <summary>
        /// Recursively deletes the folder in homeDirectory when the task is selected. An unknown
        /// user or an unset attribute is logged, and nothing is deleted.
        /// </summary>
        public void removeHomeFolder(NewTermData currentTermUser)
        {
            if (!currentTermUser.TasksFileRemoveHomeFolder)
            {
                LoggerSimple.LogDebug("Should not remove home folder. Task is not selected");
                return;
            }

            try
            {
                this.ReportProgress(17);
                LoggerSimple.LogDebug("Starting deleting user home directory.");

                DirectoryEntry TermADUser = getUserDirectoryEntry(currentTermUser);
                if (TermADUser == null)
                {
                    LoggerSimple.LogDebug("Home Directory path is null.");
                    return;
                }

                if (TermADUser.Properties["homeDirectory"].Value != null)
                {
                    string removeFrom = TermADUser.Properties["homeDirectory"][0].ToString();
                    LoggerSimple.LogDebug("Deleting Home Directory: " + removeFrom);
                    // Recursive delete; a missing folder throws and is reported below.
                    Directory.Delete(removeFrom, true);
                    LoggerSimple.LogDebug(string.Format("Home folder is removed: {0}", removeFrom));
                    this.addNotificationMessage(string.Format("File Operation: Home folder is removed: {0}", removeFrom), currentTermUser);
                }
                else
                {
                    LoggerSimple.LogWarn("Home directory is not set on " + currentTermUser.UserAdData.SAMAccountName);
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentTermUser.UserAdData.SAMAccountName, "Home folder removing failed", ex);
                this.addNotificationMessage("Home folder removing failed. Error: " + ex.Message, currentTermUser);
                IdentConstants.CompletedWithErrors = true;
            }
        }

        /// <summary>
        /// Releases the two cached entries if they were ever created; neither field is reset to
        /// null afterwards.
        /// </summary>
        public void Dispose()
        {
            if (userDirectoryEntry != null)
            {
                userDirectoryEntry.Dispose();
            }

            if (domainDirectoryEntry != null)
            {
                domainDirectoryEntry.Dispose();
            }

            return;
        }

        /// <summary>
        /// The attributes that exportAdDataToXml exports one by one, each under "/ActiveDirectory/"
        /// plus the name exactly as written here. Multi-valued data such as proxy addresses and
        /// group memberships is exported separately.
        /// </summary>
        private static string[] adExportProperties = new string[] {
        "SamAccountName",
        "displayName",
        "givenName",
        "sn",
        "description",
        "mail",
        "manager",
        "department",
        "employeeID",
        "employeeNumber",
        "homeMDB",
        "homeMTA",
        "mobile",
        "telephoneNumber",
        "title",
        "userPrincipalName",
        "whenCreated",
        "homeDirectory",
        "homeDrive"};

    }
}
