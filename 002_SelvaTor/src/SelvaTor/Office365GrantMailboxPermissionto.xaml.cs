/*
 * Searches mailboxes by the text typed into textBox1 and writes the chosen one into the main
 * window's GrantMailboxPermissionto text box. The list is re-queried through
 * Office365Manager.findMailboxes on each text change, so typing "ann" runs three searches: "a",
 * "an" and "ann". If discovery has not run, loading also starts a background sync. Its completion
 * handler hides the progress indicators and repeats the search against the synced data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for Office365GrantMailboxPermissionto.xaml
    /// </summary>
    public partial class Office365GrantMailboxPermissionto : Window
    {
        private BackgroundWorker backgroundWorker;
        public Office365GrantMailboxPermissionto()
        {
            InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        /// <summary>
        /// Reached from the button and also from the Enter key through OnKeyDownHandler; it clears
        /// the list and shows the progress indicators.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            this.textBlock2.Visibility = System.Windows.Visibility.Visible;
            this.progressBar1.Visibility = System.Windows.Visibility.Visible;
            this.listBox1.Items.Clear();

        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Office365FileStore.getInstance().syncOffice365Data(false);
            } catch (Exception ex)
            {
                // The exception becomes the result instead of escaping, which keeps e.Error null
                // so the completion handler can read e.Result without it being rethrown.
                e.Result = ex;
                return;
            }
        }
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result is System.Exception) {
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
            // The search text is passed exactly as typed; findMailboxes decides what matches,
            // including the empty text present when the window first loads.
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
                // Started only from this handler, once per load; RunWorkerAsync throws if the
                // worker is still busy.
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
            // The cast throws if the application's main window is not a MainWindow.
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            if (this.listBox1.SelectedItem != null)
            {
                main.textBoxTemplate1GrantMailboxPermissionto.Text = this.listBox1.SelectedItem.ToString();
                this.Close();

            }
            else
            {
                // With no selection nothing is written and the window stays open so the user can
                // pick again.
                MessageBox.Show("Please select a User");
            }
        }

        private void OnKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Raising the Click routed event runs the same handler as clicking buttonSearch,
                // so Enter and the button behave alike.
                this.buttonSearch.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            }
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.refreshManagers();
        }
    }
}
