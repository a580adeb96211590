/*
 * Dialog that fills a combo box with every LogLevel name and preselects LoggerSimple's current
 * level. It can open the current log file, and a newly chosen level is applied to the logger and
 * then persisted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net.Mail;
using ZNMailManager;
using ZNXmlParser;
using System.Security;
using ZNLogEntries.Repository;
using SelvaTor;
using ZNDataObj;
using ZNXmlLogFormater;
using System.Diagnostics;
using ZNLogEntries;
using ZNLogManager;
using System.Security.Cryptography;

namespace FenroNex.DialogBoxes
{    
    public partial class LogSetting : Window
    {
        public LogSetting()
        {
            this.InitializeComponent();           
            // Items are the enum names as strings, which lets the selection handler turn them back
            // into values with Enum.Parse.
            foreach(var logLevel in (LogLevel[])Enum.GetValues(typeof(LogLevel)))
            {
                this.comboBoxLogLevel.Items.Add(logLevel.ToString());
            }

            // The selection is matched by string, the same form in which the items were added.
            this.comboBoxLogLevel.SelectedItem = LoggerSimple.getLevel().ToString();
        }

        private void buttonView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string logFilePath = LoggerSimple.getCurrentLogFilePath();                
                // Starting a file path opens it with the application associated with its file
                // type; any failure, such as a missing file, is shown to the user as a message.
                Process.Start(logFilePath);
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
                // SelectedItem is null when the selection is cleared; Enum.Parse then throws, and
                // the user sees the invalid level message.
                string levelStr = (String)this.comboBoxLogLevel.SelectedItem;
                LogLevel level = (LogLevel)Enum.Parse(typeof(LogLevel), levelStr);

                // The level is applied to the running logger before it is persisted, so if saving
                // throws, the new level still stays active for this session.
                LoggerSimple.setLogLevel(level);
                PersistSetting.getInstance().saveLogSetting(level);
            }
            catch(Exception)
            {
                MessageBox.Show("Invalid log level");
                 
            }
        }
    }
}
