using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace FenroNex.DialogBoxes
{
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public class ActiveDirectoryADOULookup : Window, IComponentConnector
	{
		private BackgroundWorker backgroundWorker;

        System.Collections.Generic.List<string> ADResultArrayList = new System.Collections.Generic.List<string>();

		internal Button button1;

		internal TextBlock textBlock1;

		internal TreeView treeView1;

		private bool _contentLoaded;

		public ActiveDirectoryADOULookup()
		{
			this.InitializeComponent();
			this.backgroundWorker = (BackgroundWorker)base.FindResource("backgroundWorker");
		}

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
		}

		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            this.textBlock1.Visibility = Visibility.Visible;
		}

		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            try
            {

                DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = rootDSE.Properties["defaultNamingContext"].Value.ToString();

                DirectoryEntry deDSE = new DirectoryEntry("LDAP://" + defaultNamingContext);

                DirectorySearcher deSearch = new DirectorySearcher(deDSE);
                deSearch.Filter = "(|(ObjectClass=organizationalUnit)(ObjectClass=Container))";
                deSearch.SizeLimit = int.MaxValue;
                deSearch.PageSize = int.MaxValue;
                deSearch.SearchScope = SearchScope.OneLevel;

                foreach (SearchResult result in deSearch.FindAll())
                {
                    string khaba = result.Properties["distinguishedName"][0].ToString();
                    TreeViewItem item = new TreeViewItem();
                    item.Header = khaba;
                    treeView1.Items.Add(item);
                    GetChildNodes(result, item);
                }

                deSearch.Dispose();
                deDSE.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
            MainWindow zhire = (MainWindow)Application.Current.MainWindow;
            if (treeView1.SelectedItem != null)
            {
                TreeViewItem SSTItem = (TreeViewItem)treeView1.SelectedItem;
                zhire.textBoxTemplate1EnvironmentConfigADOU.Text = SSTItem.Header.ToString();		
                Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select an Item");
            }
		}

		public void GetChildNodes(SearchResult currentResult, TreeViewItem CurrentParent)
		{
            DirectorySearcher child = new DirectorySearcher(currentResult.GetDirectoryEntry());
            child.Filter = "(objectClass=organizationalUnit)";
            child.SizeLimit = int.MaxValue;
            child.PageSize = int.MaxValue;
            child.SearchScope = SearchScope.OneLevel;

            foreach (SearchResult result in child.FindAll())
            {

                string khaba = result.Properties["distinguishedName"][0].ToString();
                TreeViewItem item = new TreeViewItem();
                item.Header = khaba;
                CurrentParent.Items.Add(item);
                GetChildNodes(result, item);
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
            Uri resourceLocator = new Uri("/Z-Hire;component/dialogboxes/activedirectoryadoulookup.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((ActiveDirectoryADOULookup)target).Loaded += new RoutedEventHandler(this.Window_Loaded);
				return;
			case 2:
				((BackgroundWorker)target).DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
				((BackgroundWorker)target).RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
				((BackgroundWorker)target).ProgressChanged += new ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
				return;
			case 3:
				this.button1 = (Button)target;
				this.button1.Click += new RoutedEventHandler(this.button1_Click);
				return;
			case 4:
				this.textBlock1 = (TextBlock)target;
				return;
			case 5:
				this.treeView1 = (TreeView)target;
				return;
			default:
				this._contentLoaded = true;
				return;
			}
		}
	}
}
