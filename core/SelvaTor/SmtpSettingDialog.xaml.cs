/*
 * Lets the user choose between cloud delivery and their own SMTP server for outgoing mail, edit
 * the server details, send a test message and save. The constructor loads the stored SmtpBralafen
 * from the PersistSetting singleton into the controls. The radio buttons show or hide the SMTP
 * group through showSMTPSettings. Test and Save each build a new SmtpBralafen from the current
 * control values, but only Save validates them and hands the result back to PersistSetting.
 */
using System;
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

            PersistSetting setting = PersistSetting.getInstance();
            SmtpBralafen currentSetting = setting.getSmtpSetting();

            // With no stored setting yet, the dialog opens in cloud mode with the SMTP group
            // hidden.
            if (currentSetting != null)
            {
                textBoxServer.Text = currentSetting.SmtpServer;
                textBoxPort.Text = currentSetting.SmtpPort.ToString();
                checkBoxUseSSL.IsChecked = currentSetting.UseSSL;
                checkBoxMailToManager.IsChecked = currentSetting.IncludeManager;
                textBoxSmtpUser.Text = currentSetting.SmtpUser;
                // The stored password goes through Crypto.decrypt to fill the box, while Test and
                // Save pass the box text through Crypto.encrypt, so the setting object holds the
                // Crypto.encrypt form.
                passwordBoxSmtpUser.Password = Crypto.decrypt(currentSetting.SmtpPassword);
                textBoxSmtpFrom.Text = currentSetting.FromAddress;
                textBoxDefaultEMail.Text = currentSetting.DefaultEMail;

                if (currentSetting.UseCloud == true)
                {
                    radioButtonCloud.IsChecked = true;
                    radioButtonSMTP.IsChecked = false;
                    showSMTPSettings(false);
                }
                else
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

        private void showSMTPSettings(bool show)
        {
            groupSmtpSettings.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            // Collapsed takes the group out of the layout, so the window shrinks from 395 to 220
            // units to drop the empty space it leaves.
            this.Height = show ? 395 : 220;
        }

        private async void buttonTest_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IncludeManager is false for the test whatever the checkbox says. A blank or
                // non-numeric port box makes int.Parse throw even in cloud mode, and the catch
                // below reports it.
                SmtpBralafen currentSetting = new SmtpBralafen(textBoxServer.Text, int.Parse(textBoxPort.Text), checkBoxUseSSL.IsChecked == true, textBoxSmtpUser.Text, Crypto.encrypt(passwordBoxSmtpUser.Password),
                                                    textBoxSmtpFrom.Text, textBoxDefaultEMail.Text, false, radioButtonCloud.IsChecked == true);
                string[] mailto = textBoxDefaultEMail.Text.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                await currentSetting.sendMail(mailto, "Bralafen SMTP setting test", "If you get this message, SMTP is configured correctly");
                MessageBox.Show("Test message sent");
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            PersistSetting setting = PersistSetting.getInstance();

            bool useCloud = radioButtonCloud.IsChecked == true;

            // The server name is required only in SMTP mode, while the alerts address below is
            // required in both modes.
            if (useCloud == false)
            {
                if (String.IsNullOrWhiteSpace(textBoxServer.Text))
                {
                    MessageBox.Show("Server name must be valid name or IP address");
                    return;
                }
            }

            if (String.IsNullOrWhiteSpace(textBoxDefaultEMail.Text))
            {
                MessageBox.Show("Alerts address must be valid email addresses");
                return;
            }

            // Cloud mode never reads the port box and stores 25.
            int port = 25;
            if (useCloud == false)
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

            SmtpBralafen newSetting = new SmtpBralafen(textBoxServer.Text, port, checkBoxUseSSL.IsChecked == true, textBoxSmtpUser.Text, Crypto.encrypt(passwordBoxSmtpUser.Password),
                                                    textBoxSmtpFrom.Text, textBoxDefaultEMail.Text, checkBoxMailToManager.IsChecked == true, useCloud);
            // The setting is replaced in memory first and then written by SaveSetting, and the
            // window closes only after both calls return.
            setting.setSmtpSetting(newSetting);
            setting.SaveSetting();

            // close
            Close();
        }

        private void radioButtonSMTP_Checked(object sender, RoutedEventArgs e)
        {
            // The group is visible only while the SMTP radio button is checked.
            showSMTPSettings(radioButtonSMTP.IsChecked == true);
        }
    }
}
