/*
 * Lets the operator pick a date, an hour and a minute, and optionally a Windows account, then
 * registers a one-time task through schtasks that runs RunCommandLine. RunCommandLine and
 * TargetAccountName are read when Schedule is clicked and feed the task's command, its name, the
 * log entries and the mail text. The Check User button tries the entered credentials with
 * LogonUser so they can be tested before scheduling. After a successful schedule the result is
 * logged through ActionLogManager, a mail notice is sent on a background thread and the dialog
 * closes. Refusals and failures are reported in message boxes, and some are also logged.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Principal;
using SelvaTor;
using ZTerm.AppCode;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ScheduleTerminationDialog.xaml
    /// </summary>
    public partial class ScheduleTerminationDialog : Window
    {
        #region Local Members
        private string runCommandLine;
        private string targetAccountName;
        #endregion

        /// <summary>
        /// With SetLastError set, the failure code from LogonUser can be read through
        /// Marshal.GetLastWin32Error; a token filled in on success has to be released with
        /// CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool LogonUser(String lpszUsername, String lpszDomain, String lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);

        public ScheduleTerminationDialog()
        {
            InitializeComponent();
            // Preselects the day after the calendar's display date, so when that is today the
            // default choice plus any hour lies in the future.
            calendarTermination.SelectedDate = calendarTermination.DisplayDate.AddDays(1);
        }

        private void buttonCheckUser_Click(object sender, RoutedEventArgs e)
        {
            IntPtr userToken = new IntPtr(0);
            userToken = IntPtr.Zero;

            string user_domain = textBoxUserName.Text;
            string domain = null;

            if (string.IsNullOrWhiteSpace(user_domain))
            {
                MessageBox.Show("please enter a valid user name first");
                return;
            }

            //Extract domain and user components
            int dp;
            try
            {
                dp = user_domain.IndexOf('\\');
                if (dp > 0)
                {
                    domain = user_domain.Substring(0, dp);
                    user_domain = user_domain.Substring(dp + 1);
                }
                else
                {
                    dp = user_domain.IndexOf("@");
                    if (dp > 0)
                    {
                        domain = user_domain.Substring(dp + 1);
                        user_domain = user_domain.Substring(0, dp);
                    }
                }
            }
            catch (Exception ex)
            { }

            // The password is taken straight from the PasswordBox; only the success flag is
            // checked, and nothing from the token is used.
            bool test = LogonUser(user_domain, domain, textBoxPassword.Password
                , 3, 0, ref userToken);

            if (!test)
            {
                // Read at once after the call so that no later call can overwrite the error code.
                int gle = Marshal.GetLastWin32Error();
                MessageBox.Show("Invalid username or password. Error code: " + gle);
            }
            else
            {
                MessageBox.Show("User logon succeeded.");
                // Only a successful logon returns a token, so the handle is closed only on this
                // branch.
                CloseHandle(userToken);
            }

        }

        private void buttonSchedule_Click(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo pi = new ProcessStartInfo();
            pi.FileName = "schtasks";
            string commandLine = "/Create";

            // Account options are added only when a user name is entered; the raw text, including
            // any domain part, goes to /RU.
            if (!string.IsNullOrWhiteSpace(textBoxUserName.Text))
            {
                // Both values pass through QuoteArgument, so spaces or quotes in them stay within
                // one argument.
                commandLine  +=  " /RU " + QuoteArgument(textBoxUserName.Text);
                commandLine += " /RP " + QuoteArgument(textBoxPassword.Password);         
            }

            commandLine += " /SC ONCE";
            commandLine += " /V1";

            // Returning here drops the partly built command line, so it does not matter that
            // account options were appended before this check.
            if (!calendarTermination.SelectedDate.HasValue)
            {
                MessageBox.Show("Please select a date first");
                return;
            }
            // The hour and minute are added to the selected date value, so 14 and 5 give 14:05
            // when that value is at midnight.
            DateTime dtNow = calendarTermination.SelectedDate.Value;
            int h;
            int m;
            // The 0-23 and 0-59 range checks are done in the TextChanged handlers; here only a
            // parse failure, such as an empty box, stops scheduling.
            if (!int.TryParse(textBoxHour.Text, out h) || !int.TryParse(textBoxMinute.Text, out m))
            {
                MessageBox.Show("Please enter a valid time first");
                return;
            }

            dtNow = dtNow.AddHours(h);
            dtNow = dtNow.AddMinutes(m);

            DateTime dtNow2 = System.DateTime.Now;
            // DateTime.Now is already local time, so ToLocalTime leaves it unchanged; a run time
            // earlier than now is logged as failed and refused.
            if (dtNow.CompareTo(dtNow2.ToLocalTime()) < 0)
            {
                ActionLogManager.getInstance().addActionLog(TargetAccountName, ZTermActions.Schedule.ToString(), ZActionResult.FAILED, "Account termination cannot be scheduled to run in the past");
                MessageBox.Show("You cannot schedule to run earlier than now. Currrent time is: " + DateTime.Now.ToLocalTime().ToString() + " but you are scheduling a task at " + dtNow.ToString());
                return;
            }
            
            // dtNow2 is reused to hold the bare selected date that the /SD text is built from.
            dtNow2 = calendarTermination.SelectedDate.Value;
            // The /SD text is built from the selected date and the /ST text from the parsed hour
            // and minute in HH:mm form, e.g. "03:00".
            string sd = dtNow2.ToString("MM/dd/yyyy");
            string st = h.ToString("00") + ":" + m.ToString("00");
            commandLine += " /SD " + sd;
            commandLine += " /ST " + st;
            commandLine += " /TR \"" + RunCommandLine + "\"";
            // The task name joins the account with the date in MM_dd_yyyy form, so two schedules
            // for the same account on the same day give the same task name.
            commandLine += " /TN Z-Term-" + TargetAccountName + "_" + calendarTermination.SelectedDate.Value.ToString("MM_dd_yyyy");

            pi.Arguments = commandLine;
            // The confirmation shows the same sd and st strings that are passed to schtasks;
            // choosing Cancel leaves the dialog open with nothing scheduled or logged.
            MessageBoxResult mr = MessageBox.Show("Schedule to run ZTerm command at " + st + " on " + sd + ".\nCommand: " + RunCommandLine
                , "Please confirm", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK);
            if (mr == MessageBoxResult.OK)
            {
                // The schtasks process is awaited, and success is logged and reported only when it
                // exits with code zero.
                using (Process p = Process.Start(pi))
                {
                    // WaitForExit blocks the UI thread until schtasks ends.
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                    {
                        ActionLogManager.getInstance().addActionLog(TargetAccountName, ZTermActions.Schedule.ToString(), ZActionResult.FAILED, "Account termination could not be scheduled, schtasks exit code " + p.ExitCode);
                        MessageBox.Show("Scheduling failed. schtasks exit code: " + p.ExitCode);
                        return;
                    }
                }
                ActionLogManager.getInstance().addActionLog(TargetAccountName, ZTermActions.Schedule.ToString(), ZActionResult.SUCCEDED, "Account termination is scheduled");
                MessageBox.Show("Scheduled. You can go to Windows task scheduler to verify or modify the scheduled task");
                // The mail is sent on its own thread and receives sd as its parameter; the dialog
                // closes without waiting for it.
                new Thread(new ParameterizedThreadStart(sendNotification)).Start(sd);
                Close();
            }

        }

        /// <summary>
        /// Wraps a value in quotes so it is passed as a single command line argument
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Pending backslashes are counted rather than written at once, because their escaping
            // depends on whether a quote follows. Examples: a"b becomes "a\"b", C:\dir\ becomes
            // "C:\dir\\", and a null value becomes "".
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Before a quote, n pending backslashes become 2n+1: 2n of them keep the
                // backslashes literal and the last one escapes the quote.
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote that is added next is not
            // escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        private void sendNotification(object param)
        { 
            // Runs on the worker thread started after scheduling; no mail is sent when no SMTP
            // setting is returned.
            SmtpBralafen sz = SelvaTor.PersistSetting.getInstance().getSmtpSetting();
            if (sz != null)
            {
                try
                {
                    // A null recipient array is passed, and param is the sd string in MM/dd/yyyy
                    // form; any exception is shown in a message box and does not leave the thread.
                    sz.sendMail((string[])null, "ZTerm job scheduled"
                        , "A future job is scheduled to terminate user: " + TargetAccountName + " on " + param);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("EMail notification failed: " + ex.Message);
                }
            }
        }

        #region Public Properties

        /// <summary>
        /// The command to run from windows scheduler
        /// </summary>
        public string RunCommandLine
        {
            get { return runCommandLine; }
            set { runCommandLine = value; }
        }

        /// <summary>
        /// The target account to terminate
        /// </summary>
        public string TargetAccountName
        {
            get { return targetAccountName; }
            set { targetAccountName = value; }
        }
        #endregion

        /// <summary>
        /// An empty box is allowed while typing, and buttonSchedule_Click catches it later through
        /// TryParse. Text that is not a number, or a number outside 0-23, brings up a message and
        /// resets the box to "3".
        /// </summary>
        private void textBoxHour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxHour.Text))
                return;

            bool ok = true;
            try
            {
                int h = int.Parse(textBoxHour.Text);
                if (h < 0 || h > 23)
                    ok = false;
            }
            catch (Exception ex)
            {
                ok = false;
            }

            if (!ok)
            {
                MessageBox.Show("Hour field must be 0-23");
                // Setting Text raises TextChanged again; "3" passes the check, so the handler does
                // not loop.
                textBoxHour.Text = "3";
                textBoxHour.Focus();
                return;
            }
        }

        /// <summary>
        /// Applies the same check for the range 0-59; after a reset to "00", the next TextChanged
        /// call passes because "00" parses to 0.
        /// </summary>
        private void textBoxMinute_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxMinute.Text))
                return;

            bool ok = true;
            try
            {
                int h = int.Parse(textBoxMinute.Text);
                if (h < 0 || h > 59)
                    ok = false;
            }
            catch (Exception ex)
            {
                ok = false;
            }

            if (!ok)
            {
                MessageBox.Show("Minutes field must be 0-59");
                textBoxMinute.Text = "00";
                textBoxMinute.Focus();
                return;
            }
        }
    }
}
