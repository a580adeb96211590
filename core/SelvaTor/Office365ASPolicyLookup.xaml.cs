/*
 * Lists the policy names from Office365Manager.Office365AdPolicies and returns the user's pick
 * through SelectedValue rather than writing into the main window. A caller shows the window and
 * reads SelectedValue after it closes. The value stays null if the window is closed without
 * pressing the button while an item is selected. Loading fills the list at once, and when
 * discovery has not run it syncs in the background and refills the list on completion.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace SelvaTor
{


    /// <summary>
    /// Interaction logic for Office365ASPolicyLookup.xaml
    /// </summary>
    public partial class Office365ASPolicyLookup : Window
    {
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// Set only by button1_Click, just before closing; null otherwise.
        /// </summary>
        public string SelectedValue { get; set; }
        public Office365ASPolicyLookup()
        {
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Errors are handed back as e.Result so that e.Error stays null and the UI-thread
                // completion handler can read the result without an exception.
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

            this.refreshAdPolicies();
        }
        private void refreshAdPolicies()
        {
            this.listBox1.Items.Clear();
            foreach (string ou in Office365Manager.getInstance().Office365AdPolicies)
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
                // textBlock1 is hidden while the sync runs and shown again by the completion
                // handler.
                this.textBlock1.Visibility = System.Windows.Visibility.Hidden;
                this.textBlock2.Visibility = System.Windows.Visibility.Visible;
                this.progressBar1.Visibility = System.Windows.Visibility.Visible;
                this.backgroundWorker.RunWorkerAsync();
            } else
            {
                this.textBlock1.Visibility = System.Windows.Visibility.Visible;
                this.textBlock2.Visibility = System.Windows.Visibility.Hidden;
                this.progressBar1.Visibility = System.Windows.Visibility.Hidden;
            }

            // Fills the list from data already held, so it may be empty until the sync finishes
            // and refreshAdPolicies runs again.
            this.refreshAdPolicies();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (this.listBox1.SelectedItem != null)
            {
                this.SelectedValue = this.listBox1.SelectedItem.ToString();
                this.Close();
            } else
            {
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
