// Settings the scheduling dialogs save, read back the way the scheduled runs (term
// -runAutoDeprovisioning, hire -dynamicGroup) read them.
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace SelvaTor.Tests
{
    public class ScheduleSettingsTests
    {
        [Fact]
        public void Settings_give_the_scheduled_runs_what_the_deprovisioning_and_dynamic_group_dialogs_saved()
        {
            string source = Path.GetTempFileName();
            File.WriteAllText(source, "upn,leaveDate,dept\r\n");
            // Element names and values as PersistSetting's writers put down what the dialogs set.
            XElement condition = new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION, new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN, "dept"),
                new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION_OP, Operators.EQUAL.ToString()), new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITION_VALUE, "Sales"));
            XElement file = new XElement("ZHireData",
                new XElement("Templates", new XElement("Template", new XAttribute("Name", "Dlg Sales")), new XElement("Template", new XAttribute("Name", "Dlg Default"))),
                new XElement(IdentConstants.AUTO_DEPROV_CONFIG, new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_HOUR, 7), new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_MINUTE, 30),
                    new XElement(IdentConstants.AUTO_DEPROV_RUN_AT_PM, true), new XElement(IdentConstants.AUTO_DEPROV_RUN_AS_USER_NAME, "svc-term"),
                    new XElement(IdentConstants.AUTO_DEPROV_RUN_AS_USER_PASSWORD, Crypto.encrypt("pw")), new XElement(IdentConstants.AUTO_DEPROV_TERM_DATE_COL, "leaveDate"),
                    new XElement(IdentConstants.AUTO_DEPROV_USERNAME_TYPE, "UPN"), new XElement(IdentConstants.AUTO_DEPROV_TERM_USERNAME_COL, "upn"),
                    new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE, new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_PATH, source), new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_TSV, false),
                        new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMNS, new XElement(IdentConstants.AUTO_DEPROV_SOURCE_FILE_COLUMN, "upn"))),
                    new XElement(IdentConstants.AUTO_DEPROV_RULES, new XElement(IdentConstants.AUTO_DEPROV_RULE, new XElement(IdentConstants.AUTO_DEPROV_RULE_CONDITIONS, condition),
                        new XElement(IdentConstants.AUTO_DEPROV_RULE_LOGIC_OP, ConditionLogic.AND), new XElement(IdentConstants.AUTO_DEPROV_RULE_TEMPLATE, "Dlg Sales"))),
                    new XElement(IdentConstants.AUTO_DEPROV_DEFAULT_TEMPLATE, "Dlg Default"),
                    new XElement(IdentConstants.AUTO_DEPROV_SYSTEMS, new XElement(IdentConstants.AUTO_DEPROV_SYSTEM, ITSystem.SkypeForBusiness), new XElement(IdentConstants.AUTO_DEPROV_SYSTEM, ITSystem.FileSystemOperation))),
                new XElement(IdentConstants.DYNAMIC_GROUPS_CONFIG, new XElement(IdentConstants.DYNAMIC_GROUPS_JOB_SCHEDULED, true), new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_HOUR, 11),
                    new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_MINUTE, 5), new XElement(IdentConstants.DYNAMIC_GROUPS_RUN_AT_AMPM, 1), new XElement(IdentConstants.DYNAMIC_GROUPS_USER_NAME, "svc-groups"),
                    new XElement(IdentConstants.DYNAMIC_GROUPS_PASSWORD, ""),
                    new XElement(IdentConstants.DYNAMIC_GROUPS_OS, new XElement(IdentConstants.DYNAMIC_GROUPS_DIRECT, true), new XElement(IdentConstants.DYNAMIC_GROUPS_ALL_REPORTS, false),
                        new XElement(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_OS, "OU=Teams,DC=corp"), new XElement(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_OS, "Team-"),
                        new XElement(IdentConstants.DYNAMIC_GROUPS_GLOBAL_OS, true), new XElement(IdentConstants.DYNAMIC_GROUPS_SECURITY_OS, false)),
                    new XElement(IdentConstants.DYNAMIC_GROUPS_AD, new XElement(IdentConstants.DYNAMIC_GROUPS_OFFICE, false), new XElement(IdentConstants.DYNAMIC_GROUPS_DEPARTMENT, true),
                        new XElement(IdentConstants.DYNAMIC_GROUPS_TITLE, false), new XElement(IdentConstants.DYNAMIC_GROUPS_COUNTRY, false), new XElement(IdentConstants.DYNAMIC_GROUPS_EMPLOYEE_TYPE, false),
                        new XElement(IdentConstants.DYNAMIC_GROUPS_COMPANY, true), new XElement(IdentConstants.DYNAMIC_GROUPS_OU_LOCATION_AD, "OU=Groups,DC=corp"),
                        new XElement(IdentConstants.DYNAMIC_GROUPS_NAME_PREFIX_AD, "Dyn-"), new XElement(IdentConstants.DYNAMIC_GROUPS_GLOBAL_AD, false), new XElement(IdentConstants.DYNAMIC_GROUPS_SECURITY_AD, true))));
            PersistSetting settings = PersistSetting.getInstance();
            try
            {
                settings.parseSetting(file);

                AutoDeprovisioningConfiguration deprov = settings.AutoDeprovConfig;
                Assert.Equal(new[] { "upn", "leaveDate", "dept" }, deprov.SourceFile.ColumnNames);
                Assert.Equal("leaveDate", deprov.TermDateColName);
                Assert.Equal("upn", deprov.TermUsername);
                Assert.Equal("UPN", deprov.UserNameType);
                Assert.Equal("pw", Crypto.decrypt(deprov.RunAsUserPawword));
                Assert.Equal("Dlg Default", deprov.DefaultTemplate.Name);
                Assert.True(deprov.Rules[0].matchColumns(new Dictionary<string, string> { { "upn", "a@corp" }, { "dept", "Sales" } }));
                Assert.Equal("Dlg Sales", deprov.Rules[0].RuleTemplate.Name);
                // The dialog's Lync and file boxes reach the systems the term run acts on.
                Assert.Contains(ITSystem.Lync, deprov.ActionSystems);
                Assert.Contains(ITSystem.File, deprov.ActionSystems);

                DynamicGroupConfiguration groups = settings.DynamicGroupConfiguration;
                Assert.Equal(new object[] { "svc-groups", 11, 5, 1, true, "OU=Teams,DC=corp", "Team-", true, false },
                    new object[] { groups.RunUserName, groups.RunHour, groups.RunMinute, groups.RunAMPM, groups.IsDirectChecked, groups.OULocationOS, groups.NamePrefixOS, groups.IsGlobalCheckedOS, groups.IsSecurityCheckedOS });
                Assert.Equal(new object[] { true, true, false, "OU=Groups,DC=corp", "Dyn-", false, true },
                    new object[] { groups.IsDepartmentChecked, groups.IsCompanyChecked, groups.IsTitleChecked, groups.OULocationAD, groups.NamePrefixAD, groups.IsGlobalCheckedAD, groups.IsSecurityCheckedAD });
            }
            finally
            {
                settings.parseSetting(new XElement("ZHireData", new XElement("Templates"), new XElement("LogLevel", "INFO")));
                File.Delete(source);
            }
        }
    }
}
