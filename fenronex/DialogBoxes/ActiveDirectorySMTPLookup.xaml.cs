using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace FenroNex.DialogBoxes
{
	/// <summary>
	/// Interaction logic for ActiveDirectorySMTPLookup.xaml
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public class ActiveDirectorySMTPLookup : Window, IComponentConnector
	{
		private BackgroundWorker backgroundWorker;

		private string SearchValue = "";
		private string ResultProxyAddresses = "";
        private string ResultdisplayName = "";
        private string ResultSamAccountName = "";
        private string Resulttitle = "";
        private string Resultdepartment = "";
        private Boolean ResultDOESITEXIST = false;

		internal TextBlock textBlock1;

		internal ListBox listBox1;

		internal ProgressBar progressBar1;

		internal TextBlock textBlock2;

		internal TextBox textBox1;

		internal Button buttonSearch;


		internal TextBlock textBlock3;

		private bool _contentLoaded;

		public ActiveDirectorySMTPLookup()
		{
			this.InitializeComponent();
			this.backgroundWorker = (BackgroundWorker)base.FindResource("backgroundWorker");
		}

		private static string EscapeLdapFilterValue(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			StringBuilder escaped = new StringBuilder();
			foreach (char c in value)
			{
				switch (c)
				{
				case '\\': escaped.Append("\\5c"); break;
				case '*': escaped.Append("\\2a"); break;
				case '(': escaped.Append("\\28"); break;
				case ')': escaped.Append("\\29"); break;
				case '\0': escaped.Append("\\00"); break;
				default: escaped.Append(c); break;
				}
			}
			return escaped.ToString();
		}

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{

                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = rootDSE.Properties["defaultNamingContext"].Value.ToString();


                DirectoryEntry deDSE = new DirectoryEntry("LDAP://" + defaultNamingContext);

                DirectorySearcher deSearch = new DirectorySearcher(deDSE);
                deSearch.SearchRoot = deDSE;
                string string1 = "(&(objectClass=user)(proxyAddresses=smtp:" + EscapeLdapFilterValue(this.SearchValue) + "))";
                deSearch.Filter = string1;
                deSearch.PropertiesToLoad.Add("proxyAddresses");
                deSearch.PropertiesToLoad.Add("displayName");
                deSearch.PropertiesToLoad.Add("SamAccountName");
                deSearch.PropertiesToLoad.Add("title");
                deSearch.PropertiesToLoad.Add("department");
                deSearch.SizeLimit = 9999;
                SearchResult results = null;

                results = deSearch.FindOne();

                if (results != null)
                {
                    ResultDOESITEXIST = true;
                    if (results.Properties.Contains("proxyAddresses"))
                    {
                        this.ResultProxyAddresses = results.Properties["proxyAddresses"][0].ToString();
                    }
                    if (results.Properties.Contains("displayName"))
                    {
                        this.ResultdisplayName = results.Properties["displayName"][0].ToString();
                    }
                    if (results.Properties.Contains("SamAccountName"))
                    {
                        this.ResultSamAccountName = results.Properties["SamAccountName"][0].ToString();
                    }
                    if (results.Properties.Contains("title"))
                    {
                        this.Resulttitle = results.Properties["title"][0].ToString();
                    }
                    if (results.Properties.Contains("Department"))
                    {
                        this.Resultdepartment = results.Properties["Department"][0].ToString();
                    }
                }

                if (results == null)
                {                    
                    ResultDOESITEXIST = false;
                }

                deDSE.Close();
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				throw;
			}
		}

		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.textBlock2.Visibility = Visibility.Hidden;
			this.progressBar1.Visibility = Visibility.Hidden;
			this.buttonSearch.IsEnabled = true;
			if (e.Error != null)
			{
				return;
			}
			if (ResultDOESITEXIST)
			{
				this.textBox1.SetValue(System.Windows.Controls.Border.BorderBrushProperty, Brushes.Red);
				this.listBox1.Items.Add("!!!!! SMTP Address exist in Active Directory !!!!!");
                this.listBox1.Items.Add("");
                this.listBox1.Items.Add("DisplayName: " + this.ResultdisplayName);
                this.listBox1.Items.Add("SamAccountName: " + this.ResultSamAccountName);
                this.listBox1.Items.Add("Title: " + this.Resulttitle);
                this.listBox1.Items.Add("Department: " + this.Resultdepartment);
                this.listBox1.Items.Add("ProxyAddresses: " + this.ResultProxyAddresses);
			}
            if (ResultDOESITEXIST == false)
			{
				this.textBox1.SetValue(System.Windows.Controls.Border.BorderBrushProperty, Brushes.Green);
				this.listBox1.Items.Add("------ SMTP Address is available for use ------");
			}
		}

		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void buttonSearch_Click(object sender, RoutedEventArgs e)
		{
			this.textBlock2.Visibility = Visibility.Visible;
			this.progressBar1.Visibility = Visibility.Visible;
			this.listBox1.Items.Clear();

			this.SearchValue = this.textBox1.Text;
			this.ResultProxyAddresses = "";
			this.ResultdisplayName = "";
			this.ResultSamAccountName = "";
			this.Resulttitle = "";
			this.Resultdepartment = "";
			this.ResultDOESITEXIST = false;

			this.backgroundWorker.RunWorkerAsync();
			this.buttonSearch.IsEnabled = false;
		}

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && this.buttonSearch.IsEnabled && !this.backgroundWorker.IsBusy)
            {
                this.buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

            }
        }


		[DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
            Uri resourceLocator = new Uri("/FenroNex;component/dialogboxes/activedirectorysmtplookup.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((ActiveDirectorySMTPLookup)target).Loaded += new RoutedEventHandler(this.Window_Loaded);
				return;
			case 2:
				((BackgroundWorker)target).DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
				((BackgroundWorker)target).RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
				((BackgroundWorker)target).ProgressChanged += new ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
				return;
			case 3:
				this.textBlock1 = (TextBlock)target;
				return;
			case 4:
				this.listBox1 = (ListBox)target;
				return;
			case 5:
				this.progressBar1 = (ProgressBar)target;
				return;
			case 6:
				this.textBlock2 = (TextBlock)target;
				return;
			case 7:
				this.textBox1 = (TextBox)target;
                this.textBox1.KeyDown += new KeyEventHandler(OnKeyDownHandler);
				return;
			case 8:
				this.buttonSearch = (Button)target;
				this.buttonSearch.Click += new RoutedEventHandler(this.buttonSearch_Click);
				return;
			case 9:
				this.textBlock3 = (TextBlock)target;
				return;
			default:
				this._contentLoaded = true;
				return;
			}
		}
	}
}
