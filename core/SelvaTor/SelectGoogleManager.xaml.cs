/*
 * Lets the user pick a Google Workspace user from the directory. Loading the window starts a
 * search. The BackgroundWorker queries users through GoogleLookupCache off the UI thread, filters
 * them by the search text and returns a map from display text to user. The completion handler
 * lists that map sorted. On the first completed load, the entry matching the email given to the
 * constructor is preselected. Select sets SelectedUserEmail and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;

namespace SelvaTor
{
    public partial class SelectGoogleManager : Window
    {
        private BackgroundWorker backgroundWorker;
        private GoogleIdentitySettings googleSettings;
        /// <summary>
        /// Keys are the exact strings shown in the list box, so a selection maps back to its user
        /// by display text.
        /// </summary>
        private Dictionary<string, User> usersByDisplay = new Dictionary<string, User>();

        public string SelectedUserEmail { get; private set; }

        public SelectGoogleManager(GoogleIdentitySettings googleSettings) : this(googleSettings, null)
        {
        }

        bool prefilled = false;

        string currentEmail;

        public SelectGoogleManager(GoogleIdentitySettings googleSettings, string currentEmail)
        {
            InitializeComponent();
            this.googleSettings = googleSettings;
            this.currentEmail = currentEmail;
            // The worker instance comes from the window's XAML resources.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }


        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                GoogleLookupCache cache = new GoogleLookupCache(GoogleServiceManager.CreateDirectoryService(googleSettings));

                // Matching is a case-insensitive substring test on name or email; an empty search
                // keeps every user that has an email.
                string s = (SearchUser ?? "").ToLower();
                var dict = new Dictionary<string, User>();

                foreach (var u in cache.GetUsers())
                {
                    string name = u.Name?.FullName ?? "";
                    // When FullName is blank, given and family names are joined, e.g. "Ann" and
                    // "Lee" give "Ann Lee".
                    if (string.IsNullOrWhiteSpace(name) && u.Name != null)
                        name = (u.Name.GivenName + " " + u.Name.FamilyName).Trim();

                    string email = u.PrimaryEmail ?? "";

                    // Users without a primary email are skipped, since selection returns an email.
                    if (string.IsNullOrWhiteSpace(email))
                        continue;

                    if (string.IsNullOrEmpty(s) || name.ToLower().Contains(s) || email.ToLower().Contains(s))
                    {
                        // Display is "Name (email)", or the bare email when no name exists; for a
                        // duplicate display string the first user is kept.
                        string display = string.IsNullOrWhiteSpace(name) ? email : $"{name} ({email})";
                        if (!dict.ContainsKey(display))
                            dict.Add(display, u);
                    }
                }

                // Errors are handed back as the Result instead of thrown, so the completion
                // handler tests for Exception.
                e.Result = dict;
            }
            catch (Exception ex)
            {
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


            usersByDisplay = (Dictionary<string, Google.Apis.Admin.Directory.directory_v1.Data.User>)e.Result;

            this.listBox1.Items.Clear();

            foreach (var key in usersByDisplay.Keys.OrderBy(k => k).ToList())
            {
                this.listBox1.Items.Add(key);
            }
            progressBar1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Hidden;


            // Prefill runs only after the first load, so later searches do not reselect the
            // initial email.
            if (!prefilled)
            {
                prefilled = true;
                PrefillSelectedFromTextbox();
            }

        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Copied from the text box on the UI thread before the worker starts, so DoWork reads no
        /// controls.
        /// </summary>
        private string SearchUser = "";


        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // A click while a search is running is ignored, not queued.
            if (backgroundWorker.IsBusy)
            {
                return;
            }
            progressBar1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Visible;

            this.listBox1.Items.Clear();
            buttonSearch.IsEnabled = false;
            SearchUser = this.textBoxSearch.Text.ToString();
            backgroundWorker.RunWorkerAsync();
        }

        private void buttonSelect_Click(object sender, RoutedEventArgs e)
        {
            string display = listBox1.SelectedItem as string;
            if (string.IsNullOrWhiteSpace(display)) return;

            if (usersByDisplay.TryGetValue(display, out var user))
            {
                // If nothing valid is selected, SelectedUserEmail stays unchanged but the window
                // still closes.
                if (!string.IsNullOrWhiteSpace(user.PrimaryEmail))
                    SelectedUserEmail = user.PrimaryEmail;
            }

            Close();
        }

        private void listBox1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-click behaves like the Select button.
            buttonSelect_Click(null, null);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            buttonSearch_Click(null, null);
        }

        private void PrefillSelectedFromTextbox()
        {
            string target = currentEmail;

            if (string.IsNullOrWhiteSpace(target))
                return;

            target = target.Trim();

            // Find the ListBox entry whose user has this primary email
            foreach (var kvp in usersByDisplay)
            {
                var user = kvp.Value;
                // The comparison ignores case; only the first matching entry is selected.
                if (string.Equals(user.PrimaryEmail, target, StringComparison.OrdinalIgnoreCase))
                {
                    listBox1.SelectedItem = kvp.Key;     // kvp.Key is the display string in the ListBox
                    listBox1.ScrollIntoView(kvp.Key);
                    return;
                }
            }
        }
    }
}
