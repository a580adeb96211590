using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Animation;


namespace FenroNex.DialogBoxes
{
	[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
	public class SelectOffice365Groups : Window, IComponentConnector
	{
		private BackgroundWorker backgroundWorker;
		System.Collections.Generic.List<string> OfficeResultArrayList = new System.Collections.Generic.List<string>();

		private string Office365_UserID = "";

		private string Office365_PW = "";
		private string SearchUser = "";

		internal Button buttonSAVE;

		internal TextBlock textBlock1;

		internal ListBox listBox1;

		internal ProgressBar progressBar1;

		internal TextBlock textBlock2;

		internal TextBox textBoxGroupName;

		internal Button buttonSearch;

		internal ListBox listBox2;

		internal Button buttonADD;

		internal Button buttonREMOVE;

		internal TextBlock textBlock5;

		internal TextBlock textBlock6;

		internal TextBlock textBlock3;

		private bool _contentLoaded;

		public SelectOffice365Groups()
		{
			this.InitializeComponent();
			this.backgroundWorker = (BackgroundWorker)base.FindResource("backgroundWorker");
		}

		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
                SecureString pass = new SecureString();
                foreach (char c in Office365_PW.ToCharArray()) pass.AppendChar(c);

                PSCredential cred = new PSCredential(
                    Office365_UserID,
                    pass);

                WSManConnectionInfo conInfo = new WSManConnectionInfo(
                    new Uri("https://ps.outlook.com/powershell/"),
                    "http://schemas.microsoft.com/powershell/Microsoft.Exchange",
                    cred);

                conInfo.AuthenticationMechanism = AuthenticationMechanism.Basic;

                conInfo.MaximumConnectionRedirectionCount = 9;

                Runspace rs = RunspaceFactory.CreateRunspace(conInfo);
                rs.Open();

                Command cmd = new Command("Get-DistributionGroup");
                

                if (SearchUser != "")
                {
                    cmd.Parameters.Add("Identity", "*" + SearchUser + "*");

                }

                Pipeline pip = rs.CreatePipeline();
                pip.Commands.Add(cmd);

                /*Executing command and getting the result from the Exchange*/
                System.Collections.ObjectModel.Collection<PSObject> result = pip.Invoke();

                if (result != null)
                {
                    foreach (var item in result)
                    {
                        string AttrStringValue = item.ToString();
                        OfficeResultArrayList.Add(AttrStringValue);
                        
                    }
                }

                // Clean up
                rs.Dispose();
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}
		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.buttonSearch.IsEnabled = true;
            OfficeResultArrayList.Sort();
            foreach (string s in OfficeResultArrayList)
            {
                this.listBox1.Items.Add(s);
            }
			this.progressBar1.Visibility = Visibility.Hidden;
			this.textBlock2.Visibility = Visibility.Hidden;
		}
		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		}

		private void buttonSearch_Click(object sender, RoutedEventArgs e)
		{
			this.progressBar1.Visibility = Visibility.Visible;
			this.textBlock2.Visibility = Visibility.Visible;
			OfficeResultArrayList.Clear();
			this.listBox1.Items.Clear();
			this.buttonSearch.IsEnabled = false;
			this.SearchUser = textBoxGroupName.Text.ToString();

			MainWindow ZHireMain = (MainWindow)Application.Current.MainWindow;
			Office365_UserID = ZHireMain.textBoxTemplate1Office365AdminID.Text;
			Office365_PW = ZHireMain.textBoxTemplate1Office365AdminPassword.Password;
			this.backgroundWorker.RunWorkerAsync();
		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
			MainWindow zhire = (MainWindow)Application.Current.MainWindow;
			zhire.listBoxTemplate1SelectedGroups.Items.Clear();
			foreach (string listBoxItem in this.listBox2.Items)
			{
				if (string.IsNullOrWhiteSpace(listBoxItem))
				{
					continue;
				}
				zhire.listBoxTemplate1SelectedGroups.Items.Add(listBoxItem);
			}
            SortDescription d = new SortDescription();
            d.Direction = ListSortDirection.Ascending;
            zhire.listBoxTemplate1SelectedGroups.Items.SortDescriptions.Add(d);
			base.Close();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			MainWindow zhire = (MainWindow)Application.Current.MainWindow;
			foreach (string listBoxItem in zhire.listBoxTemplate1SelectedGroups.Items)
			{
				if (!string.IsNullOrWhiteSpace(listBoxItem) && !this.listBox2.Items.Contains(listBoxItem))
				{
					this.listBox2.Items.Add(listBoxItem);
				}
			}
		}

		private void buttonADD_Click(object sender, RoutedEventArgs e)
		{
            foreach (string o in listBox1.SelectedItems)
			{
                if (!listBox2.Items.Contains(o))
                {
                    listBox2.Items.Add(o);
                }
			}
            SortDescription d = new SortDescription();
            d.Direction = ListSortDirection.Ascending;
            listBox2.Items.SortDescriptions.Add(d);
            listBox1.SelectedItems.Clear();
		}

		private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
		{
			while (this.listBox2.SelectedItems.Count > 0)
			{
				this.listBox2.Items.Remove(this.listBox2.SelectedItems[0]);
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
            Uri resourceLocator = new Uri("/FenroNex;component/dialogboxes/selectoffice365groups.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}

		[DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				((SelectOffice365Groups)target).Loaded += new RoutedEventHandler(this.Window_Loaded);
				return;
			case 2:
				((BackgroundWorker)target).DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
				((BackgroundWorker)target).RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
				((BackgroundWorker)target).ProgressChanged += new ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
				return;
			case 3:
				this.buttonSAVE = (Button)target;
				this.buttonSAVE.Click += new RoutedEventHandler(this.button1_Click);
				return;
			case 4:
				this.textBlock1 = (TextBlock)target;
				return;
			case 5:
				this.listBox1 = (ListBox)target;
				return;
			case 6:
				this.progressBar1 = (ProgressBar)target;
				return;
			case 7:
				this.textBlock2 = (TextBlock)target;
				return;
			case 8:
				this.textBoxGroupName = (TextBox)target;
				return;
			case 9:
				this.buttonSearch = (Button)target;
				this.buttonSearch.Click += new RoutedEventHandler(this.buttonSearch_Click);
				return;
			case 10:
				this.listBox2 = (ListBox)target;
				return;
			case 11:
				this.buttonADD = (Button)target;
				this.buttonADD.Click += new RoutedEventHandler(this.buttonADD_Click);
				return;
			case 12:
				this.buttonREMOVE = (Button)target;
				this.buttonREMOVE.Click += new RoutedEventHandler(this.buttonREMOVE_Click);
				return;
			case 13:
				this.textBlock5 = (TextBlock)target;
				return;
			case 14:
				this.textBlock6 = (TextBlock)target;
				return;
			case 15:
				this.textBlock3 = (TextBlock)target;
				return;
			default:
				this._contentLoaded = true;
				return;
			}
		}
	}
}
