// Jobs the core library carries, run through the suite's own classes. Servers are loopback
// listeners on 127.0.0.1 that the tests start themselves; ports come from App.config.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Services;
using Xunit;
using ZSalesForceProcessor;

namespace SelvaTor.Tests
{
    public class CoreJobTests
    {
        [Fact]
        public void Settings_file_loads_templates_and_auto_provisioning_rules()
        {
            string source = Path.GetTempFileName();
            File.WriteAllText(source, "givenName,sn,\"department, name\"\r\nAnna,Smith,\"Sales, EMEA\"\r\n");
            try
            {
                XElement file = new XElement("ZHireData",
                    new XElement("WorkDomain", "corp.example"),
                    new XElement("PasswordPolicy", new XElement("Length", 14), new XElement("PasswordLowerCaseRequired", true), new XElement("PasswordUpperCaseRequired", true), new XElement("PasswordNumbersRequired", true), new XElement("PasswordSymbolsRequired", false)),
                    new XElement("Templates",
                        new XElement("Template", new XAttribute("Name", "CoreTest Sales"), new XElement("Item", new XAttribute("Name", "UserConfig_AD_Title"), new XAttribute("Value", "Sales Rep"))),
                        new XElement("Template", new XAttribute("Name", "CoreTest Default"))),
                    new XElement("AutoProvConfig", new XElement("RunAtHour", 6), new XElement("RunAtMinute", 30), new XElement("RunAtPM", false),
                        new XElement("SourceFile", new XElement("Path", source), new XElement("TSV", false), new XElement("Columns", new XElement("Column", "givenName"))),
                        new XElement("ColumnMaps"),
                        new XElement("Rules", new XElement("Rule", new XElement("RuleLogic", "AND"), new XElement("Template", "CoreTest Sales"),
                            new XElement("Conditions", new XElement("Condition", new XElement("Column", "department, name"), new XElement("Condition", "BEGINS_WITH"), new XElement("Value", "Sales"))))),
                        new XElement("DefaultTemplate", "CoreTest Default"),
                        new XElement("Systems", new XElement("System", "UserConfig_AD_Account_Input"))));

                PersistSetting settings = PersistSetting.getInstance();
                settings.parseSetting(file);

                Assert.Equal("corp.example", settings.WorkDomain);
                Assert.Equal(14, settings.PasswordSetting.Length);
                Assert.Equal("Sales Rep", TemplateManager.getInstance().getTemplate("coretest sales").getTemplateItemValueAsString("UserConfig_AD_Title"));
                AutoProvisioningConfiguration autoProv = settings.AutoProvConfig;
                Assert.Equal(new[] { "givenName", "sn", "department, name" }, autoProv.SourceFile.ColumnNames);
                Assert.Equal("CoreTest Default", autoProv.DefaultTemplate.Name);
                // A row of the source file, read the way the provisioning run reads it.
                string[] values = Util.getColumnValues(File.ReadAllLines(source)[1]);
                IDictionary<string, string> row = new Dictionary<string, string>();
                for (int i = 0; i < values.Length; i++)
                    row[autoProv.SourceFile.ColumnNames[i]] = values[i];
                Assert.True(autoProv.Rules[0].matchColumns(row));
                Assert.Equal("CoreTest Sales", autoProv.Rules[0].RuleTemplate.Name);
            }
            finally
            {
                File.Delete(source);
            }
        }

        [Fact]
        public void Duplicate_templates_copies_the_values_into_the_chosen_template()
        {
            TemplateManager manager = TemplateManager.getInstance();
            Template source = new Template(TemplateType.HIRE) { Name = "CoreTest Dup From" };
            source.addTemplateItem("UserConfig_AD_Title", "Active Directory", "Sales Rep");
            Template target = new Template(TemplateType.HIRE) { Name = "CoreTest Dup To" };
            target.addTemplateItem("UserConfig_AD_Office", "Active Directory", "Berlin");
            manager.addNewTemplate(source);
            manager.addNewTemplate(target);
            try
            {
                manager.copyTemplateValues(source, target);

                Assert.Same(target, manager.getTemplate("CoreTest Dup To"));
                Assert.Equal(new[] { "UserConfig_AD_Title" }, target.getTemplateItemNames());
                Assert.Equal("Sales Rep", target.getTemplateItemValueAsString("UserConfig_AD_Title"));
                // The copy is the target's own: editing it leaves the source as it was.
                target.getTemplateItem("UserConfig_AD_Title").Value = "Manager";
                Assert.Equal("Sales Rep", source.getTemplateItemValueAsString("UserConfig_AD_Title"));
            }
            finally
            {
                manager.deleteTemplate(source.Name);
                manager.deleteTemplate(target.Name);
            }
        }

        [Fact]
        public void Naming_macros_expand_from_the_hire_values()
        {
            MacroManager macros = MacroManager.getInstance();
            macros.clearMacroSourceValues();
            macros.addMacroSourceValue("FirstName", "Anna Maria");
            macros.addMacroSourceValue("lastname", "Smith");

            Assert.Equal("annamaria.smith", macros.computeMacro("%firstname(nospace)(lower)%.%lastname(lower)%"));
            Assert.Equal("ASmith", macros.computeMacro("%firstname[1]%%lastname%"));
            Assert.Equal("ith", macros.computeMacro("%lastname[-3]%"));
            // An unknown macro expands to nothing and the result is trimmed; an odd number of '%'
            // is not a macro expression and comes back unchanged.
            Assert.Equal("Smith", macros.computeMacro("%nosuchmacro% %lastname%"));
            Assert.Equal("50%lastname", macros.computeMacro("50%lastname"));
        }

        [Fact]
        public void Naming_macros_whose_formats_refer_to_each_other_expand_to_nothing()
        {
            MacroManager macros = MacroManager.getInstance();
            macros.initMacroDefinitions(EmbededResourceLoader.loadResource("SelvaTor.Resources.macrofields.json"));
            Template template = new Template(TemplateType.HIRE) { Name = "Cycle" };
            template.addTemplateItem("EnvironmentConfig_AD_DisplayNameFormat", "Active Directory", "%cn%");
            template.addTemplateItem("EnvironmentConfig_AD_CNformat", "Active Directory", "%displayName%");
            macros.clearMacroSourceValues();
            macros.TemplateToUse = template;
            try
            {
                Assert.Equal("", macros.computeMacro("%displayName%"));
            }
            finally
            {
                macros.TemplateToUse = null;
            }
        }

        [Fact]
        public void First_start_runs_a_30_day_trial_kept_across_starts()
        {
            string previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string home = Path.Combine(Path.GetTempPath(), "coretest-licence-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            try
            {
                Assert.StartsWith(home, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                License first = PersistSettingCommon.getInstance().getLicense();
                License again = PersistSettingCommon.getInstance().getLicense();

                Assert.True(first.trial);
                Assert.True(first.isValid());
                Assert.InRange(first.daysToExpiration(), 29, 30);
                Assert.Equal(first.ExpireDate.ToString("s"), again.ExpireDate.ToString("s"));
                string file = Path.Combine(home, "Bralafen", "znconfig.dat");
                Assert.True(File.Exists(file));

                // A licence file written outside the program (plain text) is not read as a licence.
                License forged = new License() { ExpireDate = DateTime.Now.AddYears(10), trial = false, Key = "KEY-1" };
                File.SetAttributes(file, FileAttributes.Normal);
                File.WriteAllText(file, forged.ToString());
                License read = null;
                Exception error = Record.Exception(() => read = PersistSettingCommon.getInstance().getLicense());
                Assert.True(error != null || !read.isValid(), "an edited licence file was accepted");
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void Licence_keys_without_the_makers_signature_are_refused()
        {
            License license = new License();
            Assert.False(license.parseRawLicense("buyer@example.com", "no separator"));
            string payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("<licence/>"));
            Assert.False(license.parseRawLicense("buyer@example.com", payload + "$$$" + payload));
            Assert.Null(license.Key);

            // A stored licence whose key cannot be verified loses its key when read back.
            License stored = new License() { Key = "KEY-1", RawData = payload + "$$$" + payload, trial = false };
            Assert.Null(new License(stored.ToString()).Key);
        }

        [Fact]
        public void Licence_expiry_allows_30_days_of_grace_then_refuses()
        {
            License license = new License();
            license.ExpireDate = DateTime.Now.AddDays(-29);
            Assert.True(license.isExpired());
            Assert.True(license.isValid());
            license.ExpireDate = DateTime.Now.AddDays(-31);
            Assert.False(license.isValid());
        }

        [Fact]
        public void Auto_provisioning_rules_combine_conditions_with_and_or()
        {
            IDictionary<string, string> row = new Dictionary<string, string> { { "department", "Sales" }, { "title", "Sales Rep" } };
            Rule anyOf = new Rule() { selector = ConditionLogic.OR };
            anyOf.ifStatements.Add(new RuleCondition() { ColumnName = "department", op = Operators.EQUAL, ConditionValue = "IT" });
            anyOf.ifStatements.Add(new RuleCondition() { ColumnName = "title", op = Operators.ENDS_WITH, ConditionValue = "Rep" });
            Assert.True(anyOf.matchColumns(row));

            Rule allOf = new Rule() { selector = ConditionLogic.AND };
            allOf.ifStatements.Add(new RuleCondition() { ColumnName = "title", op = Operators.CONTAIN, ConditionValue = "Sales" });
            allOf.ifStatements.Add(new RuleCondition() { ColumnName = "department", op = Operators.NOT_EQUAL, ConditionValue = "Sales" });
            Assert.False(allOf.matchColumns(row));
            // A condition on a column the file does not have is skipped.
            allOf.ifStatements[1].ColumnName = "office";
            Assert.True(allOf.matchColumns(row));
        }

        [Fact]
        public void Admin_consent_page_is_served_on_the_local_http_server()
        {
            HttpServerConfig.port = int.Parse(Setting("HttpServerPort"));
            DesktopHTTPServer server = DesktopHTTPServer.getInstance();
            string tenant = null;
            ManualResetEventSlim raised = new ManualResetEventSlim();
            EventHandler<HttpServerEventArgs> handler = (s, e) => { tenant = e.Command + ":" + e.Data; raised.Set(); };
            server.RaiseHttpServerEvent += handler;
            server.CheckAndStartLocalHttpServer();
            try
            {
                int port = HttpServerConfig.port;
                // A reply without the state that the consent request sent is refused and raises nothing.
                string forged = GetLocal(port, "/adminconsent?tenant=forged-id&state=BralafenDesktop1&admin_consent=True");
                Assert.NotEqual(EmbededResourceLoader.loadResource("SelvaTor.Resources.adminconsent.html"), forged);
                Assert.False(raised.Wait(500));
                string granted = GetLocal(port, "/adminconsent?tenant=contoso-id&state=" + SelvaTor.AppCode.OAuth.OAuthHelper.AdminConsentState + "&admin_consent=True");
                Assert.Equal(EmbededResourceLoader.loadResource("SelvaTor.Resources.adminconsent.html"), granted);
                // The event follows the page.
                Assert.True(raised.Wait(5000));
                Assert.Equal("AdminConsent:contoso-id", tenant);

                string denied = GetLocal(port, "/adminconsent?error=access_denied&error_description=" + Uri.EscapeDataString("<b>no</b>"));
                Assert.Contains("&lt;b&gt;no&lt;/b&gt;", denied);
                Assert.DoesNotContain("<b>no</b>", denied);

                // A CORS preflight allows the configured cloud site's origin and no other.
                Func<string, string> allowedOrigin = origin =>
                {
                    HttpWebRequest preflight = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + "/");
                    preflight.Method = "OPTIONS";
                    preflight.Host = "localhost:" + port;
                    preflight.ConnectionGroupName = "coretest";
                    preflight.Headers["Origin"] = origin;
                    using (WebResponse response = preflight.GetResponse())
                        return response.Headers["Access-Control-Allow-Origin"];
                };
                string cloudUrl = PersistSetting.getInstance().CloudData.CloudURL;
                PersistSetting.getInstance().CloudData.CloudURL = "https://cloud.example.com";
                Assert.Equal("https://cloud.example.com", allowedOrigin("https://cloud.example.com"));
                Assert.Null(allowedOrigin("https://other.example.com"));
                PersistSetting.getInstance().CloudData.CloudURL = cloudUrl;
                // The client closes its connection first, so the server port is left free.
                ServicePointManager.FindServicePoint(new Uri("http://127.0.0.1:" + port)).CloseConnectionGroup("coretest");
                Thread.Sleep(200);
            }
            finally
            {
                server.RaiseHttpServerEvent -= handler;
                server.ShutDownHttpServer();
            }
        }

        [Fact]
        public void Local_http_server_listens_on_the_port_given_to_start()
        {
            HttpServerConfig.port = 0;
            DesktopHTTPServer server = DesktopHTTPServer.getInstance();
            // The Cloud Connect dialog passes the port typed in its box.
            string port = Setting("HttpServerPort");
            server.Start(port);
            try
            {
                Assert.Equal("", GetLocal(int.Parse(port), "/"));
                ServicePointManager.FindServicePoint(new Uri("http://127.0.0.1:" + port)).CloseConnectionGroup("coretest");
                Thread.Sleep(200);
            }
            finally
            {
                server.ShutDownHttpServer();
            }
        }

        [Fact]
        public void Local_http_server_reports_a_port_that_another_program_holds()
        {
            DesktopHTTPServer server = DesktopHTTPServer.getInstance();
            TcpListener taken = new TcpListener(IPAddress.Loopback, 0);
            taken.Start();
            try
            {
                string port = ((IPEndPoint)taken.LocalEndpoint).Port.ToString();
                Assert.StartsWith("Failed", server.Start(port));
                Assert.False(server.IsServerRunning);
            }
            finally
            {
                server.ShutDownHttpServer();
                taken.Stop();
            }
        }

        [Fact]
        public void Notification_mail_goes_to_the_smtp_server()
        {
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            try
            {
                int port = ((IPEndPoint)smtp.LocalEndpoint).Port;
                SmtpBralafen.setSmtpSetting(new SmtpBralafen("127.0.0.1", port, false, "mailer", Crypto.encrypt("secret"), "hire@corp.example", null, false, false));
                new NotificationMessageStore().sendNotification(new[] { "manager@corp.example" }, "New hire: asmith", "Accounts created\r\nAD: done");

                string mail = ReceiveSmtpMessage(smtp);
                Assert.Contains("RCPT TO:<manager@corp.example>", mail);
                Assert.Contains("Subject: New hire: asmith", mail);
                Assert.Contains("MAIL FROM:<hire@corp.example>", mail);
            }
            finally
            {
                SmtpBralafen.setSmtpSetting(null);
                smtp.Stop();
            }
        }

        [Fact]
        public void Summary_mail_reaches_each_default_address_separated_by_spaces()
        {
            TcpListener smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            try
            {
                SmtpBralafen setting = new SmtpBralafen("127.0.0.1", ((IPEndPoint)smtp.LocalEndpoint).Port, false, "mailer", Crypto.encrypt("secret"), "hire@corp.example", "it@corp.example audit@corp.example", false, false);
                Task sent = setting.sendMail((string[])null, "Z-Hire Data Sync Summary", "Task done");

                string mail = ReceiveSmtpMessage(smtp);
                Assert.True(sent.Wait(15000));
                Assert.Contains("RCPT TO:<it@corp.example>", mail);
                Assert.Contains("RCPT TO:<audit@corp.example>", mail);
            }
            finally
            {
                smtp.Stop();
            }
        }

        [Fact]
        public void Salesforce_term_stops_when_the_login_is_refused()
        {
            IdentConstants.CompletedWithErrors = false;
            MessageList messages = new MessageList();
            List<string> requests = RunSalesforce(() =>
            {
                SaleforceTermData data = new SaleforceTermData() { EnvConfigSalesForceAdminUser = "refused@corp.example", EnvConfigSalesForceAdminPassword = "x", EnvConfigSalesForceSecurityToken = "", TaskConfigSalesForceUsername = "asmith@corp.example" };
                new SalesforceTermProcessor().disableSalesForceUser(data, messages);
            });

            Assert.Single(requests);
            Assert.True(IdentConstants.CompletedWithErrors);
            Assert.Contains("INVALID_LOGIN", messages.getMessage());
        }

        [Fact]
        public void Salesforce_term_without_a_security_token_disables_the_user()
        {
            // The term window leaves the token unset when its box is empty.
            SaleforceTermData data = new SaleforceTermData() { EnvConfigSalesForceAdminUser = "admin@corp.example", EnvConfigSalesForceAdminPassword = "x", TaskConfigSalesForceUsername = "asmith@corp.example" };
            List<string> requests = RunSalesforce(() => new SalesforceTermProcessor().disableSalesForceUser(data, null));

            Assert.True(requests.Count == 3, string.Join("\n", requests));
            Assert.Contains(">false</IsActive>", requests[2]);
        }

        [Fact]
        public void Salesforce_hire_creates_the_user_and_sets_its_password()
        {
            MacroManager macros = MacroManager.getInstance();
            macros.clearMacroSourceValues();
            macros.addMacroSourceValue("samaccountname", "asmith");
            macros.addMacroSourceValue("firstname", "Anna");
            macros.addMacroSourceValue("lastname", "Smith");
            SalesForceData data = new SalesForceData()
            {
                EnvironmentConfig_SalesForce_AdminUserName = "admin@corp.example", EnvironmentConfig_SalesForce_AdminPassword = "pw", EnvironmentConfig_SalesForce_AdminSecurityToken = "TOK",
                UserConfig_SalesForce_AliasFormat = "Use SamAccountName/unique username", UserConfig_SalesForce_Username = "asmith@corp.example", UserConfig_SalesForce_Email = "anna.smith@corp.example",
                UserConfig_SalesForce_TimeZone = "(GMT+01:00) Central European Standard Time (Europe/Berlin)", UserConfig_SalesForce_EmailEncoding = "System.Windows.Controls.ComboBoxItem: Unicode (UTF-8)",
                UserConfig_SalesForce_PasswordSetting = "System.Windows.Controls.ComboBoxItem: Set Default Password", UserConfig_SalesForce_Password = "Welcome1!", UserConfig_SalesForce_ActiveUser = true
            };

            List<string> requests = RunSalesforce(() => new SaleForceProcessor(null).createSalesForceAccount(data));

            Assert.True(requests.Count == 3, string.Join("\n", requests));
            Assert.Contains(">asmith</Alias>", requests[1]);
            Assert.Contains(">Smith</LastName>", requests[1]);
            Assert.Contains(">Europe/Berlin</TimeZoneSidKey>", requests[1]);
            Assert.Contains(">UTF-8</EmailEncodingKey>", requests[1]);
            Assert.Contains("<userId>005000000000001</userId><password>Welcome1!</password>", requests[2]);
        }

        [Fact]
        public void Salesforce_hire_fails_with_the_servers_reason_when_the_user_is_refused()
        {
            SalesForceData data = new SalesForceData() { EnvironmentConfig_SalesForce_AdminUserName = "admin@corp.example", EnvironmentConfig_SalesForce_AdminPassword = "pw", EnvironmentConfig_SalesForce_AdminSecurityToken = "TOK",
                UserConfig_SalesForce_Username = "taken@corp.example", UserConfig_SalesForce_PasswordSetting = "System.Windows.Controls.ComboBoxItem: Set Default Password", UserConfig_SalesForce_Password = "Welcome1!", UserConfig_SalesForce_ActiveUser = true };
            Exception refused = null;

            List<string> requests = RunSalesforce(() => refused = Record.Exception(() => new SaleForceProcessor(null).createSalesForceAccount(data)));

            Assert.Contains("DUPLICATE_USERNAME", refused.Message);
            Assert.True(requests.Count == 2, string.Join("\n", requests));
        }

        [Fact]
        public void Google_hire_creates_the_user_in_its_groups_with_its_aliases()
        {
            HireDataAd hire = new HireDataAd();
            hire.setAdProperty(AdUserProperty.givenName, "Anna");
            hire.setAdProperty(AdUserProperty.sn, "Smith");
            hire.EnvironmentConfig_Google_Domain = "ghire.example";
            hire.EnvironmentConfig_Google_DelegatedAdminEmail = "admin@ghire.example";
            hire.EnvironmentConfig_Google_ServiceAccountKeyEncrypted = Crypto.encrypt(TermTests.ServiceAccountKey());
            hire.UserConfig_Google_PrimaryEmail = "asmith@ghire.example";
            hire.UserConfig_Google_DefaultPassword = "Welcome1!";
            hire.UserConfig_Google_OrgUnitPath = "Sales";
            hire.UserConfig_Google_Groups = "sales@ghire.example, all@ghire.example";
            hire.UserConfig_Google_Roles = "No Such Role";
            hire.UserConfig_Google_EmailAlias = "anna@ghire.example";
            List<string> progress = new List<string>();

            new BelneZo.HireProcessorGoogle(hire, (sender, percent, message) => progress.Add(message), null).createGoogleAccount();

            DirectoryService directory = new DirectoryService(new BaseClientService.Initializer());
            Google.Apis.Admin.Directory.directory_v1.Data.User stored = directory.Users.Get("asmith@ghire.example").Execute();
            Assert.Equal("Smith", stored.Name.FamilyName);
            Assert.Equal("/Sales", stored.OrgUnitPath);
            Assert.Equal("MEMBER", directory.Members.Get("all@ghire.example", "asmith@ghire.example").Execute().Role);
            Assert.Contains(directory.Users.Aliases.List("asmith@ghire.example").Execute().AliasesValue, a => a.AliasValue == "anna@ghire.example");
            // A role the customer does not have is reported, and the user stays created.
            Assert.Contains(progress, m => m.Contains("failed to assign role No Such Role"));
        }

        // ---- loopback servers ----

        private class MessageList : NotificationMessageGenerator
        {
            private readonly StringBuilder text = new StringBuilder();
            public void addNotificationMessage(string message) { text.AppendLine(message); }
            public string getMessage() { return text.ToString(); }
        }

        /// <summary>
        /// An app setting of the test assembly, read from its config file: under Mono the first
        /// SOAP client swaps the configuration system, so AppSettings reads nothing after it.
        /// </summary>
        internal static string Setting(string key)
        {
            foreach (XElement add in XElement.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Element("appSettings").Elements("add"))
            {
                if ((string)add.Attribute("key") == key)
                    return (string)add.Attribute("value");
            }
            return null;
        }

        private static string GetLocal(int port, string pathAndQuery)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + pathAndQuery);
            // The server listens under the name localhost.
            request.Host = "localhost:" + port;
            request.Timeout = 10000;
            request.ConnectionGroupName = "coretest";
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (WebResponse response = request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        return reader.ReadToEnd();
                }
                catch (WebException) when (attempt < 20)
                {
                    // The listener thread may still be starting.
                    Thread.Sleep(250);
                    request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + pathAndQuery);
                    request.Host = "localhost:" + port;
                    request.Timeout = 10000;
                    request.ConnectionGroupName = "coretest";
                }
            }
        }

        internal static string ReceiveSmtpMessage(TcpListener listener)
        {
            Task<TcpClient> accept = listener.AcceptTcpClientAsync();
            Assert.True(accept.Wait(15000), "no SMTP connection");
            StringBuilder session = new StringBuilder();
            using (TcpClient client = accept.Result)
            {
                client.ReceiveTimeout = 15000;
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                writer.WriteLine("220 localhost test SMTP");
                bool inData = false;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    session.AppendLine(line);
                    if (inData)
                    {
                        if (line == ".")
                        {
                            inData = false;
                            writer.WriteLine("250 queued");
                        }
                        continue;
                    }
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    if (verb == "EHLO") writer.WriteLine("250 localhost");
                    else if (verb == "DATA") { inData = true; writer.WriteLine("354 go ahead"); }
                    else if (verb == "QUIT") { writer.WriteLine("221 bye"); break; }
                    else writer.WriteLine("250 ok");
                }
            }
            return session.ToString();
        }

        /// <summary>
        /// Runs the action against a SOAP listener on the login URL of App.config. Returns each
        /// request as "path body".
        /// </summary>
        internal static List<string> RunSalesforce(Action action)
        {
            Uri login = new Uri(Setting("SforceServiceUrl"));
            Assert.Equal("127.0.0.1", login.Host);
            string server = "http://127.0.0.1:" + login.Port;
            List<string> requests = new List<string>();
            // A plain socket that may rebind its port at once (SO_REUSEADDR), one request per
            // connection.
            TcpListener listener = new TcpListener(IPAddress.Loopback, login.Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Task serving = Task.Run(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
                    using (client)
                    {
                        NetworkStream stream = client.GetStream();
                        StringBuilder head = new StringBuilder();
                        int next;
                        while (!head.ToString().EndsWith("\r\n\r\n") && (next = stream.ReadByte()) >= 0)
                            head.Append((char)next);
                        if (!head.ToString().EndsWith("\r\n\r\n"))
                            continue;
                        if (head.ToString().IndexOf("Expect: 100-continue", StringComparison.OrdinalIgnoreCase) >= 0)
                            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                        string[] lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None);
                        int length = 0;
                        foreach (string line in lines)
                            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                length = int.Parse(line.Substring(15).Trim());
                        byte[] content = new byte[length];
                        for (int read = 0; read < length; )
                            read += stream.Read(content, read, length - read);
                        string body = Encoding.UTF8.GetString(content);
                        lock (requests) requests.Add(lines[0].Split(' ')[1] + " " + body);
                        string answer;
                        string status = "200 OK";
                        if (body.Contains("<username>refused@"))
                        {
                            status = "500 Internal Server Error";
                            answer = "<soapenv:Fault><faultcode>sf:INVALID_LOGIN</faultcode><faultstring>INVALID_LOGIN: Invalid username, password, security token; or user locked out.</faultstring></soapenv:Fault>";
                        }
                        else if (body.Contains("<login "))
                            answer = "<loginResponse xmlns=\"urn:partner.soap.sforce.com\"><result><passwordExpired>false</passwordExpired><serverUrl>" + server + "/services/Soap/u/58.0/00D1</serverUrl><sessionId>SESSION-1</sessionId><userId>005ADMIN</userId></result></loginResponse>";
                        else if (body.Contains("<query "))
                            answer = "<queryResponse xmlns=\"urn:partner.soap.sforce.com\"><result xsi:type=\"QueryResult\"><done>true</done><queryLocator xsi:nil=\"true\"/><records xsi:type=\"sf:sObject\"><sf:type>User</sf:type><sf:Id>005000000000001</sf:Id><sf:Id>005000000000001</sf:Id></records><size>1</size></result></queryResponse>";
                        else if (body.Contains("<setPassword "))
                            answer = "<setPasswordResponse xmlns=\"urn:partner.soap.sforce.com\"><result/></setPasswordResponse>";
                        else if (body.Contains(">taken@"))
                            answer = "<createResponse xmlns=\"urn:partner.soap.sforce.com\"><result><errors><message>Duplicate Username.</message><statusCode>DUPLICATE_USERNAME</statusCode></errors><id xsi:nil=\"true\"/><success>false</success></result></createResponse>";
                        else
                        {
                            string call = body.Contains("<create ") ? "create" : "update";
                            answer = "<" + call + "Response xmlns=\"urn:partner.soap.sforce.com\"><result><id>005000000000001</id><success>true</success></result></" + call + "Response>";
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:sf=\"urn:sobject.partner.soap.sforce.com\"><soapenv:Body>" + answer + "</soapenv:Body></soapenv:Envelope>");
                        byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(header, 0, header.Length);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            });
            try
            {
                Assert.True(Task.Run(action).Wait(30000), "Salesforce call did not finish");
            }
            finally
            {
                listener.Stop();
            }
            return requests;
        }
    }
}
