/*
 * Lets the user view the current log file and change the log level. A new level is applied to
 * LoggerSimple immediately and persisted through PersistSetting.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using SelvaTor;
namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for LogSetting.xaml
    /// </summary>
    public partial class LogSetting : Window
    {
        public LogSetting()
        {
            InitializeComponent();
            // The combo holds enum names as strings, so the current level's name can be selected
            // by value and parsed back with Enum.Parse.
            foreach (ZNLogManager.LogLevel ll in Enum.GetValues(typeof(ZNLogManager.LogLevel)))
            {
                comboBoxLogLevel.Items.Add(ll.ToString());
            }
            comboBoxLogLevel.SelectedItem = LoggerSimple.getLevel().ToString();
        }

        private void buttonView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String fileName = LoggerSimple.getCurrentLogFilePath();
                
                // Opens the log file by its path through Process.Start. Any error, such as a
                // missing file, is shown in a message box.
                Process.Start(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
        }

        private void comboBoxLogLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                String selectedLevel = (string)comboBoxLogLevel.SelectedItem;
                // A null or unknown selection makes Enum.Parse throw. The catch then shows the
                // message, and neither the logger nor the saved setting is changed.
                ZNLogManager.LogLevel logLevel = (ZNLogManager.LogLevel)Enum.Parse(typeof(ZNLogManager.LogLevel), selectedLevel);
                LoggerSimple.setLogLevel(logLevel);
                PersistSetting.getInstance().saveLogSetting(logLevel);
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid log level");
            }
        }
    }
}
