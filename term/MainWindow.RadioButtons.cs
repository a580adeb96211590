using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class MainWindow : Window
    {

        #region radioButton UI Events

        // for select custom radio button not something to control actions
        // just clears the script argument list box
        private void radioButtonFileCustom_Checked(object sender, RoutedEventArgs e)
        {
            // Runs each time the custom option becomes checked, so any argument typed before
            // switching is discarded.
            textBoxFileScriptArgument.Text = "";
        }

        #endregion

    }
}
