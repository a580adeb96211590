/*
 * Offers two CN formats in a combo box and shows a sample CN for the selected one. The Save button
 * only closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UsernameFormatsCN.xaml
    /// </summary>
    public partial class UsernameFormatsCN : Window
    {

        //Settings for Usernames

        private string Firstname_Lastname = "Firstname Lastname";
        private string Lastname_comma_Firstname = "Lastname, Firstname";

        public UsernameFormatsCN()
        {
            InitializeComponent();

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            //CN
            comboBoxCNFormat.Items.Add(Firstname_Lastname);
            // The list is filled on Loaded from the same fields the selection handler compares
            // against.
            comboBoxCNFormat.Items.Add(Lastname_comma_Firstname);
        }

        /// <summary>
        /// SelectedItem is matched to the fields by string equality, so the sample label changes
        /// only when the selected entry equals one of the two format strings.
        /// </summary>
        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            //CN
            if ((string)comboBoxCNFormat.SelectedItem == Firstname_Lastname)
            {
                labelSamAccountName.Content = "CN: Jane Doe";
            }
            if ((string)comboBoxCNFormat.SelectedItem == Lastname_comma_Firstname)
            {
                labelSamAccountName.Content = "CN: Doe, Jane";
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
