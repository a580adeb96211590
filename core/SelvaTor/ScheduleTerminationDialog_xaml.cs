/*
 * Schedules a one-time Windows task that runs a given command line for a target account, using the
 * schtasks tool. The caller sets RunCommandLine and TargetAccountName before showing the dialog;
 * the user picks a date, hour and minute and can check the run-as credentials against the
 * directory first. buttonSchedule_Click builds the schtasks argument string, rejects a missing or
 * past time, logs the command with the password masked, asks for confirmation, runs schtasks and
 * records success or failure in the action log. A successful run also sends a mail notice on a
 * separate thread and closes the dialog.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Net.Mail;
using System.Net.Mime;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows.Threading;
using ZTerm.AppCode;

namespace SelvaTor
{
	/// <summary>
	/// Interaction logic for ScheduleTerminationDialog.xaml
	/// </summary>
	public partial class ScheduleTerminationDialog : Window
	{
		public ScheduleTerminationDialog()
		{
			InitializeComponent();
			// Defaults the date to the day after the date the calendar is showing.
			this.calendarTermination.SelectedDate = this.calendarTermination.DisplayDate.AddDays(1);
			// The run-as account starts as the current Windows user; the password still has to be
			// typed.
			this.textBoxUserName.Text = WindowsIdentity.GetCurrent().Name;
		}

		void buttonCheckUser_Click(object sender, RoutedEventArgs e)
		{
			try {
				// Only reports whether the logon works; scheduling does not depend on this check
				// having been made.
				AdUtil.verifyAdUser(this.textBoxUserName.Text, this.textBoxPassword.Password);
				MessageBox.Show("User logon succeeded.");
			}
			catch ( Exception err) {
				MessageBox.Show(err.Message);
				this.textBoxUserName.Focus();
			}
		}
		
		void buttonSchedule_Click(object sender, RoutedEventArgs e)
		{
			LoggerSimple.LogDebug("Schedule Task started.");
			
			ProcessStartInfo pStart = new ProcessStartInfo();
			pStart.FileName = "schtasks";
			string args = "/Create";
			LoggerSimple.LogInfo("Building Command Parameters to schedule zterm task");
			// Credentials are added only when a user name is given; without one, no /RU or /RP is
			// passed.
			if (!string.IsNullOrWhiteSpace(this.textBoxUserName.Text))
			{
				args += " /RU " + quoteArgument(this.textBoxUserName.Text.Trim( ));
				args += " /RP " + quoteArgument(this.textBoxPassword.Password);
			}
			args += " /SC ONCE";

			// Major version above 5 gets /RL HIGHEST to run with the highest privileges; older
			// systems get /V1 instead.
			if (Environment.OSVersion.Version.Major > 5)
				args += " /RL HIGHEST";
			else
				args += " /V1";
			// The argument string is built before these checks, but nothing runs unless both a
			// date and numeric hour and minute are present.
			if (!this.calendarTermination.SelectedDate.HasValue) {
				MessageBox.Show("Please select a date first");
				return;
			}
			DateTime selectedTime = this.calendarTermination.SelectedDate.Value;
			int hour;
			int minute;
			if (!int.TryParse(this.textBoxHour.Text, out hour) || !int.TryParse(this.textBoxMinute.Text, out minute)) {
				MessageBox.Show("Please enter the hour and minutes first");
				return;
			}
			// The calendar date has a midnight time part, so adding hour 14 and minute 30 gives
			// 14:30 on that date.
			selectedTime = selectedTime.AddHours(hour);
			selectedTime = selectedTime.AddMinutes(minute);
			// A time before now is refused and also logged as a failed schedule for the target
			// account.
			if (selectedTime.CompareTo(DateTime.Now.ToLocalTime()) < 0)
			{
				ActionLogManager.getInstance().addActionLog(this.TargetAccountName, ZTermActions.Schedule.ToString(), ZActionResult.FAILED, "Account termination cannot be scheduled to run in the past");
				MessageBox.Show("You cannot schedule to run earlier than now. Currrent time is: " + DateTime.Now.ToLocalTime().ToString() + " but you are scheduling a task at " + selectedTime.ToString());
				return;
			}
			string sDate = Util.getTaskScheduleDate(this.calendarTermination.SelectedDate.Value);
			// The parsed values are padded, so an hour of "3" becomes "03:00" in the /ST value.
			string sTime = hour.ToString("00") + ":" + minute.ToString("00");
			
			args += " /SD " + sDate;
			args += " /ST " + sTime;
			// RunCommandLine is placed between plain quotes as it stands.
			args += " /TR " + "\"" + this.RunCommandLine + "\"";
			// The task name joins the target account and the short date, with each '/' in the date
			// replaced by '_'.
			args += " /TN " + quoteArgument("Z-Term-" + this.TargetAccountName + "_" + this.calendarTermination.SelectedDate.Value.ToString("d").Replace('/', '_'));
			pStart.Arguments = args;
			pStart.UseShellExecute = true;
			// runas prompts for elevation. With UseShellExecute set, no output is read; only the
			// exit code of schtasks is checked.
			if (Environment.OSVersion.Version.Major >= 6)
				pStart.Verb = "runas";
			LoggerSimple.LogInfo("Command: " + pStart.FileName );
			
			/* If password is used, mask is so password is not written to Log.*/
			string paramForLog = args;
			// The logged copy keeps everything before /RP and from the next /SC ONCE on; for
			// example '/Create /RU "u" /RP "x" /SC ONCE ...' is logged as '/Create /RU "u" /RP
			// {password} /SC ONCE ...'.
			int idxPwd = args.IndexOf("/RP");
			if (idxPwd >= 0)
			{
				int idxCmdLine = args.IndexOf("/SC ONCE", idxPwd);
				paramForLog = args.Substring(0, idxPwd) + "/RP {password} " + args.Substring(idxCmdLine);
			}
			LoggerSimple.LogInfo("Parameters: " + paramForLog );
			
			string sDateForUI = calendarTermination.SelectedDate.Value.ToString("d");
			string sTimeForUI = selectedTime.ToString("t");
			// Nothing is started unless the user answers OK; Cancel leaves the dialog open.
			if (MessageBox.Show("Schedule to run ZTerm command at " + sTimeForUI + " on " + sDateForUI + ".\nCommand: " + this.RunCommandLine, "Please confirm", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK )
			{
				LoggerSimple.LogInfo("Executing command to schedule task.");
				using (Process p = new Process())
				{
					p.StartInfo = pStart;
					try {
						p.Start();
					}
					catch (System.ComponentModel.Win32Exception err) {
						LoggerSimple.LogInfo("Command could not be started: " + err.Message);
						ActionLogManager.getInstance().addActionLog(this.TargetAccountName, ZTermActions.Schedule.ToString(),
						                                            ZActionResult.FAILED, "Account termination could not be scheduled");
						MessageBox.Show("Scheduling failed: " + err.Message);
						return;
					}
					// Waits for schtasks to finish so that its exit code decides between the
					// failure and success paths.
					p.WaitForExit();
					if (p.ExitCode != 0)
					{
						LoggerSimple.LogInfo("Command failed with exit code " + p.ExitCode);
						ActionLogManager.getInstance().addActionLog(this.TargetAccountName, ZTermActions.Schedule.ToString(),
						                                            ZActionResult.FAILED, "Account termination could not be scheduled");
						MessageBox.Show("Scheduling failed. The task scheduler returned exit code " + p.ExitCode);
						return;
					}
				}
				LoggerSimple.LogInfo("Command Executed");
				ActionLogManager.getInstance().addActionLog(this.TargetAccountName, ZTermActions.Schedule.ToString(),
				                                            ZActionResult.SUCCEDED, "Account termination is scheduled");
				MessageBox.Show("Scheduled. You can go to Windows task scheduler to verify or modify the scheduled task");
				// The notice is sent on a new thread with the schedule date string as its
				// parameter, so the dialog closes without waiting for the mail server.
				new Thread(new System.Threading.ParameterizedThreadStart(sendNotification)).Start(sDate);
				this.Close();
			}
		}

		/// <summary>
		/// Wraps a value in quotes so it is passed to the command as a single argument.
		/// </summary>
		static string quoteArgument(string value)
		{
			// Follows the Windows command-line quoting rules: backslashes are counted and doubled
			// only when they come before a quote or before the closing quote; a null value becomes
			// an empty quoted argument.
			if (value == null)
				value = string.Empty;
			StringBuilder quoted = new StringBuilder("\"");
			int backslashes = 0;
			foreach (char c in value)
			{
				if (c == '\\')
				{
					backslashes++;
					continue;
				}
				// Before a quote, n backslashes become 2n+1 so the quote stays literal; for
				// example a\"b becomes "a\\\"b".
				if (c == '"')
					quoted.Append('\\', backslashes * 2 + 1);
				else
					quoted.Append('\\', backslashes);
				quoted.Append(c);
				backslashes = 0;
			}
			// Trailing backslashes are doubled so the closing quote is not escaped; for example
			// C:\dir\ becomes "C:\dir\\".
			quoted.Append('\\', backslashes * 2);
			quoted.Append('"');
			return quoted.ToString();
		}
        
        /// <summary>
        /// Send email notification when task is scheduled.
        /// </summary>
		void sendNotification(object param)
		{
			var emailConfig = PersistSetting.getInstance().getSmtpSetting();
			// Nothing is sent when no SMTP setting exists.
			if ( emailConfig != null) {
				try {
				// A failed send only shows a message; the task has already been scheduled by then.
				emailConfig.sendMail((string[])null, "ZTerm job scheduled", "A future job is scheduled to terminate user: " + this.TargetAccountName + " on " + (param != null ? param.ToString() : null));
				}catch ( Exception err) {
					MessageBox.Show("EMail notification failed: " + err.Message);
				}
			}
		}
		
		public string RunCommandLine { get; set; }
		
		public string TargetAccountName { get; set; }

		void textBoxHour_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(textBoxHour.Text))
			{
				return;
			}
			bool pass = true;
			try  {
				// Non-numeric text makes int.Parse throw, which counts as a failure just like an
				// out-of-range hour.
				int hour = int.Parse(textBoxHour.Text);
				if (hour <0 || hour > 23)
					pass = false;
			}
			catch ( Exception) {
				pass = false;
			}
			if (!pass)
			{
				MessageBox.Show("Hour field must be 0-23");
				// Resetting the text raises TextChanged again, and the new value passes
				// validation, so the handler does not loop.
				textBoxHour.Text = "3";	
				textBoxHour.Focus();
			}
		}

		void textBoxMinute_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(textBoxMinute.Text))
			{
				return;
			}
			bool pass = true;
			try  {
				int hour = int.Parse(textBoxMinute.Text);
				if (hour <0 || hour > 59)
					pass = false;
			}
			catch ( Exception) {
				pass = false;
			}
			if (!pass)
			{
				MessageBox.Show("Minutes field must be 0-59");
				// As with the hour, the reset value passes on the TextChanged it raises.
				textBoxMinute.Text = "00";	
				textBoxMinute.Focus();
			}
		}
	}
}
