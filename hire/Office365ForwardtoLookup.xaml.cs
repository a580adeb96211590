/*
 * Lets the user pick a mailbox as a forwarding target and writes it straight into the main
 * window's forward-to text box. On load it fills the list from findMailboxes using the search text
 * and always starts a background sync; the discovery state decides only which indicators are
 * shown. When the sync completes on the UI thread, any error held in the result is shown, the
 * indicators are collapsed and the list is rebuilt. Typing rebuilds the list on every change.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Office365ForwardToLookup.xaml
    /// </summary>
    public partial class Office365ForwardtoLookup : Window
    {
        private BackgroundWorker backgroundWorker;


        public Office365ForwardtoLookup()
        {
            InitializeComponent();
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }


        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            this.textBlock2.Visibility = Visibility.Visible;
            this.progressBar1.Visibility = Visibility.Visible;
            // Only the indicators and the list change here; they are collapsed by the completion
            // handler and refilled there or on the next text change.
            this.listBox1.Items.Clear();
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
                // Returning the exception as the result keeps reading e.Result safe in the
                // completion handler, which then shows its message.
                e.Result = except;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result is Exception)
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

        private void button1_Click(object sender, RoutedEventArgs e)
        {
                // The cast throws if the application's main window is not a MainWindow.
                var w = ((MainWindow)Application.Current.MainWindow);
            
            if (listBox1.SelectedItem != null)
            {
               
                // The choice is written directly into the main window's control, so nothing is
                // returned to the caller, and nothing is written when no item is selected.
                w.textBoxTemplate1Office365Forwardto.Text = listBox1.SelectedItem.ToString();
                this.Close();
            } 
            else 
            {
                MessageBox.Show("Please select a User");
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
           
            if (!Office365FileStore.getInstance().isDiscoveryRun())
            {
                this.textBlock2.Visibility = Visibility.Visible;
                this.progressBar1.Visibility = Visibility.Visible;
            }
            else
            {
                this.textBlock1.Visibility = Visibility.Visible;
                this.textBlock2.Visibility = Visibility.Collapsed;
                this.progressBar1.Visibility = Visibility.Collapsed;
            }
            refreshManagers();
            // The worker is started after the first fill on every load, whatever the discovery
            // state; calling RunWorkerAsync while the worker is still busy would throw.
            backgroundWorker.RunWorkerAsync();
        }

        // Pressing Enter in the search box triggers the search button
        void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Raising the Click routed event runs the same handlers as a mouse click on the
                // button.
                buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void textBox1_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            refreshManagers();
        }




    }
}
