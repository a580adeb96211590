/*
 * Offers three UPN formats in a combo box and shows a sample UPN for the selected one. The Save
 * button only closes the window.
 */
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for UsernameFormatsUPN.xaml
    /// </summary>
    public partial class UsernameFormatsUPN : Window
    {

        //Settings for Usernames

        private string Firstinitial_Lastname = "FirstinitialLastname";
        /// <summary>
        /// These strings are the same as those in the SamAccountName window, and they serve as both
        /// the list entries and the match keys.
        /// </summary>
        private string Firstname_dot_Lastname = "Firstname.Lastname";
        private string Firstname_Lastname = "FirstnameLastname";

        public UsernameFormatsUPN()
        {
            InitializeComponent();

        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            //UPN
            comboBoxUPNFormat.Items.Add(Firstinitial_Lastname);
            comboBoxUPNFormat.Items.Add(Firstname_dot_Lastname);
            // Filled on Loaded from the same fields the handler compares against.
            comboBoxUPNFormat.Items.Add(Firstname_Lastname);

        }

        /// <summary>
        /// SelectedItem is matched by string equality, so Firstname.Lastname shows "UPN: jane.doe".
        /// A selection that matches no field leaves the label as it was.
        /// </summary>
        private void comboBoxSamAccountNameFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            //UPN
            if ((string)comboBoxUPNFormat.SelectedItem == Firstinitial_Lastname)
            {
                labelUPN.Content = "UPN: jdoe";
            }
            if ((string)comboBoxUPNFormat.SelectedItem == Firstname_dot_Lastname)
            {
                labelUPN.Content = "UPN: jane.doe";
            }
            if ((string)comboBoxUPNFormat.SelectedItem == Firstname_Lastname)
            {
                labelUPN.Content = "UPN: janedoe";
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
