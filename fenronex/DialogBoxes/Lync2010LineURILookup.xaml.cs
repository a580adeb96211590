/*
 * Lets the user choose between the "%deskphone%" token and a manually entered line URI for the
 * main window's line URI box, and preselects the option that matches the box's current text.
 */
using System.DirectoryServices;

using System.Windows.Controls;



//2010 API
using Microsoft.Win32;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Windows;
using SelvaTor;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Lync2010LineURILookup.xaml
    /// </summary>
    public partial class Lync2010LineURILookup : System.Windows.Window
    {

        /// <summary>
        /// Resolved once, when the dialog is constructed; the cast throws if the application's main
        /// window is not a MainWindow.
        /// </summary>
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
        
        public Lync2010LineURILookup()
        {
            InitializeComponent();
        }



        /// <summary>
        /// If neither radio button is checked, nothing changes and the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (radioButtonUseDeskPhone.IsChecked == true)
            {
                main.textBoxTemplate1LineURI.Text = "%deskphone%";
                this.Close();
            }
            if (radioButtonManuallyEnterLineURI.IsChecked == true)
            {
                // Choosing manual entry clears the field when it holds an earlier "%deskphone%"
                // token.
                if (main.textBoxTemplate1LineURI.Text == "%deskphone%")
                {
                    main.textBoxTemplate1LineURI.Text = "";
                }
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // The two conditions are exact opposites, so exactly one radio button ends up checked.
            if (main.textBoxTemplate1LineURI.Text == "%deskphone%")
            {
                radioButtonUseDeskPhone.IsChecked = true;
            }
            if (main.textBoxTemplate1LineURI.Text != "%deskphone%")
            {
                radioButtonManuallyEnterLineURI.IsChecked = true;
            }
        }
    }
}
