using System.Windows;
using System.Windows.Controls;
using QuickNDirtyXML;

namespace ZTerm {
	/// <summary>
	///     Interaction logic for RenameTemplates.xaml
	/// </summary>
	public partial class Window1 {
		public Window1() {
			this.InitializeComponent();


		}

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Settings mySettings = new Settings();
            // A name of one character or fewer is ignored, and that setting keeps its old value.
            if (textBoxTemplate1.Text.Length > 1)
            {
                var newtemplatename = textBoxTemplate1.Text;
                mySettings.PutSetting("zterm/Template1Name", newtemplatename);
            }

            if (textBoxTemplate2.Text.Length > 1)
            {
                var newtemplatename = textBoxTemplate2.Text;
                mySettings.PutSetting("zterm/Template2Name", newtemplatename);
            }

            if (textBoxTemplate3.Text.Length > 1)
            {
                var newtemplatename = textBoxTemplate3.Text;
                mySettings.PutSetting("zterm/Template3Name", newtemplatename);
            }

            if (textBoxTemplate4.Text.Length > 1)
            {
                var newtemplatename = textBoxTemplate4.Text;
                mySettings.PutSetting("zterm/Template4Name", newtemplatename);
            }

            if (textBoxTemplate5.Text.Length > 1)
            {
                var newtemplatename = textBoxTemplate5.Text;
                mySettings.PutSetting("zterm/Template5Name", newtemplatename);
            }

            // The new names are shown only after a restart.
            System.Windows.MessageBox.Show("Settings are saved to ZTermV5Settings.xml, Please restart application for this to take effect");

            this.Close();
        }
	}
}
