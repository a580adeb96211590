/*
 * Offers three SamAccountName formats and previews each one with a sample lowercase name. On save
 * it writes the matching account template into the main window's user account format box, then
 * closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for UsernameFormatsSamAccountName.xaml
    /// </summary>
    public partial class UsernameFormatsSamAccountName : Window
    {
        string Firstinitial_Lastname = "FirstinitialLastname";
        string Firstname_dot_Lastname = "Firstname.Lastname";
        string Firstname_Lastname = "FirstnameLastname";

        public UsernameFormatsSamAccountName()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.comboBoxSamAccountNameFormat.Items.Add(this.Firstinitial_Lastname);
            this.comboBoxSamAccountNameFormat.Items.Add(this.Firstname_dot_Lastname);
            this.comboBoxSamAccountNameFormat.Items.Add(this.Firstname_Lastname);
        }

        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This is reference equality between the selected object and these field strings. It
            // holds because Window_Loaded added exactly these instances.
            if (this.comboBoxSamAccountNameFormat.SelectedItem == this.Firstinitial_Lastname)
            {
                // For the first-initial format, the preview is the first letter of the first name
                // followed by the full last name.
                this.labelSamAccountName.Content = "SamAccountName: jdoe";
            }

            if (this.comboBoxSamAccountNameFormat.SelectedItem == this.Firstname_dot_Lastname)
            {
                this.labelSamAccountName.Content = "SamAccountName: jane.doe";
            }

            if (this.comboBoxSamAccountNameFormat.SelectedItem == this.Firstname_Lastname)
            {
                this.labelSamAccountName.Content = "SamAccountName: janedoe";
            }

        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if the main window is of some other type.
            var main = (MainWindow)Application.Current.MainWindow;

            if (this.comboBoxSamAccountNameFormat.SelectedItem == this.Firstinitial_Lastname)
            {
                // Each template below matches the preview shown for the same option; this one
                // pairs with jdoe.
                main.textBoxTemplate1UserAccountFormat.Text = "%firstname[1](lower)%%lastname(lower)%";
            }

            if (this.comboBoxSamAccountNameFormat.SelectedItem == this.Firstname_dot_Lastname)
            {
                main.textBoxTemplate1UserAccountFormat.Text = "%firstname(lower)%.%lastname(lower)%";
            }
            if (this.comboBoxSamAccountNameFormat.SelectedItem == this.Firstname_Lastname)
            {
                main.textBoxTemplate1UserAccountFormat.Text = "%firstname(lower)%%lastname(lower)%";
            }

            // If no format was picked, the template box keeps its old text and the dialog still
            // closes.
            this.Close();
        }
    }
}
