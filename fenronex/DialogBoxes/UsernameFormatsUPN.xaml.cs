/*
 * Lets the user pick one of three UPN formats, previews it with a sample name, and on save writes
 * the matching template into the main window's first user template UPN box. The three string
 * fields serve both as the combo items and as the values the handlers compare, so a preview or
 * template must change together with its field.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes
{
    public partial class UsernameFormatsUPN : Window
    {
        string Firstinitial_Lastname = "FirstinitialLastname";
        string Firstname_dot_Lastname = "Firstname.Lastname";
        string Firstname_Lastname = "FirstnameLastname";

        public UsernameFormatsUPN()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxUPNFormat.Items.Add(Firstinitial_Lastname);
            comboBoxUPNFormat.Items.Add(Firstname_dot_Lastname);
            comboBoxUPNFormat.Items.Add(Firstname_Lastname);
            
        }

        /// <summary>
        /// Each choice shows the sample name in that format; with no selection the label keeps its
        /// text.
        /// </summary>
        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxUPNFormat.SelectedItem == Firstinitial_Lastname)
                labelUPN.Content = "UPN: jdoe";

            if (comboBoxUPNFormat.SelectedItem == Firstname_dot_Lastname)
                labelUPN.Content= "UPN: jane.doe";

            if (comboBoxUPNFormat.SelectedItem == Firstname_Lastname)
                labelUPN.Content = "UPN: janedoe";

        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if the application's main window is not a MainWindow.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            if (comboBoxUPNFormat.SelectedItem == Firstinitial_Lastname)
            {
                // Takes the first letter of the first name, giving the form previewed as jdoe.
                mainWindow.textBoxTemplate1UserUPNformat.Text = "%firstname[1](lower)%%lastname(lower)%";
            }
            if (comboBoxUPNFormat.SelectedItem == Firstname_dot_Lastname)
            {
                mainWindow.textBoxTemplate1UserUPNformat.Text = "%firstname(lower)%.%lastname(lower)%";
            }
            if (comboBoxUPNFormat.SelectedItem == Firstname_Lastname)
            {
                mainWindow.textBoxTemplate1UserUPNformat.Text = "%firstname(lower)%%lastname(lower)%";
            }
            // The window closes even with no selection, leaving the template box unchanged.
            Close();
        }
    }
}
