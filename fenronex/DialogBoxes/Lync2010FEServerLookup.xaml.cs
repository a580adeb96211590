/*
 * Finds Lync front-end server names in Active Directory when the window loads, and lets the user
 * copy one into the main window's textBoxTemplate1Lync2010FEServer. Unlike the other lookup
 * dialogs, which use a background worker, this search runs synchronously on the UI thread in
 * Window_Loaded.
 */
using System;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;
using SelvaTor;

namespace FenroNex.DialogBoxes {
    public partial class Lync2010FEServerLookup : Window {
        public Lync2010FEServerLookup() {
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                
                DirectoryEntry root = new DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = root.Properties["defaultNamingContext"].Value.ToString();
                string configurationNamingContext = root.Properties["configurationNamingContext"].Value.ToString();
                // Trusted-service objects are stored under the configuration naming context, so
                // the search is rooted there rather than at the domain.
                DirectoryEntry entry = new DirectoryEntry("LDAP://" + configurationNamingContext);
                DirectorySearcher searcher = new DirectorySearcher(entry);
                SearchResultCollection coll = null;
                searcher.Filter = "(&(ObjectClass=msRTCSIP-TrustedService))";
                searcher.SizeLimit = 999999;
                searcher.CacheResults = false;
                searcher.Sort = new SortOption("cn", SortDirection.Ascending);  
                coll = searcher.FindAll();
                
                // Results arrive sorted by cn, not by FQDN, and several trusted-service entries
                // can share one FQDN, so each name is added only once. A result without
                // msRTCSIP-TrustedServerFQDN throws at [0]. The catch then shows the message, and
                // any names already added stay in the list.
                foreach (SearchResult match in coll) {
                    string te = match.Properties["msRTCSIP-TrustedServerFQDN"][0].ToString();
                    if (!this.listBox1.Items.Contains(te)) {
                        this.listBox1.Items.Add(te);
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            MainWindow formMainUI = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (this.listBox1.SelectedItem != null) {
                formMainUI.textBoxTemplate1Lync2010FEServer.Text = this.listBox1.SelectedItem.ToString();
                Close();
            } else {
                MessageBox.Show("Please select a Lync FrontEnd server");
            }
        }
    }
}
