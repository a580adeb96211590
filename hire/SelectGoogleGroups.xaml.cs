/*
 * Lets the user pick directory groups in a dialog and writes their addresses back to a
 * comma-separated box on the main window. A search click hands the search box text to a
 * BackgroundWorker. Its DoWork fetches the groups, filters them and builds a label-to-group map
 * off the UI thread, and the completion handler swaps that map into groupsByDisplay and fills
 * listBox1. Labels move between listBox1 and the selected listBox2 as plain strings. On OK each
 * label is turned back into an address through groupsByDisplay or parsed from the label itself.
 * The main window's existing list is loaded into listBox2 once, after the first finished search,
 * so its addresses can show as labels.
 */
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace SelvaTor
{
    public partial class SelectGoogleGroups : Window
    {
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Label to group for the latest finished search only; it is replaced whole on each
        /// completion, so prefill and OK resolve labels against whatever the last search returned.
        /// </summary>
        private Dictionary<string, Group> groupsByDisplay = new Dictionary<string, Group>();
        /// <summary>
        /// Copied from the search box on the UI thread before the worker starts, because DoWork
        /// runs on another thread and reads only this field.
        /// </summary>
        private string SearchUser = "";
        private GoogleIdentitySettings googleSettings;
        /// <summary>
        /// Set once the main window's saved list has been copied into listBox2, so that copy
        /// happens at most once per dialog.
        /// </summary>
        private bool prefilled = false;

        public SelectGoogleGroups(GoogleIdentitySettings googleSettings)
        {
            InitializeComponent();
            this.googleSettings = googleSettings;
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DirectoryService service = GoogleServiceManager.CreateDirectoryService(googleSettings);
                var cache = new GoogleLookupCache(service);
                // Lower-casing both sides gives a case-insensitive substring match, and an empty
                // search keeps every group.
                string search = (SearchUser ?? "").ToLower();
                var results = new Dictionary<string, Group>();

                foreach (Group group in cache.GetGroups())
                {
                    string name = group.Name ?? "";
                    string email = group.Email ?? "";
                    // Groups with no address are skipped, since the address is what gets saved.
                    if (string.IsNullOrWhiteSpace(email)) continue;
                    if (!string.IsNullOrEmpty(search)
                        && !name.ToLower().Contains(search)
                        && !email.ToLower().Contains(search))
                    {
                        continue;
                    }
                    // A group named N with address E is labelled "N (E)", and a nameless one is
                    // labelled E alone; when two groups share a label, the first one is kept.
                    string display = string.IsNullOrWhiteSpace(name) ? email : name + " (" + email + ")";
                    if (!results.ContainsKey(display))
                        results.Add(display, group);
                }
                e.Result = results;
            }
            catch (Exception ex)
            {
                // Failures are returned as the result instead of thrown, and the completion
                // handler tells them apart by type.
                e.Result = ex;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonSearch.IsEnabled = true;

            if (e.Result is Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message, "Failed");
                progressBar1.Visibility = Visibility.Hidden;
                textBlock2.Visibility = Visibility.Hidden;
                return;
            }

            groupsByDisplay = (Dictionary<string, Group>)e.Result;
            listBox1.Items.Clear();
            foreach (string display in groupsByDisplay.Keys.OrderBy(t => t).ToList())
            {
                listBox1.Items.Add(display);
            }
            progressBar1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Hidden;

            // Prefill waits for the first successful search so saved addresses found in the
            // results appear under their labels; after a failed search it is left for OK to do.
            if (!prefilled)
            {
                prefilled = true;
                PrefillSelectedFromTextbox();
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws if the worker is still running, so extra clicks during a
            // search are ignored.
            if (backgroundWorker.IsBusy) return;
            progressBar1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Visible;
            listBox1.Items.Clear();
            buttonSearch.IsEnabled = false;
            SearchUser = textBoxGroupName.Text.ToString();
            backgroundWorker.RunWorkerAsync();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            // If no search has succeeded yet, the saved list is pulled in now so that closing with
            // OK does not drop it.
            if (!prefilled)
            {
                prefilled = true;
                PrefillSelectedFromTextbox();
            }
            var emails = new List<string>();
            // Each selected label becomes one address; labels that resolve to nothing are dropped
            // and duplicates collapsed, and the joined ", " form is what the prefill's comma split
            // and trim reads back.
            foreach (string display in listBox2.Items)
            {
                string email = EmailForDisplay(display);
                if (!string.IsNullOrWhiteSpace(email) && !emails.Contains(email))
                    emails.Add(email);
            }
            emails.Sort();
            mainWindow.textBoxTemplate1GoogleGroups.Text = string.Join(", ", emails.ToArray());
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts a search with whatever the box holds as the window opens, so an empty box
            // lists every group that has an address.
            buttonSearch_Click(null, null);
        }

        private void PrefillSelectedFromTextbox()
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            string text = mainWindow.textBoxTemplate1GoogleGroups.Text;
            if (string.IsNullOrWhiteSpace(text)) return;
            foreach (string part in text.Split(','))
            {
                string email = part.Trim();
                if (string.IsNullOrWhiteSpace(email)) continue;
                // A saved address matching a group's address, ignoring case, shows as that group's
                // label; otherwise the raw address is listed, and EmailForDisplay later returns it
                // whole because it holds "@".
                string display = DisplayForEmail(email);
                if (!listBox2.Items.Contains(display))
                    listBox2.Items.Add(display);
            }
        }

        private string DisplayForEmail(string email)
        {
            foreach (var kvp in groupsByDisplay)
            {
                if (string.Equals(kvp.Value.Email, email, StringComparison.OrdinalIgnoreCase))
                    return kvp.Key;
            }
            return email;
        }

        /// <summary>
        /// Labels in the latest results resolve to their address. Any other label containing "@"
        /// yields its bracketed address if it ends with one, else the whole label. Anything else
        /// yields null and is dropped on save.
        /// </summary>
        private string EmailForDisplay(string display)
        {
            Group group;
            if (groupsByDisplay.TryGetValue(display, out group) && !string.IsNullOrWhiteSpace(group.Email))
                return group.Email;
            if (display.Contains("@"))
            {
                int open = display.LastIndexOf(" (");
                // For "N (E)", open points at " (", so the substring starts two characters past it
                // and stops one before the closing bracket, giving E.
                if (open >= 0 && display.EndsWith(")"))
                    return display.Substring(open + 2, display.Length - open - 3);
                return display;
            }
            return null;
        }

        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {
            foreach (string listBoxContent in listBox1.SelectedItems)
            {
                if (!listBox2.Items.Contains(listBoxContent))
                    listBox2.Items.Add(listBoxContent);
            }
            SortDescription sd = new SortDescription();
            sd.Direction = System.ComponentModel.ListSortDirection.Ascending;
            // A sort description with no property name sorts the string items themselves, keeping
            // the selected list ascending.
            listBox2.Items.SortDescriptions.Add(sd);

            // Clear selection
            listBox1.SelectedItems.Clear();
        }

        private void buttonREMOVE_Click(object sender, RoutedEventArgs e)
        {
            // Removing an item also drops it from SelectedItems, so taking index 0 until the count
            // reaches zero removes every selected label without looping over a collection that is
            // changing.
            while (listBox2.SelectedItems.Count > 0)
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
        }
    }
}
