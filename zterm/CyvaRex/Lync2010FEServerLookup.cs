/*
 * Finds Lync front-end candidates in Active Directory and lets the user copy one into the main
 * window. On load it reads the configuration naming context from RootDSE, searches that partition
 * for msRTCSIP-TrustedService objects sorted by cn, and lists each distinct trusted server FQDN.
 * The OK button writes the chosen entry into the main window's Lync server text box and closes.
 */
namespace CyvaRex.DialogBoxes
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;
    using CyvaRex;
    using SelvaTor;
    using ZTerm;
    using System.DirectoryServices;
    

    /// <summary>
    /// Interaction logic for Lync2010FEServerLookup.xaml
    /// </summary>
    public partial class Lync2010FEServerLookup : Window
    {
        public Lync2010FEServerLookup()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DirectoryEntry entry = new DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = entry.Properties["defaultNamingContext"].Value.ToString();

                String nc = entry.Properties["configurationNamingContext"].Value.ToString();
                // Roots the search at the configuration partition named by RootDSE.
                String s = "LDAP://" + nc;
                DirectoryEntry configEntry = new DirectoryEntry(s);
                DirectorySearcher dirSearcher = new DirectorySearcher(configEntry);

                SearchResultCollection col = null;
                dirSearcher.Filter = "(&(ObjectClass=msRTCSIP-TrustedService))";
                dirSearcher.SizeLimit = 999999; // this will limit the number of resukts returns
                dirSearcher.CacheResults = false;
                dirSearcher.Sort = new SortOption("cn", SortDirection.Ascending);


                col = dirSearcher.FindAll();
                string fqdn;
                foreach (SearchResult result in col)
                {
                    // Only the first FQDN value of each result is taken; several trusted services
                    // can name the same server, so the Contains check keeps each name once.
                    fqdn = result.Properties["msRTCSIP-TrustedServerFQDN"][0].ToString();
                  
                    if (!listBox1.Items.Contains(fqdn))
                    {
                        listBox1.Items.Add(fqdn);
                    }
                 }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreachable directory or a result without the FQDN
                // attribute, stops the scan and is shown as a message; entries added before it
                // stay listed.
                System.Windows.MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)App.Current.MainWindow;
            // Nothing is written and the window stays open until an item is selected.
            if (listBox1.SelectedItem != null)
            {
                mainWindow.textBoxEnvironmentConfigLyncServer.Text = listBox1.SelectedItem.ToString();
                Close();
            }
            else
            {
                MessageBox.Show("Please select a Lync FrontEnd server");
            }
        }
    }
}
