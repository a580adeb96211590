using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SelvaTor;
using System.IO;
using System.Collections;

namespace SelvaTor.Settings
{
    /// <summary>
    /// PromptBeforeSaving and promptBeforeSaving are separate properties that differ only in case.
    /// migrateFromV5 fills only PromptBeforeSaving.
    /// </summary>
    public class SettingData
    {
        public Boolean AllowReuseSamAccountName { get; set; }
        public Boolean generateUserSummary { get; set; }
        public Boolean previewUserSummary { get; set; }
        public Boolean promptBeforeSaving { get; set; }
        public PasswordPolicy PasswordSetting { get; set; }
        public CloudData CloudData { get; set; }
        public string WorkDomain { get; set; }
        public ZNLogManager.LogLevel logLevel { set; get; }
        public string CurrentTemplateName { get; set; }
        public DiscoveryMode DiscoveryModeCurrent { get; set; }
        public Dictionary<String, IList<String>> lovList { get; set; }
        public AutoProvisioningConfiguration AutoProvConfig { get; set; }
        public RunAsConfiguration RunAsConfig { get; set; }
        public AutoDeprovisioningConfiguration AutoDeprovConfig { get; set; }
        public DataSyncConfigurationData DataSyncConfiguration { get; set; }
        public DynamicGroupConfiguration DynamicGroupConfiguration { set; get; }
        public Boolean extensionAttributes { get; set; }
        public Boolean IncludeUnixAttributes { get; set; }
        public Boolean PromptBeforeSaving { get; set; }
        public IList<string> RequitedItems { get; set; }
        public IList<string> HiddenItems { get; set; }
        private string licenseFileName = "znconfig.dat";
        public ZNCommonSettings CommonSettings { set; get; }      
        public ICollection<Template> Templates{get;set;}

    }

    public class SettingDataManager {

        /// <summary>
        /// Resolved against the application base directory, so every user of this installation
        /// reads the same file.
        /// </summary>
        private static string commonDataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data\\TorbeTroSettings.json");
        

        private SettingData settingData;
       
        

        private static SettingDataManager s_instance;
        /// <summary>
        /// The instance is created on first call, without locking.
        /// </summary>
        public static SettingDataManager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new SettingDataManager();
            }
            return s_instance;
        }

        /// <summary>
        /// Copies a PersistSetting into settingData. CommonSettings comes from the JSON file when
        /// it exists, otherwise from psetting. Templates come from TemplateManager, not from
        /// psetting.
        /// </summary>
        public void migrateFromV5(PersistSetting psetting) 
        {
            if (File.Exists(commonDataPath))
            {
                string dataContent = File.ReadAllText(commonDataPath);
                settingData.CommonSettings = JsonConvert.DeserializeObject<ZNCommonSettings>(dataContent);
            }
            else 
            {
                settingData.CommonSettings = new ZNCommonSettings();
            }
            settingData.AllowReuseSamAccountName = psetting.AllowReuseSamAccountName;
            settingData.AutoDeprovConfig = psetting.AutoDeprovConfig;
            settingData.AutoProvConfig = psetting.AutoProvConfig;
            settingData.CloudData = psetting.CloudData;
            // Checked again here, so the empty ZNCommonSettings set above is replaced by
            // psetting's whenever the file is missing.
            if (!File.Exists(commonDataPath))
            {
                settingData.CommonSettings = psetting.CommonSettings;
            }
            settingData.CurrentTemplateName = psetting.CurrentTemplateName;
            settingData.DataSyncConfiguration = psetting.DataSyncConfiguration;
            settingData.DiscoveryModeCurrent = psetting.DiscoveryModeCurrent;
            settingData.DynamicGroupConfiguration = psetting.DynamicGroupConfiguration;
            settingData.extensionAttributes = psetting.extensionAttributes;
            settingData.generateUserSummary = psetting.isGenerateUserSummary();
            settingData.HiddenItems = psetting.HiddenItems;
            settingData.IncludeUnixAttributes = psetting.IncludeUnixAttributes;
            settingData.logLevel = psetting.GetLogLevel();
            settingData.PasswordSetting = psetting.PasswordSetting;
            settingData.previewUserSummary = psetting.isPreviewUserSummary();
            settingData.PromptBeforeSaving = psetting.PromptBeforeSaving;
            settingData.RequitedItems = psetting.RequitedItems;
            settingData.RunAsConfig = psetting.RunAsConfig;
            // Templates are taken from whatever TemplateManager holds at migration time.
            settingData.Templates = TemplateManager.getInstance().getAllTemplates();
            settingData.extensionAttributes = psetting.extensionAttributes;
            settingData.PromptBeforeSaving = psetting.PromptBeforeSaving;
            settingData.PromptBeforeSaving = psetting.PromptBeforeSaving;
        }
     
    }

   

}
