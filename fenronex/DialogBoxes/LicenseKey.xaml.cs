using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using SelvaTor;

namespace FenroNex.DialogBoxes
{
	/// <summary>
	/// Interaction logic for LicenseKey.xaml
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public class LicenseKey : Window, IComponentConnector
	{
        private bool m;
        private bool validKey = false;
        public bool RequireLicense { get { return m; } set { m = value; } }

		internal TextBlock textBlock1;

		internal Label label2;

		internal TextBox textBoxEmail;

		internal TextBlock textBlock2;

		internal Label labelLicense;

		internal TextBox textBoxLicenseKey;

		internal Grid backgroundGrid;

		internal System.Windows.Shapes.Path Stroke;

		internal Button button1;

		private bool _contentLoaded;

		public LicenseKey()
		{
			this.InitializeComponent();
            this.RequireLicense = true;
		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
            SelvaTor.PersistSetting AddRecords = SelvaTor.PersistSetting.getInstance();
			string licenseKey = this.textBoxLicenseKey.Text;
			
            SelvaTor.License licObj = new SelvaTor.License(this.textBoxEmail.Text, licenseKey);

			if (licObj.isValid()) {
				AddRecords.SaveLicense(licObj);
				MessageBox.Show("Valid key entered.", "Valid key entered", MessageBoxButton.OK,
					MessageBoxImage.Asterisk);
                validKey = true;
                Close();
			} else {
                MessageBox.Show("Invalid key entered, please visit www.bralafen.com to obtain license key.", "Invalid key entered", MessageBoxButton.OK,
					MessageBoxImage.Exclamation);
			}
		}


        private void textBoxLicenseKey_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!validKey && RequireLicense)
                System.Windows.Application.Current.Shutdown();
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.button1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            }
        }


        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!validKey && RequireLicense)
                System.Windows.Application.Current.Shutdown();
        }

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
            Uri resourceLocator = new Uri("/FenroNex;component/dialogboxes/licensekey.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((LicenseKey)target).Closing += new System.ComponentModel.CancelEventHandler(this.Window_Closing);
				return;
			case 2:
				this.textBlock1 = (TextBlock)target;
				return;
			case 3:
				this.label2 = (Label)target;
				return;
			case 4:
				this.textBoxEmail = (TextBox)target;
				return;
			case 5:
				this.textBlock2 = (TextBlock)target;
				return;
			case 6:
				this.labelLicense = (Label)target;
				return;
			case 7:
				this.textBoxLicenseKey = (TextBox)target;
				return;
			case 8:
				this.backgroundGrid = (Grid)target;
				return;
			case 9:
				this.Stroke = (System.Windows.Shapes.Path)target;
				return;
			case 10:
				this.button1 = (Button)target;
				this.button1.Click += new RoutedEventHandler(this.button1_Click);
				return;
			default:
				this._contentLoaded = true;
				return;
			}
		}
	}
}
