/*
 * Dialog that lists archiving policy names held by the AdLyncManager singleton and copies the
 * chosen name into the main window's archiving policy box. On load it starts a background sync
 * through AdLyncCacheFile only when discovery is in auto mode and has not run yet; otherwise it
 * shows the ready state at once. The list is filled straight away from the manager either way, and
 * filled again when the worker completes, so names loaded by the sync show up.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Lync2010ArchivingPolicyLookup.xaml
    /// </summary>
    public partial class Lync2010ArchivingPolicyLookup : Window
    {

        string lync2010hostname = "";


        List<string> LyncResultArrayList = new List<string>();

        BackgroundWorker backgroundWorker;

        public Lync2010ArchivingPolicyLookup()
        {
            InitializeComponent();
            // FindResource needs the XAML loaded by InitializeComponent, so the order of these two
            // lines matters.
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        #region backgroundWorker

        void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a worker thread and so touches no controls; the UI changes wait for
            // RunWorkerCompleted, which comes back on the UI thread that started the worker.
            AdLyncCacheFile.getInstance().synClyncData();
        }


        void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Successfully loaded all the policies
            this.textBlock1.Visibility = Visibility.Visible;
            this.textBlock2.Visibility = Visibility.Hidden;
            this.progressBar1.Visibility = Visibility.Hidden;

            this.refreshPolicies();



        }


        private void refreshPolicies()
        {
            // Clearing first stops entries from doubling when the list is filled on load and again
            // after the sync.
            this.listBox1.Items.Clear();
            foreach (string line in BelneZo.AdLyncManager.getInstance().CsArchivingPolicies)
            {
                this.listBox1.Items.Add(line);
            }
        }

        void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        #endregion



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            this.lync2010hostname = main.textBoxTemplate1Lync2010FEServer.Text;

            if ((PersistSetting.getInstance().isDiscoveryInAutoMode()) && (!AdLyncCacheFile.getInstance().isDiscoveryRun()))
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                this.textBlock1.Visibility = Visibility.Visible;
                this.textBlock2.Visibility = Visibility.Hidden;
                this.progressBar1.Visibility = Visibility.Hidden;
            }
            this.refreshPolicies();


        }







        private void button1_Click(object sender, RoutedEventArgs e)
        {

            MainWindow main = (MainWindow)Application.Current.MainWindow;
            if (this.listBox1.SelectedItem != null)
            {
                main.textBoxTemplate1Lync2010ArchivingPolicy.Text = this.listBox1.SelectedItem.ToString();
                this.Close();

            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }

        }





    }
}
