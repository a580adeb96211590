/*
 * Holds the in-memory data that a mailbox-termination run and its Office 365 discovery work with.
 * NewTermDataExchange2010 copies task switches and values out of a template dictionary;
 * UserNotificationMessageStore and NotificationMessageStore gather text per user and mail it, with
 * the current log file attached when one can be read. Office365FileStore is a lazily created
 * single instance that fills the Office365Manager single instance from the cache item on first
 * use. Its sync methods call Office365Sync and then write the manager back through toXmlData and
 * the cache manager. parseOffice365Data and toXmlData read and write the same element names, so
 * cached data survives a round trip.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Management.Automation;
using System.Text;
using System.Xml.Linq;
using BelneZo;

namespace SelvaTor
{

    /// <summary>
    /// Flat settings object for the Exchange-side steps of a termination. All of its values come
    /// from one call to setTermDataFromTemplate; until then every bool is false and every string is
    /// null.
    /// </summary>
    public class NewTermDataExchange2010
    {

        public NewTermDataExchange2010()
        {
            // The 15 slots are allocated here because setTermDataFromTemplate fills them by index
            // 0..14 and never resizes the array.
            this.TasksExchange2010ExchangeCustomAttributes = new string[15];
        }
        /// <summary>
        /// Filled by setTermDataFromTemplate with the consecutive resource mailbox names found in
        /// the template.
        /// </summary>
        public ArrayList EnvConfigResourceMailboxList { get; set; }
        public bool TasksExchangeRemoveMobiblePhonePartership { get; set; }
        public bool TasksExchangePerformaRemoteWipe { get; set; }
        public bool TasksExchange2010DisableOutlookWebApp { get; set; }
        public bool TasksExchange2010DisableExchangeActiveSync { get; set; }
        public bool TasksExchange2010DisableMAPI { get; set; }
        public bool TasksExchange2010DisablePOP3 { get; set; }
        public bool TasksExchange2010DisableIMAP4 { get; set; }

        /// <summary>
        /// Slot i holds the template value for custom attribute number i + 1, so slot 0 is
        /// attribute 1 and slot 14 is attribute 15.
        /// </summary>
        public string[] TasksExchange2010ExchangeCustomAttributes { get; set; }

        public string TasksExchange2010MeetingCancelationMessage { get; set; }

        public bool TasksExchange2010CancelMeetings { get; set; }

        public string TasksExchange2010MoveMailboxTo { get; set; }

        public string TasksExchange2010SetOOO { get; set; }

        public bool TasksExchange2010ClearOOO { get; set; }

        public bool TasksExchange2010RemoveCalItems { get; set; }

        public string TasksExchange2010ExchangeUMPIN { get; set; }

        public bool TasksExchange2010ExchangeUMPINExpired { get; set; }

        public string EnvConfigExchange2010Server { get; set; }

        public bool TasksExchangeExportToPST { get; set; }

        public bool TasksExchangeClearAllUsersFromSendOnBehalfPermissions { get; set; }

        public bool TasksExchangeAcceptMessagesOnlyFrom { get; set; }
        public string TasksExchangeAcceptMessagesOnlyFromName { get; set; }
        public bool TasksExchangeHideFromGAL { get; set; }
        public bool TasksExchangeUnHideFromGAL { get; set; }

        public string TasksExchangeGrantFullAccessto { get; set; }
        public bool TasksExchangeGrantFullAccesstoADManager { get; set; }
        public bool TasksExchangeForwardEmailtoADmanager { get; set; }
        public bool TasksExchangeExportArchiveToPST { get; set; }
        public bool TasksExchangeForwardEmailRadio { get; set; }
        public string TasksExchangeForwardEmailto { get; set; }
        public bool TasksExchangeDisableMailbox { get; set; }
        public bool TasksExchangeAutoMapping { get; set; }

        public string TasksExchangeChangeDLOwner { get; set; }
        /// <summary>
        /// Overwrites every property that has a template key, so the object can be reused for
        /// another template. Keys that are plain literals and keys from IdentConstants are looked
        /// up the same way. Missing booleans fall back to the false passed in. What a missing
        /// string key yields is decided by Util.getDataAsString.
        /// TasksExchangeAcceptMessagesOnlyFrom, its name, UnHideFromGAL, ForwardEmailRadio and
        /// AutoMapping are not set here and keep their current values.
        /// </summary>
        public void setTermDataFromTemplate(IDictionary<string, Object> tp)
        {

            TasksExchangeChangeDLOwner = Util.getDataAsString(tp, "TasksExchangeChangeDLOwner");
            TasksExchangeDisableMailbox = Util.getDataAsBool(tp, "TasksExchangeDisableMailbox", false);
            TasksExchangeForwardEmailto = Util.getDataAsString(tp, "TasksExchangeForwardEmailto");
            TasksExchangeRemoveMobiblePhonePartership = Util.getDataAsBool(tp, IdentConstants.TasksExchangeRemoveMobiblePhonePartership, false);
            TasksExchangePerformaRemoteWipe = Util.getDataAsBool(tp, IdentConstants.TasksExchangePerformaRemoteWipe, false);
            TasksExchange2010SetOOO = Util.getDataAsString(tp, "TasksExchange2010SetOOO");
            TasksExchange2010ClearOOO = Util.getDataAsBool(tp, "TasksExchange2010ClearOOO", false);
            TasksExchange2010RemoveCalItems = Util.getDataAsBool(tp, "TasksExchange2010RemoveCalItems", false);

            // The template key here is Exchange2010_Server, not the property name, so a template
            // must use that key to set the server.
            EnvConfigExchange2010Server = Util.getDataAsString(tp, "Exchange2010_Server");
            TasksExchange2010MeetingCancelationMessage = Util.getDataAsString(tp, IdentConstants.TasksExchange2010MeetingCancelationMessage);
            TasksExchange2010CancelMeetings = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010CancelMeetings, false);
            TasksExchange2010MoveMailboxTo = Util.getDataAsString(tp, IdentConstants.TasksExchange2010MoveMailboxTo);

            TasksExchange2010DisableExchangeActiveSync = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableExchangeActiveSync, false);
            TasksExchange2010DisableOutlookWebApp = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableOutlookWebApp, false);
            TasksExchange2010DisableMAPI = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableMAPI, false);
            TasksExchange2010DisablePOP3 = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisablePOP3, false);
            TasksExchange2010DisableIMAP4 = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010DisableIMAP4, false);
            TasksExchangeClearAllUsersFromSendOnBehalfPermissions = Util.getDataAsBool(tp, "TasksExchangeClearAllUsersFromSendOnBehalfPermissions", false);

            // Builds keys by appending the number 1 to 15 to the IdentConstants prefix. If the
            // prefix were P, key P1 goes to slot 0 and key P15 goes to slot 14.
            for (int i = 0; i < 15; i++)
            {
                this.TasksExchange2010ExchangeCustomAttributes[i] = Util.getDataAsString(tp, IdentConstants.TasksExchange2010ExchangeCustomAttribute + (i + 1));
            }
            TasksExchangeHideFromGAL = Util.getDataAsBool(tp, "TasksExchangeHideFromGAL", false);
            TasksExchange2010ExchangeUMPIN = Util.getDataAsString(tp, IdentConstants.TasksExchange2010ExchangeUMPIN);
            TasksExchange2010ExchangeUMPINExpired = Util.getDataAsBool(tp, IdentConstants.TasksExchange2010ExchangeUMPINExpired, false);
            TasksExchangeExportToPST = Util.getDataAsBool(tp, "TasksExchangeExportToPST", false);
            TasksExchangeGrantFullAccessto = Util.getDataAsString(tp, "TasksExchangeGrantFullAccessto");
            TasksExchangeForwardEmailtoADmanager = Util.getDataAsBool(tp, "TasksExchangeForwardEmailtoADmanager", false);
            TasksExchangeGrantFullAccesstoADManager = Util.getDataAsBool(tp, "TasksExchangeGrantFullAccesstoADManager", false);
            TasksExchangeExportArchiveToPST = Util.getDataAsBool(tp, "TasksExchangeExportArchiveToPST", false);

            // Reads keys formed from the ResourceMailboxes prefix plus 0, 1, 2 and so on. It stops
            // at the first key whose value is null, empty or blank. For example, with values at 0,
            // 1 and 3 only the first two are collected, because the blank value at 2 ends the
            // loop.
            ArrayList resourceMbxList = new ArrayList();
            for (int i = 0; ; i++)
            {
                string mbx = Util.getDataAsString(tp, IdentConstants.ResourceMailboxes + i);
                if (String.IsNullOrWhiteSpace(mbx))
                {
                    break;
                }
                resourceMbxList.Add(mbx);
            }
            // A new list is assigned, so any names from a previous call are replaced, not added
            // to.
            this.EnvConfigResourceMailboxList = resourceMbxList;
        }
    }


    /// <summary>
    /// Per-user text buffers. The notification text holds every message, while the summary text
    /// holds only the messages added through addSummaryMessage. Each entry ends with CRLF.
    /// </summary>
    public class UserNotificationMessageStore
    {

        /// <summary>
        /// Read by the getAll methods of NotificationMessageStore to filter to users created in
        /// this run when newUserOnly is true.
        /// </summary>
        public bool NewUserCreated { get; set; }
        private StringBuilder notificationMessage = new StringBuilder();
        private StringBuilder summaryMessage = new StringBuilder();
        /// <summary>
        /// Adds to the notification text only. Summary messages also come through here, so the
        /// notification text keeps every message in call order.
        /// </summary>
        public void addNotificationMessage(string message)
        {
            notificationMessage.Append(message);
            notificationMessage.Append("\r\n");
        }

        public string getNotificationMessage()
        {
            return this.notificationMessage.ToString();
        }

        /// <summary>
        /// Logs the message at debug level and then writes it to both buffers. For example,
        /// addNotificationMessage("a") followed by addSummaryMessage("b") leaves the notification
        /// text as "a\r\nb\r\n" and the summary text as "b\r\n".
        /// </summary>
        public void addSummaryMessage(string message)
        {

            LoggerSimple.LogDebug("Notification message: " + message);
            this.summaryMessage.Append(message);
            this.summaryMessage.Append("\r\n");
            addNotificationMessage(message);
        }

        public string getSummaryMessage()
        {
            return this.summaryMessage.ToString();
        }


    }

    /// <summary>
    /// Groups message stores by user name. Because the backing map is a SortedList, the getAll
    /// methods join the users in key order from the default string comparer, not in the order they
    /// were added.
    /// </summary>
    public class NotificationMessageStore
    {
        private IDictionary<string, UserNotificationMessageStore> userNotificationStores = new SortedList<string, UserNotificationMessageStore>();

        /// <summary>
        /// Get-or-create. The first request for a name makes an empty store and registers it, and
        /// later requests for the same name return that same instance. A null name throws from the
        /// dictionary lookup.
        /// </summary>
        public UserNotificationMessageStore getUserStore(string userName)
        {
            UserNotificationMessageStore store = null;
            if (userNotificationStores.ContainsKey(userName))
            {
                store = userNotificationStores[userName];
            }
            else
            {
                store = new UserNotificationMessageStore();
                userNotificationStores[userName] = store;
            }
            return store;
        }

        /// <summary>
        /// Same as the four-argument overload with no attachment text, so the log file is attached
        /// when it can be read.
        /// </summary>
        public void sendNotification(string[] emails, string subject, string body)
        {
            sendNotification(emails, subject, body, null);
        }

        /// <summary>
        /// Reads the whole current log file first. A read failure is not thrown; its message is
        /// appended to the body instead. The attachment depends on what was read. With no log bytes
        /// the mail goes out with no attachment, even when attachFileText is given. With log bytes
        /// and non-blank attachFileText, that text is sent as summary.txt in UTF-8. Otherwise the
        /// log file bytes are attached under the log's file name.
        /// </summary>
        public void sendNotification(string[] emails, string subject, string body, string attachFileText)
        {

            string logFile = LoggerSimple.getCurrentLogFilePath();
            byte[] logFileData = null;
            if (!string.IsNullOrWhiteSpace(logFile))
            {
                try
                {
                    logFileData = System.IO.File.ReadAllBytes(logFile);
                }
                catch (Exception e)
                {
                    body = body + "\r\n----Failed to attch log file. " + e.Message;
                }
            }

            SmtpBralafen smtp = SmtpBralafen.getSmtpSetting();

            // A missing SMTP setting or a null server name turns the call into a debug log entry.
            // Send failures are logged as errors and not rethrown, so callers never see a mail
            // failure.
            if (smtp != null && smtp.SmtpServer != null)
            {
                try
                {
                    if (logFileData == null)
                    {
                        smtp.sendMail(emails, subject, body);
                    }
                    else if (!string.IsNullOrWhiteSpace(attachFileText))
                    {

                        smtp.sendMail(emails, subject, body, "summary.txt", System.Text.Encoding.UTF8.GetBytes(attachFileText), "text/plain");
                    }
                    else
                    {
                        smtp.sendMail(emails, subject, body, System.IO.Path.GetFileName(logFile), logFileData, "text/plain");
                    }
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError("EMail notification failed: " + e.Message);
                }

            }
            else
            {
                LoggerSimple.LogDebug("SMTP is not configured. No notification will be sent");
            }
        }

        /// <summary>
        /// Joins the full notification text of the selected users in sorted key order. When
        /// newUserOnly is true, stores whose NewUserCreated is false are skipped; an empty map
        /// gives an empty string.
        /// </summary>
        public string getAllNotificationMessages(bool newUserOnly)
        {
            StringBuilder b = new StringBuilder();
            foreach (UserNotificationMessageStore s in userNotificationStores.Values)
            {
                if (newUserOnly)
                {
                    if (s.NewUserCreated)
                    {
                        b.Append(s.getNotificationMessage());
                    }
                }
                else
                {
                    b.Append(s.getNotificationMessage());
                }

            }
            return b.ToString();
        }

        /// <summary>
        /// Same selection and order as getAllNotificationMessages, but joins only the summary text
        /// of each store.
        /// </summary>
        public string getAllSummaryMessage(bool newUserOnly)
        {
            StringBuilder b = new StringBuilder();
            foreach (UserNotificationMessageStore s in userNotificationStores.Values)
            {
                if (newUserOnly)
                {
                    if (s.NewUserCreated)
                    {
                        b.Append(s.getSummaryMessage());
                    }
                }
                else
                {
                    b.Append(s.getSummaryMessage());
                }

            }
            return b.ToString();
        }
    }

    /// <summary>
    /// Lazily created single instance that ties Office365Manager to the cache. The constructor
    /// loads the cached data, so the first getInstance call fills the manager. Each sync method
    /// writes the manager back with save. The instance check is not locked.
    /// </summary>
    public class Office365FileStore : Office365Store
    {
        private static Office365FileStore s_instance = null;

        public static Office365FileStore getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new Office365FileStore();
            }
            return s_instance;
        }


        /// <summary>
        /// Re-entry guard for syncOffice365Data. A call that finds it set returns at once without
        /// syncing.
        /// </summary>
        private bool discoveryRunning = false;
        /// <summary>
        /// Set only by syncOffice365UPN after its sync and save return, and read by
        /// isDiscoveryUPNRun.
        /// </summary>
        private bool discoveredUPN = false;


        /// <summary>
        /// Starts at tick 0, so the first isDiscoveryRun check in auto mode sees a gap of far more
        /// than 24 hours.
        /// </summary>
        private DateTime lastDiscoveryTime = new DateTime(0);


        private Office365FileStore()
        {
            load();
        }

        /// <summary>
        /// Reads the cached XML and hands it to Office365Manager.parseOffice365Data. A missing or
        /// blank cache item leaves the manager unchanged. Parse errors, such as malformed XML or a
        /// SKU entry missing a unit count, are logged and not thrown.
        /// </summary>
        public void load()
        {
            try
            {
                CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHED_OFFICE365_DATA);
                if (ci != null && !string.IsNullOrWhiteSpace(ci.Value))
                {
                    Office365Manager.getInstance().parseOffice365Data(ci.Value);
                }

            }
            catch (Exception e)
            {
                LoggerSimple.LogError("CAche", "Failed to load Office 365 cache data", e);
            }


        }

        /// <summary>
        /// Replaces the manager's office list with what Office365Sync returns and then saves. If
        /// the sync throws, the exception is passed on and save is skipped.
        /// </summary>
        public void syncOffice365Offices()
        {
            Office365Sync sync = Office365Sync.getInstance();
            try
            {
                IList<ADOffice> offices = sync.getAllOffices();
                Office365Manager.getInstance().Offices = offices;

            }
            catch (Exception e)
            {
                throw e;
            }
            save();
        }

        /// <summary>
        /// Builds the XML from the manager and stores it in the cache manager under the same key
        /// that load reads, then asks the cache manager to persist. Blank XML returns without
        /// touching the cache. Any failure is logged only, so callers cannot tell that a save
        /// failed.
        /// </summary>
        public void save()
        {
            try
            {
                string data = Office365Manager.getInstance().toXmlData();
                if (string.IsNullOrWhiteSpace(data))
                {
                    return;
                }
                CacheItem ci = new CacheItem(IdentConstants.CACHED_OFFICE365_DATA, data);
                CacheManager.getInstance().addCacheItem(ci);

                CacheManager.getInstance().save();

            }
            catch (Exception e)
            {
                LoggerSimple.LogError("CAche", "Failed to save Office 365 cache data", e);
            }
        }

        /// <summary>
        /// In auto mode this returns true only when no forced run is pending on DiscoveryManager
        /// and the last syncOffice365Data call started less than 24 hours ago. For example, a start
        /// 5 hours ago with no force gives true, while 30 hours ago gives false. Outside auto mode
        /// it always returns true.
        /// </summary>
        public bool isDiscoveryRun()
        {
            if (PersistSetting.getInstance().isDiscoveryInAutoMode())
            {
                return !DiscoveryManager.getInstance().ForceDiscoveryRun && DateTime.Now.Subtract(lastDiscoveryTime).TotalHours < 24;

            }
            else
            {
                return true;
            }
        }


        public bool isDiscoveryUPNRun()
        {
            return discoveredUPN == true;
        }

        /// <summary>
        /// The flag is set after the UPN sync and the save return. A sync exception is rethrown
        /// before save, so the flag stays false.
        /// </summary>
        public void syncOffice365UPN()
        {
            Office365Sync sync = Office365Sync.getInstance();
            try
            {
                sync.syncUPNs();

            }
            catch (Exception e)
            {
                throw e;
            }
            save();
            this.discoveredUPN = true;
        }

        /// <summary>
        /// Syncs the account SKU ids and saves. An exception from the sync is rethrown and save is
        /// skipped.
        /// </summary>
        public void syncOffice365Sku()
        {
            Office365Sync sync = Office365Sync.getInstance();
            try
            {
                sync.syncAccountSkuId();

            }
            catch (Exception e)
            {
                throw e;
            }
            save();

        }


        /// <summary>
        /// Passes the search straight to Office365Sync; nothing is read from or written to the
        /// cache.
        /// </summary>
        public IList<string> findOffice365Groups(string gname)
        {
            Office365Sync sync = Office365Sync.getInstance();
            return sync.findOffice365Groups(gname);
        }

        /// <summary>
        /// Full discovery: UPNs, then SKU ids, then mailboxes. It saves after each step, so partial
        /// progress reaches the cache. lastDiscoveryTime is set before any step runs, so a failed
        /// run still counts as the last discovery for isDiscoveryRun. The force argument is not
        /// read here.
        /// </summary>
        public void syncOffice365Data(bool force)
        {
            if (discoveryRunning)
            {
                return;
            }
            discoveryRunning = true;
            lastDiscoveryTime = DateTime.Now;
            Office365Sync sync = Office365Sync.getInstance();
            // A failure here or in the SKU step clears the guard by hand and rethrows, and the
            // later steps do not run.
            try
            {
                sync.syncUPNs();
                save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "UPN sync failed", e);
                discoveryRunning = false;
                throw;
            }
            try
            {
                sync.syncAccountSkuId();
                save();
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "Accound sku id sync failed", e);
                discoveryRunning = false;
                throw;

            }

            // Here the finally block clears the guard whether or not the mailbox sync throws.
            try
            {
                sync.syncExchangeMailboxes();

            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Office365", "Exchange mailbox sync failed", e);
                throw;
                
            }
            finally
            {
                discoveryRunning = false;
            }

            // Reached only when all three steps succeeded.
            save();


        }

        public System.ComponentModel.BackgroundWorker Worker { get; set; }


    }

    /// <summary>
    /// One account SKU with its unit counts and service plan names. The string conversion yields
    /// the SKU id.
    /// </summary>
    public class Office365Sku
    {
        public Office365Sku(string accountSkuId, int activeUnits, int comsumedUnit)
        {
            this.AccountSkuId = accountSkuId;
            this.ActiveUnits = activeUnits;
            this.ComsumedUnit = comsumedUnit;
            // Starts empty so toXmlData can join the plans even for a SKU that has none.
            this.ServicePlans = new List<string>();
        }

        public string AccountSkuId { get; set; }
        public string AccountSkuUser { get; set; }
        public int ActiveUnits { get; set; }
        public int ComsumedUnit { get; set; }
        public IList<string> ServicePlans { get; set; }

        public override string ToString()
        {
            return this.AccountSkuId;
        }

    }
    /// <summary>
    /// Lazily created single instance that holds the discovered Office 365 data in memory. The
    /// instance check is not locked. The constructor creates every collection except Offices, so
    /// toXmlData can run before any parse.
    /// </summary>
    public class Office365Manager
    {
        private static Office365Manager s_instance = null;
        public IList<ADOffice> Offices { get; set; }


        public static Office365Manager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new Office365Manager();
            }
            return s_instance;
        }

        private Office365Manager()
        {
            Office365AdPolicies = new BlockingCollection<string>();
            AccountSkuIds = new BlockingCollection<Office365Sku>();

            Mailboxes = new List<string>();
            AddressBookPolicies = new BlockingCollection<string>();
            RetionPolicies = new BlockingCollection<String>();
            UPNs = new BlockingCollection<String>();
            CustomAttributes = new BlockingCollection<string>();

        }

        public string Office365UserID { get; set; }
        public string Office365Password { get; set; }

        public BlockingCollection<string> Office365AdPolicies { get; set; }

        /// <summary>
        /// Rebuilds each collection from the matching child element of the XML. A missing section
        /// leaves that collection empty, not stale. Offices is the one exception: it is replaced
        /// only when its element exists. The unit counts use explicit int casts on XElement, so a
        /// SKU entry missing either count throws, and the collections assigned so far stay
        /// assigned.
        /// </summary>
        public void parseOffice365Data(string data)
        {
            XElement root = XElement.Parse(data);
            this.Office365UserID = (string)root.Element(IdentConstants.UserName);
            this.Office365Password = (string)root.Element(IdentConstants.Password);
            this.Office365AdPolicies = new BlockingCollection<string>();
            XElement policyElement = root.Element(IdentConstants.CACHED_Office365_AD_POLICIES);
            if (policyElement != null)
            {
                foreach (XElement l in policyElement.Elements(IdentConstants.CACHED_Office365_AD_POLICY))
                {
                    this.Office365AdPolicies.Add((string)l);
                }
            }
            this.Mailboxes = new List<string>();
            policyElement = root.Element(IdentConstants.CACHED_Office365_MAILBOXES);
            if (policyElement != null)
            {
                foreach (XElement l in policyElement.Elements(IdentConstants.CACHED_Office365_MAILBOX))
                {
                    this.Mailboxes.Add((string)l);
                }

            }
            this.CustomAttributes = new BlockingCollection<string>();
            policyElement = root.Element(IdentConstants.CACHED_Office365_CUSTOM_ATTRS);
            if (policyElement != null)
            {
                foreach (XElement l in policyElement.Elements(IdentConstants.CACHED_Office365_CUSTOM_ATTR))
                {
                    this.CustomAttributes.Add((string)l);
                }

            }
            this.RetionPolicies = new BlockingCollection<string>();
            policyElement = root.Element(IdentConstants.CACHED_Office365_RETION_POLICIES);
            if (policyElement != null)
            {
                foreach (XElement l in policyElement.Elements(IdentConstants.CACHED_Office365_RETION_POLICY))
                {
                    this.RetionPolicies.Add((string)l);
                }
            }
            this.UPNs = new BlockingCollection<string>();
            policyElement = root.Element(IdentConstants.CACHED_Office365_UPNS);
            if (policyElement != null)
            {
                foreach (XElement l in policyElement.Elements(IdentConstants.CACHED_Office365_UPN))
                {
                    this.UPNs.Add((string)l);
                }

            }
            this.AccountSkuIds = new BlockingCollection<Office365Sku>();
            policyElement = root.Element(IdentConstants.CACHED_Office365_SKUIDS);
            if (policyElement != null)
            {
                foreach (XElement l in policyElement.Elements(IdentConstants.CACHED_Office365_SKUID))
                {
                   Office365Sku sku = new Office365Sku((string)l.Element(IdentConstants.CACHED_Office365_SKU_ACCOUT_ID), (int)l.Element(IdentConstants.CACHED_Office365_SKU_ACTIVE_UNITS), (int)l.Element(IdentConstants.CACHED_Office365_SKU_COMSUMED_UNITS));
                    sku.AccountSkuUser = (string)l.Element(IdentConstants.CACHED_Office365_SKU_ACCOUT_USER);
                    // A SKU whose plan element is missing or blank keeps the empty list made by
                    // its constructor.
                    string planStr = (string)l.Element(IdentConstants.CACHED_Office365_SKU_SERVICE_PLAN);
                    if (!string.IsNullOrWhiteSpace(planStr))
                    {
                        sku.ServicePlans = Util.toList(planStr).ToArray();
                    }
                    this.AccountSkuIds.Add(sku);

                }

            }

            // The office section holds its data as element text that AdUtil parses, matching how
            // toXmlData writes it through AdUtil.officesToXmlString.
            policyElement = root.Element(IdentConstants.CACHED_OFFICES365);
            if (policyElement != null)
            {
                this.Offices = AdUtil.parseOfficeData(policyElement.Value);
            }

        }

        /// <summary>
        /// Writes the same element names that parseOffice365Data reads, in a fixed order:
        /// credentials, AD policies, mailboxes, custom attributes, retention policies, UPNs,
        /// offices, then SKUs. The AddressBookPolicies collection is not written.
        /// </summary>
        public string toXmlData()
        {
            XElement root = new XElement(IdentConstants.CACHED_OFFICE365_DATA);
            root.Add(new XElement(IdentConstants.UserName, Office365UserID));
            root.Add(new XElement(IdentConstants.Password, Office365Password));
            XElement policyElement = new XElement(IdentConstants.CACHED_Office365_AD_POLICIES);
            foreach (string policy in this.Office365AdPolicies)
            {
                policyElement.Add(new XElement(IdentConstants.CACHED_Office365_AD_POLICY, policy));
            }
            root.Add(policyElement);

            policyElement = new XElement(IdentConstants.CACHED_Office365_MAILBOXES);
            foreach (string mb in this.Mailboxes)
            {
                policyElement.Add(new XElement(IdentConstants.CACHED_Office365_MAILBOX, mb));
            }
            root.Add(policyElement);

            policyElement = new XElement(IdentConstants.CACHED_Office365_CUSTOM_ATTRS);
            foreach (string customAttr in this.CustomAttributes)
            {
                policyElement.Add(new XElement(IdentConstants.CACHED_Office365_CUSTOM_ATTR, customAttr));
            }
            root.Add(policyElement);

            policyElement = new XElement(IdentConstants.CACHED_Office365_RETION_POLICIES);
            foreach (string mb in this.RetionPolicies)
            {
                policyElement.Add(new XElement(IdentConstants.CACHED_Office365_RETION_POLICY, mb));
            }
            root.Add(policyElement);

            policyElement = new XElement(IdentConstants.CACHED_Office365_UPNS);
            foreach (string mb in this.UPNs)
            {
                policyElement.Add(new XElement(IdentConstants.CACHED_Office365_UPN, mb));
            }
            root.Add(policyElement);


            if (this.Offices != null)
            {
                policyElement = new XElement(IdentConstants.CACHED_OFFICES365, AdUtil.officesToXmlString(this.Offices));
            }
            root.Add(policyElement);

            policyElement = new XElement(IdentConstants.CACHED_Office365_SKUIDS);
            foreach (Office365Sku mb in this.AccountSkuIds)
            {
                // Each SKU child element is added to the list element before it is filled; because
                // XElement children are added by reference, the later Add calls still show up in
                // the output.
                XElement skuElement = new XElement(IdentConstants.CACHED_Office365_SKUID);
                policyElement.Add(skuElement);
                skuElement.Add(new XElement(IdentConstants.CACHED_Office365_SKU_ACCOUT_ID, mb.AccountSkuId));
                skuElement.Add(new XElement(IdentConstants.CACHED_Office365_SKU_ACCOUT_USER, mb.AccountSkuUser));
                skuElement.Add(new XElement(IdentConstants.CACHED_Office365_SKU_ACTIVE_UNITS, mb.ActiveUnits));
                skuElement.Add(new XElement(IdentConstants.CACHED_Office365_SKU_COMSUMED_UNITS, mb.ComsumedUnit));
                // The plan names are joined into one string by Util.toCSString, and
                // parseOffice365Data splits them back with Util.toList.
                XElement planEle = new XElement(IdentConstants.CACHED_Office365_SKU_SERVICE_PLAN, Util.toCSString(mb.ServicePlans));
                skuElement.Add(planEle);
            }
            root.Add(policyElement);

            return root.ToString();
        }

        public BlockingCollection<Office365Sku> AccountSkuIds { get; set; }

        public IList<string> Mailboxes { get; set; }
        public BlockingCollection<string> AddressBookPolicies { get; set; }
        /// <summary>
        /// Case-insensitive substring match under the current culture, returning the matches in
        /// list order. An empty search string matches every mailbox because IndexOf returns 0 for
        /// it, and a null search string throws.
        /// </summary>
        public IList<string> findMailboxes(string searchUser)
        {
            IList<string> retList = new List<string>();
            foreach (string mb in Mailboxes)
            {
                if (mb.IndexOf(searchUser, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    retList.Add(mb);
                }

            }
            return retList;
        }

        public BlockingCollection<string> RetionPolicies { get; set; }
        public BlockingCollection<string> UPNs { get; set; }
        public BlockingCollection<string> CustomAttributes { get; set; }
        /// <summary>
        /// Returns the user of the first SKU whose id is exactly equal (ordinal, case-sensitive),
        /// or null when none matches.
        /// </summary>
        public string getSkuUser(string skuName)
        {
            foreach(Office365Sku sku in this.AccountSkuIds) {
                if (sku.AccountSkuId == skuName)
                {
                    return sku.AccountSkuUser;
                };
            }
            return null;
        }

    }

    /// <summary>
    /// Plain container for password rules; nothing in this class enforces them.
    /// </summary>
    public class PasswordPolicy
    {
        public int Length { get; set; }
        public bool LowerCaseRequired { get; set; }
        public bool UpperCaseRequired { get; set; }
        public bool NumbersRequired { get; set; }
        public bool SymbolsRequired { get; set; }
    }
}
