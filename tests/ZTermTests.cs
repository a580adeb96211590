using System;
using System.IO;
using System.Linq;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Xml.Linq;
using SelvaTor;
using Xunit;
using ZTerm;
using ZTerm.AppCode;
using ZTermAccountManager;

namespace SelvaTor.Tests
{
    /// <summary>
    /// The older term program (ZTerm). Its window runs only on Windows, so these run what it calls
    /// that needs no WPF (the home folder move, the settings export) and its TermProcessor, whose
    /// PowerShell commands the System.Management.Automation stand-in records.
    /// </summary>
    public class ZTermTests
    {
        private static void Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            m.Invoke(target, args);
        }

        private static string[] Sent(string account)
        {
            return RunspaceFactory.Invoked.Where(l => l.Contains(account)).ToArray();
        }

        [Fact]
        public void TemplateRunStartsTheScriptAndLogsFailureWhenNoDomainAnswers()
        {
            string account = "zt-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Template template = new Template(TemplateType.TERM);
            template.addTemplateItem("TasksFileRunCustomScript", "", "True");
            template.addTemplateItem("TasksFileCustomScriptPath", "", "term.ps1");
            template.addTemplateItem("TasksFileScriptArgument", "", account);
            template.addTemplateItem(IdentConstants.TasksCustomScriptRunAt, "", IdentConstants.Run_At_Start);
            CommandLineParams args = new CommandLineParams { SamAccountName = account, TemplateToUse = template };
            args.ActionSystems.Add(IdentConstants.UserConfig_File_Operation_Input);

            Call(new TermProcessor(), "processTermOprations", args);

            Assert.Contains(Sent(account), l => l.Contains("term.ps1 " + account));
            // No directory answers here, so the AD lookup fails after the start script and the
            // run is audited as failed.
            string audit = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "audit", account);
            Assert.Contains(Directory.GetFiles(audit, "*.xml", SearchOption.AllDirectories), f => Path.GetFileName(f).StartsWith("Termination_FAILED"));
        }

        private static TermProcessor ProcessorFor(NewTerm term)
        {
            TermProcessor processor = new TermProcessor();
            typeof(TermProcessor).GetField("currentTermUser", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(processor, term);
            PersistSetting.getInstance().UseSamAccountName = true;
            return processor;
        }

        [Fact]
        public void LyncAndExchangeStepsSendTheirCommandsForTheAccount()
        {
            TermProcessor processor = ProcessorFor(new NewTerm
            {
                UserConfigSamAccountName = "zt-exch-1",
                UserConfigLyncAccount = true,
                TasksLyncDisableLync = true,
                EnvConfigLyncLyncServer = "127.0.0.1",
                UserConfigExchangeMailbox = true,
                EnvConfigExchangeVersion = "Exchange 2010",
                EnvConfigExchange2010Server = "127.0.0.1",
                TasksExchangeHideFromGAL = true,
                TasksExchangeDisableMailbox = true,
            });

            Call(processor, "doLyncOperation");
            Call(processor, "doExchangeOperation");

            string[] sent = Sent("zt-exch-1");
            Assert.Contains(sent, l => l.Contains("127.0.0.1/OCSPowerShell") && l.Contains("Disable-CSUser -identity zt-exch-1"));
            Assert.Contains(sent, l => l.Contains("127.0.0.1/PowerShell") && l.Contains("Set-Mailbox -identity zt-exch-1 -HiddenFromAddressListsEnabled $true"));
            Assert.Contains(sent, l => l.Contains("Disable-Mailbox -identity zt-exch-1"));
        }

        [Fact]
        public void Exchange2007RunsInTheLocalManagementShell()
        {
            Call(ProcessorFor(new NewTerm
            {
                UserConfigSamAccountName = "zt-exch-2007",
                UserConfigExchangeMailbox = true,
                EnvConfigExchangeVersion = "Exchange 2007",
                TasksExchangeDisableMailbox = true,
            }), "doExchangeOperation");

            Assert.Contains(Sent("zt-exch-2007"), l => l.Contains("snapin=Microsoft.Exchange.Management.PowerShell.Admin") && l.Contains("Disable-Mailbox"));
        }

        [Fact]
        public void HomeFolderIsKeptWhenItsFilesCouldNotBeCopied()
        {
            string root = Path.Combine(Path.GetTempPath(), "zterm-move-" + Guid.NewGuid().ToString("N"));
            string home = Path.Combine(root, "home");
            string dest = Path.Combine(root, "moved");
            Directory.CreateDirectory(home);
            File.WriteAllText(Path.Combine(home, "notes.txt"), "keep");
            // A folder where the file should go makes its copy fail.
            Directory.CreateDirectory(Path.Combine(dest, "notes.txt"));

            Utils.DirectoryMove("zt-files-1", home, dest);

            Assert.True(File.Exists(Path.Combine(home, "notes.txt")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ExportWritesEachSettingUnderItsAccount()
        {
            string account = "zt-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            new ExportSettings().PutSetting(account + "/ActiveDirectory/mail", "zt@example.test");

            XElement doc = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserSettingsExports", "UserSettingsExports.xml"));
            XElement user = doc.Elements("user").Single(u => (string)u.Attribute("name") == account);
            Assert.Equal("zt@example.test", user.Element("ActiveDirectory").Element("mail").Value);
        }
    }
}
