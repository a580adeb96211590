/*
 * Gates the application on a license: the typed email and key form a License, which is saved
 * through the shared PersistSetting instance when valid, and then the window closes. The validKey
 * flag is shared by the handlers, and closing or unloading the window while it is still false
 * shuts the whole application down.
 */
namespace CyvaRex.DialogBoxes
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Automation;
    using SelvaTor;

    /// <summary>
    /// Interaction logic for LicenseKey.xaml
    /// </summary>
    public partial class LicenseKey : Window
    {
        /// <summary>
        /// Set only after a key passes validation; the closing and unload handlers read it to
        /// decide whether to end the application.
        /// </summary>
        bool validKey = false;

        public LicenseKey()
        {
            InitializeComponent();
        }


        private void button1_Click(object sender, RoutedEventArgs e)
        {
            SelvaTor.PersistSetting settings = SelvaTor.PersistSetting.getInstance();

            string key = textBoxLicenseKey.Text;
            License license = new License(textBoxEmail.Text,key);


            if (license.isValid())
            {
                settings.SaveLicense(license);
                MessageBox.Show("Valid key entered.", "Valid key entered", MessageBoxButton.OK, MessageBoxImage.Information);
                // Must be set before Close(), because Close() raises Window_Closing, which would
                // otherwise shut the application down.
                this.validKey = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Invalid key entered, please visit www.bralafen.com to obtain license key.", "Invalid key entered", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void textBoxLicenseKey_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!validKey)
                App.Current.Shutdown();
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter goes through the same click handler, so keyboard and button submissions
                // behave the same way.
                this.button1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));                
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(!validKey)
                App.Current.Shutdown();
        }
    }
}
