/*
 * Edits the stored run-as account. The constructor fills the form from the saved configuration and
 * decrypts the password into the password box. The verify button checks the credentials, and only
 * if that succeeds does it save them encrypted and close. The close button leaves the saved values
 * as they were.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for RunAsConfig.xaml
    /// </summary>
    public partial class RunAsConfig : Window
    {
        public RunAsConfig()
        {
            InitializeComponent();
            RunAsConfiguration rc = PersistSetting.getInstance().RunAsConfig;
            if (rc != null)
            {
                checkboxEnableRunAs.IsChecked = rc.EnableRunAs;
                textboxUserName.Text = rc.UserName;
                textboxDomainName.Text = rc.DomainName;
                passwordBoxPassword.Password = Crypto.decrypt(rc.Password);
            }
        }

        private void buttonVerifyUser_Click(object sender, RoutedEventArgs e)
        {
            string userName = this.textboxDomainName.Text + "\\" + this.textboxUserName.Text;
            try
            {
                AdUtil.verifyAdUser(userName, passwordBoxPassword.Password);
                MessageBox.Show("User logon successful.");
                RunAsConfiguration rc = new RunAsConfiguration();
                rc.DomainName = textboxDomainName.Text;
                rc.UserName = textboxUserName.Text;
                rc.Password = Crypto.encrypt(passwordBoxPassword.Password);
                // A check box in the undetermined state counts as disabled.
                rc.EnableRunAs = checkboxEnableRunAs.IsChecked ?? false;
                PersistSetting ps = PersistSetting.getInstance();
                ps.RunAsConfig = rc;
                ps.SaveSetting();
                this.Close();
            }
            catch (Exception ex)
            {
                // Any exception from verifying or saving lands here. The window stays open and
                // focus returns to the user name.
                MessageBox.Show(ex.Message);
                textboxUserName.Focus();
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
