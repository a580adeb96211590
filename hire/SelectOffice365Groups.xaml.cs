/*
 * The same pick-list flow for Office 365 groups. Search shows a progress bar and text, then runs a
 * BackgroundWorker that asks the Office365FileStore singleton for groups matching the typed text.
 * Failures come back through e.Result and are shown as a message in RunWorkerCompleted. Otherwise
 * the names are sorted into listBox1. On load the main window's selected groups fill listBox2, Add
 * and Remove edit it, and button1 writes it back to the main window and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for SelectOffice365Groups.xaml
    /// </summary>
    public partial class SelectOffice365Groups : Window
    {
        /// <summary>
        /// Reassigned on the worker thread with the store's result, then on the UI thread with a
        /// sorted copy.
        /// </summary>
        private IList<string> groupResultArrayList = new List<string>();
        private string Office365_UserID = "";
        private string Office365_PW = "";
        private string SearchUser = "";
        private BackgroundWorker backgroundWorker;

        public SelectOffice365Groups()
        {
            this.InitializeComponent();
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }


        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                groupResultArrayList = Office365FileStore.getInstance().findOffice365Groups(SearchUser);
            }
            catch (Exception ex)
            {
                // The exception is stored instead of rethrown, so the completion handler can tell
                // it from a normal run, in which Result stays null.
                e.Result = ex;
            }
           
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonSearch.IsEnabled = true;

            // On failure, return comes before the progress bar and text are hidden, so both stay
            // visible.
            if(e.Result is Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message, "Failed");
                return;
            }

            // OrderBy uses the default string comparer, giving ascending order.
            groupResultArrayList = groupResultArrayList.OrderBy(t => t).ToList();

            foreach (string value in groupResultArrayList)
            {
                listBox1.Items.Add(value);
            }

            progressBar1.Visibility = System.Windows.Visibility.Hidden;
            textBlock2.Visibility = System.Windows.Visibility.Hidden;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            progressBar1.Visibility = System.Windows.Visibility.Visible;
            textBlock2.Visibility = System.Windows.Visibility.Visible;

            groupResultArrayList.Clear();
            listBox1.Items.Clear();
            buttonSearch.IsEnabled = false;

            // Captured on the UI thread before the worker starts, so DoWork never reads the text
            // box.
            this.SearchUser = textBoxGroupName.Text.ToString();

            MainWindow mainWindow = (MainWindow)App.Current.MainWindow;

            

            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)App.Current.MainWindow;

            mainWindow.listBoxTemplate1Office365SelectedGroups.Items.Clear();

            // Whitespace-only names are skipped. The main window's list is replaced, not merged.
            foreach (string value in listBox2.Items)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    mainWindow.listBoxTemplate1Office365SelectedGroups.Items.Add(value);
                }
            }

            SortDescription sd = new SortDescription();
            sd.Direction = System.ComponentModel.ListSortDirection.Ascending;

            mainWindow.listBoxTemplate1Office365SelectedGroups.Items.SortDescriptions.Add(sd);

            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Restore preselected groups to list context box

            MainWindow mainWindow = (MainWindow)App.Current.MainWindow;

            // No remote call happens here, so the restore runs even when the store cannot be
            // reached.
            foreach (string value in mainWindow.listBoxTemplate1Office365SelectedGroups.Items)
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (!listBox2.Items.Contains(value))
                    {
                        listBox2.Items.Add(value);
                    }
                }
            }
        }

        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {
            // Matching is by exact string, so an already chosen name is not added twice.
            foreach (string value in listBox1.SelectedItems)
            {
                if (!listBox2.Items.Contains(value))
                {
                    listBox2.Items.Add(value);
                }
            }

            SortDescription sd = new SortDescription();
            sd.Direction = System.ComponentModel.ListSortDirection.Ascending;

            listBox2.Items.SortDescriptions.Add(sd);

            listBox1.SelectedItems.Clear();
        }

        private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
        {
            // Removes the first selected item repeatedly, since each removal shrinks
            // SelectedItems.
            while (listBox2.SelectedItems.Count > 0)
            {
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
            }
        }
    }
}
