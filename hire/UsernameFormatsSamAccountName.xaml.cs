/*
 * Offers three SamAccountName formats in a combo box and shows a sample account name for the
 * selected one, using the name Jane Doe. The Save button only closes the window.
 */
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UsernameFormatsSamAccountName.xaml
    /// </summary>
    public partial class UsernameFormatsSamAccountName : Window
    {

        //Settings for Usernames

        private string Firstinitial_Lastname = "FirstinitialLastname";
        /// <summary>
        /// Each field is both a list entry and the key the selection handler matches, so renaming
        /// one changes both.
        /// </summary>
        private string Firstname_dot_Lastname = "Firstname.Lastname";
        private string Firstname_Lastname = "FirstnameLastname";

        public UsernameFormatsSamAccountName()
        {
            InitializeComponent();

        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            //SamAccountName
            comboBoxSamAccountNameFormat.Items.Add(Firstinitial_Lastname);
            comboBoxSamAccountNameFormat.Items.Add(Firstname_dot_Lastname);
            // The entries are added in the order the handler checks them.
            comboBoxSamAccountNameFormat.Items.Add(Firstname_Lastname);
        }

        /// <summary>
        /// Each branch compares SelectedItem with one format field by string equality. For example,
        /// FirstinitialLastname yields "jdoe", the initial followed by the lowercased surname,
        /// while the other two formats keep the full first name.
        /// </summary>
        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            //SamAccountName
            if ((string)comboBoxSamAccountNameFormat.SelectedItem == Firstinitial_Lastname)
            {
                labelSamAccountName.Content = "SamAccountName: jdoe";
            }
            if ((string)comboBoxSamAccountNameFormat.SelectedItem == Firstname_dot_Lastname)
            {
                labelSamAccountName.Content = "SamAccountName: jane.doe";
            }
            if ((string)comboBoxSamAccountNameFormat.SelectedItem == Firstname_Lastname)
            {
                labelSamAccountName.Content = "SamAccountName: janedoe";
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
