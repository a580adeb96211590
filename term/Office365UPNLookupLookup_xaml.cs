/*
 * Lets the user choose an Office 365 UPN suffix for the main window. On load it lists the UPNs
 * already known, starts a background sync of them and lists them again when the sync ends; the
 * chosen entry is copied into the main window's suffix box and the window closes.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Security.AccessControl;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Net.Mail;
using System.Net.Mime;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using System.Security;
using System.Windows.Markup;
using System.DirectoryServices;
using System.Management.Automation;
using System.Timers;
using System.Management.Automation.Runspaces;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Office365UPNLookupLookup.xaml
    /// </summary>
    public partial class Office365UPNLookupLookup : Window
    {
        /// <summary>
        /// Taken from the window's XAML resources rather than created in code.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        public Office365UPNLookupLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Office365FileStore.getInstance().syncOffice365UPN();
            }catch( Exception err)
            {
                // The exception is handed over through e.Result so the completion handler can show
                // its message; the worker itself still completes normally.
                e.Result = err;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a failure the list is still refreshed, showing whichever UPNs are known.
            if (e.Result is Exception) {
                MessageBox.Show(((Exception)e.Result).Message);

            }
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Collapsed;
            progressBar1.Visibility = Visibility.Collapsed;
            refreshManagers();
        }
        void refreshManagers()
        {
            // Clearing first keeps the second refresh after the sync from adding duplicates.
            listBox1.Items.Clear();
            foreach (var upn in Office365Manager.getInstance().UPNs)
            {
                listBox1.Items.Add(upn);
            }
        }
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock2.Visibility = Visibility.Visible;
            progressBar1.Visibility = Visibility.Visible;
            backgroundWorker.RunWorkerAsync();
            // Fills the list at once with the UPNs already known, before the sync finishes.
            refreshManagers();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // The cast requires the application's main window to be a MainWindow; without a
            // selection only a message is shown and the window stays open.
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                mw.textBoxEnvConfigOffice365UPNsuffix.Text = listBox1.SelectedItem.ToString();
                Close();
                return;
            }
            MessageBox.Show("Please select an item from the list.");
        }
    }
}
