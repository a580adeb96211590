/*
 * Lets the user choose the logging level and open the current log file. The constructor lists
 * every LogLevel name and preselects the saved one. A new selection is parsed back to a LogLevel,
 * applied to both loggers and then saved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZNLogManager;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for LogSetting.xaml
    /// </summary>
    public partial class LogSetting : Window
    {
        public LogSetting()
        {
            InitializeComponent();

            // set up the valid log levels for selection

            foreach (LogLevel logLevel in Enum.GetValues(typeof(LogLevel)))
            {
                comboBoxLogLevel.Items.Add(logLevel.ToString());
            }

            // select default items based on saved
            string selection = PersistSetting.getInstance().GetLogLevel().ToString();
            // Both strings come from LogLevel.ToString, so the saved level matches an item; a name
            // that matches none leaves the box with no selection.
            comboBoxLogLevel.SelectedItem = selection;


        }

        private void buttonView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string str = LoggerSimple.getCurrentLogFilePath();
                System.Diagnostics.Process.Start(str);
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
                string selection = (string)comboBoxLogLevel.SelectedItem;
                // The steps run in order and the first exception skips the rest, so a bad parse
                // changes neither logger nor the saved setting.
                LogLevel loglevel = (LogLevel)Enum.Parse(typeof(LogLevel), selection);
                LoggerSimple.setLogLevel(loglevel);
                Logger.DefaultLogLevel = loglevel;
                PersistSetting.getInstance().saveLogSetting(loglevel);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Invalid log level: " + ex.ToString());

            }
        }
    }
}
