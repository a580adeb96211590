/*
 * Sets up a window for defining custom scripts. The "run at" combo gets the start and end options.
 * The IT system combo gets every system that the shared persisted settings report as enabled.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for DefineCustomScript.xaml
    /// </summary>
    public partial class DefineCustomScript : Window
    {
        /// <summary>
        /// Static, so every instance of this window shares one list for the life of the process.
        /// </summary>
        public static List<CustomScript> customScripts = new List<CustomScript>();
        bool ifStatementPresent = false;
        bool thenStatementPresent = false;
        public DefineCustomScript()
        {
            InitializeComponent();

            comboRunAt.Items.Add(IdentConstants.Run_At_Start);
            comboRunAt.Items.Add(IdentConstants.Run_At_End);

            // Only enabled systems are offered. A system that is disabled in the common settings
            // cannot be picked here.
            PersistSetting setting = PersistSetting.getInstance();
            foreach (ITSystem its in setting.CommonSettings.getEnabledSystems())
            {
                comboItSystems.Items.Add(its);
            }
        }
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnDoneScript_Click(object sender, RoutedEventArgs e)
        {
        }

        private void radioButtonTemplate1CustomScripts_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void radioButtonTemplate1CustomScriptSamaccountname_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void buttonCustomScriptsBrowse_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
