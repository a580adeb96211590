/*
 * Lets the user search mailboxes by text and pick one, which is left in SelectedMailbox after the
 * window closes. The list is rebuilt from the manager's findMailboxes on load, on every text
 * change, on the search button and after a background sync. The sync runs only when discovery has
 * not yet run. Its exceptions come back as the worker's result and are shown before the list is
 * rebuilt on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace SelvaTor 
{
    /// <summary>
    /// Interaction logic for Office365ExchangeManagerLookup.xaml
    /// </summary>
    public partial class Office365ExchangeManagerLookup : Window 
    {
        private BackgroundWorker backgroundWorker;


        public Office365ExchangeManagerLookup()
        {
            InitializeComponent();
            SelectedMailbox = null;        // Has a mailbox been selected by the user? Insure this is initialized per instantiation
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

		
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
			refreshManagers ();
        }


        #region background worker events
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try 
            {
                Office365FileStore.getInstance().syncOffice365Data(false);
            }
            catch (Exception except)
            {
                // The exception is kept as the result rather than rethrown, so the completion
                // handler can read e.Result, show the error and still refresh the list.
                e.Result = except; 
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Result is Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message);
            }

            listBox1.Items.Clear();
            this.textBlock2.Visibility = Visibility.Collapsed;
            this.progressBar1.Visibility = Visibility.Collapsed;

            refreshManagers();
        }

        private void refreshManagers()
        { 
           // Clearing first makes each call a full rebuild, so repeated calls from typing, the
           // search button or the sync never leave duplicate entries.
           listBox1.Items.Clear();

            IList<string> foundMBs = Office365Manager.getInstance().findMailboxes(textBox1.Text);

            foreach (string foundMB in foundMBs)
            {
                listBox1.Items.Add(foundMB);
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!Office365FileStore.getInstance().isDiscoveryRun())
            {
                this.textBlock2.Visibility = Visibility.Visible;
                this.progressBar1.Visibility = Visibility.Visible;
                // The worker starts only when discovery has not run. The refreshManagers call
                // below fills the list at once from the data already held, and the completion
                // handler fills it again afterward.
                backgroundWorker.RunWorkerAsync();
            }
            else
            {
                this.textBlock1.Visibility = Visibility.Visible;
                this.textBlock2.Visibility = Visibility.Collapsed;
                this.progressBar1.Visibility = Visibility.Collapsed;
            }
            refreshManagers();
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            refreshManagers();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            
                 var w = ((MainWindow)Application.Current.MainWindow);
            
            if (listBox1.SelectedItem != null) 
            {
               
                // The selected entry's string form becomes the result; if the window is closed any
                // other way, SelectedMailbox stays null.
                SelectedMailbox = listBox1.SelectedItem.ToString();
                this.Close();
            } 
            else 
            {
                MessageBox.Show("Please select a User");
            }
        }

        public string SelectedMailbox { get; set; }
    }
}
