/*
 * Edits the saved auto-deprovisioning settings and turns them into a daily Windows scheduled task.
 * The constructor loads the configuration from the PersistSetting singleton and initFromConfig
 * copies it into the controls; choosing a file builds a ProvioningSourceFile whose ColumnNames
 * feed the rule and column pickers. Save requires the run-as account to have been verified in this
 * session, then getAutoProvisioningConfigFromUI builds a fresh configuration, it is persisted, and
 * scheduleTask calls schtasks to rerun this executable with -runAutoDeprovisioning. Settings are
 * written before the task is created, so a cancelled or failed schedule still leaves them saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Microsoft.Win32;

namespace SelvaTor
{
    public partial class AutoDeprovisioning : Window
    {
        #region Properties

        /// <summary>
        /// Loaded from the persisted settings at startup and replaced by a newly built object on
        /// each save; null means nothing was saved yet and the controls keep their defaults.
        /// </summary>
        public AutoDeprovisioningConfiguration currentAutoProvConfig { get; set; }

        /// <summary>
        /// Parsed source file whose ColumnNames back the rule and column dialogs; it comes from the
        /// saved configuration or from a successful file pick.
        /// </summary>
        public ProvioningSourceFile CurrentProvioningSourceFile { get; set; }

        #endregion Properties

        /// <summary>
        /// Set only by the verify button; save refuses to continue until it is true, so even a
        /// password restored from settings has to be verified again.
        /// </summary>
        bool UserVerified = false;
        /// <summary>
        /// Records the TSV choice at the moment a file was picked; saving reads the radio button
        /// instead.
        /// </summary>
        public bool SourceFileFormatTsv { get; set; }

        public AutoDeprovisioning()
        {
            this.InitializeComponent();
            comboBoxDefaultTemplate.ItemsSource = TemplateManager.getInstance().getAllTemplates();
            comboBoxDefaultTemplate.SelectedIndex = 0;
            checkBoxSystemAD.IsChecked = true;
            // Hours are 0 to 11 with a separate AM/PM box, and minutes run in steps of ten (0, 10,
            // ... 50); scheduleTask turns these into 24-hour time.
            for (int hour = 0; hour < 12; hour++)
            {
                comboBoxHour.Items.Add(hour.ToString());
            }
            for (int minute = 0; minute < 60; minute += 10)
            {
                comboBoxMinute.Items.Add(minute.ToString());
            }
            PersistSetting persist = PersistSetting.getInstance();
            currentAutoProvConfig = persist.AutoDeprovConfig;
            initFromConfig();
        }
        private void initFromConfig()
        {
            if (currentAutoProvConfig == null) return;
            // Items are strings, so the stored numbers are matched as text; a value not in the
            // list, such as minute 15, leaves nothing selected and save will ask for it.
            comboBoxHour.SelectedItem = currentAutoProvConfig.RunAtHour.ToString() ?? "";
            comboBoxMinute.SelectedItem = currentAutoProvConfig.RunAtMinute.ToString() ?? "";
            comboBoxAmPm.SelectedIndex = currentAutoProvConfig.RunAtPM ? 1 : 0;
            textboxUserName.Text = currentAutoProvConfig.RunAsUserName;
            // The stored password is kept encrypted and only decrypted into the box here;
            // getAutoProvisioningConfigFromUI encrypts it again on save.
            passwordBoxPassword.Password = Crypto.decrypt(currentAutoProvConfig.RunAsUserPawword);
            // The column buttons and rule dialogs read this object, which lets them work without
            // picking the file again.
            CurrentProvioningSourceFile = currentAutoProvConfig.SourceFile;
            textboxDataSource.Text = CurrentProvioningSourceFile.SourceFilePath;
            if(CurrentProvioningSourceFile.IsTsv) radioButtonTsv.IsChecked = true;
            textBoxTermDateColName.Text = currentAutoProvConfig.TermDateColName;
            textBoxTermUsername.Text = currentAutoProvConfig.TermUsername;
            // With no stored type the radio buttons are left in their initial state.
            if (currentAutoProvConfig.UserNameType != null) radioIsUPN.IsChecked = currentAutoProvConfig.UserNameType.Equals("UPN") ? true : false;
            comboBoxDefaultTemplate.SelectedItem = currentAutoProvConfig.DefaultTemplate;
            // Rules go into the list as the same objects, and on save the list, not the old
            // configuration, is what gets read back.
            this.listViewRules.Items.Clear();
            foreach (Rule r in currentAutoProvConfig.Rules)
            {
                this.listViewRules.Items.Add(r);
            }
            textBoxTermDateColName.Text = currentAutoProvConfig.TermDateColName;
            textBoxTermUsername.Text = currentAutoProvConfig.TermUsername;
            // The AD box is set both ways, while the other systems are only switched on, so they
            // keep their initial state when absent.
            checkBoxSystemAD.IsChecked = currentAutoProvConfig.ActionSystems.Contains(ITSystem.ActiveDirectory);
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.Exchange))
            {
                checkBoxSystemExchange.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.SkypeForBusiness))
            {
                checkBoxSystemLync.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.FileSystemOperation))
            {
                checkBoxSystemFileOperations.IsChecked = true;
            }
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.Office365)) checkBoxSystemOffice365.IsChecked = true;
            if (currentAutoProvConfig.ActionSystems.Contains(ITSystem.Salesforce)) checkBoxSystemSalesForce.IsChecked = true;
        }

        private void buttonVerifyUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Failure is signalled by an exception, whose message is shown and which clears
                // the verified flag.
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

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in this order and stop at the first failure, focusing the related control
            // where there is one.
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

            if (string.IsNullOrWhiteSpace(textboxDataSource.Text))
            {
                MessageBox.Show("Please select a source file");
                textboxDataSource.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(this.textBoxTermDateColName.Text))
            {
                MessageBox.Show("Please select a Term Date Column");
                this.textBoxTermDateColName.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(this.textBoxTermUsername.Text))
            {
                MessageBox.Show("Please select a Term Username");
                this.textBoxTermUsername.Focus();
                return;
            }
            // Any exception while building, persisting or scheduling is logged with its stack
            // trace and keeps the window open so the input can be corrected.
            try
            {
                this.saveAutoDeprovisioningConfig();
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError(ex.StackTrace);
                MessageBox.Show("Failed to save configuration. Error: " + ex.Message);
                return;
            }
            this.Close();
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void saveAutoDeprovisioningConfig()
        {
            // The configuration is rebuilt from the controls rather than edited in place, so only
            // what the window shows is carried into the saved settings.
            currentAutoProvConfig = getAutoProvisioningConfigFromUI();

            PersistSetting persist = PersistSetting.getInstance();
            persist.AutoDeprovConfig = currentAutoProvConfig;
            persist.SaveSetting();

            scheduleTask();
        }
        private AutoDeprovisioningConfiguration getAutoProvisioningConfigFromUI()
        {
            AutoDeprovisioningConfiguration ret = new AutoDeprovisioningConfiguration();
            // Hour and minute stay in 12-hour form here, with RunAtPM holding the half of the day;
            // the first AM/PM item is AM.
            ret.RunAtHour = int.Parse(comboBoxHour.Text);
            ret.RunAtMinute = int.Parse(comboBoxMinute.Text);
            ret.RunAtPM = comboBoxAmPm.SelectedIndex > 0;
            ret.RunAsUserName = textboxUserName.Text;
            ret.RunAsUserPawword = Crypto.encrypt(passwordBoxPassword.Password);
            ret.DefaultTemplate = (Template)comboBoxDefaultTemplate.SelectedItem;
            // Anything other than the SAMAccountName radio being checked is stored as UPN.
            ret.UserNameType = radioIsSAMAccountName.IsChecked.Value ? "SAMAccountName" : "UPN";
            ret.Rules = new List<Rule>();
            foreach (var item in listViewRules.Items)
            {
                ret.Rules.Add((Rule)item);
            }
            // The format flag is written onto the source-file object itself, so the stored
            // configuration and this window share the same value.
            this.CurrentProvioningSourceFile.IsTsv = radioButtonTsv.IsChecked.Value;
            ret.SourceFile = CurrentProvioningSourceFile;
            ret.TermDateColName = this.textBoxTermDateColName.Text;
            ret.TermUsername = this.textBoxTermUsername.Text;
            // Each checked box adds one system; unchecked ones are simply left out of
            // ActionSystems.
            if (checkBoxSystemAD.IsChecked.GetValueOrDefault())
            {
                ret.ActionSystems.Add(ITSystem.ActiveDirectory);
            }
            if (checkBoxSystemExchange.IsChecked.GetValueOrDefault())
            {
                ret.ActionSystems.Add(ITSystem.Exchange);
            }
            if (checkBoxSystemLync.IsChecked.GetValueOrDefault())
            {
                ret.ActionSystems.Add(ITSystem.SkypeForBusiness);
            }
            if (checkBoxSystemOffice365.IsChecked.GetValueOrDefault())
            {
                ret.ActionSystems.Add(ITSystem.Office365);
            }
            if (checkBoxSystemSalesForce.IsChecked.GetValueOrDefault())
            {
                ret.ActionSystems.Add(ITSystem.Salesforce);
            }
            if (checkBoxSystemFileOperations.IsChecked.GetValueOrDefault())
            {
                ret.ActionSystems.Add(ITSystem.FileSystemOperation);
            }
            return ret;
        }

        private void parseSourceFile(string path)
        {
            // If the constructor throws, the assignment does not happen and the previously loaded
            // source file stays current, which button1_Click relies on.
            this.CurrentProvioningSourceFile = new ProvioningSourceFile(path, this.radioButtonTsv.IsChecked.GetValueOrDefault());
        }
        
        private string constructCommandLine()
        {
            // Element 0 of the command-line arguments is the running program, which the task
            // reruns with the switch added below.
            string opencmd = Environment.GetCommandLineArgs()[0];
            // The quotes are backslash-escaped because this string is later placed inside the
            // double-quoted /TR value, e.g. C:\Program Files\app.exe becomes \"C:\Program
            // Files\app.exe\".
            if (opencmd.Contains(' ')) //Quote it if it contains space
                opencmd = @"\""" + opencmd + @"\""";

            opencmd += " -runAutoDeprovisioning";
            return opencmd;

        }

        /// <summary>
        /// Wraps a value in double quotes for a Windows command line; backslashes are counted and
        /// only written once the next character is known, doubled and plus one before a quote,
        /// doubled before the closing quote, and left as they are elsewhere. Null becomes "".
        /// </summary>
        private static string quoteArgument(string value)
        {
            if (value == null) value = string.Empty;
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // For input a\"b (one backslash, then a quote) the quote gets 1*2+1 = 3
                // backslashes, so the result is "a\\\"b".
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                quoted.Append(c);
            }
            // Trailing backslashes are doubled so they do not escape the closing quote, e.g. dir\
            // becomes "dir\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        void sendNotification(object param)
        {
            // Runs on a background thread after a successful schedule, with the signature that
            // ParameterizedThreadStart requires. Nothing is sent when no SMTP setting is stored,
            // and a send failure is only reported in a message box.
            SmtpBralafen smtpSetting = PersistSetting.getInstance().getSmtpSetting();
            if (null != smtpSetting)
            {
                try
                {
                    smtpSetting.sendMail((string[])null, "Z-Term auto deprovisioning job scheduled", "A future job is scheduled to auto-deprovision user");
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show("Email notification failed: " + ex.Message);
                }
            }
        }
        private void scheduleTask()
        {
            LoggerSimple.LogDebug("Start Scheduling Task");

            var proc = new ProcessStartInfo();
            proc.FileName = "schtasks";
            var args = "/Create";
            // Both values go through quoteArgument so spaces or quotes in the name or password
            // stay inside a single argument.
            if (!string.IsNullOrWhiteSpace(this.textboxUserName.Text))
            {
                args += " /RU " + quoteArgument(this.textboxUserName.Text);
                args += " /RP " + quoteArgument(this.passwordBoxPassword.Password);
            }
            args += " /SC DAILY";
            // Versions after 5.x get the highest run level; older systems get /V1 instead.
            if (Environment.OSVersion.Version.Major > 5)
                args += " /RL HIGHEST";
            else
                args += " /V1";
            int scheduletHour = int.Parse(comboBoxHour.Text);
            int scheduleMinute = int.Parse(comboBoxMinute.Text);
            // PM adds 12 to the 0-11 hour, e.g. 3 PM becomes 15 and 0 PM becomes 12, giving the
            // 24-hour HH:mm that /ST takes, such as 15:30.
            if (comboBoxAmPm.SelectedIndex != 0)
                scheduletHour += 12;//If PM selected, add 12 hours

            string firstRunTimeString = string.Format("{0:D2}:{1:D2}", scheduletHour, scheduleMinute);
            args += " /ST " + firstRunTimeString;
            args += " /TR \"" + constructCommandLine() + "\"";
            // The task name ends with the source file's name, so files with different names get
            // separately named tasks.
            args += " /TN " + quoteArgument("Z-Term-Auto-Deprovisioning-" + Path.GetFileName(this.CurrentProvioningSourceFile.SourceFilePath));
            proc.Arguments = args;
            // The runas verb asks Windows to start schtasks elevated on version 6 and later.
            if (Environment.OSVersion.Version.Major >= 6)
                proc.Verb = "runas";

            // The logged copy swaps the quoted password for a placeholder so the password is not
            // written to the debug log.
            string cmdStr = proc.FileName + " " + args;
            if (!string.IsNullOrWhiteSpace(this.textboxUserName.Text))
            {
                cmdStr = cmdStr.Replace(" /RP " + quoteArgument(this.passwordBoxPassword.Password), " /RP <password_goes_here>");
            }
            LoggerSimple.LogDebug("Command: " + cmdStr);
            // Nothing is run unless the user confirms; cancelling only writes a debug line, and
            // the settings are already saved by then.
            if (System.Windows.MessageBox.Show("Schedule to run Z-Hire auto deprovisioning at " + firstRunTimeString + "?", "Please confirm", System.Windows.MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
            {
                using (Process p = Process.Start(proc))
                {
                    // Waiting for exit makes the exit code available; a non-zero code records a
                    // failed action and returns before the success log and the notification.
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                    {
                        ActionLogManager.getInstance().addActionLog("AutoDeprovisioning", "Schedule AutoDeprovisioning", ZActionResult.FAILED, "schtasks exited with code " + p.ExitCode);
                        System.Windows.MessageBox.Show("Scheduling failed. schtasks exited with code " + p.ExitCode);
                        return;
                    }
                }
                ActionLogManager.getInstance().addActionLog("AutoDeprovisioning", "Schedule AutoDeprovisioning", ZActionResult.SUCCEDED, "Auto deprovisioning is scheduled");
                System.Windows.MessageBox.Show("Scheduled. Go to Windows task scheduler to verify or modify the scheduled task");
                // The mail is sent on a separate thread so this method returns and the window can
                // close without waiting for it.
                Thread t = new Thread(new ParameterizedThreadStart(this.sendNotification));
                t.Start();
                LoggerSimple.LogDebug("Task Scheduled.");
            }
            else
            {
                LoggerSimple.LogDebug("User cancelled scheduling task.");
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // The filter follows the CSV/TSV choice made before browsing, and the same choice is
            // passed to the parser.
            if (radioButtonTsv.IsChecked.GetValueOrDefault())
            {
                dlg.DefaultExt = ".tsv";
                dlg.Filter = "TSV Files (*.tsv)|*.tsv|All Files(*.*)|*.*";
            }
            else
            {
                dlg.DefaultExt = ".csv";
                dlg.Filter = "CSV Files (*.csv)|*.csv|All Files(*.*)|*.*";
            }
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                textboxDataSource.Text = dlg.FileName;
                SourceFileFormatTsv = radioButtonTsv.IsChecked.GetValueOrDefault();
                try
                {
                    this.parseSourceFile(textboxDataSource.Text);
                }
                catch (Exception ex)
                {
                    // The box goes back to the file still loaded, which the other buttons use.
                    textboxDataSource.Text = this.CurrentProvioningSourceFile == null ? "" : this.CurrentProvioningSourceFile.SourceFilePath;
                    MessageBox.Show("Failed to parse auto deprovisioning source file: " + dlg.FileName + ".\n Error: " + ex.Message);
                }
            }
        }

        private void buttonAddRule_Click(object sender, RoutedEventArgs e)
        {
            // Only the text box is checked; the column list comes from
            // CurrentProvioningSourceFile, set either from saved settings or by a successful pick.
            if (string.IsNullOrEmpty(textboxDataSource.Text.Trim()))
            {
                System.Windows.MessageBox.Show("Select a source file");
                return;
            }
            // Passing null makes the dialog start a new empty Rule; its result is added only when
            // the user pressed Done.
            Define_Rule dr = new Define_Rule(this.CurrentProvioningSourceFile.ColumnNames, null);
            dr.Owner = this;
            dr.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dr.ShowDialog();
            if (dr.RuleConfirmed)
            {
                Rule tr = dr.rule;
                this.listViewRules.Items.Add(tr);
            }
        }

        private void btnTermDateColAdd_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(textboxDataSource.Text.Trim()))
            {
                System.Windows.MessageBox.Show("Select a source file");
                return;
            }
            // Picks the column for the termination date; an empty choice leaves the current value
            // untouched.
            SelectCol csvSelect = new SelectCol(this.CurrentProvioningSourceFile.ColumnNames);
            csvSelect.Owner = this;
            csvSelect.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            csvSelect.ShowDialog();
            if (!string.IsNullOrEmpty(csvSelect.SelecteCol))
            {
                this.textBoxTermDateColName.Text = csvSelect.SelecteCol;
            }
        }

        private void button121_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(textboxDataSource.Text.Trim()))
            {
                System.Windows.MessageBox.Show("Select a source file");
                return;
            }
            // Same column picker, here filling the column that holds the user name to deprovision.
            SelectCol csvSelect = new SelectCol(this.CurrentProvioningSourceFile.ColumnNames);
            csvSelect.Owner = this;
            csvSelect.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            csvSelect.ShowDialog();
            if (!string.IsNullOrEmpty(csvSelect.SelecteCol))
            {
                this.textBoxTermUsername.Text = csvSelect.SelecteCol;
            }
        }

        private void buttonDeleteRule_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no rule is selected.
            if (this.listViewRules.SelectedIndex >= 0)
                this.listViewRules.Items.RemoveAt(this.listViewRules.SelectedIndex);
        }

        private void buttonEditRule_Click(object sender, RoutedEventArgs e)
        {
            if (this.listViewRules.SelectedIndex >= 0)
            {
                int selectedIndex = this.listViewRules.SelectedIndex;
                Rule rule = (Rule)this.listViewRules.SelectedItem;
                // The dialog edits the selected Rule object; on Done it is put back at the same
                // index, keeping the rule order that save copies into the configuration.
                Define_Rule dr = new Define_Rule(this.CurrentProvioningSourceFile.ColumnNames, rule);
                dr.Owner = this;
                dr.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dr.ShowDialog();
                if (dr.RuleConfirmed)
                {
                    this.listViewRules.Items.RemoveAt(selectedIndex);
                    this.listViewRules.Items.Insert(selectedIndex, dr.rule);
                }
            }
        }

        /// <summary>
        /// Clearing the column name makes save stop at the Term Date check until a column is picked
        /// again.
        /// </summary>
        private void btnTermDateColClear_Click(object sender, RoutedEventArgs e)
        {
            this.textBoxTermDateColName.Clear();
        }

        /// <summary>
        /// Clears the user-name column choice; save then stops at the Term Username check until one
        /// is picked again.
        /// </summary>
        private void button122_Click(object sender, RoutedEventArgs e)
        {
            this.textBoxTermUsername.Clear();
        }
    }

}
