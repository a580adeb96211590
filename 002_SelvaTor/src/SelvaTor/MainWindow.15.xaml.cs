/*
 * Holds part of the main window's code-behind for building user-account templates. It builds the
 * window's controls in code and wires their events, checks connectivity to Active Directory,
 * Exchange and Lync before accounts are created, saves the template configuration as encrypted
 * XML, and assembles script text from the custom-script list. ShowConsoleWindow stores the
 * configuration path in the static serverPath, and Click_Save_configuration combines that path
 * into the secure XML file path. The script editor runs AddListOfComboBox, then
 * AddSelectedControlsToComboBox to list the visible controls. ScriptDropdownSelected and GetNext
 * then choose a method slot, AddParameterForMethod and PopulateComboBox list its parameters, and
 * ScriptSyntaxValidation turns the collected entries into text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Security;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using Microsoft.Win32;
using System.Windows.Threading;
using ZNCommon;
using ZNCommon.Controllers;
using System.Windows.Interop;
using System.Windows.Input;
using System.Security.Cryptography;
using System.ServiceProcess;
using Systems = ZNCommon.Controllers.Systems;
using Path = System.IO.Path;



namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region . User-Admin Application using UI:ode .
        
        //
        // User-Admin Edit using UI.
        //

        #region . Parameters .

        static object lockThreadObj = new object();

        /// <summary>
        /// Window-level logDir and appPath. ShowConsoleWindow declares locals with the same names,
        /// so its assignments leave these fields unchanged.
        /// </summary>
        private string logDir = null;
        private string appPath = null;
        /// <summary>
        /// ShowConsoleWindow sets this back to null on each call.
        /// </summary>
        private string secure = null;
        private string XmlConfigPath = null;
        private string m_ConfigDir;

        /// <summary>
        /// CheckAdConnectivity builds a Uri from this value and resolves its Host. A relative or
        /// malformed string therefore makes the Exchange check fail rather than pass. A null or
        /// empty value is reported as its own error, with no lookup.
        /// </summary>
        private string _ExchangeURI;
        private string _ExchangeAuthentication;

        /// <summary>
        /// Checked by CheckAdConnectivity in the same way as _ExchangeURI when the Lync checkbox is
        /// ticked.
        /// </summary>
        private string _Lync2010URI = null;

        private string m_DefaultUserUPN = null;

        private ExchangeVersion _ExchangerVersion2010onSelect = ExchangeVersion.Exchange2010SP1;
        private ExchangeVersion _ExchangerVersion2013onSelect = ExchangeVersion.Exchange2013;
        private ExchangeVersion _ExchangerVersion2016onSelect = ExchangeVersion.Exchange2016;

        private string _TenantAdminText = @"Account Id";
        private string _TenantAdminPasswordText = @"Password Enter Above";
        private string _TenantAdminPasswordBoxText = @"Account Information > Account Id : Password Above";

        private string _ActiveDirectorySpecifyDCText = @"Enter Domain controller";
        private string _ActiveDirectoryConstructorText = @"Enter a Constructor Value for SAM Account Name Generation. This Variable Can Only Be Used During Account Creation. Example: GetFirstName##GetLastName##GetTemplateCode..";

        private string _strrefreshSipDomainLookup = "Loading...";
        private string _strrefresPINPolicyLookup = "Loading...";
        private string _strrefreTelephoneLineURILookup = "Loading...";
        private string _strrefresOnlineRetentionPolicyLookup = "Loading...";

       
        Line currentLine;
        Point origPoint;
        /// <summary>
        /// SingleCreateTask_Completed sets this back to false once a creation task's results are
        /// handed to the results window.
        /// </summary>
        bool isCreating = false;

        private string _strExchange_Org = null;
        private string _strEx_AcceptedDomainLookup = "loading..";

        private string _password1;
        private string _password2;
        private string _defaultSentence = "Enter a UserName template using sTemplate Code tags and using '##' symbol as delimeter between sTemplate Code and Name or predefined  Name tags: Predefaned Name values are (GetFirstName or GetLastName or GetInitials) and sTemplate Code (GetTemplateCode).... e.g - GetFirstName##GetInitials##GetTemplatecode";

        /// <summary>
        /// nameof yields the string MainWindow at compile time, so renaming the class keeps this
        /// value in step.
        /// </summary>
        static string ClassName = nameof(MainWindow);

        private string _exchangeStatusMessage = "";
        private string _sfdcStatusMessage = "";        
        private bool _mailtipservice = false;
        bool _firstrun = true;
        /// <summary>
        /// Static, so every MainWindow instance shares it. ShowConsoleWindow stores the
        /// configuration directory here, and Click_Save_configuration passes it to Path.Combine,
        /// which throws ArgumentNullException while it is still null.
        /// </summary>
        static string serverPath;

        private UserControl controlObj = null;

        /// <summary>
        /// These four lists feed AddSelectedControlsToComboBox, which offers only the controls in
        /// them that are visible. AddListOfComboBox fills listOfCombobox. Control names must be
        /// unique across all four lists, because that method keys a dictionary by name and
        /// Dictionary.Add throws ArgumentException on a repeated key.
        /// </summary>
        private List<ComboBox> listOfCombobox = new List<ComboBox>();
        private List<TextBox> listOfTextbox = new List<TextBox>();
        private List<GroupBox> listOfGroupbox = new List<GroupBox>();
        private List<CheckBox> listOfCheckBox = new List<CheckBox>();

        /// <summary>
        /// Click_Save_configuration declares a local ArrayList that is also named validation.
        /// Inside that method the name refers to the local list, not to this object.
        /// </summary>
        TenantDomainPasswordValidation validation = new TenantDomainPasswordValidation();

        #endregion

        #region . Sub .

        /// <summary>
        /// Opens the progress console popup after resetting the log files. It clears the status
        /// label, works out the logs folder from the configured directory, and deletes the previous
        /// progress log and user-results log. It then sizes the console and places it over this
        /// window. When the logs folder cannot be found it shows a message box and returns, so the
        /// popup stays closed.
        /// </summary>
        private void ShowConsoleWindow()
        {
            // Status text from a previous run is cleared before new progress is shown.
            UIHelper.FireAndForget(this.SafeInvoke(()=> labelCreateStatus.Text = string.Empty));

            Debug.WriteLine("Show Console Window for Account Creation");
            string filename = "TaskProgress";
            // These locals hide the logDir and appPath fields, and everything below uses the
            // locals. If configDirPath is null, logDir stays null, Directory.Exists(null) returns
            // false, and the method stops at the folder check.
            string logDir = null;
            string appPath = null;

            secure = null;

            // Application.Current must be an App. Otherwise the as-cast yields null and reading
            // Settings throws NullReferenceException.
            if ((Application.Current as App).Settings.configDirPath != null)
            {
                appPath = (Application.Current as App).Settings.configDirPath;
                serverPath = appPath;
                Debug.WriteLine((String.Format("Config Directory path is {0}", appPath)));
                // This is plain concatenation, so configDirPath must end with a directory
                // separator. D:\Config\ gives D:\Config\logs, while D:\Config would give
                // D:\Configlogs and the folder check below would fail.
                logDir = appPath + "logs";
                Debug.WriteLine((String.Format("Log path is {0}", logDir)));

                // progress window file
                filename += ".log";
                // filepath is a field, so the progress log path outlives this call. It is set to
                // TaskProgress.log inside the logs folder even when that folder turns out to be
                // missing.
                filepath = Path.Combine(logDir, filename);
                // File.Delete does not throw when the file is absent, but it throws
                // DirectoryNotFoundException when the folder is missing. That is why the folder is
                // checked first and both deletes run only inside this block.
                if (Directory.Exists(logDir))
                {
                    // Deleting both files gives each run a fresh progress log and a fresh
                    // user-results log. The second file name comes from Settings.UILogFile, and a
                    // null value there makes Path.Combine throw ArgumentNullException.
                    File.Delete(filepath);

                    // user results file
                    File.Delete(Path.Combine(logDir, (string)(Application.Current as App).Settings.UILogFile));
                }
            }

            // The deletes above run only when the logs folder exists. This check stops the
            // method when configDirPath is null or the logs folder is missing.
            if (!Directory.Exists(logDir))
            {
                // This box is shown directly on the calling thread, not through SafeInvoke like
                // the label update at the top. Returning here leaves the popup closed.
                MessageBox.Show("Cannot locate Log Directory");
                Debug.WriteLine("Log Directory Does Not Exists");
                return;
            }

            // Set Window Height to Top of Parent's Window
            _progressConsole.Height = topGrid.RenderSize.Height;

            // Move Window so Titlebar is on Top of Parent's Titlebar
            var mainWindow = Window.GetWindow(this);
            // Window.GetWindow returns null when this element is not hosted in a window.
            // Positioning is then skipped, and the console keeps its previous Left and Top.
            if (mainWindow != null)
            {
                var locationFromScreen = mainWindow.PointToScreen(new Point(0, 0));
                // PointToScreen returns device pixels, while Window.Left and Top use
                // device-independent units, so the point goes through TransformFromDevice. Example
                // at 150% scaling: a screen point of (300, 150) becomes (200, 100).
                // PresentationSource.FromVisual returns null before the window has been shown, and
                // this line would then throw.
                var topLeftScreen = PresentationSource.FromVisual(mainWindow).CompositionTarget.TransformFromDevice.Transform(locationFromScreen);

                _progressConsole.Left = topLeftScreen.X;
                _progressConsole.Top = topLeftScreen.Y;
            }

            // Add the Console Window to the PopUp
            this._popProgressConsole.PlacementTarget = this;
            // Child is assigned before IsOpen, so the popup opens with the console as its content.
            // PlacementTarget ties the popup's placement to this window.
            this._popProgressConsole.Child = this._progressConsole;
            this._popProgressConsole.IsOpen = true;
        }

        /// <summary>
        /// Only hides the popup; its Child stays assigned. The next ShowConsoleWindow call
        /// reassigns the child and reopens the popup.
        /// </summary>
        private void CloseConsoleWindow()
        {
            this._popProgressConsole.IsOpen = false;
        }        

        #endregion

        #region . Event Handling Sub- Routine .

        /// <summary>
        /// Runs when a creation task has finished. It clears progressMessageBuilder, ends the
        /// isCreating state, copies every TaskResult into CreateWindow._results, and shows a new
        /// CreateWindow owned by this window. Reading result.Result on a faulted or canceled task
        /// throws AggregateException, and the copy and Show steps are then not reached.
        /// </summary>
        private void SingleCreateTask_Completed(Task<List<TaskResult>> result)
        {
            // The create button is re-enabled first, before result.Result is read, so it comes
            // back even when reading the result throws.
            UIHelper.FireAndForget(this.SafeInvoke(() => buttonTemplate1CreateAccounts.IsEnabled = true));
            CreateWindow window = new CreateWindow();
            window.Owner = this;
            progressMessageBuilder.Clear();
            isCreating = false;

            // Results are appended to the static CreateWindow._results. This method never clears
            // that list, so anything already in it stays there.
            IList<TaskResult> outResult = result.Result;
            foreach (TaskResult res in outResult)
            {
                CreateWindow._results.Add(res);
            }
            UIHelper.FireAndForget(this.SafeInvoke(()=> window.Show()));

        }

        // Checking Connectivity of Domain Controller 
        private IList<TaskResult> CheckAdConnectivity()
        {

            // Builds one TaskResult for each failed check among the systems whose create checkbox
            // is ticked (AD, Exchange, Lync); an empty list means nothing failed. Each failure is
            // added with the value 30 and the flag true. If any result is present, an error box is
            // shown. The status label always gets nextExecutionMessage before the list is
            // returned.
            IList<TaskResult> results = new List<TaskResult>();
            UsageLogger logger = new UsageLogger("CheckAdConnectivity");
            // read active directory domain name
            String adDomainName = this.SafeFetch<String>(() => this.textBoxTemplate1ADDomain.Text.ToString());
            // Both text boxes are read once at the start, and the checks below use these
            // snapshots.
            String adDomainController = this.SafeFetch<String>(() => this.textBoxActiveDirectorySpecifyDC.Text.ToString());
            // Shared prefix for every lookup failure; the failing domain name or URI is appended
            // after a space.
            string errMessage = "Unable to Locate DC ";
            string nextExecutionMessage = "";
            #region active directory connectivity
            // IsChecked is a bool?, and .Value throws InvalidOperationException when it is null.
            // These checkboxes must therefore not be left indeterminate. The same applies to the
            // Exchange and Lync checks and to the IsCreate helpers.
            if (this.SafeFetch<bool?>(() => checkBoxTemplate1ADaccount.IsChecked).Value)
            {
                String adConnectivity = "Active Directory Connectiviity Error";
                // An empty domain name is reported and the controller lookup is skipped. Only
                // string.Empty matches this test; whitespace does not.
                if (adDomainName == string.Empty)
                {
                    results.Add(new TaskResult(adConnectivity, "Please provide Active directory Domain AD domain name", 30, true));
                    
                }
                else
                {
                    // The lookup runs only when a domain controller name was entered. With an
                    // empty controller box and a domain name set, the AD section adds no result at
                    // all.
                    if(adDomainController != string.Empty)
                    {
                        bool adConnectionStatus = false;
                        try
                        {
                            nextExecutionMessage = "Unable to check for Active directory connectivity, Please use the specify Domain Controller or AdAutoDiscover option";
                            // DsGetDcName is first asked about the entered controller. If that
                            // call throws, the catch repeats it with the domain name. An exception
                            // from that second call is not caught and leaves this method.
                            adConnectionStatus = NativeMethods.DsGetDcName(adDomainController);
                        }
                        catch (Exception ex)
                        {
                            adConnectionStatus = NativeMethods.DsGetDcName(adDomainName);
                            logger.logit(LogLevel.ERROR, ex.Message, this);
                        }
                        // A false status from either lookup is reported with the domain name in
                        // the message, not the controller name.
                        if (adConnectionStatus == false)
                        {
                            nextExecutionMessage = "Operation Aborted due to exchange connectivity error. If the error is with connectivity to exchange for Mailbox creation please uncheck option and proced with account creation";
                            results.Add(new TaskResult(adConnectivity, $"{errMessage} {adDomainName}", 30, true));
                        }
                    }                    
                }
            }
            #endregion
            #region exchange connectivity
            // Each section assigns nextExecutionMessage again, starting with an empty string. The
            // label set at the end therefore shows whatever the last ticked section left there.
            if (this.SafeFetch<bool?>(() => checkBoxTemplate1ExchangeMailbox.IsChecked).Value)
            {
                string exconnectivityError = "Exchange Connectiviity Error";
                bool isCheckExchange = false;
                nextExecutionMessage = "";
                // Null and empty URIs are reported without a lookup. A whitespace-only URI goes on
                // to the Uri constructor, which throws and lands in the catch.
                if (string.IsNullOrEmpty(_ExchangeURI))
                {
                    results.Add(new TaskResult(exconnectivityError, "Exchange uri is empty, Unable to check connection", 30, true));
                }
                else
                {
                    try
                    {
                        // new Uri throws UriFormatException for relative or malformed text, and
                        // GetHostAddresses throws SocketException when the host does not resolve.
                        // Both cases end in the catch with isCheckExchange still false. Only the
                        // Host part is checked, not the scheme, port or path. An IP address given
                        // as Host is returned as is, without a DNS query.
                        nextExecutionMessage = "Operation Aborted due to exchange connectivity error. If the error is with connectivity to exchange for Mailbox creation please uncheck option and proceed with account creation";
                        // The server named in the Exchange URI must resolve.
                        isCheckExchange = System.Net.Dns.GetHostAddresses(new Uri(_ExchangeURI).Host).Length > 0;
                        Debug.WriteLine($"Exchange Connection Is True for server{_ExchangeURI}");
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine($"Exchange Connection Is False for server{_ExchangeURI}");
                        logger.logit(LogLevel.ERROR, ex.Message, this);
                    }

                    // A false value here covers both an exception and a lookup that returned zero
                    // addresses.
                    if (isCheckExchange == false)
                    {
                        results.Add(new TaskResult(exconnectivityError, $"{errMessage} {_ExchangeURI}", 30, true));
                    }
                }

            }
            #endregion
            #region lync connectivity
            // Same steps as the Exchange section, applied to _Lync2010URI and reported under the
            // Lync error title.
            if (this.SafeFetch<bool?>(() => checkBoxTemplate1LyncAccount.IsChecked).Value)
            {
                string lyncconnectivityError = "Lync Connectiviity Error";
                bool isCheckLync = false;
                nextExecutionMessage = "";
                if (string.IsNullOrEmpty(_Lync2010URI))
                {
                    results.Add(new TaskResult(lyncconnectivityError, "Lync uri is empty, Unable to check connection", 30, true));
                }
                else
                {
                    try
                    {
                        nextExecutionMessage = "Operation Aborted due to exchange connectivity error. If the error is with connectivity to lync for account creation please uncheck option and proceed with account creation";
                        isCheckLync = System.Net.Dns.GetHostAddresses(new Uri(_Lync2010URI).Host).Length > 0;
                        Debug.WriteLine($"Lync Connection Is True for server{_Lync2010URI}");
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine($"Lync Connection Is False for server{_Lync2010URI}");
                        logger.logit(LogLevel.ERROR, ex.Message, this);
                    }

                    if (isCheckLync == false)
                    {
                        results.Add(new TaskResult(lyncconnectivityError, $"{errMessage} {_Lync2010URI}", 30, true));

                    }
                }

            }
            #endregion
            // The message box only says that errors exist. The individual reasons are in the
            // returned results and in the logger entries written by the catch blocks.
            if (results.Count > 0)
            {
                UIHelper.FireAndForget(this.SafeInvoke(() =>
                    ZNMessageBox.Show(@"Operation Aborted due to connectivity errors. Check the log files for more information.", ZNMessageBoxButton.OK,
                                ZNMessageBoxImage.Error)));
            }

           
            // This runs whether or not anything failed, so a clean pass still sets the label to
            // whatever nextExecutionMessage holds, which may be empty.
            UIHelper.FireAndForget(this.SafeInvoke(() => labelCreateStatus.Text = nextExecutionMessage));
            return results;
        }

        

        #endregion

        #region . Click Event Handling .

        // Save Template
        private void Click_Save_configuration(object sender, RoutedEventArgs e)
        {
            
            // Save handler. It runs ValidateProfile first; if that returns messages, they are
            // joined, shown and logged, and nothing is saved. Otherwise the secure settings XML
            // under serverPath is rebuilt from SecureSettings() and written encrypted with
            // GetCryptoKey(). The App settings are then reloaded, the template expander is
            // collapsed, and a success message names the selected template.
            UsageLogger logger = new UsageLogger("Save_Template");
            ArrayList validation = ValidateProfile();
            bool flagValidation = false;
            string message = "";


            if (validation.Count > 0)
            {
                // Messages are joined with no separator, so each one must carry its own spacing or
                // line break. For example, "A." and "B." give "A.B.".
                for (int i = 0; i < validation.Count; i++)
                {
                    if (i == 0)
                    {
                        message = (string)validation[i];
                    }
                    else
                    {
                        message = message + (string)validation[i];
                    }
                }
                this.SafeInvoke(() => UIHelper.ShowMessage(message));
                logger.logit(LogLevel.ERROR, message, this);
                logger.logit(LogLevel.ERROR, "Validation failed", this);
                flagValidation = true;
            }
            if (flagValidation == false)
            {
                string template = this.SafeFetch<string>(() => comboBoxTemplateSelection.Text);
                // create neuvetic Dir
                String neuveticDir = Path.Combine(serverPath, Constants.CONFIG_Security);
                // The file path is serverPath, then Constants.CONFIG_Security, then
                // Constants.SECURE_XML_File. Path.Combine throws ArgumentNullException while
                // serverPath is null.
                String xmlConfigPath = Path.Combine(neuveticDir, Constants.SECURE_XML_File);
                // Reading and writing both use GetCryptoKey(). A file written with one key cannot
                // be read back with a different one.
                SecuredSettings set = XmlUtil.DeserializeSecureObject(new SecuredSettings(), xmlConfigPath, GetCryptoKey());
                // SecureSettings() builds the whole document and SerializeSecureXml writes it to
                // xmlConfigPath, so the file ends up holding exactly what that method builds.
                XmlDocument doc = SecureSettings();
                XmlUtil.SerializeSecureXml(doc, xmlConfigPath, GetCryptoKey());
                (Application.Current as App).Settings = XmlUtil.DeserializeObject((Application.Current as App).Settings);
                // App.Settings is reloaded before the expander collapses and the confirmation
                // appears, so the message comes after the reload has finished.
                CollapseTemplateExpender();
                logger.logit(LogLevel.INFO, "Template Configuration  successfully saved at " + XmlConfigPath, this);
                UIHelper.ShowMessage(String.Format("Template {0} configuration successfully saved.", this.SafeFetch<string>(() => comboBoxTemplateSelection.Text)));
            }
        }

        #region Login

        // Authentication Using Exchange
        private bool LoginUsingExchangeUserPswd(string domain, string username, string password, Uri exchangeURI)
        {
            return true;
        }

        private AuthenticationAccess AuthenticateUser()
        {
            return new AuthenticationAccess();
        }

        #endregion

        #region UI Close Event 1
        //Cancel button
        public void Cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            // Cancel minimises the window and closes the progress console; the window itself stays
            // open. The empty catch swallows any exception, so a logging failure ends the handler
            // silently.
            try
            {
                UsageLogger logger = new UsageLogger("Window_Cancel(Butoon_Click)");

                if (logger.ActivityLogEnabled == true)
                {
                    logger.logit(LogLevel.INFO, "@CancelButton Clicked]", this);
                }

                this.WindowState = System.Windows.WindowState.Minimized;

                CloseConsoleWindow();

                return;
            }
            catch
            {

            }
        }

        //Close buttton
        public void Close_Button_Click(object sender, RoutedEventArgs e)
        {
            // Close calls Window_Closing directly with a null sender and null event args, so that
            // handler must not read either argument on this path. Exceptions are swallowed here.
            try
            {
                UsageLogger logger = new UsageLogger("Window_Close_Click()");

                if (logger.ActivityLogEnabled == true)
                {
                    logger.logit(LogLevel.INFO, "@CancelButton Clicked]", this);
                }

                Window_Closing(null, null);
                return;
            }
            catch
            {

            }
        }
        #endregion

        #region . OLD User AD Sales Force WebEx Exchange Office365 LYnc Custom Script .
        private void MenuItem_ClickCopyADUser(object sender, RoutedEventArgs e)
        {
            try
            {
                UsageLogger logger = new UsageLogger("Copy_AD_User");

                if (logger.ActivityLogEnabled == true)
                {
                    logger.logit(LogLevel.INFO, "[@CopyADUser Clicked]", this);
                }

                Modules module = (Application.Current as App).Modules;

                // Stops only when the AD module is off and reports a LastKnownError. With the
                // module off and no error text, execution continues and the detail window still
                // opens.
                if (module.IsModuleOn(Constants.ADModule) == false)
                {
                    if (module.LastKnownError != null)
                    {
                        UIHelper.ShowMessage(module.LastKnownError);
                        return;
                    }
                }

                // Mouse.SetCursor sets the cursor only for the moment. The finally block restores
                // the arrow on every path, including the early return and a swallowed exception.
                Mouse.SetCursor(Cursors.Wait);

                // Display Module
                ZNAD.DetailWindow details = new ZNAD.DetailWindow("");
                // Show is modeless, so the handler returns at once and the finally block resets
                // the cursor while the detail window is still open.
                details.Show();
                return;

            }
            catch
            {

            }
            finally
            {
                // Reset Cursor
                Mouse.SetCursor(Cursors.Arrow);

            }
        }

        private void MenuItem_ClickCustomMacroMappings(object sender, RoutedEventArgs e)
        {
            try
            {
                AdvancedReplacementMacroWindow advancedObj = new AdvancedReplacementMacroWindow();
                // ShowDialog blocks until the macro window closes, so LoadCustomMacro reloads the
                // custom macros only after the user has finished editing them.
                advancedObj.ShowDialog();
                UsageLogger logger = new UsageLogger("@MenuItem_ClickCustomMacroMappings");
                MacroUtil.LoadCustomMacro();
            }
            catch
            {

            }
        }

        private void MenuItem_ClickRunAs(object sender, RoutedEventArgs e)
        {
            try
            {
                UsageLogger logger = new UsageLogger("MenuItem_ClickRunAs");

                if (logger.ActivityLogEnabled == true)
                {
                    logger.logit(LogLevel.INFO, "[@MenuItem_ClickRunAs Clicked]", this);
                }

                Mouse.SetCursor(Cursors.Wait);

                // Stops with a message when the process already has administrator rights, so no
                // second copy is launched.
                if (RunningAsAdministrator() == true)
                {
                    UIHelper.ShowMessage("Already running as Administrator");
                    return;
                }

                // The executable path is built from the config directory plus the log folder, and
                // SelvaTor.exe is expected in that folder.
                string logPath = Path.Combine((Application.Current as App).Settings.configDirPath, Constants.LogFolder);
                // A trailing backslash is appended so the executable name can be concatenated onto
                // the folder directly.
                logPath = logPath + "\\";
                // Verb runas with UseShellExecute set to true asks Windows to start the process
                // elevated, which shows the UAC prompt. The runas verb only takes effect when
                // UseShellExecute is true. The config directory is passed as the first argument
                // and the literal runasadmin follows it.
                ProcessStartInfo info = new ProcessStartInfo
                {
                    WorkingDirectory = System.Reflection.Assembly.GetExecutingAssembly().Location,
                    FileName = logPath + "SelvaTor.exe",
                    Arguments = (Application.Current as App).Settings.configDirPath + " runasadmin",
                    Verb = "runas",
                    UseShellExecute = true
                };

                try
                {
                    // If the user declines the elevation prompt, Process.Start throws
                    // Win32Exception, the inner catch swallows it, and this instance keeps
                    // running. Shutdown is reached only after the elevated process has started.
                    Process.Start(info);
                    // Shutdown this process
                    Application.Current.Shutdown();


                }
                catch
                {

                }
                return;

            }
            catch
            {

            }
            finally
            {
                // Reset Cursor
                Mouse.SetCursor(Cursors.Arrow);


            }
        }
        private void ClearAllMenuItem_Checked()
        { 
        }

        // Auto Provisioning -. Schedule Task Service
        private void MenuItem_AutoProvisioning_Click(object sender, RoutedEventArgs e)
        {
        }

        // Data Sync -> Scheduler Task Service
        private void MenuItem_DataSync_Click(object sender, RoutedEventArgs e)
        {
        }
        private void MenuItemCreateScheduleTask_Click(object sender, RoutedEventArgs e)
        {
           
        }
        #endregion 

        
        #endregion

        

        #region . Function .
        /// <summary>
        /// Uses the parent window's height when Parent is a Window, and otherwise the desktop work
        /// area, which excludes the taskbar. GetPreferredWidth below works the same way with
        /// widths.
        /// </summary>
        private float GetPreferredHeight()
        {
            return this.SafeFetch<Window>(()=> this.Parent as Window) != null ? (float)(this.Parent as Window).Height :
                   (float)System.Windows.SystemParameters.WorkArea.Height;
        }

        private float GetPreferredWidth()
        {
            return this.SafeFetch<Window>(() => this.Parent as Window) != null ? (float)(this.Parent as Window).Width :
                   (float)System.Windows.SystemParameters.WorkArea.Width;
        }

        /// <summary>
        /// Each IsCreate helper returns the IsChecked state of one system checkbox through
        /// SafeFetch. .Value throws if that checkbox is indeterminate.
        /// </summary>
        private bool IsCreateAD()
        {
            return this.SafeFetch<bool?>(()=> checkBoxTemplate1ADaccount.IsChecked).Value;
        }

        private bool IsCreateMailbox()
        {
            return this.SafeFetch<bool?>(() =>checkBoxTemplate1ExchangeMailbox.IsChecked).Value;
        }

        private bool IsCreateLync()
        {
            return this.SafeFetch<bool?>(() => checkBoxTemplate1LyncAccount.IsChecked).Value;
        }

        private bool IsCreateScript()
        {
            return this.SafeFetch<bool?>(() => checkBoxRunCustomScript.IsChecked).Value;
        }
        private bool IsCreateOffice365()
        {
            return this.SafeFetch<bool?>(() =>checkBoxTemplate1CreateOffice365Account.IsChecked).Value;
        }

        private bool IsCreateSalesForce()
        {
            return this.SafeFetch<bool?>(() =>checkBoxTemplate1CreateSalesForceAccount.IsChecked).Value;
        }

        private bool IsCreateWebEx()
        {
            return this.SafeFetch<bool?>(()=> checkBoxTemplate1CreateWebExeAccount.IsChecked).Value;
        }

        void MoveMarker()
        {
        }

        #region . UI Expender State Control .

        private void expande_Expanded_or_collaped(object sender, RoutedEventArgs e)
        {
            // The as-cast yields null when the sender is not an Expander, and reading Name would
            // then throw. InitializeComponent wires only the two expanders to this handler.
            string expandername = (sender as Expander).Name;
            // Only expanderEnvoronmentConfig and expanderUserConfig are handled; any other name
            // falls through unchanged. Both branches set the same font weight and foreground, so
            // expanding or collapsing changes only the background and the header.
            switch (expandername)
            {
                case "expanderEnvoronmentConfig":
                    if (expanderEnvoronmentConfig.IsExpanded)
                    {
                        // BrushConverter parses the hex string into a new brush on each expand.
                        // The collapsed state uses the shared Brushes.White instead.
                        expanderEnvoronmentConfig.Background = new BrushConverter().ConvertFrom("#F1FFF2") as SolidColorBrush;
                        expanderEnvoronmentConfig.Header = "New Template Configuration";
                        expanderEnvoronmentConfig.FontWeight = FontWeights.DemiBold;
                        expanderEnvoronmentConfig.Foreground = Brushes.Black;
                        
                    }
                    else
                    {
                        expanderEnvoronmentConfig.Background = Brushes.White;
                        expanderEnvoronmentConfig.Header = "Enviroment Configuration";
                        expanderEnvoronmentConfig.FontWeight = FontWeights.DemiBold;
                        expanderEnvoronmentConfig.Foreground = Brushes.Black;
                        
                    }
                    break;
                
                case "expanderUserConfig":
                    if (expanderUserConfig.IsExpanded)
                    {
                        expanderUserConfig.Background = new BrushConverter().ConvertFrom("#F1FFF2") as SolidColorBrush;
                        expanderUserConfig.Header = "New User Configuration";
                        expanderUserConfig.FontWeight = FontWeights.DemiBold;
                        expanderUserConfig.Foreground = Brushes.Black;

                    }
                    else
                    {
                        expanderUserConfig.Background = Brushes.White;
                        expanderUserConfig.Header = "User Account Configuration";
                        expanderUserConfig.FontWeight = FontWeights.DemiBold;
                        expanderUserConfig.Foreground = Brushes.Black;

                    }
                    break;
            }
        }

        #endregion

        #region . Textchanged Event DomainList .
        // Sets - Shows Azure UPN 
        void ShowAzureSuffixese(object sender, TextChangedEventArgs e)
        {
            
        }
        
        #endregion


        #region enable

        void EnableofficeSettings()
        {
        }

       
        
        #endregion

        #endregion

        #region .Control Event .

        // PreView key up event text box.
        private void textBoxTemplate1UserEMailFormat_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        #endregion

        // Export from Exchange 2010-2013
        public void ExportAndDownloadfromEx()
        {
            Debug.WriteLine("");
        }

        #region . scripting part  .

        #region user AD-script editor  .
        /// <summary>
        /// Rebuilds listOfCombobox from scratch, so repeated calls do not duplicate entries. It
        /// collects 20 combo boxes. AddSelectedControlsToComboBox visits them in this order,
        /// although their names are sorted afterwards.
        /// </summary>
        private void AddListOfComboBox()
        {
            listOfCombobox = new List<ComboBox>();
            listOfCombobox.Add(comboBoxTemplate1Country);
            listOfCombobox.Add(comboBoxTemplate1NisDomain);
            listOfCombobox.Add(comboBoxTemplate1NisGroup);
            listOfCombobox.Add(comboBoxTemplate1ProfilePermission);
            listOfCombobox.Add(comboBoxTemplate1HomeFolderDrive);
            listOfCombobox.Add(comboBoxTemplate1HomeFolderPermission);

            listOfCombobox.Add(comboBoxTemplate1AdUserRdpHomeFolderDrive);

            listOfCombobox.Add(comboBoxTemplate1LyncSipAddressType);

            listOfCombobox.Add(comboBoxTemplate1Office365Mode);



            listOfCombobox.Add(comboBoxSalesForce_AliasFormat);
            listOfCombobox.Add(comboBoxSalesForce_EmailFormat);
            listOfCombobox.Add(comboBoxSalesForce_UsernameFormat);
            listOfCombobox.Add(comboBoxSalesForce_CommunityNicknameFormat);
            listOfCombobox.Add(comboBoxSalesForce_TimeZone);
            listOfCombobox.Add(comboBoxSalesForce_Locale);
            listOfCombobox.Add(comboBoxSalesForce_Language);
            listOfCombobox.Add(comboBoxSalesForce_EmailEncoding);

            listOfCombobox.Add(comboScriptRunAt);
            listOfCombobox.Add(comboScriptItSystems);

            listOfCombobox.Add(comboBoxWebExe_TimeZone);

        }

        /// <summary>
        /// Rejects any key outside the allowed set by marking the event handled, which stops the
        /// key from reaching the text box. A message is shown for each rejected key press.
        /// </summary>
        private void ValidateNumberKeys(object sender, KeyEventArgs e)
        {
            Key nomarlNumberStart = Key.D0;
            Key nomarlNumberEnd = Key.D9;

            Key keypadNumberStart = Key.NumPad0;
            Key keypadNumberEnd = Key.NumPad9;

            // Key.D0 to D9 and Key.NumPad0 to NumPad9 are each contiguous in the WPF Key enum, so
            // each pair of comparisons tests a range. && binds tighter than ||, so each range pair
            // is evaluated as a unit. Example: NumPad5 lies between NumPad0 and NumPad9 and
            // passes, while Tab, Space and the decimal point fall outside the set. Modifier keys
            // are not examined, so Shift with a digit key still passes.
            if (!(e.Key >= nomarlNumberStart && e.Key <= nomarlNumberEnd || e.Key >= keypadNumberStart && e.Key <= keypadNumberEnd || e.Key == Key.Back || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Delete))
            {
                
                UIHelper.ShowMessage("Enter Number Only");
                e.Handled = true;
            }
        }

        /// <summary>
        /// Resets the script control picker. It sets the preview to content, or empties it when
        /// content is null, and collects every visible control from the four control lists. The
        /// names are sorted into the picker's source, and a fresh ScriptControlsIndex is created
        /// with one free slot per name.
        /// </summary>
        private void AddSelectedControlsToComboBox(string content = null)
        {

            // Items is cleared before ItemsSource is assigned below. WPF throws
            // InvalidOperationException when ItemsSource is set while Items still holds entries
            // that were added directly.
            this.SafeInvoke(() => comboBoxScriptControls.Items.Clear());
            if (content == null)
            {
                this.SafeInvoke(() => textBoxScriptPreView.Clear());
            }
            else
            {

                this.SafeInvoke(() => textBoxScriptPreView.Text = content);
            }


            Dictionary<string, Control> dicList = new Dictionary<string, Control>();
            List<string> sortList = new List<string>();

            // Visibility is compared exactly with Visible, so both Hidden and Collapsed controls
            // are left out. Only the control's own property is read, so a control whose parent is
            // collapsed is still included.
            foreach (Control ctrl in listOfCombobox)
            {
                if (this.SafeFetch<Visibility>(() => ctrl.Visibility) == System.Windows.Visibility.Visible)
                {
                    string strName = this.SafeFetch<string>(() => ctrl.Name);
                    // Each visible control is wrapped in the matching ZNBaseControls wrapper and
                    // stored by name. A repeated name makes Add throw and stops the rebuild part
                    // way through.
                    ZNBaseControls.expCOMBO comboObj = new ZNBaseControls.expCOMBO(ctrl);
                    dicList.Add(strName, comboObj);
                    sortList.Add(strName);
                }
            }

            foreach (TextBox ctrl in listOfTextbox)
            {
                if (this.SafeFetch<Visibility>(()=> ctrl.Visibility) == System.Windows.Visibility.Visible)
                {
                    string strName = this.SafeFetch<string>(()=> ctrl.Name);
                    ZNBaseControls.expTextBox textObj = new ZNBaseControls.expTextBox(ctrl);
                    dicList.Add(strName, textObj);
                    sortList.Add(strName);
                }
            }

            foreach (GroupBox ctrl in listOfGroupbox)
            {
                if (this.SafeFetch<Visibility>(() => ctrl.Visibility) == System.Windows.Visibility.Visible)
                {
                    string strName = this.SafeFetch<string>(() => ctrl.Name);
                    ZNBaseControls.expGroupBox groupObj = new ZNBaseControls.expGroupBox(ctrl);
                    dicList.Add(strName, groupObj);
                    sortList.Add(strName);
                }
            }

            foreach (CheckBox ctrl in listOfCheckBox)
            {
                if (this.SafeFetch<Visibility>(()=> ctrl.Visibility) == System.Windows.Visibility.Visible)
                {
                    string strName = this.SafeFetch<string>(()=> ctrl.Name);
                    ZNBaseControls.expCheckBox checkObj = new ZNBaseControls.expCheckBox(ctrl);
                    dicList.Add(strName, checkObj);
                    sortList.Add(strName);
                }
            }

            // assign all combobox item source
            sortList.Sort();
            // List.Sort uses the default culture-sensitive string comparer. For names with mixed
            // case or digits, the order can differ from ordinal order.
            this.SafeInvoke(() => comboBoxScriptControls.ItemsSource = sortList);
            this.SafeInvoke(() => comboBoxScriptControls.DropDownClosed += ScriptDropdownSelected);

            // One pair per sorted name, keyed by its position, with Value 0, which GetNext treats
            // as a free slot. Example: three names give (0,0), (1,0) and (2,0).
            List<KeyValuePair<int, int>> keyVaulePair = new List<KeyValuePair<int, int>>();

            for (int i = 0; i < sortList.Count; i++)
            {
                keyVaulePair.Add(new KeyValuePair<int, int>(i, 0));
            }

            scriptControlObj = new ScriptControlsIndex();

            List<KeyValuePair<int, int>> kyPairOrignal = new List<KeyValuePair<int, int>>();

            // The pairs are copied into a second list before being assigned, so IndexPair does not
            // share the list object that keyVaulePair refers to.
            foreach (KeyValuePair<int, int> kvp in keyVaulePair)
            {
                kyPairOrignal.Add(new KeyValuePair<int, int>(kvp.Key, kvp.Value));
            }
            // IndexPair and IndexNameList line up by position: the pair with key i belongs to
            // sortList[i].
            scriptControlObj.IndexPair = kyPairOrignal;
            scriptControlObj.IndexNameList = sortList;
        }


        /// <summary>
        /// Runs when the control picker's drop-down closes. It looks up the chosen name in
        /// dicGlobalControlList and computes a start position from the control's wrapper kind.
        /// GetNext then finds a free method slot. Control moves to the next drop-down step with a
        /// parameter index that depends on whether a slot was found and whether its method takes
        /// parameters.
        /// </summary>
        private void ScriptDropdownSelected(object sender, EventArgs e)
        {
            // obtainIndex is _ScriptControlsIndex. Only the group-box branch below reads its count
            // from scriptControlObj instead.
            var obtainIndex = _ScriptControlsIndex;
            // SelectedItem is null when the drop-down closes with nothing chosen, and ToString
            // then throws NullReferenceException. A name missing from dicGlobalControlList throws
            // KeyNotFoundException.
            var selectedControl = dicGlobalControlList[(sender as ComboBox).SelectedItem.ToString()];

            string strHexPoint;

            int intLength = 0;

            // The wrapper kinds are tested in this order. A control of none of these kinds leaves
            // intLength at 0, so GetNext starts from 1.
            if (selectedControl is ZNBaseControls.expGroupBox)
            {
                intLength = scriptControlObj.IndexNameList.Count;
            }
            else if (selectedControl is ZNBaseControls.expCOMBO)
            {
                // (count + 1) % 9 is always one digit from 0 to 8, so the leading "0" does not
                // change the parsed value. With 10 pairs, 11 % 9 = 2, "02" parses to 2, and the
                // pre-increment below passes 3 to GetNext. The text-box and check-box branches do
                // the same with 7 and 5.
                strHexPoint = "0" + ((obtainIndex.IndexPair.Count + 1) % 9).ToString();
                intLength = int.Parse(strHexPoint);

            }
            else if (selectedControl is ZNBaseControls.expTextBox)
            {
                strHexPoint = "0" + ((obtainIndex.IndexPair.Count + 1) % 7).ToString();
                intLength = int.Parse(strHexPoint);

            }

            else if (selectedControl is ZNBaseControls.expCheckBox)
            {
                strHexPoint = "0" + ((obtainIndex.IndexPair.Count + 1) % 5).ToString();
                intLength = int.Parse(strHexPoint);
            }

            var next = GetNext(obtainIndex, ++intLength);
            Debug.WriteLine("Next selected value index list " + next);
            // -1 means GetNext found no pair with Value 0. The parameter picker is cleared,
            // _ParameterIndex becomes 1, and MoveNextDropDown gets (1, 1).
            if (next == -1)
            {
                this.SafeInvoke(() => comboBoxScriptMethodParameter.SelectedIndex = -1);
                _ParameterIndex = 1;
                MoveNextDropDown(1, 1);
            }
            else
            {
                // Methods is indexed with the slot number from GetNext, so that number must be a
                // valid index into this control's Methods as well as into IndexPair.
                var utilReflection = selectedControl.Methods[next].GetParameters();
                this.SafeInvoke(() => comboBoxScriptMethodParameter.SelectedIndex = -1);

                // A method with parameters sets _ParameterIndex to 0, and one without sets it to
                // 2; both then continue with MoveNextDropDown(1, 2).
                if (utilReflection.Length > 0)
                {
                    _ParameterIndex = 0;
                    MoveNextDropDown(1, 2);
                }
                else
                {
                    _ParameterIndex = 2;
                    MoveNextDropDown(1, 2);
                }
            }
        }

        /// <summary>
        /// Returns the first slot whose pair has Value 0, starting at length % count and
        /// stepping by one with wrap-around. Example: 4 pairs with length 6 tries 2, then 3, 0, 1.
        /// </summary>
        private int GetNext(ScriptControlsIndex obtainIndex, int length)
        {
            var flag = false;

            // With an empty IndexPair the loop body never runs, so -1 is returned and no modulo by
            // zero takes place.
            for (int i = 1; i <= obtainIndex.IndexPair.Count; i++)
            {
                var selection = ((length) % obtainIndex.IndexPair.Count);
                Debug.WriteLine(selection + ": selectedindex ");
                // FirstOrDefault returns a default pair (Key 0, Value 0) when no pair has this
                // key, and that counts as free. A gap in the keys therefore still yields that slot
                // number.
                var kpp = obtainIndex.IndexPair.Where(k => k.Key == selection).FirstOrDefault();
                if (kpp.Value == 0 && flag == false)
                {
                    return selection;
                }
                length = length + 1;
            }

            // Reached only when every slot tried has a non-zero Value.
            return -1;
        }

        #endregion

        #region Account Controller  .
        /// <summary>
        /// Fills comboBoxScriptMethodParameter with the parameters of one method of a wrapped
        /// control. It picks Methods[methodIndex] according to the wrapper's runtime type and lists
        /// each parameter as a name and type pair. A method with no parameters gets a single
        /// none-parameter entry. An unknown wrapper type shows NYI and leaves the picker empty.
        /// </summary>
        private void AddParameterForMethod(Control objectType, int methodIndex)
        {
            object[] argValue = null;

            // ItemsSource is set to null before Items.Clear, because Items cannot be modified
            // while ItemsSource is in use. PopulateComboBox later adds entries to Items directly.
            this.SafeInvoke(() => comboBoxScriptMethodParameter.ItemsSource = null);
            this.SafeInvoke(() => comboBoxScriptMethodParameter.Items.Clear());
            MethodInfo methodObj = null;

            // methodIndex must lie within the wrapper's Methods; an index outside it throws before
            // the null check below.
            if (objectType is ZNBaseControls.expGroupBox)
            {
                methodObj = (objectType as ZNBaseControls.expGroupBox).Methods[methodIndex];
            }
            else if (objectType is ZNBaseControls.expCOMBO)
            {
                methodObj = (objectType as ZNBaseControls.expCOMBO).Methods[methodIndex];
            }
            else if (objectType is ZNBaseControls.expTextBox)
            {
                methodObj = (objectType as ZNBaseControls.expTextBox).Methods[methodIndex];
            }

            else if (objectType is ZNBaseControls.expCheckBox)
            {
                methodObj = (objectType as ZNBaseControls.expCheckBox).Methods[methodIndex];
            }

            if (methodObj == null)
            {
                MessageBox.Show("NYI");
                return;
            }

            var methodParameters = methodObj.GetParameters();

            List<KeyValuePair<string, Type>> listValuePair = new List<KeyValuePair<string, Type>>();

            foreach (var parameter in methodParameters)
            {
                KeyValuePair<string, Type> kvp = new KeyValuePair<string, Type>(parameter.Name, parameter.ParameterType);
                listValuePair.Add(kvp);
            }

            // The none-parameter placeholder is the exact string that PopulateComboBox and
            // ScriptSyntaxValidation compare against, so renaming it in one place only would break
            // both comparisons.
            if (!listValuePair.Any())
            {
                KeyValuePair<string, Type> kvp = new KeyValuePair<string, Type>("none-parameter", typeof(string));
                listValuePair.Add(kvp);
            }

            this.SafeInvoke(() => comboBoxScriptMethodParameter.ItemsSource = null);
            PopulateComboBox(listValuePair, comboBoxScriptMethodParameter);
        }

        #endregion

        #region Acount Controller Properties change input control  .

        /// <summary>
        /// This method populates the values of the "generic" panel
        /// </summary>
        /// <param name="methodParams"></param>
        private void PopulateComboBox(List<KeyValuePair<string, Type>> methodParams, ComboBox comboBox)
        {
            // Adds one text entry per pair to Items, in the given order, and keeps any entries
            // already there. ItemsSource must be null, or the add throws.
            foreach (var parameter in methodParams)
            {
                // this is sumple method for to add string value to combobox.
                string entry = parameter.Key == "none-parameter" ? parameter.Key : parameter.Key + " : " + parameter.Value.Name;

                // Entries read "name : TypeName" using Type.Name, for example "index : Int32",
                // while the placeholder is shown bare. Type.Name omits the namespace and shows
                // generic types with a backtick, such as List`1.
                this.SafeInvoke(() => comboBox.Items.Add(entry));
            }
        }

        #endregion

        #region Verify Methord and Property  .

        private bool syntaxchecking()
        {
            return true;
        }

        #endregion

        #region Preview Handing  .

        private void RemoveToPreviewLast()
        {
        }

        private void UnPreview()
        {
        }

        private void RemoveLast()
        {
        }

        private bool ValidationTriggerEachParmaeter()
        {
            return true;

        }

        /// <summary>
        /// Maps a short CLR type name to its System-qualified form. Matching is case-sensitive, and
        /// only these nine names are known. Any other name, such as Single or UInt32, returns null,
        /// which sends ScriptSyntaxValidation to its default branch.
        /// </summary>
        string getPrimitiveTypeAlias(string s)
        {
            switch (s)
            {
                case "Boolean":
                    return "System.Boolean";
                case "Byte":
                    return "System.Byte";
                case "Char":
                    return "System.Char";
                case "Decimal":
                    return "System.Decimal";
                case "Double":
                    return "System.Double";
                case "Int16":
                    return "System.Int16";
                case "Int32":
                    return "System.Int32";
                case "Int64":
                    return "System.Int64";
                case "String":
                    return "System.String";

                default:
                    return null;
            }
        }
        #endregion



        #region New Script part   .

        /// <summary>
        /// Turns the entries in _tabCustomScriptList into one script line. The first entry supplies
        /// the control, the method and, through its parameter type, the form of the opening. Each
        /// later entry adds one argument chosen by its parameter type. Returns null when the list
        /// is empty; otherwise the text ends with two line breaks.
        /// </summary>
        private string ScriptSyntaxValidation()
        {
            bool syntaxvalid = syntaxchecking();

            if (!syntaxvalid)
            {
                MessageBox.Show("PreView is not a valid");
                return null;
            }
            var listOfScript = new List<ValidString>();

            foreach (ze_LOG logobba in _tabCustomScriptList)
            {
                Debug.WriteLine("La datos ->" + logobba.LogType + "<<>>" + logobba.Message);

                // Each entry's Tag must hold a ValidString, or the cast throws
                // InvalidCastException. A null Tag adds null, which fails at the first property
                // read below if it is the first entry.
                listOfScript.Add((ValidString)logobba.Tag);
            }

            if (listOfScript.Count == 0)
            {
                return null;
            }

            string fileExtension = comboScriptRunAt.Text;

            // Only the first entry supplies the control name, method name, script text and
            // parameter type that shape the opening of the line.
            string controlName = listOfScript[0].ControlName;
            string methodName = listOfScript[0].MethodName;
            string nextObj = listOfScript[0].ScriptText;
            string strParameterType = listOfScript[0].ParameterType;
            string strParameterName = listOfScript[0].ParameterName;

            bool boolString = false;
            bool boolamper = false;
            bool boolDolar = false;
            bool boolHtml = false;
            bool boolBrace = false;
            bool boolBracket = false;
            bool boolpercent = false;
            bool boolexclam = false;
            bool closeParen = false;

            Debug.WriteLine(controlName + methodName + nextObj);

            // whitin {} curly braces scripting 
            string beginString = "$" + controlName;

            // none-method leaves beginString as "$" plus the control name. Otherwise, a first
            // entry whose parameter is none-parameter gives "$", the control, ".", the method and
            // then that entry's ScriptText. The two parameter branches below replace beginString
            // entirely and drop the "$" prefix.
            switch (methodName)
            {
                case "none-method":
                    break;

                default:

                    if (listOfScript[0].ParameterName.Equals("none-parameter"))
                    {
                        beginString = beginString + "." + methodName + nextObj;
                    }
                    else
                    {
                        int callMethodIndex = 1;

                        // A Boolean first parameter opens an unclosed call, "control.method(" plus
                        // a line break. closeParen then makes the closing bracket get added after
                        // the arguments.
                        if (strParameterType == "Boolean")
                        {

                            beginString = controlName + "." + methodName + "(" + Environment.NewLine;
                            closeParen = true;

                        }
                        else
                        {
                            // Any other first parameter type writes the call with an & inside the
                            // brackets. When more entries follow, ",&" is appended before their
                            // arguments.
                            beginString = controlName + "." + methodName + "(&)" + Environment.NewLine;
                            if (listOfScript.Count > 1)
                            {
                                beginString = beginString + "," + "&";
                            }
                        }


                    }
                    break;
            }

            int parameterIndex = 1;

            // Add Parameter List
            if (listOfScript.Count > 1)
            {
                // Later entries are appended in list order. Boolean and Int32 entries named Index
                // become $OutputTextBox.Text, and other Boolean and Int32 entries use their
                // parameter name. String entries add & and set boolamper. Any other type shows a
                // message and adds nothing, but the comma step below still runs.
                for (int i = 1; i < listOfScript.Count; i++)
                {
                    ValidString objValidString = listOfScript[i];

                    string parameterType = objValidString.ParameterType;
                    string parameterName = objValidString.ParameterName;

                    switch (getPrimitiveTypeAlias(parameterType))
                    {
                        case "System.Boolean":
                            if (parameterName == "Index")
                            {
                                beginString = beginString + "$OutputTextBox.Text";
                            }
                            else
                            {
                                beginString = beginString + parameterName;
                            }
                            break;

                        case "System.Int32":
                            if (parameterName == "Index")
                            {
                                beginString = beginString + "$OutputTextBox.Text";
                            }
                            else
                            {
                                beginString = beginString + parameterName;
                            }
                            break;

                        case "System.String":
                            beginString = beginString + "&";
                            boolamper = true;
                            break;

                        default:
                            MessageBox.Show("NC - need a attention");
                            break;
                    }

                    // parameterIndex is one ahead of i after this increment, so a comma follows
                    // every later entry except the last. With three entries: after i = 1 it is 2,
                    // which is less than 3, so a comma is added; after i = 2 it is 3, so none is
                    // added.
                    parameterIndex = parameterIndex + 1;

                    if (parameterIndex < listOfScript.Count)
                    {
                        beginString = beginString + ",";
                    }

                }
            }

            // Worked case: control c, method M, a Boolean first parameter and a second entry of
            // type Int32 named Index give "c.M(", a line break, "$OutputTextBox.Text", ")" and
            // then two line breaks.
            if (closeParen)
            {
                beginString = beginString + ")";
            }

            // boolamper is the only flag set above. Both its branch and the final else append two
            // line breaks, so every assembled line ends with them.
            if (boolString)
            {
                beginString = beginString + ";" + Environment.NewLine + Environment.NewLine;
            }
            else if (boolamper)
            {
                beginString = beginString + Environment.NewLine + Environment.NewLine;
            }
            else if (boolDolar)
            {

            }
            else if (boolHtml)
            {

            }
            else if (boolBrace)
            {

            }
            else if (boolBracket)
            {

            }
            else if (boolpercent)
            {

            }
            else if (boolexclam)
            {

            }
            else
            {
                beginString = beginString + Environment.NewLine + Environment.NewLine;
            }

            string finalstring = null;

            if (beginString == "$templatego." || beginString == "$")
            {

            }
            else
            {
                finalstring = beginString;
            }

            return finalstring;
        }

        #endregion 






        #endregion

        #endregion

        #region . Layout .

        /// <summary>
        /// Builds a control and sets its Name. Every field below passes nameof(field), so renaming
        /// a field renames its element too. FrameworkElement.Name throws ArgumentException for
        /// strings that are not valid identifiers, which nameof never produces.
        /// </summary>
        private static T Create<T>(string name) where T : FrameworkElement, new()
        {
            T element = new T();
            element.Name = name;
            return element;
        }

        /// <summary>
        /// Subscribes the handler before adding the item, so the item is already live when it joins
        /// menu1. Calling this twice with the same item subscribes the handler twice.
        /// </summary>
        private void AddMenuItem(MenuItem item, RoutedEventHandler click)
        {
            item.Click += click;
            menu1.Items.Add(item);
        }

        /// <summary>
        /// Created with default settings, in which WorkerReportsProgress and
        /// WorkerSupportsCancellation are false. ProgressChanged can only be raised once
        /// WorkerReportsProgress is turned on, because ReportProgress throws while it is false.
        /// </summary>
        private BackgroundWorker backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// The controls are created in code by Create, one per field, each with Name equal to its
        /// field name. Field initializers run in declaration order before any constructor body, so
        /// every control exists by the time InitializeComponent attaches handlers.
        /// </summary>
        internal Menu menu1 = Create<Menu>(nameof(menu1));
        internal MenuItem MenuItemUICustomizations = Create<MenuItem>(nameof(MenuItemUICustomizations));
        internal MenuItem menuitemabout = Create<MenuItem>(nameof(menuitemabout));
        internal MenuItem menuitemLicense = Create<MenuItem>(nameof(menuitemLicense));
        internal MenuItem OperatingInstructions = Create<MenuItem>(nameof(OperatingInstructions));
        internal ProgressBar progressBar1 = Create<ProgressBar>(nameof(progressBar1));
        internal Button buttonTemplateAdd = Create<Button>(nameof(buttonTemplateAdd));
        internal Button buttonTemplateRemove = Create<Button>(nameof(buttonTemplateRemove));
        internal Button buttonTemplateRename = Create<Button>(nameof(buttonTemplateRename));
        internal Button buttonTemplateDuplicate = Create<Button>(nameof(buttonTemplateDuplicate));
        /// <summary>
        /// Its Text is the template name that the save handler puts into its confirmation message.
        /// </summary>
        internal ComboBox comboBoxTemplateSelection = Create<ComboBox>(nameof(comboBoxTemplateSelection));
        internal Button buttonTemplateSearch = Create<Button>(nameof(buttonTemplateSearch));
        internal Button buttonSaveTemplate = Create<Button>(nameof(buttonSaveTemplate));
        internal Button buttonEditMacro = Create<Button>(nameof(buttonEditMacro));
        internal Grid backgroundGridFX = Create<Grid>(nameof(backgroundGridFX));
        internal StatusBar statusBar1 = Create<StatusBar>(nameof(statusBar1));
        internal StatusBarItem StatusBarItem1 = Create<StatusBarItem>(nameof(StatusBarItem1));
        internal Button buttonCopyResults = Create<Button>(nameof(buttonCopyResults));
        internal Button buttonShowProgress = Create<Button>(nameof(buttonShowProgress));
        internal StackPanel topParentPanel = Create<StackPanel>(nameof(topParentPanel));
        internal Grid gridAllFields = Create<Grid>(nameof(gridAllFields));
        internal Expander expanderEnvoronmentConfig = Create<Expander>(nameof(expanderEnvoronmentConfig));
        internal TabControl tabControlTemplateEnv = Create<TabControl>(nameof(tabControlTemplateEnv));
        internal TabItem tabItemEnvAd = Create<TabItem>(nameof(tabItemEnvAd));
        internal TabControl tabControl4 = Create<TabControl>(nameof(tabControl4));
        internal TabItem tabItem7 = Create<TabItem>(nameof(tabItem7));
        internal Grid grdADBasic = Create<Grid>(nameof(grdADBasic));
        internal TextBlock textBlockTemplate1ADDomain = Create<TextBlock>(nameof(textBlockTemplate1ADDomain));
        /// <summary>
        /// CheckAdConnectivity reads this box: an empty domain name is reported and stops the AD
        /// check.
        /// </summary>
        internal TextBox textBoxTemplate1ADDomain = Create<TextBox>(nameof(textBoxTemplate1ADDomain));
        internal Button buttonTemplate1ADDomainLookup = Create<Button>(nameof(buttonTemplate1ADDomainLookup));
        internal TextBlock textBlockTemplate1EnvironmentConfigNewUsersADOU = Create<TextBlock>(nameof(textBlockTemplate1EnvironmentConfigNewUsersADOU));
        internal TextBox textBoxTemplate1EnvironmentConfigADOU = Create<TextBox>(nameof(textBoxTemplate1EnvironmentConfigADOU));
        internal Button buttonTemplate1EnvironmentConfigADOULookup = Create<Button>(nameof(buttonTemplate1EnvironmentConfigADOULookup));
        internal Button buttonTemplate1EnvironmentConfigADOULov = Create<Button>(nameof(buttonTemplate1EnvironmentConfigADOULov));
        internal TextBlock textBlockTemplate1ADUPNSuffix = Create<TextBlock>(nameof(textBlockTemplate1ADUPNSuffix));
        internal TextBox textBoxTemplate1ADUPNSuffix = Create<TextBox>(nameof(textBoxTemplate1ADUPNSuffix));
        internal Button buttonTemplate1ADUPNSuffixLookup = Create<Button>(nameof(buttonTemplate1ADUPNSuffixLookup));
        internal TextBlock textBlockTemplate1DefaultPassword = Create<TextBlock>(nameof(textBlockTemplate1DefaultPassword));
        internal Border brddefaultpass = Create<Border>(nameof(brddefaultpass));
        internal PasswordBox textBoxTemplate1DefaultPassword = Create<PasswordBox>(nameof(textBoxTemplate1DefaultPassword));
        internal Button buttonTemplate1GeneratePassword = Create<Button>(nameof(buttonTemplate1GeneratePassword));
        internal CheckBox checkBoxTemplate1MustChangePasswordAtNextLogon = Create<CheckBox>(nameof(checkBoxTemplate1MustChangePasswordAtNextLogon));
        internal Grid grdUsernameFormatMacro = Create<Grid>(nameof(grdUsernameFormatMacro));
        internal TextBlock textBlockTemplate1UserAccountFormat = Create<TextBlock>(nameof(textBlockTemplate1UserAccountFormat));
        internal TextBox textBoxTemplate1UserAccountFormat = Create<TextBox>(nameof(textBoxTemplate1UserAccountFormat));
        internal Button buttonFormatHelp = Create<Button>(nameof(buttonFormatHelp));
        internal TextBlock textBlock12 = Create<TextBlock>(nameof(textBlock12));
        internal TextBox textBoxTemplate1DisplayNameFormat = Create<TextBox>(nameof(textBoxTemplate1DisplayNameFormat));
        internal Button buttonUserAccountDisplayFormatLookup = Create<Button>(nameof(buttonUserAccountDisplayFormatLookup));
        internal TextBlock textBlock29 = Create<TextBlock>(nameof(textBlock29));
        internal TextBox textBoxTemplate1UserCNformat = Create<TextBox>(nameof(textBoxTemplate1UserCNformat));
        internal TextBlock textBlock30 = Create<TextBlock>(nameof(textBlock30));
        internal TextBox textBoxTemplate1UserUPNformat = Create<TextBox>(nameof(textBoxTemplate1UserUPNformat));
        internal Button buttonUserAccountFormatSamAccountNameLookup = Create<Button>(nameof(buttonUserAccountFormatSamAccountNameLookup));
        internal TextBlock textBlock40 = Create<TextBlock>(nameof(textBlock40));
        internal TextBox textBoxTemplate1UserEMailFormat = Create<TextBox>(nameof(textBoxTemplate1UserEMailFormat));
        internal Button buttonUserAccountFormatEmailLookup = Create<Button>(nameof(buttonUserAccountFormatEmailLookup));
        internal TextBlock textBlockProxyFormat = Create<TextBlock>(nameof(textBlockProxyFormat));
        internal TextBox textBoxTemplate1UserProxyformat = Create<TextBox>(nameof(textBoxTemplate1UserProxyformat));
        internal Button buttonUserAccountFormatProxyLookup = Create<Button>(nameof(buttonUserAccountFormatProxyLookup));
        internal Button buttonUserAccountCNFormatLookup = Create<Button>(nameof(buttonUserAccountCNFormatLookup));
        internal Button buttonUserAccountUPNFormatLookup = Create<Button>(nameof(buttonUserAccountUPNFormatLookup));
        internal GroupBox groupBoxDomainController = Create<GroupBox>(nameof(groupBoxDomainController));
        internal Grid grdDomainController = Create<Grid>(nameof(grdDomainController));
        internal RadioButton radioButtonActiveDirectoryDCAutodiscover = Create<RadioButton>(nameof(radioButtonActiveDirectoryDCAutodiscover));
        internal RadioButton radioButtonActiveDirectorySpecifyDC = Create<RadioButton>(nameof(radioButtonActiveDirectorySpecifyDC));
        /// <summary>
        /// CheckAdConnectivity reads this box; when it is empty, the domain controller lookup is
        /// skipped.
        /// </summary>
        internal TextBox textBoxActiveDirectorySpecifyDC = Create<TextBox>(nameof(textBoxActiveDirectorySpecifyDC));
        internal Button buttonActiveDirectorySpecifyDCLookup = Create<Button>(nameof(buttonActiveDirectorySpecifyDCLookup));
        internal TabItem tabItemEnvExchange = Create<TabItem>(nameof(tabItemEnvExchange));
        internal TextBlock textBlocktemplate1exchangeversion = Create<TextBlock>(nameof(textBlocktemplate1exchangeversion));
        internal ComboBox comboBoxTemplate1ExchangeVersion = Create<ComboBox>(nameof(comboBoxTemplate1ExchangeVersion));
        internal TabControl tabControlTemplate1ExchangeVersion = Create<TabControl>(nameof(tabControlTemplate1ExchangeVersion));
        internal TabItem tabItemExchange2007 = Create<TabItem>(nameof(tabItemExchange2007));
        internal Grid grdExchange2007 = Create<Grid>(nameof(grdExchange2007));
        internal TextBlock textBlockTemplate1Exchange2007ManagedFolderPolicy = Create<TextBlock>(nameof(textBlockTemplate1Exchange2007ManagedFolderPolicy));
        internal TextBox textBoxTemplate1Exchange2007ManagedFolderPolicy = Create<TextBox>(nameof(textBoxTemplate1Exchange2007ManagedFolderPolicy));
        internal Button buttonEx2k7Help = Create<Button>(nameof(buttonEx2k7Help));
        internal TextBlock textBlockTemplate1Exchange2007MailboxDatabase = Create<TextBlock>(nameof(textBlockTemplate1Exchange2007MailboxDatabase));
        internal TextBox textBoxTemplate1Exchange2007MailboxDatabase = Create<TextBox>(nameof(textBoxTemplate1Exchange2007MailboxDatabase));
        internal TextBlock textBlockTemplate1Exchange2007ActiveSyncPolicy = Create<TextBlock>(nameof(textBlockTemplate1Exchange2007ActiveSyncPolicy));
        internal TextBox textBoxTemplate1Exchange2007ActiveSyncPolicy = Create<TextBox>(nameof(textBoxTemplate1Exchange2007ActiveSyncPolicy));
        internal Button buttonEx2k7ExampleHelp = Create<Button>(nameof(buttonEx2k7ExampleHelp));
        internal TabItem tabItemExchange2010 = Create<TabItem>(nameof(tabItemExchange2010));
        internal Grid grdExchange2013 = Create<Grid>(nameof(grdExchange2013));
        internal Grid grdexc1 = Create<Grid>(nameof(grdexc1));
        internal TextBlock textBlockTemplate1Exchange2010server = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010server));
        internal TextBox textBoxTemplate1Exchange2010server = Create<TextBox>(nameof(textBoxTemplate1Exchange2010server));
        internal Button buttonTemplate1Exchange2010serverLookup = Create<Button>(nameof(buttonTemplate1Exchange2010serverLookup));
        internal TextBlock textBlockTemplate1Exchange2010MailboxDatabase = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010MailboxDatabase));
        internal TextBox textBoxTemplate1Exchange2010MailboxDatabase = Create<TextBox>(nameof(textBoxTemplate1Exchange2010MailboxDatabase));
        internal Button buttonTemplate1Exchange2010MailboxDatabaseLookup = Create<Button>(nameof(buttonTemplate1Exchange2010MailboxDatabaseLookup));
        internal TextBlock textBlockTemplate1Exchange2010OwaPolicy = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010OwaPolicy));
        internal TextBox textBoxTemplate1Exchange2010OwaPolicy = Create<TextBox>(nameof(textBoxTemplate1Exchange2010OwaPolicy));
        internal Button buttonTemplate1Exchange2010OwaPolicyLookup = Create<Button>(nameof(buttonTemplate1Exchange2010OwaPolicyLookup));
        internal Grid grdexc2 = Create<Grid>(nameof(grdexc2));
        internal TextBlock textBlockTemplate1Exchange2010ArchiveDatabase = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010ArchiveDatabase));
        internal TextBox textBoxTemplate1Exchange2010ArchiveDatabase = Create<TextBox>(nameof(textBoxTemplate1Exchange2010ArchiveDatabase));
        internal Button buttonTemplate1Exchange2010ArchiveDatabaseLookup = Create<Button>(nameof(buttonTemplate1Exchange2010ArchiveDatabaseLookup));
        internal TextBlock textBlockTemplate1Exchange2010RetentionPolicy = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010RetentionPolicy));
        internal TextBox textBoxTemplate1Exchange2010RetentionPolicy = Create<TextBox>(nameof(textBoxTemplate1Exchange2010RetentionPolicy));
        internal Button buttonTemplate1Exchange2010RetentionPolicyLookup = Create<Button>(nameof(buttonTemplate1Exchange2010RetentionPolicyLookup));
        internal Grid grdexc3 = Create<Grid>(nameof(grdexc3));
        internal TextBlock textBlockTemplate1Exchange2010ActiveSyncPolicy = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010ActiveSyncPolicy));
        internal TextBox textBoxTemplate1Exchange2010ActiveSyncPolicy = Create<TextBox>(nameof(textBoxTemplate1Exchange2010ActiveSyncPolicy));
        internal Button buttonTemplate1Exchange2010ActiveSyncPolicyLookup = Create<Button>(nameof(buttonTemplate1Exchange2010ActiveSyncPolicyLookup));
        internal TextBlock textBlockTemplate1Exchange2010ManagedFolderPolicy = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010ManagedFolderPolicy));
        internal TextBox textBoxTemplate1Exchange2010ManagedFolderPolicy = Create<TextBox>(nameof(textBoxTemplate1Exchange2010ManagedFolderPolicy));
        internal Button buttonTemplate1Exchange2010ManagedFolderPolicyLookup = Create<Button>(nameof(buttonTemplate1Exchange2010ManagedFolderPolicyLookup));
        internal TextBlock textBlockTemplate1Exchange2010AddressBookPolicy = Create<TextBlock>(nameof(textBlockTemplate1Exchange2010AddressBookPolicy));
        internal TextBox textBoxTemplate1Exchange2010AddressBookPolicy = Create<TextBox>(nameof(textBoxTemplate1Exchange2010AddressBookPolicy));
        internal Button buttonTemplate1Exchange2010AddressBookPolicyLookup = Create<Button>(nameof(buttonTemplate1Exchange2010AddressBookPolicyLookup));
        internal TabItem tabItemEnvLync = Create<TabItem>(nameof(tabItemEnvLync));
        internal Grid grdLyncL = Create<Grid>(nameof(grdLyncL));
        internal TextBlock textBlockTemplate1LyncFEServer = Create<TextBlock>(nameof(textBlockTemplate1LyncFEServer));
        internal TextBox textBoxTemplate1Lync2010FEServer = Create<TextBox>(nameof(textBoxTemplate1Lync2010FEServer));
        internal Button buttonTemplate1Lync2010FEServerLookup = Create<Button>(nameof(buttonTemplate1Lync2010FEServerLookup));
        internal TextBlock textBlockTemplate1Lync2010ConferencingPolicy = Create<TextBlock>(nameof(textBlockTemplate1Lync2010ConferencingPolicy));
        internal TextBox textBox1Template1Lync2010ConferencingPolicy = Create<TextBox>(nameof(textBox1Template1Lync2010ConferencingPolicy));
        internal Button buttonTemplate1Lync2010ConferencingPolicyLookup = Create<Button>(nameof(buttonTemplate1Lync2010ConferencingPolicyLookup));
        internal TextBox textBoxTemplate1Lync2010ExternalAccessPolicy = Create<TextBox>(nameof(textBoxTemplate1Lync2010ExternalAccessPolicy));
        internal TextBlock textBlockTemplate1LyncExternalAccessPolicy = Create<TextBlock>(nameof(textBlockTemplate1LyncExternalAccessPolicy));
        internal Button buttonTemplate1Lync2010ExternalAccessPolicyLookup = Create<Button>(nameof(buttonTemplate1Lync2010ExternalAccessPolicyLookup));
        internal TextBlock textBlockTemplate1Telephony = Create<TextBlock>(nameof(textBlockTemplate1Telephony));
        internal ComboBox comboBoxTemplate1LyncTelephony = Create<ComboBox>(nameof(comboBoxTemplate1LyncTelephony));
        internal Grid grdLyncR = Create<Grid>(nameof(grdLyncR));
        internal TextBlock textBlockTemplate1Lync2010RegistrarPool = Create<TextBlock>(nameof(textBlockTemplate1Lync2010RegistrarPool));
        internal TextBox textBoxTemplate1Lync2010RegistrarPool = Create<TextBox>(nameof(textBoxTemplate1Lync2010RegistrarPool));
        internal Button buttonTemplate1Lync2010RegistrarPoolLookup = Create<Button>(nameof(buttonTemplate1Lync2010RegistrarPoolLookup));
        internal TextBlock textBlockTemplate1Lync2010SipDomain = Create<TextBlock>(nameof(textBlockTemplate1Lync2010SipDomain));
        internal TextBox textBoxTemplate1Lync2010SipDomain = Create<TextBox>(nameof(textBoxTemplate1Lync2010SipDomain));
        internal Button buttonTemplate1Lync2010SipDomainLookup = Create<Button>(nameof(buttonTemplate1Lync2010SipDomainLookup));
        internal TextBlock textBlockTemplate1EnvLyncSIPAddress = Create<TextBlock>(nameof(textBlockTemplate1EnvLyncSIPAddress));
        internal TextBox textBoxTemplate1SIPAddress = Create<TextBox>(nameof(textBoxTemplate1SIPAddress));
        internal TextBlock textBlockTemplate1LyncSIPAddressType = Create<TextBlock>(nameof(textBlockTemplate1LyncSIPAddressType));
        internal ComboBox comboBoxTemplate1LyncSipAddressType = Create<ComboBox>(nameof(comboBoxTemplate1LyncSipAddressType));
        internal TabItem tabItemEnvCustomScript = Create<TabItem>(nameof(tabItemEnvCustomScript));
        internal TabItem tabItemEnvOffice365 = Create<TabItem>(nameof(tabItemEnvOffice365));
        internal TabControl tabControlOfficeEnvConfig = Create<TabControl>(nameof(tabControlOfficeEnvConfig));
        internal TabItem tabItemOffice36Account = Create<TabItem>(nameof(tabItemOffice36Account));
        internal Grid grdoffice365Account = Create<Grid>(nameof(grdoffice365Account));
        internal TextBlock textBlock9 = Create<TextBlock>(nameof(textBlock9));
        internal TextBox textBoxTemplate1Office365UPNSuffix = Create<TextBox>(nameof(textBoxTemplate1Office365UPNSuffix));
        internal Button buttonTemplate1Office365UPNSuffixLookup = Create<Button>(nameof(buttonTemplate1Office365UPNSuffixLookup));
        internal TextBlock textBlockOffice365Mode = Create<TextBlock>(nameof(textBlockOffice365Mode));
        internal ComboBox comboBoxTemplate1Office365Mode = Create<ComboBox>(nameof(comboBoxTemplate1Office365Mode));
        internal TextBlock textBlockOffice365AzureEnvironment = Create<TextBlock>(nameof(textBlockOffice365AzureEnvironment));
        internal ComboBox comboBoxTemplate1Office365AzureEnvironment = Create<ComboBox>(nameof(comboBoxTemplate1Office365AzureEnvironment));
        internal TextBlock textBlockAdminConsent = Create<TextBlock>(nameof(textBlockAdminConsent));
        internal Button buttonTemplate1Office365OAuth = Create<Button>(nameof(buttonTemplate1Office365OAuth));
        internal CheckBox checkBoxCloudOnly = Create<CheckBox>(nameof(checkBoxCloudOnly));
        internal TabItem tabItemOffice36Macro = Create<TabItem>(nameof(tabItemOffice36Macro));
        internal Grid grdOffice365UsernameFormatMacro = Create<Grid>(nameof(grdOffice365UsernameFormatMacro));
        internal TextBlock textBlockTemplate1Office365UserAccountFormat = Create<TextBlock>(nameof(textBlockTemplate1Office365UserAccountFormat));
        internal TextBox textBoxTemplate1Office365UserAccountFormat = Create<TextBox>(nameof(textBoxTemplate1Office365UserAccountFormat));
        internal Button buttonTemplate1Office365UpnLookup = Create<Button>(nameof(buttonTemplate1Office365UpnLookup));
        internal Button buttonOffice365FormatHelp = Create<Button>(nameof(buttonOffice365FormatHelp));
        internal TextBlock textBlockoffice36540 = Create<TextBlock>(nameof(textBlockoffice36540));
        internal TextBox textBoxTemplate1Office365UserEMailFormat = Create<TextBox>(nameof(textBoxTemplate1Office365UserEMailFormat));
        internal Button buttonOffice365UserAccountFormatEmailLookup = Create<Button>(nameof(buttonOffice365UserAccountFormatEmailLookup));
        internal TextBlock textBlockOffice365DisplayName = Create<TextBlock>(nameof(textBlockOffice365DisplayName));
        internal TextBox textBoxTemplate1Office365DisplayNameFormat = Create<TextBox>(nameof(textBoxTemplate1Office365DisplayNameFormat));
        internal Button buttonUserAccountOffice365DisplayFormatLookup = Create<Button>(nameof(buttonUserAccountOffice365DisplayFormatLookup));
        internal TextBlock textBlockOffice36512 = Create<TextBlock>(nameof(textBlockOffice36512));
        internal TextBox textBoxTemplate1Office365RemoteRoutingAddressFormat = Create<TextBox>(nameof(textBoxTemplate1Office365RemoteRoutingAddressFormat));
        internal Button buttonTemplate1Office365RemoteAddressLookup = Create<Button>(nameof(buttonTemplate1Office365RemoteAddressLookup));
        internal TabItem tabItemEnvSaleForce = Create<TabItem>(nameof(tabItemEnvSaleForce));
        internal Grid grdSalesForce = Create<Grid>(nameof(grdSalesForce));
        internal TextBlock t1extBlock2 = Create<TextBlock>(nameof(t1extBlock2));
        internal TextBlock textB1lockSalesForce_AdminUserName = Create<TextBlock>(nameof(textB1lockSalesForce_AdminUserName));
        internal TextBox textBoxSalesForce_AdminUserName = Create<TextBox>(nameof(textBoxSalesForce_AdminUserName));
        internal TextBlock text1BlockSalesForce_AdminPassword = Create<TextBlock>(nameof(text1BlockSalesForce_AdminPassword));
        internal Border brdsalesforceadminpassword = Create<Border>(nameof(brdsalesforceadminpassword));
        internal PasswordBox PasswordBoxSalesForce_AdminPassword = Create<PasswordBox>(nameof(PasswordBoxSalesForce_AdminPassword));
        internal TextBlock textB1lockSalesForce_AdminSecurityToken = Create<TextBlock>(nameof(textB1lockSalesForce_AdminSecurityToken));
        internal TextBox textBoxSalesForce_AdminSecurityToken = Create<TextBox>(nameof(textBoxSalesForce_AdminSecurityToken));
        internal TextBlock textBlo1ck5 = Create<TextBlock>(nameof(textBlo1ck5));
        internal TextBlock te1xtBlock6 = Create<TextBlock>(nameof(te1xtBlock6));
        internal TextBlock textBl1ock7 = Create<TextBlock>(nameof(textBl1ock7));
        internal TextBlock textBlock27 = Create<TextBlock>(nameof(textBlock27));
        internal TabItem tabItemEnvWebEx = Create<TabItem>(nameof(tabItemEnvWebEx));
        internal Grid grdWebEx = Create<Grid>(nameof(grdWebEx));
        internal TextBox txtDomainName = Create<TextBox>(nameof(txtDomainName));
        internal TextBox txtSiteId = Create<TextBox>(nameof(txtSiteId));
        internal TextBox txtWebExId = Create<TextBox>(nameof(txtWebExId));
        internal Border brdpasswordwebex = Create<Border>(nameof(brdpasswordwebex));
        internal PasswordBox txtPassword = Create<PasswordBox>(nameof(txtPassword));
        internal TextBlock DomainPasswordValidation = Create<TextBlock>(nameof(DomainPasswordValidation));
        internal TextBlock lblSessionType = Create<TextBlock>(nameof(lblSessionType));
        internal MultiSelectComboBox.MultiSelectComboBox cmbSessionType = Create<MultiSelectComboBox.MultiSelectComboBox>(nameof(cmbSessionType));
        internal TextBlock MultiSelectComboBoxValidation = Create<TextBlock>(nameof(MultiSelectComboBoxValidation));
        internal Grid grdWebEx1 = Create<Grid>(nameof(grdWebEx1));
        internal Button btnRefreshSesstionType = Create<Button>(nameof(btnRefreshSesstionType));
        internal Expander expanderUserConfig = Create<Expander>(nameof(expanderUserConfig));
        internal TabControl tabControl3TemplateUserConfig = Create<TabControl>(nameof(tabControl3TemplateUserConfig));
        internal TabItem tabItemUserAd = Create<TabItem>(nameof(tabItemUserAd));
        internal Grid grid5 = Create<Grid>(nameof(grid5));
        internal TabControl tabControlAd = Create<TabControl>(nameof(tabControlAd));
        internal TabItem tabItem5 = Create<TabItem>(nameof(tabItem5));
        internal Grid grdADTab1 = Create<Grid>(nameof(grdADTab1));
        internal TextBlock textBlockTemplate1Office = Create<TextBlock>(nameof(textBlockTemplate1Office));
        internal TextBox textBoxTemplate1Office = Create<TextBox>(nameof(textBoxTemplate1Office));
        internal Button buttonTemplate1OfficeLookup = Create<Button>(nameof(buttonTemplate1OfficeLookup));
        internal Button buttonTemplate1OfficeLovs = Create<Button>(nameof(buttonTemplate1OfficeLovs));
        internal TextBlock textBlockTemplate1Street = Create<TextBlock>(nameof(textBlockTemplate1Street));
        internal TextBox textBoxTemplate1Street = Create<TextBox>(nameof(textBoxTemplate1Street));
        internal TextBlock textBlockTemplate1City = Create<TextBlock>(nameof(textBlockTemplate1City));
        internal TextBox textBoxTemplate1City = Create<TextBox>(nameof(textBoxTemplate1City));
        internal TextBlock textBlockTemplate1State = Create<TextBlock>(nameof(textBlockTemplate1State));
        internal TextBox textBoxTemplate1State = Create<TextBox>(nameof(textBoxTemplate1State));
        internal TextBlock textBlockTemplate1Zip = Create<TextBlock>(nameof(textBlockTemplate1Zip));
        internal TextBox textBoxTemplate1ZipCode = Create<TextBox>(nameof(textBoxTemplate1ZipCode));
        internal TextBlock textBlockTemplate1Country = Create<TextBlock>(nameof(textBlockTemplate1Country));
        internal ComboBox comboBoxTemplate1Country = Create<ComboBox>(nameof(comboBoxTemplate1Country));
        internal TextBlock textBlockTemplate1Fax = Create<TextBlock>(nameof(textBlockTemplate1Fax));
        internal TextBox textBoxTemplate1Fax = Create<TextBox>(nameof(textBoxTemplate1Fax));
        internal TextBlock textBlockTemplate1IPphone = Create<TextBlock>(nameof(textBlockTemplate1IPphone));
        internal TextBox textBoxTemplate1IPphone = Create<TextBox>(nameof(textBoxTemplate1IPphone));
        internal Grid grdADTab2 = Create<Grid>(nameof(grdADTab2));
        internal CheckBox checkBoxTemplate1AccountDisabled = Create<CheckBox>(nameof(checkBoxTemplate1AccountDisabled));
        internal CheckBox checkBoxTemplate1ADPasswordneverexpires = Create<CheckBox>(nameof(checkBoxTemplate1ADPasswordneverexpires));
        internal CheckBox checkBoxTemplate1ADPasswordUserCannotChange = Create<CheckBox>(nameof(checkBoxTemplate1ADPasswordUserCannotChange));
        internal TextBlock textBlockTemplate1Description = Create<TextBlock>(nameof(textBlockTemplate1Description));
        internal TextBox textBoxTemplate1Description = Create<TextBox>(nameof(textBoxTemplate1Description));
        internal TextBlock textBlockTemplate1Company = Create<TextBlock>(nameof(textBlockTemplate1Company));
        internal TextBox textBoxTemplate1Company = Create<TextBox>(nameof(textBoxTemplate1Company));
        internal Button buttonTemplate1CompanyLookup = Create<Button>(nameof(buttonTemplate1CompanyLookup));
        internal Button buttonTemplate1CompanyLovs = Create<Button>(nameof(buttonTemplate1CompanyLovs));
        internal TextBlock textBlock1Department = Create<TextBlock>(nameof(textBlock1Department));
        internal TextBox textBoxTemplate1Department = Create<TextBox>(nameof(textBoxTemplate1Department));
        internal Button buttonTemplate1DepartmentLookup = Create<Button>(nameof(buttonTemplate1DepartmentLookup));
        internal Button buttonTemplate1DepartmenetLovs = Create<Button>(nameof(buttonTemplate1DepartmenetLovs));
        internal TextBlock textBlockTemplate1Manager = Create<TextBlock>(nameof(textBlockTemplate1Manager));
        internal TextBox textBoxTemplate1Manager = Create<TextBox>(nameof(textBoxTemplate1Manager));
        internal Button buttonTemplate1ManagerLookup = Create<Button>(nameof(buttonTemplate1ManagerLookup));
        internal Button buttonTemplate1ManagerLovs = Create<Button>(nameof(buttonTemplate1ManagerLovs));
        internal TextBlock textBlockTemplate1Notes = Create<TextBlock>(nameof(textBlockTemplate1Notes));
        internal TextBox textBoxTemplate1Notes = Create<TextBox>(nameof(textBoxTemplate1Notes));
        internal Grid gridUserConfigAdTab2 = Create<Grid>(nameof(gridUserConfigAdTab2));
        internal GroupBox groupBox2 = Create<GroupBox>(nameof(groupBox2));
        internal Grid grdADTab2UserProfile = Create<Grid>(nameof(grdADTab2UserProfile));
        internal TextBlock textBlockProfilePAth = Create<TextBlock>(nameof(textBlockProfilePAth));
        internal TextBox textBoxTemplate1ADUserProfilePath = Create<TextBox>(nameof(textBoxTemplate1ADUserProfilePath));
        internal TextBlock textBlock25 = Create<TextBlock>(nameof(textBlock25));
        internal TextBox textBoxTemplate1ADUserProfileLogonScript = Create<TextBox>(nameof(textBoxTemplate1ADUserProfileLogonScript));
        internal ComboBox comboBoxTemplate1ProfilePermission = Create<ComboBox>(nameof(comboBoxTemplate1ProfilePermission));
        internal GroupBox groupBoxRemoteAccessPermission3 = Create<GroupBox>(nameof(groupBoxRemoteAccessPermission3));
        internal Grid grdADTab2RemoteAccessPermission = Create<Grid>(nameof(grdADTab2RemoteAccessPermission));
        internal RadioButton radioTemplate1ADRASDenyAccess = Create<RadioButton>(nameof(radioTemplate1ADRASDenyAccess));
        internal RadioButton radioButtonTemplate1ADRASAllowAccess = Create<RadioButton>(nameof(radioButtonTemplate1ADRASAllowAccess));
        internal RadioButton radioButtonTemplate1ADRASThroughPolicy = Create<RadioButton>(nameof(radioButtonTemplate1ADRASThroughPolicy));
        internal GroupBox groupBox4 = Create<GroupBox>(nameof(groupBox4));
        internal StackPanel grdADTab2HomeFolderPath = Create<StackPanel>(nameof(grdADTab2HomeFolderPath));
        internal TextBlock textBlockTemplate1Connect = Create<TextBlock>(nameof(textBlockTemplate1Connect));
        internal ComboBox comboBoxTemplate1HomeFolderDrive = Create<ComboBox>(nameof(comboBoxTemplate1HomeFolderDrive));
        internal TextBlock textBlockTemplate1To = Create<TextBlock>(nameof(textBlockTemplate1To));
        internal TextBox textBoxTemplate1HomeFolderPath = Create<TextBox>(nameof(textBoxTemplate1HomeFolderPath));
        internal Button buttonHomeFolderFormatHelp = Create<Button>(nameof(buttonHomeFolderFormatHelp));
        internal ComboBox comboBoxTemplate1HomeFolderPermission = Create<ComboBox>(nameof(comboBoxTemplate1HomeFolderPermission));
        internal GroupBox groupBox5 = Create<GroupBox>(nameof(groupBox5));
        internal Grid grdADTab2RemoteAccessPermission2 = Create<Grid>(nameof(grdADTab2RemoteAccessPermission2));
        internal TextBlock textBlock34 = Create<TextBlock>(nameof(textBlock34));
        internal RadioButton radioTemplate1ExpiraionOnSetDate = Create<RadioButton>(nameof(radioTemplate1ExpiraionOnSetDate));
        internal DatePicker datePickerActiveDirectoryAccountExpires = Create<DatePicker>(nameof(datePickerActiveDirectoryAccountExpires));
        internal RadioButton radioTemplate1ExpiraionAfterDays = Create<RadioButton>(nameof(radioTemplate1ExpiraionAfterDays));
        internal TextBox textBoxTemplate1ExpirationInDays = Create<TextBox>(nameof(textBoxTemplate1ExpirationInDays));
        internal TextBlock textBlock343 = Create<TextBlock>(nameof(textBlock343));
        internal Grid grdADTab3 = Create<Grid>(nameof(grdADTab3));
        internal TextBlock textBlock19 = Create<TextBlock>(nameof(textBlock19));
        internal TextBox textBoxTemplate1ADdepartmentNumber = Create<TextBox>(nameof(textBoxTemplate1ADdepartmentNumber));
        internal Button buttonTemplate1ADdepartmentNumberLookup = Create<Button>(nameof(buttonTemplate1ADdepartmentNumberLookup));
        internal TextBlock textBlock20 = Create<TextBlock>(nameof(textBlock20));
        internal TextBox textBoxTemplate1ADdivision = Create<TextBox>(nameof(textBoxTemplate1ADdivision));
        internal Button buttonTemplate1ADdivisionLookup = Create<Button>(nameof(buttonTemplate1ADdivisionLookup));
        internal TextBlock textBlock23 = Create<TextBlock>(nameof(textBlock23));
        internal TextBox textBoxTemplate1ADemployeeType = Create<TextBox>(nameof(textBoxTemplate1ADemployeeType));
        internal Button buttonTemplate1ADemployeeTypeLookup = Create<Button>(nameof(buttonTemplate1ADemployeeTypeLookup));
        internal TextBlock textBlock17 = Create<TextBlock>(nameof(textBlock17));
        internal TextBox textBoxTemplate1ADPhotoPath = Create<TextBox>(nameof(textBoxTemplate1ADPhotoPath));
        internal Button buttonTemplate1ADPhotoPath = Create<Button>(nameof(buttonTemplate1ADPhotoPath));
        internal TextBlock textBlock18 = Create<TextBlock>(nameof(textBlock18));
        internal TextBlock textBlock24 = Create<TextBlock>(nameof(textBlock24));
        internal TextBox textBoxTemplate1ADWebpage = Create<TextBox>(nameof(textBoxTemplate1ADWebpage));
        internal TextBlock textBlockRdpProfilePAth = Create<TextBlock>(nameof(textBlockRdpProfilePAth));
        internal TextBox textBoxTemplate1ADUserRdpProfilePath = Create<TextBox>(nameof(textBoxTemplate1ADUserRdpProfilePath));
        internal GroupBox groupBoxRdp1 = Create<GroupBox>(nameof(groupBoxRdp1));
        internal StackPanel grdADTab2RdpFolderPath = Create<StackPanel>(nameof(grdADTab2RdpFolderPath));
        internal TextBlock textBlockTemplate1RdpConnect = Create<TextBlock>(nameof(textBlockTemplate1RdpConnect));
        internal ComboBox comboBoxTemplate1AdUserRdpHomeFolderDrive = Create<ComboBox>(nameof(comboBoxTemplate1AdUserRdpHomeFolderDrive));
        internal TextBlock textBlockTemplate1RdpTo = Create<TextBlock>(nameof(textBlockTemplate1RdpTo));
        internal TextBox textBoxTemplate1AdUserRdpHomeFolderPath = Create<TextBox>(nameof(textBoxTemplate1AdUserRdpHomeFolderPath));
        internal TabItem tabUnixAttributes = Create<TabItem>(nameof(tabUnixAttributes));
        internal Grid grdADUnixAttibutes = Create<Grid>(nameof(grdADUnixAttibutes));
        internal Label textBlockTemplate1111 = Create<Label>(nameof(textBlockTemplate1111));
        internal ComboBox comboBoxTemplate1NisDomain = Create<ComboBox>(nameof(comboBoxTemplate1NisDomain));
        internal Label textBlockTemplate1113 = Create<Label>(nameof(textBlockTemplate1113));
        internal TextBox textBoxTemplate1NisUID = Create<TextBox>(nameof(textBoxTemplate1NisUID));
        internal Label textBlockTemplate1115 = Create<Label>(nameof(textBlockTemplate1115));
        internal TextBox textBoxTemplate1NisLoginShell = Create<TextBox>(nameof(textBoxTemplate1NisLoginShell));
        internal Label textBlockTemplate1116 = Create<Label>(nameof(textBlockTemplate1116));
        internal TextBox textBoxTemplate1NisHomeFolder = Create<TextBox>(nameof(textBoxTemplate1NisHomeFolder));
        internal Label textBlockTemplate1112 = Create<Label>(nameof(textBlockTemplate1112));
        internal ComboBox comboBoxTemplate1NisGroup = Create<ComboBox>(nameof(comboBoxTemplate1NisGroup));
        internal TabItem tabADGroups = Create<TabItem>(nameof(tabADGroups));
        internal StackPanel stkADGroups = Create<StackPanel>(nameof(stkADGroups));
        internal Button buttonTemplate1ADGroups = Create<Button>(nameof(buttonTemplate1ADGroups));
        internal Button buttonCopyUserGroups = Create<Button>(nameof(buttonCopyUserGroups));
        internal ListBox listBoxTemplate1AdSelectedGroups = Create<ListBox>(nameof(listBoxTemplate1AdSelectedGroups));
        internal TabItem tabItemUserConfigADExtensionAttributes = Create<TabItem>(nameof(tabItemUserConfigADExtensionAttributes));
        internal Grid grdExtenstionAttr1 = Create<Grid>(nameof(grdExtenstionAttr1));
        internal TextBox textBoxTemplate1ADExtensionAttribute1 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute1));
        internal TextBox textBoxTemplate1ADExtensionAttribute2 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute2));
        internal TextBox textBoxTemplate1ADExtensionAttribute3 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute3));
        internal TextBox textBoxTemplate1ADExtensionAttribute4 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute4));
        internal TextBox textBoxTemplate1ADExtensionAttribute5 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute5));
        internal TextBox textBoxTemplate1ADExtensionAttribute6 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute6));
        internal TextBox textBoxTemplate1ADExtensionAttribute7 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute7));
        internal TextBox textBoxTemplate1ADExtensionAttribute8 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute8));
        internal Grid grdExtenstionAttr2 = Create<Grid>(nameof(grdExtenstionAttr2));
        internal TextBox textBoxTemplate1ADExtensionAttribute9 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute9));
        internal TextBox textBoxTemplate1ADExtensionAttribute10 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute10));
        internal TextBox textBoxTemplate1ADExtensionAttribute11 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute11));
        internal TextBox textBoxTemplate1ADExtensionAttribute12 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute12));
        internal TextBox textBoxTemplate1ADExtensionAttribute13 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute13));
        internal TextBox textBoxTemplate1ADExtensionAttribute14 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute14));
        internal TextBox textBoxTemplate1ADExtensionAttribute15 = Create<TextBox>(nameof(textBoxTemplate1ADExtensionAttribute15));
        internal TabItem tabItemUserConfigADCustomAttributes = Create<TabItem>(nameof(tabItemUserConfigADCustomAttributes));
        internal Grid gridCustomAttr1 = Create<Grid>(nameof(gridCustomAttr1));
        internal Button buttonAddCustomAttribute = Create<Button>(nameof(buttonAddCustomAttribute));
        internal Button buttonDeleteCustomAttribute = Create<Button>(nameof(buttonDeleteCustomAttribute));
        internal ListView listViewAdCustomAttributes = Create<ListView>(nameof(listViewAdCustomAttributes));
        internal TabItem tabItemUserExchange = Create<TabItem>(nameof(tabItemUserExchange));
        internal TabControl tabControlUserConfigExchange = Create<TabControl>(nameof(tabControlUserConfigExchange));
        internal TabItem tabItemUserConfigExchange = Create<TabItem>(nameof(tabItemUserConfigExchange));
        internal Grid grdGeneral1 = Create<Grid>(nameof(grdGeneral1));
        internal Grid grdGenaralSMTPAddress = Create<Grid>(nameof(grdGenaralSMTPAddress));
        internal TextBlock textBlockTemplate1ExchangeAdditonalSMTP = Create<TextBlock>(nameof(textBlockTemplate1ExchangeAdditonalSMTP));
        internal TextBox textBoxTemplate1ExchangeAdditonalSMTP = Create<TextBox>(nameof(textBoxTemplate1ExchangeAdditonalSMTP));
        internal Button buttonTemplate1ExchangeAdditonalSMTPLookup = Create<Button>(nameof(buttonTemplate1ExchangeAdditonalSMTPLookup));
        internal Grid grdGenaralOverrideSMTPAddress = Create<Grid>(nameof(grdGenaralOverrideSMTPAddress));
        internal TextBlock textBlock26 = Create<TextBlock>(nameof(textBlock26));
        internal TextBox textBoxTemplate1ExchangePrimarySMTP = Create<TextBox>(nameof(textBoxTemplate1ExchangePrimarySMTP));
        internal Button buttonTemplate1ExchangePrimarySMTPLookup = Create<Button>(nameof(buttonTemplate1ExchangePrimarySMTPLookup));
        internal CheckBox checkBoxTemplate1ExchangeHiddenFromGAL = Create<CheckBox>(nameof(checkBoxTemplate1ExchangeHiddenFromGAL));
        internal GroupBox groupBoxTemplate1SendonBehalf = Create<GroupBox>(nameof(groupBoxTemplate1SendonBehalf));
        internal TextBlock textBlockTemplate1Grantthispermissionto = Create<TextBlock>(nameof(textBlockTemplate1Grantthispermissionto));
        internal TextBox textBoxTemplate1GrantThispermission = Create<TextBox>(nameof(textBoxTemplate1GrantThispermission));
        internal Button buttonTemplate1GrantThispermission = Create<Button>(nameof(buttonTemplate1GrantThispermission));
        internal GroupBox groupBoxTemplate1FullAccessPermission = Create<GroupBox>(nameof(groupBoxTemplate1FullAccessPermission));
        internal TextBlock textBlockTemplate1Grantfullpermission = Create<TextBlock>(nameof(textBlockTemplate1Grantfullpermission));
        internal TextBox textBoxTemplate1ExchangeGrantfullaccesspermissionto = Create<TextBox>(nameof(textBoxTemplate1ExchangeGrantfullaccesspermissionto));
        internal Button buttonTemplate1ExchangeGrantfullaccesspermissionto = Create<Button>(nameof(buttonTemplate1ExchangeGrantfullaccesspermissionto));
        internal CheckBox checkBoxTemplate1ExchangeAutoMapping = Create<CheckBox>(nameof(checkBoxTemplate1ExchangeAutoMapping));
        internal GroupBox groupBoxExchangeDeliveryOptions = Create<GroupBox>(nameof(groupBoxExchangeDeliveryOptions));
        internal CheckBox checkBoxTemplate1delivermessagetoboth = Create<CheckBox>(nameof(checkBoxTemplate1delivermessagetoboth));
        internal TextBlock textBlockForwardTo = Create<TextBlock>(nameof(textBlockForwardTo));
        internal TextBox textBoxTemplate1Forwardto = Create<TextBox>(nameof(textBoxTemplate1Forwardto));
        internal Button buttonTemplate1Forwardto = Create<Button>(nameof(buttonTemplate1Forwardto));
        internal Grid grdgeneral2 = Create<Grid>(nameof(grdgeneral2));
        internal TextBlock textBlockTemplate1ExchangeIssueWarningAt = Create<TextBlock>(nameof(textBlockTemplate1ExchangeIssueWarningAt));
        internal TextBox textBoxTemplate1ExchangeIssueWarningAt = Create<TextBox>(nameof(textBoxTemplate1ExchangeIssueWarningAt));
        internal TextBlock textBlockTemplate1ExchangeProhibitSendAt = Create<TextBlock>(nameof(textBlockTemplate1ExchangeProhibitSendAt));
        internal TextBox textBoxTemplate1ExchangeProhibitSendAt = Create<TextBox>(nameof(textBoxTemplate1ExchangeProhibitSendAt));
        internal TextBlock textBlockTemplate1ExchangeProhibitsendandreceiveat = Create<TextBlock>(nameof(textBlockTemplate1ExchangeProhibitsendandreceiveat));
        internal TextBox textBoxTemplate1ExchangeProhibitsendandReceiveAt = Create<TextBox>(nameof(textBoxTemplate1ExchangeProhibitsendandReceiveAt));
        internal TextBlock TextBlockTemplate1ExchangeKeepDeletedItemsfor = Create<TextBlock>(nameof(TextBlockTemplate1ExchangeKeepDeletedItemsfor));
        internal TextBox textBoxTemplate1ExchangeKeepDeletedItemsfor = Create<TextBox>(nameof(textBoxTemplate1ExchangeKeepDeletedItemsfor));
        internal TextBlock TextBlockTemplate1ExchangeArchiveQuota = Create<TextBlock>(nameof(TextBlockTemplate1ExchangeArchiveQuota));
        internal TextBox textBoxTemplate1ExchangeArchiveQuota = Create<TextBox>(nameof(textBoxTemplate1ExchangeArchiveQuota));
        internal TextBlock TextBlockTemplate1ExchangeArchiveWarningQuota = Create<TextBlock>(nameof(TextBlockTemplate1ExchangeArchiveWarningQuota));
        internal TextBox textBoxTemplate1ExchangeArchiveWarningQuota = Create<TextBox>(nameof(textBoxTemplate1ExchangeArchiveWarningQuota));
        internal TabItem tabItemUserConfigExchangeCustomAttributes = Create<TabItem>(nameof(tabItemUserConfigExchangeCustomAttributes));
        internal Grid grdCustomAttribute1 = Create<Grid>(nameof(grdCustomAttribute1));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute1 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute1));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute2 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute2));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute3 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute3));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute4 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute4));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute5 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute5));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute6 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute6));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute7 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute7));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute8 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute8));
        internal Grid grdCustomAttribute2 = Create<Grid>(nameof(grdCustomAttribute2));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute9 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute9));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute10 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute10));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute11 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute11));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute12 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute12));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute13 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute13));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute14 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute14));
        internal TextBox textBoxTemplate1ExchangeCustomAttribute15 = Create<TextBox>(nameof(textBoxTemplate1ExchangeCustomAttribute15));
        internal TabItem tabItemUserConfigExchangeUnifiedMessaging = Create<TabItem>(nameof(tabItemUserConfigExchangeUnifiedMessaging));
        internal TabControl tabControlUM = Create<TabControl>(nameof(tabControlUM));
        internal TabItem tabItem1 = Create<TabItem>(nameof(tabItem1));
        internal Grid grdUnifiedGeneral1 = Create<Grid>(nameof(grdUnifiedGeneral1));
        internal CheckBox CheckBoxExchangeUMEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMEnabled));
        internal Label LabelUMMailboxPolicy = Create<Label>(nameof(LabelUMMailboxPolicy));
        internal Button buttonUMMailboxPolicyLookup = Create<Button>(nameof(buttonUMMailboxPolicyLookup));
        internal TextBox TextBoxUMMailboxPolicy = Create<TextBox>(nameof(TextBoxUMMailboxPolicy));
        internal Label LabelExchangeUMNotifyEmail = Create<Label>(nameof(LabelExchangeUMNotifyEmail));
        internal TextBox TextBoxExchangeUMNotifyEmail = Create<TextBox>(nameof(TextBoxExchangeUMNotifyEmail));
        internal Label LabelExchangeUMPilotNumber = Create<Label>(nameof(LabelExchangeUMPilotNumber));
        internal TextBox TextBoxExchangeUMPilotNumber = Create<TextBox>(nameof(TextBoxExchangeUMPilotNumber));
        internal Label LabelExchangeUMPIN = Create<Label>(nameof(LabelExchangeUMPIN));
        internal TextBox TextBoxExchangeUMPIN = Create<TextBox>(nameof(TextBoxExchangeUMPIN));
        internal CheckBox CheckBoxExchangeUMPINExpired = Create<CheckBox>(nameof(CheckBoxExchangeUMPINExpired));
        internal Grid grdUnifiedGeneral2 = Create<Grid>(nameof(grdUnifiedGeneral2));
        internal Label LabelExchangeUMExtension = Create<Label>(nameof(LabelExchangeUMExtension));
        internal TextBox TextBoxExchangeUMExtension = Create<TextBox>(nameof(TextBoxExchangeUMExtension));
        internal Label LabelExchangeUMSIPResourceIdentifier = Create<Label>(nameof(LabelExchangeUMSIPResourceIdentifier));
        internal TextBox TextBoxExchangeUMSIPResourceIdentifier = Create<TextBox>(nameof(TextBoxExchangeUMSIPResourceIdentifier));
        internal Label LabelExchangeUMAirSyncNumber = Create<Label>(nameof(LabelExchangeUMAirSyncNumber));
        internal TextBox TextBoxExchangeUMAirSyncNumber = Create<TextBox>(nameof(TextBoxExchangeUMAirSyncNumber));
        internal Label LabelExchangeUMOperatorNumber = Create<Label>(nameof(LabelExchangeUMOperatorNumber));
        internal TextBox TextBoxExchangeUMOperatorNumber = Create<TextBox>(nameof(TextBoxExchangeUMOperatorNumber));
        internal TabItem tabITem2 = Create<TabItem>(nameof(tabITem2));
        internal Grid grdUnifiedAdvance1 = Create<Grid>(nameof(grdUnifiedAdvance1));
        internal Label LabelExchangeUMUMSMSNotificationOption = Create<Label>(nameof(LabelExchangeUMUMSMSNotificationOption));
        internal ComboBox ComboBoxUMSMSNotificationOption = Create<ComboBox>(nameof(ComboBoxUMSMSNotificationOption));
        internal CheckBox CheckBoxExchangeUMFaxEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMFaxEnabled));
        internal CheckBox CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMAllowUMPinlessAccessToVoiceMailEnabled));
        internal CheckBox CheckBoxExchangeUMAllowUMSubscriberAccessEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMAllowUMSubscriberAccessEnabled));
        internal CheckBox CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMAllowUMTUIAccessToCalendarEnabled));
        internal Grid grdUnifiedAdvance2 = Create<Grid>(nameof(grdUnifiedAdvance2));
        internal CheckBox CheckBoxExchangeUMPlayOnPhoneEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMPlayOnPhoneEnabled));
        internal CheckBox CheckBoxExchangeUMAllowUMCallsFromNonUsers = Create<CheckBox>(nameof(CheckBoxExchangeUMAllowUMCallsFromNonUsers));
        internal CheckBox CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMAllowUMCallAnsweringRulesEnabled));
        internal CheckBox CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMAllowUMAutomaticSpeechRecognitionEnabled));
        internal CheckBox CheckBoxExchangeUMMissedCallNotificationEnabled = Create<CheckBox>(nameof(CheckBoxExchangeUMMissedCallNotificationEnabled));
        internal CheckBox CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages = Create<CheckBox>(nameof(CheckBoxExchangeUMAllowUMAnonymousCallersCanLeaveMessages));
        internal TabItem tabItemUserLync = Create<TabItem>(nameof(tabItemUserLync));
        internal Grid grdADLync = Create<Grid>(nameof(grdADLync));
        internal Grid grdADLync1 = Create<Grid>(nameof(grdADLync1));
        internal TextBlock textBlockTemplate1LocationPolicy = Create<TextBlock>(nameof(textBlockTemplate1LocationPolicy));
        internal TextBlock textBlockTemplate1ClientPolicy = Create<TextBlock>(nameof(textBlockTemplate1ClientPolicy));
        internal TextBlock textBlockTemplate1ClientVersionPolicy = Create<TextBlock>(nameof(textBlockTemplate1ClientVersionPolicy));
        internal TextBox textBoxTemplate1ClientVersionPolicy = Create<TextBox>(nameof(textBoxTemplate1ClientVersionPolicy));
        internal TextBox textBoxTemplate1LocationPolicy = Create<TextBox>(nameof(textBoxTemplate1LocationPolicy));
        internal TextBox textBoxTemplate1ClientPolicy = Create<TextBox>(nameof(textBoxTemplate1ClientPolicy));
        internal Button buttonTemplate1ClientVersionPolicyLookup = Create<Button>(nameof(buttonTemplate1ClientVersionPolicyLookup));
        internal Button buttonTemplate1LocationPolicyLookup = Create<Button>(nameof(buttonTemplate1LocationPolicyLookup));
        internal Button buttonTemplate1ClientPolicyLookup = Create<Button>(nameof(buttonTemplate1ClientPolicyLookup));
        internal TextBlock textBlockTemplate1VoicePolicy = Create<TextBlock>(nameof(textBlockTemplate1VoicePolicy));
        internal TextBlock textBlockTemplate1LineURI = Create<TextBlock>(nameof(textBlockTemplate1LineURI));
        internal TextBlock textBlockTemplate1LineServerURI = Create<TextBlock>(nameof(textBlockTemplate1LineServerURI));
        internal TextBlock textBlockTemplate1PrivateLine = Create<TextBlock>(nameof(textBlockTemplate1PrivateLine));
        internal TextBox textBoxTemplate1VoicePolicy = Create<TextBox>(nameof(textBoxTemplate1VoicePolicy));
        internal Button buttonTemplate1VoicePolicyLookup = Create<Button>(nameof(buttonTemplate1VoicePolicyLookup));
        internal TextBox textBoxTemplate1LineURI = Create<TextBox>(nameof(textBoxTemplate1LineURI));
        internal TextBox textBoxTemplate1LineServerURI = Create<TextBox>(nameof(textBoxTemplate1LineServerURI));
        internal TextBox textBoxTemplate1PrivateLine = Create<TextBox>(nameof(textBoxTemplate1PrivateLine));
        internal Button buttonTemplate1LineURILookup = Create<Button>(nameof(buttonTemplate1LineURILookup));
        internal Grid grdADLync2 = Create<Grid>(nameof(grdADLync2));
        internal TextBlock textBlockTemplate1PINPolicy = Create<TextBlock>(nameof(textBlockTemplate1PINPolicy));
        internal TextBox textBoxTemplate1PINPolicy = Create<TextBox>(nameof(textBoxTemplate1PINPolicy));
        internal Button buttonTemplate1PINPolicyLookup = Create<Button>(nameof(buttonTemplate1PINPolicyLookup));
        internal TextBlock textBlockTemplate1DialPlan = Create<TextBlock>(nameof(textBlockTemplate1DialPlan));
        internal TextBox textBoxTemplate1DialPlan = Create<TextBox>(nameof(textBoxTemplate1DialPlan));
        internal Button buttonTemplate1DialPlanLookup = Create<Button>(nameof(buttonTemplate1DialPlanLookup));
        internal TextBlock textBlockTemplate1Lync2010ArchivingPolicy = Create<TextBlock>(nameof(textBlockTemplate1Lync2010ArchivingPolicy));
        internal TextBox textBoxTemplate1Lync2010ArchivingPolicy = Create<TextBox>(nameof(textBoxTemplate1Lync2010ArchivingPolicy));
        internal Button buttonTemplate1Lync2010ArchivingPolicyLookup = Create<Button>(nameof(buttonTemplate1Lync2010ArchivingPolicyLookup));
        internal TabItem tabItemUserCustomScript = Create<TabItem>(nameof(tabItemUserCustomScript));
        internal Grid grdCustomScript = Create<Grid>(nameof(grdCustomScript));
        internal TextBox textBoxtemplate1customscriptsscriptpath = Create<TextBox>(nameof(textBoxtemplate1customscriptsscriptpath));
        internal Button buttonCustomScriptsBrowse = Create<Button>(nameof(buttonCustomScriptsBrowse));
        /// <summary>
        /// One of the combo boxes that AddListOfComboBox collects for the script picker;
        /// ScriptSyntaxValidation also reads its Text.
        /// </summary>
        internal ComboBox comboScriptRunAt = Create<ComboBox>(nameof(comboScriptRunAt));
        internal ComboBox comboScriptItSystems = Create<ComboBox>(nameof(comboScriptItSystems));
        internal GroupBox groupBoxTemplate1CustomScriptsArgument = Create<GroupBox>(nameof(groupBoxTemplate1CustomScriptsArgument));
        internal TextBox textBoxTemplate1CustomScriptCustomArgument = Create<TextBox>(nameof(textBoxTemplate1CustomScriptCustomArgument));
        internal Button buttonUserScriptAumentFormatLookup = Create<Button>(nameof(buttonUserScriptAumentFormatLookup));
        internal Button btnAdd = Create<Button>(nameof(btnAdd));
        internal Button btnDelete = Create<Button>(nameof(btnDelete));
        internal ListView ListViewCustomScripts = Create<ListView>(nameof(ListViewCustomScripts));
        internal TabItem tabITemUserOffice365 = Create<TabItem>(nameof(tabITemUserOffice365));
        internal TabControl tabControlUserConfigOffice365 = Create<TabControl>(nameof(tabControlUserConfigOffice365));
        internal TabItem tabitem_msoluser = Create<TabItem>(nameof(tabitem_msoluser));
        internal Grid grdMSOLUser = Create<Grid>(nameof(grdMSOLUser));
        internal Grid grdMSOLUser1 = Create<Grid>(nameof(grdMSOLUser1));
        internal TextBlock textBlockTemplate1Office365Department = Create<TextBlock>(nameof(textBlockTemplate1Office365Department));
        internal TextBox textBoxTemplate1Office365Department = Create<TextBox>(nameof(textBoxTemplate1Office365Department));
        internal TextBlock textBlocktextBoxTemplate1Office365Office = Create<TextBlock>(nameof(textBlocktextBoxTemplate1Office365Office));
        internal TextBox textBoxtextBoxTemplate1Office365Office = Create<TextBox>(nameof(textBoxtextBoxTemplate1Office365Office));
        internal Button buttonTemplate1Office365Lookup = Create<Button>(nameof(buttonTemplate1Office365Lookup));
        internal Button buttonTemplate1Office365Lovs = Create<Button>(nameof(buttonTemplate1Office365Lovs));
        internal TextBlock textBlockTemplate1Office365Fax = Create<TextBlock>(nameof(textBlockTemplate1Office365Fax));
        internal TextBox textBoxTemplate1Office365Fax = Create<TextBox>(nameof(textBoxTemplate1Office365Fax));
        internal TextBlock textBlockTemplate1Office365Street = Create<TextBlock>(nameof(textBlockTemplate1Office365Street));
        internal TextBox textBoxTemplate1Office365Street = Create<TextBox>(nameof(textBoxTemplate1Office365Street));
        internal TextBlock textBlockTemplate1Office365City = Create<TextBlock>(nameof(textBlockTemplate1Office365City));
        internal TextBox textBoxTemplate1Office365City = Create<TextBox>(nameof(textBoxTemplate1Office365City));
        internal TextBlock textBlockTemplate1Office365Zip = Create<TextBlock>(nameof(textBlockTemplate1Office365Zip));
        internal TextBox textBoxTemplate1Office365Zip = Create<TextBox>(nameof(textBoxTemplate1Office365Zip));
        internal Grid grdMSOLUser2 = Create<Grid>(nameof(grdMSOLUser2));
        internal TextBlock textBlockTemplate1Office365State = Create<TextBlock>(nameof(textBlockTemplate1Office365State));
        internal TextBox textBoxTemplate1Office365State = Create<TextBox>(nameof(textBoxTemplate1Office365State));
        internal TextBlock textBlockTemplate1Office365Company = Create<TextBlock>(nameof(textBlockTemplate1Office365Company));
        internal TextBox textBoxTemplate1Office365Company = Create<TextBox>(nameof(textBoxTemplate1Office365Company));
        internal TextBlock textBlockTemplate1Office365AlternateEmail = Create<TextBlock>(nameof(textBlockTemplate1Office365AlternateEmail));
        internal TextBox textBoxTemplate1Office365AlternateEmail = Create<TextBox>(nameof(textBoxTemplate1Office365AlternateEmail));
        internal CheckBox checkBoxTemplate1Office365PasswordNeverExpires = Create<CheckBox>(nameof(checkBoxTemplate1Office365PasswordNeverExpires));
        internal CheckBox checkBoxTemplate1Office36ForceChangePassword = Create<CheckBox>(nameof(checkBoxTemplate1Office36ForceChangePassword));
        internal TextBlock textBlock11 = Create<TextBlock>(nameof(textBlock11));
        internal Border brdofficedefaultpass = Create<Border>(nameof(brdofficedefaultpass));
        internal PasswordBox PasswordBoxTemplate1Office365DefaultPassword = Create<PasswordBox>(nameof(PasswordBoxTemplate1Office365DefaultPassword));
        internal TabItem tabitem_msolexchange = Create<TabItem>(nameof(tabitem_msolexchange));
        internal TextBlock textBlockTemplate1Office365ManagerUPN = Create<TextBlock>(nameof(textBlockTemplate1Office365ManagerUPN));
        internal TextBox textBoxTemplate1Office365ManagerUPN = Create<TextBox>(nameof(textBoxTemplate1Office365ManagerUPN));
        internal Button buttonTemplate1Office365ManagerLookup = Create<Button>(nameof(buttonTemplate1Office365ManagerLookup));
        internal TextBlock textBlockTemplate1Office365AdditionalSMTPAddress = Create<TextBlock>(nameof(textBlockTemplate1Office365AdditionalSMTPAddress));
        internal TextBox textBoxTemplate1Office365AdditionalSMTPAddress = Create<TextBox>(nameof(textBoxTemplate1Office365AdditionalSMTPAddress));
        internal TextBlock textBlockTemplate1Office365Forwardto = Create<TextBlock>(nameof(textBlockTemplate1Office365Forwardto));
        internal TextBox textBoxTemplate1Office365Forwardto = Create<TextBox>(nameof(textBoxTemplate1Office365Forwardto));
        internal Button buttonTemplate1Office365ForwardtoLookup = Create<Button>(nameof(buttonTemplate1Office365ForwardtoLookup));
        internal CheckBox checkBoxHideFromGlobalAddressList = Create<CheckBox>(nameof(checkBoxHideFromGlobalAddressList));
        internal CheckBox checkBoxSharedMailbox = Create<CheckBox>(nameof(checkBoxSharedMailbox));
        internal TabItem tabitem_msolAssignLicense = Create<TabItem>(nameof(tabitem_msolAssignLicense));
        internal Grid grdAssignLicense = Create<Grid>(nameof(grdAssignLicense));
        internal Grid grdAssignLicense1 = Create<Grid>(nameof(grdAssignLicense1));
        internal TextBox textBoxTemplate1Office365License = Create<TextBox>(nameof(textBoxTemplate1Office365License));
        internal Button buttonTemplate1Office365LicenseLookup = Create<Button>(nameof(buttonTemplate1Office365LicenseLookup));
        internal Label labelBlock110 = Create<Label>(nameof(labelBlock110));
        internal TextBox textBoxTemplate1Office365LicenseModeAccountServicePlan = Create<TextBox>(nameof(textBoxTemplate1Office365LicenseModeAccountServicePlan));
        internal Button buttonTemplate1Office365LicenseModeAccountServicePlansLookup = Create<Button>(nameof(buttonTemplate1Office365LicenseModeAccountServicePlansLookup));
        internal ComboBox comboBoxTemplate1Office365LicenseonlyUsageLocation = Create<ComboBox>(nameof(comboBoxTemplate1Office365LicenseonlyUsageLocation));
        internal Grid grdAssignLicense2 = Create<Grid>(nameof(grdAssignLicense2));
        internal Label labelOffice365LicenseCount = Create<Label>(nameof(labelOffice365LicenseCount));
        internal TabItem tabitem_msolGroups = Create<TabItem>(nameof(tabitem_msolGroups));
        internal StackPanel stkOffice365Groups = Create<StackPanel>(nameof(stkOffice365Groups));
        internal Button buttonTemplate1Office365Groups = Create<Button>(nameof(buttonTemplate1Office365Groups));
        internal ListBox listBoxTemplate1Office365SelectedGroups = Create<ListBox>(nameof(listBoxTemplate1Office365SelectedGroups));
        internal TabItem tabitem_msolMailAttributes = Create<TabItem>(nameof(tabitem_msolMailAttributes));
        internal Grid grdHybridAttributes = Create<Grid>(nameof(grdHybridAttributes));
        internal Grid grdHybridAttributes1 = Create<Grid>(nameof(grdHybridAttributes1));
        internal TextBox textBoxTemplate1Office365CustomAttribute1 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute1));
        internal TextBox textBoxTemplate1Office365CustomAttribute2 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute2));
        internal TextBox textBoxTemplate1Office365CustomAttribute3 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute3));
        internal TextBox textBoxTemplate1Office365CustomAttribute4 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute4));
        internal TextBox textBoxTemplate1Office365CustomAttribute5 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute5));
        internal TextBox textBoxTemplate1Office365CustomAttribute6 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute6));
        internal TextBox textBoxTemplate1Office365CustomAttribute7 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute7));
        internal TextBox textBoxTemplate1Office365CustomAttribute8 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute8));
        internal Grid grdHybridAttributes2 = Create<Grid>(nameof(grdHybridAttributes2));
        internal TextBox textBoxTemplate1Office365CustomAttribute9 = Create<TextBox>(nameof(textBoxTemplate1Office365CustomAttribute9));
        internal CheckBox checkBoxTemplate1Office365EnableEmailPolicy = Create<CheckBox>(nameof(checkBoxTemplate1Office365EnableEmailPolicy));
        internal CheckBox checkBoxTemplate1Office365HideFromGal = Create<CheckBox>(nameof(checkBoxTemplate1Office365HideFromGal));
        internal TabItem tabitem_msolDirSync = Create<TabItem>(nameof(tabitem_msolDirSync));
        internal Grid gridAzureAdConnectServer = Create<Grid>(nameof(gridAzureAdConnectServer));
        internal TextBox textBoxTemplate1Office365DC = Create<TextBox>(nameof(textBoxTemplate1Office365DC));
        internal Button buttonTemplate1Office365DCLookup = Create<Button>(nameof(buttonTemplate1Office365DCLookup));
        internal Button buttonTemplate1Office365DCTest = Create<Button>(nameof(buttonTemplate1Office365DCTest));
        internal Label labelOffice365ExchangeHybridserver = Create<Label>(nameof(labelOffice365ExchangeHybridserver));
        internal TextBox textBoxTemplate1Office365HybridExchangeServer = Create<TextBox>(nameof(textBoxTemplate1Office365HybridExchangeServer));
        internal StackPanel panelOffice365TestRemoteServer = Create<StackPanel>(nameof(panelOffice365TestRemoteServer));
        internal Button buttonTemplate1Office365HybridLookup = Create<Button>(nameof(buttonTemplate1Office365HybridLookup));
        internal Button buttonTemplate1Office365HybridTest = Create<Button>(nameof(buttonTemplate1Office365HybridTest));
        internal Label labelOffice365ExchangeHybridDomainController = Create<Label>(nameof(labelOffice365ExchangeHybridDomainController));
        internal TextBox textBoxTemplate1Office365HybridDomainController = Create<TextBox>(nameof(textBoxTemplate1Office365HybridDomainController));
        internal StackPanel panelOffice365TestDomainController = Create<StackPanel>(nameof(panelOffice365TestDomainController));
        internal Button buttonDCLookup = Create<Button>(nameof(buttonDCLookup));
        internal TabItem tabItemUserSalesForce = Create<TabItem>(nameof(tabItemUserSalesForce));
        internal TabControl tabControl3 = Create<TabControl>(nameof(tabControl3));
        internal TabItem tabItem6 = Create<TabItem>(nameof(tabItem6));
        internal Grid grdSalesForceTab = Create<Grid>(nameof(grdSalesForceTab));
        internal Grid grd1SalesForceTab = Create<Grid>(nameof(grd1SalesForceTab));
        internal TextBlock textBlockSalesForce_AliasFormat = Create<TextBlock>(nameof(textBlockSalesForce_AliasFormat));
        internal ComboBox comboBoxSalesForce_AliasFormat = Create<ComboBox>(nameof(comboBoxSalesForce_AliasFormat));
        internal TextBlock textBlockSalesForce_EmailFormat = Create<TextBlock>(nameof(textBlockSalesForce_EmailFormat));
        internal ComboBox comboBoxSalesForce_EmailFormat = Create<ComboBox>(nameof(comboBoxSalesForce_EmailFormat));
        internal TextBlock textBlockSalesForce_UsernameFormat = Create<TextBlock>(nameof(textBlockSalesForce_UsernameFormat));
        internal ComboBox comboBoxSalesForce_UsernameFormat = Create<ComboBox>(nameof(comboBoxSalesForce_UsernameFormat));
        internal TextBlock textBlockSalesForce_CommunityNicknameFormat = Create<TextBlock>(nameof(textBlockSalesForce_CommunityNicknameFormat));
        internal ComboBox comboBoxSalesForce_CommunityNicknameFormat = Create<ComboBox>(nameof(comboBoxSalesForce_CommunityNicknameFormat));
        internal TextBlock textBlockSalesForce_PasswordSetting = Create<TextBlock>(nameof(textBlockSalesForce_PasswordSetting));
        internal TextBlock textBlockSalesForce_EmployeeNumber = Create<TextBlock>(nameof(textBlockSalesForce_EmployeeNumber));
        internal TextBox textBoxSalesForce_EmployeeNumber = Create<TextBox>(nameof(textBoxSalesForce_EmployeeNumber));
        internal ComboBox comboBoxSalesForce_PasswordSetting = Create<ComboBox>(nameof(comboBoxSalesForce_PasswordSetting));
        internal Grid grd2SalesForceTab = Create<Grid>(nameof(grd2SalesForceTab));
        internal TextBlock textBlockSalesForce_Alias = Create<TextBlock>(nameof(textBlockSalesForce_Alias));
        internal TextBox textBoxSalesForce_Alias = Create<TextBox>(nameof(textBoxSalesForce_Alias));
        internal TextBox textBoxSalesForce_Email = Create<TextBox>(nameof(textBoxSalesForce_Email));
        internal TextBox textBoxSalesForce_Username = Create<TextBox>(nameof(textBoxSalesForce_Username));
        internal TextBox textBoxSalesForce_CommunityNickname = Create<TextBox>(nameof(textBoxSalesForce_CommunityNickname));
        internal Border brdsalesforcepassword = Create<Border>(nameof(brdsalesforcepassword));
        internal PasswordBox PasswordBoxSalesForce_Password = Create<PasswordBox>(nameof(PasswordBoxSalesForce_Password));
        internal TextBox textBoxSalesForce_PhoneExtension = Create<TextBox>(nameof(textBoxSalesForce_PhoneExtension));
        internal TextBlock textBlockSalesForce_PhoneExtension = Create<TextBlock>(nameof(textBlockSalesForce_PhoneExtension));
        internal TextBlock textBlockSalesForce_Password = Create<TextBlock>(nameof(textBlockSalesForce_Password));
        internal TextBlock textBlockSalesForce_CommunityNickname = Create<TextBlock>(nameof(textBlockSalesForce_CommunityNickname));
        internal TextBlock textBlockSalesForce_Username = Create<TextBlock>(nameof(textBlockSalesForce_Username));
        internal TextBlock textBlockSalesForce_Email = Create<TextBlock>(nameof(textBlockSalesForce_Email));
        internal Grid grdSalesForceTab2 = Create<Grid>(nameof(grdSalesForceTab2));
        internal Grid grd1SalesForceTab2 = Create<Grid>(nameof(grd1SalesForceTab2));
        internal TextBlock textBlockSalesForce_Company = Create<TextBlock>(nameof(textBlockSalesForce_Company));
        internal TextBlock textBlockSalesForce_Department = Create<TextBlock>(nameof(textBlockSalesForce_Department));
        internal TextBlock textBlockSalesForce_Division = Create<TextBlock>(nameof(textBlockSalesForce_Division));
        internal TextBlock textBlockSalesForce_Role = Create<TextBlock>(nameof(textBlockSalesForce_Role));
        internal TextBlock textBlockSalesForce_Profile = Create<TextBlock>(nameof(textBlockSalesForce_Profile));
        internal TextBlock textBlockSalesForce_Fax = Create<TextBlock>(nameof(textBlockSalesForce_Fax));
        internal TextBox textBoxSalesForce_Department = Create<TextBox>(nameof(textBoxSalesForce_Department));
        internal TextBox textBoxSalesForce_Division = Create<TextBox>(nameof(textBoxSalesForce_Division));
        internal TextBox textBoxSalesForce_Role = Create<TextBox>(nameof(textBoxSalesForce_Role));
        internal TextBox textBoxSalesForce_Profile = Create<TextBox>(nameof(textBoxSalesForce_Profile));
        internal TextBox textBoxSalesForce_Fax = Create<TextBox>(nameof(textBoxSalesForce_Fax));
        internal TextBox textBoxSalesForce_Company = Create<TextBox>(nameof(textBoxSalesForce_Company));
        internal Button buttonSalesForce_RoleLookup = Create<Button>(nameof(buttonSalesForce_RoleLookup));
        internal Button buttonSalesForce_ProfileLookup = Create<Button>(nameof(buttonSalesForce_ProfileLookup));
        internal Grid grd2SalesForceTab2 = Create<Grid>(nameof(grd2SalesForceTab2));
        internal CheckBox checkBoxSalesForce_ActiveUser = Create<CheckBox>(nameof(checkBoxSalesForce_ActiveUser));
        internal ComboBox comboBoxSalesForce_EmailEncoding = Create<ComboBox>(nameof(comboBoxSalesForce_EmailEncoding));
        internal TextBlock textBlockSalesForce_EmailEncoding = Create<TextBlock>(nameof(textBlockSalesForce_EmailEncoding));
        internal Grid grdSalesForceTab3 = Create<Grid>(nameof(grdSalesForceTab3));
        internal Grid grd1SalesForceTab3 = Create<Grid>(nameof(grd1SalesForceTab3));
        internal TextBlock textBlockSalesForce_Street = Create<TextBlock>(nameof(textBlockSalesForce_Street));
        internal TextBlock textBlockSalesForce_City = Create<TextBlock>(nameof(textBlockSalesForce_City));
        internal TextBlock textBlockSalesForce_State = Create<TextBlock>(nameof(textBlockSalesForce_State));
        internal TextBlock textBlockSalesForce_Zip = Create<TextBlock>(nameof(textBlockSalesForce_Zip));
        internal TextBlock textBlockSalesForce_Country = Create<TextBlock>(nameof(textBlockSalesForce_Country));
        internal TextBlock textBlockSalesForce_FederationID = Create<TextBlock>(nameof(textBlockSalesForce_FederationID));
        internal TextBox textBoxSalesForce_Street = Create<TextBox>(nameof(textBoxSalesForce_Street));
        internal TextBox textBoxSalesForce_City = Create<TextBox>(nameof(textBoxSalesForce_City));
        internal TextBox textBoxSalesForce_State = Create<TextBox>(nameof(textBoxSalesForce_State));
        internal TextBox textBoxSalesForce_Zip = Create<TextBox>(nameof(textBoxSalesForce_Zip));
        internal TextBox textBoxSalesForce_Country = Create<TextBox>(nameof(textBoxSalesForce_Country));
        internal TextBox textBoxSalesForce_FederationID = Create<TextBox>(nameof(textBoxSalesForce_FederationID));
        internal Grid grd2SalesForceTab3 = Create<Grid>(nameof(grd2SalesForceTab3));
        internal TextBlock textBlockSalesForce_TimeZone = Create<TextBlock>(nameof(textBlockSalesForce_TimeZone));
        internal TextBlock textBlockSalesForce_Locale = Create<TextBlock>(nameof(textBlockSalesForce_Locale));
        internal TextBlock textBlockSalesForce_Language = Create<TextBlock>(nameof(textBlockSalesForce_Language));
        internal ComboBox comboBoxSalesForce_TimeZone = Create<ComboBox>(nameof(comboBoxSalesForce_TimeZone));
        internal ComboBox comboBoxSalesForce_Locale = Create<ComboBox>(nameof(comboBoxSalesForce_Locale));
        internal ComboBox comboBoxSalesForce_Language = Create<ComboBox>(nameof(comboBoxSalesForce_Language));
        internal TabItem tabItemUserWebEx = Create<TabItem>(nameof(tabItemUserWebEx));
        internal Grid grdUserWebEx = Create<Grid>(nameof(grdUserWebEx));
        internal TextBox txtWebExUserNameFormat = Create<TextBox>(nameof(txtWebExUserNameFormat));
        internal TextBox txtWebExPasswordFormat = Create<TextBox>(nameof(txtWebExPasswordFormat));
        internal TextBox txtCountryNumberFormat = Create<TextBox>(nameof(txtCountryNumberFormat));
        internal TextBox txtCountyNumberFormat = Create<TextBox>(nameof(txtCountyNumberFormat));
        internal TextBox txtWebExEmailFormat = Create<TextBox>(nameof(txtWebExEmailFormat));
        internal TextBox txtAddress1Format = Create<TextBox>(nameof(txtAddress1Format));
        internal TextBox txtAddress2Format = Create<TextBox>(nameof(txtAddress2Format));
        internal TextBox txtCityFormat = Create<TextBox>(nameof(txtCityFormat));
        internal TextBox txtStateFormat = Create<TextBox>(nameof(txtStateFormat));
        internal TextBox txtZipCodeFormat = Create<TextBox>(nameof(txtZipCodeFormat));
        internal TextBox txtCountryFormat = Create<TextBox>(nameof(txtCountryFormat));
        internal ComboBox comboBoxWebExe_TimeZone = Create<ComboBox>(nameof(comboBoxWebExe_TimeZone));
        internal GroupBox groupBoxUserINfo = Create<GroupBox>(nameof(groupBoxUserINfo));
        internal Grid gridUserInfoFirstNeme = Create<Grid>(nameof(gridUserInfoFirstNeme));
        internal StackPanel panelUserInfoFirstName = Create<StackPanel>(nameof(panelUserInfoFirstName));
        internal TextBox textBoxTemplate1FirstName = Create<TextBox>(nameof(textBoxTemplate1FirstName));
        internal StackPanel panelUserInfoINitial = Create<StackPanel>(nameof(panelUserInfoINitial));
        internal TextBox textBoxTemplate1Initials = Create<TextBox>(nameof(textBoxTemplate1Initials));
        internal Label labelUserInfoSamAccountName = Create<Label>(nameof(labelUserInfoSamAccountName));
        internal TextBox textBoxTemplate1SamAccountName = Create<TextBox>(nameof(textBoxTemplate1SamAccountName));
        internal Label labelUserInfoUpn = Create<Label>(nameof(labelUserInfoUpn));
        internal TextBox textBoxTemplate1UPN = Create<TextBox>(nameof(textBoxTemplate1UPN));
        internal Label labelUserInfoDeskPhone = Create<Label>(nameof(labelUserInfoDeskPhone));
        internal TextBox textBoxTemplate1DeskPhone = Create<TextBox>(nameof(textBoxTemplate1DeskPhone));
        internal Label labelUserInfoTitle = Create<Label>(nameof(labelUserInfoTitle));
        internal Grid gridUserInfoTitle = Create<Grid>(nameof(gridUserInfoTitle));
        internal TextBox textBoxTemplate1Title = Create<TextBox>(nameof(textBoxTemplate1Title));
        internal Button buttonTitletextLovs = Create<Button>(nameof(buttonTitletextLovs));
        internal Label labelOffice365Upn = Create<Label>(nameof(labelOffice365Upn));
        internal TextBox textBoxTemplate1Office365LicenseUPN = Create<TextBox>(nameof(textBoxTemplate1Office365LicenseUPN));
        internal Label labelUserInfoOffice365DisplayName = Create<Label>(nameof(labelUserInfoOffice365DisplayName));
        internal TextBox textBoxTemplate1Office365DisplayName = Create<TextBox>(nameof(textBoxTemplate1Office365DisplayName));
        internal Label labelUserInfoEmployeeId = Create<Label>(nameof(labelUserInfoEmployeeId));
        internal TextBox textBoxTemplate1ADemployeeID = Create<TextBox>(nameof(textBoxTemplate1ADemployeeID));
        internal Label labelUserInfoEmployeeNumber = Create<Label>(nameof(labelUserInfoEmployeeNumber));
        internal TextBox textBoxTemplate1ADemployeeNumber = Create<TextBox>(nameof(textBoxTemplate1ADemployeeNumber));
        internal Label labelUserInfoLastName = Create<Label>(nameof(labelUserInfoLastName));
        internal TextBox textBoxTemplate1LastName = Create<TextBox>(nameof(textBoxTemplate1LastName));
        internal Label labelUserInfoDisplayName = Create<Label>(nameof(labelUserInfoDisplayName));
        internal TextBox textBoxTemplate1DisplayName = Create<TextBox>(nameof(textBoxTemplate1DisplayName));
        internal Label labelUserInfoCn = Create<Label>(nameof(labelUserInfoCn));
        internal TextBox textBoxTemplate1CN = Create<TextBox>(nameof(textBoxTemplate1CN));
        internal Label labelUserInfoMobilePhone = Create<Label>(nameof(labelUserInfoMobilePhone));
        internal TextBox textBoxTemplate1MobilePhone = Create<TextBox>(nameof(textBoxTemplate1MobilePhone));
        internal Label labelUserInfoEmail = Create<Label>(nameof(labelUserInfoEmail));
        internal TextBox textBoxTemplate1EMail = Create<TextBox>(nameof(textBoxTemplate1EMail));
        internal Label labelUserInfoOffice365Email = Create<Label>(nameof(labelUserInfoOffice365Email));
        internal TextBox textBoxTemplate1Office365EMail = Create<TextBox>(nameof(textBoxTemplate1Office365EMail));
        internal Label labelUserInfoProxyAddress = Create<Label>(nameof(labelUserInfoProxyAddress));
        internal TextBox textBoxTemplate1Proxy = Create<TextBox>(nameof(textBoxTemplate1Proxy));
        internal Label labelUserInfoOffice365RemoteAddress = Create<Label>(nameof(labelUserInfoOffice365RemoteAddress));
        internal TextBox textBoxTemplate1Office365RemoteRoutingAddress = Create<TextBox>(nameof(textBoxTemplate1Office365RemoteRoutingAddress));
        /// <summary>
        /// The checkboxes in this panel choose which systems get accounts. The IsCreate helpers and
        /// CheckAdConnectivity read their IsChecked values.
        /// </summary>
        internal WrapPanel wrapPanelCreateSystems = Create<WrapPanel>(nameof(wrapPanelCreateSystems));
        internal CheckBox checkBoxTemplate1ADaccount = Create<CheckBox>(nameof(checkBoxTemplate1ADaccount));
        internal CheckBox checkBoxTemplate1ExchangeMailbox = Create<CheckBox>(nameof(checkBoxTemplate1ExchangeMailbox));
        internal CheckBox checkBoxTemplate1LyncAccount = Create<CheckBox>(nameof(checkBoxTemplate1LyncAccount));
        internal CheckBox checkBoxRunCustomScript = Create<CheckBox>(nameof(checkBoxRunCustomScript));
        internal CheckBox checkBoxTemplate1CreateOffice365Account = Create<CheckBox>(nameof(checkBoxTemplate1CreateOffice365Account));
        internal CheckBox checkBoxTemplate1CreateSalesForceAccount = Create<CheckBox>(nameof(checkBoxTemplate1CreateSalesForceAccount));
        internal CheckBox checkBoxTemplate1CreateWebExeAccount = Create<CheckBox>(nameof(checkBoxTemplate1CreateWebExeAccount));
        /// <summary>
        /// SingleCreateTask_Completed re-enables this button when a creation task finishes.
        /// </summary>
        internal Button buttonTemplate1CreateAccounts = Create<Button>(nameof(buttonTemplate1CreateAccounts));
        internal Button buttonTemplate1ScheduleCreateAccounts = Create<Button>(nameof(buttonTemplate1ScheduleCreateAccounts));

        /// <summary>
        /// Wires the window lifecycle events and the background worker's three events, then appends
        /// twenty menu items to menu1 in order; sixteen are new MenuItem instances with no header
        /// set here. Some handlers are shared: the UPN-format handler also serves the e-mail, proxy
        /// and Office 365 e-mail format boxes, and the Office 365 mode handler also serves the
        /// Azure environment box. The cloud-only handler runs on both Checked and Unchecked, while
        /// the system checkboxes get Checked handlers only. ListViewCustomScripts and the SAM name
        /// box use AddHandler to catch the bubbling ButtonBase.ClickEvent from buttons inside them.
        /// </summary>
        private void InitializeComponent()
        {
            Loaded += Window_Loaded;
            Closing += Window_Closing;
            SizeChanged += Window_SizeChanged;
            ContentRendered += Window_ContentRendered;

            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            backgroundWorker.ProgressChanged += BackgroundWorker_ProgressChanged;

            AddMenuItem(new MenuItem(), MenuItem_ClickAddTemplate);
            AddMenuItem(new MenuItem(), MenuItem_ClickDeleteTemplate);
            AddMenuItem(new MenuItem(), MenuItem_ClickRenameTemplates);
            AddMenuItem(new MenuItem(), MenuItem_ClickDuplicateTemplates);
            AddMenuItem(new MenuItem(), MenuItem_ClickCopyADUser);
            AddMenuItem(new MenuItem(), Click_Save_configuration);
            AddMenuItem(new MenuItem(), MenuItem_ClickExit);
            AddMenuItem(new MenuItem(), MenuItem_AutoProvisioning_Click);
            AddMenuItem(new MenuItem(), MenuItem_DataSync_Click);
            AddMenuItem(new MenuItem(), MenuItem_Dynamic_Groups_Click);
            AddMenuItem(new MenuItem(), MenuItemShowHideSystems_Click);
            AddMenuItem(MenuItemUICustomizations, MenuItemUICustomizations_Click);
            AddMenuItem(new MenuItem(), MenuItem_ClickCustomMacroMappings);
            AddMenuItem(new MenuItem(), MenuItem_ClickRunAs);
            AddMenuItem(new MenuItem(), MenuItem_ClickLogSetting);
            AddMenuItem(new MenuItem(), MenuItem_ClickSmtpSetting);
            AddMenuItem(menuitemabout, menuitemabout_Click);
            AddMenuItem(menuitemLicense, menuitemLicense_Click);
            AddMenuItem(OperatingInstructions, OperatingInstructions_Click);
            AddMenuItem(new MenuItem(), updateMenu_Click);

            buttonTemplateAdd.Click += buttonTemplateAdd_Click;
            buttonTemplateRemove.Click += buttonTemplateRemove_Click;
            buttonTemplateRename.Click += buttonTemplateRename_Click;
            buttonTemplateDuplicate.Click += buttonTemplateDuplicate_Click;
            comboBoxTemplateSelection.SelectionChanged += comboBoxTemplateSelection_SelectionChanged;
            buttonTemplateSearch.Click += buttonTemplateSearch_Click;
            buttonSaveTemplate.Click += buttonSaveTemplate_Click;
            buttonEditMacro.Click += buttonEditMacro_Click;
            buttonCopyResults.Click += buttonCopyResults_Click;
            buttonShowProgress.Click += buttonShowProgress_Click;
            expanderEnvoronmentConfig.Expanded += expande_Expanded_or_collaped;
            expanderEnvoronmentConfig.Collapsed += expande_Expanded_or_collaped;
            tabControlTemplateEnv.SelectionChanged += tabControlTemplateEnv_SelectionChanged;
            textBoxTemplate1ADDomain.TextChanged += domainNameChanged;
            buttonTemplate1ADDomainLookup.Click += buttonTemplate1ADDomainLookup_Click;
            buttonTemplate1EnvironmentConfigADOULookup.Click += buttonTemplate1EnvironmentConfigADOULookup_Click;
            buttonTemplate1EnvironmentConfigADOULov.Click += buttonTemplate1EnvironmentConfigADOULovs_Click;
            buttonTemplate1ADUPNSuffixLookup.Click += buttonTemplate1ADUPNSuffixLookup_Click;
            buttonTemplate1GeneratePassword.Click += buttonTemplate1GeneratePassword_Click;
            textBoxTemplate1UserAccountFormat.TextChanged += textBoxTemplate1UserAccountFormat_TextChanged;
            buttonFormatHelp.Click += buttonFormatHelp_Click;
            textBoxTemplate1DisplayNameFormat.TextChanged += textBoxTemplate1DisplayNameFormat_TextChanged;
            buttonUserAccountDisplayFormatLookup.Click += buttonUserAccountDisplayFormatLookup_Click;
            textBoxTemplate1UserCNformat.TextChanged += textBoxTemplate1UserCNformat_TextChanged;
            textBoxTemplate1UserUPNformat.TextChanged += textBoxTemplate1UserUPNformat_TextChanged;
            buttonUserAccountFormatSamAccountNameLookup.Click += buttonUserAccountFormatLookup_Click;
            textBoxTemplate1UserEMailFormat.TextChanged += textBoxTemplate1UserUPNformat_TextChanged;
            buttonUserAccountFormatEmailLookup.Click += buttonUserEMailFormatLookup_Click;
            textBoxTemplate1UserProxyformat.TextChanged += textBoxTemplate1UserUPNformat_TextChanged;
            buttonUserAccountFormatProxyLookup.Click += buttonUserProxyFormatLookup_Click;
            buttonUserAccountCNFormatLookup.Click += buttonUserAccountCNFormatLookup_Click;
            buttonUserAccountUPNFormatLookup.Click += buttonUserAccountUPNFormatLookup_Click;
            radioButtonActiveDirectorySpecifyDC.Checked += radioButtonActiveDirectorySpecifyDC_Checked;
            radioButtonActiveDirectorySpecifyDC.Unchecked += radioButtonActiveDirectorySpecifyDC_Unchecked;
            buttonActiveDirectorySpecifyDCLookup.Click += buttonActiveDirectorySpecifyDCLookup_Click;
            comboBoxTemplate1ExchangeVersion.SelectionChanged += comboBoxTemplate1ExchangeVersion_SelectionChanged;
            buttonEx2k7Help.Click += buttonEx2k7Help_Click;
            buttonEx2k7ExampleHelp.Click += buttonEx2k7ExampleHelp_Click;
            buttonTemplate1Exchange2010serverLookup.Click += buttonTemplate1Exchange2010serverLookup_Click;
            buttonTemplate1Exchange2010MailboxDatabaseLookup.Click += buttonTemplate1Exchange2010MailboxDatabaseLookup_Click;
            buttonTemplate1Exchange2010OwaPolicyLookup.Click += buttonTemplate1Exchange2010OwaPolicyLookup_Click;
            buttonTemplate1Exchange2010ArchiveDatabaseLookup.Click += buttonTemplate1Exchange2010ArchiveDatabaseLookup_Click;
            buttonTemplate1Exchange2010RetentionPolicyLookup.Click += buttonTemplate1Exchange2010RetentionPolicyLookup_Click;
            buttonTemplate1Exchange2010ActiveSyncPolicyLookup.Click += buttonTemplate1Exchange2010ActiveSyncPolicyLookup_Click;
            buttonTemplate1Exchange2010ManagedFolderPolicyLookup.Click += buttonTemplate1Exchange2010ManagedFolderPolicyLookup_Click;
            buttonTemplate1Exchange2010AddressBookPolicyLookup.Click += buttonTemplate1Exchange2010AddressBookPolicyLookup_Click;
            buttonTemplate1Lync2010FEServerLookup.Click += buttonTemplate1Lync2010FEServerLookup_Click;
            buttonTemplate1Lync2010ConferencingPolicyLookup.Click += buttonTemplate1Lync2010ConferencingPolicyLookup_Click;
            buttonTemplate1Lync2010ExternalAccessPolicyLookup.Click += buttonTemplate1Lync2010ExternalAccessPolicyLookup_Click;
            buttonTemplate1Lync2010RegistrarPoolLookup.Click += buttonTemplate1Lync2010RegistrarPoolLookup_Click;
            buttonTemplate1Lync2010SipDomainLookup.Click += buttonTemplate1Lync2010SipDomainLookup_Click;
            comboBoxTemplate1LyncSipAddressType.SelectionChanged += comboBoxTemplate1LyncSipAddressType_SelectionChanged;
            buttonTemplate1Office365UPNSuffixLookup.Click += buttonTemplate1Office365UPNSuffixLookup_Click;
            comboBoxTemplate1Office365Mode.SelectionChanged += comboBoxTemplate1Office365Mode_SelectionChanged;
            comboBoxTemplate1Office365AzureEnvironment.SelectionChanged += comboBoxTemplate1Office365Mode_SelectionChanged;
            buttonTemplate1Office365OAuth.Click += buttonTemplate1Office365OAuth_Click;
            checkBoxCloudOnly.Checked += checkBoxCloudOnly_Checked;
            checkBoxCloudOnly.Unchecked += checkBoxCloudOnly_Checked;
            textBoxTemplate1Office365UserAccountFormat.TextChanged += textBoxTemplate1UserOffice365AccountFormat_TextChanged;
            buttonTemplate1Office365UpnLookup.Click += buttonTemplate1Office365UPNLookup_Click;
            buttonOffice365FormatHelp.Click += buttonFormatHelp_Click;
            textBoxTemplate1Office365UserEMailFormat.TextChanged += textBoxTemplate1UserUPNformat_TextChanged;
            buttonOffice365UserAccountFormatEmailLookup.Click += buttonOffice365UserEMailFormatLookup_Click;
            textBoxTemplate1Office365DisplayNameFormat.TextChanged += textBoxTemplate1DisplayNameFormat_TextChanged;
            buttonUserAccountOffice365DisplayFormatLookup.Click += buttonUserAccountOffice365DisplayFormatLookup_Click;
            textBoxTemplate1Office365RemoteRoutingAddressFormat.TextChanged += textBoxTemplate1Office365RemoteRoutingAddress_TextChanged;
            buttonTemplate1Office365RemoteAddressLookup.Click += buttonTemplate1Office365RemoteAdressLookup_Click;
            txtPassword.KeyUp += txtPassword_KeyUp;
            btnRefreshSesstionType.Click += btnRefreshSesstionType_Click;
            expanderUserConfig.Collapsed += expande_Expanded_or_collaped;
            expanderUserConfig.Expanded += expande_Expanded_or_collaped;
            tabControl3TemplateUserConfig.SelectionChanged += tabControl3Template1_SelectionChanged;
            buttonTemplate1OfficeLookup.Click += buttonTemplate1OfficeLookup_Click;
            buttonTemplate1OfficeLovs.Click += buttonTemplate1OfficeLovClicked;
            buttonTemplate1CompanyLookup.Click += buttonTemplate1CompanyLookup_Click;
            buttonTemplate1CompanyLovs.Click += buttonTemplate1CompanyLovs_Click;
            buttonTemplate1DepartmentLookup.Click += buttonTemplate1DepartmentLookup_Click;
            buttonTemplate1DepartmenetLovs.Click += buttonTemplate1DepartmenetLovs_Click;
            buttonTemplate1ManagerLookup.Click += buttonTemplate1ManagerLookup_Click;
            buttonTemplate1ManagerLovs.Click += buttonTemplate1ManagerLovs_Click;
            buttonHomeFolderFormatHelp.Click += buttonHomeFolderFormatHelp_Click;
            textBoxTemplate1ExpirationInDays.TextChanged += textBoxTemplate1ExpirationInDays_TextChanged;
            buttonTemplate1ADdepartmentNumberLookup.Click += buttonTemplate1ADdepartmentNumberLookup_Click;
            buttonTemplate1ADdivisionLookup.Click += buttonTemplate1ADdivisionLookup_Click;
            buttonTemplate1ADemployeeTypeLookup.Click += buttonTemplate1ADemployeeTypeLookup_Click;
            buttonTemplate1ADPhotoPath.Click += buttonTemplate1ADPhotoPath_Click;
            buttonTemplate1ADGroups.Click += buttonTemplate1ADGroups_Click;
            buttonCopyUserGroups.Click += buttonCopyGroups_Click;
            buttonAddCustomAttribute.Click += buttonAddCustomAttribute_Click;
            buttonDeleteCustomAttribute.Click += buttonDeleteCustomAttribute_Click;
            buttonTemplate1ExchangeAdditonalSMTPLookup.Click += buttonTemplate1ExchangeAdditonalSMTPLookup_Click;
            buttonTemplate1ExchangePrimarySMTPLookup.Click += buttonTemplate1ExchangePrimarySMTPLookup_Click;
            buttonTemplate1GrantThispermission.Click += buttonTemplate1GrantThispermission_Click;
            buttonTemplate1ExchangeGrantfullaccesspermissionto.Click += buttonTemplate1ExchangeGrantfullaccesspermissionto_Click;
            buttonTemplate1Forwardto.Click += buttonTemplate1Forwardto_Click;
            CheckBoxExchangeUMEnabled.Checked += CheckBoxExchangeUMEnabled_Checked;
            buttonUMMailboxPolicyLookup.Click += buttonUMMailboxPolicyLookup_Click;
            buttonTemplate1ClientVersionPolicyLookup.Click += buttonTemplate1ClientVersionPolicyLookup_Click;
            buttonTemplate1LocationPolicyLookup.Click += buttonTemplate1LocationPolicyLookup_Click;
            buttonTemplate1ClientPolicyLookup.Click += buttonTemplate1ClientPolicyLookup_Click;
            buttonTemplate1VoicePolicyLookup.Click += buttonTemplate1VoicePolicyLookup_Click;
            buttonTemplate1LineURILookup.Click += buttonTemplate1LineURILookup_Click;
            buttonTemplate1PINPolicyLookup.Click += buttonTemplate1PINPolicyLookup_Click;
            buttonTemplate1DialPlanLookup.Click += buttonTemplate1DialPlanLookup_Click;
            buttonTemplate1Lync2010ArchivingPolicyLookup.Click += buttonTemplate1Lync2010ArchivingPolicyLookup_Click;
            buttonCustomScriptsBrowse.Click += buttonCustomScriptsBrowse_Click;
            buttonUserScriptAumentFormatLookup.Click += buttonEditCustomScriptArgumentMacro_Click;
            btnAdd.Click += btnCustomScriptAdd_Click;
            btnDelete.Click += btnCustomScriptDelete_Click;
            ListViewCustomScripts.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(ScriptsGridViewColumnHeaderClickedHandler));
            buttonTemplate1Office365Lookup.Click += buttonTemplate1Office365Lookup_Click;
            buttonTemplate1Office365Lovs.Click += buttonTemplate1Office365LovClicked;
            buttonTemplate1Office365ManagerLookup.Click += buttonTemplate1Office365ManagerLookup_Click;
            buttonTemplate1Office365ForwardtoLookup.Click += buttonTemplate1Office365ForwardtoLookup_Click;
            buttonTemplate1Office365LicenseLookup.Click += buttonTemplate1Office365AccountSkuIdLookup_Click;
            buttonTemplate1Office365LicenseModeAccountServicePlansLookup.Click += buttonTemplate1Office365LicenseModeAccountServicePlansLookup_Click;
            buttonTemplate1Office365Groups.Click += buttonTemplate1Office365Groups_Click;
            buttonTemplate1Office365DCLookup.Click += buttonTemplate1Office365DCLookup_Click;
            buttonTemplate1Office365DCTest.Click += buttonTemplate1Office365DCTest_Click;
            buttonTemplate1Office365HybridLookup.Click += buttonTemplate1Office365ExchangeHybridLookup_Click;
            buttonTemplate1Office365HybridTest.Click += buttonTemplate1Office365HybridTest_Click;
            buttonDCLookup.Click += buttonDCLookup_Click;
            comboBoxSalesForce_AliasFormat.SelectionChanged += comboBoxSalesForce_AliasFormat_SelectionChanged;
            comboBoxSalesForce_EmailFormat.SelectionChanged += comboBoxSalesForce_EmailFormat_SelectionChanged;
            comboBoxSalesForce_UsernameFormat.SelectionChanged += comboBoxSalesForce_UsernameFormat_SelectionChanged;
            comboBoxSalesForce_CommunityNicknameFormat.SelectionChanged += comboBoxSalesForce_CommunityNicknameFormat_SelectionChanged;
            comboBoxSalesForce_PasswordSetting.SelectionChanged += comboBoxSalesForce_PasswordSetting_SelectionChanged;
            buttonSalesForce_RoleLookup.Click += buttonSalesForce_RoleLookup_Click;
            buttonSalesForce_ProfileLookup.Click += buttonSalesForce_ProfileLookup_Click;
            textBoxTemplate1FirstName.TextChanged += textBoxTemplate1FirstName_TextChanged;
            textBoxTemplate1Initials.TextChanged += textBoxTemplate1Initials_TextChanged;
            textBoxTemplate1SamAccountName.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(btnVerifySamAccountName_Click));
            textBoxTemplate1SamAccountName.TextChanged += textBoxTemplate1SamAccountName_TextChanged;
            buttonTitletextLovs.Click += buttonTitletextLovs_Click;
            textBoxTemplate1LastName.TextChanged += textBoxTemplate1LastName_TextChanged;
            checkBoxTemplate1ADaccount.Checked += checkBoxTemplate1ADaccount_Checked;
            checkBoxTemplate1ExchangeMailbox.Checked += checkBoxTemplate1ExchangeMailbox_Checked;
            checkBoxTemplate1LyncAccount.Checked += checkBoxTemplate1LyncAccount_Checked;
            checkBoxRunCustomScript.Checked += checkBoxRunCustomScript_Checked;
            checkBoxTemplate1CreateOffice365Account.Checked += checkBoxTemplate1CreateOffice365Account_Checked;
            checkBoxTemplate1CreateSalesForceAccount.Checked += checkBoxTemplate1CreateSalesForceAccount_Checked;
            checkBoxTemplate1CreateWebExeAccount.Checked += checkBoxTemplate1CreateWebExAccount_Checked;
            buttonTemplate1CreateAccounts.Click += buttonTemplate1CreateAccounts_Click;
            buttonTemplate1ScheduleCreateAccounts.Click += buttonTemplate1ScheduleCreateAccounts_Click;
        }

        #endregion
    }
}
