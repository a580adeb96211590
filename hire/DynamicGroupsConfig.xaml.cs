using System;
using System.Diagnostics;
using System.Windows;

namespace SelvaTor
{
    /// <summary>
    /// The dynamic groups settings (PersistSetting.DynamicGroupConfiguration) that the
    /// -dynamicGroup run uses, and its daily Windows task.
    /// </summary>
    public partial class DynamicGroupsConfig : Window
    {
        private DynamicGroupConfiguration config;

        public DynamicGroupsConfig()
        {
            InitializeComponent();
            // Without a saved configuration the dialog starts from a new default one; saveConfig
            // stores it.
            config = PersistSetting.getInstance().DynamicGroupConfiguration ?? new DynamicGroupConfiguration();
            DataContext = config;
            for (int hour = 1; hour <= 12; hour++)
                comboBoxHour.Items.Add(hour.ToString());
            for (int minute = 0; minute < 60; minute += 5)
                comboBoxMinute.Items.Add(minute.ToString("D2"));
            comboBoxAmPm.Items.Add("AM");
            comboBoxAmPm.Items.Add("PM");
            comboBoxHour.SelectedItem = (config.RunHour >= 1 && config.RunHour <= 12 ? config.RunHour : 1).ToString();
            // Rounds down to the 5-minute steps the list offers, so 17 selects "15".
            comboBoxMinute.SelectedItem = (config.RunMinute - config.RunMinute % 5).ToString("D2");
            // Any value other than 1 shows AM; index 0 is AM and 1 is PM, as scheduleTask reads
            // it.
            comboBoxAmPm.SelectedIndex = config.RunAMPM == 1 ? 1 : 0;
        }

        private void saveConfig()
        {
            config.RunHour = int.Parse((string)comboBoxHour.SelectedItem);
            config.RunMinute = int.Parse((string)comboBoxMinute.SelectedItem);
            config.RunAMPM = comboBoxAmPm.SelectedIndex;
            // An empty box keeps the password already stored.
            if (!string.IsNullOrEmpty(passwordBoxPassword.Password))
            {
                config.RunPassword = Crypto.encrypt(passwordBoxPassword.Password);
            }
            PersistSetting.getInstance().DynamicGroupConfiguration = config;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            saveConfig();
            // Settings are saved first, since scheduleTask reads the time and user from config.
            if (config.IsJobScheduled)
            {
                scheduleTask();
            }
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Creates the daily Windows task that runs this program with -dynamicGroup at the chosen
        /// time, as the chosen user when one is given.
        /// </summary>
        private void scheduleTask()
        {
            string arguments = "/Create";
            string passwordArgument = null;
            if (!string.IsNullOrWhiteSpace(config.RunUserName))
            {
                arguments += " /RU \"" + config.RunUserName + "\"";
                passwordArgument = " /RP \"" + Crypto.decrypt(config.RunPassword) + "\"";
                arguments += passwordArgument;
            }
            arguments += " /SC DAILY /RL HIGHEST";
            // Converts the 12-hour choice to 24 hours: 12 AM gives 0, 12 PM gives 12, 3 PM gives
            // 15.
            int hour = config.RunHour % 12 + (config.RunAMPM == 1 ? 12 : 0);
            string timeText = string.Format("{0:D2}:{1:D2}", hour, config.RunMinute);
            arguments += " /ST " + timeText;
            // The escaped quotes keep a program path with spaces as one path inside the quoted /TR
            // value.
            arguments += " /TR \"\\\"" + Process.GetCurrentProcess().MainModule.FileName + "\\\" -dynamicGroup\"";
            // /F replaces an existing task of the same name.
            arguments += " /TN \"Z-Hire-Dynamic-Groups\" /F";
            // The decrypted password is swapped for a placeholder so it never reaches the log.
            LoggerSimple.LogInfo("Scheduling Z-Hire dynamic groups: schtasks " + (passwordArgument == null ? arguments : arguments.Replace(passwordArgument, " /RP {password}")));

            ProcessStartInfo psi = new ProcessStartInfo("schtasks", arguments);
            psi.UseShellExecute = true;
            // With shell execute, the runas verb asks for elevation before schtasks runs.
            psi.Verb = "runas";
            using (Process proc = Process.Start(psi))
            {
                proc.WaitForExit();
                // A non-zero exit code is logged as a failure, and the success entry is skipped.
                if (proc.ExitCode != 0)
                {
                    ActionLogManager.getInstance().addActionLog("DynamicGroups", "Schedule DynamicGroups", ZActionResult.FAILED, "schtasks exited with code " + proc.ExitCode);
                    MessageBox.Show("Scheduling failed. schtasks exited with code " + proc.ExitCode);
                    return;
                }
            }
            ActionLogManager.getInstance().addActionLog("DynamicGroups", "Schedule DynamicGroups", ZActionResult.SUCCEDED, "Dynamic groups are scheduled at " + timeText);
            MessageBox.Show("Scheduled. Go to Windows task scheduler to verify or modify the scheduled task");
        }
    }
}
