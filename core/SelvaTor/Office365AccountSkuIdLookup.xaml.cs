/*
 * Lets the user pick one or more Office 365 SKUs from a list and passes the choice back through
 * two public properties. On load the list is filled at once from the manager's AccountSkuIds. If
 * discovery has not run yet, a background worker also runs the SKU sync, and when it finishes on
 * the UI thread the indicators are reset and the list is filled again. Sync failures come back as
 * the worker's result and are shown in a message box.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Office365AccountSkuIdLookup.xaml
    /// </summary>
    public partial class Office365AccountSkuIdLookup : Window
    {
        private BackgroundWorker backgroundWorker;


        public Office365AccountSkuIdLookup()
        {
            InitializeComponent();
            // The worker is taken from the window's resources by key, so it must be declared
            // there; FindResource throws if no resource has that key.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }


        #region background worker events
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Office365FileStore.getInstance().syncOffice365Sku();
            }
            catch (Exception except)
            {
                // The exception is stored as the result instead of being allowed to escape, so the
                // completion handler can read e.Result; an unhandled exception would make reading
                // e.Result throw.
                e.Result = except;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result is Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message);
            }

            this.textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = Visibility.Collapsed;
            this.progressBar1.Visibility = Visibility.Collapsed;

            // This runs after the sync, on the UI thread, so the list is rebuilt from the SKUs the
            // sync has just updated.
            refreshSkus();
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        #endregion

        private void refreshSkus()
        {
            listBox1.Items.Clear();

			LoggerSimple.LogDebug("Refreshing Office365 SKU ids");
			
            foreach (Office365Sku sku in Office365Manager.getInstance().AccountSkuIds)
            {
                listBox1.Items.Add(sku);
            }

        }

        public IList<Office365Sku> SelectedValues { get; set; }
        public bool SelectionConfirmed { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Office365FileStore.getInstance().isDiscoveryRun())
            {
                this.textBlock1.Visibility = Visibility.Collapsed;
                this.textBlock2.Visibility = Visibility.Visible;
                this.progressBar1.Visibility = Visibility.Visible;
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                this.textBlock1.Visibility = Visibility.Visible;
                this.textBlock2.Visibility = Visibility.Collapsed;
                this.progressBar1.Visibility = Visibility.Collapsed;
            }

            refreshSkus();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // A new list is made on every click, so a click with nothing selected leaves
            // SelectedValues empty and does not set SelectionConfirmed.
            SelectedValues = new List<Office365Sku>();

            if (listBox1.SelectedItems != null && listBox1.SelectedItems.Count > 0)
            {
                foreach (object sel in listBox1.SelectedItems)
                {
                    SelectedValues.Add((Office365Sku)sel);
                }
                SelectionConfirmed = true;
                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }
        }
    }
}
