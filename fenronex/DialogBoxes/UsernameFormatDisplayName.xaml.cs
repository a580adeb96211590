/*
 * Lets the user choose one of two display name styles, shows a sample name for the chosen style,
 * and on save writes the matching template into the main window's display name format box. On load
 * the combo box is filled with the two string fields, and both handlers compare the selected item
 * against those same fields.
 */
using System.Windows;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for UsernameFormatsDisplayName.xaml
    /// </summary>
    public partial class UsernameFormatsDisplayName : Window
    {
        private string Firstname_Lastname = "Firstname Lastname";
        private string Lastname_comma_Firstname = "Lastname, Firstname";

        public UsernameFormatsDisplayName()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            comboBoxDisplayNameFormat.Items.Add(Firstname_Lastname);
            comboBoxDisplayNameFormat.Items.Add(Lastname_comma_Firstname);
        }
        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedItem is typed object, so == compares references here; the match works
            // because the items added on load are these same string instances.
            if (comboBoxDisplayNameFormat.SelectedItem == Firstname_Lastname)
            {
                labelDisplayName.Content = "Display Name: Jane Doe";
            }
            if (comboBoxDisplayNameFormat.SelectedItem == Lastname_comma_Firstname)
            {
                labelDisplayName.Content = "Display Name: Doe, Jane";
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            if (comboBoxDisplayNameFormat.SelectedItem == Firstname_Lastname)
            {
                mainWindow.textBoxTemplate1DisplayNameFormat.Text = "%firstname(title)% %lastname(title)%";
            }
            if (comboBoxDisplayNameFormat.SelectedItem == Lastname_comma_Firstname)
            {
                mainWindow.textBoxTemplate1DisplayNameFormat.Text = "%lastname(title)%, %firstname(title)%";
            }
            // If nothing is selected, neither branch runs and the window closes without changing
            // the template.
            this.Close();
        }
    }
}
