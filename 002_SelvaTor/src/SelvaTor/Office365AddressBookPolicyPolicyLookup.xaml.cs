/*
 * Lets the user pick an address book policy from the names held by Office365Manager and copies the
 * choice into a text box on the main window. On load the list is filled at once. If
 * Office365FileStore reports that discovery has not run, loading also starts a background sync
 * behind a progress bar, and the list is filled again when the sync completes. Sync failures come
 * back as the worker's result and are shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace SelvaTor
{


    /// <summary>
    /// Interaction logic for Office365AddressBookPolicyPolicyLookup.xaml
    /// </summary>
    public partial class Office365AddressBookPolicyPolicyLookup : Window
    {
        /// <summary>
        /// Looked up in the constructor from the window's resources; FindResource throws if no
        /// resource has the key backgroundWorker, and the cast throws if the resource is another
        /// type.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        public Office365AddressBookPolicyPolicyLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a worker thread. Catching here and storing the exception as the result
                // keeps e.Error null, so the completion handler can read e.Result without the
                // worker rethrowing the error.
                Office365FileStore.getInstance().syncOffice365Data(false);
            }
            catch (Exception ex)
            {
                e.Result = ex;
                return;
            }
        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result is System.Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message);
            }
            this.textBlock1.Visibility = System.Windows.Visibility.Visible;
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;

            // The list is rebuilt whether or not the sync failed, so after a failure it shows
            // whatever the manager holds after the attempt.
            this.refreshManagers();
        }
        private void refreshManagers()
        {
            // Clearing first stops repeated calls, once on load and once after a sync, from adding
            // the same names twice.
            this.listBox1.Items.Clear();
            foreach (string ou in Office365Manager.getInstance().AddressBookPolicies)
            {
                this.listBox1.Items.Add(ou);
            }
        }
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Office365FileStore.getInstance().isDiscoveryRun())
            {
                this.textBlock2.Visibility = System.Windows.Visibility.Visible;
                this.progressBar1.Visibility = System.Windows.Visibility.Visible;
                this.backgroundWorker.RunWorkerAsync();
            } else
            {
                this.textBlock1.Visibility = System.Windows.Visibility.Visible;
                this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
                this.progressBar1.Visibility = System.Windows.Visibility.Hidden;
            }

            this.refreshManagers();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            if (this.listBox1.SelectedItem != null)
            {
                main.textBoxTemplate1Office365AddressBookPolicy.Text = this.listBox1.SelectedItem.ToString();
                this.Close();

            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
