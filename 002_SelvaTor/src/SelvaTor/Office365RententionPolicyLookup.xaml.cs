/*
 * Retention policy picker: lists the names in Office365Manager.RetionPolicies and copies the
 * selected one into the main window's retention policy text box. Loading fills the list straight
 * away. If discovery has not run, loading also starts a background sync behind a progress bar. The
 * completion handler shows any sync error, switches the status texts back and rebuilds the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace SelvaTor
{


    /// <summary>
    /// Interaction logic for Office365RententionPolicyLookup.xaml
    /// </summary>
    public partial class Office365RententionPolicyLookup : Window
    {
        private BackgroundWorker backgroundWorker;
        public Office365RententionPolicyLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Exceptions are returned as the result rather than rethrown, so the completion
                // handler receives them through e.Result.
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
            // textBlock1 is made visible here as well as in the already-discovered branch of
            // Window_Loaded, so both paths end with the same status texts.
            this.textBlock1.Visibility = System.Windows.Visibility.Visible;
            this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
            this.progressBar1.Visibility = System.Windows.Visibility.Hidden;

            this.refreshManagers();
        }
        private void refreshManagers()
        {
            this.listBox1.Items.Clear();
            // Names are added in the order the property yields them.
            foreach (string ou in Office365Manager.getInstance().RetionPolicies)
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
                main.textBoxTemplate1Office365RententionPolicy.Text = this.listBox1.SelectedItem.ToString();
                this.Close();

            }
            else
            {
                // Without a selection nothing is written and the window remains open.
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
