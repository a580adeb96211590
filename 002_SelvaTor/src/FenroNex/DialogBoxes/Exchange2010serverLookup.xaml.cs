using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace FenroNex.DialogBoxes
{
	/// <summary>
	/// Interaction logic for Exchange2010serverLookup.xaml
	/// </summary>
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public class Exchange2010serverLookup : Window, IComponentConnector
	{
        internal TextBlock textBlock1;
		internal ListBox listBox1;

		internal Button button1;

		private bool _contentLoaded;

		public Exchange2010serverLookup()
		{
			this.InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
               DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = rootDSE.Properties["defaultNamingContext"].Value.ToString();
                string configurationNamingContext = rootDSE.Properties["configurationNamingContext"].Value.ToString();
                DirectoryEntry configurationEntry = new DirectoryEntry("LDAP://" + configurationNamingContext);
                DirectorySearcher deSearch = new DirectorySearcher(configurationEntry);
                SearchResultCollection results = null;

                // All E2K10 Servers
                deSearch.Filter = "(&(ObjectClass=msExchExchangeServer))";
                deSearch.SizeLimit = 999999;
                deSearch.CacheResults = false;
                deSearch.Sort = new SortOption("cn", SortDirection.Ascending);
                results = deSearch.FindAll();
                string AttrStringValue;
                foreach (SearchResult result in results)
                {
                    AttrStringValue = result.Properties["Name"][0].ToString();
                    this.listBox1.Items.Add(AttrStringValue);
                }
			} catch (Exception ex)
			{
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}

        

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow zhire = (MainWindow)Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                zhire.textBoxTemplate1Exchange2010server.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an Exchange server");
            }
        }

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode]
		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
            Uri resourceLocator = new Uri("/Z-Hire;component/dialogboxes/exchange2010serverlookup.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((Exchange2010serverLookup)target).Loaded += new RoutedEventHandler(this.Window_Loaded);
				return;
			case 2:
				this.listBox1 = (ListBox)target;
				return;
			case 3:
				this.button1 = (Button)target;
				this.button1.Click += new RoutedEventHandler(this.button1_Click);
				return;
			case 4:
				this.textBlock1 = (TextBlock)target;
				return;
			default:
				this._contentLoaded = true;
				return;
			}
		}
	}
}
