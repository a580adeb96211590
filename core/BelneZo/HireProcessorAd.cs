/*
 * Creates and configures an Active Directory user account from one hire record, and handles the
 * tasks around it: home and profile folders with NTFS permissions, waiting until the account can
 * be seen, and a text summary of the finished account. createAdUser drives the main path. It
 * validates the account names and replaces them if needed, creates the object in the target
 * container, then calls a fixed sequence of setters for password, folders, mail addresses, account
 * flags, manager, photo, groups and every remaining mapped attribute, ending with disableUser,
 * which writes the final userAccountControl value. All steps read the shared hire data in
 * currentHire, and most binds go through getChildDirectoryEntry, so they reach the same domain
 * controller when one is configured. Some setters commit at once, while others only fill the
 * property cache, which the next commit writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using SelvaTor;
using FenroNex.AppCode;

namespace BelneZo
{
    /// <summary>
    /// Keeps one piece of state of its own, the sAMAccountName that createAdUser settles on.
    /// Everything else comes from the hire data, the progress handler and the notification store
    /// passed to the constructor.
    /// </summary>
    public class HireProcessorAd : AbstractAdProcessor
    {
        /// <summary>
        /// Stores the three collaborators that every step relies on. The hire data supplies each
        /// attribute and option, the handler receives the percentages passed to reportProgress, and
        /// the store collects the per-user summary messages and the NewUserCreated flag.
        /// </summary>
        public HireProcessorAd(HireDataAd hireData, HireProgressHandler updateHandler, NotificationMessageStore notificationMessageStore)
            : base(hireData)
        {
            currentHire = hireData;
            ProgressHandler = updateHandler;
            this.notificationMessageStore = notificationMessageStore;
        }

        /// <summary>
        /// Escapes the characters that have meaning inside an LDAP search filter value, writing
        /// each as a backslash and two hex digits. Backslash is replaced first, so the backslashes
        /// added for the later characters are not escaped a second time. For example, "R&amp;D
        /// (EU)*" becomes "R&amp;D \28EU\29\2a". A null input returns null, which then joins the
        /// filter string as nothing.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null)
            {
                return null;
            }

            return value
                .Replace("\\", "\\5c")
                .Replace("*", "\\2a")
                .Replace("(", "\\28")
                .Replace(")", "\\29")
                .Replace("\0", "\\00");
        }

        /// <summary>
        /// Builds a random password at least 16 characters long that contains each of the four
        /// character classes. setPasswordProperties calls it when the default password fails the
        /// domain checks, so the result always passes those same checks.
        /// </summary>
        private static string generateRandomPassword(int minLength)
        {
            // The sets leave out I, O, l, 0 and 1. Together they make a 68-character pool: 24
            // upper, 25 lower, 8 digits and 11 specials.
            const string upper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
            const string lower = "abcdefghijkmnopqrstuvwxyz";
            const string digits = "23456789";
            const string special = "!#$%*+-=?@_";
            string all = upper + lower + digits + special;
            // The length is the larger of 16 and the domain minimum. A minLength of 7 gives 16
            // characters, and a minLength of 20 gives 20. A minLength of 0, from a domain without
            // minPwdLength, also gives 16.
            char[] chars = new char[Math.Max(16, minLength)];
            using (RandomNumberGenerator rng = new RNGCryptoServiceProvider())
            {
                // The first four slots each take one character from a different class, which
                // guarantees upper, lower, digit and special whatever the later random picks turn
                // out to be.
                chars[0] = upper[nextRandomIndex(rng, upper.Length)];
                chars[1] = lower[nextRandomIndex(rng, lower.Length)];
                chars[2] = digits[nextRandomIndex(rng, digits.Length)];
                chars[3] = special[nextRandomIndex(rng, special.Length)];
                for (int i = 4; i < chars.Length; i++)
                {
                    chars[i] = all[nextRandomIndex(rng, all.Length)];
                }
                // A Fisher–Yates shuffle, drawing j from 0..i for each i from the end. It moves
                // the four guaranteed characters away from the fixed front positions, so their
                // places can't be predicted.
                for (int i = chars.Length - 1; i > 0; i--)
                {
                    int j = nextRandomIndex(rng, i + 1);
                    char tmp = chars[i];
                    chars[i] = chars[j];
                    chars[j] = tmp;
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Returns a uniform random index in 0..max-1. It draws 32-bit values and rejects any at or
        /// above limit, the largest multiple of max that fits, so the final modulo has no bias. For
        /// max = 8, uint.MaxValue % 8 is 7, so limit is 4294967288 and only the top 8 values are
        /// redrawn. max must be positive, since 0 would divide by zero. Every caller passes at
        /// least 2.
        /// </summary>
        private static int nextRandomIndex(RandomNumberGenerator rng, int max)
        {
            byte[] buffer = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                // Each pass takes four fresh bytes from the cryptographic generator. The loop
                // repeats only on the rare draw that lands at or above limit.
                rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)max);
        }

        /// <summary>
        /// Holds the attributes that dedicated steps of createAdUser write. The generic loop over
        /// AdPropertyMap skips these eight, so they are not written a second time through
        /// addOrUpdateADProperty.
        /// </summary>
        private static IList<AdUserProperty> processedProperties = new List<AdUserProperty>()
        {
                AdUserProperty.cn,
                AdUserProperty.homeDirectory,
                AdUserProperty.homeDrive,
                AdUserProperty.manager,
                AdUserProperty.sAMAccountName,
                AdUserProperty.c,
                AdUserProperty.proxyAddresses,
                AdUserProperty.memberOf
        };

        /// <summary>
        /// createAdUser sets this field, possibly to the generated replacement name.
        /// setPasswordProperties and setCustomAtributes read it for their messages, so both depend
        /// on being called from inside createAdUser.
        /// </summary>
        private string samAccountName;

        /// <summary>
        /// With allowSameUser false, an existing account with the same sAMAccountName makes the
        /// method switch to the generated names. With allowSameUser true, the existing object is
        /// reused and updated instead. The method throws on a missing sAMAccountName or CN, when
        /// the generated name is also taken, and whenever any setter called below throws. Setters
        /// run in sequence with no rollback, so a failure part way leaves a partly configured
        /// account behind.
        /// </summary>
        public void createAdUser(bool allowSameUser)
        {
            samAccountName = currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName);
            
            LoggerSimple.LogInfo(samAccountName, "Start to create AD user");
            reportProgress(10, "Start to create AD user");
            // Both names are checked before any directory search, because the CN becomes the
            // object's RDN and the sAMAccountName is the lookup key for every later search.
            if (string.IsNullOrWhiteSpace(samAccountName))
            {
                LoggerSimple.LogError("Missing samAccountName for newaccount");
                reportProgress(10, "Missing samAccountName");
                throw new Exception("Trying to create AD account but samAccountName is missing");
            }

            if (string.IsNullOrWhiteSpace(currentHire.getAdPropertyAsString(AdUserProperty.cn)))
            {
                LoggerSimple.LogError("Missing CN for newaccount");
                reportProgress(10, "Missing CN");
                throw new Exception("Trying to create AD account but CNname is missing");
            }

            reportProgress(10, "Domain context: " + currentHire.DomainConfig.DefaultNamingContext);
            // The lookup result decides between three cases: create a new account, reuse the
            // existing one, or rename and then create.
            string existingUserDn = AdUtil.getUserDNFromSamAccountName(samAccountName, currentHire.DomainConfig);
            // Rename case. The warning goes to the summary, then sAMAccountName, CN and
            // userPrincipalName are all replaced with the generated values, so the three stay
            // consistent with each other.
            if (!string.IsNullOrWhiteSpace(existingUserDn) && !allowSameUser)
            {
                string warnMessage = string.Format("Trying to create user with samAccountName: {0} but it already exists: {1}", samAccountName, existingUserDn);
                LoggerSimple.LogWarn(warnMessage);
                notificationMessageStore.getUserStore(CurrentUserName).addSummaryMessage(warnMessage);
                samAccountName = currentHire.SAMAccountName_Generated;
                currentHire.setAdProperty(AdUserProperty.sAMAccountName, samAccountName);
                LoggerSimple.LogDebug("Settin SAMAccountName: " + samAccountName);
                string newCN = currentHire.CN_Generated;
                currentHire.setAdProperty(AdUserProperty.cn, newCN);
                LoggerSimple.LogDebug("Settin CN: " + newCN);
                // userPrincipalName is not in processedProperties, so the generic attribute loop
                // later in this method writes the new UPN to the account.
                currentHire.setAdProperty(AdUserProperty.userPrincipalName, samAccountName + "@" + currentHire.UPN_Generated);
                // Only one retry is made. If the generated sAMAccountName also exists, the method
                // throws before anything is written to the directory.
                if (!string.IsNullOrEmpty(AdUtil.getUserDNFromSamAccountName(samAccountName, currentHire.DomainConfig)))
                {
                    warnMessage = string.Format("Trying to create user with samAccountName: {0} but it already exists.", samAccountName);
                    LoggerSimple.LogError(warnMessage);
                    reportProgress(10, warnMessage);
                    throw new Exception(warnMessage);
                } 
            }

            // The flag is set before the first directory write, so it is already true if any later
            // step throws.
            notificationMessageStore.getUserStore(CurrentUserName).NewUserCreated = true;

            LoggerSimple.LogInfo("DIAG. DefaultNamingContext: " + currentHire.DomainConfig.DefaultNamingContext);

            // child1 binds to the domain root. It supplies the password policy attributes and is
            // the search root for manager and group lookups. Both entries are disposed when
            // createAdUser returns or throws.
            using (DirectoryEntry child1 = getChildDirectoryEntry(currentHire.DomainConfig.DefaultNamingContext))
            {
                // The target container is ADOU when it is not null, and otherwise the domain root.
                // Only null falls back, so an empty ADOU is used as given.
                using (DirectoryEntry newUserDirectoryEntry = getChildDirectoryEntry(currentHire.ADOU == null ? currentHire.DomainConfig.DefaultNamingContext : currentHire.ADOU))
                {
                    LoggerSimple.LogInfo(samAccountName, "Start to add new user to Active Directory: " + newUserDirectoryEntry.Path);
                    // The CN is escaped for use as an RDN value. For example, "Smith, John"
                    // becomes "Smith\, John", so the child name below is "CN=Smith\, John".
                    string cname = normalizeCName(currentHire.getAdPropertyAsString(AdUserProperty.cn));
                    reportProgress(10, "Add user with CN: " + cname + ". samAccountName: " + samAccountName);
                    DirectoryEntry newUser = null;
                    // first check if user exits
                    if (allowSameUser && existingUserDn != null)
                    {
                        newUser = new DirectoryEntry(existingUserDn);
                    }

                    // This runs when no existing entry was taken for reuse. The user object is
                    // created under the chosen container, with class "user".
                    if (newUser == null)
                    {
                        newUser = newUserDirectoryEntry.Children.Add("CN=" + cname, "user");
                    }

                    // This first commit creates the object on the server. Guid, Path, SetPassword
                    // and the later per-attribute commits all need the object to exist.
                    newUser.Properties["samAccountName"].Value = samAccountName;
                    newUser.CommitChanges();

                    LoggerSimple.LogInfo(samAccountName, "Active Directory account created, GUID: " + newUser.Guid.ToString());
                    reportProgress(12, "Setting properties for the new AD user: " + cname);

                    newUser.CommitChanges();

                    // Records the new object's ADSI path on the hire data, for use by code that
                    // works with the hire after creation.
                    currentHire.ldapPath = newUser.Path;

                    reportProgress(12, "Setting password for the new AD user");
                    // The password is set before enableAccount puts userAccountControl, so the
                    // account already has a password when it is enabled.
                    setPasswordProperties(child1, newUser);

                    // Only writes the homeDirectory and homeDrive attributes. The folder itself is
                    // created separately, through setHomeFolderPermission.
                    string homeFolder = setNewUserHomeFolder(newUser);

                    setRemoteDesktopProfile(newUser);

                    setProxyAddress(newUser);

                    // pwdLastSet and accountExpires from this step, and the userAccountControl
                    // from enableAccount, are only placed in the property cache. They reach the
                    // server at the next CommitChanges, made by addOrUpdateADProperty or by the
                    // custom, Unix or extension attribute steps.
                    setAccountInfo(newUser);

                    setAddressInfo(newUser);

                    setRASInfo(newUser);

                    enableAccount(newUser);

                    // The manager is searched under child1, the domain root, so only a manager in
                    // the same domain can be found.
                    setManager(child1, newUser);

                    setPhotoPath(newUser);

                    // Group membership is changed on the group objects themselves. newUser only
                    // supplies its path, so no commit of newUser is needed for this step.
                    setUserGroups(child1, newUser);

                    LoggerSimple.LogInfo(samAccountName, "Checking Active Directory Password Policy ");
                    // Writes every mapped attribute that no dedicated step handles. Each one is
                    // written through addOrUpdateADProperty, which commits at once, so one bad
                    // attribute throws out of createAdUser with the earlier attributes already
                    // saved.
                    foreach (AdUserProperty enumVar in currentHire.AdPropertyMap.Keys)
                    {
                        if (!processedProperties.Contains(enumVar))
                        {
                            string pname = enumVar.ToString();
                            // Enum members can't contain hyphens, so a member named like a_b is
                            // written to the attribute "a-b".
                            pname = pname.Replace('_', '-');

                            // mailNickName has no underscore, so comparing after the replacement
                            // still matches its enum name.
                            if (pname == AdUserProperty.mailNickName.ToString())
                            {
                                continue;
                            }

                            string pvalue = AdUtil.getDataAsString(currentHire.AdPropertyMap, enumVar);
                            // Blank values are skipped, so this loop only sets values and never
                            // clears an attribute on a reused account.
                            if (!string.IsNullOrWhiteSpace(pvalue))
                            {
                                LoggerSimple.LogInfo(samAccountName, string.Format("setting property: {0}={1}", pname, pvalue));
                                addOrUpdateADProperty(newUser, pname, pvalue);
                                reportProgress(20, "Setting AD user property: " + pname + "=" + pvalue);
                            }
                        }
                    }

                    // These three steps run after the generic loop. Each of them uses Add, so it
                    // appends to any value the loop has already written under the same attribute
                    // name.
                    setCustomAtributes(newUser);
                    setUnixAtrributes(newUser);
                    setExtensionAtrributes(newUser);
                    // The additional SMTP address is added only when one is given.
                    // addAdditionalSmtpAddress throws if it can't find the user, which ends
                    // createAdUser before disableUser runs.
                    string aadAddress = currentHire.AdditionalSMTPAddress;

                    if (!string.IsNullOrWhiteSpace(aadAddress))
                    {
                        reportProgress(20, "Setting AD user addtional SMTP address: " + aadAddress);
                        addAdditionalSmtpAddress();
                    }

                    // Runs last, so the userAccountControl value it writes replaces the 512 that
                    // enableAccount set earlier. It binds through the distinguished name, which
                    // the server filled in at the first commit.
                    disableUser((string) newUser.Properties["distinguishedName"].Value);

                    reportProgress(25, "Finished AD user creation");
                }
            }
        }

        /// <summary>
        /// Sets a single-valued attribute and commits at once. Assigning Value replaces all
        /// existing values with this one string. The commit also writes any pending cache changes
        /// from earlier setters that did not commit themselves.
        /// </summary>
        private void addOrUpdateADProperty(DirectoryEntry newUserDirectoryEntry, string pname, string pvalue)
        {
            PropertyValueCollection propertyValueCollection = newUserDirectoryEntry.Properties[pname];
            if (propertyValueCollection == null)
            {
                newUserDirectoryEntry.Properties[pname].Add(pvalue);
            }
            else
            {
                propertyValueCollection.Value = pvalue;
            }

            newUserDirectoryEntry.CommitChanges();
        }

        /// <summary>
        /// Writes six Unix identity attributes, but only when Unix attributes are switched on and a
        /// NIS domain is given. The Unix name is taken from the current sAMAccountName, which is
        /// the generated name after a rename. Values are appended with Add and saved by one commit.
        /// </summary>
        private void setUnixAtrributes(DirectoryEntry dirEntry)
        {
            if (currentHire.AD_Include_Unix_Attr && !string.IsNullOrWhiteSpace(currentHire.AD_Nis_Domain))
            {
                dirEntry.Properties[AdUserProperty.msSFU30NisDomain.ToString()].Add(currentHire.AD_Nis_Domain);
                dirEntry.Properties[AdUserProperty.msSFU30Name.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));
                dirEntry.Properties[AdUserProperty.msSFU30UidNumber.ToString()].Add(currentHire.AD_Nis_UID);
                dirEntry.Properties[AdUserProperty.gidNumber.ToString()].Add(currentHire.AD_Nis_GidNumber);
                dirEntry.Properties[AdUserProperty.loginShell.ToString()].Add(currentHire.AD_Nis_LoginShell);
                dirEntry.Properties[AdUserProperty.unixHomeDirectory.ToString()].Add(currentHire.AD_Nis_Home_Directory);
                dirEntry.CommitChanges();
            }
        }

        /// <summary>
        /// Writes each custom attribute with its own commit. A failing attribute is logged and the
        /// loop goes on to the next one, so one bad name or value doesn't block the rest.
        /// </summary>
        private void setCustomAtributes(DirectoryEntry newUserDirectoryEntry)
        {
            if (currentHire.CustomAttrbutes != null)
            {
                foreach (var keyValuePair in currentHire.CustomAttrbutes)
                {
                    try
                    {
                        object value = keyValuePair.Value;
                        
                        try
                        {
                            // When the helper reports bool, the text is parsed. For example,
                            // "True" or "false" becomes a bool value. For string and every other
                            // reported type, the text is kept as is.
                            var type = AdUserPropertyHelper.getModifiableAttributeType(keyValuePair.Key);
                            if (type == (typeof(string)))
                            {
                            }
                            else if (type == typeof(bool))
                            {
                                value = bool.Parse(keyValuePair.Value);
                            }
                        }
                        catch (Exception)
                        {
                            // Reached when the type lookup throws, or when bool.Parse rejects the
                            // text (for example "yes"). In both cases value stays the original
                            // string and is still written below.
                            LoggerSimple.LogInfo("Adding artribury custom attribute: " + keyValuePair.Key);
                        }

                        // Add appends, so an attribute that already holds values gains another
                        // value rather than being replaced.
                        newUserDirectoryEntry.Properties[keyValuePair.Key].Add(value);
                        newUserDirectoryEntry.CommitChanges();
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(samAccountName, "Failed to set custom atttribute", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Copies each of the fifteen extension attributes that has a non-empty value. The values
        /// are only appended to the cache here and are saved by the single commit at the end.
        /// </summary>
        private void setExtensionAtrributes(DirectoryEntry dirEntry)
        {

            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute1).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute1.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute1));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute10).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute10.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute10));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute11).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute11.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute11));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute12).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute12.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute12));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute13).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute13.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute13));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute14).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute14.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute14));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute15).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute15.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute15));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute2).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute2.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute2));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute3).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute3.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute3));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute4).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute4.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute4));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute5).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute5.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute5));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute6).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute6.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute6));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute7).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute7.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute7));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute8).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute8.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute8));
            }
            if (currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute9).Length > 0)
            {
                dirEntry.Properties[AdUserProperty.extensionAttribute9.ToString()].Add(currentHire.getAdPropertyAsString(AdUserProperty.extensionAttribute9));
            }
            // One commit saves all extension attributes. It also writes any earlier cache changes
            // that are still pending.
            dirEntry.CommitChanges();
        }

        /// <summary>
        /// Puts userAccountControl 512 into the property cache. It is saved by a later commit and
        /// then overwritten by disableUser at the end of createAdUser.
        /// </summary>
        private void enableAccount(DirectoryEntry newUser)
        {
            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory account to Enabled");
            reportProgress(15, "Enable AD user");
            newUser.Invoke("Put", new object[]
            {
                "userAccountControl",
                512
            });
        }

        /// <summary>
        /// Only the exact strings "AllowAccess" and "DenyAccess" change msNPAllowDialin. Any other
        /// non-empty value, or a blank one, leaves the attribute untouched. The value is saved by a
        /// later commit.
        /// </summary>
        private void setRASInfo(DirectoryEntry newUser)
        {
            if (!string.IsNullOrWhiteSpace(currentHire.AD_RAS_Radio))
            {
                if (currentHire.AD_RAS_Radio == "AllowAccess")
                {
                    LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory msNPAllowDialin to TRUE");
                    reportProgress(15, "Setting AD user RAS allowed");
                    newUser.Properties["msNPAllowDialin"].Add(true);
                }

                if (currentHire.AD_RAS_Radio == "DenyAccess")
                {
                    LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory msNPAllowDialin to FALSE");
                    reportProgress(15, "Setting AD user RAS denied");
                    newUser.Properties["msNPAllowDialin"].Add(false);
                }
            }
        }

        /// <summary>
        /// Looks up the two-letter code in the country list and writes the code, the country name
        /// and the numeric code together, so the three attributes agree. An unknown code writes
        /// nothing. Because c is in processedProperties, the raw input is never written as it
        /// stands.
        /// </summary>
        private void setAddressInfo(DirectoryEntry newUser)
        {
            string countryCode = currentHire.getAdPropertyAsString(AdUserProperty.c);
            if (!string.IsNullOrWhiteSpace(countryCode))
            {
                Country countryByTwoDigitCode = CountryList.getCountryByTwoDigitCode(countryCode);
                if (countryByTwoDigitCode != null)
                {
                    reportProgress(15, "Setting AD user address properties");
                    newUser.Properties["c"].Value = new string[]
                    {
                        countryByTwoDigitCode.TwoDigitCode
                    };
                    newUser.Properties["co"].Value = new string[]
                    {
                        countryByTwoDigitCode.Name
                    };
                    // countryCode holds a number, so it is written as an int and not as a string.
                    newUser.Properties["countryCode"].Value = new int[]
                    {
                        countryByTwoDigitCode.CodeNumber
                    };
                }
            }
        }

        /// <summary>
        /// Writes proxyAddresses from the hire data. The values are only appended to the cache and
        /// are saved by a later commit. addAdditionalSmtpAddress may append one more value
        /// afterwards.
        /// </summary>
        private void setProxyAddress(DirectoryEntry newUser)
        {
            string proxyAddresses = currentHire.getAdPropertyAsString(AdUserProperty.proxyAddresses);
            if (!string.IsNullOrWhiteSpace(proxyAddresses) && proxyAddresses != null)
            {
                reportProgress(15, "Setting AD user proxy address");
                PropertyValueCollection proxyAddressProperty = newUser.Properties["proxyAddresses"];
                // Addresses are separated by ";". Empty pieces, such as the one after a trailing
                // ";", are skipped.
                proxyAddressProperty.AddRange(proxyAddresses.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
            }
        }

        /// <summary>
        /// Sets Remote Desktop values through the ADSI object's own properties, using InvokeSet,
        /// and not through the attribute cache. The profile path is set on its own, while the home
        /// directory and drive are set only together.
        /// </summary>
        private void setRemoteDesktopProfile(DirectoryEntry newUser)
        {
            if (!string.IsNullOrWhiteSpace(currentHire.RDPProfilePath))
            {
                newUser.InvokeSet("TerminalServicesProfilePath", new object[]
                {
                    currentHire.RDPProfilePath
                });
            }
            // Both drive and folder must be given. With only one of them, neither is set.
            if (!string.IsNullOrWhiteSpace(currentHire.RDPHomeFolderDrive) && !string.IsNullOrWhiteSpace(currentHire.RDPHomeFolder))
            {
                newUser.InvokeSet("TerminalServicesHomeDirectory", new object[]
                {
                   currentHire.RDPHomeFolder
                });
                newUser.InvokeSet("TerminalServicesHomeDrive", new object[]
                {
                   currentHire.RDPHomeFolderDrive
                });
            }
        }

        /// <summary>
        /// Both changes are only placed in the cache and are saved by a later commit in
        /// createAdUser.
        /// </summary>
        private void setAccountInfo(DirectoryEntry newUser)
        {
            bool mustchangePasswordAtNextLogon = currentHire.MustchangePasswordAtNextLogon;
            if (mustchangePasswordAtNextLogon)
            {
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory pwdLastSet to 0");
                reportProgress(12, "Setting must-change-password flag");
                // A pwdLastSet of 0 is what the log line above describes as the
                // must-change-password setting.
                newUser.Invoke("Put", new object[]
                {
                    "pwdLastSet",
                    0
                });
            }
            if (currentHire.AD_AccountExpiresIsSet)
            {
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory AccountExpires to " + currentHire.AD_AccountExpiresValue.Date.ToString());
                reportProgress(12, "Setting account expiration date");
                // One day is added to the configured value before it is converted. The result is
                // written in file-time ticks, as a decimal string.
                newUser.Properties["accountExpires"].Value = currentHire.AD_AccountExpiresValue.AddDays(1.0).ToFileTimeUtc().ToString();
            }
        }

        /// <summary>
        /// Checks the decrypted default password against the domain's minPwdLength and, when
        /// pwdProperties has the complexity bit set, against the complexity rule. If it fails
        /// either check, a generated password is set and reported in the summary instead.
        /// </summary>
        private void setPasswordProperties(DirectoryEntry child1, DirectoryEntry newUser)
        {
            // Both limits default to 0 when the domain root lacks the attribute. With minPwdLength
            // absent any length passes, and with pwdProperties absent the complexity check is
            // skipped.
            int minPasswordLength = 0;
            int pwdProperties = 0;
            if (child1.Properties.Contains("minPwdLength"))
            {
                minPasswordLength = (int)child1.Properties["minPwdLength"][0];
            }

            if (child1.Properties.Contains("pwdProperties"))
            {
                pwdProperties = (int)child1.Properties["pwdProperties"][0];
            }

            // This is the plain default password. It is either set as it stands or replaced by a
            // generated one below.
            var tmpDefPassword = SelvaTor.Crypto.decrypt(currentHire.DefaultPassword);
            string text = "yes";
            string flag = "yes";
            // "text" records the length result and "flag" the complexity result. Both start as
            // "yes", and each check can only turn one to "no".
            if (tmpDefPassword.Length < minPasswordLength)
            {
                text = "no";
            }

            if ((pwdProperties & 1) == 1)
            {
                int complexityScore = 0;
                string hascapital = "no";
                string haslower = "no";
                string hasnumber = "no";
                string hasSpecial = "no";

                // Each class is found by a separate pass. Anything that isn't a letter or digit
                // counts as special, a space included, and Char.IsUpper and Char.IsLower also
                // accept non-Latin letters.
                foreach (char c in tmpDefPassword)
                {
                    if (Char.IsUpper(c))
                    {
                        hascapital = "yes";
                    }
                }

                foreach (char c in tmpDefPassword)
                {
                    if (Char.IsLower(c))
                    {
                        haslower = "yes";
                    }
                }

                foreach (char c in tmpDefPassword)
                {
                    if (Char.IsDigit(c))
                    {
                        hasnumber = "yes";
                    }
                }

                foreach (char c in tmpDefPassword)
                {
                    if (!Char.IsLetterOrDigit(c))
                    {
                        hasSpecial = "yes";
                    }
                }

                if (hascapital == "yes")
                {
                    complexityScore = (complexityScore + 1);
                }

                if (haslower == "yes")
                {
                    complexityScore = (complexityScore + 1);
                }

                if (hasnumber == "yes")
                {
                    complexityScore = (complexityScore + 1);
                }

                if (hasSpecial == "yes")
                {
                    complexityScore = (complexityScore + 1);
                }

                // At least three of the four classes are needed. For example, "Summer24" has
                // upper, lower and digit, which scores 3 and passes. "summer24" scores 2 and
                // fails.
                if (complexityScore < 3)
                {
                    flag = "no";
                }

                // Under complexity, passwords shorter than six characters fail even when
                // minPwdLength is lower.
                if (tmpDefPassword.Length < 6)
                {
                    flag = "no";
                }
            }

            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Active Directory Password check results - Meet PWD length:" + text + " Meet PWD complexity:" + flag);
            // The non-short-circuit & evaluates both comparisons, which gives the same result as
            // && because both sides are plain bools.
            if (text == "yes" & flag == "yes")
            {
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory password");
                newUser.Invoke("SetPassword", new object[]
                {
                    tmpDefPassword
                });
            }
            else
            {
                LoggerSimple.LogWarn("Password doesn't meet your domain requirements. Password is automatically set to a generated value");
                // The replacement has max(16, minPasswordLength) characters and all four classes,
                // so it passes both checks above. The default password stored in the hire data is
                // left unchanged.
                tmpDefPassword = generateRandomPassword(minPasswordLength);
                // The generated password appears in the user summary message, which is the only
                // place it is reported.
                notificationMessageStore.getUserStore(CurrentUserName).addSummaryMessage("Password doesn't meet your domain requirements. Password for " + samAccountName + " is automatically set to: " + tmpDefPassword);
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory Password");
                newUser.Invoke("SetPassword", new object[]
                {
                    tmpDefPassword
                });
            }
        }

        /// <summary>
        /// Adds the user to each listed group. It tries the local domain first and falls back to a
        /// forest-wide search. Each group runs in its own try, so a failure is reported and the
        /// next group is still processed.
        /// </summary>
        private void setUserGroups(DirectoryEntry child1, DirectoryEntry newUser)
        {
            // allow groups to be csv encoded
            string memberOfString = currentHire.getAdPropertyAsString(AdUserProperty.memberOf);
            if (!string.IsNullOrWhiteSpace(memberOfString))
            {
                // Both ';' and ',' separate entries, so the entries are treated as plain group
                // CNs. A distinguished name would be cut into pieces at its commas. Pieces are not
                // trimmed, so "A; B" gives "A" and " B".
                string[] splitGroups = memberOfString.Split(new char[] { ';', ',' });
                // A non-empty memberOf property replaces any group list already held on the hire
                // data. When memberOf is empty, the existing AdGroups list is used unchanged.
                currentHire.AdGroups = new ArrayList();
                foreach (string g in splitGroups)
                {
                    currentHire.AdGroups.Add(g);
                }
            }

            if (currentHire.AdGroups != null && currentHire.AdGroups.Count > 0)
            {
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory groups ");
                foreach (string selectedgroup in currentHire.AdGroups)
                {
                    // Empty pieces, such as those from "A;;B" or a trailing separator, are skipped
                    // here.
                    if (string.IsNullOrWhiteSpace(selectedgroup))
                        continue;

                    // The match is exact and case-sensitive, so only the literal name "Domain
                    // Users" is skipped.
                    if (selectedgroup == "Domain Users")
                        continue;

                    reportProgress(20, "Add AD user to group: " + selectedgroup);

                    try
                    {
                        LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Adding user to Active Directory group: " + selectedgroup);
                        DirectorySearcher searcher = new DirectorySearcher(child1);
                        searcher.SearchRoot = child1;
                        // Searches the user's domain by cn and takes the first match. If several
                        // groups in the domain share the cn, only one of them is used.
                        searcher.Filter = "(&(objectClass=group)(cn=" + EscapeLdapFilterValue(selectedgroup) + "))";
                        SearchResult groupResult = searcher.FindOne();

                        // No group with that cn in this domain, so the global catalog is tried
                        // instead.
                        if (groupResult == null)
                        {
                            LoggerSimple.LogInfo("Group  " + selectedgroup + " is not in the same domain.");
                            addUserGroupInDifferentDomain(child1, newUser, selectedgroup);
                            continue;
                        }
                        
                        LoggerSimple.LogInfo("Try to add: " + newUser.Path.ToString() + " to group: " + selectedgroup);
                        DirectoryEntry de = groupResult.GetDirectoryEntry();
                        // Membership is changed through the group's ADSI Add method, with the
                        // user's ADSI path. No commit is needed for this call.
                        de.Invoke("Add", new object[]
                        {
                            newUser.Path.ToString()
                        });
                        de.Close();

                        LoggerSimple.LogInfo("User added to group: " + selectedgroup);
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to set groups for user", ex);
                        reportProgress(20, "Failed to add AD user to group: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a group that lives in another domain of the forest. It finds the group through
        /// the global catalog of the forest root, waits for the new user to appear there, then
        /// tries the group's domain controllers one by one until an add succeeds.
        /// </summary>
        private void addUserGroupInDifferentDomain(DirectoryEntry child1, DirectoryEntry newUser, string selectedgroup)
        {
            // this is the case, that the user is a member of a group which is in a different domain
            LoggerSimple.LogInfo("Try to add a user to a group of a differnt domain: " + selectedgroup);

            try
            {
                Forest forest = System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest();
                string rootDomainName = forest.RootDomain.Name;
                string globalCatalogPath = "GC://" + rootDomainName;
                DirectoryEntry ad2 = new DirectoryEntry(globalCatalogPath);

                DirectorySearcher globalCatalogSearcher = new DirectorySearcher(ad2);
                globalCatalogSearcher.SearchRoot = ad2;

                globalCatalogSearcher.Filter = "(&(objectClass=group)(cn=" + EscapeLdapFilterValue(selectedgroup) + "))";
                SearchResult groupResult = globalCatalogSearcher.FindOne();

                // Not found even forest-wide, so the group is logged as invalid and the user stays
                // out of it.
                if (groupResult == null)
                {
                    LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Trying to set group for user, but invalid group name: " + selectedgroup);
                    return;
                }

                DirectoryEntry group = groupResult.GetDirectoryEntry();
                LoggerSimple.LogDebug("Found group: " + group.Path);

                var foundUser = false;
                // Polls the global catalog up to 120 times, 10 seconds apart, so the calling
                // thread can block for about 20 minutes while it waits for the new user to
                // replicate.
                for (int i = 0; i < 120; i++)
                {
                    globalCatalogSearcher = new DirectorySearcher(ad2);
                    globalCatalogSearcher.SearchRoot = ad2;
                    globalCatalogSearcher.Filter = "(&(objectClass=user)(samAccountName=" + EscapeLdapFilterValue(newUser.Properties["samAccountName"].Value as string) + "))";
                    groupResult = globalCatalogSearcher.FindOne();

                    if (groupResult == null)
                    {
                        LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Waiting for the new user to be replicated to GC");
                        reportProgress(20, "Waiting for the new user to be replicated to GC");
                        Thread.Sleep(10*1000);
                        continue;
                    }

                    foundUser = true;
                    reportProgress(20, "Found the new user on GC");
                    break;
                }

                // When the wait runs out, this is only reported. The add attempts below still run.
                if (!foundUser)
                {
                    reportProgress(20, "The new user is not found on GC. No way to add it to group: " + group.Name + " now Please add it manually after replication is complete.");
                    LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "The new user is not found on GC. No way to add it to group: " + group.Name + " now Please add it manually after replication is complete.");
                }

                string groupPath = group.Path.Replace("GC://", "LDAP://");
                string np = (newUser.Properties["distinguishedName"].Value as string);

                LoggerSimple.LogInfo("User path: " + np);

                forest = System.DirectoryServices.ActiveDirectory.Forest.GetCurrentForest();
                // Walks every domain in the forest and every DC in each of them, binding to the
                // group's distinguished name on that DC.
                foreach (Domain d in forest.Domains)
                {
                    LoggerSimple.LogInfo("Domain: " + d.Name);

                    foreach (DomainController dc in d.DomainControllers)
                    {                  
                        LoggerSimple.LogInfo("   DC: " + dc.Name);

                        try
                        {
                            string fullTargetName = string.Format("LDAP://{0}/{1}", dc.Name, group.Properties["distinguishedName"].Value);
                            LoggerSimple.LogInfo("Group path: " + fullTargetName);
                            using (DirectoryEntry ad3 = new DirectoryEntry(fullTargetName))
                            {                      
                                // A DC that doesn't hold the group, or that can't be reached,
                                // throws. The catch below logs it and the next DC is tried.
                                ad3.Invoke("Add", new object[] { newUser.Path.ToString() });
                                ad3.Close();
                            }

                            LoggerSimple.LogInfo("User added to group in different domain: " + selectedgroup);

                            break;
                        }
                        catch (Exception e)
                        {
                            LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to add user to group.", e);
                        }

                    }
                }

                LoggerSimple.LogError("Failed to add the user to group: " + selectedgroup);
                
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to set groups for user", ex);
                reportProgress(20, "Failed to add AD user to group: " + ex.Message);
            }
        }

        private static String ConvertToLdapPath(DirectoryEntry gcEntry)
        {
            var context = new DirectoryContext(DirectoryContextType.Domain, gcEntry.Name);
            Domain domain = Domain.GetDomain(context);
            String pdcName = domain.PdcRoleOwner.Name;
            var ldapPath = "LDAP://" + pdcName + "/" + gcEntry.Name;
            return ldapPath;
        }

        /// <summary>
        /// Reads the image file, normalizes it and puts the same bytes into both photo attributes.
        /// A missing or unreadable file throws out of createAdUser, because nothing here catches
        /// it.
        /// </summary>
        private void setPhotoPath(DirectoryEntry newUser)
        {
            if (!string.IsNullOrWhiteSpace(currentHire.ADPhotoPath))
            {
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory jpegPhoto and thumbnailPhoto to " + currentHire.ADPhotoPath.ToString());
                reportProgress(20, "Setting AD user photo: " + currentHire.ADPhotoPath);
                byte[] imageBytes = ImageTools.normalizeJPegImage(File.ReadAllBytes(currentHire.ADPhotoPath.ToString()));
                newUser.Invoke("Put", new object[]
                {
                    "jpegPhoto",
                    imageBytes
                });
                newUser.Invoke("Put", new object[]
                {
                    "thumbnailPhoto",
                    imageBytes
                });
            }
        }

        /// <summary>
        /// Creates the home folder and grants the user an NTFS permission on it. It returns false
        /// only when creating the folder or setting its ACL throws. An existing folder is left as
        /// it is and the result is true.
        /// </summary>
        public bool setHomeFolderPermission(string HomeDir, string HomeFolderPermission)
        {
            if (!string.IsNullOrWhiteSpace(HomeDir))
            {
                string homeFolderDir = HomeDir;
                if (!System.IO.Directory.Exists(homeFolderDir))
                {
                    try
                    {
                        LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Creating folder " + homeFolderDir);
                        reportProgress(15, "Creating home folder: " + homeFolderDir);
                        DirectoryInfo directoryInfo = System.IO.Directory.CreateDirectory(homeFolderDir);

                        // Only "Modify Access" and "Full Access" add a rule. Any other value
                        // creates the folder without granting the user anything.
                        if (HomeFolderPermission == "Modify Access")
                        {
                            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Modify permission on folder " + homeFolderDir);
                            reportProgress(15, "Setting AD user home folder modify permission");
                            SetFolderACL(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), homeFolderDir, FileSystemRights.Modify);
                        }

                        if (HomeFolderPermission == "Full Access")
                        {
                            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Full permission on folder " + homeFolderDir);
                            reportProgress(15, "Setting AD user home folder full access permission");
                            SetFolderACL(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), homeFolderDir, FileSystemRights.FullControl);
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the failure happened in SetFolderACL, the folder has already been
                        // created and stays in place without the new rule.
                        LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create home directory", ex);
                        reportProgress(15, "Failed to create home folder: " + ex.Message);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the home directory and drive to the cache, where a later commit in createAdUser
        /// saves them. It returns the home directory, which may be empty.
        /// </summary>
        private string setNewUserHomeFolder(DirectoryEntry newUser)
        {
            string homeDir = currentHire.getAdPropertyAsString(AdUserProperty.homeDirectory);
            if (!string.IsNullOrWhiteSpace(homeDir))
            {
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory homedirectory to " + homeDir);
                reportProgress(12, "Setting home folder for the new AD user to: " + homeDir);
                newUser.Properties["homedirectory"].Add(homeDir);
            }
            string homeDrive = currentHire.getAdPropertyAsString(AdUserProperty.homeDrive);
            if (!string.IsNullOrWhiteSpace(homeDrive))
            {
                // Removes a UI control prefix from the stored drive text. For example,
                // "System.Windows.Controls.ComboBoxItem: H:" becomes "H:".
                homeDrive = homeDrive.Replace("System.Windows.Controls.ComboBoxItem: ", "");
                reportProgress(12, "Setting home drive for the new AD user to: " + homeDrive);
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.homeDrive), "Setting Active Directory homedrive to " + homeDrive);
                newUser.Properties["homedrive"].Add(homeDrive);
            }
            return homeDir;
        }

        private string getAdProperty(AdUserProperty adUserProperty)
        {
            return AdUtil.getDataAsString(currentHire.AdPropertyMap, AdUserProperty.userPrincipalName);
        }

        /// <summary>
        /// Looks up the manager by sAMAccountName or display name, turns the result's ADSI path
        /// into a bare distinguished name, and puts that into the manager attribute. If no match is
        /// found, only an error is logged.
        /// </summary>
        private void setManager(DirectoryEntry child1, DirectoryEntry newUser)
        {
            string managerAlias = currentHire.getAdPropertyAsString(AdUserProperty.manager);

            if (!string.IsNullOrWhiteSpace(managerAlias))
            {
                LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Active Directory manager to " + managerAlias);
                reportProgress(20, "Setting AD user manager to: " + managerAlias);
                DirectorySearcher searchADManager = new DirectorySearcher(child1);
                searchADManager.SearchRoot = child1;
                // The filter matches either name form, and FindOne takes the first match. If
                // several users share the display name, only one of them is used.
                searchADManager.Filter = "(&(objectClass=user)(|(SamAccountName=" + EscapeLdapFilterValue(managerAlias) + ")(displayname=" + EscapeLdapFilterValue(managerAlias) +")))";
                searchADManager.PageSize = 9999999;
                SearchResult resultADManager = null;
                resultADManager = searchADManager.FindOne();
                if (resultADManager != null)
                {
                    string managerPath = resultADManager.Path.ToString();
                    if (null != currentHire.DomainConfig && !string.IsNullOrWhiteSpace(currentHire.DomainConfig.DomainController))
                    {
                        managerPath = managerPath.Replace(currentHire.DomainConfig.DomainController + "/", "");
                    }
                    if (currentHire.EnvironmentConfig_AD_DCselection == "SpecifyDC")
                    {
                        // Spaces are removed here as well, matching the way getChildDirectoryEntry
                        // built the path, so the prefix can be found.
                        string target_ES_dc = currentHire.EnvironmentConfig_AD_DC.Replace(" ", "");
                        managerPath = managerPath.Replace(target_ES_dc + "/", "");
                    }
                    managerPath = managerPath.Replace("LDAP://", "");
                    newUser.Invoke("Put", new object[]
                    {
                                    "manager",
                                    managerPath
                    });
                }
                if (resultADManager == null)
                {
                    LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Unable to find Manager in AD. Manager wil not be assigned");
                    reportProgress(20, "Cannot find AD user manager: " + managerAlias);
                }
            }
        }

        /// <summary>
        /// Works like setHomeFolderPermission, but for profilePath. It creates the folder only when
        /// it doesn't exist and applies the configured permission. Failures are logged and reported
        /// rather than thrown.
        /// </summary>
        public void createUserProfileAndSetPermission()
        {
            if (!string.IsNullOrWhiteSpace(currentHire.getAdPropertyAsString(AdUserProperty.profilePath)))
            {
                string userProfilePath = currentHire.getAdPropertyAsString(AdUserProperty.profilePath);
                if (!System.IO.Directory.Exists(userProfilePath))
                {
                    try
                    {
                        LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Creating folder " + userProfilePath);
                        reportProgress(15, "Creating AD user profile folder: " + userProfilePath);
                        DirectoryInfo directoryInfo = System.IO.Directory.CreateDirectory(userProfilePath);

                        if (currentHire.AD_UserProfilePathPermission == "Modify Access")
                        {
                            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Modify permission on folder " + userProfilePath);
                            SetFolderACL(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), userProfilePath, FileSystemRights.Modify);
                        }

                        if (currentHire.AD_UserProfilePathPermission == "Full Access")
                        {
                            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Setting Full permission on folder " + userProfilePath);
                            SetFolderACL(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), userProfilePath, FileSystemRights.FullControl);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Failed to create user profile path.", ex);
                        reportProgress(15, "Failed to create AD user profile folder: " + ex.Message);
                    }
                }
            }
        }

        private DirectoryEntry getChildDirectoryEntry(string cname)
        {
            if (null != currentHire.DomainConfig && !string.IsNullOrWhiteSpace(currentHire.DomainConfig.DomainController))
            {
                return new DirectoryEntry("LDAP://" + currentHire.DomainConfig.DomainController + "/" + cname);
            }
            if (currentHire.EnvironmentConfig_AD_DCselection == "SpecifyDC")
            {
                return new DirectoryEntry("LDAP://" + currentHire.EnvironmentConfig_AD_DC.Replace(" ", "") + "/" + cname);
            }
            return new DirectoryEntry("LDAP://" + cname);
        }

        /// <summary>
        /// Escapes characters that are special in a DN attribute value, so the CN can be used as an
        /// RDN. The input must not be null, which the CN check in createAdUser ensures.
        /// </summary>
        private string normalizeCName(string cname)
        {
            cname = cname.Replace(",", "\\,");
            cname = cname.Replace("#", "\\#");
            cname = cname.Replace("+", "\\+");
            cname = cname.Replace("<", "\\<");
            cname = cname.Replace(">", "\\>");
            cname = cname.Replace(";", "\\;");
            cname = cname.Replace("=", "\\=");
            return cname;
        }

        /// <summary>
        /// Grants the account the given rights on the folder and, through a second, inherit-only
        /// rule, on every subfolder and file below it.
        /// </summary>
        private void SetFolderACL(string accountName, string folderPath, FileSystemRights Rights)
        {
            bool modified;

            // Paths and folders are first explicitly granted access rights. 
            // This means that the access rights can not be inherited 
            // neither to the subfolders nor the associated files. 
            // Select the needed flags 
            InheritanceFlags InheritanceFlagsModeReport = InheritanceFlags.None;
            InheritanceFlagsModeReport = InheritanceFlags.None;

            // Create FileSystemAccessRule for folder  
            FileSystemAccessRule folderRule = new FileSystemAccessRule(accountName, Rights,
                InheritanceFlagsModeReport, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);

            // Access settings for folder
            DirectoryInfo dInfo = new DirectoryInfo(folderPath);

            // Temp variable for the existing access policies 
            DirectorySecurity dSecurity = dInfo.GetAccessControl();

            // Set new policy. Ignore "Inherited" flag. 
            dSecurity.ModifyAccessRule(AccessControlModification.Set, folderRule, out modified);

            // Then the inheritances are specified. In the folder permission settings, ContainerInherit 
            // and ObjectInherit (= access rights inherited also to files) are chosen 
            InheritanceFlags InheritanceFlagsModeReport1 = InheritanceFlags.None;
            InheritanceFlagsModeReport1 = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;

            // Create FileSystemAccessRule for subfolders and files 
            // The InheritanceFlags.OnlyInherit parameter means 
            // that inherited policy doesn't affect the main folder 
            FileSystemAccessRule folderRule1 = new FileSystemAccessRule(accountName, Rights,
                InheritanceFlagsModeReport1, PropagationFlags.InheritOnly, AccessControlType.Allow);

            // This difficult (incomprehensable) set of settings is needed so that paths 
            // will also inherit access rights i.e. be in sync with the structure that was originally set. 
            // The sync is not enabled the traditional way with the setting AccessControlModification.Add. 
            dSecurity.ModifyAccessRule(AccessControlModification.Add, folderRule1, out modified);

            // Set access rules
            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// Polls every 5 seconds until the account can be seen. It returns true as soon as it is
        /// seen, and false after the 35th miss, when counter reaches 36 (about 175 seconds of
        /// sleeping).
        /// </summary>
        public bool waitForUserCreated(string accountName)
        {
            bool userCreated = false;
            int counter = 1;
            do
            {
                var TestIfCanSeeADuser = PreReqCheckTools.CheckifZhireCanSeeADuser(accountName);

                if (TestIfCanSeeADuser)
                {
                    userCreated = true;
                }


                if (!TestIfCanSeeADuser)
                {
                    System.Threading.Thread.Sleep(5000);
                    LoggerSimple.LogInfo(accountName, "Info: waitForUserCreated: AD object NOT found. Sleeping for 5 seconds and will check again. ");
                    counter++;
                }

                // counter only grows on a miss, so a user found on any pass returns true before
                // this limit can apply.
                if (counter >= 36)
                {
                    LoggerSimple.LogError(accountName, "Error: waitForUserCreated waited 3 minutes but user is still not seen: AD object NOT found. Giving up.");

                    return false;
                }


            } while (userCreated == false);

            return userCreated;
        }

        /// <summary>
        /// Does the same as SetFolderACL with FileSystemRights.FullControl fixed: Full Control on
        /// the folder itself, plus an inherit-only rule for its subfolders and files.
        /// </summary>
        private void FolderACLFull1(string accountName, string folderPath)
        {
            FileSystemRights Rights = FileSystemRights.FullControl;


            // Paths and folders are first explicitly granted access rights. This means that the access rights can not be inherited 
            // neither to the subfolders nor the associated files. Select the needed flags 
            bool modified;

            InheritanceFlags InheritanceFlagsModeReport = InheritanceFlags.None;
            InheritanceFlagsModeReport = InheritanceFlags.None;

            // Create FileSystemAccessRule for folder  
            FileSystemAccessRule folderRule = new FileSystemAccessRule(accountName, Rights, InheritanceFlagsModeReport, PropagationFlags.NoPropagateInherit, AccessControlType.Allow);

            // Access settings for folder
            DirectoryInfo dInfo = new DirectoryInfo(folderPath);

            // Temp variable for the existing access policies 
            DirectorySecurity dSecurity = dInfo.GetAccessControl();


            // Set new policy. Ignore "Inherited" flag. 
            dSecurity.ModifyAccessRule(AccessControlModification.Set, folderRule, out modified);


            // Then the inheritances are specified. In the folder permission settings, ContainerInherit 
            // and ObjectInherit (= access rights inherited also to files) are chosen 
            InheritanceFlags InheritanceFlagsModeReport1 = InheritanceFlags.None;
            InheritanceFlagsModeReport1 = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;

            // Create FileSystemAccessRule for subfolders and files 
            // The InheritanceFlags.OnlyInherit parameter means that inherited policy doesn't affect the main folder 
            FileSystemAccessRule folderRule1 = new FileSystemAccessRule(accountName, Rights, InheritanceFlagsModeReport1, PropagationFlags.InheritOnly, AccessControlType.Allow);

            // This difficult (incomprehensable) set of settings is needed so that paths will also inherit access rights i.e. be in sync with the structure that was originally set. The sync is not enabled the traditional way with the setting AccessControlModification.Add. 
            dSecurity.ModifyAccessRule(AccessControlModification.Add, folderRule1, out modified);

            // Set access rules
            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// Writes the final userAccountControl and, when requested, denies the user the right to
        /// change the password. It binds again through getChildDirectoryEntry, using the account's
        /// distinguished name.
        /// </summary>
        private void disableUser(string userDn)
        {
            string target_ES_aduser = currentHire.ADOU;
            using (DirectoryEntry child2 = getChildDirectoryEntry(userDn))
            {
                bool flagDisable = currentHire.AccountDisabled;
                // Only the last Put before the commit takes effect. Disabled gives 514 (512 + 2),
                // enabled gives 512, disabled with password never expires gives 66050 (66048 + 2),
                // and enabled with password never expires gives 66048 (512 + 65536).
                if (flagDisable)
                {
                    reportProgress(20, "Disabling AD user ");
                    child2.Invoke("Put", new object[]
                    {
                        "userAccountControl",
                        514
                    });
                }

                if (!flagDisable)
                {
                    child2.Invoke("Put", new object[]
                    {
                       "userAccountControl",
                       512
                    });
                }

                bool passwordNeverExpires = currentHire.PasswordNeverExpires;
                if (passwordNeverExpires)
                {
                    if (flagDisable)
                    {
                        child2.Invoke("Put", new object[]
                        {
                            "userAccountControl",
                            66050
                        });
                    }
                }
                if (passwordNeverExpires && !flagDisable)
                {
                    child2.Invoke("Put", new object[]
                    {
                        "userAccountControl",
                        66048
                    });
                }

                // This commit saves userAccountControl before any ACL work, so the account flags
                // are kept even if the ACL step throws.
                child2.CommitChanges();

                if (currentHire.UserCannotChangePassword)
                {
                    LoggerSimple.LogInfo("Setting user cannot change password");
                    ActiveDirectorySecurity sec = child2.ObjectSecurity;
                    // The rules include inherited ones, and their identities come back as account
                    // names. That is why Self and everyone are translated to NTAccount below
                    // before they are compared.
                    AuthorizationRuleCollection acl = sec.GetAccessRules(true, true, typeof(NTAccount));
                    IEnumerator rules = acl.GetEnumerator();

                    // The two well-known SIDs are translated once, outside the loop, so every rule
                    // is compared against the same account names.
                    NTAccount Self = (NTAccount)new SecurityIdentifier("S-1-5-10").Translate(typeof(NTAccount));
                    NTAccount everyone = (NTAccount)new SecurityIdentifier("S-1-1-0").Translate(typeof(NTAccount));

                    while (rules.MoveNext())
                    {
                        var ADrule = rules.Current as ActiveDirectoryAccessRule;
                        if (ADrule != null)
                        {
                            // Only rules for this object type are looked at. A Deny rule is added
                            // for Self or everyone only when the ACL already holds a rule of this
                            // object type for that identity.
                            if (ADrule.ObjectType.Equals(Guid.Parse("{AB721A53-1E2F-11D0-9819-00AA0040529B}")))
                            {
                                if (ADrule.IdentityReference.Equals(Self))
                                {
                                    LoggerSimple.LogInfo("Setting self ACE");
                                    ActiveDirectoryAccessRule ace = new ActiveDirectoryAccessRule(Self,
                                    ActiveDirectoryRights.GenericAll,
                                    System.Security.AccessControl.AccessControlType.Deny,
                                    Guid.Parse("{AB721A53-1E2F-11D0-9819-00AA0040529B}"));
                                    // The change goes into the in-memory security descriptor.
                                    // Enumeration goes on safely, because acl is a separate
                                    // collection taken before the loop.
                                    sec.SetAccessRule(ace);
                                }

                                else if (ADrule.IdentityReference.Equals(everyone))
                                {
                                    LoggerSimple.LogInfo("Setting everyone ACE");
                                    ActiveDirectoryAccessRule ace = new ActiveDirectoryAccessRule(everyone,
                                    ActiveDirectoryRights.GenericAll,
                                    System.Security.AccessControl.AccessControlType.Deny,
                                    Guid.Parse("{AB721A53-1E2F-11D0-9819-00AA0040529B}"));
                                    sec.SetAccessRule(ace);
                                }


                            }
                        }
                    }
                    // Writes the changed ObjectSecurity back to the directory.
                    child2.CommitChanges();

                }
            }
        }

        #region Additional SMTP Address - set additional SMTP address
        /// <summary>
        /// Appends one more proxyAddresses value to the user found by sAMAccountName, using the
        /// "smtp:" prefix. It throws when the user can't be found, and the throw ends createAdUser
        /// before disableUser runs.
        /// </summary>
        private void addAdditionalSmtpAddress()
        {

            LoggerSimple.LogInfo(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Info: Exchange: Adding additional SMTP address ");
            DirectoryEntry child1 = getChildDirectoryEntry(currentHire.DomainConfig.DefaultNamingContext);

            DirectorySearcher searcher = new DirectorySearcher(child1);
            searcher.SearchRoot = child1;

            searcher.Filter = "(&(objectClass=user)(samAccountName=" + EscapeLdapFilterValue(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName)) + "))";
            SearchResult mySearchResult = null;
            mySearchResult = searcher.FindOne();
            if (mySearchResult != null)
            {
                string spath = mySearchResult.Path.ToString();
                DirectoryEntry mydir = new DirectoryEntry(spath);
                // Add appends, so the values already written by setProxyAddress stay in place.
                mydir.Properties["proxyAddresses"].Add("smtp:" + currentHire.AdditionalSMTPAddress);
                mydir.CommitChanges();
                mydir.Dispose();
            }
            else
            {
                LoggerSimple.LogError(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName), "Info: Exchange: Unable to find SamAccountname in Active Directory. Additional SMTP address will not be added");
                throw new Exception("Unable to find SamAccountname in Active Directory. Additional SMTP address will not be added");
            }
            child1.Close();
        }
        #endregion

        #region Create Log File from AD Attributes
        /// <summary>
        /// Reads the finished account back from the directory and writes its main attributes and
        /// group names to the user summary log. Attributes without a value are left out.
        /// </summary>
        public void generateUseSummaruAd()
        {
            DirectoryEntry child1 = getChildDirectoryEntry(currentHire.DomainConfig.DefaultNamingContext);
            DirectorySearcher searcher = new DirectorySearcher(child1);
            SearchResult mySearchResult = null;

            searcher.Filter = "(&(objectClass=user)(SamAccountName=" + EscapeLdapFilterValue(currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName)) + "))";
            searcher.PageSize = 999999;
            // CacheResults is false, so the search results are not held in a client-side cache.
            searcher.CacheResults = false;

            mySearchResult = searcher.FindOne();
            if (mySearchResult != null)
            {
                DirectoryEntry mydir = mySearchResult.GetDirectoryEntry();

                if (mydir.Properties["SamAccountName"].Value != null)
                {
                    UserSummaryLogger.Log("SamAccountName: " + mydir.Properties["SamAccountName"][0].ToString());
                }

                if (mydir.Properties["userPrincipalName"].Value != null)
                {
                    UserSummaryLogger.Log("UPNs: " + mydir.Properties["userPrincipalName"][0].ToString());
                }

                if (mydir.Properties["distinguishedName"].Value != null)
                {
                    UserSummaryLogger.Log("DN: " + mydir.Properties["distinguishedName"][0].ToString());
                }

                // The password logged here is always the decrypted default from the hire data,
                // even when setPasswordProperties replaced it. The generated one appears only in
                // the notification summary.
                UserSummaryLogger.Log("Password: " + SelvaTor.Crypto.decrypt(currentHire.DefaultPassword));

                if (mydir.Properties["displayName"].Value != null)
                {
                    UserSummaryLogger.Log("DisplayName: " + mydir.Properties["displayName"][0].ToString());
                }
                if (mydir.Properties["givenName"].Value != null)
                {
                    UserSummaryLogger.Log("Firstname: " + mydir.Properties["givenName"][0].ToString());
                }
                if (mydir.Properties["sn"].Value != null)
                {
                    UserSummaryLogger.Log("Lastname: " + mydir.Properties["sn"][0].ToString());
                }

                if (mydir.Properties["telephonenumber"].Value != null)
                {
                    UserSummaryLogger.Log("Telephone Number: " + mydir.Properties["telephonenumber"][0].ToString());
                }
                    
                if (mydir.Properties["title"].Value != null)
                {
                    UserSummaryLogger.Log("Title: " + mydir.Properties["title"][0].ToString());
                }
                if (mydir.Properties["department"].Value != null)
                {
                    UserSummaryLogger.Log("Department: " + mydir.Properties["department"][0].ToString());
                }

                if (mydir.Properties["homedrive"].Value != null)
                {
                    UserSummaryLogger.Log("Home folder drive: " + mydir.Properties["homedrive"][0].ToString());
                }
                if (mydir.Properties["homedirectory"].Value != null)
                {
                    UserSummaryLogger.Log("Home folder path: " + mydir.Properties["homedirectory"][0].ToString());
                }

                // Each memberOf value is a group DN. It is bound through getChildDirectoryEntry
                // only to read and log the group's cn.
                if (mydir.Properties["memberOf"] != null)
                {
                    CollectionBase mem = (CollectionBase)mydir.Properties["memberOf"];
                    foreach (String path in mem)
                    {
                        DirectoryEntry mp = getChildDirectoryEntry(path);

                        string mp1 = (String)mp.Properties["cn"][0].ToString();
                        UserSummaryLogger.Log("MemberOf : " + mp1);
                    }
                }

            }
            // Reached when the sAMAccountName search found nothing. Only a message is logged and
            // no attributes are written.
            if (mySearchResult == null)
            {
                UserSummaryLogger.Log("User not found in AD: " + currentHire.getAdPropertyAsString(AdUserProperty.sAMAccountName));
            }
        }
        #endregion
    }
}
