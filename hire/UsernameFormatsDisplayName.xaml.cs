/*
 * Offers two display-name formats in a combo box and shows a sample display name for the selected
 * one. The Save button only closes the window.
 */
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UsernameFormatsDisplayName.xaml
    /// </summary>
    public partial class UsernameFormatsDisplayName : Window
    {

        //Settings for Usernames

        private string Firstname_Lastname = "Firstname Lastname";
        private string Lastname_comma_Firstname = "Lastname, Firstname";

        public UsernameFormatsDisplayName()
        {
            InitializeComponent();

        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            //DisplayName
            comboBoxDisplayNameFormat.Items.Add(Firstname_Lastname);
            // Items come from the same fields the selection handler compares against, so the
            // entries and the checks stay in step.
            comboBoxDisplayNameFormat.Items.Add(Lastname_comma_Firstname);

        }

        /// <summary>
        /// SelectedItem is matched by string equality, so "Lastname, Firstname" produces the sample
        /// "Doe, Jane". Any other selection leaves the label unchanged.
        /// </summary>
        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            //DisplayName
            if ((string)comboBoxDisplayNameFormat.SelectedItem == Firstname_Lastname)
            {
                labelDisplayName.Content = "Display Name: Jane Doe";
            }
            if ((string)comboBoxDisplayNameFormat.SelectedItem == Lastname_comma_Firstname)
            {
                labelDisplayName.Content = "Display Name: Doe, Jane";
            }

        }
            private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // The direct cast throws if the application's main window is not a MainWindow.
            MainWindow d = (MainWindow)App.Current.MainWindow;

            this.Close();

        }
    }
}
