/*
 * Loads, holds and saves the application's settings through one lazily created instance. The
 * constructor picks hire or term file names from the running executable's path and creates the
 * data folder. It then sets defaults and loads in order: a JSON file of common settings, an older
 * XML file migrated once if present, then the current XML file, which fills flags, lists, password
 * and cloud data, registers templates with TemplateManager, and reads the optional provisioning,
 * deprovisioning, run-as, data-sync, dynamic-group and macro sections. Saving rebuilds the XML
 * tree from in-memory state, writes it, then writes the JSON. A failing optional section is nulled
 * on its own, while any other parse failure marks the whole XML file as corrupted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using System.Security.Principal;
using Newtonsoft.Json;
using System.Security.AccessControl;
using SelvaTor.Settings;

namespace SelvaTor
{
    /// <summary>
    /// Its file paths and the SMTP data it hands out are static, so they are process-wide; the
    /// private constructor is called only from getInstance, which caches the one instance.
    /// </summary>
    public class PersistSetting
    {
        /// <summary>
        /// Legacy XML path that loadSetting migrates once; the constructor overwrites this and
        /// documentPath with the hire or term names before any file is read, so these initializers
        /// hold only until then.
        /// </summary>
        private static String oldDocumentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV4Settings.xml");
        /// <summary>
        /// Current XML path; every read and write of the main settings file goes through this
        /// static field.
        /// </summary>
        private static String documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV5Settings.xml");
        /// <summary>
        /// JSON file for the values kept in CommonSettings, stored in a data subfolder of the
        /// application's base directory.
        /// </summary>
        private static String commonDataPath =  Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data\\ZNCommonSettings.json");
        /// <summary>
        /// The initializer is overridden by initDefaultSettings, which sets false, so an install
        /// whose file lacks this flag ends up with previews off.
        /// </summary>
        private bool previewUserSummary = true;
        
        /// <summary>
        /// Set once, on the first getInstance call, and returned by every later call.
        /// </summary>
        private static PersistSetting s_instance = null;
        /// <summary>
        /// Kept only in memory; neither getSettingAsXml nor parseSetting touches it.
        /// </summary>
        private bool promptBeforeSaving = false;
        private bool generateUserSummary = true;
        /// <summary>
        /// File name of the encrypted license that SaveLicense writes under the user's roaming
        /// application-data folder.
        /// </summary>
        private string licenseFileName = "znconfig.dat";
        /// <summary>
        /// Starting level; replaced by the LOG_LEVEL value when the XML holds a valid one, and
        /// written back on every save.
        /// </summary>
        private ZNLogManager.LogLevel logLevel = ZNLogManager.LogLevel.INFO;
        /// <summary>
        /// Element name, not a template name, under which CurrentTemplateName is stored in the XML.
        /// </summary>
        private string CURRENT_TEMPLATE = "FirstSelectedTemplate";
        /// <summary>
        /// Set from the executable path in the constructor; it selects the term file names, skips
        /// the legacy migration, and excludes the data-sync, dynamic-group and macro sections from
        /// both load and save.
        /// </summary>
        private Boolean isZTerm = false;
        /// <summary>
        /// LOV_Values elements read from the XML, keyed by list name; getSettingAsXml writes them
        /// back under LOV_List on each save, and the setLovs methods change CommonSettings rather
        /// than this dictionary.
        /// </summary>
        private Dictionary<string, XElement> lovList = new Dictionary<string, XElement>();

        /// <summary>
        /// The first call runs the whole load inside the constructor, including any legacy
        /// migration save and template registration; later calls return the same object without
        /// reloading.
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
        /// The only caller is getInstance; the object is fully loaded, defaults and file values
        /// applied, before the constructor returns.
        /// </summary>
        private PersistSetting()
        {
            // Element 0 of the command-line array is the path of the running executable and is the
            // only input that decides the mode; for example C:\Apps\MyTerm.exe lower-cases to a
            // string containing term.exe at an index above zero, which selects term mode.
            string codeBase = Environment.GetCommandLineArgs()[0];
            LoggerSimple.LogInfo("Running code base: " + codeBase);
            if (codeBase.ToLower().IndexOf("term.exe") > 0)
            {
                isZTerm = true;
            }

            // The paths are set before loadSetting runs, because every read and write of the XML
            // uses these static fields.
            if (!isZTerm)
            {
                oldDocumentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV4Settings.xml");
                documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV5Settings.xml");
            }
            else
            {
                oldDocumentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZTermV4Settings.xml");
                documentPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZTermV5Settings.xml");
            }
            // Logs the chosen path and mode so each run's log shows which settings file it used.
            LoggerSimple.LogInfo("Setting file path: " + documentPath + ". Is Zterm: " + isZTerm);

            var dir = Path.GetDirectoryName(commonDataPath);
            // The folder must exist before saveCommonSettings, because File.WriteAllText does not
            // create missing directories.
            if (!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }

            // PasswordSetting and CloudData must exist before loading, since parseSetting writes
            // into them instead of replacing them; the defaults set next are then overwritten by
            // whatever the file holds.
            this.PasswordSetting = new PasswordPolicy();
            this.CloudData = new CloudData();
            initDefaultSettings();
            loadSetting();

            var dm = SettingDataManager.getInstance();
        }

        /// <summary>
        /// Defaults applied before any file is read; a value missing from the XML keeps what is set
        /// here.
        /// </summary>
        private void initDefaultSettings()
        {
            setGenerateUserSummary(true);
            setPreviewUserSummary(false);
            this.AllowReuseSamAccountName = false; 
            this.RequitedItems = new List<String>();
            this.HiddenItems = new List<String>();
        }

        /// <summary>
        /// Order matters: CommonSettings must exist before parseSetting merges LOV values into it,
        /// the legacy file is migrated before IsFirstRun is computed, and default templates are
        /// initialized last, after parsed templates are registered.
        /// </summary>
        private void loadSetting()
        {
            loadCommongSettings();

            // Migration runs only outside term mode: the legacy templates go into TemplateManager,
            // are saved to the current XML path, and the old file is renamed with an .old suffix
            // so later starts do not import it again.
            if (!isZTerm && File.Exists(oldDocumentPath))
            {
                // Unlike the current file below, a legacy file that fails to load or parse is not
                // caught here, and the exception leaves the constructor.
                var rele = XElement.Load(oldDocumentPath);
                parseLegacyFile(rele);
                // Writes the migrated templates and current defaults to documentPath before the
                // rename, so the data is on disk under the new name before the old file is moved
                // away.
                SaveSetting();

                // The target uses the hire file name directly, which matches oldDocumentPath
                // because this branch runs only outside term mode; File.Move throws if the .old
                // file already exists.
                File.Move(oldDocumentPath, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZHireV4Settings.xml.old"));
            }

            // Computed after migration, so a migration whose save succeeded has already written
            // documentPath and the run does not count as first.
            IsFirstRun = !File.Exists(documentPath);
            try
            {
                if (File.Exists(documentPath))
                {
                    var rele = XElement.Load(documentPath);
                    parseSetting(rele);
                }
            }
            catch (Exception e)
            {
                // Any exception from loading or parsing ends here, including a missing required
                // element deep in the file; values applied before the failure stay set, and the
                // file is copied aside so the next save may replace documentPath.
                LoggerSimple.LogError("Settings", string.Format("Setting file {0} is corrupted", documentPath), e);
                // Overwrites any earlier backup; documentPath itself stays in place until the next
                // save overwrites it.
                File.Copy(documentPath, documentPath + ".corrupted", true);
                LoggerSimple.LogError(string.Format("Corrupted file is backed up to {0} is corrupted. You can fix it and copy it back to {1}", documentPath + ".corrupted", documentPath));
            }
            // Runs whether or not the XML loaded, after parsed and migrated templates are
            // registered.
            TemplateManager.getInstance().initDefaultTemplates();

        }

        /// <summary>
        /// Deserializes the whole ZNCommonSettings object from JSON; with no file a default object
        /// is created, and nothing is written until the next SaveSetting.
        /// </summary>
        private void loadCommongSettings() {
            if (File.Exists(commonDataPath))
            {
                var data = File.ReadAllText(commonDataPath);
                // Deserialization errors are not caught here, so malformed JSON propagates out of
                // loadSetting and the constructor.
                this.CommonSettings = JsonConvert.DeserializeObject<ZNCommonSettings>(data);
            }
            else
            {
                this.CommonSettings = new ZNCommonSettings();
            }
        }

        /// <summary>
        /// True when no settings file existed when the settings were loaded.
        /// </summary>
        public bool IsFirstRun { get; private set; }

        /// <summary>
        /// Builds and writes the XML through getSettingAsXml, then writes the JSON; when building
        /// fails, getSettingAsXml has shown an error box and returned null, so the XML file is left
        /// as it was but the JSON is still written.
        /// </summary>
        public void SaveSetting()
        {
            var rele = getSettingAsXml();
            if (rele != null)
            {
                rele.Save(documentPath);
            }

            this.saveCommonSettings();
        }

        private void saveCommonSettings() {
            // Serializes the entire CommonSettings object, including LOV sets merged from the XML,
            // replacing the file's contents.
            var data = JsonConvert.SerializeObject(this.CommonSettings);
            File.WriteAllText(commonDataPath, data);
        }
        /// <summary>
        /// Returns the settings as XML text, or null when building failed; because getSettingAsXml
        /// saves to documentPath, calling this also rewrites the settings file.
        /// </summary>
        public string getSettingData()
        {
            var rele = getSettingAsXml();
            if (rele == null)
            {
                return null;
            }
            return rele.ToString();
        }
        /// <summary>
        /// Creates a fresh tree on each call, so anything absent from memory is dropped from the
        /// file; parseSetting finds elements by name, so their order here does not affect loading.
        /// The tree is saved to documentPath before being returned. Any exception not caught by a
        /// section helper is shown in a message box, logged, and turns the result into null.
        /// </summary>
        private XElement getSettingAsXml()
        {
            try
            {
                LoggerSimple.LogDebug("Setting", "Start to save settings");
                //Build a new XElement
                XElement rele = new XElement(IdentConstants.ZHireData);

                // LOV_List is written only when at least one list was loaded from the XML; each
                // entry becomes an LOV_Item whose Name attribute holds the key and whose child is
                // the stored LOV_Values element, the shape parseSetting reads back.
                if (lovList.Count > 0)
                {
                    //Add a key-value pair for specifiying type of values
                    XElement xLovList = new XElement(IdentConstants.LOV_List);
                    foreach (var item in lovList)
                    {
                        XElement xLov = new XElement(IdentConstants.LOV_Item);
                        xLov.SetAttributeValue("Name", item.Key);
                        xLov.Add(item.Value);
                        xLovList.Add(xLov);
                    }

                    rele.Add(xLovList);
                }
                // The SMTP block comes from a static holder, so it is written whenever any caller
                // has set one.
                if (SmtpBralafen.getSmtpSetting() != null)
                {
                    rele.Add(SmtpBralafen.getSmtpSetting().ToXml());
                }

                // A non-null list is written even when empty; parseSetting resets both lists to
                // empty before reading, so an empty element and a missing one load the same way.
                if (this.RequitedItems != null)
                {
                    XElement xRequItems = new XElement(IdentConstants.REQUIRED_ITEMS);
                    rele.Add(xRequItems);
                    foreach (string item in this.RequitedItems)
                    {
                        xRequItems.Add(new XElement(IdentConstants.REQUIRED_ITEM, item));
                    }
                }
                if (this.HiddenItems != null)
                {
                    XElement xHiddenItems = new XElement(IdentConstants.HIDDEN_ITEMS);
                    rele.Add(xHiddenItems);
                    foreach (string item in this.HiddenItems)
                    {
                        xHiddenItems.Add(new XElement(IdentConstants.HIDDEN_ITEM, item));
                    }
                }

                // Values are stored as element text; booleans come out as true or false, which
                // Boolean.Parse in parseSetting accepts, and a null string is written as an empty
                // element.
                rele.Add(new XElement("WorkDomain", WorkDomain));
                rele.Add(new XElement("LookupContext", LookupContext));
                rele.Add( new XElement(IdentConstants.EnvironmentConfig_GenerateUserSummary, generateUserSummary));  
                rele.Add(new XElement(IdentConstants.EnvironmentConfig_AllowReuseSamAccount, this.AllowReuseSamAccountName));
                rele.Add(new XElement(IdentConstants.EnvironmentConfig_PreviewUserSummary, previewUserSummary));
                rele.Add(new XElement(IdentConstants.EnvironmentConfig_IncluideADUnixAttributes, IncludeUnixAttributes));
                rele.Add(new XElement(IdentConstants.EnvironmentConfig_ExtensionAttributes, extensionAttributes));
                // Stored by enum name and restored with Enum.Parse outside any section guard, so a
                // name that no longer exists in DiscoveryMode makes the whole file load as
                // corrupted.
                rele.Add(new XElement(IdentConstants.CACHE_DISCOVERY_MODE, this.DiscoveryModeCurrent.ToString()));
                // Omitted when blank; parseSetting then reads null for CurrentTemplateName.
                if (!String.IsNullOrWhiteSpace(CurrentTemplateName))
                {
                    rele.Add(new XElement(CURRENT_TEMPLATE, CurrentTemplateName));
                }


                // All five policy values are written together because parseSetting casts each one
                // and throws when any is missing.
                var pp = new XElement(IdentConstants.PasswordPolicy);
                rele.Add(pp);
                pp.Add(new XElement(IdentConstants.PasswordLength, PasswordSetting.Length));
                pp.Add(new XElement(IdentConstants.PasswordLowerCaseRequired, PasswordSetting.LowerCaseRequired));
                pp.Add(new XElement(IdentConstants.PasswordUpperCaseRequired, PasswordSetting.UpperCaseRequired));
                pp.Add(new XElement(IdentConstants.PasswordNumbersRequired, PasswordSetting.NumbersRequired));
                pp.Add(new XElement(IdentConstants.PasswordSymbolsRequired, PasswordSetting.SymbolsRequired));

                //Persist Cloud data
                var cloudData = new XElement(IdentConstants.CLOUD_DATA);
                rele.Add(cloudData);
                // All three cloud values are written as text and read back as strings, so the port
                // stays a string throughout.
                cloudData.Add(new XElement(IdentConstants.CLOUD_URL, this.CloudData.CloudURL));
                cloudData.Add(new XElement(IdentConstants.CLOUD_PORT, this.CloudData.CloudPort));
                cloudData.Add(new XElement(IdentConstants.UID, this.CloudData.UID));

                rele.Add(new XElement(IdentConstants.LOG_LEVEL, logLevel.ToString()));

                XElement templatesRele = new XElement(IdentConstants.Templates);
                rele.Add(templatesRele);

                LoggerSimple.LogDebug("Setting", "Start to save templates");
                // Template data comes from TemplateManager, not from this class.
                foreach (Template template in TemplateManager.getInstance().getAllTemplates())
                {

                    XElement templateRele = new XElement(IdentConstants.Template);
                    templateRele.SetAttributeValue("Name", template.Name);
                    // A template with no creator is stamped with the current Windows account at
                    // save time; LastModified and LastModifiedBy are reset to now and the current
                    // account for every template on every save, whether it changed or not.
                    templateRele.SetAttributeValue("CreatedBy", template.CretedBy == null ? WindowsIdentity.GetCurrent().Name : template.CretedBy);
                    templateRele.SetAttributeValue("CreatedAt", template.CreateTime);
                    templateRele.SetAttributeValue("LastModified", DateTime.Now);
                    templateRele.SetAttributeValue("LastModifiedBy", WindowsIdentity.GetCurrent().Name);
                    templatesRele.Add(templateRele);
              
                    foreach (TemplateItem templateItem in template.getTemplateItems())
                    {
                        // Items whose value is null or whose text form is empty are not saved, so
                        // on reload they are absent rather than empty.
                        if (templateItem.Value != null && !string.IsNullOrEmpty(templateItem.Value.ToString()))
                        {
                            XElement elem = new XElement(IdentConstants.Item);
                            elem.SetAttributeValue("Name", templateItem.Name);                           
                            // Set for every saved item, including the modification set, whose
                            // attribute then holds the set's ToString text; parseSetting ignores
                            // that attribute for the modification item and rebuilds the set from
                            // its child elements.
                            elem.SetAttributeValue(IdentConstants.Value, templateItem.Value);

                            // The item name is matched exactly, capitalization included, here and
                            // in parseSetting.
                            if (templateItem.Name == "TasksADAttributeMOdifications") 
                            {
                                // The cast requires this item's value to be a HashSet of
                                // AdAttributeModification; any other type throws and the whole
                                // save fails through the outer catch.
                                var attMods = ((HashSet<AdAttributeModification>)templateItem.Value);
                                foreach (AdAttributeModification item in attMods)
                                {
                                    var aaMod = new XElement("AdAttributeModification");
                                    // Action and property are stored by enum name and restored
                                    // with Enum.Parse; the new value is stored as plain text.
                                    aaMod.Add(new XElement("AdAttributeAction", item.action.ToString()));
                                    aaMod.Add(new XElement("AdAttributeName", item.adProperty.ToString()));
                                    aaMod.Add(new XElement("AdAttributeValue", item.newValue));
                                    elem.Add(aaMod);
                                }
                            }
                            else 
                            {
                                elem.SetAttributeValue(IdentConstants.Value, templateItem.Value);
                            }

                            // Written only when non-empty; parseSetting does not read this
                            // attribute back.
                            if (!string.IsNullOrEmpty( templateItem.Description))
                            {
                                elem.SetAttributeValue("Description", templateItem.Description);
                            }

                            templateRele.Add(elem);
                        }
                    }
                }

                // Auto-provisioning rethrows its errors, so a failure there aborts the save and
                // returns null; the other section helpers catch their own errors and let the save
                // go on with whatever part of their section was already added.
                LoggerSimple.LogDebug("Setting", "Start to save auto provisioning config");
                this.saveAutoProvConfig(rele);
                LoggerSimple.LogDebug("Setting", "Start to save auto deprovisioning config");
                this.saveAutoDeprovConfig(rele);
                LoggerSimple.LogDebug("Setting", "Start to save run as config");
                this.saveRunAsConfig(rele);

                // These three sections are skipped in term mode, and parseSetting skips reading
                // them in the same mode.
                if (!isZTerm)
                {
                    LoggerSimple.LogDebug("Setting", "Start to save data sync");
                    this.saveDataSyncConfig(rele);
                    LoggerSimple.LogDebug("Setting", "Start to save dynamic groups");
                    this.saveDynamicGroupsConfig(rele);
                    LoggerSimple.LogDebug("Setting", "Start to save custom macros");
                    this.saveCustomMacroMaps(rele);
                }

                // The tree is written here even when the caller only wants its text, as
                // getSettingData does.
                rele.Save(documentPath);
                // Compares level names as text, so the success line is logged only when the logger
                // is at DEBUG.
                if ((LoggerSimple.getLevel().ToString()).Equals(ZNLogManager.LogLevel.DEBUG.ToString()))
                {
                    LoggerSimple.LogDebug("Template Saved Successfully.");
                }

                return rele;
            }
            catch(Exception e)
            {
                MessageBox.Show("Saving setting data Failed.",
                        "Error",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Error Saving configuration:", e);
                return null; 
            }
        }

        /// <summary>
        /// Writes nothing when no dynamic-group configuration exists. The outer element is attached
        /// before its children, so an exception partway leaves a partial section in the tree;
        /// errors here are logged only at DEBUG level and no message box is shown.
        /// </summary>
        private void saveDynamicGroupsConfig(XElement rele)
        {
            try
            {
                if (this.DynamicGroupConfiguration == null)
                {
                    return;
                }
                XElement DynamicGroupsConfig = new XElement(IdentConstants.DYNAMIC_GROUPS_CONFIG);
                rele.Add(DynamicGroupsConfig);

                DynamicGroupsConfig.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_JOB_SCHEDULED, this.DynamicGroupConfiguration.IsJobScheduled));
                // Run time is written whether or not a job is scheduled, because
                // parseDynamicGroupConfig casts these three values to int unconditionally.
                DynamicGroupsConfig.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_HOUR, this.DynamicGroupConfiguration.RunHour));
                DynamicGroupsConfig.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_MINUTE, this.DynamicGroupConfiguration.RunMinute));
                DynamicGroupsConfig.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_AMPM, this.DynamicGroupConfiguration.RunAMPM));
                DynamicGroupsConfig.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_USER_NAME, this.DynamicGroupConfiguration.RunUserName));
                DynamicGroupsConfig.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_PASSWORD, this.DynamicGroupConfiguration.RunPassword));

                // The settings are split into two child groups, one for the OS-suffixed options
                // and one for the AD-suffixed options; parseDynamicGroupConfig needs both groups
                // and every boolean inside them.
                XElement xoneSim = new XElement(IdentConstants.DYNAMIC_GROUPS_OS);
                DynamicGroupsConfig.Add(xoneSim);

                xoneSim.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_DIRECT, this.DynamicGroupConfiguration.IsDirectChecked));
                xoneSim.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_ALL_REPORTS, this.DynamicGroupConfiguration.IsAllReportsChecked));
                xoneSim.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_OS, this.DynamicGroupConfiguration.OULocationOS));
                xoneSim.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_OS, this.DynamicGroupConfiguration.NamePrefixOS));
                xoneSim.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_GLOBAL_OS, this.DynamicGroupConfiguration.IsGlobalCheckedOS));
                xoneSim.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_SECURITY_OS, this.DynamicGroupConfiguration.IsSecurityCheckedOS));

                XElement xoneAD = new XElement(IdentConstants.DYNAMIC_GROUPS_AD);
                DynamicGroupsConfig.Add(xoneAD);

                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_OFFICE, this.DynamicGroupConfiguration.IsOfficeChecked));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_DEPARTMENT, this.DynamicGroupConfiguration.IsDepartmentChecked));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_TITLE, this.DynamicGroupConfiguration.IsTitleChecked));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_COUNTRY, this.DynamicGroupConfiguration.IsCountryChecked));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_EMPLOYEE_TYPE, this.DynamicGroupConfiguration.IsEmployeeTypeChecked));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_COMPANY, this.DynamicGroupConfiguration.IsCompanyChecked));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_AD, this.DynamicGroupConfiguration.OULocationAD));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_AD, this.DynamicGroupConfiguration.NamePrefixAD));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_GLOBAL_AD, this.DynamicGroupConfiguration.IsGlobalCheckedAD));
                xoneAD.Add(new XElement(IdentConstants.DYNAMIC_GROUPS_SECURITY_AD, this.DynamicGroupConfiguration.IsSecurityCheckedAD));

            }
            catch (Exception e)
            {
                if ((LoggerSimple.getLevel().ToString()).Equals(ZNLogManager.LogLevel.DEBUG.ToString()))
                {
                    LoggerSimple.LogDebug("Error Saving Dynamic Groups configuration:");
                    LoggerSimple.LogDebug(e.Message);
                    LoggerSimple.LogDebug(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Writes nothing when data sync is not configured. The section is attached before it is
        /// filled, so a failure partway leaves a partial section; the error is shown in a message
        /// box and logged, and the save carries on.
        /// </summary>
        private void saveDataSyncConfig(XElement rele)
        {
            try
            {
                if (this.DataSyncConfiguration == null)
                {
                    return;
                }
                XElement DataSyncConfig = new XElement(IdentConstants.DATA_SYNC_CONFIG);
                rele.Add(DataSyncConfig);

                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_SOURCE_FILE, this.DataSyncConfiguration.DataSource));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_CSV_PRIMARY_COL, this.DataSyncConfiguration.DataMappingCSVColumnCombo));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_AD_PRIMARY_COL, this.DataSyncConfiguration.DataMappingPrimaryKeyCombo));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_USER_NAME, this.DataSyncConfiguration.RunUserName));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_PASSWORD, this.DataSyncConfiguration.RunPassword));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_TASK_NAME, this.DataSyncConfiguration.RunScheduleTaskName));
                // Run-time fields are always written but read back only when JobScheduled is true.
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_RUN_AT_HOUR, this.DataSyncConfiguration.RunHour));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_RUN_AT_MINUTE, this.DataSyncConfiguration.RunMinute));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_RUN_AMPM, this.DataSyncConfiguration.RunAMPM));
                DataSyncConfig.Add(new XElement(IdentConstants.DATA_SYNC_JOB_SCHEDULED, this.DataSyncConfiguration.JobScheduled));

                // Column and attribute names are written as flat lists; parseDataSyncConfig
                // appends them in file order to the new configuration's lists.
                XElement csvColsRele = new XElement(IdentConstants.DATA_SYNC_CSV_COL_LIST);
                DataSyncConfig.Add(csvColsRele);
                foreach (string x in DataSyncConfiguration.DataMappingCSVColumns)
                {
                    csvColsRele.Add(new XElement(IdentConstants.DATA_SYNC_CSV_COL, x));
                }

                XElement adColsRele = new XElement(IdentConstants.DATA_SYNC_AD_ATTR_LIST);
                DataSyncConfig.Add(adColsRele);
                foreach (string x in DataSyncConfiguration.DataMappingADAttributes)
                {
                    adColsRele.Add(new XElement(IdentConstants.DATA_SYNC_AD_ATTR, x));
                }

                XElement rulesRele = new XElement(IdentConstants.DATA_SYNC_RULES);
                DataSyncConfig.Add(rulesRele);
           
                // Each rule stores its selector, an IFS group of column, operator and value
                // triples, and a THENS group holding LDAP and ADUC attribute names with the value
                // to set.
                foreach (RuleDS ruleDS in DataSyncConfiguration.DataTranslationRules)
                {
                    //create new rule element
                    XElement ruleRele = new XElement(IdentConstants.DATA_SYNC_RULE);

                    rulesRele.Add(ruleRele);
                    ruleRele.Add(new XElement(IdentConstants.DATA_SYNC_RULE_SELECTOR, ruleDS.selector));

                    XElement ifRele = new XElement(IdentConstants.DATA_SYNC_IFS);
                    ruleRele.Add(ifRele);
                    foreach (IFpart ifpart in ruleDS.ifStatements)
                    {
                        XElement partRele = new XElement(IdentConstants.DATA_SYNC_IF_PART);
                        ifRele.Add(partRele);

                        partRele.Add(new XElement(IdentConstants.DATA_SYNC_IF_COL, ifpart.columnName));
                        partRele.Add(new XElement(IdentConstants.DATA_SYNC_IF_OPERATOR, ifpart.op));
                        partRele.Add(new XElement(IdentConstants.DATA_SYNC_IF_VALUE, ifpart.textboxValue));
                    }
                    XElement thenRele = new XElement(IdentConstants.DATA_SYNC_THENS);
                    ruleRele.Add(thenRele);

                    foreach (THENpart then in ruleDS.ThenStatements)
                    {
                        XElement thenPartRele = new XElement(IdentConstants.DATA_SYNC_THEN_PART);
                        thenRele.Add(thenPartRele);

                        XElement adatt = new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE);
                        thenPartRele.Add(adatt);

                        // then.ADattribute must be non-null; a null attribute throws here and is
                        // reported by this method's catch.
                        adatt.Add(new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_LDAP, then.ADattribute.LDAP));
                        adatt.Add(new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_ADUC, then.ADattribute.ADUC));
                        thenPartRele.Add(new XElement(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_VALUE, then.attributeValue));
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Saving DataSync Failed.",
                        "Error",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Error Saving datasync:", e);
            }
        }

        /// <summary>
        /// Leaves RunAsConfig unchanged when the section is missing. The enabled flag is required,
        /// since the explicit bool cast of a missing element throws; the three strings come back
        /// null when their elements are missing.
        /// </summary>
        private void parseRunAsConfig(XElement rele)
        {
            var runAsConfig = rele.Element(IdentConstants.RUN_AS_CONFIG);
            if (runAsConfig == null)
            {
                return;
            }

            this.RunAsConfig = new RunAsConfiguration();
            this.RunAsConfig.EnableRunAs = (bool)runAsConfig.Element(IdentConstants.RUN_AS_ENABLED);
            this.RunAsConfig.DomainName = (string)runAsConfig.Element(IdentConstants.RUN_AS_DOMAIN);
            this.RunAsConfig.UserName = (string)runAsConfig.Element(IdentConstants.RUN_AS_USER);
            this.RunAsConfig.Password = (string)runAsConfig.Element(IdentConstants.RUN_AS_PASSWORD);

        }

        /// <summary>
        /// Writes nothing when RunAsConfig is null; the element order differs from the read order,
        /// which does not matter because parseRunAsConfig looks each child up by name.
        /// </summary>
        private void saveRunAsConfig(XElement rele)
        {
            try
            {
                if (this.RunAsConfig == null)
                {
                    return;
                }

                XElement RunAsConfig = new XElement(IdentConstants.RUN_AS_CONFIG);
                rele.Add(RunAsConfig);
                RunAsConfig.Add(new XElement(IdentConstants.RUN_AS_DOMAIN, this.RunAsConfig.DomainName));
                RunAsConfig.Add(new XElement(IdentConstants.RUN_AS_USER, this.RunAsConfig.UserName));
                RunAsConfig.Add(new XElement(IdentConstants.RUN_AS_PASSWORD, this.RunAsConfig.Password));
                RunAsConfig.Add(new XElement(IdentConstants.RUN_AS_ENABLED, this.RunAsConfig.EnableRunAs));
            }
            catch (Exception e)
            {
                MessageBox.Show("Saving RunAs Failed.",
                        "Error",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Failed to save Run As settings", e);
            }
        }

       

        /// <summary>
        /// Writes nothing when deprovisioning is not configured. SourceFile, DefaultTemplate and
        /// each rule's RuleTemplate must be non-null, since each is dereferenced without a check; a
        /// null one throws, is shown and logged, and leaves a partial section in the tree.
        /// </summary>
        private void saveAutoDeprovConfig(XElement rele)
        {
            try
            {
                if (this.AutoDeprovConfig == null)
                {
                    return;
                }

                XElement autoDeprovConfig = new XElement(IdentConstants.AUTO_DEPROV_CONFIG);
                rele.Add(autoDeprovConfig);
                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_HOUR, this.AutoDeprovConfig.RunAtHour));
                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_MINUTE, this.AutoDeprovConfig.RunAtMinute));
                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_PM, this.AutoDeprovConfig.RunAtPM));
                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AS_USER_NAME, this.AutoDeprovConfig.RunAsUserName));
                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_RUN_AS_USER_PASSWORD, this.AutoDeprovConfig.RunAsUserPawword));

                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_TERM_DATE_COL, this.AutoDeprovConfig.TermDateColName));
                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_USERNAME_TYPE, this.AutoDeprovConfig.UserNameType));
                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_TERM_USERNAME_COL, this.AutoDeprovConfig.TermUsername));

                XElement fileXelem = new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE);
                autoDeprovConfig.Add(fileXelem);

                // The column names written here are only compared with the source file's columns
                // on load; they are not restored into the configuration.
                fileXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_PATH, this.AutoDeprovConfig.SourceFile.SourceFilePath));
                fileXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_TSV, this.AutoDeprovConfig.SourceFile.IsTsv));
                XElement fileColNamesRele = new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMNS);
                fileXelem.Add(fileColNamesRele);
                foreach (String colName in this.AutoDeprovConfig.SourceFile.ColumnNames)
                {
                    fileColNamesRele.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN, colName));
                }

                XElement rulesXElem = new XElement(IdentConstants.AUTO_DEPROV_RULES);
                autoDeprovConfig.Add(rulesXElem);
                foreach (Rule rule in AutoDeprovConfig.Rules)
                {
                    XElement ruleXelem = new XElement(IdentConstants.AUTO_DEPROV_RULE);
                    rulesXElem.Add(ruleXelem);

                    XElement conditionsXelem = new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITIONS);
                    ruleXelem.Add(conditionsXelem);

                    // Each rule's template is saved by name only, so on load it is looked up by
                    // that name through TemplateManager.
                    ruleXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_LOGIC_OP, rule.selector));

                    foreach (RuleCondition condition in rule.ifStatements)
                    {
                        XElement conditionXelem = new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION);
                        conditionsXelem.Add(conditionXelem);

                        conditionXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN, condition.ColumnName));
                        conditionXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION_OP, condition.op.ToString()));
                        conditionXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION_VALUE, condition.ConditionValue));
                    }

                    ruleXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_RULE_TEMPLATE, rule.RuleTemplate.Name));
                }

                autoDeprovConfig.Add(new XElement(IdentConstants.AUTO_DEPROV_DEFAULT_TEMPLATE, AutoDeprovConfig.DefaultTemplate.Name));

                XElement actionSystemsXelem = new XElement(IdentConstants.AUTO_DEPROV_SYSTEMS);
                autoDeprovConfig.Add(actionSystemsXelem);
                // Each system is written by its ITSystem name; the parsers also accept older
                // UserConfig input names for these entries.
                foreach (ITSystem system in this.AutoDeprovConfig.ActionSystems)
                {
                    actionSystemsXelem.Add(new XElement(IdentConstants.AUTO_DEPROV_SYSTEM, system));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Saving Auto Deprovisioning Failed." + e.Message,
                        "Error",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Error Saving auto deprovisioning", e);
            }
        }

        /// <summary>
        /// Writes nothing when auto-provisioning is null. A missing source file and a missing
        /// default template are tolerated: the first is logged and its element omitted, the second
        /// simply omitted. Errors are rethrown to getSettingAsXml, which fails the whole save.
        /// </summary>
        private void saveAutoProvConfig(XElement rele)
        {
            try
            {
                if (this.AutoProvConfig == null)
                {
                    return;
                }

                XElement autoProvConfig = new XElement(IdentConstants.AUTO_PROV_CONFIG);
                rele.Add(autoProvConfig);
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AT_HOUR, this.AutoProvConfig.RunAtHour));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AT_MINUTE, this.AutoProvConfig.RunAtMinute));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AT_PM, this.AutoProvConfig.RunAtPM));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_DUPLICATE_USERNAME_MACRO_FORMAT, this.AutoProvConfig.DuplicateUsernameMacroFormat));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_DUPLICATE_CN_MACRO_FORMAT, this.AutoProvConfig.DuplicateCNMacroFormat));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AS_USER_NAME, this.AutoProvConfig.RunAsUserName));
                autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_RUN_AS_USER_PASSWORD, this.AutoProvConfig.RunAsUserPawword));

                if (AutoProvConfig.SourceFile != null)
                {
                    XElement fileXelem = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE);
                    autoProvConfig.Add(fileXelem);

                    fileXelem.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_PATH, this.AutoProvConfig.SourceFile.SourceFilePath));
                    fileXelem.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_TSV, this.AutoProvConfig.SourceFile.IsTsv));
                    XElement fileColNamesRele = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMNS);
                    fileXelem.Add(fileColNamesRele);
                    foreach (string colName in this.AutoProvConfig.SourceFile.ColumnNames)
                    {
                        fileColNamesRele.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN, colName));
                    }
                }
                else
                {
                    // Without the source-file element, parseAutoProvConfig stops after the run-as
                    // fields, so the column maps, rules, default template and systems written
                    // below are not read back on the next load.
                    LoggerSimple.LogError("Setting", "Error Saving auto provisioning data. Source file is invalid");
                }

                XElement columnMapsXelem = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAPS);
                autoProvConfig.Add(columnMapsXelem);
                // Each map pairs a source column name with the AD attribute's name;
                // parseAutoProvConfig turns that name back into a property through
                // AdUserPropertyHelper.
                foreach (ColumnMap columnMap in AutoProvConfig.ColumnMapList)
                {
                    XElement columnMapXelem = new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP);
                    columnMapsXelem.Add(columnMapXelem);

                    columnMapXelem.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN, columnMap.CsvColumn));
                    columnMapXelem.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP_AD, columnMap.AdAttributeName));
                }

                XElement rulessXelem = new XElement(IdentConstants.AUTO_PROV_RULES);
                autoProvConfig.Add(rulessXelem);
                // Every rule must have a RuleTemplate, since its name is written without a null
                // check.
                foreach (Rule rule in AutoProvConfig.Rules)
                {
                    XElement ruleXelem = new XElement(IdentConstants.AUTO_PROV_RULE);
                    rulessXelem.Add(ruleXelem);

                    XElement conditionsXelem = new XElement(IdentConstants.AUTO_PROV_RULE_CONDITIONS);
                    ruleXelem.Add(conditionsXelem);

                    ruleXelem.Add(new XElement(IdentConstants.AUTO_PROV_RULE_LOGIC_OP, rule.selector));
                    foreach (RuleCondition condition in rule.ifStatements)
                    {
                        XElement conditionXelem = new XElement(IdentConstants.AUTO_PROV_RULE_CONDITION);
                        conditionsXelem.Add(conditionXelem);

                        conditionXelem.Add(new XElement(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN, condition.ColumnName));
                        conditionXelem.Add(new XElement(IdentConstants.AUTO_PROV_RULE_CONDITION_OP, condition.op.ToString()));
                        conditionXelem.Add(new XElement(IdentConstants.AUTO_PROV_RULE_CONDITION_VALUE, condition.ConditionValue));
                    }

                    ruleXelem.Add(new XElement(IdentConstants.AUTO_PROV_RULE_TEMPLATE, rule.RuleTemplate.Name));
                }

                if (AutoProvConfig.DefaultTemplate != null)
                {
                    autoProvConfig.Add(new XElement(IdentConstants.AUTO_PROV_DEFAULT_TEMPLATE, AutoProvConfig.DefaultTemplate.Name));
                } 

                XElement actionSystemsXelem = new XElement(IdentConstants.AUTO_PROV_SYSTEMS);
                autoProvConfig.Add(actionSystemsXelem);
                foreach (ITSystem system in this.AutoProvConfig.ActionSystems)
                {
                    actionSystemsXelem.Add(new XElement(IdentConstants.AUTO_PROV_SYSTEM, system));
                }
            }
            catch (Exception e)
            {
                // Rethrows so the caller's catch reports the failure and getSettingAsXml returns
                // null.
                throw e;
            }
        }

        /// <summary>
        /// Returns without touching DynamicGroupConfiguration when the section is absent; otherwise
        /// builds a new one. A missing OS or AD group, or any missing bool or int child, throws,
        /// and parseSetting then logs it and sets the configuration to null.
        /// </summary>
        private void parseDynamicGroupConfig(XElement rele)
        {
            var dynamicGrpCfg = rele.Element(IdentConstants.DYNAMIC_GROUPS_CONFIG);
            if (dynamicGrpCfg == null)
            {
                return;
            }
            this.DynamicGroupConfiguration = new DynamicGroupConfiguration();
            
            // Read before the scheduled check and again inside it, so these three values are
            // required even when no job is scheduled.
            this.DynamicGroupConfiguration.RunHour = (int)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_HOUR);
            this.DynamicGroupConfiguration.RunMinute = (int)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_MINUTE);
            this.DynamicGroupConfiguration.RunAMPM = (int)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_AMPM);
            // A missing scheduled flag counts as not scheduled, and only then are the run user
            // name and password left unread and null.
            if (dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_JOB_SCHEDULED) != null)
            {
                this.DynamicGroupConfiguration.IsJobScheduled = (bool)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_JOB_SCHEDULED);
            }
            else
            {
                this.DynamicGroupConfiguration.IsJobScheduled = false;
            }
            if (this.DynamicGroupConfiguration.IsJobScheduled)
            {
                this.DynamicGroupConfiguration.RunUserName = (string)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_USER_NAME);
                this.DynamicGroupConfiguration.RunPassword = (string)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_PASSWORD);
                this.DynamicGroupConfiguration.RunHour = (int)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_HOUR);
                this.DynamicGroupConfiguration.RunMinute = (int)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_MINUTE);
                this.DynamicGroupConfiguration.RunAMPM = (int)dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_RUN_AT_AMPM);

            }

            var xoneSim = dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_OS);
            this.DynamicGroupConfiguration.IsDirectChecked = (bool)xoneSim.Element(IdentConstants.DYNAMIC_GROUPS_DIRECT);
            this.DynamicGroupConfiguration.IsAllReportsChecked = (bool)xoneSim.Element(IdentConstants.DYNAMIC_GROUPS_ALL_REPORTS);
            this.DynamicGroupConfiguration.OULocationOS = (string)xoneSim.Element(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_OS);
            this.DynamicGroupConfiguration.NamePrefixOS = (string)xoneSim.Element(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_OS);
            this.DynamicGroupConfiguration.IsGlobalCheckedOS = (bool)xoneSim.Element(IdentConstants.DYNAMIC_GROUPS_GLOBAL_OS);
            this.DynamicGroupConfiguration.IsSecurityCheckedOS = (bool)xoneSim.Element(IdentConstants.DYNAMIC_GROUPS_SECURITY_OS);

            var xoneAD = dynamicGrpCfg.Element(IdentConstants.DYNAMIC_GROUPS_AD);
            this.DynamicGroupConfiguration.IsOfficeChecked = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_OFFICE);
            this.DynamicGroupConfiguration.IsDepartmentChecked = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_DEPARTMENT);
            this.DynamicGroupConfiguration.IsTitleChecked = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_TITLE);
            this.DynamicGroupConfiguration.IsCountryChecked = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_COUNTRY);
            this.DynamicGroupConfiguration.IsEmployeeTypeChecked = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_EMPLOYEE_TYPE);
            this.DynamicGroupConfiguration.IsCompanyChecked = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_COMPANY);
            this.DynamicGroupConfiguration.OULocationAD = (string)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_AD);
            this.DynamicGroupConfiguration.NamePrefixAD = (string)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_AD);
            this.DynamicGroupConfiguration.IsGlobalCheckedAD = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_GLOBAL_AD);
            this.DynamicGroupConfiguration.IsSecurityCheckedAD = (bool)xoneAD.Element(IdentConstants.DYNAMIC_GROUPS_SECURITY_AD);

        }

        /// <summary>
        /// Returns without change when the section is absent. Task name, credentials and run time
        /// are read only for a scheduled job, so an unscheduled one keeps the new object's
        /// defaults. The CSV-column, AD-attribute and rules list elements are required: a missing
        /// one throws and parseSetting sets DataSyncConfiguration to null.
        /// </summary>
        private void parseDataSyncConfig(XElement rele)
        {
            var dataSyncCfg = rele.Element(IdentConstants.DATA_SYNC_CONFIG);
            if (dataSyncCfg == null)
            {
                return;
            }
            this.DataSyncConfiguration = new DataSyncConfigurationData();
            this.DataSyncConfiguration.DataSource = (string)dataSyncCfg.Element(IdentConstants.DATA_SYNC_SOURCE_FILE);
            this.DataSyncConfiguration.DataMappingCSVColumnCombo = (string)dataSyncCfg.Element(IdentConstants.DATA_SYNC_CSV_PRIMARY_COL);
            this.DataSyncConfiguration.DataMappingPrimaryKeyCombo = (string)dataSyncCfg.Element(IdentConstants.DATA_SYNC_AD_PRIMARY_COL);
            if (dataSyncCfg.Element(IdentConstants.DATA_SYNC_JOB_SCHEDULED) != null)
            {
                this.DataSyncConfiguration.JobScheduled = (bool)dataSyncCfg.Element(IdentConstants.DATA_SYNC_JOB_SCHEDULED);
            }
            else {
                this.DataSyncConfiguration.JobScheduled = false;
            } 
            if (this.DataSyncConfiguration.JobScheduled)
            {
                this.DataSyncConfiguration.RunScheduleTaskName = (string)dataSyncCfg.Element(IdentConstants.DATA_SYNC_TASK_NAME);
                this.DataSyncConfiguration.RunUserName = (string)dataSyncCfg.Element(IdentConstants.DATA_SYNC_USER_NAME);
                this.DataSyncConfiguration.RunPassword = (string)dataSyncCfg.Element(IdentConstants.DATA_SYNC_PASSWORD);
                this.DataSyncConfiguration.RunHour = (int)dataSyncCfg.Element(IdentConstants.DATA_SYNC_RUN_AT_HOUR);
                this.DataSyncConfiguration.RunMinute = (int)dataSyncCfg.Element(IdentConstants.DATA_SYNC_RUN_AT_MINUTE);
                this.DataSyncConfiguration.RunAMPM = (int)dataSyncCfg.Element(IdentConstants.DATA_SYNC_RUN_AMPM);

            }
            foreach (var node in dataSyncCfg.Element(IdentConstants.DATA_SYNC_CSV_COL_LIST).Elements(IdentConstants.DATA_SYNC_CSV_COL))
            {
                string col = (string)node;
                this.DataSyncConfiguration.DataMappingCSVColumns.Add(col);
            }

            foreach (var node in dataSyncCfg.Element(IdentConstants.DATA_SYNC_AD_ATTR_LIST).Elements(IdentConstants.DATA_SYNC_AD_ATTR))
            {
                string col = (string)node;
                this.DataSyncConfiguration.DataMappingADAttributes.Add(col);
            }

            foreach (var node in dataSyncCfg.Element(IdentConstants.DATA_SYNC_RULES).Elements(IdentConstants.DATA_SYNC_RULE))
            {

                RuleDS ruleDS = new RuleDS();
                // A missing selector defaults to AND through the null-coalescing text; an unknown
                // selector name throws from Enum.Parse.
                ruleDS.selector = (ConditionLogic)Enum.Parse(typeof(ConditionLogic), (string)node.Element(IdentConstants.DATA_SYNC_RULE_SELECTOR) ?? ConditionLogic.AND.ToString());

                // The Elements extension on a sequence yields nothing when the IFS or THENS group
                // is missing, so such a rule loads with no conditions or actions rather than
                // failing.
                foreach (var oneElem in node.Elements(IdentConstants.DATA_SYNC_IFS).Elements(IdentConstants.DATA_SYNC_IF_PART))
                {
                    IFpart ifpart = new IFpart();
                    ifpart.columnName = (string)oneElem.Element(IdentConstants.DATA_SYNC_IF_COL);
                    string Operator = (string)oneElem.Element(IdentConstants.DATA_SYNC_IF_OPERATOR);
                    // The operator must name an Operators member; a missing one passes null to
                    // Enum.Parse, which throws and drops the whole data-sync configuration.
                    ifpart.op = (Operators)Enum.Parse(typeof(Operators), Operator);
                    ifpart.textboxValue = (string)oneElem.Element(IdentConstants.DATA_SYNC_IF_VALUE);

                    ruleDS.ifStatements.Add(ifpart);
                }
                foreach (var thenPart in node.Elements(IdentConstants.DATA_SYNC_THENS).Elements(IdentConstants.DATA_SYNC_THEN_PART))
                {
                    THENpart oneTHEN = new THENpart();
                    
                    // The THEN attribute group is required; when it is missing the next two reads
                    // throw.
                    var adattr = thenPart.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE);
                    ActiveDirectoryAttribute ADattribute = new ActiveDirectoryAttribute();
                    ADattribute.LDAP = (string)adattr.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_LDAP);
                    ADattribute.ADUC = (string)adattr.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_ADUC);

                    oneTHEN.ADattribute = ADattribute;
                    oneTHEN.attributeValue = (string)thenPart.Element(IdentConstants.DATA_SYNC_THEN_AD_ATTRIBUTE_VALUE);
                    ruleDS.ThenStatements.Add(oneTHEN);
                }
                // Each rule is appended in file order once its conditions and actions are
                // complete.
                this.DataSyncConfiguration.DataTranslationRules.Add(ruleDS);
            }

        }

        /// <summary>
        /// Returns without change when the section is absent. The run time, the source file with
        /// its path and TSV flag, the rules element and the systems element are required; a missing
        /// one throws and parseSetting sets AutoDeprovConfig to null.
        /// </summary>
        private void parseAutoDeprovConfig(XElement rele)
        {
            var provCfg = rele.Element(IdentConstants.AUTO_DEPROV_CONFIG);
            if (provCfg == null)
            {
                return;
            }
            this.AutoDeprovConfig = new AutoDeprovisioningConfiguration();

            // Hour, minute and the PM flag use explicit casts, so each one must be present.
            this.AutoDeprovConfig.RunAtHour = (int)provCfg.Element(IdentConstants.AUTO_DEPROV_RUN_AT_HOUR);
            this.AutoDeprovConfig.RunAtMinute = (int)provCfg.Element(IdentConstants.AUTO_DEPROV_RUN_AT_MINUTE);
            this.AutoDeprovConfig.RunAtPM = (bool)provCfg.Element(IdentConstants.AUTO_DEPROV_RUN_AT_PM);
            this.AutoDeprovConfig.RunAsUserName = (string)provCfg.Element(IdentConstants.AUTO_DEPROV_RUN_AS_USER_NAME);
            this.AutoDeprovConfig.RunAsUserPawword = (string)provCfg.Element(IdentConstants.AUTO_DEPROV_RUN_AS_USER_PASSWORD);

            var srcFileElem = provCfg.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE);
            // The source file object is built from the saved path and TSV flag; each saved column
            // name not found in its ColumnNames is then logged, and the saved list is used for
            // nothing else.
            this.AutoDeprovConfig.SourceFile = new ProvioningSourceFile((string)srcFileElem.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_PATH), (bool)srcFileElem.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_TSV));
            var colNamesElem = srcFileElem.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMNS);
            if (this.AutoDeprovConfig.SourceFile != null)
            {
                foreach (var col in colNamesElem.Elements(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN))
                {
                    if (!this.AutoDeprovConfig.SourceFile.ColumnNames.Contains(col.Value))
                    {
                        LoggerSimple.LogError("Auto Provision Source file does not have column any more: " + (string)col);
                    }
                }
            }
            // The three term-related strings are optional and become null when missing.
            this.AutoDeprovConfig.TermDateColName = (string)provCfg.Element(IdentConstants.AUTO_DEPROV_TERM_DATE_COL);
            this.AutoDeprovConfig.TermUsername = (string)provCfg.Element(IdentConstants.AUTO_DEPROV_TERM_USERNAME_COL);
            this.AutoDeprovConfig.UserNameType = (string)provCfg.Element(IdentConstants.AUTO_DEPROV_USERNAME_TYPE);
            var rulesElem = provCfg.Element(IdentConstants.AUTO_DEPROV_RULES);
            foreach (var ruleElem in rulesElem.Elements(IdentConstants.AUTO_DEPROV_RULE))
            {
                Rule rule = new Rule();

                var conditionsElem = ruleElem.Element(IdentConstants.AUTO_DEPROV_RULE_CONDITIONS);
                foreach (var conditionElem in conditionsElem.Elements(IdentConstants.AUTO_DEPROV_RULE_CONDITION))
                {
                    RuleCondition rCondition = new RuleCondition();
                    rCondition.ColumnName = (string)conditionElem.Element(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN);
                    var op = (string)conditionElem.Element(IdentConstants.AUTO_DEPROV_RULE_CONDITION_OP);
                    rCondition.op = (Operators)Enum.Parse(typeof(Operators), op);
                    rCondition.ConditionValue = (string)conditionElem.Element(IdentConstants.AUTO_DEPROV_RULE_CONDITION_VALUE);
                    rule.ifStatements.Add(rCondition);
                }
                // Templates are looked up by name in TemplateManager, which is why parseSetting
                // registers templates before calling this parser.
                rule.RuleTemplate = TemplateManager.getInstance().getTemplate((string)ruleElem.Element(IdentConstants.AUTO_DEPROV_RULE_TEMPLATE));
                // The logic operator has no default, unlike the data-sync selector; a missing one
                // throws.
                rule.selector = (ConditionLogic)Enum.Parse(typeof(ConditionLogic), (string)ruleElem.Element(IdentConstants.AUTO_DEPROV_RULE_LOGIC_OP));
                this.AutoDeprovConfig.Rules.Add(rule);
            }
            this.AutoDeprovConfig.DefaultTemplate = TemplateManager.getInstance().getTemplate((string)provCfg.Element(IdentConstants.AUTO_DEPROV_DEFAULT_TEMPLATE));

            // Older files store input names instead of enum names: the seven known names are
            // translated, and any other text must be an exact ITSystem member name or Enum.Parse
            // throws. For example UserConfig_AD_Account_Input becomes OnPremisesAD, while the text
            // OnPremisesAD goes through Enum.Parse.
            foreach (var sysElem in provCfg.Element(IdentConstants.AUTO_DEPROV_SYSTEMS).Elements(IdentConstants.AUTO_DEPROV_SYSTEM))
            {
                var text = (string)sysElem;
                if ("UserConfig_AD_Account_Input" == text) {
                    this.AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremisesAD);
                } else if ("UserConfig_Exchange_Mailbox_Input" == text) {
                    this.AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremisesExchange);
                } else if ("UserConfig_Lync_Acount_Input" == text) {
                    this.AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremisesLync2010);
                } else if ("UserConfig_File_Operation_Input" == text) {
                    this.AutoDeprovConfig.ActionSystems.Add(ITSystem.OnPremiseFileOperations);
                } else if ("UserConfig_Office365_Input" == text) { 
                    this.AutoDeprovConfig.ActionSystems.Add(ITSystem.CloudOffice365);
                } else if ("UserConfig_SalesForce_Input" == text) { 
                    this.AutoDeprovConfig.ActionSystems.Add(ITSystem.CloudSalesForce);
                } else if ("UserConfig_WebEx_Input" == text) { 
                    this.AutoDeprovConfig.ActionSystems.Add(ITSystem.CloudWebEx);
                } else {
                    this.AutoDeprovConfig.ActionSystems.Add((ITSystem)Enum.Parse(typeof(ITSystem), text));
                }
            }
            
        }

        /// <summary>
        /// Unlike the other parsers, this one replaces AutoProvConfig with a new empty
        /// configuration before checking for the section, so a file without it loads an empty
        /// configuration instead of keeping the old one or null.
        /// </summary>
        private void parseAutoProvConfig(XElement rele)
        {
            this.AutoProvConfig = new AutoProvisioningConfiguration();

            var provCfg = rele.Element(IdentConstants.AUTO_PROV_CONFIG);
            if (provCfg == null) {
                return;
            }

            this.AutoProvConfig.RunAtHour = (int)provCfg.Element(IdentConstants.AUTO_PROV_RUN_AT_HOUR);
            this.AutoProvConfig.RunAtMinute = (int)provCfg.Element(IdentConstants.AUTO_PROV_RUN_AT_MINUTE);
            this.AutoProvConfig.RunAtPM = (bool)provCfg.Element(IdentConstants.AUTO_PROV_RUN_AT_PM);
            this.AutoProvConfig.DuplicateUsernameMacroFormat = (string)provCfg.Element(IdentConstants.AUTO_PROV_DUPLICATE_USERNAME_MACRO_FORMAT);
            this.AutoProvConfig.DuplicateCNMacroFormat = (string)provCfg.Element(IdentConstants.AUTO_PROV_DUPLICATE_CN_MACRO_FORMAT);
            this.AutoProvConfig.RunAsUserName = (string)provCfg.Element(IdentConstants.AUTO_PROV_RUN_AS_USER_NAME);
            this.AutoProvConfig.RunAsUserPawword = (string)provCfg.Element(IdentConstants.AUTO_PROV_RUN_AS_USER_PASSWORD);

            // A missing source-file element ends parsing here, leaving the column maps, rules,
            // default template and systems at the new configuration's defaults.
            var srcFileElem = provCfg.Element(IdentConstants.AUTO_PROV_SOURCE_FILE);
            if (srcFileElem == null)
            {
                return;
            }

            this.AutoProvConfig.SourceFile = new ProvioningSourceFile((string)srcFileElem.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_PATH), (bool)srcFileElem.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_TSV));

            var colNamesElem = srcFileElem.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMNS);
            if (AutoProvConfig.SourceFile != null)
            {
                foreach (var col in colNamesElem.Elements(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN))
                {
                    if (!this.AutoProvConfig.SourceFile.ColumnNames.Contains(col.Value))
                    {
                        LoggerSimple.LogError("Auto Provision Source file does not have column any more: " + (string)col);
                    }
                }
            }
            var colMapsElem = provCfg.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAPS);
            // Once a source file is present the column-map list element is required; each AD
            // attribute name is turned into a property through AdUserPropertyHelper before the map
            // is added.
            foreach (var colMapElem in colMapsElem.Elements(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP))
            {
                AutoProvConfig.ColumnMapList.Add(new ColumnMap((string)colMapElem.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN), AdUserPropertyHelper.getAdUserPropertyByName((string)colMapElem.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN_MAP_AD))));
            }


            var rulesElem = provCfg.Element(IdentConstants.AUTO_PROV_RULES);
            // Rules and their conditions are read the same way as in the deprovisioning parser,
            // using the provisioning element names.
            foreach (var ruleElem in rulesElem.Elements(IdentConstants.AUTO_PROV_RULE))
            {
                Rule rule = new Rule();

                var conditionsElem = ruleElem.Element(IdentConstants.AUTO_PROV_RULE_CONDITIONS);
                foreach (var conditionElem in conditionsElem.Elements(IdentConstants.AUTO_PROV_RULE_CONDITION))
                {
                    RuleCondition rCondition = new RuleCondition();
                    rCondition.ColumnName = (string)conditionElem.Element(IdentConstants.AUTO_PROV_SOURCE_FILE_COLUMN);
                    var op = (string)conditionElem.Element(IdentConstants.AUTO_PROV_RULE_CONDITION_OP);
                    rCondition.op = (Operators)Enum.Parse(typeof(Operators), op);
                    rCondition.ConditionValue = (string)conditionElem.Element(IdentConstants.AUTO_PROV_RULE_CONDITION_VALUE);
                    rule.ifStatements.Add(rCondition);
                }
                rule.RuleTemplate = TemplateManager.getInstance().getTemplate((string)ruleElem.Element(IdentConstants.AUTO_PROV_RULE_TEMPLATE));
                rule.selector = (ConditionLogic)Enum.Parse(typeof(ConditionLogic), (string)ruleElem.Element(IdentConstants.AUTO_PROV_RULE_LOGIC_OP));
                AutoProvConfig.Rules.Add(rule);
            }

            // Looked up by name like the rule templates; a missing element passes a null name to
            // the lookup.
            AutoProvConfig.DefaultTemplate = TemplateManager.getInstance().getTemplate((string)provCfg.Element(IdentConstants.AUTO_PROV_DEFAULT_TEMPLATE));

            // Same translation as the deprovisioning parser: the known legacy input names map to
            // their systems, and any other text must parse as an ITSystem name.
            foreach (var sysElem in provCfg.Element(IdentConstants.AUTO_PROV_SYSTEMS).Elements(IdentConstants.AUTO_PROV_SYSTEM))
            {
                var text = (string)sysElem;
                if ("UserConfig_AD_Account_Input" == text)
                {
                    this.AutoProvConfig.ActionSystems.Add(ITSystem.OnPremisesAD);
                }
                else if ("UserConfig_Exchange_Mailbox_Input" == text)
                {
                    this.AutoProvConfig.ActionSystems.Add(ITSystem.OnPremisesExchange);
                }
                else if ("UserConfig_Lync_Acount_Input" == text)
                {
                    this.AutoProvConfig.ActionSystems.Add(ITSystem.OnPremisesLync2010);
                }
                else if ("UserConfig_File_Operation_Input" == text)
                {
                    this.AutoProvConfig.ActionSystems.Add(ITSystem.OnPremiseFileOperations);
                }
                else if ("UserConfig_Office365_Input" == text)
                {
                    this.AutoProvConfig.ActionSystems.Add(ITSystem.CloudOffice365);
                }
                else if ("UserConfig_SalesForce_Input" == text)
                {
                    this.AutoProvConfig.ActionSystems.Add(ITSystem.CloudSalesForce);
                }
                else if ("UserConfig_WebEx_Input" == text)
                {
                    this.AutoProvConfig.ActionSystems.Add(ITSystem.CloudWebEx);
                }
                else
                {
                    this.AutoProvConfig.ActionSystems.Add((ITSystem)Enum.Parse(typeof(ITSystem), text));
                }
            }

        }

        /// <summary>
        /// Encrypts the license's text form with Crypto and writes it as a hidden file in a fixed
        /// subfolder of the user's roaming application-data folder, creating the folder when
        /// needed. Any failure is logged and not rethrown, so callers cannot tell whether the
        /// license was saved.
        /// </summary>
        public void SaveLicense(License lc)
        {
            try
            {
                string basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Bralafen");
                if (!Directory.Exists(basePath))
                {
                    Directory.CreateDirectory(basePath);
                }
                string path = Path.Combine(basePath, licenseFileName);

                byte[] bs = Crypto.encryptToBytes(lc.ToString());
                if (File.Exists(path))
                {
                    // The old file is deleted first because it carries the Hidden attribute, and
                    // creating over an existing hidden file is refused with an access error.
                    File.Delete(path);
                }
                File.WriteAllBytes(path, bs);
                // Adds Hidden to the attributes the new file already has instead of replacing
                // them.
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.Hidden);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Bralafen", "Failed to save license on system", e);
            }
        }


        /// <summary>
        /// Applies a loaded settings tree to this instance and to the shared template, SMTP, macro
        /// and logger state. Simple values, lists and templates are read without a guard, so a
        /// malformed one throws to the caller, which for loadSetting marks the file corrupted; the
        /// optional configuration sections are each guarded so a bad one only sets its property to
        /// null.
        /// </summary>
        public void parseSetting(XElement rele)
        {

            // The LOV list is optional; without it, CommonSettings keeps only what the JSON
            // supplied and lovList stays empty, so no LOV_List is written on the next save.
            XElement lovListRele = rele.Element(IdentConstants.LOV_List);
            if (lovListRele != null)
            {
                foreach (XElement lovRele in lovListRele.Elements())
                {
                    // Every LOV entry needs a Name attribute and an LOV_Values child; a missing
                    // one makes these reads throw and fails the whole load.
                    string lovType = lovRele.Attribute("Name").Value;
                    // The values element is kept in lovList as loaded, so the next save writes it
                    // back unchanged.
                    lovList[lovType] = lovRele.Element(IdentConstants.LOV_Values);
                    // The two office list types are parsed into ADOffice objects; every other list
                    // holds plain strings.
                    if (lovType == IdentConstants.LOV_Offices365 || lovType == IdentConstants.LOV_Offices)
                    {
                        foreach (XElement lov in lovList[lovType].Elements())
                        {
                            var lovv = ADOffice.fromXml(lov);
                            // Values are merged into CommonSettings, which already holds what the
                            // JSON supplied, and the sorted sets drop duplicates; for example JSON
                            // values A and B plus XML values B and C give A, B, C.
                            if (!CommonSettings.lovListOffice.ContainsKey(lovType))
                            {
                                CommonSettings.lovListOffice[lovType] = new SortedSet<ADOffice>();
                            }
                            CommonSettings.lovListOffice[lovType].Add(lovv);
                        }
                    } else {
                        foreach (XElement lovv in lovList[lovType].Elements())
                        {
                            if (!CommonSettings.lovListSimple.ContainsKey(lovType))
                            {
                                CommonSettings.lovListSimple[lovType] = new SortedSet<string>();
                            }
                            CommonSettings.lovListSimple[lovType].Add((string)lovv);
                        }
                    }
                }
                
            }

            XElement requiredItems = rele.Element(IdentConstants.REQUIRED_ITEMS);
            // Both lists are replaced rather than appended to, so the defaults from
            // initDefaultSettings are dropped even when the element is missing; every child is
            // taken whatever its tag.
            RequitedItems = new List<String>();
            if (requiredItems != null)
            {
                foreach (XElement requiredItem in requiredItems.Elements())
                {
                    string rItem = (string)requiredItem;
                    RequitedItems.Add(rItem);
                }
            }

            XElement hiddenItems = rele.Element(IdentConstants.HIDDEN_ITEMS);
            HiddenItems = new List<String>();
            if (hiddenItems != null)
            {
                foreach (XElement hiddenItem in hiddenItems.Elements())
                {
                    string hItem = (string)hiddenItem;
                    HiddenItems.Add(hItem);
                }
            }

            // Both strings become null when their element is missing, and an empty string when it
            // is present but empty, which is how a null value is saved.
            WorkDomain = (string)rele.Element("WorkDomain");
            LookupContext = (string) rele.Element("LookupContext");

            XElement SmtpLoad = rele.Element(IdentConstants.SMTP);
            if (SmtpLoad != null)
            {
                // Stored in the static SMTP holder rather than on this instance.
                SmtpBralafen.setSmtpSetting(SmtpBralafen.fromXml(SmtpLoad));
            }
            // Each flag keeps its current value when its element is missing; Boolean.Parse accepts
            // true or false in any letter case, and any other text throws and fails the whole
            // load. The one local variable is reused for every flag below.
            XElement genUserSummaryRele = rele.Element(IdentConstants.EnvironmentConfig_GenerateUserSummary);
            if (genUserSummaryRele != null)
            {
                generateUserSummary = Boolean.Parse(genUserSummaryRele.Value);
            }
            genUserSummaryRele = rele.Element(IdentConstants.EnvironmentConfig_AllowReuseSamAccount);
            if (genUserSummaryRele != null)
            {
                AllowReuseSamAccountName = Boolean.Parse(genUserSummaryRele.Value);
            }
            genUserSummaryRele = rele.Element(IdentConstants.CACHE_DISCOVERY_MODE);
            if (genUserSummaryRele != null)
            {
                // An unknown mode name throws from Enum.Parse and fails the load.
                DiscoveryModeCurrent = (DiscoveryMode)Enum.Parse(typeof(DiscoveryMode), (string)genUserSummaryRele);
            }
            genUserSummaryRele = rele.Element(IdentConstants.EnvironmentConfig_PreviewUserSummary);
            if (genUserSummaryRele != null)
            {
                previewUserSummary = Boolean.Parse(genUserSummaryRele.Value);
            }
            genUserSummaryRele = rele.Element(IdentConstants.EnvironmentConfig_IncluideADUnixAttributes);
            if (genUserSummaryRele != null)
            {
                this.IncludeUnixAttributes = Boolean.Parse(genUserSummaryRele.Value);
            }

            genUserSummaryRele = rele.Element(IdentConstants.EnvironmentConfig_ExtensionAttributes);
            if (genUserSummaryRele != null)
            {
                this.extensionAttributes = Boolean.Parse(genUserSummaryRele.Value);
            }

            try
            {
                // A missing element leaves the level unchanged; an unknown name throws inside this
                // try and is ignored, unlike the flags above.
                string logLvlval = (string)rele.Element(IdentConstants.LOG_LEVEL);
                if (logLvlval != null)
                {
                    // The assignment both stores the parsed level in logLevel and passes it to the
                    // logger, so the file's level takes effect during the load.
                    LoggerSimple.setLogLevel(logLevel = (ZNLogManager.LogLevel)Enum.Parse(typeof(ZNLogManager.LogLevel), logLvlval));
                }
            }
            catch (Exception)
            {
                //Quiet
            }

            // Read even when absent, giving null, so a previous value is cleared.
            this.CurrentTemplateName = (string)rele.Element(CURRENT_TEMPLATE);
            //Begin Setting Values From XML   
            var retPP = rele.Element(IdentConstants.PasswordPolicy);
            // When the policy element is present all five children are required; a missing one
            // throws from its explicit cast and fails the load.
            if (retPP != null)
            {
                PasswordSetting.Length = (int)retPP.Element(IdentConstants.PasswordLength);
                PasswordSetting.LowerCaseRequired = (bool)retPP.Element(IdentConstants.PasswordLowerCaseRequired);
                PasswordSetting.UpperCaseRequired = (bool)retPP.Element(IdentConstants.PasswordUpperCaseRequired);
                PasswordSetting.NumbersRequired = (bool)retPP.Element(IdentConstants.PasswordNumbersRequired);
                PasswordSetting.SymbolsRequired = (bool)retPP.Element(IdentConstants.PasswordSymbolsRequired);
            }

            //Cloud Data
            var cloudData = rele.Element(IdentConstants.CLOUD_DATA);
            if (cloudData != null) {
                // Each cloud value becomes null when its child is missing.
                this.CloudData.CloudPort = (string)cloudData.Element(IdentConstants.CLOUD_PORT);
                this.CloudData.CloudURL = (string)cloudData.Element(IdentConstants.CLOUD_URL);
                this.CloudData.UID = (string)cloudData.Element(IdentConstants.UID);
            }


            // The Templates element is required; without it the Element call returns null and the
            // load fails. Each parsed template is passed to TemplateManager.addNewTemplate.
            foreach (XElement template in rele.Element(IdentConstants.Templates).Elements(IdentConstants.Template))
            {
                Template templates = new Template(TemplateType.TERM);
                templates.Name = (string)template.Attribute("Name");
                // A missing CreatedAt or LastModified attribute leaves the current time, but an
                // attribute that does not parse makes TryParse set DateTime.MinValue, because the
                // out value is reset on failure.
                DateTime createdAt = DateTime.Now;
                XAttribute attrb = template.Attribute("CreatedAt");
                if (attrb != null)
                {
                    DateTime.TryParse(attrb.Value, out createdAt);
                }
                templates.CreateTime = createdAt;
                DateTime lastMod = DateTime.Now;
                attrb = template.Attribute("LastModified");
                if (attrb != null)
                {
                    DateTime.TryParse(attrb.Value, out lastMod);
                }
                templates.LastModified = lastMod;
                // Creator and modifier names are null when their attributes are missing; the next
                // save then stamps the current Windows account as creator.
                templates.CretedBy = (string)template.Attribute("CreatedBy");
                templates.LastModifiedBy = (string)template.Attribute("LastModifiedBy");

                foreach (XElement attribute in template.Elements())
                {
                    // Every child element is taken as an item; one without a Name attribute gets a
                    // null name.
                    string name = (string)attribute.Attribute("Name");
                    TemplateItem tItem = null;
                    // The modification item is rebuilt from its AdAttributeModification children
                    // and its Value attribute is not used; property and action names must match
                    // their enums or the load fails.
                    if (name == "TasksADAttributeMOdifications")
                    {
                        var modHashSet = new HashSet<AdAttributeModification>();
                        foreach (var modElem in attribute.Elements("AdAttributeModification"))
                        {
                            var mod = new AdAttributeModification();
                            mod.adProperty = (AdUserProperty) Enum.Parse(typeof(AdUserProperty), (string)modElem.Element("AdAttributeName"));
                            mod.action = (AdAttributeAction)Enum.Parse(typeof(AdAttributeAction),    (string) modElem.Element("AdAttributeAction"));
                            mod.newValue = (string)modElem.Element("AdAttributeValue");
                            modHashSet.Add(mod);
                        }
                        // The modification item gets a fixed category and description instead of
                        // anything stored in the file.
                        tItem = new TemplateItem(name, "Active Directory", modHashSet, "Ad Atttr modifications");
                    }
                    else 
                    {
                        // Other items take their value from the Value attribute as a string, null
                        // when the attribute is missing, with a fixed Active Directory category.
                        tItem = new TemplateItem(name, "Active Directory", (string)attribute.Attribute(IdentConstants.Value));
                    }
                    templates.addTemplateItem(tItem);
                }
                // Templates are registered as they are parsed, so those read before a later
                // failure stay in TemplateManager.
                TemplateManager.getInstance().addNewTemplate(templates);
            }

            // Each optional section parser has its own try, so a bad section is logged and its
            // property set to null while the rest still loads; they run after templates so rule
            // templates can be found by name.
            try
            {
                this.parseAutoProvConfig(rele);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading auto provisioning configuration data", e);
                this.AutoProvConfig = null;
            }
            try
            {
                this.parseAutoDeprovConfig(rele);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading auto deprovisioning configuration data", e);
                this.AutoDeprovConfig = null;
            }
            try
            {
                this.parseRunAsConfig(rele);
            }
            catch (Exception e)
            {
                LoggerSimple.LogError("Setting", "Failed loading run as configuration data", e);
                this.RunAsConfig = null;
            }

            // Term mode skips these three, matching the save side.
            if (!isZTerm)
            {
                try
                {
                    this.parseDataSyncConfig(rele);
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError("Setting", "Failed loading data sync configuration data", e);
                    this.DataSyncConfiguration = null;
                }

                try
                {
                    this.parseDynamicGroupConfig(rele);
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError("Setting", "Failed loading Dynamic Groups configuration data", e);
                    this.DynamicGroupConfiguration = null;
                }
                try
                {
                    // A failure here is logged but nothing is reset, so mappings added before the
                    // failing entry stay in MacroManager.
                    this.parseCustomMacroMaps(rele);
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError("Setting", "Failed loading custom macro mappings data", e);
                }
            }
        }

        /// <summary>
        /// Imports templates from the older layout, where each template is an element whose name
        /// starts with the Template constant and whose children are named after their items; the
        /// element name becomes the template name and each template is created with the HIRE type.
        /// </summary>
        private void parseLegacyFile(XElement rele)
        {
            foreach (XElement templateRele in rele.Elements())
            {
                if ((templateRele.Name.LocalName).StartsWith(IdentConstants.Template))
                {
                    Template oneTemplate = new Template(TemplateType.HIRE);
                    oneTemplate.Name = templateRele.Name.LocalName;
                    string AdGroups = null;
                    int AdGroupCount = 0;
                    foreach (XElement itemRele in templateRele.Elements())
                    {
                        // Numbered group elements are collected into one comma-joined
                        // UserConfig_ADGroup item and counted, while the stored count element is
                        // kept out of that collection; for example UserConfig_ADGroup1 Sales and
                        // UserConfig_ADGroup2 VPN give the value Sales,VPN and a count of 2.
                        if ((itemRele.Name.LocalName).StartsWith("UserConfig_ADGroup")
                            && !"UserConfig_ADGroupCount".Equals(itemRele.Name.LocalName))
                        {
                            if (AdGroups == null)
                            {
                                AdGroups = itemRele.Value;
                            }
                            else
                            {
                                AdGroups = AdGroups + "," + itemRele.Value;
                            }
                            ++AdGroupCount;
                        }
                        else
                        {
                            TemplateItem templateItem = new TemplateItem(itemRele.Name.LocalName, "Active Directory", (string)itemRele.Value);
                            oneTemplate.addTemplateItem(templateItem);

                        }
                    }
                    // The joined item is added only when at least one group was found, while the
                    // count item is always added, with 0 when there were none.
                    if (AdGroups != null)
                    {
                        TemplateItem adGItem = new TemplateItem("UserConfig_ADGroup", "Active Directory", AdGroups);
                        oneTemplate.addTemplateItem(adGItem);
                    }
                    oneTemplate.addTemplateItem("UserConfig_ADGroupCount", "Active Directory", AdGroupCount.ToString());
                    // Each legacy template is registered with TemplateManager, and loadSetting
                    // saves them into the current file right afterwards.
                    TemplateManager.getInstance().addNewTemplate(oneTemplate);
                }
            }
        }

        /// <summary>
        /// Plain accessors; the value reaches disk only through a later SaveSetting.
        /// </summary>
        public void setGenerateUserSummary(bool gen)
        {
            generateUserSummary = gen;
        }
        public bool isGenerateUserSummary()
        {
            return generateUserSummary;
        }

        public void setPreviewUserSummary(bool gen)
        {
            previewUserSummary = gen;
        }
        public bool isPreviewUserSummary()
        {
            return previewUserSummary;
        }


        /// <summary>
        /// Stores the level and saves at once, so changing the log level rewrites both the XML and
        /// the JSON file.
        /// </summary>
        public void saveLogSetting(ZNLogManager.LogLevel logLvl)
        {
            logLevel = logLvl;
            SaveSetting();
        }

        public ZNLogManager.LogLevel GetLogLevel()
        {
            return logLevel;
        }

        /// <summary>
        /// Both accessors use the static SMTP holder, so the value is shared by every caller in the
        /// process.
        /// </summary>
        public void setSmtpSetting(SmtpBralafen smtp)
        {
            SmtpBralafen.setSmtpSetting(smtp);
        }

        public SmtpBralafen getSmtpSetting()
        {
            return SmtpBralafen.getSmtpSetting();
        }


        /// <summary>
        /// Changes memory only; the mode is saved by name on the next SaveSetting.
        /// </summary>
        public void setDiscoveryMode(DiscoveryMode discoveryMode)
        {
            this.DiscoveryModeCurrent = discoveryMode;
        }

        /// <summary>
        /// True only for DiscoveryMode.AUTO; until the XML supplies a value, DiscoveryModeCurrent
        /// holds the enum's default value.
        /// </summary>
        public bool isDiscoveryInAutoMode()
        {
            return (this.DiscoveryModeCurrent == DiscoveryMode.AUTO);
        }

        /// <summary>
        /// Saved by name in the XML and restored with Enum.Parse.
        /// </summary>
        public DiscoveryMode DiscoveryModeCurrent { get; set; }
    
        /// <summary>
        /// Replaces the whole set for a list name in CommonSettings; it reaches disk in the JSON
        /// file on the next SaveSetting, while the lovList entry for that name is left as loaded.
        /// </summary>
        public void setLovsSimple(String anme, SortedSet<String> vals) {
            CommonSettings.lovListSimple[anme] = vals;
        }

        /// <summary>
        /// Same as setLovsSimple, for the office-type lists of ADOffice values.
        /// </summary>
        public void setLovsOffices(String anme, SortedSet<ADOffice> vals)
        {
            CommonSettings.lovListOffice[anme] = vals;
        }

        /// <summary>
        /// Each section property is null when not configured, in which case its save helper writes
        /// nothing; a parse failure also sets it to null. AutoProvConfig instead becomes an empty
        /// configuration when its section is absent from the file.
        /// </summary>
        public AutoProvisioningConfiguration AutoProvConfig { get; set; }
        public RunAsConfiguration RunAsConfig { get; set; }
        public AutoDeprovisioningConfiguration AutoDeprovConfig { get; set; }
        public DataSyncConfigurationData DataSyncConfiguration { get; set; }
        public DynamicGroupConfiguration DynamicGroupConfiguration { get; set; }

        /// <summary>
        /// Replaces MacroManager's mappings with the given collection and saves at once; the shared
        /// collection is cleared first, so the argument must be a separate collection or it is
        /// emptied before the copy.
        /// </summary>
        public void saveCustomMacroMapping(ICollection<CustomMacroMap> customMacroMaps)
        {
            MacroManager.getInstance().getCustomMacroMapping().Clear();
            foreach (CustomMacroMap map in customMacroMaps)
            {
                MacroManager.getInstance().getCustomMacroMapping().Add(map);
            }

            // The save writes macros only outside term mode, since getSettingAsXml skips them in
            // term mode.
            SaveSetting();
        }

        /// <summary>
        /// The maps element is attached only after every map is built, so a failure leaves the tree
        /// with no macro section, while an empty mapping still writes an empty element; spaces in
        /// the from-text are escaped and the to-text is written as is.
        /// </summary>
        private void saveCustomMacroMaps(XElement rele)
        {
            try
            {
                XElement mapsRele = new XElement(IdentConstants.CUSTOM_MACRO_MAPS);
                foreach (CustomMacroMap map in MacroManager.getInstance().getCustomMacroMapping())
                {
                    XElement oneMapsRele = new XElement(IdentConstants.CUSTOM_MACRO_MAP);
                    mapsRele.Add(oneMapsRele);
                    oneMapsRele.Add(new XElement(IdentConstants.CUSTOM_MACRO_MAP_FROM, escapeMapValue(map.MapFrom)));
                    oneMapsRele.Add(new XElement(IdentConstants.CUSTOM_MACRO_MAP_TO, map.MapTo));
                }
                rele.Add(mapsRele);
            }
            catch (Exception e)
            {
                MessageBox.Show("Saving Custom Macro Map Failed.",
                        "Error",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                LoggerSimple.LogError("Setting", "Failed to save custom macro settings", e);
            }
        }

        /// <summary>
        /// Appends to MacroManager's existing mappings without clearing them; an entry whose
        /// from-text is empty after unescaping is skipped.
        /// </summary>
        private void parseCustomMacroMaps(XElement rele)
        {
            var customMacroMapsRele = rele.Element(IdentConstants.CUSTOM_MACRO_MAPS);
            if (customMacroMapsRele == null)
            {
                return;
            }
            foreach (var macroMapRele in customMacroMapsRele.Elements(IdentConstants.CUSTOM_MACRO_MAP))
            {
                string macroMapFrom = unescapeMapValue((string)macroMapRele.Element(IdentConstants.CUSTOM_MACRO_MAP_FROM));
                if (string.IsNullOrEmpty(macroMapFrom))
                    continue;
                CustomMacroMap mp = new CustomMacroMap(
                        macroMapFrom,
                        (string)macroMapRele.Element(IdentConstants.CUSTOM_MACRO_MAP_TO)
                    );
                MacroManager.getInstance().getCustomMacroMapping().Add(mp);
            }
        }

        /// <summary>
        /// Replaces each space with %SPACE%, so First Name becomes First%SPACE%Name; every other
        /// character is copied unchanged.
        /// </summary>
        private string escapeMapValue(string val)
        {
            StringBuilder newVal = new StringBuilder();
            foreach (char c in val.ToCharArray())
            {
                if (c == ' ')
                {
                    newVal.Append("%SPACE%");
                } else {
                    newVal.Append(c);
                }
            }
            return newVal.ToString();
        }
        /// <summary>
        /// Reverses escapeMapValue by turning every %SPACE% back into a space.
        /// </summary>
        private string unescapeMapValue(string val)
        {
            return val.Replace("%SPACE%", " ");
        }

        /// <summary>
        /// Changes memory only; the flag is written on the next SaveSetting.
        /// </summary>
        public void setIncludeUnixAttributes(bool p)
        {
            this.IncludeUnixAttributes = p;
        }

        public void setExtensionAttributes(bool p)
        {
            this.extensionAttributes = p;
        }

        #region Fields&Properties

        /// <summary>
        /// Set to false by initDefaultSettings and replaced by the XML flag when present.
        /// </summary>
        public bool AllowReuseSamAccountName { get; set; }

        /// <summary>
        /// Whether the older term program names the account to its Exchange, Lync and Office 365
        /// commands by sAMAccountName (the default, the name it is given) or by its UPN.
        /// </summary>
        public bool UseSamAccountName { get; set; } = true;
         

        /// <summary>
        /// Written and read through the ExtensionAttributes element; false until the file or a
        /// setter changes it.
        /// </summary>
        public bool extensionAttributes { get; set; }
        public bool IncludeUnixAttributes { get; set; }
         
        public bool PromptBeforeSaving
        {
            get { return promptBeforeSaving; }
            set { promptBeforeSaving = value; }
        }

        /// <summary>
        /// Created in the constructor and filled in place by parseSetting; getSettingAsXml reads
        /// all its members, so it must not be set to null.
        /// </summary>
        public PasswordPolicy PasswordSetting { get; set; }
        /// <summary>
        /// Created in the constructor and filled by parseSetting when the cloud element exists; its
        /// three strings are written on every save.
        /// </summary>
        public CloudData CloudData { get; set; }

        public IList<string> RequitedItems { get; set; }
        public IList<string> HiddenItems { get; set; }
        public string WorkDomain { get; set; }
        /// <summary>
        /// Omitted from the file when null or whitespace, and loading then sets it to null.
        /// </summary>
        public string CurrentTemplateName { get; set; }
        public string LookupContext { get; set; }

        /// <summary>
        /// Loaded from the JSON before the XML, then given the merged LOV sets during parseSetting;
        /// saveCommonSettings writes all of it back.
        /// </summary>
        public ZNCommonSettings CommonSettings { get; set; }

        #endregion
    }
}
