/*
 * Shows conferencing policy names from AdLyncManager and copies the chosen one into the main
 * window's conferencing policy box. On every load, with no auto-mode or already-run check, it
 * starts a background sync that calls the AdLyncCacheFile method for conferencing policies. It
 * shows the progress bar and both text blocks until the worker completes; completion then hides
 * the second text block and the bar and rebuilds the list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Lync2010ConferencingPolicy.xaml
    /// </summary>
    public partial class Lync2010ConferencingPolicy : Window
    {

        string lync2010hostname = "";


        List<string> LyncResultArrayList = new List<string>();

        BackgroundWorker backgroundWorker;

        public Lync2010ConferencingPolicy()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)FindResource("backgroundWorker");
        }

        #region backgroundWorker

        void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread; results reach the list only through refreshPolicies in the
            // completion handler.
            AdLyncCacheFile.getInstance().synLyncExtrernalConferencePolic();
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
            this.listBox1.Items.Clear();
            foreach (string line in BelneZo.AdLyncManager.getInstance().CsConferencingPolicies)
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
            backgroundWorker.RunWorkerAsync();
            this.textBlock1.Visibility = Visibility.Visible;
            // The second text block and the progress bar stay visible until RunWorkerCompleted
            // hides them.
            this.textBlock2.Visibility = Visibility.Visible;
            this.progressBar1.Visibility = Visibility.Visible;
            // Fills the list with whatever the manager already holds while the sync is still
            // running; the completion handler fills it again.
            this.refreshPolicies();
        }







        private void button1_Click(object sender, RoutedEventArgs e)
        {

            MainWindow main = (MainWindow)Application.Current.MainWindow;

            // With nothing selected the window stays open and prompts; with a selection the main
            // window's field is set, then the dialog closes.
            if (this.listBox1.SelectedItem != null)
            {
                main.textBox1Template1Lync2010ConferencingPolicy.Text = this.listBox1.SelectedItem.ToString();
                this.Close();

            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }

        }
    }
}
