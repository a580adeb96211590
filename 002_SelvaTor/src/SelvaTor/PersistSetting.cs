/*
 * Loads, holds and writes back the application's settings as one XML document kept next to the
 * executable. getInstance lazily builds a single instance. Construction picks a settings file pair
 * by whether the assembly location contains "term", seeds defaults, migrates a legacy V4 file if
 * one exists, and parses the current file into fields, properties, the TemplateManager, the
 * MacroManager and the static SMTP setting. getSettingAsXml rebuilds the whole document from that
 * in-memory state and the managers' contents, then writes it to disk; SaveSetting and
 * getSettingData both go through it. Each optional section has a parse method and a save method
 * keyed by the same IdentConstants names, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Principal;
using System.Xml.Linq;
using System.IO;
using SetupNew;
using System.DirectoryServices;
using System.Windows;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Security;
using System.Management.Automation.Remoting;
using System.Management.Automation;
using System.Management;
using System.Security.Principal;
using System.Reflection;
using System.DirectoryServices.ActiveDirectory;
using Microsoft.Win32;
using System.ComponentModel;
using ZNLogManager;

namespace SelvaTor
{
    /// <summary>
    /// Settings holder with a private constructor, so the only instance comes from getInstance.
    /// Building it reads the settings file and registers templates with TemplateManager as a side
    /// effect.
    /// </summary>
    public class PersistSetting
    {
        /// <summary>
        /// Null until the first getInstance call, which creates the object and loads settings into
        /// it.
        /// </summary>
        private static PersistSetting s_instance = null;

        /// <summary>
        /// Backs PromptBeforeSaving. It is not written to or read from the XML here, so it starts
        /// at false on every run.
        /// </summary>
        private bool promptBeforeSaving = false;
        /// <summary>
        /// Root child element that holds CurrentTemplateName. getSettingAsXml writes it only when
        /// the name is not blank.
        /// </summary>
        private const string CURRENT_TEMPLATE = "FirstSelectedTemplate";

        /// <summary>
        /// Enable flag per ITSystem. The SortedList keeps keys in enum value order, so the saved
        /// ITSystems section comes out in a stable order. A system missing from the map still
        /// counts as enabled in isITSystemEnabled.
        /// </summary>
        private IDictionary<ITSystem, bool> itSystemEnableMap = new SortedList<ITSystem, bool>();

        /// <summary>
        /// Flag per UIHideSystem. Unlike the IT system map, a key missing here counts as disabled
        /// in isUIHideSystemEnabled.
        /// </summary>
        private IDictionary<UIHideSystem, bool> UIHideSystemEnableMap = new SortedList<UIHideSystem, bool>();
        /// <summary>
        /// Flag per UIRequierdSystem. A missing key counts as disabled, and the map is saved and
        /// parsed the same way as the hide map.
        /// </summary>
        private IDictionary<UIRequierdSystem, bool> UIRequierdSystemEnableMap = new SortedList<UIRequierdSystem, bool>();

        /// <summary>
        /// initDefaultSettings also sets this to true. parseSetting replaces it only when the file
        /// has the matching element.
        /// </summary>
        private bool generateUserSummary = true;

        /// <summary>
        /// initDefaultSettings sets this to false before any load, so false is the value in effect
        /// when the file lacks the element.
        /// </summary>
        private bool previewUserSummary = true;

        /// <summary>
        /// File name of the license data inside the roaming application data subfolder. getLicense
        /// and SaveLicense both build the same full path from it.
        /// </summary>
        private string licenseFileName = "znconfig.dat";

        /// <summary>
        /// Named value lists. parseSetting stores the LOV_Values child of each LOV item under its
        /// Name attribute. getSettingAsXml wraps each stored element in a new LOV_Item carrying
        /// that name, so a load followed by a save keeps each name with its value element.
        /// </summary>
        private Dictionary<string, XElement> lovList = new Dictionary<string, XElement>();

        /// <summary>
        /// Saved as the enum member name. When parsed, the value is also pushed into LoggerSimple
        /// so logging follows the file.
        /// </summary>
        private ZNLogManager.LogLevel logLevel = ZNLogManager.LogLevel.INFO;

        /// <summary>
        /// Saved under EnvironmentConfig_AllowReuseSamAccount. initDefaultSettings sets it to
        /// false, and parseSetting replaces it only when the element exists.
        /// </summary>
        public bool AllowReuseSamAccountName { get; set; }

        /// <summary>
        /// Set by the constructor when the assembly location contains "term". It selects the
        /// settings file pair and turns off legacy migration in loadSetting.
        /// </summary>
        private bool isZTerm = false;

        /// <summary>
        /// Legacy settings path. loadSetting migrates this file into the current one once, then
        /// renames it with a .old suffix.
        /// </summary>
        private static string oldDocumentPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV4Settings.xml");
        /// <summary>
        /// Current settings path. The field is static and reassigned in the constructor, so every
        /// later save writes to the file chosen there.
        /// </summary>
        private static string documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV5Settings.xml");

        #region Password Policy

        /// <summary>
        /// Created in the constructor before loading, so parseSetting can assign its members
        /// directly. A file without the policy section leaves them at PasswordPolicy's defaults.
        /// </summary>
        public PasswordPolicy PasswordSetting
        {
            get;
            set;
        }

        #endregion

        #region Cloud Data
        /// <summary>
        /// Also created in the constructor before loading. parseSetting fills its three strings
        /// only when the cloud section is present.
        /// </summary>
        public CloudData CloudData { get; set; }


        #endregion

        #region setting
        /// <summary>
        /// Raw text of the settings file as read during load. It is set only when the file existed
        /// and parsed without an exception, and saving does not refresh it.
        /// </summary>
        public String CurrentSettingsData { get; set; }

        /// <summary>
        /// Written as a plain element. A null value produces an empty element, which the (string)
        /// cast in parseSetting reads back as "", not null.
        /// </summary>
        public String WorkDomain { get; set; }

        /// <summary>
        /// Saved and loaded like WorkDomain, so null also comes back as an empty string.
        /// </summary>
        public String LookupContext { get; set; }

        /// <summary>
        /// parseSetting sets this to null when the element is missing. getSettingAsXml leaves the
        /// element out when the name is null or whitespace.
        /// </summary>
        public String CurrentTemplateName { get; set; }

        /// <summary>
        /// The order matters. The mode decides the file paths. PasswordSetting and CloudData must
        /// exist before parsing, because parseSetting writes their members. Defaults go in before
        /// loadSetting, because parsing only overrides what the file contains.
        /// </summary>
        private PersistSetting()
        {
      

            var ph = new PkiHelper();


            if (Assembly.GetExecutingAssembly().GetName().CodeBase.ToLower().IndexOf("term") > 0)
            {
                isZTerm = true;
            }

            // Both branches reassign both static paths. The non-term branch restores the same
            // values as the field initializers.
            if (!isZTerm)
            {
                oldDocumentPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV4Settings.xml");
                documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV5Settings.xml");
            }
            else
            {
                oldDocumentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZTermV4Settings.xml");
                documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZTermV5Settings.xml");
            }



            PasswordSetting = new PasswordPolicy();
            CloudData = new CloudData();
            initDefaultSettings();
            loadSetting();
        }

        /// <summary>
        /// The first call does all file I/O and template registration. Later calls return the same
        /// object without reloading.
        /// </summary>
        public static PersistSetting getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new PersistSetting();
            }

            return s_instance;
        }

        /// <summary>
        /// Baseline applied before the file is read. The custom script system stays enabled in
        /// every case, because parseSetting skips saved entries for it. RequitedItems and
        /// HiddenItems start as empty lists, so getSettingAsXml writes both sections even before
        /// any load.
        /// </summary>
        private void initDefaultSettings()
        {

            setITSystemEnabled(ITSystem.OnPremisesAD, true);
            setITSystemEnabled(ITSystem.OnPremisesExchange, true);
            setITSystemEnabled(ITSystem.OnPremisesExchangeUM, false);
            setITSystemEnabled(ITSystem.OnPremisesLync2010, true);
            setITSystemEnabled(ITSystem.OnPremisesCustomScript, true);
            setITSystemEnabled(ITSystem.CloudOffice365, true);
            setITSystemEnabled(ITSystem.CloudSalesForce, false);
            setITSystemEnabled(ITSystem.OnPremiseFileOperations, true);
            setITSystemEnabled(ITSystem.CloudWebEx, false);
            setGenerateUserSummary(true);
            setPreviewUserSummary(false);
            this.AllowReuseSamAccountName = false;
            this.RequitedItems = new List<string>();
            this.HiddenItems = new List<string>();
        }

        /// <summary>
        /// Runs once from the constructor in three steps: optional legacy migration, parsing of the
        /// current file, and default template setup.
        /// </summary>
        private void loadSetting()
        {

            // Runs only outside term mode. The legacy templates go into TemplateManager,
            // SaveSetting writes them and the current defaults into the new file, and the rename
            // stops a second migration. The file just written is then parsed by the block below.
            if (!isZTerm && File.Exists(oldDocumentPath))
            {
                XElement document = XElement.Load(oldDocumentPath);
                parseLegacyFile(document);
                // Writes the migrated templates into the current file before the legacy file is
                // renamed, so they are not lost when the old file is moved aside.
                SaveSetting();
                // The file is renamed, not deleted. File.Move throws IOException if the .old
                // target already exists, and nothing here catches that, so it leaves the
                // constructor.
                File.Move(oldDocumentPath, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV4Settings.xml.old"));
            }

            // Any exception while reading or parsing ends up here. Members that parseSetting had
            // already set keep their new values, and everything it had not yet reached stays at
            // its default.
            try
            {
                if (File.Exists(documentPath))
                {
                    XElement document = XElement.Load(documentPath);
                    // parseSetting updates state step by step, so a failure part way through
                    // leaves a partly loaded configuration and not an all-or-nothing result.
                    parseSetting(document);

                    // The file is read a second time as text, but only after parseSetting
                    // returned, so a corrupted file never sets CurrentSettingsData.
                    CurrentSettingsData = System.IO.File.ReadAllText(documentPath);
                }
            }catch(Exception e)
            {
                LoggerSimple.LogError("Settings", String.Format("Setting file {0} is corrupted",documentPath),e);
                // Overwrites any earlier .corrupted copy and leaves the original file in place.
                // The next SaveSetting then replaces the original with whatever is in memory.
                File.Copy(documentPath, documentPath + ".corrupted", true);
                LoggerSimple.LogError(String.Format("Corrupted file is backed up to {0} is corrupted. You can fix it and copy it back to {1}", documentPath + ".corrupted", documentPath));
            }

            // Runs after loading whether parsing succeeded, failed or found no file, so templates
            // from the file are registered before this call.
            TemplateManager.getInstance().initDefaultTemplates();



        }

        /// <summary>
        /// Builds the document and writes it. getSettingAsXml already saves to the same path on
        /// success, so the file is written twice with the same content. A null return means
        /// building failed and the user was already shown an error.
        /// </summary>
        public void SaveSetting()
        {
            XElement document = getSettingAsXml();
            if (document != null)
            {
                document.Save(PersistSetting.documentPath);
            }

        }

        /// <summary>
        /// Returns the serialized XML text, or null on failure. Because it goes through
        /// getSettingAsXml, calling it also writes the settings file to disk.
        /// </summary>
        public String getSettingData()
        {
            XElement document = getSettingAsXml();
            if (document == null)
            {
                return null;
            }
            return document.ToString();
        }

        /// <summary>
        /// Rebuilds the whole document from memory, saves it, and returns it. Most section savers
        /// catch their own errors, and a failure there can leave that section missing or half
        /// built. saveAutoProvConfig rethrows, so a failure there lands in the catch below: nothing
        /// is written, a message box is shown, and null is returned.
        /// </summary>
        private XElement getSettingAsXml()
        {
            try
            {
                LoggerSimple.LogDebug("Setting", "Start to save settings");
                // parseSetting reads only direct children of this root, so every section below
                // must be added straight under it.
                XElement document = new XElement(IdentConstants.ZHireData);


                // The LOV section is left out when there are no lists. parseSetting accepts its
                // absence.
                if (lovList.Count > 0)
                {
                    XElement englovs = new XElement(IdentConstants.LOV_List);
                    foreach (KeyValuePair<string, XElement> item in lovList)
                    {
                        // Each item carries its name as an attribute and the stored element as a
                        // child. parseSetting reads it back through the LOV_Values child name, so
                        // the stored element must use that name to round-trip.
                        XElement lov = new XElement(IdentConstants.LOV_Item);
                        lov.SetAttributeValue("Name", item.Key);
                        lov.Add(item.Value);
                        englovs.Add(lov);
                    }
                    document.Add(englovs);
                }

                // The SMTP setting is kept in a static on SmtpBralafen, not in this object.
                // parseSetting reads it back from the IdentConstants.SMTP element through
                // SmtpBralafen.fromXml.
                if (SmtpBralafen.getSmtpSetting() != null)
                {
                    document.Add(SmtpBralafen.getSmtpSetting().ToXml());
                }

                // Each entry becomes its own child element. parseSetting reads every child of this
                // section whatever its name.
                if (RequitedItems != null)
                {
                    XElement reqItems = new XElement(IdentConstants.REQUIRED_ITEMS);
                    document.Add(reqItems);
                    foreach (String item in RequitedItems)
                    {
                        reqItems.Add(new XElement(IdentConstants.REQUIRED_ITEM, item));
                    }
                }

                if (HiddenItems != null)
                {
                    XElement reqItems = new XElement(IdentConstants.HIDDEN_ITEMS);
                    document.Add(reqItems);
                    foreach (String item in HiddenItems)
                    {
                        reqItems.Add(new XElement(IdentConstants.HIDDEN_ITEM, item));
                    }
                }

                document.Add(new XElement("WorkDomain", WorkDomain));
                document.Add(new XElement("LookupContext", LookupContext));
                // XElement writes bool content as lowercase "true" or "false". Boolean.Parse in
                // parseSetting accepts these because it ignores case.
                document.Add(new XElement(IdentConstants.EnvironmentConfig_GenerateUserSummary, this.generateUserSummary));


                document.Add(new XElement(IdentConstants.EnvironmentConfig_AllowReuseSamAccount, this.AllowReuseSamAccountName));
                document.Add(new XElement(IdentConstants.EnvironmentConfig_PreviewUserSummary, previewUserSummary));
                document.Add(new XElement(IdentConstants.EnvironmentConfig_IncluideADUnixAttributes, this.IncludeUnixAttributes));
                document.Add(new XElement(IdentConstants.EnvironmentConfig_ExtensionAttributes, this.extensionAttributes));
                // Saved as the enum member name. parseSetting reads it with an unguarded
                // Enum.Parse, so renaming a DiscoveryMode member makes older files fail to load at
                // that point. Everything after it in parseSetting is then skipped.
                document.Add(new XElement(IdentConstants.CACHE_DISCOVERY_MODE, DiscoveryModeCurrent.ToString()));

                // The three global admin values are stored as plain element text and read back
                // into the properties with internal setters.
                document.Add(new XElement("EnvironmentConfig_Office365_UserID", this.Office365GlobalAdminUserName));
                document.Add(new XElement("EnvironmentConfig_Office365_PW", this.Office365GlobalAdminUserPassword));
                document.Add(new XElement("EnvironmentConfig_Office365_UPN_Suffix", this.Office365GlobalUpnSuffix));

                if (!string.IsNullOrWhiteSpace(CurrentTemplateName))
                {
                    document.Add(new XElement(CURRENT_TEMPLATE, CurrentTemplateName));
                }

                // The policy section is always written with all five children. parseSetting casts
                // each child to int or bool, and those casts throw when a child is missing.
                var passwordPolicy = new XElement(IdentConstants.PasswordPolicy);
                document.Add(passwordPolicy);
                passwordPolicy.Add(new XElement(IdentConstants.PasswordLength, PasswordSetting.Length));
                passwordPolicy.Add(new XElement(IdentConstants.PasswordLowerCaseRequired, PasswordSetting.LowerCaseRequired));
                passwordPolicy.Add(new XElement(IdentConstants.PasswordUpperCaseRequired, PasswordSetting.UpperCaseRequired));
                passwordPolicy.Add(new XElement(IdentConstants.PasswordNumbersRequired, PasswordSetting.NumbersRequired));
                passwordPolicy.Add(new XElement(IdentConstants.PasswordSymbolsRequired, PasswordSetting.SymbolsRequired));

                // All three cloud values are strings. A missing child reads back as null, and a
                // null value is written as an empty element that reads back as "".
                var cloud_data = new XElement(IdentConstants.CLOUD_DATA);
                document.Add(cloud_data);
                cloud_data.Add(new XElement(IdentConstants.CLOUD_URL, CloudData.CloudURL));
                cloud_data.Add(new XElement(IdentConstants.CLOUD_PORT, CloudData.CloudPort));
                cloud_data.Add(new XElement(IdentConstants.UID, CloudData.UID));
                // Enum member name. parseSetting reads it inside its own try, so an unknown name
                // only leaves the current level in place.
                document.Add(new XElement(IdentConstants.LOG_LEVEL, logLevel.ToString()));

                var templates = new XElement(IdentConstants.Templates);
                document.Add(templates);

                LoggerSimple.LogDebug("Setting", "Start to save templates");
                // Templates come from TemplateManager, not from this class. The file reflects
                // whatever that manager holds at save time.
                ICollection<Template> templatesList = TemplateManager.getInstance().getAllTemplates();

                foreach (var t in templatesList)
                {
                    var temp = new XElement(IdentConstants.Template);
                    temp.SetAttributeValue("Name", t.Name);
                    // CreatedBy falls back to the current Windows identity when the template has
                    // none. LastModified and LastModifiedBy are stamped with the current time and
                    // user on every template at every save, whether or not it changed.
                    temp.SetAttributeValue("CreatedBy", (t.CretedBy == null) ? WindowsIdentity.GetCurrent().Name : t.CretedBy);
                    // XAttribute formats DateTime in round-trip form. parseSetting reads it with
                    // DateTime.TryParse and uses the current time only when the attribute is
                    // missing.
                    temp.SetAttributeValue("CreatedAt", t.CreateTime);
                    temp.SetAttributeValue("LastModified", DateTime.Now);
                    temp.SetAttributeValue("LastModifiedBy", WindowsIdentity.GetCurrent().Name);
                    templates.Add(temp);

                    IEnumerable<TemplateItem> items = t.getTemplateItems();

                    foreach (var i in items)
                    {
                        // Items whose value is null or whose text is empty are not written, so
                        // after a reload those items are absent from the template instead of
                        // empty.
                        if (i.Value != null && !string.IsNullOrEmpty(i.Value.ToString()))
                        {

                            var item = new XElement(IdentConstants.Item);
                            item.SetAttributeValue("Name", i.Name);
                            // For the modification item this attribute holds only the set's
                            // ToString text. parseSetting ignores it for that item and rebuilds
                            // the set from child elements.
                            item.SetAttributeValue(IdentConstants.Value, i.Value);
                            // The name, including its capitalisation, must match the check in
                            // parseSetting. The value is cast to a HashSet, so any other value
                            // type throws InvalidCastException and the outer catch aborts the
                            // whole save.
                            if (i.Name == "TasksADAttributeMOdifications")
                            {
                                HashSet<AdAttributeModification> ad = (HashSet<AdAttributeModification>)i.Value;

                                foreach (AdAttributeModification atr in ad)
                                {
                                    // Each modification is saved as action name, property name and
                                    // new value. parseSetting parses the first two back with
                                    // Enum.Parse, so they must stay valid member names.
                                    XElement attModRoot = new XElement("AdAttributeModification");
                                    attModRoot.Add(new XElement("AdAttributeAction", atr.action.ToString()));
                                    attModRoot.Add(new XElement("AdAttributeName", atr.adProperty.ToString()));
                                    attModRoot.Add(new XElement("AdAttributeValue", atr.newValue));
                                    item.Add(attModRoot);
                                }

                            }
                            else
                            {
                                item.SetAttributeValue(IdentConstants.Value, i.Value);
                            }

                            // Saved only when present. parseSetting does not read this attribute
                            // back; loaded items get fixed descriptions instead.
                            if (!string.IsNullOrEmpty(i.Description))
                            {
                                item.SetAttributeValue("Description", i.Description);
                            }
                            temp.Add(item);
                        }
                    }


                }

                LoggerSimple.LogDebug("Setting", "Start to save IT systems");
                var itSystems = new XElement(IdentConstants.Itsystems);
                document.Add(itSystems);
                // One element per key, in SortedList order. The Name attribute holds the enum
                // member name, which parseSetting turns back into the enum.
                foreach (ITSystem key in itSystemEnableMap.Keys)
                {
                    var ele = new XElement(IdentConstants.Itsystem);
                    ele.SetAttributeValue("Name", key);
                    ele.SetAttributeValue(IdentConstants.Enable, itSystemEnableMap[key]);
                    itSystems.Add(ele);
                }

                #region UI hide systems

                // Same layout as the IT systems section. parseSetting parses names strictly, with
                // no renaming of older names.
                var UIHideSystems = new XElement(IdentConstants.UIHideSystems);
                document.Add(UIHideSystems);
                foreach (UIHideSystem key in UIHideSystemEnableMap.Keys)
                {
                    var ele = new XElement(IdentConstants.UIHideSystem);
                    ele.SetAttributeValue("Name", key);
                    ele.SetAttributeValue(IdentConstants.Enable, UIHideSystemEnableMap[key]);
                    UIHideSystems.Add(ele);
                }
                #endregion

                #region save required UI systems
                var UIRequierdSystems = new XElement(IdentConstants.UIRequierdSystems);
                document.Add(UIRequierdSystems);
                foreach (UIRequierdSystem key in UIRequierdSystemEnableMap.Keys)
                {
                    var ele = new XElement(IdentConstants.UIRequierdSystem);
                    ele.SetAttributeValue("Name", key);
                    ele.SetAttributeValue(IdentConstants.Enable, UIRequierdSystemEnableMap[key]);
                    UIRequierdSystems.Add(ele);
                }
                #endregion

                LoggerSimple.LogDebug("Setting", "Start to save auto provisioning config");
                // Each saver appends its own section to the root and does nothing when its
                // configuration is null. Only this first one lets exceptions escape.
                saveAutoProvConfig(document);

                LoggerSimple.LogDebug("Setting", "Start to save auto deprovisioning config");
                saveAutoDeprovConfig(document);

                LoggerSimple.LogDebug("Setting", "Start to save run as config");
                saveRunAsConfig(document);

                LoggerSimple.LogDebug("Setting", "Start to save data sync");
                saveDataSyncConfig(document);

                LoggerSimple.LogDebug("Setting", "Start to save dynamic groups");
                saveDynamicGroupsConfig(document);

                LoggerSimple.LogDebug("Setting", "Start to save custom macros");
                saveCustomMacroMaps(document);

                // The file is written here, inside the try, so a failure in any earlier step
                // leaves the existing file untouched.
                document.Save(PersistSetting.documentPath);
                // Comparing level names limits the success message to DEBUG logging.
                if (LoggerSimple.getLevel().ToString().Equals(ZNLogManager.LogLevel.DEBUG.ToString()))
                    LoggerSimple.LogDebug("Template Saved Successfully.");
                return document;
            }
            catch (Exception e)
            {
                MessageBox.Show("Saving setting data Failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Error Saving configuration:", e);
            }

            return null;

        }

        /// <summary>
        /// Skipped when DynamicGroupConfiguration is null. The section root is attached before its
        /// children, so an exception part way through leaves a partial section in the document.
        /// Errors are logged only at DEBUG level, with no message box.
        /// </summary>
        private void saveDynamicGroupsConfig(XElement rele)
        {
            try
            {

                if (DynamicGroupConfiguration == null)
                {
                    return;
                }

                var dynamicGroupsRoot = new XElement(IdentConstants.DYNAMIC_GROUPS_CONFIG);
                rele.Add(dynamicGroupsRoot);
                // The scheduled flag, time values and run-as credentials are always written,
                // although parseDynamicGroupConfig reads the credentials only when the flag is
                // true.
                dynamicGroupsRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_JOB_SCHEDULED, DynamicGroupConfiguration.IsJobScheduled));
                dynamicGroupsRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_HOUR, DynamicGroupConfiguration.RunHour));
                dynamicGroupsRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_MINUTE, DynamicGroupConfiguration.RunMinute));
                dynamicGroupsRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_AMPM, DynamicGroupConfiguration.RunAMPM));                
                dynamicGroupsRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_USER_NAME, DynamicGroupConfiguration.RunUserName));
                dynamicGroupsRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_PASSWORD, DynamicGroupConfiguration.RunPassword));
                
                // parseDynamicGroupConfig requires this subsection and every child in it; a
                // missing boolean child throws during load.
                var osRoot = new XElement(IdentConstants.DYNAMIC_GROUPS_OS);
                dynamicGroupsRoot.Add(osRoot);
                osRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_DIRECT, DynamicGroupConfiguration.IsDirectChecked));
                osRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_ALL_REPORTS, DynamicGroupConfiguration.IsAllReportsChecked));
                osRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_OS, DynamicGroupConfiguration.OULocationOS));
                osRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_OS, DynamicGroupConfiguration.NamePrefixOS));
                osRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_GLOBAL_OS, DynamicGroupConfiguration.IsGlobalCheckedOS));
                osRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_SECURITY_OS, DynamicGroupConfiguration.IsSecurityCheckedOS));
                                
                // Also required on load. All six flags must be present, while the two strings may
                // be missing and then read back as null.
                var adRoot = new XElement(IdentConstants.DYNAMIC_GROUPS_AD);
                dynamicGroupsRoot.Add(adRoot);
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_OFFICE, DynamicGroupConfiguration.IsOfficeChecked));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_DEPARTMENT, DynamicGroupConfiguration.IsDepartmentChecked));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_TITLE, DynamicGroupConfiguration.IsTitleChecked));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_COUNTRY, DynamicGroupConfiguration.IsCountryChecked));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_EMPLOYEE_TYPE, DynamicGroupConfiguration.IsEmployeeTypeChecked));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_COMPANY, DynamicGroupConfiguration.IsCompanyChecked));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_AD, DynamicGroupConfiguration.OULocationAD));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_AD, DynamicGroupConfiguration.NamePrefixAD));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_GLOBAL_AD, DynamicGroupConfiguration.IsGlobalCheckedAD));
                adRoot.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_SECURITY_AD, DynamicGroupConfiguration.IsSecurityCheckedAD));
            }
            catch(Exception e)
            {
                if (LoggerSimple.getLevel().ToString().Equals(ZNLogManager.LogLevel.DEBUG.ToString()))
                {
                    LoggerSimple.LogDebug("Error Saving Dynamic Groups configuration:");
                    LoggerSimple.LogDebug(e.Message);
                    LoggerSimple.LogDebug(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Skipped when DataSyncConfiguration is null. The section is attached before being filled,
        /// so a failure such as a null column list leaves it partial. The user still gets a message
        /// box and the rest of the save goes on.
        /// </summary>
        private void saveDataSyncConfig(XElement rele)
        {
            try
            {

                if (DataSyncConfiguration == null)
                {
                    return;
                }

                var dataSyncRoot = new XElement(IdentConstants.DATA_SYNC_CONFIG);
                rele.Add(dataSyncRoot);
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_SOURCE_FILE, DataSyncConfiguration.DataSource));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_CSV_PRIMARY_COL, DataSyncConfiguration.DataMappingCSVColumnCombo));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_AD_PRIMARY_COL, DataSyncConfiguration.DataMappingPrimaryKeyCombo));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_USER_NAME, DataSyncConfiguration.RunUserName));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_PASSWORD, DataSyncConfiguration.RunPassword));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_TASK_NAME, DataSyncConfiguration.RunScheduleTaskName));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_RUN_AT_HOUR, DataSyncConfiguration.RunHour));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_RUN_AT_MINUTE, DataSyncConfiguration.RunMinute));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_RUN_AMPM, DataSyncConfiguration.RunAMPM));
                dataSyncRoot.Add(new XElement(IdentConstants.DATA_SYNC_JOB_SCHEDULED , DataSyncConfiguration.JobScheduled));


                var csvCol = new XElement(IdentConstants.DATA_SYNC_CSV_COL_LIST);
                dataSyncRoot.Add(csvCol);
                // The CSV column names and AD attribute names are stored as two separate plain
                // lists.
                foreach (String col in DataSyncConfiguration.DataMappingCSVColumns)
                {
                    csvCol.Add(new XElement(IdentConstants.DATA_SYNC_CSV_COL, col));
                }

                var adAttr = new XElement(IdentConstants.DATA_SYNC_AD_ATTR_LIST);
                dataSyncRoot.Add(adAttr);
                foreach (String attr in DataSyncConfiguration.DataMappingADAttributes)
                {
                    adAttr.Add(new XElement(IdentConstants.DATA_SYNC_AD_ATTR, attr));
                }

                var dataSyncRules = new XElement(IdentConstants.DATA_SYNC_RULES);
                dataSyncRoot.Add(dataSyncRules);
                // Each rule gets one IFS container and one THENS container. parseDataSyncConfig
                // loops over every container of each kind, so a rule with several containers would
                // have their parts merged on load.
                foreach (RuleDS r in DataSyncConfiguration.DataTranslationRules)
                {
                    var rule_root = new XElement(IdentConstants.DATA_SYNC_RULE);
                    dataSyncRules.Add(rule_root);

                    var if_root = new XElement(IdentConstants.DATA_SYNC_IFS);
                    rule_root.Add(if_root);
                    foreach (IFpart part in r.ifStatements)
                    {
                        var if_part = new XElement(IdentConstants.DATA_SYNC_IF_PART);
                        if_root.Add(if_part);
                        if_part.Add(new XElement(IdentConstants.DATA_SYNC_IF_COL, part.columnName));
                        // The operator is written as its enum member name and parsed back with a
                        // case-sensitive Enum.Parse.
                        if_part.Add(new XElement(IdentConstants.DATA_SYNC_IF_OPERATOR, part.op));
                        if_part.Add(new XElement(IdentConstants.DATA_SYNC_IF_VALUE, part.textboxValue));
                    }

                    var then_root = new XElement(IdentConstants.DATA_SYNC_THENS);
                    rule_root.Add(then_root);
                    foreach (THENpart part in r.ThenStatements)
                    {
                        var then_part = new XElement(IdentConstants.DATA_SYNC_THEN_PART);
                        then_root.Add(then_part);

                        var then_att = new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE);
                        then_part.Add(then_att);
                        // ADattribute is dereferenced, so each THEN part must have one. Its LDAP
                        // and ADUC names are written as a nested pair.
                        then_att.Add(new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_LDAP, part.ADattribute.LDAP));
                        then_att.Add(new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_ADUC, part.ADattribute.ADUC));

                        then_part.Add(new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_VALUE, part.attributeValue));

                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Saving DataSync Failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Error Saving datasync:", e);
            }
        }

        /// <summary>
        /// Leaves RunAsConfig unchanged when the section is missing. The enabled flag is required
        /// because the bool cast throws on a missing element, while the three strings may be
        /// missing and read back as null. parseSetting catches any failure and sets RunAsConfig to
        /// null.
        /// </summary>
        private void parseRunAsConfig(XElement rele)
        {

            XElement root = rele.Element(IdentConstants.RUN_AS_CONFIG);
            if (root == null)
            {
                return;
            }
            RunAsConfig = new RunAsConfiguration();
            RunAsConfig.EnableRunAs = (bool)root.Element(IdentConstants.RUN_AS_ENABLED);
            RunAsConfig.DomainName = (String)root.Element(IdentConstants.RUN_AS_DOMAIN);
            RunAsConfig.UserName = (String)root.Element(IdentConstants.RUN_AS_USER);
            RunAsConfig.Password = (String)root.Element(IdentConstants.RUN_AS_PASSWORD);


        }
        /// <summary>
        /// The child order differs from the parse side, which is fine because parsing looks
        /// children up by name.
        /// </summary>
        private void saveRunAsConfig(XElement rele)
        {
            try
            {

                if (RunAsConfig == null)
                {
                    return;
                }

                var runAsConfig = new XElement(IdentConstants.RUN_AS_CONFIG);
                rele.Add(runAsConfig);
                runAsConfig.Add(new XElement(IdentConstants.RUN_AS_DOMAIN, RunAsConfig.DomainName));
                runAsConfig.Add(new XElement(IdentConstants.RUN_AS_USER, RunAsConfig.UserName));
                runAsConfig.Add(new XElement(IdentConstants.RUN_AS_PASSWORD, RunAsConfig.Password));
                runAsConfig.Add(new XElement(IdentConstants.RUN_AS_ENABLED, RunAsConfig.EnableRunAs));

            }
            catch (Exception e)
            {
                MessageBox.Show("Saving RunAs Failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Failed to save Run As settings", e);
            }
        }

        /// <summary>
        /// Skipped when AutoDeprovConfig is null. SourceFile, each rule's RuleTemplate and
        /// DefaultTemplate are dereferenced directly, so a null one throws. The exception message
        /// goes into the message box, and the partly built section stays in the document.
        /// </summary>
        private void saveAutoDeprovConfig(XElement rele)
        {
            try
            {

                if (AutoDeprovConfig == null)
                {
                    return;
                }

                var autoDeProvConfig = new XElement(IdentConstants.AUTO_DEPROV_CONFIG);
                rele.Add(autoDeProvConfig);
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_HOUR, AutoDeprovConfig.RunAtHour));
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_MINUTE, AutoDeprovConfig.RunAtMinute));
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_PM, AutoDeprovConfig.RunAtPM));
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AS_USER_NAME, AutoDeprovConfig.RunAsUserName));
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AS_USER_PASSWORD, AutoDeprovConfig.RunAsUserPawword));

                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_TERM_DATE_COL, AutoDeprovConfig.TermDateColName));
                // The term date column, user name type and term user name column are read back by
                // name after the source file part in parseAutoDeprovConfig.
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_USERNAME_TYPE, AutoDeprovConfig.UserNameType));
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_TERM_USERNAME_COL, AutoDeprovConfig.TermUsername));

                var sfile = new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE);
                autoDeProvConfig.Add(sfile);
                sfile.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_PATH, AutoDeprovConfig.SourceFile.SourceFilePath));
                sfile.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_TSV, AutoDeprovConfig.SourceFile.IsTsv));

                var columns = new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMNS);
                sfile.Add(columns);
                // The column list is saved for checking on load: parseAutoDeprovConfig only logs
                // saved names that the source file no longer reports.
                foreach (string column in AutoDeprovConfig.SourceFile.ColumnNames)
                {
                    columns.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN, column));
                }


                var rules = new XElement(IdentConstants.AUTO_DEPROV_RULES);
                autoDeProvConfig.Add(rules);
                foreach (Rule rule in AutoDeprovConfig.Rules)
                {
                    var ru = new XElement(IdentConstants.AUTO_DEPROV_RULE);
                    rules.Add(ru);

                    var ifs = new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITIONS);
                    ru.Add(ifs);
                    // The AND/OR selector sits next to the condition container. Order does not
                    // matter, because parsing looks children up by name.
                    ru.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_LOGIC_OP, rule.selector));

                    foreach (RuleCondition cond in rule.ifStatements)
                    {
                        var rulecond = new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION);
                        ifs.Add(rulecond);
                        rulecond.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN, cond.ColumnName));
                        rulecond.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION_OP, cond.op.ToString()));
                        rulecond.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION_VALUE, cond.ConditionValue));

                    }
                    // Templates are saved by name only, and loading resolves them through
                    // TemplateManager.getTemplate.
                    ru.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_TEMPLATE, rule.RuleTemplate.Name));
                }
                autoDeProvConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_DEFAULT_TEMPLATE, AutoDeprovConfig.DefaultTemplate.Name));

                var systems = new XElement(IdentConstants.AUTO_DEPROV_SYSTEMS);
                autoDeProvConfig.Add(systems);
                foreach (var sys in AutoDeprovConfig.ActionSystems)
                {
                    // Systems are written with ToString, which for ITSystem values gives the
                    // member name. That name is handled by the Enum.Parse fallback when parsing.
                    systems.Add(new XElement(IdentConstants.AUTO_DEPROV_SYSTEM, sys));
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Saving Auto Deprovisioning Failed." + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Error Saving auto deprovisioning", e);
            }
        }
        /// <summary>
        /// Same layout as the deprovisioning section, plus duplicate name macro formats and
        /// CSV-to-AD column maps. When SourceFile is null the source part is left out and an error
        /// is logged, but the rest is still written.
        /// </summary>
        private void saveAutoProvConfig(XElement rele)
        {
            try
            {

                if (AutoProvConfig == null)
                {
                    return;
                }

                var autoProvConfig = new XElement(IdentConstants.AUTO_PROV_CONFIG);
                rele.Add(autoProvConfig);
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AT_HOUR, AutoProvConfig.RunAtHour));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AT_MINUTE, AutoProvConfig.RunAtMinute));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AT_PM, AutoProvConfig.RunAtPM));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_DUPLICATE_USERNAME_MACRO_FORMAT, AutoProvConfig.DuplicateUsernameMacroFormat));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_DUPLICATE_CN_MACRO_FORMAT, AutoProvConfig.DuplicateCNMacroFormat));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AS_USER_NAME, AutoProvConfig.RunAsUserName));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AS_USER_PASSWORD, AutoProvConfig.RunAsUserPawword));

                if (AutoProvConfig.SourceFile != null)
                {
                    var sfile = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE);
                    autoProvConfig.Add(sfile);
                    sfile.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_PATH, AutoProvConfig.SourceFile.SourceFilePath));
                    sfile.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_TSV, AutoProvConfig.SourceFile.IsTsv));

                    var columns = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMNS);
                    sfile.Add(columns);
                    foreach (string column in AutoProvConfig.SourceFile.ColumnNames)
                    {
                        columns.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN, column));
                    }
                }
                else
                {
                    LoggerSimple.LogError("Setting", "Error Saving auto provisioning data. Source file is invalid");
                }

                var colMaps = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAPS);
                autoProvConfig.Add(colMaps);
                // Each map pairs a CSV column with an AD attribute name. parseAutoProvConfig
                // resolves the name back through AdUserPropertyHelper.getAdUserPropertyByName.
                foreach (ColumnMap ad in AutoProvConfig.ColumnMapList)
                {
                    var addefs = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP);
                    colMaps.Add(addefs);
                    addefs.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN, ad.CsvColumn));
                    addefs.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP_AD, ad.AdAttributeName));
                }

                var rules = new XElement(IdentConstants.AUTO_PROV_RULES);
                autoProvConfig.Add(rules);
                foreach (Rule rule in AutoProvConfig.Rules)
                {
                    var ru = new XElement(IdentConstants.AUTO_PROV_RULE);
                    rules.Add(ru);

                    var ifs = new XElement(IdentConstants.AUTO_PROV_RULE_CONDITIONS);
                    ru.Add(ifs);

                    ru.Add(new XElement(IdentConstants.AUTO_PROV_RULE_LOGIC_OP, rule.selector));

                    foreach (RuleCondition cond in rule.ifStatements)
                    {
                        var rulecond = new XElement(IdentConstants.AUTO_PROV_RULE_CONDITION);
                        ifs.Add(rulecond);
                        rulecond.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN, cond.ColumnName));
                        rulecond.Add(new XElement(IdentConstants.AUTO_PROV_RULE_CONDITION_OP, cond.op.ToString()));
                        rulecond.Add(new XElement(IdentConstants.AUTO_PROV_RULE_CONDITION_VALUE, cond.ConditionValue));

                    }
                    ru.Add(new XElement(IdentConstants.AUTO_PROV_RULE_TEMPLATE, rule.RuleTemplate.Name));
                }
                // DefaultTemplate is dereferenced directly, so a null default template throws here
                // and, through the rethrow, aborts the whole save.
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_DEFAULT_TEMPLATE, AutoProvConfig.DefaultTemplate.Name));

                var systems = new XElement(IdentConstants.AUTO_PROV_SYSTEMS);
                autoProvConfig.Add(systems);
                foreach (var sys in AutoProvConfig.ActionSystems)
                {
                    systems.Add(new XElement(IdentConstants.AUTO_PROV_SYSTEM, sys));
                }

            }
            catch (Exception e)
            {

                // Rethrows to getSettingAsXml, where the outer catch shows the generic error and
                // the file is not written.
                throw e;
            }
        }

        /// <summary>
        /// Hour, minute and AM/PM are read first without condition, so all three are required. The
        /// run-as user and password are read only when the job is scheduled; otherwise they keep
        /// DynamicGroupConfiguration's defaults. A missing OS or AD subsection throws, and
        /// parseSetting then discards the whole configuration.
        /// </summary>
        private void parseDynamicGroupConfig(XElement rele)
        {
            XElement root = rele.Element(IdentConstants.DYNAMIC_GROUPS_CONFIG);
            if (root == null)
            {
                return;
            }
            DynamicGroupConfiguration = new DynamicGroupConfiguration();
                        
            DynamicGroupConfiguration.RunHour = (int)root.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_HOUR);
            DynamicGroupConfiguration.RunMinute = (int)root.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_MINUTE);
            DynamicGroupConfiguration.RunAMPM = (int)root.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_AMPM);

            
            // A missing scheduled flag counts as not scheduled, so files without it still load.
            if (root.Element(IdentConstants.DYNAMIC_GROUPS_JOB_SCHEDULED) != null)
            {
                DynamicGroupConfiguration.IsJobScheduled = (bool)root.Element(IdentConstants.DYNAMIC_GROUPS_JOB_SCHEDULED);

            }
            else
            {
                DynamicGroupConfiguration.IsJobScheduled = false;
            }

            if (DynamicGroupConfiguration.IsJobScheduled)
            {
                DynamicGroupConfiguration.RunUserName = (String)root.Element(IdentConstants.DYNAMIC_GROUPS_USER_NAME);
                DynamicGroupConfiguration.RunPassword = (String)root.Element(IdentConstants.DYNAMIC_GROUPS_PASSWORD);

                DynamicGroupConfiguration.RunHour = (int)root.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_HOUR);
                DynamicGroupConfiguration.RunMinute = (int)root.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_MINUTE);
                DynamicGroupConfiguration.RunAMPM = (int)root.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_AMPM);
            }
            
            XElement osRoot = root.Element(IdentConstants.DYNAMIC_GROUPS_OS);
            DynamicGroupConfiguration.IsDirectChecked = (bool)osRoot.Element(IdentConstants.DYNAMIC_GROUPS_DIRECT);
            DynamicGroupConfiguration.IsAllReportsChecked = (bool)osRoot.Element(IdentConstants.DYNAMIC_GROUPS_ALL_REPORTS);
            DynamicGroupConfiguration.OULocationOS = (string)osRoot.Element(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_OS);
            DynamicGroupConfiguration.NamePrefixOS= (string)osRoot.Element(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_OS);
            DynamicGroupConfiguration.IsGlobalCheckedOS = (bool)osRoot.Element(IdentConstants.DYNAMIC_GROUPS_GLOBAL_OS);
            DynamicGroupConfiguration.IsSecurityCheckedOS = (bool)osRoot.Element(IdentConstants.DYNAMIC_GROUPS_SECURITY_OS);            

            XElement adRoot = root.Element(IdentConstants.DYNAMIC_GROUPS_AD);
            DynamicGroupConfiguration.IsOfficeChecked = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_OFFICE);
            DynamicGroupConfiguration.IsDepartmentChecked = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_DEPARTMENT);
            DynamicGroupConfiguration.IsTitleChecked = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_TITLE);
            DynamicGroupConfiguration.IsCountryChecked = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_COUNTRY);
            DynamicGroupConfiguration.IsEmployeeTypeChecked = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_EMPLOYEE_TYPE);
            DynamicGroupConfiguration.IsCompanyChecked = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_COMPANY);
            DynamicGroupConfiguration.OULocationAD = (string)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_AD);
            DynamicGroupConfiguration.NamePrefixAD = (string)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_AD);
            DynamicGroupConfiguration.IsGlobalCheckedAD = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_GLOBAL_AD);
            DynamicGroupConfiguration.IsSecurityCheckedAD = (bool)adRoot.Element(IdentConstants.DYNAMIC_GROUPS_SECURITY_AD);
        }
        /// <summary>
        /// The three source and key values are always read. The task name, credentials and time
        /// values are read only when the job is scheduled, so an unscheduled configuration keeps
        /// the defaults of DataSyncConfigurationData for them. The column, attribute and rule lists
        /// are required, because a missing container throws.
        /// </summary>
        private void parseDataSyncConfig(XElement rele)
        {
            XElement root = rele.Element(IdentConstants.DATA_SYNC_CONFIG);
            if (root == null)
            {
                return;
            }
            DataSyncConfiguration = new DataSyncConfigurationData();
            DataSyncConfiguration.DataSource = (String)root.Element(IdentConstants.DATA_SYNC_SOURCE_FILE);
            DataSyncConfiguration.DataMappingCSVColumnCombo = (String)root.Element(IdentConstants.DATA_SYNC_CSV_PRIMARY_COL);
            DataSyncConfiguration.DataMappingPrimaryKeyCombo = (String)root.Element(IdentConstants.DATA_SYNC_AD_PRIMARY_COL);

            if (root.Element(IdentConstants.DATA_SYNC_JOB_SCHEDULED) != null)
            {
                DataSyncConfiguration.JobScheduled = (bool)root.Element(IdentConstants.DATA_SYNC_JOB_SCHEDULED);

            }
            else
            {
                DataSyncConfiguration.JobScheduled = false;
            }

            if (DataSyncConfiguration.JobScheduled)
            {
                DataSyncConfiguration.RunScheduleTaskName = (String)root.Element(IdentConstants.DATA_SYNC_TASK_NAME);
                DataSyncConfiguration.RunUserName = (String)root.Element(IdentConstants.DATA_SYNC_USER_NAME);
                DataSyncConfiguration.RunPassword = (String)root.Element(IdentConstants.DATA_SYNC_PASSWORD);
                DataSyncConfiguration.RunHour = (int)root.Element(IdentConstants.DATA_SYNC_RUN_AT_HOUR);
                DataSyncConfiguration.RunMinute = (int)root.Element(IdentConstants.DATA_SYNC_RUN_AT_MINUTE);
                DataSyncConfiguration.RunAMPM = (int)root.Element(IdentConstants.DATA_SYNC_RUN_AMPM);
            }

            var csvCol = root.Element(IdentConstants.DATA_SYNC_CSV_COL_LIST);
            // Values are appended to the lists held by the new configuration object, in file
            // order.
            foreach (var col in csvCol.Elements(IdentConstants.DATA_SYNC_CSV_COL))
            {
                string csvcol = (string)col;
                DataSyncConfiguration.DataMappingCSVColumns.Add(csvcol);
            }

            var adAttr = root.Element(IdentConstants.DATA_SYNC_AD_ATTR_LIST);
            foreach (var attr in adAttr.Elements(IdentConstants.DATA_SYNC_AD_ATTR))
            {
                string col = (string)attr;
                DataSyncConfiguration.DataMappingADAttributes.Add(col);
            }

            var dataSyncRules = root.Element(IdentConstants.DATA_SYNC_RULES);
            foreach (var rule in dataSyncRules.Elements(IdentConstants.DATA_SYNC_RULE))
            {
                RuleDS r = new RuleDS();
                // Every IFS container under the rule is read, and its parts are added to one list
                // in order.
                foreach (var ifs in rule.Elements(IdentConstants.DATA_SYNC_IFS))
                {
                    foreach (var part in ifs.Elements(IdentConstants.DATA_SYNC_IF_PART))
                    {
                        IFpart ip = new IFpart();
                        ip.columnName = (string)part.Element(IdentConstants.DATA_SYNC_IF_COL);
                        string op = (string)part.Element(IdentConstants.DATA_SYNC_IF_OPERATOR);
                        // Enum.Parse here is case-sensitive and throws on an unknown or missing
                        // operator. parseSetting then drops the whole data sync configuration.
                        ip.op = (Operators)Enum.Parse(typeof(Operators), op);
                        ip.textboxValue = (string)part.Element(IdentConstants.DATA_SYNC_IF_VALUE);

                        r.ifStatements.Add(ip);
                    }
                }

                foreach (var thens in rule.Elements(IdentConstants.DATA_SYNC_THENS))
                {
                    foreach (var part in thens.Elements(IdentConstants.DATA_SYNC_THEN_PART))
                    {
                        THENpart tp = new THENpart();

                        var att = part.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE);
                        // The saved LDAP and ADUC names become a new ActiveDirectoryAttribute for
                        // each THEN part.
                        var ese = new ActiveDirectoryAttribute();
                        ese.LDAP = (string)att.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_LDAP);
                        ese.ADUC = (string)att.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_ADUC);
                        tp.ADattribute = ese;

                        tp.attributeValue = (string)part.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_VALUE);

                        r.ThenStatements.Add(tp);
                    }


                }

                DataSyncConfiguration.DataTranslationRules.Add(r);




            }
        }
        /// <summary>
        /// Builds a new AutoDeprovisioningConfiguration from the section. The source file object
        /// gets only its path and TSV flag. The saved column list is compared against it and each
        /// missing name is logged; the list is not copied into the configuration. Rules follow,
        /// each with conditions, a template looked up by name and a selector, then the default
        /// template and action systems.
        /// </summary>
        private void parseAutoDeprovConfig(XElement rele)
        {
            XElement root = rele.Element(IdentConstants.AUTO_DEPROV_CONFIG);
            if (root == null)
            {
                return;
            }
            AutoDeprovConfig = new AutoDeprovisioningConfiguration();
            // The time values and RunAtPM are required, because their int and bool casts throw on
            // a missing element.
            AutoDeprovConfig.RunAtHour = (int)root.Element(IdentConstants.AUTO_DEPROV_RUN_AT_HOUR);
            AutoDeprovConfig.RunAtMinute = (int)root.Element(IdentConstants.AUTO_DEPROV_RUN_AT_MINUTE);
            AutoDeprovConfig.RunAtPM = (bool)root.Element(IdentConstants.AUTO_DEPROV_RUN_AT_PM);
            AutoDeprovConfig.RunAsUserName = (String)root.Element(IdentConstants.AUTO_DEPROV_RUN_AS_USER_NAME);
            AutoDeprovConfig.RunAsUserPawword = (String)root.Element(IdentConstants.AUTO_DEPROV_RUN_AS_USER_PASSWORD);


            var sfile = root.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE);
            AutoDeprovConfig.SourceFile = new ProvioningSourceFile(
                (string)sfile.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_PATH),
                (bool)sfile.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_TSV));

            var colList = sfile.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMNS);
            if (AutoDeprovConfig.SourceFile != null)
            {
                foreach (var col in colList.Elements(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN))
                {
                    if (!AutoDeprovConfig.SourceFile.ColumnNames.Contains(col.Value))
                    {
                        LoggerSimple.LogError("Auto Provision Source file does not have column any more: " + (string)col);
                    }
                }

            }

            // These three strings may be missing and then read back as null.
            AutoDeprovConfig.TermDateColName = (string)root.Element(IdentConstants.AUTO_DEPROV_TERM_DATE_COL);
            AutoDeprovConfig.TermUsername = (string)root.Element(IdentConstants.AUTO_DEPROV_TERM_USERNAME_COL);
            AutoDeprovConfig.UserNameType = (string)root.Element(IdentConstants.AUTO_DEPROV_USERNAME_TYPE);

            var rulesElement = root.Element(IdentConstants.AUTO_DEPROV_RULES);

            foreach (var r in rulesElement.Elements(IdentConstants.AUTO_DEPROV_RULE))
            {
                Rule rule = new Rule();
                var ifs = r.Element(IdentConstants.AUTO_DEPROV_RULE_CONDITIONS);
                foreach (var condition in ifs.Elements(IdentConstants.AUTO_DEPROV_RULE_CONDITION))
                {
                    RuleCondition rulecond = new RuleCondition();
                    rulecond.ColumnName = (string)condition.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN);
                    string op = (String)condition.Element(IdentConstants.AUTO_DEPROV_RULE_CONDITION_OP);
                    rulecond.op = (Operators)Enum.Parse(typeof(Operators), op);
                    rulecond.ConditionValue = (string)condition.Element(IdentConstants.AUTO_DEPROV_RULE_CONDITION_VALUE);
                    rule.ifStatements.Add(rulecond);
                }
                // parseSetting parses templates before this section, so template names saved in
                // the file can be found here. What an unknown name returns depends on
                // TemplateManager.getTemplate.
                rule.RuleTemplate = TemplateManager.getInstance().getTemplate((string)r.Element(IdentConstants.AUTO_DEPROV_RULE_TEMPLATE));
                // The selector must be an exact ConditionLogic member name, or Enum.Parse throws
                // and the whole section is dropped.
                rule.selector = (ConditionLogic)Enum.Parse(typeof(ConditionLogic), (string)r.Element(IdentConstants.AUTO_DEPROV_RULE_LOGIC_OP));

                AutoDeprovConfig.Rules.Add(rule);
            }
            AutoDeprovConfig.DefaultTemplate = TemplateManager.getInstance().getTemplate((string)root.Element(IdentConstants.AUTO_DEPROV_DEFAULT_TEMPLATE));

            var systems = root.Element(IdentConstants.AUTO_DEPROV_SYSTEMS);
            // Names of the form "UserConfig_..._Input" are mapped to ITSystem members; for example
            // "UserConfig_Lync_Acount_Input" becomes OnPremisesLync2010. Any other value must be
            // an exact member name such as "CloudWebEx". Saving always writes member names, so a
            // file saved by this class takes the fallback branch.
            foreach (var sys in systems.Elements(IdentConstants.AUTO_DEPROV_SYSTEM))
            {
                string systemName = (string)sys;
                if ("UserConfig_AD_Account_Input" == systemName)
                {
                    AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremisesAD);
                }
                else if ("UserConfig_Exchange_Mailbox_Input" == systemName)
                {
                    AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremisesExchange);
                }
                else if ("UserConfig_Lync_Acount_Input" == systemName)
                {
                    AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremisesLync2010);
                }
                else if ("UserConfig_File_Operation_Input" == systemName)
                {
                    AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremiseFileOperations);
                }
                else if ("UserConfig_Office365_Input" == systemName)
                {
                    AutoDeprovConfig.ActionSystems.Add(ITSystem.CloudOffice365);
                }
                else if ("UserConfig_SalesForce_Input" == systemName)
                {
                    AutoDeprovConfig.ActionSystems.Add(ITSystem.CloudSalesForce);
                }
                else if ("UserConfig_WebEx_Input" == systemName)
                {
                    AutoDeprovConfig.ActionSystems.Add(ITSystem.CloudWebEx);
                }
                else
                {

                    AutoDeprovConfig.ActionSystems.Add((ITSystem)Enum.Parse(typeof(ITSystem), systemName));
                }
            }
        }
        /// <summary>
        /// Mirrors parseAutoDeprovConfig and adds the two duplicate name macro formats and the
        /// CSV-to-AD column maps. Any missing required element or bad enum name throws, and
        /// parseSetting then sets AutoProvConfig to null.
        /// </summary>
        private void parseAutoProvConfig(XElement rele)
        {

            XElement root = rele.Element(IdentConstants.AUTO_PROV_CONFIG);
            if (root == null)
            {
                return;
            }
            AutoProvConfig = new AutoProvisioningConfiguration();
            AutoProvConfig.RunAtHour = (int)root.Element(IdentConstants.AUTO_PROV_RUN_AT_HOUR);
            AutoProvConfig.RunAtMinute = (int)root.Element(IdentConstants.AUTO_PROV_RUN_AT_MINUTE);
            AutoProvConfig.RunAtPM = (bool)root.Element(IdentConstants.AUTO_PROV_RUN_AT_PM);
            AutoProvConfig.DuplicateUsernameMacroFormat = (String)root.Element(IdentConstants.AUTO_PROV_DUPLICATE_USERNAME_MACRO_FORMAT);
            AutoProvConfig.DuplicateCNMacroFormat = (String)root.Element(IdentConstants.AUTO_PROV_DUPLICATE_CN_MACRO_FORMAT);
            AutoProvConfig.RunAsUserName = (String)root.Element(IdentConstants.AUTO_PROV_RUN_AS_USER_NAME);
            AutoProvConfig.RunAsUserPawword = (String)root.Element(IdentConstants.AUTO_PROV_RUN_AS_USER_PASSWORD);

            var sfile = root.Element(IdentConstants.AUTO_PROV_SOURCE_FILE);
            AutoProvConfig.SourceFile = new ProvioningSourceFile(
                (string)sfile.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_PATH),
                (bool)sfile.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_TSV));

            var colList = sfile.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMNS);
            if (AutoProvConfig.SourceFile != null)
            {
                foreach (var col in colList.Elements(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN))
                {
                    if (!AutoProvConfig.SourceFile.ColumnNames.Contains(col.Value))
                    {
                        LoggerSimple.LogError("Auto Provision Source file does not have column any more: " + (String)col);
                    }
                }

            }

            var colMaps = root.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAPS);
            foreach (var m in colMaps.Elements(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP))
            {
                // Each map keeps the CSV column name and the AD property found by name. Map
                // entries are not checked against the source file's columns.
                AutoProvConfig.ColumnMapList.Add(new ColumnMap((string)m.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN),
                    AdUserPropertyHelper.getAdUserPropertyByName((string)m.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP_AD))));
            }

            var rulesElement = root.Element(IdentConstants.AUTO_PROV_RULES);

            foreach (var r in rulesElement.Elements(IdentConstants.AUTO_PROV_RULE))
            {
                Rule rule = new Rule();
                var ifs = r.Element(IdentConstants.AUTO_PROV_RULE_CONDITIONS);
                foreach (var condition in ifs.Elements(IdentConstants.AUTO_PROV_RULE_CONDITION))
                {
                    RuleCondition rulecond = new RuleCondition();
                    rulecond.ColumnName = (string)condition.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN);
                    string op = (String)condition.Element(IdentConstants.AUTO_PROV_RULE_CONDITION_OP);
                    rulecond.op = (Operators)Enum.Parse(typeof(Operators), op);
                    rulecond.ConditionValue = (string)condition.Element(IdentConstants.AUTO_PROV_RULE_CONDITION_VALUE);
                    rule.ifStatements.Add(rulecond);
                }
                rule.RuleTemplate = TemplateManager.getInstance().getTemplate((string)r.Element(IdentConstants.AUTO_PROV_RULE_TEMPLATE));
                rule.selector = (ConditionLogic)Enum.Parse(typeof(ConditionLogic), (string)r.Element(IdentConstants.AUTO_PROV_RULE_LOGIC_OP));

                AutoProvConfig.Rules.Add(rule);
            }
            AutoProvConfig.DefaultTemplate = TemplateManager.getInstance().getTemplate((string)root.Element(IdentConstants.AUTO_PROV_DEFAULT_TEMPLATE));

            var systems = root.Element(IdentConstants.AUTO_PROV_SYSTEMS);
            foreach (var sys in systems.Elements(IdentConstants.AUTO_PROV_SYSTEM))
            {
                string systemName = (string)sys;
                if ("UserConfig_AD_Account_Input" == systemName)
                {
                    AutoProvConfig.ActionSystems.Add(ITSystem.OnPremisesAD);
                }
                else if ("UserConfig_Exchange_Mailbox_Input" == systemName)
                {
                    AutoProvConfig.ActionSystems.Add(ITSystem.OnPremisesExchange);
                }
                else if ("UserConfig_Lync_Acount_Input" == systemName)
                {
                    AutoProvConfig.ActionSystems.Add(ITSystem.OnPremisesLync2010);
                }
                else if ("UserConfig_File_Operation_Input" == systemName)
                {
                    AutoProvConfig.ActionSystems.Add(ITSystem.OnPremiseFileOperations);
                }
                else if ("UserConfig_Office365_Input" == systemName)
                {
                    AutoProvConfig.ActionSystems.Add(ITSystem.CloudOffice365);
                }
                else if ("UserConfig_SalesForce_Input" == systemName)
                {
                    AutoProvConfig.ActionSystems.Add(ITSystem.CloudSalesForce);
                }
                else if ("UserConfig_WebEx_Input" == systemName)
                {
                    AutoProvConfig.ActionSystems.Add(ITSystem.CloudWebEx);
                }
                else
                {

                    AutoProvConfig.ActionSystems.Add((ITSystem)Enum.Parse(typeof(ITSystem), systemName));
                }
            }
        }

        /// <summary>
        /// Applies a parsed document to the current state in a fixed order. Every step up to the UI
        /// system maps is unguarded, so an exception there skips everything after it and reaches
        /// the caller. The six trailing sections each have their own try, so one failing section
        /// does not stop the others. Templates must come before auto provisioning so rule templates
        /// resolve.
        /// </summary>
        internal void parseSetting(XElement rele)
        {

            var lovs = rele.Element(IdentConstants.LOV_List);
            if (lovs != null)
            {
                foreach (var lov in lovs.Elements())
                {
                    // Each LOV item needs a Name attribute, or .Value throws. A repeated name
                    // keeps the element of the last item read.
                    string strlov = lov.Attribute("Name").Value;
                    lovList[strlov] = lov.Element(IdentConstants.LOV_Values);
                }
            }

            var reqItems = rele.Element(IdentConstants.REQUIRED_ITEMS);
            // The list is replaced, not appended to, so a file without the section leaves it
            // empty.
            this.RequitedItems = new List<string>();
            if (reqItems != null)
            {
                foreach (var reqItem in reqItems.Elements())
                {
                    string reqI = (string)reqItem;
                    RequitedItems.Add(reqI);
                }
            }

            var hiddenItems = rele.Element(IdentConstants.HIDDEN_ITEMS);
            this.HiddenItems = new List<string>();
            if (hiddenItems != null)
            {
                foreach (var reqItem in hiddenItems.Elements())
                {
                    string reqI = (string)reqItem;
                    HiddenItems.Add(reqI);
                }
            }

            WorkDomain = (string)rele.Element("WorkDomain");
            LookupContext = (string)rele.Element("LookupContext");

            var smtp = rele.Element(IdentConstants.SMTP);
            if (smtp != null)
            {
                // Without an SMTP element the static SMTP setting is left as it was.
                SmtpBralafen.setSmtpSetting(SmtpBralafen.fromXml(smtp));
            }

            this.Office365GlobalAdminUserName = (string)rele.Element("EnvironmentConfig_Office365_UserID");
            this.Office365GlobalAdminUserPassword = (string)rele.Element("EnvironmentConfig_Office365_PW");
            this.Office365GlobalUpnSuffix = (string)rele.Element("EnvironmentConfig_Office365_UPN_Suffix");

            
            var generateUserSummaryElement = rele.Element(IdentConstants.EnvironmentConfig_GenerateUserSummary);
            if (generateUserSummaryElement != null)
            {
                // Boolean.Parse trims surrounding whitespace and ignores case, but any other text,
                // such as "1", throws FormatException and stops the parse here.
                this.generateUserSummary = Boolean.Parse(generateUserSummaryElement.Value);
            }

            var allowReuseSamAccount = rele.Element(IdentConstants.EnvironmentConfig_AllowReuseSamAccount);
            if (allowReuseSamAccount != null)
            {
                this.AllowReuseSamAccountName = Boolean.Parse(allowReuseSamAccount.Value);
            }

            var discoveryMode = rele.Element(IdentConstants.CACHE_DISCOVERY_MODE);
            if (discoveryMode != null)
            {
                // Not guarded: a name that is not a DiscoveryMode member throws, and everything
                // after this step is skipped.
                this.DiscoveryModeCurrent = (DiscoveryMode)Enum.Parse(typeof(DiscoveryMode), (string)discoveryMode);
            }

            var previewUserSummaryElement = rele.Element(IdentConstants.EnvironmentConfig_PreviewUserSummary);
            if (previewUserSummaryElement != null)
            {
                this.previewUserSummary = Boolean.Parse(previewUserSummaryElement.Value);
            }

            var includeUnixAttributes = rele.Element(IdentConstants.EnvironmentConfig_IncluideADUnixAttributes);
            if (includeUnixAttributes != null)
                this.IncludeUnixAttributes = Boolean.Parse(includeUnixAttributes.Value);

            var extAttributes = rele.Element(IdentConstants.EnvironmentConfig_ExtensionAttributes);
            if (extAttributes != null)
                this.extensionAttributes = Boolean.Parse(extAttributes.Value);
            
            // Guarded on its own, so a bad level name keeps the current level and the rest of the
            // parse goes on.
            try
            {
                String loglevel = (string)rele.Element(IdentConstants.LOG_LEVEL);
                if (loglevel != null)
                {
                    this.logLevel = (ZNLogManager.LogLevel)Enum.Parse(typeof(ZNLogManager.LogLevel), loglevel);
                    LoggerSimple.setLogLevel(this.logLevel);
                }
                
            }
            catch (Exception)
            {
                
            }

            this.CurrentTemplateName = (string)rele.Element(CURRENT_TEMPLATE);



            var passwordPolicyRoot = rele.Element(IdentConstants.PasswordPolicy);
            if (passwordPolicyRoot != null)
            {
                // The int and bool casts throw on a missing child or bad text, so a partial policy
                // section stops the parse here.
                PasswordSetting.Length = (int)passwordPolicyRoot.Element(IdentConstants.PasswordLength);
                PasswordSetting.LowerCaseRequired = (bool)passwordPolicyRoot.Element(IdentConstants.PasswordLowerCaseRequired);
                PasswordSetting.UpperCaseRequired = (bool)passwordPolicyRoot.Element(IdentConstants.PasswordUpperCaseRequired);
                PasswordSetting.NumbersRequired = (bool)passwordPolicyRoot.Element(IdentConstants.PasswordNumbersRequired);
                PasswordSetting.SymbolsRequired = (bool)passwordPolicyRoot.Element(IdentConstants.PasswordSymbolsRequired);
            }

            var cloud_data = rele.Element(IdentConstants.CLOUD_DATA);
            if (cloud_data != null)
            {
                // A missing child sets that value to null.
                this.CloudData.CloudPort = (string)cloud_data.Element(IdentConstants.CLOUD_PORT);
                this.CloudData.CloudURL = (string)cloud_data.Element(IdentConstants.CLOUD_URL);
                this.CloudData.UID = (string)cloud_data.Element(IdentConstants.UID);
            }




            var templates = rele.Element(IdentConstants.Templates);
            // The Templates element is required. Without it, templates is null and this line
            // throws, so loadSetting treats the file as corrupted. getSettingAsXml always writes
            // the element.
            foreach (var t in templates.Elements(IdentConstants.Template))
            {
                // Templates read in this format are created with TemplateType.TERM; only
                // parseLegacyFile creates HIRE templates.
                var template = new Template(TemplateType.TERM);
                template.Name = (string)t.Attribute("Name");
                // The current time is used only when the attribute is missing. If it is present
                // but cannot be parsed, TryParse sets tt to DateTime.MinValue, and that becomes
                // the creation time. The same holds for LastModified below.
                DateTime tt = DateTime.Now;

                XAttribute xt = t.Attribute("CreatedAt");
                if (xt != null)
                {
                    DateTime.TryParse(xt.Value, out tt);
                }
                template.CreateTime = tt;

                DateTime tlm = DateTime.Now;
                xt = t.Attribute("LastModified");
                if (xt != null)
                {
                    DateTime.TryParse(xt.Value, out tlm);
                }
                template.LastModified = tlm;
                template.CretedBy = (string)t.Attribute("CreatedBy");
                template.LastModifiedBy = (string)t.Attribute("LastModifiedBy");

                // Every child element is treated as an item, whatever its element name, and every
                // item gets the "Active Directory" category.
                foreach (var i in t.Elements())
                {
                    string tname = (string)i.Attribute("Name");
                    TemplateItem item = null;
                    // This name must match the spelling used when saving. Its value is rebuilt
                    // from the AdAttributeModification children. The two Enum.Parse calls throw on
                    // unknown names and abort the rest of parseSetting.
                    if (tname == "TasksADAttributeMOdifications")
                    {
                        HashSet<AdAttributeModification> modifications = new HashSet<AdAttributeModification>();
                        foreach (XElement mod in i.Elements("AdAttributeModification"))
                        {
                            AdAttributeModification mm = new AdAttributeModification();
                            mm.adProperty = (AdUserProperty)Enum.Parse(typeof(AdUserProperty), (string)mod.Element("AdAttributeName"));
                            mm.action = (AdAttributeAction)Enum.Parse(typeof(AdAttributeAction), (string)mod.Element("AdAttributeAction"));
                            mm.newValue = (string)mod.Element("AdAttributeValue");
                            modifications.Add(mm);
                        }
                        item = new TemplateItem(tname, "Active Directory", modifications, "Ad Atttr modifications");
                    }
                    else
                    {
                        // Ordinary items take their value from the Value attribute as a string, so
                        // a missing attribute gives null. Non-string values do not come back with
                        // their original type.
                        item = new TemplateItem(tname, "Active Directory", (string)i.Attribute(IdentConstants.Value));
                    }
                    template.addTemplateItem(item);

                }
                TemplateManager.getInstance().addNewTemplate(template);
            }

            var itSystemsNode = rele.Element(IdentConstants.Itsystems);
            if (itSystemsNode != null)
            {

                foreach (var ph in itSystemsNode.Elements(IdentConstants.Itsystem))
                {

                    // Older names are renamed before parsing: "OnPremisesExchangeUm" becomes
                    // "OnPremisesExchangeUM" and "WebEx" becomes "CloudWebEx". Saved custom script
                    // entries are skipped, so that system keeps its default.
                    string sysname = (string)ph.Attribute("Name");
                    // The Enable attribute is required; the bool cast throws when it is missing.
                    bool enable = (bool)ph.Attribute(IdentConstants.Enable);
                    if ("OnPremisesExchangeUm" == sysname)
                    {
                        sysname = "OnPremisesExchangeUM";
                    }
                    else if ("WebEx" == sysname)
                    {
                        sysname = "CloudWebEx";
                    }
                    else if ("OnPremisesCustomScript" == sysname)
                    {
                        continue;
                    }

                    // Any other name must match an ITSystem member exactly, or Enum.Parse throws
                    // and the rest of parseSetting is skipped.
                    setITSystemEnabled((ITSystem)Enum.Parse(typeof(ITSystem), sysname), enable);
                }
            }


            #region UI hide systems
            // Hide and required flags are parsed strictly by member name, with no renaming, and
            // each entry needs an Enable attribute.
            var UIHideSystemsNode = rele.Element(IdentConstants.UIHideSystems);
            if (UIHideSystemsNode != null)
            {
                foreach (var ph in UIHideSystemsNode.Elements(IdentConstants.UIHideSystem))
                {
                    string sysname = (string)ph.Attribute("Name");
                    bool enable = (bool)ph.Attribute(IdentConstants.Enable);

                    setUIHideSystemEnabled((UIHideSystem)Enum.Parse(typeof(UIHideSystem), sysname), enable);
                }
            }
            #endregion

            #region UI hide required
            var UIRequierdSystemsNode = rele.Element(IdentConstants.UIRequierdSystems);
            if (UIRequierdSystemsNode != null)
            {

                foreach (var ph in UIRequierdSystemsNode.Elements(IdentConstants.UIRequierdSystem))
                {

                    string sysname = (string)ph.Attribute("Name");
                    bool enable = (bool)ph.Attribute(IdentConstants.Enable);

                    setUIRequierdSystemEnabled((UIRequierdSystem)Enum.Parse(typeof(UIRequierdSystem), sysname), enable);
                }
            }
            #endregion

            // On failure the section's configuration becomes null. Savers skip null
            // configurations, so a section that fails to load is left out of the file at the next
            // save.
            try
            {

                parseAutoProvConfig(rele);

            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading auto provisioning configuration data", e);
                this.AutoProvConfig = null;
            }

            try
            {
                parseAutoDeprovConfig(rele);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading auto deprovisioning configuration data", e);
                this.AutoDeprovConfig = null;
            }

            try
            {
                parseRunAsConfig(rele);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading run as configuration data", e);
                this.RunAsConfig = null;
            }
            try
            {
                parseDataSyncConfig(rele);

            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading data sync configuration data", e);
                this.DataSyncConfiguration = null;
            }
            try
            {
                parseDynamicGroupConfig(rele);

            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading Dynamic Groups configuration data", e);
                this.DynamicGroupConfiguration = null;
            }

            try
            {
                // Entries are added to MacroManager's existing collection without clearing it
                // first.
                parseCustomMacroMaps(rele);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading custom macro mappings data", e);
                this.DynamicGroupConfiguration = null;
            }

        }


        /// <summary>
        /// Turns the legacy format into templates. Each root child whose name starts with the
        /// Template prefix becomes a HIRE template named after the element. Its group children are
        /// joined into one comma-separated item plus a count. For example, groups "Sales" and "HR"
        /// become UserConfig_ADGroup "Sales,HR" with a computed count of "2".
        /// </summary>
        private void parseLegacyFile(XElement rele)
        {
            foreach (XElement ele in rele.Elements())
            {
                if (ele.Name.LocalName.StartsWith(IdentConstants.Template))
                {
                    Template temp = new Template(TemplateType.HIRE);
                    temp.Name = ele.Name.LocalName;
                    string adGroups = null;
                    int groupCount = 0;
                    foreach (XElement e in ele.Elements())
                    {
                        // Matches UserConfig_ADGroup1, UserConfig_ADGroup2 and so on, but not the
                        // count element. That one goes through the else branch as an ordinary item
                        // before the computed count is added below.
                        if (e.Name.LocalName.StartsWith("UserConfig_ADGroup") && "UserConfig_ADGroupCount" != e.Name.LocalName)
                        {
                            if (adGroups == null)
                            {
                                adGroups = e.Value;

                            }
                            else
                            {
                                adGroups = adGroups + "," + e.Value;
                            }
                            groupCount++;
                        }
                        else
                        {
                            var item = new TemplateItem(e.Name.LocalName, "Active Directory", e.Value);
                            temp.addTemplateItem(item);
                        }
                    }

                    if (adGroups != null)
                    {
                        var item = new TemplateItem("UserConfig_ADGroup", "Active Directory", adGroups);
                        temp.addTemplateItem(item);
                    }
                    // Added even when there were no group elements, in which case the count is
                    // "0".
                    temp.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", groupCount.ToString());
                    TemplateManager.getInstance().addNewTemplate(temp);
                }
            }
        }

        /// <summary>
        /// A system missing from the map counts as enabled, so a new ITSystem member with no stored
        /// flag is treated as on.
        /// </summary>
        public bool isITSystemEnabled(ITSystem name)
        {
            return !itSystemEnableMap.ContainsKey(name) || itSystemEnableMap[name];
        }

        /// <summary>
        /// Only keys already in the map are listed, so systems treated as enabled only because they
        /// are missing are not returned.
        /// </summary>
        public IList<ITSystem> getEnabledSystems()
        {
            IList<ITSystem> enabledSystems = new List<ITSystem>();
            foreach (var key in itSystemEnableMap.Keys)
            {
                if (isITSystemEnabled(key))
                {
                    enabledSystems.Add(key);
                }
            }

            return enabledSystems;
        }

        /// <summary>
        /// A missing key counts as disabled, unlike isITSystemEnabled.
        /// </summary>
        public bool isUIHideSystemEnabled(UIHideSystem name)
        {
            return UIHideSystemEnableMap.ContainsKey(name) && UIHideSystemEnableMap[name];
        }

        /// <summary>
        /// Lists keys whose stored flag is true, in SortedList order.
        /// </summary>
        public IList<UIHideSystem> getEnabledSystemsUI()
        {
            IList<UIHideSystem> enabledSystems = new List<UIHideSystem>();
            foreach (var key in UIHideSystemEnableMap.Keys)
            {
                if (isUIHideSystemEnabled(key))
                {
                    enabledSystems.Add(key);
                }
            }

            return enabledSystems;
        }

        public bool isUIRequierdSystemEnabled(UIRequierdSystem name)
        {
            return UIRequierdSystemEnableMap.ContainsKey(name) && UIRequierdSystemEnableMap[name];
        }

        /// <summary>
        /// Same rule as getEnabledSystemsUI, applied to the required-item map.
        /// </summary>
        public IList<UIRequierdSystem> getEnabledSystemsRequiredUI()
        {
            IList<UIRequierdSystem> enabledSystems = new List<UIRequierdSystem>();
            foreach (var key in UIRequierdSystemEnableMap.Keys)
            {
                if (isUIRequierdSystemEnabled(key))
                {
                    enabledSystems.Add(key);
                }
            }

            return enabledSystems;
        }





        #endregion
        #region License

        /// <summary>
        /// Makes sure the roaming application data subfolder exists. If there is no license file,
        /// it creates a default License, saves it encrypted and returns it. Otherwise it reads the
        /// bytes, decrypts them with Crypto.decrypt and builds the License from the result. Read or
        /// decrypt failures are not caught here.
        /// </summary>
        public License getLicense()
        {

            string bralafenRoaming = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bralafen");
            if (!Directory.Exists(bralafenRoaming))
            {
                Directory.CreateDirectory(bralafenRoaming);
            }

            string license = System.IO.Path.Combine(bralafenRoaming, licenseFileName);
            if (!System.IO.File.Exists(license))
            {
                LoggerSimple.LogInfo("License file does not exist");
                var lic = new License();
                SaveLicense(lic);
                return lic;
            }


            LoggerSimple.LogInfo("Parsing license file");
            var filename = license;
            var pwd = File.ReadAllBytes(filename);
            var pwdDecoded = Crypto.decrypt(pwd);
            var licObj = new License(pwdDecoded);
            // Logs the start date, expiry date and e-mail of the loaded license at info level.
            LoggerSimple.LogInfo("License Key: Start=" + licObj.StartDate + ". Expire=" + licObj.ExpireDate + ". License is for: " + licObj.EMail);
            return licObj;


        }

        #endregion

        /// <summary>
        /// Inserts the flag or replaces the existing one. Reloading an entry with the same key
        /// overwrites it and never adds a second one.
        /// </summary>
        internal void setITSystemEnabled(ITSystem name, bool enabled)
        {

            this.itSystemEnableMap[name] = enabled;

        }

        internal void setUIHideSystemEnabled(UIHideSystem name, bool enabled)
        {

            this.UIHideSystemEnableMap[name] = enabled;

        }

        internal void setUIRequierdSystemEnabled(UIRequierdSystem name, bool enabled)
        {

            this.UIRequierdSystemEnableMap[name] = enabled;

        }

        internal void setGenerateUserSummary(bool gen)
        {
            this.generateUserSummary = gen;
        }

        internal Boolean isGenerateUserSummary()
        {
            return this.generateUserSummary;
        }

        internal void setPreviewUserSummary(bool gen)
        {
            this.previewUserSummary = gen;
        }

        internal Boolean isPreviewUserSummary()
        {
            return this.previewUserSummary;
        }
        /// <summary>
        /// Encrypts the license's ToString text and writes it to the roaming subfolder, then marks
        /// the file hidden. The existing file is deleted first, because File.WriteAllBytes cannot
        /// overwrite a hidden file and throws UnauthorizedAccessException. Errors are logged and
        /// not rethrown.
        /// </summary>
        internal void SaveLicense(License lc)
        {
            try
            {
                string bralafenRoaming = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bralafen");
                if (!Directory.Exists(bralafenRoaming))
                {
                    Directory.CreateDirectory(bralafenRoaming);
                }
                string license = System.IO.Path.Combine(bralafenRoaming, licenseFileName);
                Byte[] pwd = Crypto.encryptToBytes(lc.ToString());
                if (File.Exists(license))
                {
                    File.Delete(license);
                }

                File.WriteAllBytes(license, pwd);
                File.SetAttributes(license, File.GetAttributes(license) | FileAttributes.Hidden);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Bralafen", "Failed to save license on system", e);
            }
        }


        /// <summary>
        /// Stores the new level and writes the whole settings file right away. It does not pass the
        /// level to LoggerSimple; parseSetting does that on the next load.
        /// </summary>
        public void saveLogSetting(ZNLogManager.LogLevel logLvl)
        {
            this.logLevel = logLvl;
            this.SaveSetting();
        }

        public ZNLogManager.LogLevel GetLogLevel()
        {
            return logLevel;
        }

        /// <summary>
        /// Both SMTP accessors use the static on SmtpBralafen, so changes show up in the next saved
        /// document.
        /// </summary>
        internal void setSmtpSetting(SmtpBralafen smtp)
        {
            SmtpBralafen.setSmtpSetting(smtp);
        }

        internal SmtpBralafen getSmtpSetting()
        {
            return SmtpBralafen.getSmtpSetting();
        }

        internal void setDiscoveryMode(DiscoveryMode discoveryMode)
        {
            this.DiscoveryModeCurrent = discoveryMode;
        }

        /// <summary>
        /// True only for DiscoveryMode.AUTO. Until parseSetting or setDiscoveryMode assigns a
        /// value, the property holds the enum's zero value.
        /// </summary>
        internal bool isDiscoveryInAutoMode()
        {
            return this.DiscoveryModeCurrent == DiscoveryMode.AUTO;
        }

        public DiscoveryMode DiscoveryModeCurrent { get; set; }

        /// <summary>
        /// Adds the element under the name or replaces the one already there. It is written out on
        /// the next save.
        /// </summary>
        internal void setLovs(string anme, XElement rele) 
        {
            this.lovList[anme] = rele;
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        internal XElement getLovs(string anme)
        {
            if (this.lovList.ContainsKey(anme))
            {
                return this.lovList[anme];
            }
            return null;
        }

        /// <summary>
        /// These stay null until their section is parsed from the file or a caller sets them. A
        /// null configuration is left out of the saved document.
        /// </summary>
        public AutoProvisioningConfiguration AutoProvConfig { get; set; }
        public RunAsConfiguration RunAsConfig { get; set; }
        public AutoDeprovisioningConfiguration AutoDeprovConfig { get; set; }
        public DataSyncConfigurationData DataSyncConfiguration { get; set; }
        public DynamicGroupConfiguration DynamicGroupConfiguration { get; set; }

        /// <summary>
        /// Replaces MacroManager's mappings with the given ones in memory only. Call SaveSetting to
        /// write them to the file.
        /// </summary>
        public void saveCustomMacroMapping(ICollection<CustomMacroMap> customMacroMaps)
        {
            MacroManager.getInstance().getCustomMacroMapping().Clear();
            foreach (var cm in customMacroMaps)
            {
                MacroManager.getInstance().getCustomMacroMapping().Add(cm);
            }
        }

        /// <summary>
        /// The maps root is always added, even when there are no mappings. MapFrom has its spaces
        /// escaped, while MapTo is written as it is.
        /// </summary>
        private void saveCustomMacroMaps(XElement rele)
        {
            try
            {
                var customMacroMapsRoot = new XElement(IdentConstants.CUSTOM_MACRO_MAPS);

                foreach (var cm in MacroManager.getInstance().getCustomMacroMapping())
                {
                    var mapRoot = new XElement(IdentConstants.CUSTOM_MACRO_MAP);
                    customMacroMapsRoot.Add(mapRoot);                    
                    mapRoot.Add(new XElement(IdentConstants.CUSTOM_MACRO_MAP_FROM, escapeMapValue(cm.MapFrom)));
                    mapRoot.Add(new XElement(IdentConstants.CUSTOM_MACRO_MAP_TO, cm.MapTo));                    
                }

                rele.Add(customMacroMapsRoot);
            }
            catch (Exception e)
            {
                MessageBox.Show("Saving Custom Macro Map Failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Failed to save custom macro settings", e);
            }
        }

        /// <summary>
        /// Unescapes each MapFrom value and skips entries where it is empty. Valid entries are
        /// added to MacroManager's collection.
        /// </summary>
        private void parseCustomMacroMaps(XElement rele)
        {
            XElement root = rele.Element(IdentConstants.CUSTOM_MACRO_MAPS);
            if (root == null)
            {
                return;
            }

            foreach (var node in root.Elements(IdentConstants.CUSTOM_MACRO_MAP))
            {                
                string mapFrom = unescapeMapValue((string)node.Element(IdentConstants.CUSTOM_MACRO_MAP_FROM));
                if (!string.IsNullOrEmpty(mapFrom))
                {
                    CustomMacroMap map = new CustomMacroMap(mapFrom, (string)node.Element(IdentConstants.CUSTOM_MACRO_MAP_TO));
                    MacroManager.getInstance().getCustomMacroMapping().Add(map);
                }
            }
        }

    
        /// <summary>
        /// Replaces each space character with "%SPACE%" and leaves tabs and other whitespace alone.
        /// For example, "first name" becomes "first%SPACE%name", and unescapeMapValue turns it
        /// back.
        /// </summary>
        private string escapeMapValue(string val)
        {
            StringBuilder builder = new StringBuilder();
            char[] charArr = val.ToCharArray(); 
            foreach (char ch in charArr)
            {
                if (ch == ' ')
                {
                    builder.Append("%SPACE%");
                }
                else
                {
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Reverses escapeMapValue by turning every "%SPACE%" back into a single space.
        /// </summary>
        private string unescapeMapValue(string val)
        {
            return val.Replace("%SPACE%", " ");
        }

        internal void setIncludeUnixAttributes(bool p)
        {
            this.IncludeUnixAttributes = p;
        }
        internal void setExtensionAttributes(bool p)
        {
            this.extensionAttributes = p;
        }

        /// <summary>
        /// Saved as a bool element and read back with Boolean.Parse only when that element exists.
        /// </summary>
        public bool extensionAttributes { get; set; }

        /// <summary>
        /// Same handling as extensionAttributes, under the IncluideADUnixAttributes element name.
        /// </summary>
        public bool IncludeUnixAttributes { get; set; }

        /// <summary>
        /// Kept in memory only; it is not part of the saved document.
        /// </summary>
        public bool PromptBeforeSaving
        {
            get
            {
                return this.promptBeforeSaving;
            }
            set
            {
                this.promptBeforeSaving = value;
            }
        }

        /// <summary>
        /// Replaced by a new list on every parse and written out in full on every save.
        /// </summary>
        public IList<string> RequitedItems { get; internal set; }

        public IList<string> HiddenItems { get; internal set; }

        /// <summary>
        /// Not written to or read from the settings document by this class.
        /// </summary>
        public bool UseGlobalOffice365Crednetail { get; internal set; }

        /// <summary>
        /// The UPN suffix and the two admin properties below are set by parseSetting from plain
        /// elements and saved back the same way.
        /// </summary>
        public String Office365GlobalUpnSuffix { get; internal set; }

        public String Office365GlobalAdminUserName { get; internal set; }

        public String Office365GlobalAdminUserPassword { get; internal set; }
    }

}
