/*
 * Lists Exchange servers registered in Active Directory and returns the chosen name to the main
 * window. On load, it reads RootDSE, searches the configuration naming context for
 * msExchExchangeServer objects sorted by cn, and adds each Name to listBox1. Any exception is
 * shown in a message box, so the list can stay empty. Clicking button1 copies the selection into
 * the main window's Exchange server text box and closes the dialog, or prompts if nothing is
 * selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.DirectoryServices;

namespace ZTerm.DialogBoxes
{
    public partial class Exchange2010serverLookup : Window
    {
        public Exchange2010serverLookup()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DirectoryEntry myLdapConnection = new DirectoryEntry("LDAP://RootDSE");
				string strForestConfigPath = myLdapConnection.Properties["defaultNamingContext"].Value.ToString();
				string strDomainConfigPath = myLdapConnection.Properties["configurationNamingContext"].Value.ToString();
			    // The search is rooted at configurationNamingContext, held in strDomainConfigPath,
			    // because that partition stores the Exchange server objects.
			    DirectoryEntry ldapConnection = new DirectoryEntry("LDAP://" + strDomainConfigPath);
				DirectorySearcher searcher = new DirectorySearcher(ldapConnection);
				SearchResultCollection resultCol = null;
				searcher.Filter = "(&(ObjectClass=msExchExchangeServer))";
				searcher.SizeLimit = 999999;
				searcher.CacheResults = false;
				searcher.Sort = new SortOption("cn", SortDirection.Ascending);
				resultCol = searcher.FindAll();
				string myCN = null;
				foreach (SearchResult result in resultCol)
				{
					myCN = result.Properties["Name"][0].ToString();
					listBox1.Items.Add(myCN);
				}

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The cast requires the application's main window to be a MainWindow.
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            if (listBox1.SelectedItem != null)
            {
                main.textBoxEnvironmentConfigExchangeServer.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select an Exchange server");
            }

        }
	}
}
