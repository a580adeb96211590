using System;
using System.Windows;
using System.DirectoryServices;

namespace ZTerm.DialogBoxes
{
    /// <summary>
    /// Lists the Lync FrontEnd servers registered in the configuration naming context and puts the
    /// chosen one into the main window's Lync server field.
    /// </summary>
    public partial class Lync2010FEServerLookup : Window
    {
        public Lync2010FEServerLookup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any directory failure shows its message and leaves the list empty or partial.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DirectoryEntry rootDse = new DirectoryEntry("LDAP://RootDSE");
                string configPath = rootDse.Properties["configurationNamingContext"].Value.ToString();
                DirectorySearcher searcher = new DirectorySearcher(new DirectoryEntry("LDAP://" + configPath));
                searcher.Filter = "(&(ObjectClass=msRTCSIP-TrustedService))";
                searcher.SizeLimit = 999999;
                searcher.CacheResults = false;
                searcher.Sort = new SortOption("cn", SortDirection.Ascending);
                foreach (SearchResult result in searcher.FindAll())
                {
                    // Several trusted services can share one FQDN, so each name is listed once.
                    string fqdn = result.Properties["msRTCSIP-TrustedServerFQDN"][0].ToString();
                    if (!listBox1.Items.Contains(fqdn))
                    {
                        listBox1.Items.Add(fqdn);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            // With no selection the dialog stays open and asks again.
            if (listBox1.SelectedItem != null)
            {
                main.textBoxEnvironmentConfigLyncServer.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select a Lync FrontEnd server");
            }
        }
    }
}
