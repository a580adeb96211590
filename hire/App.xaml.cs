/*
 * Starts the application either as a window or as a console tool that creates user accounts from
 * command-line options, an options file, a data file or the saved auto-provisioning settings, and
 * that can also run the scheduled data-sync job and the dynamic group build. OnStartup first logs
 * the run, loads macro definitions and settles the working domain, then picks the mode from the
 * arguments. In console mode the options fill a ZHireCommandLineParameters object,
 * getAccountDataFromAutoProvConfig turns source-file rows into more such objects, and
 * processHireOprations turns each into hire data, runs the hire processor and records results in
 * one NotificationMessageStore that is mailed at the end. The dynamic group branch reads active
 * directory users, groups them by the checked attributes and by reporting lines, and hands the
 * group list to ADFunctions. MacroManager and PersistSetting are singletons shared by all these
 * steps, so macro values are cleared and rebuilt for each account.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ZNLogManager;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Win32 import used in console mode; passing -1 attaches the process to the console of the
        /// parent process, so Console.WriteLine output from this windowed application shows up in
        /// the command window that launched it.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern bool AttachConsole(int processId);
        /// <summary>
        /// Static flag set by printHelpAndExit just before it asks the application to shut down
        /// with exit code 1; it is public and static so other code can see that the run is ending.
        /// </summary>
        public static bool ShouldExit { get; set; }

        /// <summary>
        /// Set once OnStartup decides to run in console mode, alongside the logger's own
        /// command-line flag; it stays false for the window and for the -admin start.
        /// </summary>
        public static bool RunningCommandLine { get; set; }

        /// <summary>
        /// Last-chance handler registered on the application domain: it only writes the exception
        /// message and whether the runtime is terminating to the console, so in window mode with no
        /// console attached the output is not visible anywhere.
        /// </summary>
        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            Console.WriteLine("MyHandler caught : " + e.Message);
            Console.WriteLine("Runtime terminating: {0}", args.IsTerminating);
        }


        /// <summary>
        /// Single entry point for both modes. The order matters: logging and macro definitions come
        /// first because every later step logs and computes macros, the domain is settled before
        /// any directory search, and only then are the arguments inspected to choose console work
        /// or the main window.
        /// </summary>
        protected override async void OnStartup(StartupEventArgs e)
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered before anything else runs so an exception that escapes the rest of
            // startup, including the console-mode work, still reaches UnhandledExceptionHandler.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);

           LoggerSimple.LogInfo("startup", "Z-Hire is started. Running user: " + Environment.UserName + " in domain: " + Environment.UserDomainName + " ");
            LoggerSimple.LogInfo("ZHire is starting up. Running user: " + WindowsIdentity.GetCurrent().Name);
            LoggerSimple.LogInfo("  Version: " + Assembly.GetExecutingAssembly().GetName().Version);

            // Macro definitions come from a JSON resource compiled into the assembly; MacroManager
            // must receive them before processHireOprations enumerates getAllDefinedMacros,
            // otherwise no template masks would be expanded.
            string macrofields = EmbededResourceLoader.loadResource("SelvaTor.Resources.macrofields.json");
            MacroManager.getInstance().initMacroDefinitions(macrofields);

            // The settings singleton read here is the same object later used for the dynamic group
            // configuration and the auto-provisioning configuration, so those branches see
            // whatever domain value this block stores.
            PersistSetting config = PersistSetting.getInstance();
            try
            {
                // With no saved domain the default is detected and written back into the settings;
                // with a saved one it is pushed into AdDomainManager instead. A failure in either
                // path is only logged, so startup continues without a known domain.
                if (String.IsNullOrWhiteSpace(config.WorkDomain))
                {
                  AdUtil.setDefaultDomain();
                  config.WorkDomain = AdDomainManager.getInstance().WorkDomain;
                }
                else
                {
                    AdDomainManager.getInstance().WorkDomain = config.WorkDomain;
                }

            }
            catch (Exception exce)
            {
                LoggerSimple.LogError("Startup", "Failed to detect default domain: ", exce);
            }

            // Mode rules: no arguments opens the window; "-admin" as the first argument also opens
            // the window but records AdminConsent in the application properties; any other first
            // argument switches to console mode. The -admin match is case-sensitive, unlike the
            // options parsed later.
            bool runningCommandLineMode = false;
            if (e.Args.Length>0  && e.Args[0].Equals("-admin"))
            {
                runningCommandLineMode = false;
                this.Properties["AdminConsent"] = true;
            }
            else if (e.Args.Length > 0)
            {
                runningCommandLineMode = true;
            }
            
            if (runningCommandLineMode)
            {
                // Attaches before anything is printed; all console messages, help text and
                // progress lines below depend on it.
                AttachConsole(-1);

                RunningCommandLine = true;
                // Console mode turns on DEBUG logging unconditionally, so the later -verbose
                // option sets a level that is already in force here.
                ZNLogManager.Logger.RunningCommandLineMode = true;
                LoggerSimple.setLogLevel(ZNLogManager.LogLevel.DEBUG);
                LoggerSimple.LogInfo("ZHire is started in command line mode");
                for (int i = 0; i < e.Args.Length; i++)
                {

                    LoggerSimple.LogDebug("argument: " + e.Args[i]);
                }
              
                // dfile holds the -datafile path and runAutoProv records -runAutoProvisioning;
                // both are only acted on after the whole argument list has been parsed, so the
                // order of options on the command line does not matter for them.
                string dfile = null;
                bool runAutoProv = false;
                ZHireCommandLineParameters args = new ZHireCommandLineParameters();
                string[] argss = e.Args;
                // An options file replaces the real argument list. The path is read from the
                // second argument, so -paramFile must be the first argument; only the first line
                // of the file is read, and it is cut at every hyphen into option pieces that
                // become the new argss array.
                if ( e.Args.Contains("-paramFile"))
                {
                   string path= argss[1];
                    string args_list = new StreamReader(path).ReadLine().Trim();
                    string[] args_arry = args_list.Split('-');
                    List<string> arglist = new List<string>();
                    // Each hyphen-separated piece is checked for content, so the empty piece
                    // before the first hyphen and any blank pieces between hyphens add nothing to
                    // the list.
                    for (int k = 0; k < args_arry.Length; k++)
                    {
                        if (args_arry[k].Trim().Length > 0)
                        {

                        // The first space separates option name from value; surrounding quotes and
                        // spaces are trimmed from the value, which keeps values with inner spaces
                        // intact. A switch followed by the next option ("AD ") keeps no value.
                        int index = args_arry[k].Trim().IndexOf(' ');
                        if (index > 0)
                        {
                            arglist.Add("-" +args_arry[k].Substring(0, index).Trim());
                            arglist.Add(args_arry[k].Substring(index).Trim(new char[] { '"', ' ' }));
                        }
                        else

                            arglist.Add("-" +args_arry[k].Trim());
                        // Rebuilt after each piece, so when the loop ends argss holds every option
                        // from the file and none of the original arguments, including -paramFile
                        // and its path. Example: the line -template Sales -firstname "Ann Lee" -AD
                        // yields -template, Sales, -firstname, Ann Lee, -AD.
                        argss = arglist.ToArray();
                        }
                    }
                }
                // Single pass over the options. Value options advance i to consume the next
                // argument, so a value is never read as an option; names are compared
                // case-insensitively except the short forms -? and -h, which must match exactly.
                for (int i = 0; i < argss.Length; i++)
                {
                    // Help stops all work: printHelpAndExit requests shutdown and the return
                    // leaves OnStartup before any account is processed.
                    if (argss[i].Equals("-help", StringComparison.CurrentCultureIgnoreCase) ||
                        argss[i] == "-?" || argss[i] == "-h")
                    {

                        printHelpAndExit();
                        return;

                    }
                    else if (argss[i].Equals("-template", StringComparison.CurrentCultureIgnoreCase) || argss[i].Equals("-t", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A value option that is the last argument has no value; i equals
                        // argss.Length - 1 exactly in that case, e.g. with three arguments an
                        // option at index 2 fails the check.
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing template names");
                            LoggerSimple.LogError("Invalid parameters, missing template names");
                            printHelpAndExit();
                            return;
                        }
                        i++;
                        // The template is resolved by name at parse time, so an unknown name is
                        // reported together with the list of configured template names before
                        // anything else runs.
                        Template template = TemplateManager.getInstance().getTemplate(argss[i]);
                        if (template == null)
                        {
                            Console.WriteLine("Invalid parameter, template: '" + argss[i] + "' does not exist.");
                            LoggerSimple.LogError("Invalid parameter, template: '" + argss[i] + "' does not exist.");
                            Console.WriteLine("Following templates have been configured. Please run in GUI mode to add new template.");
                            Console.WriteLine();
                            foreach (Template templ in TemplateManager.getInstance().getAllTemplates())
                            {
                                Console.WriteLine("  " + templ.Name);
                            }
                            Console.WriteLine();
                            printHelpAndExit();
                            return;
                        }
                        // The chosen template is what later selects the account path: without
                        // TemplateToUse, console mode only creates accounts when
                        // -runAutoProvisioning is also given.
                        args.TemplateToUse = template;
                    }
                    else if (argss[i].Equals("-datafile", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Only the path is recorded here; whether the file exists is checked after
                        // parsing and only when a template was also given.
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing datafile");
                            LoggerSimple.LogError("Invalid parameters, missing datafile");
                            printHelpAndExit();
                        }
                        i++;
                        dfile = argss[i];
                    }
                    else if (argss[i].Equals("-samaccountname", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing samAccountName");
                            LoggerSimple.LogError("Invalid parameters, missing samAccountName");
                            printHelpAndExit();
                        }
                        i++;


                        // Directory values are stored by AdUserProperty through the indexer, so
                        // repeating an option replaces the earlier value rather than failing;
                        // these values are applied last in processHireOprations and so override
                        // what the template masks compute.
                        args.AdProperties[AdUserProperty.sAMAccountName] = argss[i];
                    }
                    else if (argss[i].Equals("-firstname", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing first name value");
                            LoggerSimple.LogError("Invalid parameters, missing first name");
                            printHelpAndExit();
                        }
                        i++;

                        args.AdProperties[AdUserProperty.givenName] = argss[i];
                    }
                    else if (argss[i].Equals("-lastname", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing last name value");
                            LoggerSimple.LogError("Invalid parameters, missing last name");
                            printHelpAndExit();
                        }
                        i++;

                        args.AdProperties[AdUserProperty.sn] = argss[i];
                    }
                    else if (argss[i].Equals("-cn", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing CN value");
                            LoggerSimple.LogError("Invalid parameters, missing CN");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.cn] = argss[i];

                    }
                    else if (argss[i].Equals("-deskphone", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing deskphone value");
                            LoggerSimple.LogError("Invalid parameters, missing deskphone");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.telephoneNumber] = argss[i];

                    }
                    else if (argss[i].Equals("-mobile", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing mobile value");
                            LoggerSimple.LogError("Invalid parameters, missing mobile");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.mobile] = argss[i];

                    }

                    else if (argss[i].Equals("-title", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing title value");
                            LoggerSimple.LogError("Invalid parameters, missing title");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.title] = argss[i];

                    }

                    else if (argss[i].Equals("-email", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing email value");
                            LoggerSimple.LogError("Invalid parameters, missing email");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.mail] = argss[i];

                    }

                    else if (argss[i].Equals("-employeeid", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing employeeid value");
                            LoggerSimple.LogError("Invalid parameters, missing employeeid");
                            printHelpAndExit();
                        }

                        i++;
                        args.AdProperties[AdUserProperty.employeeID] = argss[i];


                    }
                    else if (argss[i].Equals("-employeenumber", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing employeenumber value");
                            LoggerSimple.LogError("Invalid parameters, missing employeenumber");
                            printHelpAndExit();
                        }

                        i++;

                        args.AdProperties[AdUserProperty.employeeNumber] = argss[i];

                    }
                    else if (argss[i].Equals("-proxy", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing proxy value");
                            LoggerSimple.LogError("Invalid parameters, missing proxy");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.proxyAddresses] = argss[i];

                    }

                    else if (argss[i].Equals("-office365upn", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing office365upn value");
                            LoggerSimple.LogError("Invalid parameters, missing office365upn");
                            printHelpAndExit();
                        }
                        i++;
                        // Stored on the parameters object rather than in AdProperties, so it does
                        // not pass through the property loop that processHireOprations runs over
                        // AdProperties.
                        args.office365upn = argss[i];

                    }

                    else if (argss[i].Equals("-office365rounting", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing office365rounting value");
                            LoggerSimple.LogError("Invalid parameters, missing office365rounting");
                            printHelpAndExit();
                        }
                        i++;
                        args.office365upn = argss[i];

                    }
                    else if (argss[i].Equals("-initials", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing initials value");
                            LoggerSimple.LogError("Invalid parameters, missing initials");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.initials] = argss[i];
                    }
                    else if (argss[i].Equals("-displayname", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing display name value");
                            LoggerSimple.LogError("Invalid parameters, missing display name");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.displayName] = argss[i];


                    }
                    else if (argss[i].Equals("-upn", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (i >= argss.Length - 1)
                        {
                            Console.WriteLine("Invalid parameters, missing UPN value");
                            LoggerSimple.LogError("Invalid parameters, missing UPN");
                            printHelpAndExit();
                        }
                        i++;
                        args.AdProperties[AdUserProperty.userPrincipalName] = argss[i];


                    }
                    else if (argss[i].Equals("-verbose", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Raises the log level, which console mode has already set to DEBUG
                        // earlier in startup.
                        LoggerSimple.setLogLevel(ZNLogManager.LogLevel.DEBUG);
                    }
                    else if (argss[i].Equals("-ad", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // System options append to ActionSystems in the order given; after
                        // parsing, an AD entry triggers a separate first pass over the accounts,
                        // and the remaining systems are processed in a second pass.
                        args.ActionSystems.Add(ITSystem.AD);
                    }
                    else if (argss[i].Equals("-exchange", StringComparison.CurrentCultureIgnoreCase))
                    {
                        args.ActionSystems.Add(ITSystem.Exchange);
                    }
                    else if (argss[i].Equals("-lync", StringComparison.CurrentCultureIgnoreCase))
                    {
                        args.ActionSystems.Add(ITSystem.Lync);
                    }
                    else if (argss[i].Equals("-runscript", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Separate from ActionSystems: scripts run according to RunCustomScripts,
                        // which processHireOprations copies into RunCustomScriptChecked.
                        args.RunCustomScripts = true;
                    }
                    else if (argss[i].Equals("-office365", StringComparison.CurrentCultureIgnoreCase))
                    {
                        args.ActionSystems.Add(ITSystem.Office365);
                    }
                    else if (argss[i].Equals("-salesforce", StringComparison.CurrentCultureIgnoreCase))
                    {
                        args.ActionSystems.Add(ITSystem.Salesforce);
                    }
                    else if (argss[i].Equals("-webex", StringComparison.CurrentCultureIgnoreCase))
                    {
                        args.ActionSystems.Add(ITSystem.WebEx);
                    }

                    else if (argss[i].Equals("-runAutoProvisioning", StringComparison.CurrentCultureIgnoreCase))
                    {

                        // Only honoured when no -template option was given; with a template, the
                        // data-file or single-account path takes priority.
                        runAutoProv = true;
                    }

                    else if (argss[i].Equals("-scheduleTask", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Switches to the data sync log before anything is written. The CSV job
                        // path is read from argss[1], so -scheduleTask must be the first argument
                        // followed directly by that path.
                        LoggerSimple.setUseDataSyncLogger();

                        if (argss.Length < 2)
                        {
                            LoggerSimple.LogError("Invalid Parameter. Usage: -scheduleTask <CSV File Path>");
                        }
                        else
                        {
                            if (argss.Length >= 2)
                            {
                                string csvPath = argss[1].ToString();
                                // The job file path ("ScheduledTasks\name.csv") and the log and
                                // backup folders are relative to the program folder, where the data
                                // sync dialog wrote the job file; a scheduled task starts elsewhere.
                                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                                ADFunctions GroupFun = new ADFunctions();
                                // The whole scheduled job runs inside ADFunctions.ScheduleTask;
                                // after it finishes the application exits and the return ends
                                // OnStartup, so no account creation follows.
                                GroupFun.ScheduleTask(csvPath);

                                exitZHire();
                                return;
                            }
                        }
                    }

                    else if (argss[i].Equals("-dynamicGroup", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The dynamic group run has its own log and always logs at DEBUG, so every
                        // user and attribute read below is written out.
                        LoggerSimple.setUseDynamicGroupsLogger();
                        LoggerSimple.setLogLevel(ZNLogManager.LogLevel.DEBUG);
                        LoggerSimple.LogDebug("Dynamic Groups starting in command mode...");
                        // Without a saved dynamic group configuration nothing is done and the run
                        // still ends through exitZHire after this block.
                        if (config.DynamicGroupConfiguration != null)
                        {
                            // Read before the try block so the catch can still send a failure
                            // mail; a null result simply means no mail is sent on success or
                            // failure.
                            SmtpBralafen smtpSetting = SmtpBralafen.getSmtpSetting();
                            try
                            {

                                LoggerSimple.LogDebug("Settings retrieved successfully.");
                                // All four settings are trimmed, so a null location or prefix
                                // throws here and lands in the catch, which logs the error and
                                // mails the failure summary.
                                string adLocation = config.DynamicGroupConfiguration.OULocationAD.Trim();
                                string officeScriptLocation = config.DynamicGroupConfiguration.OULocationOS.Trim();
                                string adPrefix = config.DynamicGroupConfiguration.NamePrefixAD.Trim();
                                string osPrefix = config.DynamicGroupConfiguration.NamePrefixOS.Trim();
                                DirectoryEntry de = AdUtil.getDomainDirectoryEntry();
                                DirectorySearcher directorySearcher = new DirectorySearcher(de);
                                // Restricts the search to person user objects across the domain
                                // entry from AdUtil; only the properties added to PropertiesToLoad
                                // below come back with each result.
                                directorySearcher.Filter = "(&(objectClass=User)(objectCategory=Person))";
                                LoggerSimple.LogDebug("LDAP initialized successfully.");


                                /********************************************/
                                //GETTING ALL THE SELECTED ATTRIBUTES IN A LIST//
                                /********************************************/

                                #region Getting Attributes
                                LoggerSimple.LogDebug("Getting selected AD Attributes(CheckBoxes)");
                                // Each checked box adds one grouping attribute; the groups built
                                // later come only from these, because unchecked attributes are
                                // never loaded and stay null on every user.
                                List<string> attributes = new List<string>();
                                if (config.DynamicGroupConfiguration.IsOfficeChecked)
                                    attributes.Add("physicalDeliveryOfficeName");

                                if (config.DynamicGroupConfiguration.IsDepartmentChecked)
                                    attributes.Add("department");
                                if (config.DynamicGroupConfiguration.IsTitleChecked)
                                    attributes.Add("title");
                                if (config.DynamicGroupConfiguration.IsCountryChecked)
                                    attributes.Add("co");
                                if (config.DynamicGroupConfiguration.IsEmployeeTypeChecked)
                                    attributes.Add("employeeType");
                                if (config.DynamicGroupConfiguration.IsCompanyChecked)
                                    attributes.Add("company");

                                // These three are loaded whatever the checkboxes say: the account
                                // flags, the account name that every result is keyed by, and the
                                // distinguished name used to match reporting lines.
                                attributes.Add("userAccountControl");
                              attributes.Add("sAMAccountName");
                                attributes.Add("distinguishedName");
                                // Builds the log line by joining names with a trailing bar, e.g.
                                // department and title checked gives
                                // "department|title|userAccountControl|sAMAccountName|distinguishedName|".
                                string str = string.Empty;
                                foreach (string s in attributes)
                                    str += s + "|";
                                LoggerSimple.LogDebug("Selected Attributes: " + str);

                                // Added after the log line, so directReports and givenName do not
                                // appear in it. Their place at the end of the list matters:
                                // sAMAccountName is processed first for each user, so the
                                // givenName fallback in the reporting branch can use it.
                                if (config.DynamicGroupConfiguration.IsDirectChecked || config.DynamicGroupConfiguration.IsAllReportsChecked)
                                {
                                    attributes.Add("directReports");
                                    attributes.Add("givenName");

                                    if (!attributes.Contains("distinguishedName"))
                                        attributes.Add("distinguishedName");
                                }
                                #endregion

                                /******************************/
                                //FETCH AND LOAD ALL THE USERS//
                                /******************************/

                                #region Loading all users
                                LoggerSimple.LogDebug("Getting all enabled users...");
                                // PropertiesToLoad must be filled before FindAll; attributes left
                                // out would read back with a count of zero and be logged as having
                                // no value.
                                directorySearcher.PropertiesToLoad.AddRange(attributes.ToArray());
                                var searchResults = directorySearcher.FindAll();
                                var userList = new List<ADUserForGroup>();

                                string propertyReport = string.Empty;

                                LoggerSimple.LogDebug("Total Properties to be loaded: " + attributes.Count);
                                int i1 = 0;
                                foreach (string match in attributes)
                                    LoggerSimple.LogDebug("Property " + ++i1 + ":" + match);
                                LoggerSimple.LogDebug(Environment.NewLine);

                                // Every search result is logged, but only results that pass the
                                // activity check below become entries in userList.
                                foreach (System.DirectoryServices.SearchResult searchResult in searchResults)
                                {
                                    // Reads the first sAMAccountName value directly, so the search
                                    // assumes each person object carries one.
                                    string _sam = searchResult.Properties["sAMAccountName"][0].ToString();
                                    LoggerSimple.LogDebug("Loading Properties for sAMAccountName:" + _sam);

                                    var user = new ADUserForGroup();
                                    // The directory entry is fetched only to pass to
                                    // ADFunctions.IsUserActive; all attribute values below are
                                    // read from the search result itself.
                                    DirectoryEntry properties = searchResult.GetDirectoryEntry();
                                    LoggerSimple.LogDebug("Loading {distinguishedName}");

                                    //TO COMPARES USER WITH DESTINGUISHED NAME IN DIRECT REPORT//
                                    if (searchResult.Properties["distinguishedName"][0] != null)
                                    {
                                        LoggerSimple.LogDebug("distinguishedName for " + _sam + " :" + searchResult.Properties["distinguishedName"][0].ToString());
                                        //CHECK IS USER IS ACTIVE
                                        if (new ADFunctions().IsUserActive(properties))
                                        {
                                            // The user is added to userList before its attributes
                                            // are filled, so when the AllReports computation runs
                                            // for this user, the list passed in already contains
                                            // this user and every active user loaded before it,
                                            // but none loaded after.
                                            user.distinguishedName = searchResult.Properties["distinguishedName"][0].ToString();
                                            userList.Add(user);
                                            // Attributes are visited in list order, first value
                                            // only, except directReports which keeps all values;
                                            // an attribute with no values leaves the user field
                                            // null, which later keeps that user out of the
                                            // matching attribute groups.
                                            foreach (string attribute in attributes)
                                            {
                                                LoggerSimple.LogDebug("Loading Property{" + attribute + "}");
                                                if (searchResult.Properties[attribute].Count > 0)
                                                {
                                                    string val = searchResult.Properties[attribute][0].ToString();
                                                    // "No Value" replaces an empty string only for the
                                                    // log line; the user fields below are filled from
                                                    // the raw value, so an empty string still becomes an
                                                    // empty-named group.
                                                    val = val.Length > 0 ? val : "No Value";

                                                    string strVal = string.Empty;

                                                    // directReports is multi-valued, so its log line
                                                    // joins every distinguished name with bars instead
                                                    // of showing just the first value.
                                                    if (attribute.Equals("directReports"))
                                                    {
                                                        foreach (string s in searchResult.Properties[attribute])
                                                            strVal += s + "|";

                                                        LoggerSimple.LogDebug("Loading Property Value: " + strVal);
                                                    }
                                                    else
                                                    {
                                                        LoggerSimple.LogDebug("Loading Property Value: " + val);
                                                    }

                                                    if (attribute.Equals("sAMAccountName"))
                                                    {
                                                        user.sAMAccountName = searchResult.Properties[attribute][0].ToString();

                                                    }
                                                    if (attribute.Equals("physicalDeliveryOfficeName"))
                                                    {
                                                        user.PhysicalDeliveryOfficeName = searchResult.Properties[attribute][0].ToString();
                                                    }
                                                    if (attribute.Equals("department"))
                                                    {
                                                        user.Department = searchResult.Properties[attribute][0].ToString();
                                                    }
                                                    if (attribute.Equals("title"))
                                                    {
                                                        user.Title = searchResult.Properties[attribute][0].ToString();
                                                    }
                                                    if (attribute.Equals("co"))
                                                    {
                                                        user.Country = searchResult.Properties[attribute][0].ToString();
                                                    }
                                                    if (attribute.Equals("employeeType"))
                                                    {
                                                        user.EmployeeType = searchResult.Properties[attribute][0].ToString();
                                                    }
                                                    if (attribute.Equals("company"))
                                                    {
                                                        user.Company = searchResult.Properties[attribute][0].ToString();
                                                    }
                                                    // The directReports branch fills reporting data.
                                                    // With the direct option each report's distinguished
                                                    // name is copied into DirectReports; with the
                                                    // all-reports option ADFunctions.AllReports builds
                                                    // AllReports from this user's name and the users
                                                    // loaded so far. Both options can be set together.
                                                    if (attribute.Equals("directReports"))
                                                    {
                                                        if (config.DynamicGroupConfiguration.IsDirectChecked || config.DynamicGroupConfiguration.IsAllReportsChecked)
                                                        {
                                                            user.distinguishedName = searchResult.Properties["distinguishedName"][0].ToString();
                                                            if (searchResult.Properties[attribute].Count > 0)
                                                            {
                                                                if (config.DynamicGroupConfiguration.IsDirectChecked)
                                                                {
                                                                    foreach (string v in searchResult.Properties[attribute])
                                                                    {
                                                                        user.DirectReports.Add(v);
                                                                    }
                                                                }

                                                                if (config.DynamicGroupConfiguration.IsAllReportsChecked)
                                                                {
                                                                    // GivenName later becomes the name of this manager's
                                                                    // group, so when the first name is missing the
                                                                    // account name is used instead; sAMAccountName is
                                                                    // already set because it comes earlier in the
                                                                    // attribute list.
                                                                    string givenUserDN = searchResult.Properties["distinguishedName"][0].ToString();
                                                                    if (searchResult.Properties["givenName"].Count > 0)
                                                                        user.GivenName = searchResult.Properties["givenName"][0].ToString();
                                                                    else
                                                                        user.GivenName = user.sAMAccountName;

                                                                    user.distinguishedName = givenUserDN;
                                                                    // propertyReport is a variable shared across all
                                                                    // users and reset to the current manager's name
                                                                    // before each AllReports call.
                                                                    propertyReport = givenUserDN;

                                                                    var p = new ADFunctions().AllReports(givenUserDN, propertyReport, userList);
                                                                    user.AllReports = p;
                                                                }
                                                            }
                                                        }
                                                    }


                                                    // Visited after directReports, so a present first
                                                    // name overwrites the GivenName set in the reporting
                                                    // branch with the same value.
                                                    if (attribute.Equals("givenName") && searchResult.Properties[attribute].Count > 0)
                                                    {
                                                        user.GivenName = searchResult.Properties[attribute][0].ToString();
                                                    }
                                                }
                                                else
                                                {
                                                    LoggerSimple.LogDebug("Loading Property Value{" + attribute + "}: No Value");
                                                }
                                            }
                                        }
                                    }
                                    LoggerSimple.LogDebug(Environment.NewLine);
                                }
                                #endregion

                                /*************************************/
                                //FETCH DATA FOR ALL THE SELECTED TYPES//
                                /*************************************/

                                #region Getting Attriubte Set
                                LoggerSimple.LogDebug("Total Users Found: " + userList.Count);

                                // Collects the raw value of each checked attribute per user,
                                // skipping nulls; duplicates are kept here and removed by the sets
                                // below.
                                var offices = new List<string>();
                                var departments = new List<string>();
                                var titles = new List<string>();
                                var countries = new List<string>();
                                var employeetypes = new List<string>();
                                var companies = new List<string>();
                                foreach (var match in userList)
                                {
                                    if (match.sAMAccountName != null)
                                    {
                                        if (match.PhysicalDeliveryOfficeName != null)
                                        {
                                            offices.Add(match.PhysicalDeliveryOfficeName);
                                        }
                                        if (match.Department != null)
                                        {
                                            departments.Add(match.Department);
                                        }
                                        if (match.Title != null)
                                        {
                                            titles.Add(match.Title);
                                        }
                                        if (match.Country != null)
                                        {
                                            countries.Add(match.Country);
                                        }
                                        if (match.EmployeeType != null)
                                        {
                                            employeetypes.Add(match.EmployeeType);
                                        }
                                        if (match.Company != null)
                                        {
                                            companies.Add(match.Company);
                                        }
                                    }
                                }
                                #endregion

                                /******************************/
                                //GROUP ATTRIBUTES TO PREVENT DUPLICATE GROUPS//
                                /******************************/

                                #region Assigning groups to users
                                HashSet<string> uniqueOffices = new HashSet<string>(offices);
                                HashSet<string> uniqueDepartments = new HashSet<string>(departments);
                                HashSet<string> uniqueTitles = new HashSet<string>(titles);
                                HashSet<string> uniqueCountries = new HashSet<string>(countries);
                                HashSet<string> uniqueEmployeeTypes = new HashSet<string>(employeetypes);
                                HashSet<string> uniqueCompanies = new HashSet<string>(companies);


                                var groupAttributes = new List<GroupUser>();
                                bool globalAD = false;
                                bool securityAD = false;
                                // Attribute groups default to universal distribution; the AD
                                // checkboxes switch scope to global and type to security
                                // independently.
                                GroupScope scopeAD = GroupScope.Universal;
                                GroupType typeAD = GroupType.Distribution;

                                if (config.DynamicGroupConfiguration.IsGlobalCheckedAD == true)
                                {
                                    globalAD = true;
                                    scopeAD = GroupScope.Global;
                                }
                                if (config.DynamicGroupConfiguration.IsSecurityCheckedAD == true)
                                {
                                    securityAD = true;
                                    typeAD = GroupType.Security;
                                }

                                // Scope and type are folded into one integer for
                                // GroupScopeAndType: universal security gives -2147483640,
                                // universal distribution 8, global security -2147483646, and the
                                // only remaining pair, global distribution, falls to the else
                                // branch and gives 2.
                                int convertedGroupType = 0;
                                if (scopeAD == GroupScope.Universal && typeAD == GroupType.Security)
                                {
                                    convertedGroupType = -2147483640;
                                }
                                else if (scopeAD == GroupScope.Universal && typeAD == GroupType.Distribution)
                                {
                                    convertedGroupType = 8;
                                }
                                else if (scopeAD == GroupScope.Global && typeAD == GroupType.Security)
                                {
                                    convertedGroupType = -2147483646;
                                }
                                else
                                {
                                    convertedGroupType = 2;
                                }

                                //OFFICE(CHECKED AD)//
                                foreach (var office in uniqueOffices)
                                {
                                    // Office groups contain every user with that office, managers
                                    // included; each group carries the attribute value as its name
                                    // and in extensionAttribute4, the AD prefix and OU location,
                                    // and a fixed marker in extensionAttribute5.
                                    var usersByOffice = userList.Where(m => m.PhysicalDeliveryOfficeName == office).ToList();
                                    var group1 = new GroupUser()
                                    {
                                        GroupName = office,
                                        GroupPrefix = adPrefix,
                                        GroupScopeAndType = convertedGroupType,
                                        extensionAttribute4 = office,
                                        extensionAttribute5 = "ManagedByBralafen",
                                        CheckedGroupName = CheckedGroupName.Office,
                                        ADUserForGroup = usersByOffice,
                                        OUPath = adLocation,
                                        GroupBase = GroupBase.ADAttribute,
                                    };

                                    groupAttributes.Add(group1);
                                }

                                //DEPARTMENT(CHECKED AD)//
                                foreach (var department in uniqueDepartments)
                                {
                                    // Department groups drop users whose DirectReports list is not
                                    // empty. DirectReports is only filled with the direct option,
                                    // so without it every user in the department is kept.
                                    var usersByDepartment = userList.Where(m => m.Department == department).Where(m => m.DirectReports.Count == 0).ToList();
                                    var group2 = new GroupUser()
                                    {
                                        GroupName = department,
                                        GroupPrefix = adPrefix,
                                        GroupScopeAndType = convertedGroupType,
                                        extensionAttribute4 = department,
                                        extensionAttribute5 = "ManagedByBralafen",
                                        CheckedGroupName = CheckedGroupName.Department,
                                        ADUserForGroup = usersByDepartment,
                                        OUPath = adLocation,
                                        GroupBase = GroupBase.ADAttribute,
                                    };
                                    groupAttributes.Add(group2);
                                }

                                //TITLE(CHECKED AD)//
                                foreach (var title in uniqueTitles)
                                {
                                    // Same rule as departments: users with direct reports are left
                                    // out of title groups.
                                    var usersByTitle = userList.Where(m => m.Title == title).Where(m => m.DirectReports.Count == 0).ToList();
                                    var group3 = new GroupUser()
                                    {
                                        GroupName = title,
                                        GroupPrefix = adPrefix,
                                        GroupScopeAndType = convertedGroupType,
                                        extensionAttribute4 = title,
                                        extensionAttribute5 = "ManagedByBralafen",
                                        CheckedGroupName = CheckedGroupName.Title,
                                        ADUserForGroup = usersByTitle,
                                        OUPath = adLocation,
                                        GroupBase = GroupBase.ADAttribute,
                                    };
                                    groupAttributes.Add(group3);
                                }

                                //COUNTRIES(CHECKED AD)//
                                foreach (var country in uniqueCountries)
                                {
                                    // Country groups, like office groups, keep managers as
                                    // members.
                                    var usersByCountry = userList.Where(m => m.Country == country).ToList();
                                    var group4 = new GroupUser()
                                    {
                                        GroupName = country,
                                        GroupPrefix = adPrefix,
                                        GroupScopeAndType = convertedGroupType,
                                        extensionAttribute4 = country,
                                        extensionAttribute5 = "ManagedByBralafen",
                                        CheckedGroupName = CheckedGroupName.Country,
                                        ADUserForGroup = usersByCountry,
                                        OUPath = adLocation,
                                        GroupBase = GroupBase.ADAttribute,
                                    };
                                    groupAttributes.Add(group4);
                                }

                                //EMPLOYEE TYPES(CHECKED AD)
                                foreach (var employeeType in uniqueEmployeeTypes)
                                {
                                    // Users with direct reports are left out of employee type
                                    // groups, as for departments and titles.
                                    var usersByEmployeeType = userList.Where(m => m.EmployeeType == employeeType).Where(m => m.DirectReports.Count == 0).ToList();
                                    var group5 = new GroupUser()
                                    {
                                        GroupName = employeeType,
                                        GroupPrefix = adPrefix,
                                        GroupScopeAndType = convertedGroupType,
                                        extensionAttribute4 = employeeType,
                                        extensionAttribute5 = "ManagedByBralafen",
                                        CheckedGroupName = CheckedGroupName.EmployeeType,
                                        ADUserForGroup = usersByEmployeeType,
                                        OUPath = adLocation,
                                        GroupBase = GroupBase.ADAttribute,
                                    };
                                    groupAttributes.Add(group5);
                                }

                                //COMPANIES(CHECKED AD)
                                foreach (var company in uniqueCompanies)
                                {
                                    // Company groups follow the same manager-excluding filter as
                                    // departments.
                                    var usersByCompany = userList.Where(m => m.Company == company).Where(m => m.DirectReports.Count == 0).ToList();
                                    var group6 = new GroupUser()
                                    {
                                        GroupName = company,
                                        GroupPrefix = adPrefix,
                                        GroupScopeAndType = convertedGroupType,
                                        extensionAttribute4 = company,
                                        extensionAttribute5 = "ManagedByBralafen",
                                        CheckedGroupName = CheckedGroupName.Company,
                                        ADUserForGroup = usersByCompany,
                                        OUPath = adLocation,
                                        GroupBase = GroupBase.ADAttribute,
                                    };
                                    groupAttributes.Add(group6);
                                }
                                #endregion



                                /********************************/
                                //FETCH LIST FOR DIRECT AND ALLREPORTS//
                                /********************************/

                                #region Loading Direct Reports and Reporting Managers
                                bool global = false;
                                // Reporting-line groups use their own checkboxes for scope and
                                // type, so they can differ from the attribute groups built above.
                                bool security = false;
                                GroupScope scope = GroupScope.Universal;
                                GroupType type = GroupType.Distribution;

                                if (config.DynamicGroupConfiguration.IsGlobalCheckedOS == true)
                                {
                                    global = true;
                                    scope = GroupScope.Global;
                                }
                                if (config.DynamicGroupConfiguration.IsSecurityCheckedOS == true)
                                {
                                    security = true;
                                    type = GroupType.Security;
                                }

                                // convertedGroupType is reused here with the same mapping but from
                                // the OS checkboxes; the attribute groups already built keep the
                                // value they were given.
                                convertedGroupType = 0;
                                if (scope == GroupScope.Universal && type == GroupType.Security)
                                {
                                    convertedGroupType = -2147483640;
                                }
                                else if (scope == GroupScope.Universal && type == GroupType.Distribution)
                                {
                                    convertedGroupType = 8;
                                }
                                else if (scope == GroupScope.Global && type == GroupType.Security)
                                {
                                    convertedGroupType = -2147483646;
                                }
                                else
                                {
                                    convertedGroupType = 2;
                                }

                                // When both reporting options are checked, the all-reports
                                // selection replaces the direct-reports selection, so only users
                                // with a non-empty AllReports list get a group.
                                var usersWithDirectReports = new List<ADUserForGroup>();
                                if (config.DynamicGroupConfiguration.IsDirectChecked)
                                {
                                    usersWithDirectReports = userList.Where(m => m.DirectReports.Count > 0).ToList();
                                }
                                if (config.DynamicGroupConfiguration.IsAllReportsChecked)
                                {
                                    usersWithDirectReports = userList.Where(m => m.AllReports.Count > 0).ToList();
                                }


                                //DIRECT(CHECKED OS)
                                foreach (var item in usersWithDirectReports)
                                {
                                    // One group per selected manager, named from GivenName with
                                    // the OS prefix and OU location; both the direct and the
                                    // all-reports lists are handed over, whichever of them was
                                    // filled.
                                    var group7 = new GroupUser()
                                    {
                                        GroupName = item.GivenName,
                                        GroupPrefix = osPrefix,
                                        GroupScopeAndType = convertedGroupType,
                                        extensionAttribute4 = item.GivenName,
                                        extensionAttribute5 = "ManagedByBralafen",
                                        UsersForDirectReport = item.DirectReports,
                                        UsersForAllReport = item.AllReports,
                                        OUPath = officeScriptLocation,
                                        GroupBase = GroupBase.OrganizationStructure,

                                    };
                                    groupAttributes.Add(group7);
                                }
                                #endregion

                                /***********************/
                                //DO THE ACTUAL WORKING//
                                /***********************/

                                LoggerSimple.LogDebug("Task started...");
                                // All attribute groups and reporting-line groups go to ADFunctions
                                // in one list, in the order they were built; the work of creating
                                // and updating them is done there.
                                new ADFunctions().ScheduleDynamicGroupTask(groupAttributes);
                                LoggerSimple.LogDebug("Task completed successfully.");
                                if (smtpSetting != null)
                                {
                                    // Null recipients are passed, so who receives the summary is
                                    // decided inside SmtpBralafen.sendMail.
                                    smtpSetting.sendMail((string[])null, "Z-Hire Dynamic Groups Summary", "Scheduled task completed successfully.", null, null, null);
                                }

                            }
                            catch (Exception sche)
                            {
                                // Any failure from the settings reads, the directory search or the
                                // group task ends here; the message and stack trace are logged and
                                // the stack trace is mailed.
                                LoggerSimple.LogError(sche.Message);
                                LoggerSimple.LogError(sche.StackTrace);
                                if (smtpSetting != null)
                                {
                                    smtpSetting.sendMail((string[])null, "Z-Hire Dynamic Groups Summary", "Scheduled task failed to run: " + Environment.NewLine + sche.StackTrace, null, null, null);
                                }
                            }
                        }
                        LoggerSimple.LogDebug("Process terminated.");
                        // Reached whether or not a configuration existed; Shutdown only requests
                        // the end of the application, so the parsing loop itself continues after
                        // this call.
                        exitZHire();
                    }
                    else
                    {
                        // An unknown option prints help and requests shutdown with code 1.
                        Console.WriteLine("Unknown parameter: " + argss[i]);
                        LoggerSimple.LogError("Unknown parameter: " + argss[i]);
                        printHelpAndExit();
                    }

                }

                // Account data comes from one of three sources: the data file given with a
                // template, the single account described by the options when a template is given
                // without a file, or the saved auto-provisioning settings. With none of them it
                // stays null and nothing is created.
                IList<ZHireCommandLineParameters> accountData = null;
                if (args.TemplateToUse != null)
                {
                    if (!String.IsNullOrWhiteSpace(dfile))
                    {
                        // The missing-file case prints help and returns before any account is
                        // processed.
                        if (!System.IO.File.Exists(dfile))
                        {
                            Console.WriteLine("Data file does not exist: " + dfile);
                            LoggerSimple.LogError("Data file does not exist: " + dfile);

                            printHelpAndExit();
                            return;
                        }

                        try
                        {
                            // The data file is read by building a throwaway auto-provisioning
                            // configuration around it; passing args as cmdargs makes every row
                            // take the template, systems and script flag from the command line
                            // instead of from rule matching.
                            AutoProvisioningConfiguration configu = new AutoProvisioningConfiguration();
                            configu.SourceFile = new ProvioningSourceFile(dfile, false);
                            configu.DefaultTemplate = args.TemplateToUse;
                            configu.ActionSystems = args.ActionSystems;
                            accountData = getAccountDataFromAutoProvConfig( configu, args);
                        }
                        catch (Exception exc)
                        {
                            LoggerSimple.LogError("Invalid datafile for z-hire command line: " + exc.Message);
                            exitZHire();
                            return;
                        }
                    }
                    else
                    {
                        // Without a data file the parsed options themselves become the only
                        // account.
                        accountData = new List<ZHireCommandLineParameters>();
                        accountData.Add(args);
                    }
                }
                else if (runAutoProv)
                {
                    LoggerSimple.setUseAutoProvLogger();
                    // Asking for auto-provisioning without a saved configuration only logs and
                    // requests shutdown; accountData stays null, so the no-data message below is
                    // printed.
                    if (config.AutoProvConfig == null)
                    {
                        LoggerSimple.LogError("Invalid parameter, trying to run runAutoProvision  but auto provisioning is not configured");
                        exitZHire();
                    }
                    else
                    {
                        // A null cmdargs makes each row pick its template through the configured
                        // rules and take the configured systems.
                        accountData = getAccountDataFromAutoProvConfig( config.AutoProvConfig, null);
                    }
                }

                if (accountData != null)
                {
                    // One store collects results for all accounts and both passes, so a single
                    // summary mail is sent after the loops.
                    NotificationMessageStore notificationMessageStore = new NotificationMessageStore();
                    // With no system options, every account is processed once with its own system
                    // list (empty from the command line, the configured systems for auto-provisioning).
                    if (args.ActionSystems.Count == 0)
                    {

                        // With no system options each account keeps its own ActionSystems: empty
                        // for command-line accounts, the configured systems for auto-provisioned
                        // ones.
                        foreach (ZHireCommandLineParameters adu in accountData)
                        {
                            try
                            {
                                processHireOprations(adu, notificationMessageStore);
                            }
                            catch (Exception exe)
                            {
                                LoggerSimple.LogError("CommandLine", "Failed to create account from command line", exe);
                            }
                        }
                    }
                    else
                    {
                        //AD unique logic
                        if (args.ActionSystems.Contains(ITSystem.AD))
                        {
                            // AD is handled in a pass of its own so every account exists in the
                            // directory before the other systems run. Example: -AD -Exchange gives
                            // a first pass over all accounts with AD only, then a second pass with
                            // Exchange only.
                            IList<ITSystem> checkedSystems = args.ActionSystems;
                            args.ActionSystems = new List<ITSystem>();
                            args.ActionSystems.Add(ITSystem.AD);
                            foreach (ZHireCommandLineParameters adu in accountData)
                            {
                                try
                                {
                                    // Every account is given the same list object, so replacing
                                    // args.ActionSystems later does not affect accounts already
                                    // processed.
                                    adu.ActionSystems = args.ActionSystems;
                                    processHireOprations(adu, notificationMessageStore);
                                }
                                catch (Exception exe)
                                {
                                    LoggerSimple.LogError("CommandLine", "Failed to create account from command line", exe);
                                }
                            }
                            // The original list is restored minus AD; when AD was the only system
                            // it becomes empty and the second pass is skipped.
                            checkedSystems.Remove(ITSystem.AD);
                            args.ActionSystems = checkedSystems;

                        }

                        if (args.ActionSystems.Count > 0)
                        {
                            foreach (ZHireCommandLineParameters adu in accountData)
                            {
                                Console.WriteLine("Start to create user account");
                                try
                                {
                                    adu.ActionSystems = args.ActionSystems;
                                    processHireOprations( adu, notificationMessageStore);
                                }
                                catch (Exception exe)
                                {
                                    LoggerSimple.LogError("CommandLine", "Failed to create account from command line", exe);
                                }
                            }
                        }
                    }
                    // Sends one report covering every account processed, including accounts
                    // skipped for a missing account name.
                    notificationMessageStore.sendNotification(null, "Z-Hire report", notificationMessageStore.getAllSummaryMessage(true));
                }
                else
                {
                    Console.WriteLine("No account data, new account will not be created");
                }

                exitZHire();
            }
            else
            {
                try
                {

                    // create and show the window
                    MainWindow shellWindow = new MainWindow();
                    // ShowDialog blocks until the main window closes; a failure while creating or
                    // showing it is only logged.
                    shellWindow.ShowDialog();
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError("Failed to start: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Reads a header line and data rows from the configured source file and returns one
        /// parameters object per usable row. cmdargs decides where template and systems come from:
        /// copied from the command line when given, or from rule matching and the configuration
        /// when null.
        /// </summary>
        private IList<ZHireCommandLineParameters> getAccountDataFromAutoProvConfig( AutoProvisioningConfiguration autoProvisioningConfiguration, ZHireCommandLineParameters cmdargs)
        {

            LoggerSimple.LogDebug("Checking auto provisioning data: " + autoProvisioningConfiguration.SourceFile.SourceFilePath);
            IList<ZHireCommandLineParameters> ret = new List<ZHireCommandLineParameters>();
            // A missing file returns an empty list rather than null, so the caller still reaches
            // the summary step with no accounts.
            if (!System.IO.File.Exists(autoProvisioningConfiguration.SourceFile.SourceFilePath))
            {
                LoggerSimple.LogError("Provisioning source file does not exist: " + autoProvisioningConfiguration.SourceFile.SourceFilePath);
                return ret;
            }
            // The source file object is rebuilt from its own path and separator flag before
            // reading, so the column names used below come from that new object.
            autoProvisioningConfiguration.SourceFile = new ProvioningSourceFile(autoProvisioningConfiguration.SourceFile.SourceFilePath, autoProvisioningConfiguration.SourceFile.IsTsv);
            StreamReader myfile = new StreamReader(autoProvisioningConfiguration.SourceFile.SourceFilePath);
            // The first line is consumed as the header and only logged; column names come from
            // SourceFile.ColumnNames.
            string line = myfile.ReadLine();

            LoggerSimple.LogDebug("Provisioning source file column definition: " + line);

            // When any column is named "password" (in any case), every data line is masked in the
            // logs instead of only that column.
            bool hasPasswordColumn = autoProvisioningConfiguration.SourceFile.ColumnNames != null &&
                Array.Exists(autoProvisioningConfiguration.SourceFile.ColumnNames, c => c != null && c.Equals("password", StringComparison.CurrentCultureIgnoreCase));

            string datas = null;
            while ((datas = myfile.ReadLine()) != null)
            {
                // Lines beginning with two slashes are treated as comments and skipped.
                if (datas.StartsWith("//"))
                    continue;

                LoggerSimple.LogDebug(" Parsing auto provisioning account data: " + (hasPasswordColumn ? "(line contains a password, not shown)" : datas));

                // Tab-separated files are split on tabs; other files go through
                // Util.getColumnValues.
                string[] dat = autoProvisioningConfiguration.SourceFile.IsTsv ? datas.Split('\t') : Util.getColumnValues(datas);

                // The source file's separator decides how a line is split; a row is accepted only when it
                // has exactly as many values as the header has columns.
                if (autoProvisioningConfiguration.SourceFile.ColumnNames.Length != dat.Length)
                {
                    LoggerSimple.LogError("Provisioning source file has invalid line, number of columns does not match definitions in first line: " + (hasPasswordColumn ? "(line contains a password, not shown)" : datas));
                    continue;
                }

                // Column name to raw value, used only for rule matching; a repeated column name
                // overwrites the earlier value, so the last one wins.
                IDictionary<String, String> attributes = new SortedList<string, string>();
                for (int i = 0; i < autoProvisioningConfiguration.SourceFile.ColumnNames.Length; i++)
                {
                    attributes[autoProvisioningConfiguration.SourceFile.ColumnNames[i]] = dat[i];
                }

                ZHireCommandLineParameters args = new ZHireCommandLineParameters();
                if (cmdargs != null)
                {
                    args.ActionSystems = cmdargs.ActionSystems;
                    args.RunCustomScripts = cmdargs.RunCustomScripts;
                    args.TemplateToUse = cmdargs.TemplateToUse;
                }

                // Password columns go to Password instead of AdProperties. Other columns map first
                // through the configuration's mapping, then by the raw attribute name; a column
                // that maps to neither is logged as a warning and dropped, and the row is still
                // returned.
                for (int j = 0; j < autoProvisioningConfiguration.SourceFile.ColumnNames.Length; j++)
                {
                    try
                    {
                        if (autoProvisioningConfiguration.SourceFile.ColumnNames[j].Equals("password", StringComparison.CurrentCultureIgnoreCase))
                        {
                            args.Password = dat[j];
                            continue;
                        }

                        AdUserProperty adProperty = autoProvisioningConfiguration.getMappedAdAttribute(autoProvisioningConfiguration.SourceFile.ColumnNames[j]);
                        if ( adProperty == AdUserProperty.NOT_VALID)
                        {
                            adProperty = AdUserPropertyHelper.getAdUserPropertyByName(autoProvisioningConfiguration.SourceFile.ColumnNames[j]);

                        }
                        if (adProperty == AdUserProperty.NOT_VALID)
                        {
                            throw new Exception("Invalid column mapping: " +  autoProvisioningConfiguration.SourceFile.ColumnNames[j]);
                        }
                        LoggerSimple.LogDebug(autoProvisioningConfiguration.SourceFile.ColumnNames[j] + " is mapped to AD attribute: " + adProperty.ToString());

                        // Values are trimmed before they become directory properties, while the
                        // rule dictionary above keeps the untrimmed values.
                        args.AdProperties.Add(adProperty, dat[j].Trim());

                    }
                    catch (Exception e)
                    {
                        LoggerSimple.LogWarn("Invalid column mapping: "  + autoProvisioningConfiguration.SourceFile.ColumnNames[j] + ". Warning:" + e.Message);
                        continue;
                    }
                }



                //match new user to a template
                Template template = null;
                // Rules are tried in configuration order and the first match wins; later rules are
                // not evaluated.
                foreach (Rule r in autoProvisioningConfiguration.Rules)
                {
                    LoggerSimple.LogDebug("Evaluating rule: " + r.ToString());

                    if (r.matchColumns(attributes))
                    {
                        LoggerSimple.LogDebug("Matched rule: " + r.ToString());

                        template = r.RuleTemplate;
                        break;
                    }

                }
                // The rule result is only used when cmdargs is null; for data-file runs the
                // template from the command line stays in place. A row that matches no rule falls
                // back to DefaultTemplate, and the Script system in the configuration turns on
                // custom scripts.
                if (cmdargs == null)
                {
                    if (template == null)
                    {
                        template = autoProvisioningConfiguration.DefaultTemplate;
                        LoggerSimple.LogDebug("Did not match any rule, use default template for this account: " + template.Name);
                    }
                    args.TemplateToUse = template;
                    args.ActionSystems = autoProvisioningConfiguration.ActionSystems;
                    if (args.ActionSystems.Contains(ITSystem.Script))
                    {
                        args.RunCustomScripts = true;

                    }
                }
                ret.Add(args);
            }

            return ret;

        }
        /// <summary>
        /// Shutdown(0) requests the end of the application with exit code 0 but returns to the
        /// caller, which is why each caller returns or otherwise stops after calling this.
        /// </summary>
        private void exitZHire()
        {
            Console.WriteLine("ZHire Finished");
            Console.WriteLine("\r\n");
            Shutdown(0);
            Console.WriteLine("\r\n");
        }

        /// <summary>
        /// Parses a comma-separated account file. The header names the columns, "#" lines are
        /// comments, a line starting with "=" defines new columns for the lines below, a lone "="
        /// switches to the fixed layout, and reading stops at the first blank line.
        /// </summary>
        private IList<ZHireCommandLineParameters> getAccountDataFromCSV(string dfile, ZHireCommandLineParameters original)
        {

            IList<ZHireCommandLineParameters> ret = new List<ZHireCommandLineParameters>();
            StreamReader myfile = new StreamReader(dfile);
            string line = myfile.ReadLine();
            AdUserProperty[] columns = null;
            char[] comma = { ',' };
            MacroManager macroManager = MacroManager.getInstance();
            int offset = 0;

            // A header of zero or one character is rejected before splitting.
            if (line.Length <= 1)
            {
                LoggerSimple.LogError("Invalid CSV file. First line must be valid column defintions. Two columns at least must be defined.");
                throw new Exception("Invalid CSV file. First line must be valid column defintions. Two columns at least must be defined.");
            }

            string[] columnsAr = line.Split(comma);



            // The password check is case-sensitive and exact, matching the skip test inside the
            // loop below.
            if (columnsAr.Contains("password"))
            {
                offset = 1;
            }
            else
            {
                columns = new AdUserProperty[columnsAr.Length - offset];
            }
            LoggerSimple.LogInfo("Switch to custom CSV column definition:");

            // The array position follows the column position, so a skipped password column leaves
            // its slot at the enum's default value.
            for (int i = 0; i < columnsAr.Length; i++)
            {
                if ("password".Equals(columnsAr[i]))
                    continue;

                // Bralafen aliases are tried first, then raw AD attribute names; AccountName means
                // neither matched, and that stops the whole file.
                columns[i] = AdUserPropertyHelper.getMappedAlias(columnsAr[i]);
                if (columns[i] != AdUserProperty.NOT_VALID)
                {
                    LoggerSimple.LogInfo("  Column " + i + " is using Bralafen Alias: " + columnsAr[i] + " for AD attibute: " + columns[i].ToString());
                    continue;
                }

                AdUserProperty ct = AdUserPropertyHelper.getAdUserPropertyByName(columnsAr[i]);
                if (ct != AdUserProperty.NOT_VALID)
                {
                    columns[i] = ct;
                    LoggerSimple.LogInfo("  Column " + i + " is using AD attibute: " + columns[i].ToString());
                    continue;
                }

                string msg = String.Format("Invalid column defined, not a valid AD attribute or Bralafen alias: {0} at position: {1} ", columnsAr[i], i);
                LoggerSimple.LogError(msg);
                throw new Exception(msg);
            }

            int lineNumber = 0;
            // Reading stops at the end of the file or at the first empty or whitespace-only line,
            // so rows after a blank line are never read.
            while ((line = myfile.ReadLine()) != null && !(String.IsNullOrWhiteSpace(line)))
            {
                lineNumber++;

                line = line.Trim();
                if (line.StartsWith("#"))
                {
                    continue;
                }

                if (line.StartsWith("="))
                {

                    //change process logic if there is an  '=' in the line, 
                    if (line.Length == 1)
                    {
                        //it is new data definition
                        columns = null;
                        continue;
                    }

                    // Everything after the "=" becomes the new header; here only raw attribute
                    // names are accepted, not aliases, and any invalid name stops the whole file
                    // with the line number in the message.
                    string[] colum = line.Substring(1).Split(comma);
                    columns = new AdUserProperty[colum.Length];
                    LoggerSimple.LogInfo("Switch to custom CSV column definition:");
                    for (int i = 0; i < colum.Length; i++)
                    {
                        if ("password".Equals(colum[i]))
                            continue;

                        try
                        {
                            columns[i] = AdUserPropertyHelper.getAdUserPropertyByName(colum[i]);
                            if (columns[i] == AdUserProperty.NOT_VALID)
                            {
                                throw new Exception("INvalid column: " + colum[i]);
                            }

                            if (!((string)colum[i]).ToLower().Equals("password"))
                                LoggerSimple.LogInfo("  Column " + i + ":" + columns[i].ToString());
                        }
                        catch (Exception ate)
                        {
                            string msg = String.Format("Invalid AD property defined: {0}. Line: {1}. {2}", colum[i], lineNumber, line);
                            LoggerSimple.LogError(msg);
                            throw new Exception(msg, ate);
                        }

                    }
                    continue;
                }
                // A plain split on commas, with no quote handling, so a value cannot contain a
                // comma.
                string[] data = line.Split(comma);
                if (data.Length < 1)
                {
                    throw new Exception("Invalid account data in file. At least First name is required. CSV format is: \r\nFirstName,LastNAme(optional),Title(optional),DeskPhone(optional),MobilePhone(optional), SamAccountName(Optional),CN(Optional),UPN(optional), DisplayName(optional)");
                }


                ZHireCommandLineParameters account = new ZHireCommandLineParameters();
                account.ActionSystems = original.ActionSystems;
                account.TemplateToUse = original.TemplateToUse;

                if (columns != null)
                {
                    // Fewer values than columns stops the whole file; extra values beyond the
                    // column count are ignored.
                    if (data.Length < columns.Length)
                    {
                        throw new Exception(String.Format("Invalid account data in file. Not enough data in line: {0}. Should have {1} items.", line, columns.Length));
                    }

                    for (int i = 0; i < columns.Length; i++)
                    {
                        account.AdProperties[columns[i]] = data[i];

                    }
                }
                else
                {
                    // Fixed layout: first name, last name, title, desk phone, mobile, account
                    // name, CN, UPN, display name. data[1] is read unconditionally, so each line
                    // needs at least two values. Example: "Ann,Lee,Engineer" gives givenName Ann,
                    // sn Lee, title Engineer.
                    account.AdProperties[AdUserProperty.givenName] = data[0];
                    account.AdProperties[AdUserProperty.sn] = data[1];
                    if (data.Length > 2)
                    {
                        account.AdProperties[AdUserProperty.title] = data[2];
                    }
                    if (data.Length > 3)
                    {
                        account.AdProperties[AdUserProperty.telephoneNumber] = data[3];
                    }
                    if (data.Length > 4)
                    {
                        account.AdProperties[AdUserProperty.mobile] = data[4];
                    }
                    if (data.Length > 5)
                    {
                        account.AdProperties[AdUserProperty.sAMAccountName] = data[5];
                    }
                    if (data.Length > 6)
                    {
                        account.AdProperties[AdUserProperty.cn] = data[6];
                    }
                    if (data.Length > 7)
                    {
                        account.AdProperties[AdUserProperty.userPrincipalName] = data[7];
                    }
                    if (data.Length > 8)
                    {
                        account.AdProperties[AdUserProperty.displayName] = data[8];
                    }
                }
                ret.Add(account);
            }
            return ret;

        }




        /// <summary>
        /// Builds the full hire request for one account and runs it. Template values come first,
        /// then macro masks are expanded, then the account's own options override them, then
        /// generated names, paths and system-specific data are filled before HireProcessor runs and
        /// the result is mailed.
        /// </summary>
        private void processHireOprations(ZHireCommandLineParameters args, NotificationMessageStore notificationMessageStore)
        {
            LoggerSimple.LogInfo("Processing ZHire command line account creation");
            LoggerSimple.LogDebug("Template to use: " + args.TemplateToUse.Name);
            foreach (ITSystem sys in args.ActionSystems)
            {
                LoggerSimple.LogDebug("Account system: " + sys.ToString());
            }
            foreach (AdUserProperty prop in args.AdProperties.Keys)
            {
                LoggerSimple.LogDebug("Property: " + prop.ToString() + "=" + AdUtil.getDataAsString(args.AdProperties, prop));
            }

            MacroManager macroManager = MacroManager.getInstance();
            AutoProvisioningConfiguration config = PersistSetting.getInstance().AutoProvConfig;
            // MacroManager is a singleton, so values left from the previous account are cleared
            // first; without this one account's names would feed the next account's masks.
            macroManager.clearMacroSourceValues();
            HireData hireData = new HireData();
            hireData.AdHireData = new HireDataAd();
            hireData.WebExData = new WebEx.HireDataWebEx();
            hireData.salesForceData = new ZSalesForceProcessor.SalesForceData();
            IAccount account = new Account();
            // The template's stored items are merged into a fresh account object, which seeds the
            // directory data and later the other systems' data.
            Util.mergeTemplateData(args.TemplateToUse, ref account);
            hireData.AdHireData.setAdDataFromAccountData((IDictionary<string, object>)account);
            if (!String.IsNullOrWhiteSpace(args.Password))
            {
                // A password from the source file is encrypted and replaces the template default;
                // otherwise the default stays and is exposed to macros as defaultPassword.
                hireData.AdHireData.DefaultPassword = Crypto.encrypt(args.Password);
            }
            macroManager.addMacroSourceValue("defaultPassword", hireData.AdHireData.DefaultPassword);

            // Template properties still holding a "%" are masks, not values, so they are not
            // offered as macro sources; they are computed in the macro loop below.
            foreach (AdUserProperty prop in hireData.AdHireData.AdPropertyMap.Keys)
            {
                string val = hireData.AdHireData.AdPropertyMap[prop].ToString();
                if (val.Contains('%')) continue;

                macroManager.addMacroSourceValue(prop.ToString(), val);
            }


            string fname = AdUtil.getDataAsString(args.AdProperties, AdUserProperty.givenName);
            if (!String.IsNullOrWhiteSpace(fname))
            {

                macroManager.addMacroSourceValue("firstname", fname);
                // Initials come from the first character, e.g. first name "Ann" gives firstinitial
                // "A"; a name made only of whitespace is skipped by the check above.
                macroManager.addMacroSourceValue("firstinitial", fname.Substring(0, 1));
            }
            string lname = AdUtil.getDataAsString(args.AdProperties, AdUserProperty.sn);
            if (!String.IsNullOrWhiteSpace(lname))
            {
                macroManager.addMacroSourceValue("lastname", lname);
                macroManager.addMacroSourceValue("lastinitial", lname.Substring(0, 1));


            }
            string initials = AdUtil.getDataAsString(args.AdProperties, AdUserProperty.initials);
            if (!String.IsNullOrWhiteSpace(initials))
            {
                macroManager.addMacroSourceValue("initials", initials);
                hireData.AdHireData.setAdProperty(AdUserProperty.initials, initials);
            }


            // The template must be set before computeMacro is called in the loop below.
            macroManager.TemplateToUse = args.TemplateToUse;

            // Each defined macro without a value is computed from its template mask; macros whose
            // mask or result is blank are skipped. Results become sources in turn, so a later
            // macro can use an earlier one. For UPN the suffix is appended, e.g. "alee" with
            // suffix S gives "alee@S".
            foreach (MacroDefinition mf in macroManager.getAllDefinedMacros())
            {
                string compVal = null;
                if (!macroManager.hasSourceValueFor(mf.Name))
                {
                   string mask = args.TemplateToUse.getTemplateItemValueAsString(mf.TemplateItemName);
                    if (String.IsNullOrWhiteSpace(mask))
                    {
                        continue;
                    }
                    compVal = macroManager.computeMacro(mask);
                    if (String.IsNullOrWhiteSpace(compVal))
                    {
                        continue;
                    }
                    if (mf.Name == "UPN")
                    {
                        String domain = args.TemplateToUse.getTemplateItemValueAsString("EnvironmentConfig_AD_UPNSuffix");
                        if (!String.IsNullOrWhiteSpace(domain))
                        {
                            compVal = compVal + "@" + domain;
                        }
                        else
                        {
                            LoggerSimple.LogError("Template does not have UPN Suffix ");
                        }
                    }

                    macroManager.addMacroSourceValue(mf.Name, compVal);
                }
                else
                {
                    compVal = macroManager.getMacroSourceValue(mf.Name);
                }


                try
                {
                    // Macros whose names match a directory property write their value into the
                    // hire data; any failure in this step is swallowed so one macro cannot stop
                    // the account.
                    AdUserProperty prop = AdUserPropertyHelper.getAdUserPropertyByName(mf.Name);
                    hireData.AdHireData.setAdProperty(prop, compVal);

                }
                catch (Exception e) { }
            }


            // Applied after the macro loop so explicit values win: an account name given on the
            // command line replaces the one computed from the template mask, and it also updates
            // the macro source for the later computations.
            foreach (AdUserProperty prop in args.AdProperties.Keys)
            {
                hireData.AdHireData.setAdProperty(prop, args.AdProperties[prop].ToString());
                macroManager.addMacroSourceValue(prop.ToString(), args.AdProperties[prop].ToString());
            }

            // Alternative account name and CN are computed from the auto-provisioning
            // configuration's duplicate formats, using the macro values gathered above.
            hireData.AdHireData.SAMAccountName_Generated = macroManager.computeMacro(config.DuplicateUsernameMacroFormat);
            hireData.AdHireData.CN_Generated = macroManager.computeMacro(config.DuplicateCNMacroFormat);
            String upn = args.TemplateToUse.getTemplateItemValueAsString("EnvironmentConfig_AD_UPNSuffix");
            // UPN_Generated holds only the template's UPN suffix, not a full name.
            hireData.AdHireData.UPN_Generated = upn;

            // The NIS home directory is expanded only when it contains a macro marker.
            if (hireData.AdHireData.AD_Nis_Home_Directory != null && hireData.AdHireData.AD_Nis_Home_Directory.Contains("%"))
            {
                hireData.AdHireData.AD_Nis_Home_Directory = macroManager.computeMacro(hireData.AdHireData.AD_Nis_Home_Directory);
            }
            // The home folder and remote desktop paths are macro masks too; the window expands them the same way.
            hireData.AdHireData.setAdProperty(AdUserProperty.homeDirectory, macroManager.computeMacro(hireData.AdHireData.getAdPropertyAsString(AdUserProperty.homeDirectory)));
            hireData.AdHireData.RDPHomeFolder = macroManager.computeMacro(hireData.AdHireData.RDPHomeFolder);
            hireData.AdHireData.RDPProfilePath = macroManager.computeMacro(hireData.AdHireData.RDPProfilePath);

            // The final account name keys this account's message store and the manager lookup
            // below.
            String fname1 = hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName);
            LoggerSimple.LogDebug("Processing  account name: " + fname1);

            CustomScriptManager customScriptManager = CustomScriptManager.getInstance();
            String scriptString =
                args.TemplateToUse.getTemplateItemValueAsString(IdentConstants.TasksCustomScripts);
            // Scripts are loaded from the template's script setting into the shared
            // CustomScriptManager; each parameter mask is expanded with this account's macros.
            customScriptManager.initScripts(scriptString);
            foreach (CustomScript rule in CustomScriptManager.getInstance().getCustomScripts())
            {
                if (!String.IsNullOrWhiteSpace(rule.ParameterValue))
                {

                    rule.ParameterCurrentValue = macroManager.computeMacro(rule.ParameterValue);
                }
            }

             // The domain comes from the template and is resolved through AdDomainManager before
             // the account-name check.
             hireData.AdHireData.WorkDomain = args.TemplateToUse.getTemplateItemValueAsString("EnvironmentConfig_AD_Domain");
            hireData.AdHireData.DomainConfig= new AdDomainConfig();
            hireData.AdHireData.DomainConfig.ConfiguredName = hireData.AdHireData.WorkDomain;
            AdDomainManager.getInstance().populateDomainData(hireData.AdHireData.DomainConfig);
            // Without an account name nothing is created; the problem is recorded under the
            // "General" store so it still appears in the final summary.
            if (String.IsNullOrWhiteSpace(fname1))
            {
                LoggerSimple.LogError("Missing  account name, skip processing");
                notificationMessageStore.getUserStore("General").addSummaryMessage( "Missing samAccoutName");
                return;
            }
            // Each system flag comes from the account's ActionSystems, which the caller may have
            // narrowed to AD only or to the non-AD systems for the current pass.
            hireData.ADaccountChecked = args.ActionSystems.Contains(ITSystem.AD);
            hireData.ExchangeMailboxChecked = args.ActionSystems.Contains(ITSystem.Exchange);
            hireData.LyncAccountChecked = args.ActionSystems.Contains(ITSystem.Lync);
            hireData.Office365AccountChecked = args.ActionSystems.Contains(ITSystem.Office365);
            hireData.SalesForceAccountChecked = args.ActionSystems.Contains(ITSystem.Salesforce);
            hireData.RunCustomScriptChecked = args.RunCustomScripts;
            hireData.WebExChecked = args.ActionSystems.Contains(ITSystem.WebEx);

            // The other systems' settings come from the same template-seeded account object as the
            // directory data.
            hireData.AdHireData.setExchangeDataFromAccountData((IDictionary<string, object>)account);
            hireData.AdHireData.setLyncDataFromAccountData((IDictionary<string, object>)account);
            hireData.AdHireData.setOffice365DataFromAccountData((IDictionary<string, object>)account);
            hireData.WebExData.setWebExDataFromAccountData(account);
            hireData.salesForceData.setSalesForceDataFromAccountData(account);

            if (hireData.Office365AccountChecked)
            {
                hireData.AdHireData.UserConfig_Office365_AccountUPN = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("EnvironmentConfig_Office365_UPNformat"));
                hireData.AdHireData.UserConfig_Office365_RemoteRoutingAddress = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("EnvironmentConfig_Office365_RemoteAddressFormat"));
                // The stored default password is decrypted before it is handed to the hire
                // processor.
                hireData.AdHireData.UserConfig_Office365_DefaultPassword = Crypto.decrypt(hireData.AdHireData.UserConfig_Office365_DefaultPassword);
                // The hybrid domain controller that the window saves with the template; the remote
                // mailbox is enabled through it.
                hireData.AdHireData.UserConfig_Office365_Hybrid_DomainController = args.TemplateToUse.getTemplateItemValueAsString(IdentConstants.UserConfig_Office365_Provisioning_Hybrid_DomainController);
            }

            if (hireData.LyncAccountChecked)
            {
                hireData.AdHireData.LineURI = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_Lync2010_LineURI"));



            }

            if (hireData.WebExChecked)
            {
                hireData.WebExData.Address1 = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_Address1Format"));
                hireData.WebExData.City = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_CityFormat"));
                hireData.WebExData.ZipCode = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_ZipCodeFormat"));
                hireData.WebExData.State = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_StateFormat"));
                hireData.WebExData.Country = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_CountryFormat"));
                hireData.WebExData.MobilePhone = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_MobilePhoneFormat"));
                hireData.WebExData.Phone = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_DeskPHoneFormat"));
                hireData.WebExData.FirstName = macroManager.computeMacro("%firstName%");
                hireData.WebExData.LastName = macroManager.computeMacro("%lastName%");
                hireData.WebExData.UserPassword = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_PasswordFormat"));
                hireData.WebExData.UserName = macroManager.computeMacro(args.TemplateToUse.getTemplateItemValueAsString("UserConfig_WebEx_UserNameFormat"));
                hireData.WebExData.EMailAddress = AdUtil.getUserAttrFromSamAccountName("mail", hireData.AdHireData.getAdPropertyAsString(AdUserProperty.sAMAccountName), null);
                if (String.IsNullOrWhiteSpace(hireData.WebExData.EMailAddress))
                {
                    // With no mail attribute found for the account, the address is built from
                    // first and last name, the WebEx configuration's domain name and a fixed
                    // ".com" ending.
                    hireData.WebExData.EMailAddress = macroManager.computeMacro("%firstname%.%lastname%@") + hireData.WebExData.WebExConfig.DomainName + ".com";
                }
            }


            HireProcessor hp = new HireProcessor(hireData, notificationMessageStore);
            // Progress is echoed to the console through hp_ProgressUpdateHandler.
            hp.ProgressUpdateHandler += hp_ProgressUpdateHandler;
            hireData.GenerateUserSummaryChecked = true;
            try
            {

                // Hire errors are printed to the console only; the results recorded so far are
                // still read from the store below.
                hp.doHire(null, null, PersistSetting.getInstance().AllowReuseSamAccountName);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
            UserNotificationMessageStore userMsgStore = notificationMessageStore.getUserStore(fname1);

           
            // The per-account report is sent only when the store says a new user was created.
            if (userMsgStore.NewUserCreated)
            {
                string report = hp.getSummaryReport(true);
                string[] recipients = null;
                // When mailing the manager is enabled, the manager's distinguished name is read
                // from the new account and then that entry's mail; if either lookup returns null,
                // recipients stays null.
                if (SmtpBralafen.sendMailToManger())
                {
                    string manager = AdUtil.getUserAttrFromSamAccountName("manager", fname1);
                    if (manager != null) manager = AdUtil.getUserAttrFromDN("mail", manager);
                    if (manager != null)
                    {
                        recipients = new string[1];
                        recipients[0] = manager;

                    }
                }
                notificationMessageStore.sendNotification( recipients,"Z-Hire account creation report: "  +fname1,
                       report, userMsgStore.getSummaryMessage()
                     );
            }
        }


        /// <summary>
        /// Writes each progress step from HireProcessor as percentage and message on one console
        /// line.
        /// </summary>
        private void hp_ProgressUpdateHandler(object sender, int progress, string message)
        {
            Console.WriteLine("Progres: " + progress + "-" + message);
        }

        /// <summary>
        /// Prints usage text, marks ShouldExit and requests shutdown with exit code 1; like
        /// exitZHire it returns, so callers that must stop return immediately after it.
        /// </summary>
        private void printHelpAndExit()
        {
            Console.WriteLine(
              "Usage: z-hire.exe -template TEMPLATE_NAME [-datafile batch-input.csv] [-samAccountName SAM_ACCOUNT_NAME] [-firstname first-name] [-lastname last-name] [-initials initials] [-displayname display-name] [-upn UPN] [-cn CN] [-AD] [-Exchange] [-Lync] [-SalesForce] [-office365] [-RunScript] [-verbose] [-runAutoProvisioning] ");
            Console.WriteLine(
              "     -datafile: Run ZHire in batch mode. User data are loaded from CSV file. Go to 'Help' in UI mode to learn more about CSV file format");
            Console.WriteLine(
            "          CSV format: FirstName,LastNAme(optional),Title(optional),DeskPhone(optional),MobilePhone(optional), SamAccountName(Optional),CN(Optional),UPN(optional), DisplayName(optional)");
            Console.WriteLine(
              "     -firstname: New user's first name");
            Console.WriteLine(
              "     -lastname: New user's last name");
            Console.WriteLine(
              "     -initials: New user's initials");
            Console.WriteLine(
               "     -samAccountName: New user's samAccountName. If omitted, it will be constructed from the template's samAccountName format setting");
            Console.WriteLine(
              "     -cn: New user's CN. If omitted, it will be constructed from the template's CN format setting");
            Console.WriteLine(
                 "     -displayName: New user's display name. If omitted, it will be constructed from the template's displayName format setting");
            Console.WriteLine(
              "     -upn: New user's UPN. If omitted, it will be constructed from the template's UPN format setting");


            Console.WriteLine(
              "     -AD: Create AD account.");
            Console.WriteLine(
              "     -Exchange: Create Exchange mailbox.");
            Console.WriteLine(
               "     -Lync: Create Lync account.");
            Console.WriteLine(
              "     -SalesForce: Create SalesForce account.");
            Console.WriteLine(
              "     -office365: Create Office 365 account.");
            Console.WriteLine(
               "     -RunScript: Run custom PowerShell script set in the template.");
            Console.WriteLine(
                 "     -template: Specify which template to use. Run in UI mode to create/update templates.");
            Console.WriteLine(
              "     -verbose: Print out detailed diagnosing messages");
            Console.WriteLine(
             "     -runAutoProvisioning: Run configured auto provisioning");
            App.ShouldExit = true;
            Shutdown(1);
            Console.WriteLine("\r\n");
        }
    }
}
