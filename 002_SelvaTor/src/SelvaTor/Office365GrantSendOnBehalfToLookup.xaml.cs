/*
 * Lookup window for choosing a mailbox whose name is copied into the main window's
 * GrantSendOnBehalfTo text box. Results come from Office365Manager.findMailboxes filtered by
 * textBox1 and are rebuilt on every text change. When Office365FileStore says discovery has not
 * run, loading starts a background sync. Its completion handler reports any failure, hides the
 * progress bar and busy text, and searches again so the results reflect the synced data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace SelvaTor
{


    /// <summary>
    /// Interaction logic for Office365GrantSendOnBehalfToLookup.xaml
    /// </summary>
    public partial class Office365GrantSendOnBehalfToLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        public Office365GrantSendOnBehalfToLookup()
        {
            InitializeComponent();
            // Fetched from the window's resources by key; FindResource throws if the key is
            // missing.
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            this.textBlock2.Visibility = System.Windows.Visibility.Visible;
            this.progressBar1.Visibility = System.Windows.Visibility.Visible;

        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A caught exception is stored as the result so the completion handler, which runs
                // back on the UI thread, can show it; e.Error stays null, so e.Result can be read
                // without an exception.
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
            this.listBox1.Items.Clear();
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;

            this.refreshManagers();

        }
        private void refreshManagers()
        {
            this.listBox1.Items.Clear();
            foreach (string ou in Office365Manager.getInstance().findMailboxes(this.textBox1.Text))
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
            // Runs in both branches, so the list is filled from data already held straight away
            // and again after any sync.
            this.refreshManagers();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            if (this.listBox1.SelectedItem != null)
            {
                // The cast throws if the main window is another type; the target text box receives
                // the selected item's ToString text.
                main.textBoxTemplate1Office365GrantSendOnBehalfTo.Text = this.listBox1.SelectedItem.ToString();
                this.Close();

            }
            else
            {
                MessageBox.Show("Please select a User");
            }
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke re-runs the search on the UI thread.
            this.refreshManagers();
        }
    }
}
