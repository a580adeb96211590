/*
 * Fills the About window with the assembly version, the stored license state and the current
 * Windows account name. It also wires two buttons: one opens a web page in the default browser and
 * the other opens the license key dialog.
 */
using System.Windows;

namespace SelvaTor
{
/// <summary>
/// Interaction logic for About.xaml
/// </summary>
public partial class About : System.Windows.Window
{
public About()
{
InitializeComponent();
// The version shown is the executing assembly's own version, formatted by Version.ToString().
System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
System.Version ver = assem.GetName().Version;

lblVersionNumber.Content = "Version: " + ver.ToString();

PersistSettingCommon p = PersistSettingCommon.getInstance();
License lic = p.getLicense();
// A valid license shows its validForDays value in green; otherwise a red message shows.
if (lic.isValid())
{
textBlockLicenseExpire.Text = "License expires on " + lic.validForDays.ToString();
textBlockLicenseExpire.Foreground = System.Windows.Media.Brushes.Green;
}
else
{
textBlockLicenseExpire.Text = "No valid license";
textBlockLicenseExpire.Foreground = System.Windows.Media.Brushes.Red;
}

string loggedinUser = "Currently Logged-in as: Unknown User";
            // The fallback text stays only if the Windows identity name comes back null or empty.
            string UserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            if (!string.IsNullOrEmpty(UserName))
            {
                loggedinUser = "Currently Logged-in as: " + UserName;
            }

lblCurrentUserName.Content = loggedinUser;
}
private void buttonBuy_Click(object sender, RoutedEventArgs e)
{
System.Diagnostics.Process.Start("http://www.bralafen.com");
}
private void buttonEnterLicense_Click(object sender, RoutedEventArgs e)
{
LicenseKey licensekey = new LicenseKey();
// RequireLicense is set to false because the license is entered optionally from About. The dialog
// is modal and centred on this window.
licensekey.RequireLicense = false;
licensekey.Owner = this;
licensekey.WindowStartupLocation = WindowStartupLocation.CenterOwner;
licensekey.ShowDialog();
}
}
}
