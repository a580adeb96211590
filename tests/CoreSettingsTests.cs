// Settings of the core library whose writer and reader must agree, run through the suite's own
// classes.
using System.Xml.Linq;
using Xunit;
using ZNLogManager;

namespace SelvaTor.Tests
{
    public class CoreSettingsTests
    {
        [Fact]
        public void Settings_file_gives_back_the_log_level_and_whole_data_sync_rules()
        {
            XElement ifPart(string col, string op, string val) => new XElement("IFPart", new XElement("Column", col), new XElement("Operator", op), new XElement("Value", val));
            XElement thenPart(string ldap, string val) => new XElement("ThenPart", new XElement("ADAttribute", new XElement("LDAP", ldap), new XElement("ADUC", ldap)), new XElement("VALUE", val));
            XElement file = new XElement("ZHireData", new XElement("Templates"), new XElement("LogLevel", "DEBUG"),
                new XElement("DataSyncConfig", new XElement("DataSource", "hr.csv"), new XElement("CSVColumns"), new XElement("ADAttributes"),
                    new XElement("TranslationRules", new XElement("Rule", new XElement("SELECTOR", "OR"),
                        new XElement("IFStatements", ifPart("dept", "NOT_CONTAIN", "Temp"), ifPart("site", "EQUAL", "Paris")),
                        new XElement("ThenStatements", thenPart("company", "Corp"), thenPart("physicalDeliveryOfficeName", "HQ"))))));
            // PersistSetting is one shared instance, so the finally block must reset it. Otherwise
            // later tests would read the DEBUG level and these data sync rules.
            PersistSetting settings = PersistSetting.getInstance();
            try
            {
                settings.parseSetting(file);

                // The log settings dialog shows and re-saves the level the settings hold.
                Assert.Equal(LogLevel.DEBUG, settings.GetLogLevel());
                // Conditions keep the order they have in the file, so index 0 is the dept
                // NOT_CONTAIN condition.
                RuleDS rule = settings.DataSyncConfiguration.DataTranslationRules[0];
                Assert.Equal(2, rule.ifStatements.Count);
                Assert.Equal(2, rule.ThenStatements.Count);
                Assert.Equal(ConditionLogic.OR, rule.selector);
                // The rule dialog offers every operator.
                Assert.True(rule.ifStatements[0].IsTrue("Sales"));
                // "Temp staff" contains "Temp", so NOT_CONTAIN is false for it. "Sales" lacks it,
                // so the condition is true.
                Assert.False(rule.ifStatements[0].IsTrue("Temp staff"));
            }
            finally
            {
                // Parsing a file with only templates and INFO is what clears the level and the
                // rules parsed above.
                settings.parseSetting(new XElement("ZHireData", new XElement("Templates"), new XElement("LogLevel", "INFO")));
            }
        }
    }
}
