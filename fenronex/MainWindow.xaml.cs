using System.Windows;
using FenroNex.DialogBoxes;
using SelvaTor;

namespace FenroNex
{
	/// <summary>
	/// Interaction logic for About.xaml
	/// </summary>
	public partial class About : Window
	{
		/// <summary>
		/// Shows the licence expiry date, in green when valid and in red otherwise.
		/// </summary>
		public About()
		{
			this.InitializeComponent();
			
            // Read the license to show its expiration date
            PersistSetting ps = PersistSetting.getInstance();
            License lic = PersistSettingCommon.getInstance().getLicense();

            // Check for license expiration and display accordingly
            if (lic.isValid()) 
            {
                // The format gives e.g. "March 05, 2025"; month names follow the current culture.
                textBlockLicenseExpire.Text = "License valid until: " + lic.ExpireDate.ToString("MMMM dd, yyyy");
                textBlockLicenseExpire.Foreground = System.Windows.Media.Brushes.Green;
            }
            else
            {
                textBlockLicenseExpire.Text = "No valid license, expired on: " + lic.ExpireDate.ToString("MMMM dd, yyyy");
                textBlockLicenseExpire.Foreground = System.Windows.Media.Brushes.Red;
            }
		}		

        private void buttonBuy_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.bralafen.com");
        }

        private void buttonEnterLicense_Click(object sender, RoutedEventArgs e)
        {
            // Open up the Dialog asking to enter the license information
            DialogBoxes.LicenseKey l = new DialogBoxes.LicenseKey();
            // Set to false so the licence dialog can be closed without entering a key.
            l.RequireLicense = false;
            l.Owner = this;
            l.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            l.ShowDialog();
        }

        
    }
}
