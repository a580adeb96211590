/*
 * Collects a run-as account, a date and an hour and minute, then builds a schtasks /Create command
 * that runs RunCommandLine once at that moment, elevated on Windows 6 and later. The caller sets
 * RunCommandLine and TargetAccountName before the Schedule click; the account name goes into the
 * task name, the action log entries and the notice mail. The TextChanged handlers keep each time
 * box blank or in range, and the Schedule click refuses a blank or past time before asking the
 * user to confirm. Only after schtasks exits with code 0 does the dialog log success, start a mail
 * thread and close.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using System.Security.Principal;

namespace SelvaTor
{
    public partial class ScheduleCreationDialog : Window
    {
        public ScheduleCreationDialog()
        {
            InitializeComponent();
            // The calendar starts with the day after its display date selected, so the default is
            // a future day.
            calendarTermination.SelectedDate = calendarTermination.DisplayDate.AddDays(1);
            // Prefills the run-as box with the current Windows identity name; the password box
            // starts empty.
            this.textBoxUserName.Text = WindowsIdentity.GetCurrent().Name;
        }
        #region RunCommandLine
        /// <summary>
        /// Placed inside plain quotes after /TR; a null value gives an empty pair of quotes.
        /// </summary>
        public string RunCommandLine { get; set; }
        #endregion
        #region TargetAccountName
        /// <summary>
        /// Used in the task name, in every action log entry this dialog writes and in the notice
        /// mail.
        /// </summary>
        public string TargetAccountName { get; set; }
        #endregion
        #region Event handlers
        private void buttonCheckUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Success is taken to mean verifyAdUser returned without throwing; any exception's
                // message is shown and focus goes back to the user box.
                AdUtil.verifyAdUser(textBoxUserName.Text, textBoxPassword.Password);
                MessageBox.Show("User logon succeeded.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                textBoxUserName.Focus();
            }
        }
        private void buttonSchedule_Click(object sender, RoutedEventArgs e)
        {
            LoggerSimple.LogDebug("Schedule Task started.");
           
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "schtasks";
            string commandLine = "/Create";
            string passwordArgument = null;
            LoggerSimple.LogInfo("Building Command Parameters to schedule ZHire task");

            // With a blank user box neither /RU nor /RP is added, and passwordArgument stays null
            // so the masking step below is skipped.
            if (!string.IsNullOrWhiteSpace(textBoxUserName.Text))
            {
                // The whole " /RP ..." text is kept so the exact same substring can later be found
                // and replaced in the logged copy.
                passwordArgument = " /RP " + QuoteArgument(textBoxPassword.Password);
                commandLine = commandLine + " /RU " + QuoteArgument(textBoxUserName.Text.Trim());
                commandLine = commandLine + passwordArgument;
            }
            commandLine += " /SC ONCE";
            // Major version 6 and above get /RL HIGHEST so the task runs with the highest
            // privileges; version 5 and below get /V1 instead.
            if (Environment.OSVersion.Version.Major > 5)
            {
                commandLine += " /RL HIGHEST";
            }
            else
            {
                commandLine += " /V1";
            }
            // Both checks run after part of the command is built; returning here discards it and
            // leaves the dialog open.
            if (!calendarTermination.SelectedDate.HasValue)
            {
                MessageBox.Show("Please select a date first");
                return;
            }
            DateTime scheduleTerminationDate = calendarTermination.SelectedDate.Value;
            // A blank box is refused here, because the TextChanged checks allow blank text. For
            // example, hour 3 and minute 30 on the selected day gives 03:30.
            int hour;
            int minute;
            if (!int.TryParse(textBoxHour.Text, out hour) || !int.TryParse(textBoxMinute.Text, out minute))
            {
                MessageBox.Show("Please enter the hour and minutes");
                return;
            }
            scheduleTerminationDate = scheduleTerminationDate.AddHours(hour);
            scheduleTerminationDate = scheduleTerminationDate.AddMinutes(minute);

            // DateTime.Now is already local time. For example, if it is 14:00 and today at 13:30
            // is chosen, the task is refused and a FAILED entry is logged.
            if (scheduleTerminationDate.CompareTo(DateTime.Now.ToLocalTime()) < 0)
            {
                ActionLogManager.getInstance().addActionLog(TargetAccountName, "Schedule Creation", ZActionResult.FAILED, "Account creation cannot be scheduled to run in the past");
                MessageBox.Show("You cannot schedule to run earlier than now. Currrent time is: " 
                    + DateTime.Now.ToLocalTime().ToString() + " but you are scheduling a task at " + scheduleTerminationDate.ToString()) ;
                return;
            }

            // /SD takes the date in the form Util.getTaskScheduleDate builds. /ST is HH:mm, so
            // "3" and "5" give "03:05".
            string dateValue = Util.getTaskScheduleDate(calendarTermination.SelectedDate.Value);
            string timeValue = hour.ToString("00") + ":" + minute.ToString("00");
            commandLine = commandLine + " /SD " + dateValue;
            commandLine = commandLine + " /ST " + timeValue;

            // RunCommandLine is inserted as it stands, without the escaping QuoteArgument applies
            // to the other quoted values.
            commandLine = commandLine + " /TR \"" + RunCommandLine + "\"";
            // Task name is "Z-Hire-", the account name, "_" and the culture's short date with
            // every '/' turned into '_'.
            commandLine += " /TN " + QuoteArgument("Z-Hire-" + TargetAccountName + "_" + calendarTermination.SelectedDate.Value.ToString("d").Replace('/', '_'));
            startInfo.Arguments = commandLine;
            // UseShellExecute must be true for the "runas" verb to raise the elevation prompt;
            // output is therefore not captured.
            startInfo.UseShellExecute = true;
            if (Environment.OSVersion.Version.Major >= 6)
            {
                startInfo.Verb = "runas";
            }
            LoggerSimple.LogInfo("Command: " + startInfo.FileName);
            // hide the password
            string maskedCommand = commandLine;
            if (passwordArgument != null)
            {
                // Only the logged copy is changed: for example " /RP \"pw\"" becomes " /RP
                // {password}", while startInfo.Arguments keeps the real value.
                maskedCommand = commandLine.Replace(passwordArgument, " /RP {password}");
            }
            LoggerSimple.LogInfo("Parameters: " + maskedCommand);

            // Both strings use the current culture's short formats and serve only the confirmation
            // text.
            string keyValue = calendarTermination.SelectedDate.Value.ToString("d");
            string clockTime = scheduleTerminationDate.ToString("t");

            // Cancel leaves the dialog open and runs nothing; OK is the default button.
            MessageBoxResult confirm = MessageBox.Show("Schedule to run ZHire command at " + clockTime + " on " + keyValue + ".\nCommand: " + RunCommandLine, "Please confirm", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);
            if (confirm == MessageBoxResult.OK)
            {
                LoggerSimple.LogInfo("Executing command to schedule task.");
                // Start the process with the info we specified.
                // Call WaitForExit and then the using statement will close.
                using (Process exeProcess = new Process())
                {
                    exeProcess.StartInfo = startInfo;
                    exeProcess.Start();
                    // Waits for schtasks to finish and stops on a non-zero exit code, so the
                    // success log and message follow only if schtasks succeeded.
                    exeProcess.WaitForExit();
                    if (exeProcess.ExitCode != 0)
                    {
                        LoggerSimple.LogInfo("schtasks exited with code " + exeProcess.ExitCode);
                        ActionLogManager.getInstance().addActionLog(TargetAccountName, "Schedule Creation", ZActionResult.FAILED, "schtasks exited with code " + exeProcess.ExitCode);
                        MessageBox.Show("Scheduling failed. schtasks exited with code " + exeProcess.ExitCode);
                        return;
                    }
                }
                LoggerSimple.LogInfo("Command Executed");
                ActionLogManager.getInstance().addActionLog(TargetAccountName, "Schedule Creation", ZActionResult.SUCCEDED, "Account termination is scheduled");
                MessageBox.Show("Scheduled. You can go to Windows task scheduler to verify or modify the scheduled task");
                // The notice is sent on a new thread with dateValue as its parameter, so the
                // dialog closes without waiting on the mail server.
                new Thread(new ParameterizedThreadStart(sendNotification)).Start(dateValue);
                this.Close();
            }
        }
        #endregion
        /// <summary>
        /// Wraps a value in double quotes for the Windows command line: backslashes before a quote
        /// are doubled plus one to escape that quote, trailing backslashes are doubled so the
        /// closing quote stays a delimiter, other backslashes stay as they are. For example a"b
        /// gives "a\"b" and C:\dir\ gives "C:\dir\\"; null gives "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                value = "";
            }
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    // Backslashes are counted and held back until the next character shows whether
                    // they precede a quote.
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                    sb.Append('"');
                }
                else
                {
                    sb.Append('\\', backslashes);
                    sb.Append(c);
                }
                backslashes = 0;
            }
            // A run of backslashes at the very end is doubled, since the closing quote follows it.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
        /// <summary>
        /// Runs on the thread started after scheduling; when getSmtpSetting returns null no mail is
        /// sent, and a send failure is shown in a message box.
        /// </summary>
        private void sendNotification(Object param)
        {
            SmtpBralafen smtp = PersistSetting.getInstance().getSmtpSetting();
            if (smtp != null)
            {
                try
                {   
                    smtp.sendMail((string[])null, "ZHire job scheduled", "A future job is scheduled to create user: " + TargetAccountName + " on " + param);
                }
                catch (Exception e)
                {
                    MessageBox.Show("EMail notification failed: " + e.Message);
                }
                
            }
        }
        /// <summary>
        /// Blank text is let through so the user can clear the box. Non-numbers and values outside
        /// 0 to 23 are reset to "3"; for example "24" shows the message and becomes 3, and that
        /// change raises this handler again, which then passes.
        /// </summary>
        private void textBoxHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxHour.Text))
            {
                return;
            }
            bool goodValue = true;
            try
            {
                int hourValue = int.Parse(textBoxHour.Text);
                if (hourValue < 0 || hourValue > 23)
                {
                    goodValue = false;
                }
            }
            catch (Exception)
            {
                goodValue = false;
            }
            if (!goodValue)
            {
                MessageBox.Show("Hour field must be 0-23");
                textBoxHour.Text = "3";
                textBoxHour.Focus();
            }
        }

        /// <summary>
        /// Same rule for minutes: blank is allowed, anything else outside 0 to 59 resets to "00",
        /// so "60" becomes 00 after the message.
        /// </summary>
        private void textBoxMinute_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxMinute.Text))
            {
                return;
            }
            bool goodValue = true;
            try
            {
                int minute = int.Parse(textBoxMinute.Text);
                if (minute < 0 || minute > 59)
                {
                    goodValue = false;
                }
            }
            catch (Exception)
            {
                goodValue = false;
            }
            if (!goodValue)
            {
                MessageBox.Show("Minutes field must be 0-59");
                textBoxMinute.Text = "00";
                textBoxMinute.Focus();
            }
        }
        
    }
}
