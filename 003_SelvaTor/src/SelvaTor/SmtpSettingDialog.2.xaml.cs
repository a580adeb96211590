/*
 * Lets the user edit, test and save the mail settings kept by PersistSetting. The constructor
 * loads any stored SmtpBralafen into the controls, decrypting the password, and chooses cloud or
 * SMTP mode. showSMTPSettings hides or shows the server group and resizes the window to match.
 * Test builds a temporary setting from the controls and sends one message to the alert addresses.
 * Save validates the input, builds a setting from the same controls and writes it through the
 * shared PersistSetting instance before closing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor

{
    /// <summary>
    /// Interaction logic for SmtpSettingDialog.xaml
    /// </summary>
    public partial class SmtpSettingDialog : Window
    {
        public SmtpSettingDialog()
        {
            InitializeComponent();

            // With nothing stored, the else branch below defaults to cloud mode with the SMTP
            // group hidden.
            SmtpBralafen setting = PersistSetting.getInstance().getSmtpSetting();
            if ( setting != null )
            {
                textBoxServer.Text = setting.SmtpServer;
                textBoxPort.Text = setting.SmtpPort.ToString();
                checkBoxUseSSL.IsChecked = setting.UseSSL;
                checkBoxMailToManager.IsChecked = setting.IncludeManager;
                textBoxSmtpUser.Text = setting.SmtpUser;
                // The stored password is encrypted and is decrypted only for display; both Test
                // and Save encrypt it again before building a setting.
                passwordBoxSmtpUser.Password = BelneZo.Crypto.decrypt(setting.SmtpPassword);
                textBoxSmtpFrom.Text = setting.FromAddress;
                textBoxDefaultEMail.Text = setting.DefaultEMail;

                if (setting.UseCloud)
                {
                    radioButtonCloud.IsChecked = true;
                    radioButtonSMTP.IsChecked = false;
                    showSMTPSettings(false);
                } else
                {
                    radioButtonCloud.IsChecked = false;
                    radioButtonSMTP.IsChecked = true;
                    showSMTPSettings(true);
                }
            }
            else
            {
                radioButtonCloud.IsChecked = true;
                radioButtonSMTP.IsChecked = false;
                showSMTPSettings(false);
            }
        }

        /// <summary>
        /// Collapsed, not Hidden, so the group takes no layout space; the window height is set to
        /// 395 or 220 to fit each state.
        /// </summary>
        private void showSMTPSettings(bool show)
        {
            if ( show )
            {
                groupSmtpSettings.Visibility = Visibility.Visible;
                this.Height = 395;
            }
            else
            {
                groupSmtpSettings.Visibility = Visibility.Collapsed;
                this.Height = 220;
            }
        }

        /// <summary>
        /// This handler is async void, so every exception must be caught inside it; the try also
        /// wraps the await, so send failures reach the message box. The manager flag is always
        /// false here, unlike in Save.
        /// </summary>
        private async void buttonTest_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // int.Parse throws on a non-numeric port, which the catch below reports as a
                // failure. The last argument follows the cloud radio button, so SMTP mode tests
                // the entered server settings.
                SmtpBralafen SmtpSetting = new SmtpBralafen(textBoxServer.Text, int.Parse(textBoxPort.Text), checkBoxUseSSL.IsChecked.GetValueOrDefault(),
                    textBoxSmtpUser.Text, BelneZo.Crypto.encrypt(passwordBoxSmtpUser.Password),
                    textBoxSmtpFrom.Text, textBoxDefaultEMail.Text, false, radioButtonCloud.IsChecked.GetValueOrDefault());


                // Splitting on space, comma and semicolon drops the empty entries of doubled
                // separators such as "a; b".
                String [] defAdrr = textBoxDefaultEMail.Text.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                await SmtpSetting.sendMail(defAdrr, "Bralafen SMTP setting test", "If you get this message, SMTP is configured correctly");

                MessageBox.Show("Test message sent");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            PersistSetting SettingPersister = PersistSetting.getInstance();
            // The checks run in order and each one returns early: a server is required only in
            // SMTP mode, and alert addresses are always required.
            if ( !radioButtonCloud.IsChecked.GetValueOrDefault() && String.IsNullOrWhiteSpace(textBoxServer.Text) )
            {
                MessageBox.Show("Server name must be valid name or IP address");
                return;
            }
            if (String.IsNullOrWhiteSpace(textBoxDefaultEMail.Text))
            {
                MessageBox.Show("Alerts address must be valid email addresses");
                return;
            }
            // In cloud mode the port box is ignored and 25 is stored. In SMTP mode, text such as
            // "abc" fails int.Parse and stops the save.
            int port = 25;
            if (!radioButtonCloud.IsChecked.GetValueOrDefault() )
            {
                try
                {
                    port = int.Parse(textBoxPort.Text);
                }
                catch (Exception)
                {
                    MessageBox.Show("Port must be a valid SMTP port number");
                    return;
                }
            }
            {
                SmtpBralafen NewSetting = new SmtpBralafen(textBoxServer.Text, port, checkBoxUseSSL.IsChecked.GetValueOrDefault(),
                        textBoxSmtpUser.Text, BelneZo.Crypto.encrypt(passwordBoxSmtpUser.Password),
                        textBoxSmtpFrom.Text, textBoxDefaultEMail.Text,
                        checkBoxMailToManager.IsChecked.GetValueOrDefault(), radioButtonCloud.IsChecked.GetValueOrDefault());

                // setSmtpSetting runs before SaveSetting so that the write includes the new
                // values; Close is reached only if neither call throws.
                SettingPersister.setSmtpSetting(NewSetting);
                SettingPersister.SaveSetting();

                Close();

            }
        }

        /// <summary>
        /// Reads the SMTP button's current state instead of assuming it is checked, so the group's
        /// visibility follows that state.
        /// </summary>
        private void radioButtonSMTP_Checked(object sender, RoutedEventArgs e)
        {
            showSMTPSettings(radioButtonSMTP.IsChecked.GetValueOrDefault());
        }
    }
}
