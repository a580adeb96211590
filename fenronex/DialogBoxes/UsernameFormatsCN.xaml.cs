/*
 * Offers two common-name formats and previews each one with a sample name. On save it writes the
 * matching name template into the main window's user CN format box, then closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for UsernameFormatsCN.xaml
    /// </summary>
    public partial class UsernameFormatsCN : Window
    {
        string Firstname_Lastname = "Firstname Lastname";
        string Lastname_comma_Firstname = "Lastname, Firstname";

        public UsernameFormatsCN()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.comboBoxCNFormat.Items.Add(this.Firstname_Lastname);
            this.comboBoxCNFormat.Items.Add(this.Lastname_comma_Firstname);
        }

        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is an object, so == compares references. It matches because
            // Window_Loaded put these same field strings into the combo box.
            if (this.comboBoxCNFormat.SelectedItem == this.Firstname_Lastname)
            {
                this.labelSamAccountName.Content = "CN: Jane Doe";
            }

            if (this.comboBoxCNFormat.SelectedItem == this.Lastname_comma_Firstname)
            {
                this.labelSamAccountName.Content = "CN: Doe, Jane";
            }

        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if the application's main window is not a MainWindow.
            var main = (MainWindow)Application.Current.MainWindow;

            if (this.comboBoxCNFormat.SelectedItem == this.Firstname_Lastname)
            {
                main.textBoxTemplate1UserCNformat.Text = "%firstname(title)% %lastname(title)%";
            }

            if (this.comboBoxCNFormat.SelectedItem == this.Lastname_comma_Firstname)
            {
                main.textBoxTemplate1UserCNformat.Text = "%lastname(title)%, %firstname(title)%";
            }

            // With nothing selected, the template box keeps its text and the dialog still closes.
            this.Close();
        }
    }
}
