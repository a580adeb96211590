/*
 * Lets the user pick a UPN suffix and writes it into the main window's UPN suffix text box. Every
 * load shows the progress indicators, starts the UPN sync in a background worker and fills the
 * list at once from the manager's UPNs. When the sync completes on the UI thread, the indicators
 * are reset and the list is filled again.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Office365UPNLookupLookup.xaml
    /// </summary>
    public partial class Office365UPNLookupLookup : Window
    {
        private BackgroundWorker backgroundWorker;

        public Office365UPNLookupLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
            
        }

        #region background worker events
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try 
            {
                 // This sync runs on every load, because Window_Loaded starts the worker with no
                 // discovery check.
                 Office365FileStore.getInstance().syncOffice365UPN();
            }
            catch (Exception except)
            {
                e.Result = except; 
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Result is Exception)
            {
                 Exception exception = (Exception)e.Result;
                 StringBuilder str = new StringBuilder();
                 str.Append(exception.Message);
                 // The inner exception's message is added on a second line when there is one, so a
                 // wrapped error shows both the outer and the inner message.
                 if(exception.InnerException!=null)
                 {
                    str.Append("\n");
                    str.Append(exception.InnerException.Message);
                 }
                 MessageBox.Show(str.ToString());
            }

            this.textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = Visibility.Collapsed;
            this.progressBar1.Visibility = Visibility.Collapsed;
            refreshManagers();
        }

        private void refreshManagers()
        { 
            listBox1.Items.Clear();

            foreach(string user in Office365Manager.getInstance().UPNs)
            {
                listBox1.Items.Add(user);
            }            
        }



        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
#endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBlock2.Visibility = Visibility.Visible;
            this.progressBar1.Visibility = Visibility.Visible;
            backgroundWorker.RunWorkerAsync();
            // This runs while the worker may still be syncing, so the first fill shows the UPNs
            // already held; the completion handler refills the list.
            refreshManagers();

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            var w = ((MainWindow)Application.Current.MainWindow);
            if (listBox1.SelectedItem != null)
            {
                // The cast above throws if the main window is not a MainWindow; with no selection
                // nothing is written and the window stays open.
                w.textBoxTemplate1Office365UPNSuffix.Text = listBox1.SelectedItem.ToString();
                this.Close();
            }
            else 
            {
                MessageBox.Show("Please select an item from the list.");
            }
        }

    }
}
