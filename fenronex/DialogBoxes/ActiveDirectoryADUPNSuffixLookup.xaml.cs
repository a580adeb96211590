/*
 * Looks up the domain's DNS-style name in a background worker and offers it in a list, so the user
 * can copy it into the main window's UPN suffix box. Window_Loaded starts the worker, and DoWork
 * reads defaultNamingContext from RootDSE and turns it into a dotted name. RunWorkerCompleted then
 * replaces the progress display with the result text and fills the list box. The button handler
 * writes the chosen entry to textBoxTemplate1ADUPNSuffix on MainWindow and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes {
    public partial class ActiveDirectoryADUPNSuffixLookup : Window {
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Filled on the worker thread and read on the UI thread only in RunWorkerCompleted, after
        /// the work has finished. Each run adds at most one entry.
        /// </summary>
        List<string> ADResultArrayList = new List<string>();

        public ActiveDirectoryADUPNSuffixLookup() {
            this.InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                DirectoryEntry root = new DirectoryEntry("LDAP://RootDSE");
                string defaultNamingContext = root.Properties["defaultNamingContext"].Value.ToString();
                // Example: "DC=corp,DC=example,DC=com" becomes "DC=corp.example.com" here and
                // "corp.example.com" after the next line. The ",DC=" replacement must come first;
                // if "DC=" were removed first, the separators would stay as commas.
                string defaultNamingContextTemp = defaultNamingContext.Replace(",DC=", ".");
                defaultNamingContextTemp = defaultNamingContextTemp.Replace("DC=", "");
                this.ADResultArrayList.Add(defaultNamingContextTemp);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            this.textBlock1.Visibility = System.Windows.Visibility.Visible;
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;
            this.ADResultArrayList.Sort();
            foreach (string sAddress in this.ADResultArrayList) {
                this.listBox1.Items.Add(sAddress);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e) {
            MainWindow formMainUI = (MainWindow)Application.Current.MainWindow;
            if (this.listBox1.SelectedItem != null) {
                formMainUI.textBoxTemplate1ADUPNSuffix.Text = this.listBox1.SelectedItem.ToString();
                Close();
            } else {
                MessageBox.Show("Please select an Item");
            }
        }
    }
}
