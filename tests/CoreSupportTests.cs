// Jobs that rest on the maker's missing code written in core/ (logger, Crypto, settings classes,
// embedded resources, custom scripts), run through the suite's own classes.
extern alias term;
using System;
using System.IO;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Xml.Linq;
using Xunit;
using ZNLogManager;

// The suite keeps its state in singletons (PersistSetting, MacroManager, the PowerShell stand-in's
// record), so test classes must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelvaTor.Tests
{
    public class CoreSupportTests
    {
        [Fact]
        public void Task_log_is_written_to_its_own_file_at_the_level_set()
        {
            ILogger log = LoggerDataSync.getLogger();
            log.setLevel(LogLevel.WARN);
            try
            {
                log.Info("coreb-info-below-level");
                log.Warn("coreb-warning-kept");

                string path = log.getCurrentLogFilePath();
                Assert.StartsWith("Data_Sync_", Path.GetFileName(path));
                string text = File.ReadAllText(path);
                Assert.Contains("coreb-warning-kept", text);
                Assert.DoesNotContain("coreb-info-below-level", text);
                Assert.Equal(LogLevel.WARN, log.getLogLevel());
            }
            finally
            {
                log.setLevel(LogLevel.INFO);
            }
        }

        [Fact]
        public void Settings_file_gives_the_run_as_password_and_custom_macro_mappings()
        {
            XElement file = new XElement("ZHireData", new XElement("Templates"),
                new XElement("RunAsConfig", new XElement("RunAsDomain", "corp"), new XElement("RunAsUser", "svc-hire"),
                    new XElement("RunAsPassword", Crypto.encrypt("P@ss w0rd")), new XElement("RunAsEnabled", true)),
                new XElement("CustomMacroMaps",
                    new XElement("CustomMacroMap", new XElement("From", "ü"), new XElement("To", "ue")),
                    new XElement("CustomMacroMap", new XElement("From", "%SPACE%"), new XElement("To", ""))));
            Assert.DoesNotContain("P@ss w0rd", file.ToString());
            MacroManager macros = MacroManager.getInstance();
            macros.getCustomMacroMapping().Clear();
            PersistSetting settings = PersistSetting.getInstance();
            settings.parseSetting(file);

            // The run-as account the hire and term workers impersonate.
            Assert.Equal("svc-hire", settings.RunAsConfig.UserName);
            Assert.Equal("P@ss w0rd", Crypto.decrypt(settings.RunAsConfig.Password));
            macros.clearMacroSourceValues();
            macros.addMacroSourceValue("lastname", "Müller Lüdenscheid");
            Assert.Equal("MuellerLuedenscheid", macros.computeMacro("%lastname(replace)%"));
            macros.getCustomMacroMapping().Clear();
        }

        [Fact]
        public void Startup_resources_define_the_macros_ui_items_and_ad_attributes()
        {
            MacroManager.getInstance().initMacroDefinitions(EmbededResourceLoader.loadResource("SelvaTor.Resources.macrofields.json"));
            MacroDefinition account = MacroManager.getInstance().getMacroDefinitionByFieldName("textBoxTemplate1UserAccountFormat");
            Assert.Equal("EnvironmentConfig_AD_UserAccountFormat", account.TemplateItemName);
            Assert.Equal("textBoxTemplate1SamAccountName", account.UIFieldForValueName);

            term::SelvaTor.UIItemConfig ou = term::SelvaTor.UICustomization.UIConfigManger.getInstance().findItemByName("EnvADOU");
            Assert.Equal("textBoxEnvironmentConfigADOU", ou.ValueFieldName);
            Assert.Contains(ActiveDirectoryAttribute.GetSupportedADList(), a => a.LDAP == "sAMAccountName");
            // No licence certificate ships, so no key can be verified.
            Assert.Throws<FileNotFoundException>(() => EmbededResourceLoader.loadResourceAsBytes("SelvaTor.Resources.lkcert.crt"));
        }

        [Fact]
        public void Term_custom_script_runs_in_powershell_only_at_its_run_point()
        {
            NewTermData leaver = new NewTermData
            {
                UserConfigFileOperations = true,
                TasksCustomScriptRunAt = "Start",
                TasksFileRunCustomScript = true,
                TasksFileCustomScriptPath = @"C:\Program Files\scripts\leaver.ps1",
                TasksFileScriptUseSamAccountNameArgument = true,
                TasksFileScriptArgumentCustom = "-Archive"
            };
            leaver.UserAdData.SAMAccountName = "asmith";
            term::BelneZo.TermProcessorScript script = new term::BelneZo.TermProcessorScript(leaver, null, null);
            RunspaceFactory.ClearInvoked();

            script.runTermScript(leaver, "End");
            Assert.Empty(RunspaceFactory.Invoked);
            script.runTermScript(leaver, "Start");
            Assert.Contains(RunspaceFactory.Invoked, line => line.Contains(@"& 'C:\Program Files\scripts\leaver.ps1' asmith -Archive"));
        }
    }
}
