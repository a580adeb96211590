/*
 * Edits the scheduled auto provisioning setup: a source CSV or TSV file, column-to-attribute
 * mappings, rules, a default template, macro formats, target IT systems, a run-as account and a
 * daily run time. The constructor fills the hour and minute lists, loads the persisted
 * configuration through initFromConfig, and then shows only the system checkboxes that are enabled
 * in common settings. Save validates the form, builds a fresh configuration from the controls, and
 * persists it through PersistSetting. It then registers a daily Windows scheduled task with
 * schtasks that starts this executable with -runAutoProvisioning. The run-as account must pass
 * AdUtil.verifyAdUser in the same window before save is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for AutoProvisioningConfig.xaml
    /// </summary>
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Shapes;
    using System.IO;
    using System.Diagnostics;
    using System.Security.Principal;
    using System.Threading;

    public partial class AutoProvisioningConfig : Window
    {
        #region Private Member
        /// <summary>
        /// Backs the ColumnMaps property; initFromConfig refills it from the saved configuration,
        /// and the add and delete mapping buttons edit it in place.
        /// </summary>
        private ObservableCollectionEx<ColumnMap> columnMaps = new ObservableCollectionEx<ColumnMap>();
        private MacroManager macroManager = MacroManager.getInstance();
        /// <summary>
        /// Set only by buttonVerifyUser_Click; buttonSave_Click refuses to save while it is false,
        /// so each new window needs one successful verification first.
        /// </summary>
        private bool UserVerified;
        #endregion

        /// <summary>
        /// Returns the field instance itself, not a copy, so edits made through it and through the
        /// mapping buttons act on the same collection.
        /// </summary>
        public ObservableCollectionEx<ColumnMap> ColumnMaps
        {
            get
            {
                return columnMaps;
            }
        }

        #region Constructor
        public AutoProvisioningConfig()
        {
            InitializeComponent();

            // The template list comes from TemplateManager and the first entry is preselected; a
            // saved configuration can replace the selection in initFromConfig.
            comboBoxDefaultTemplate.ItemsSource = TemplateManager.getInstance().getAllTemplates();
            comboBoxDefaultTemplate.SelectedIndex = 0;
            checkBoxSystemAD.IsChecked = true;

            // Hours are offered as 0 to 11 and combined with the AM/PM combo later; for example 3
            // with PM becomes 15 in scheduleTask.
            for (int i = 0; i < 12; i++)
            {
                comboBoxHour.Items.Add(i.ToString());
            }
            // Minutes are offered only in steps of ten: 0, 10, 20, 30, 40 and 50. A saved minute
            // outside these values will not match any item in initFromConfig.
            for (int i = 0; i < 60; i += 10)
            {
                comboBoxMinute.Items.Add(i.ToString());
            }

            PersistSetting ps = PersistSetting.getInstance();
            this.currentAutoProvConfig = ps.AutoProvConfig;

            // The lists above must be filled first, because initFromConfig selects hour and minute
            // by matching these string items.
            initFromConfig();

            // Runs after initFromConfig, so a saved system choice is set on each checkbox even if
            // that checkbox is then left out of the panel.
            showHideSystems();
        }

        /// <summary>
        /// Rebuilds the system panel from scratch with only the checkboxes whose IT system is
        /// enabled in common settings. Checkboxes left out still exist and keep their checked
        /// state, and getAutoProvisioningConfigFromUI reads every one of them regardless of whether
        /// it is shown.
        /// </summary>
        private void showHideSystems()
        {
            wrapPanelSystems.Children.Clear();

            PersistSetting ps = PersistSetting.getInstance();
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.ACTIVE_DIRECTORY))
            {
                wrapPanelSystems.Children.Add(checkBoxSystemAD);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.OUT_LOOK_CORP))
            {
                wrapPanelSystems.Children.Add(checkBoxSystemExchange);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.LYNC))
            {
                wrapPanelSystems.Children.Add(checkBoxSystemLync);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.CUSTOM_SCRIPT))
            {
                wrapPanelSystems.Children.Add(checkBoxSystemCustomScript);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.OFFICE365))
            {
                wrapPanelSystems.Children.Add(checkBoxSystemOffice365);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.SALES_FORCE_CORP))
            {
                wrapPanelSystems.Children.Add(checkBoxSystemSalesForce);
            }
            if (ps.CommonSettings.isITSystemEnabled(ITSystem.WEB_EX))
            {
                wrapPanelSystems.Children.Add(checkBoxSystemWebEx);
            }
        }
        #endregion

        #region UI Event Handlers

        #region Logon as user
        /// <summary>
        /// Checks the typed account and password through AdUtil.verifyAdUser. Any exception counts
        /// as failure: it is shown to the user and clears the verified flag, so save is blocked
        /// again.
        /// </summary>
        private void buttonVerifyUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AdUtil.verifyAdUser(textboxUserName.Text, passwordBoxPassword.Password);
                MessageBox.Show("User logon successful.");
                UserVerified = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                textboxUserName.Focus();
                UserVerified = false;
            }
        }
        #endregion

        #region Source file
        /// <summary>
        /// Browses for the source file with a filter matching the TSV or CSV radio button. It then
        /// parses the file at once, so its column names are ready for the mapping and rule dialogs.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog();
            if (radioButtonTsv.IsChecked.GetValueOrDefault())
            {
                openDialog.DefaultExt = ".tsv";
                openDialog.Filter = "TSV Files (*.tsv)|*.tsv|All Files(*.*)|*.*";
            }
            else
            {
                openDialog.DefaultExt = ".csv";
                openDialog.Filter = "CSV Files (*.csv)|*.csv|All Files(*.*)|*.*";
            }

            if (openDialog.ShowDialog().GetValueOrDefault())
            {
                textboxDataSource.Text = openDialog.FileName;

                // Records the format that was selected when the file was picked.
                SourceFileFormatTsv = radioButtonTsv.IsChecked.GetValueOrDefault();

                try
                {
                    parseSourceFile(textboxDataSource.Text);
                }
                catch (Exception)
                {
                    // parseSourceFile has shown the error; the previous source file stays loaded.
                }
            }
        }

        /// <summary>
        /// Replaces CurrentProvioningSourceFile only when ProvioningSourceFile builds without
        /// error, using the format shown by the TSV radio button at call time. On failure it shows
        /// the path and error, then rethrows so the caller can stop; during a save this leads to a
        /// second message from buttonSave_Click.
        /// </summary>
        private void parseSourceFile(string path)
        {
            try
            {
                CurrentProvioningSourceFile = new ProvioningSourceFile(path, radioButtonTsv.IsChecked.GetValueOrDefault());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to parse auto provisioning source file: " + path + ".\n Error: " + ex.Message);

                throw ex;
            }

        }

        public bool SourceFileFormatTsv
        {
            get;
            set;
        }
        #endregion

        #region Field mapping
        /// <summary>
        /// Requires a parsed source file because the Add_Field dialog offers its column names; the
        /// existing maps are passed in as well. A blank CsvColumnName after the dialog closes adds
        /// nothing.
        /// </summary>
        private void buttonAddMapping_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentProvioningSourceFile == null)
            {
                MessageBox.Show("Select a source file");
                return;
            }

            Add_Field add_Field = new Add_Field(CurrentProvioningSourceFile.ColumnNames, columnMaps.ToArray());
            add_Field.Owner = this;
            add_Field.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            add_Field.ShowDialog();
            if (!string.IsNullOrWhiteSpace(add_Field.CsvColumnName))
            {
                columnMaps.Add(new ColumnMap(add_Field.CsvColumnName, add_Field.AdAttributeName));
            }
        }

        private void buttonDeleteMapping_Click(object sender, RoutedEventArgs e)
        {
            // The type test also covers the case of no selection, since a null SelectedItem is not
            // a ColumnMap.
            object selected = listViewAdAttributeMapping.SelectedItem;
            if (selected is ColumnMap)
            {
                ColumnMap columnMap = (ColumnMap)selected;
                columnMaps.Remove(columnMap);
            }
        }
        public ProvioningSourceFile CurrentProvioningSourceFile { get; set; }

        #endregion

        #region Cancel/Save
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Checks run in this order: hour, minute, verified user, source file; the first failure
        /// shows a message and stops. An exception while saving or scheduling is shown, logged and
        /// keeps the window open. Otherwise the window closes, including when the user cancels the
        /// scheduling prompt or schtasks reports a failure, since scheduleTask reports those itself
        /// without throwing.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            if (comboBoxHour.SelectedIndex < 0)
            {
                MessageBox.Show("Select hour");
                comboBoxHour.Focus();
                return;
            }

            if (comboBoxMinute.SelectedIndex < 0)
            {
                MessageBox.Show("Select minute");
                comboBoxMinute.Focus();
                return;
            }

            if (!UserVerified)
            {
                MessageBox.Show("Please verify user password");
                return;
            }


            if (CurrentProvioningSourceFile == null)
            {
                MessageBox.Show("Please select a source file");
                textboxDataSource.Focus();
                return;
            }

            try
            {
                saveAutoProvisioningConfig();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save configuration. Error: " + ex.Message);
                LoggerSimple.LogError("Config", "Failed to save auto provisioning data", ex);
                return;
            }


            this.Close();
        }

        /// <summary>
        /// Builds a schtasks /Create command for a daily task and runs it after the user confirms.
        /// The run-as account and password are added only when a user name is typed, and each is
        /// passed through quoteArgument. The task name is built from the source file's name only,
        /// so sources with the same file name in different folders produce the same task name.
        /// </summary>
        private void scheduleTask()
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "schtasks";

            string Arguments = "/Create";
            string passwordArgument = null;

            if (!string.IsNullOrWhiteSpace(textboxUserName.Text))
            {
                Arguments += " /RU " + quoteArgument(textboxUserName.Text);
                passwordArgument = " /RP " + quoteArgument(passwordBoxPassword.Password);
                Arguments += passwordArgument;
            }

            Arguments += " /SC DAILY";

            //Windows vista and after
            if (Environment.OSVersion.Version.Major > 5)
            {
                Arguments += " /RL HIGHEST";
            }
            else
            {
                Arguments += " /V1";
            }

            // Converts the 12-hour choice to a 24-hour time: index 0 of comboBoxAmPm keeps the
            // hour, and any other index adds 12. For example 9 and 0 with AM give 09:00, and 0
            // with PM gives 12:00.
            int hour = int.Parse(comboBoxHour.Text);
            int minute = int.Parse(comboBoxMinute.Text);
            if (comboBoxAmPm.SelectedIndex != 0)
            {
                hour += 12;
            }
            DateTime nextDay = DateTime.Now.AddDays(1);
            nextDay = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, hour, minute, 0);

            string timeText = string.Format("{0:D2}:{1:D2}", hour, minute);
            Arguments += " /ST " + timeText;

            // The command runs this executable with -runAutoProvisioning; constructCommandLine has
            // already escaped its inner quotes so it fits inside this quoted /TR value.
            Arguments += " /TR \"" + constructCommandLine() + "\"";
            Arguments += " /TN \"Z-Hire-Auto-Provisioning-" + System.IO.Path.GetFileName(CurrentProvioningSourceFile.SourceFilePath) + "\"";

            psi.Arguments = Arguments;

            // With UseShellExecute on, the runas verb makes Windows ask for elevation on major
            // version 6 and later before schtasks starts.
            psi.UseShellExecute = true;
            if (Environment.OSVersion.Version.Major >= 6)
            {
                psi.Verb = "runas";
            }

            // The logged command swaps the whole password argument for a placeholder, so the
            // password text is not written to the log.
            string cmdDebug = passwordArgument == null ? Arguments : Arguments.Replace(passwordArgument, " /RP {password}");
            LoggerSimple.LogInfo("Scheduling Z-Hire auto provisioning: schtasks " + cmdDebug);

            string errorMessage = null;
            if (
                MessageBox.Show("Schedule to run Z-Hire auto provisioning at " + timeText + "?", "Please confirm", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK)
                == MessageBoxResult.OK)
            {
                using (Process proc = new Process())
                {
                    proc.StartInfo = psi;
                    proc.Start();
                    // Waits for schtasks to finish and stops on a non-zero exit code, so the
                    // success log, message and mail follow only if schtasks succeeded.
                    proc.WaitForExit();
                    if (proc.ExitCode != 0)
                    {
                        ActionLogManager.getInstance().addActionLog("AutoProvisioning", "Schedule AutoProvisioning", ZActionResult.FAILED, "schtasks exited with code " + proc.ExitCode);
                        MessageBox.Show("Scheduling failed. schtasks exited with code " + proc.ExitCode);
                        return;
                    }
                }

                // Reached only after a zero exit code; the success entry is written to the action
                // log before the message is shown.
                ActionLogManager.getInstance().addActionLog("AutoProvisioning", "Schedule AutoProvisioning", ZActionResult.SUCCEDED, "Auto provisioning is scheduled");

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    MessageBox.Show(errorMessage);
                }
                else
                {
                    MessageBox.Show("Scheduled. Go to Windows task scheduler to verify or modify the scheduled task");
                }

                // Mail is sent on a separate thread so the SMTP call does not hold up the window;
                // this happens only when scheduling was confirmed and schtasks succeeded.
                new Thread(new ParameterizedThreadStart(sendNotification)).Start();
            }
        }

        /// <summary>
        /// Quotes one argument for the Windows command-line parsing convention, counting
        /// backslashes until the next character shows how to write them. Before a quote they are
        /// doubled and one more escapes the quote; before any other character they stay as they
        /// are; at the end they are doubled so the closing quote is not escaped. For example
        /// C:\dir\ becomes "C:\dir\\", and say "hi" becomes "say \"hi\"". Null is treated as empty
        /// and gives a bare pair of quotes.
        /// </summary>
        private static string quoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Looks up the SMTP setting and sends the scheduling notice only when one exists. A send
        /// failure is shown in a message box rather than rethrown, because this runs on its own
        /// thread and nothing waits on it.
        /// </summary>
        private void sendNotification(object param)
        {
            SmtpBralafen smtp = PersistSetting.getInstance().getSmtpSetting();
            if (smtp != null)
            {
                try
                {
                    smtp.sendMail((string[])null, "Z-Hire auto provisioning job scheduled", "A future job is scheduled to auto-provision user");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Email notification failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Takes the running executable's path from the first command-line argument. A path with a
        /// space is wrapped in backslash-escaped quotes because the result goes inside the quoted
        /// /TR value; for example C:\Program Files\app.exe becomes \"C:\Program Files\app.exe\"
        /// -runAutoProvisioning.
        /// </summary>
        private string constructCommandLine()
        {
            string[] args = Environment.GetCommandLineArgs();

            //the first one is the executable path
            string exePath = args[0];
            if (exePath.Contains(' '))
            {
                exePath = "\\\"" + exePath + "\\\"";
            }
            exePath += " -runAutoProvisioning";

            return exePath;
        }

        /// <summary>
        /// Persists first and schedules second, so the settings stay saved even if scheduling is
        /// cancelled or schtasks fails; an exception from either step propagates to
        /// buttonSave_Click.
        /// </summary>
        private void saveAutoProvisioningConfig()
        {

            this.currentAutoProvConfig = getAutoProvisioningConfigFromUI();
            PersistSetting ps = PersistSetting.getInstance();
            ps.AutoProvConfig = currentAutoProvConfig;
            ps.SaveSetting();

            scheduleTask();
        }

        /// <summary>
        /// Builds a new configuration object from the controls rather than editing the loaded one.
        /// The hour is stored as the 0 to 11 value, with the AM/PM choice kept separately. The
        /// source file is parsed again from the path text box, so a file that has changed or
        /// vanished since it was picked fails the save here.
        /// </summary>
        private AutoProvisioningConfiguration getAutoProvisioningConfigFromUI()
        {
            AutoProvisioningConfiguration autoProvConfig = new AutoProvisioningConfiguration();

            autoProvConfig.RunAtHour = int.Parse(comboBoxHour.Text);
            autoProvConfig.RunAtMinute = int.Parse(comboBoxMinute.Text);
            autoProvConfig.RunAtPM = comboBoxAmPm.SelectedIndex > 0 ? true : false;

            autoProvConfig.DuplicateUsernameMacroFormat = textboxUsernameRule.Text;
            autoProvConfig.DuplicateCNMacroFormat = textBoxTemplate1UserCNformat.Text;

            autoProvConfig.RunAsUserName = textboxUserName.Text;
            // The password is stored only in encrypted form. initFromConfig decrypts it with the
            // matching Crypto.decrypt.
            autoProvConfig.RunAsUserPawword = Crypto.encrypt(passwordBoxPassword.Password);

            // A new list is created from the mappings, so later adds or removes in the window's
            // collection do not change the saved list.
            autoProvConfig.ColumnMapList = new List<ColumnMap>(ColumnMaps);
            autoProvConfig.DefaultTemplate = (Template)comboBoxDefaultTemplate.SelectedItem;

            // Rules are taken straight from the list view items in display order, because the rule
            // buttons keep them in Items.
            autoProvConfig.Rules = new List<Rule>();
            foreach (object o in listViewRules.Items)
            {
                autoProvConfig.Rules.Add((Rule)o);
            }

            parseSourceFile(textboxDataSource.Text);
            autoProvConfig.SourceFile = CurrentProvioningSourceFile;

            // Each checked box adds its system whether or not showHideSystems placed it in the
            // panel.
            if (checkBoxSystemAD.IsChecked.GetValueOrDefault())
            {
                autoProvConfig.ActionSystems.Add(ITSystem.ACTIVE_DIRECTORY);
            }
            if (checkBoxSystemExchange.IsChecked.GetValueOrDefault())
            {
                autoProvConfig.ActionSystems.Add(ITSystem.OUT_LOOK_CORP);
            }
            if (checkBoxSystemLync.IsChecked.GetValueOrDefault())
            {
                autoProvConfig.ActionSystems.Add(ITSystem.LYNC);
            }
            if (checkBoxSystemOffice365.IsChecked.GetValueOrDefault())
            {
                autoProvConfig.ActionSystems.Add(ITSystem.OFFICE365);
            }
            if (checkBoxSystemSalesForce.IsChecked.GetValueOrDefault())
            {
                autoProvConfig.ActionSystems.Add(ITSystem.SALES_FORCE_CORP);
            }
            if (checkBoxSystemWebEx.IsChecked.GetValueOrDefault())
            {
                autoProvConfig.ActionSystems.Add(ITSystem.WEB_EX);
            }
            if (checkBoxSystemCustomScript.IsChecked.GetValueOrDefault())
            {
                autoProvConfig.ActionSystems.Add(ITSystem.CUSTOM_SCRIPT);
            }

            return autoProvConfig;
        }
        #endregion

        public AutoProvisioningConfiguration currentAutoProvConfig { get; set; }

        /// <summary>
        /// Fills the UI from the persisted configuration. If there is none, the constructor
        /// defaults stay: the first template and the AD system checked. A saved config sets the
        /// AD check to match it; the other system checkboxes are only ever set to true here.
        /// </summary>
        private void initFromConfig()
        {
            if (currentAutoProvConfig == null)
            {
                return;
            }

            // Selection works by matching the number's string form against the combo items. A
            // value not in the list leaves the combo unselected, and save then asks for it.
            comboBoxHour.SelectedItem = currentAutoProvConfig.RunAtHour.ToString() ?? "";
            comboBoxMinute.SelectedItem = currentAutoProvConfig.RunAtMinute.ToString() ?? "";
            comboBoxAmPm.SelectedIndex = currentAutoProvConfig.RunAtPM == true ? 1 : 0;

            textboxUserName.Text = currentAutoProvConfig.RunAsUserName;
            // The password box is filled, but UserVerified stays false, so the account must still
            // be verified before saving again.
            passwordBoxPassword.Password = Crypto.decrypt(currentAutoProvConfig.RunAsUserPawword);

            textboxUsernameRule.Text = currentAutoProvConfig.DuplicateUsernameMacroFormat;
            textBoxTemplate1UserCNformat.Text = currentAutoProvConfig.DuplicateCNMacroFormat;

            // The collection is cleared and refilled rather than replaced, so the ColumnMaps
            // instance stays the same.
            columnMaps.Clear();
            foreach (ColumnMap columnMap in currentAutoProvConfig.ColumnMapList)
            {
                columnMaps.Add(columnMap);
            }

            comboBoxDefaultTemplate.SelectedItem = currentAutoProvConfig.DefaultTemplate;

            listViewRules.Items.Clear();
            foreach (Rule rule in currentAutoProvConfig.Rules)
            {
                listViewRules.Items.Add(rule);
            }
            // The saved source file object is reused here without parsing; it is parsed again only
            // on save.
            CurrentProvioningSourceFile = currentAutoProvConfig.SourceFile;
            textboxDataSource.Text = CurrentProvioningSourceFile == null ? "" : CurrentProvioningSourceFile.SourceFilePath;
            // Save parses the file again with the format the radio buttons show.
            if (CurrentProvioningSourceFile != null && CurrentProvioningSourceFile.IsTsv) radioButtonTsv.IsChecked = true;

            //check IT systems
            checkBoxSystemAD.IsChecked = currentAutoProvConfig.ActionSystems.Contains(ITSystem.ACTIVE_DIRECTORY);
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.OUT_LOOK_CORP))
            {
                checkBoxSystemExchange.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.LYNC))
            {
                checkBoxSystemLync.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.CUSTOM_SCRIPT))
            {
                checkBoxSystemCustomScript.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.OFFICE365))
            {
                checkBoxSystemOffice365.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.SALES_FORCE_CORP))
            {
                checkBoxSystemSalesForce.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.WEB_EX))
            {
                checkBoxSystemWebEx.IsChecked = true;
            }
        }

        #region Macro Event Handler
        private void buttonUserAccountFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(textboxUsernameRule);
        }

        private void buttonUserCNFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(textBoxTemplate1UserCNformat);
        }


        /// <summary>
        /// The macro definition is looked up by the text box's Name, so renaming these controls in
        /// the XAML changes which definition is shown. The text changes only if the dialog reports
        /// Confirmed.
        /// </summary>
        private void editAccountMacro(TextBox tb)
        {
            MacroFormatWindow macroFormatWindow = new MacroFormatWindow(macroManager.getMacroDefinitionByFieldName(tb.Name));
            macroFormatWindow.Owner = this;
            macroFormatWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            macroFormatWindow.ShowDialog();

            if (macroFormatWindow.Confirmed)
            {
                tb.Text = macroFormatWindow.SelectedFormat;
            }
        }
        #endregion
        #endregion

        private void buttonRunNow_Click(object sender, RoutedEventArgs e)
        {
            AutoProvisioningConfiguration autoProvisioningConfig = this.getAutoProvisioningConfigFromUI();
        }

        /// <summary>
        /// Like adding a mapping, defining a rule needs the parsed source file's column names. Null
        /// is passed for a new rule, while editing passes the selected rule.
        /// </summary>
        private void ButtonAddRule_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentProvioningSourceFile == null)
            {
                MessageBox.Show("Select a source file");
                return;
            }

            Define_Rule defineRule = new Define_Rule(CurrentProvioningSourceFile.ColumnNames, null);
            defineRule.Owner = this;
            defineRule.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            defineRule.ShowDialog();

            if (defineRule.RuleConfirmed)
            {
                Rule rule = defineRule.rule;
                listViewRules.Items.Add(rule);
            }
        }

        private void ButtonDeleteRule_Click(object sender, RoutedEventArgs e)
        {
            if (listViewRules.SelectedIndex >= 0)
            {
                listViewRules.Items.RemoveAt(listViewRules.SelectedIndex);
            }
        }

        /// <summary>
        /// Replaces the rule at the same index, so its position in the list and in the saved Rules
        /// order is kept. Nothing changes unless the dialog reports RuleConfirmed.
        /// </summary>
        private void ButtonEditRule_Click(object sender, RoutedEventArgs e)
        {
            if (listViewRules.SelectedIndex >= 0)
            {
                int pos = listViewRules.SelectedIndex;
                Rule rule = (Rule)listViewRules.SelectedItem;

                Define_Rule defineRule = new Define_Rule(CurrentProvioningSourceFile.ColumnNames, rule);
                defineRule.Owner = this;
                defineRule.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                defineRule.ShowDialog();

                if (defineRule.RuleConfirmed)
                {
                    listViewRules.Items.RemoveAt(pos);
                    listViewRules.Items.Insert(pos, defineRule.rule);
                }
            }
        }

        /// <summary>
        /// Every size change sets SizeToContent back to WidthAndHeight, so the window fits its
        /// content again after a resize.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
        }
    }
}
