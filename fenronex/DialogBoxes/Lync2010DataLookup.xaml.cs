/*
 * Dialog that lists Lync archiving policies so the user can copy one into the main window's
 * archiving policy field. On load it starts a background sync of the AD/Lync cache only when
 * discovery has not yet run, and shows a progress state while it waits. Otherwise it goes straight
 * to the ready state. The list box is filled from the Lync manager's policy list on load, and
 * again when the sync completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using SelvaTor;

namespace FenroNex.DialogBoxes
{
    /// <summary>
    /// Interaction logic for Lync2010DataLookup.xaml
    /// </summary>
    public partial class Lync2010DataLookup : Window
    {
        private BackgroundWorker backgroundWorker;

        private String lync2010hostname = "";

        private List<String> LyncResultArrayList = new List<string>();

        public Lync2010DataLookup(String title)
        {
            this.InitializeComponent();
            this.Title = title;
            // The worker is declared as a window resource, so it can only be fetched after
            // InitializeComponent has loaded the XAML.
            this.backgroundWorker = (BackgroundWorker)this.FindResource((object)"backgroundWorker");
        }



        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            // This runs on a background thread, so it does not touch any controls. The completion
            // handler reloads the list afterwards.
            AdLyncCacheFile.getInstance().synClyncData();

        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs back on the UI thread. The status texts swap and the progress bar hides
            // before the list is reloaded.
            textBlock1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Hidden;
            progressBar1.Visibility = Visibility.Hidden;
            refreshPolicies();
        }

        private void refreshPolicies()
        {
            // Clearing first keeps the two calls, on load and on completion, from listing the same
            // policies twice.
            listBox1.Items.Clear();
            foreach (String cpolicy in BelneZo.AdLyncManager.getInstance().CsArchivingPolicies)
            {
                this.listBox1.Items.Add(cpolicy);
            }

        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow mainWind = (MainWindow)Application.Current.MainWindow;
            // The front-end server name is read from the main window's template field.
            lync2010hostname = mainWind.textBoxTemplate1Lync2010FEServer.Text;

            if (!AdLyncCacheFile.getInstance().isDiscoveryRun())
            {
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
                textBlock2.Visibility = Visibility.Hidden;
                progressBar1.Visibility = Visibility.Hidden;

            }

            // This is called even while the sync is still running, so the list first shows
            // whatever policies are already loaded and is filled again on completion.
            refreshPolicies();

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {

            MainWindow mainWind = (MainWindow)Application.Current.MainWindow;
            if (listBox1.SelectedItem != null)
            {
                // The text goes straight into the main window's text box, which requires the
                // application's main window to be a MainWindow.
                mainWind.textBoxTemplate1Lync2010ArchivingPolicy.Text = this.listBox1.SelectedItem.ToString();

                this.Close();
            }
            else
            {
                MessageBox.Show("Please select an item from the list.");
            }

        }
    }
}
