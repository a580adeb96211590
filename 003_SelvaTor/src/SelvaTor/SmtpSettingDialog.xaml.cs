/*
 * Edits the mail alert settings kept by PersistSetting. The constructor loads the stored
 * SmtpBralafen, decrypting its password into the password box, and picks the cloud or SMTP option,
 * defaulting to cloud when nothing is stored. The SMTP group is shown only for the SMTP option.
 * Test sends a message with the values as typed. Save validates them, builds a new SmtpBralafen
 * with the password encrypted, persists it and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenmeZa;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for SmtpSettingDialog.xaml
    /// </summary>
    public partial class SmtpSettingDialog : Window
    {

		public SmtpSettingDialog()
		{
			this.InitializeComponent();

			SmtpBralafen sz = PersistSetting.getInstance().getSmtpSetting();
			if( sz != null )
			{
				this.textBoxServer.Text = sz.SmtpServer;
				this.textBoxPort.Text = sz.SmtpPort.ToString();
				this.checkBoxUseSSL.IsChecked = sz.UseSSL;
				this.checkBoxMailToManager.IsChecked = sz.IncludeManager;
				this.textBoxSmtpUser.Text = sz.SmtpUser;
				this.passwordBoxSmtpUser.Password = Crypto.decrypt(sz.SmtpPassword);
				this.textBoxSmtpFrom.Text = sz.FromAddress;
				this.textBoxDefaultEMail.Text = sz.DefaultEMail;

				if (sz.UseCloud)
				{
					this.radioButtonCloud.IsChecked = true;
					this.radioButtonSMTP.IsChecked = false;
					showSMTPSettings(false);
				}
				else
				{
					this.radioButtonCloud.IsChecked = false;
					this.radioButtonSMTP.IsChecked = true;
					showSMTPSettings(true);
				}
			}
			else
			{
				this.radioButtonCloud.IsChecked = true;
				this.radioButtonSMTP.IsChecked = false;
				showSMTPSettings(false);
			}
			
		}
		private void showSMTPSettings(bool show)
		{
			this.groupSmtpSettings.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
			// Window height drops from 395 to 220 when the SMTP group is collapsed.
			this.Height = show ? 395 : 220;
		}


		private async void buttonTest_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// A non-numeric port throws here and ends in the failure message box; the manager
				// flag is passed as false for the test.
				SmtpBralafen sz = new SmtpBralafen( this.textBoxServer.Text, int.Parse( this.textBoxPort.Text ), this.checkBoxUseSSL.IsChecked.GetValueOrDefault(), 
					this.textBoxSmtpUser.Text, Crypto.encrypt( this.passwordBoxSmtpUser.Password ), this.textBoxSmtpFrom.Text, this.textBoxDefaultEMail.Text, false, this.radioButtonCloud.IsChecked.GetValueOrDefault());

				// Alert addresses may be separated by spaces, commas or semicolons, e.g. "a@x,
				// b@y" gives two recipients.
				string[] recipients = textBoxDefaultEMail.Text.Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

				await sz.sendMail(recipients, "Bralafen SMTP setting test", "If you get this message, SMTP is configured correctly");
				MessageBox.Show("Test message sent");
			}
			catch (Exception ex)
			{
				MessageBox.Show("Failed: " + ex.Message);
			}
		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			PersistSetting ps = PersistSetting.getInstance();
			bool isCloud = this.radioButtonCloud.IsChecked.GetValueOrDefault();

			// Server and port are checked only in SMTP mode; in cloud mode a blank server is
			// accepted and the port stays 25.
			if (!isCloud)
			{
				if (String.IsNullOrWhiteSpace( this.textBoxServer.Text ) )
				{
					MessageBox.Show("Server name must be valid name or IP address");
					return;
				}
			}
			if( String.IsNullOrWhiteSpace(this.textBoxDefaultEMail.Text ) )
			{
				MessageBox.Show("Alerts address must be valid email addresses");
				return;
			}

			int port = 25;
			if (!isCloud)
			{ 
				try
				{
					port = int.Parse( this.textBoxPort.Text );
				}
				catch(Exception)
				{
					MessageBox.Show("Port must be a valid SMTP port number");
					return;
				}
			}

			SmtpBralafen sz = new SmtpBralafen( this.textBoxServer.Text, port, this.checkBoxUseSSL.IsChecked.GetValueOrDefault(),
				this.textBoxSmtpUser.Text, Crypto.encrypt( this.passwordBoxSmtpUser.Password ), this.textBoxSmtpFrom.Text, this.textBoxDefaultEMail.Text
				, this.checkBoxMailToManager.IsChecked.GetValueOrDefault(), isCloud);

			ps.setSmtpSetting( sz );
			ps.SaveSetting();

			// Reached only after every check passes; each validation failure returns and leaves
			// the window open.
			this.Close();
		}

		private void radioButtonSMTP_Checked(object sender, RoutedEventArgs e)
		{
			showSMTPSettings( this.radioButtonSMTP.IsChecked.GetValueOrDefault() );
		}

	}
}
