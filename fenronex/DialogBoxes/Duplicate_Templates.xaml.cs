/*
 * Dialog that fills two template pickers when it loads and, on a button click, hands both selected
 * templates to the template manager's copy call and then saves the settings.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for DuplicateTempates.xaml
    /// </summary>
    public partial class DuplicateTempates : Window
    {
        public DuplicateTempates()
        {
            InitializeComponent();
        }

        //populate the comboboxes (templates) fields
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            SelvaTor.Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            SelvaTor.Utility.populateTemplateCombobox(comboBox2);

        }



        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The first picker's selection is passed first and the second picker's selection
            // second. An empty picker passes null through the cast, and an item that is not a
            // Template makes the cast throw.
            SelvaTor.TemplateManager.getInstance().copyTemplateValues((SelvaTor.Template)comboBoxTemplateSelection.SelectedItem, (SelvaTor.Template)comboBox2.SelectedItem);
            SelvaTor.PersistSetting.getInstance().SaveSetting();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
