/*
 * Lets the user pick directory admin roles in a dialog and writes their role names back to a
 * comma-separated box on the main window. A search click passes the box text to a
 * BackgroundWorker. Its DoWork fetches the roles, gives each a readable label through
 * FriendlyRoleName and builds a label-to-role map, and the completion handler replaces
 * rolesByDisplay with that map and fills listBox1. When a label is added to listBox2, its role
 * name is recorded in selectedRoleNames at that moment. This lets OK still turn labels back into
 * names after a later, narrower search has replaced rolesByDisplay. The main window's saved names
 * are loaded into listBox2 once, after the first finished search.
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
    public partial class SelectGoogleRoles : Window
    {
        BackgroundWorker backgroundWorker;
        /// <summary>
        /// Label to role for the latest finished search only; each completion replaces it whole.
        /// </summary>
        private Dictionary<string, Role> rolesByDisplay = new Dictionary<string, Role>();
        /// <summary>
        /// Role name of each label put in the selected list, kept when later searches replace
        /// rolesByDisplay.
        /// </summary>
        private Dictionary<string, string> selectedRoleNames = new Dictionary<string, string>();
        /// <summary>
        /// Copied from the search box on the UI thread before the worker starts, because DoWork
        /// runs on another thread and reads only this field.
        /// </summary>
        private string SearchUser = "";
        private GoogleIdentitySettings googleSettings;
        /// <summary>
        /// Set once the saved names have been copied into listBox2, so that copy happens at most
        /// once per dialog.
        /// </summary>
        private bool prefilled = false;

        // Friendly names for the predefined Google system roles.
        private static readonly Dictionary<string, string> SystemRoleDisplayNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "_SEED_ADMIN_ROLE", "Super Admin" },
            { "_GROUPS_ADMIN_ROLE", "Groups Admin" },
            { "_USER_MANAGEMENT_ADMIN_ROLE", "User Management Admin" },
            { "_HELP_DESK_ADMIN_ROLE", "Help Desk Admin" },
            { "_SERVICE_ADMIN_ROLE", "Services Admin" },
            { "_GROUPS_READER_ROLE", "Groups Reader" },
            { "_GROUPS_EDITOR_ROLE", "Groups Editor" },
            { "_GOOGLE_VOICE_ADMIN_ROLE", "Google Voice Admin" },
            { "_INVENTORY_REPORTING_ADMIN_ROLE", "Inventory Reporting Admin" },
            { "_MIGRATION_DRIVE_ADMIN_ROLE", "Google Workspace Migrate Drive Admin" },
            { "_DIRECTORY_SYNC_ADMIN_ROLE", "Directory Sync Admin" },
            { "_GCDS_DIRECTORY_MANAGEMENT_ROLE", "GCDS Directory Management" },
            { "_MOBILE_ADMIN_ROLE", "Mobile Admin" },
            { "_MULTI_PARTY_APPROVAL_ADMIN_ROLE", "Multi Party Approval Admin" },
            { "_ROLE_ASSIGNMENT_READER_ROLE", "Role Assignment Reader" },
            { "_ROLE_READER_ROLE", "Role Reader" },
            { "_STORAGE_ADMIN_ROLE", "Storage Admin" }
        };

        // Friendly label for a role. System roles get canonical display names;
        // other roles fall back to a tidier rendering of the underscore name.
        private string FriendlyRoleName(Role role)
        {
            string roleName = role.RoleName ?? "";
            // A blank name is returned as it is; the worker skips such roles before calling here.
            if (string.IsNullOrWhiteSpace(roleName)) return roleName;

            string mapped;
            // The lookup ignores case, because the map was built with an ordinal ignore-case
            // comparer.
            if (SystemRoleDisplayNames.TryGetValue(roleName, out mapped)) return mapped;

            // A name with no underscore is kept unchanged, casing included.
            if (roleName.IndexOf('_') < 0) return roleName;
            // For example, _CUSTOM_APP_ROLE becomes CUSTOM_APP_ROLE, then CUSTOM_APP, then CUSTOM
            // APP, and the loop below turns it into Custom App.
            string trimmed = roleName.Trim('_');
            if (trimmed.EndsWith("_ROLE", StringComparison.OrdinalIgnoreCase))
                trimmed = trimmed.Substring(0, trimmed.Length - 5);
            trimmed = trimmed.Replace('_', ' ');
            // RemoveEmptyEntries drops the gaps left by doubled underscores, so every part has a
            // first character to capitalise; a name made only of underscores ends up as an empty
            // label.
            string[] parts = trimmed.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                parts[i] = char.ToUpper(part[0]) + (part.Length > 1 ? part.Substring(1).ToLower() : "");
            }
            return string.Join(" ", parts);
        }

        public SelectGoogleRoles(GoogleIdentitySettings googleSettings)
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
                string search = (SearchUser ?? "").ToLower();
                var results = new Dictionary<string, Role>();

                foreach (Role role in cache.GetRoles())
                {
                    string roleName = role.RoleName ?? "";
                    string description = role.RoleDescription ?? "";
                    if (string.IsNullOrWhiteSpace(roleName)) continue;
                    string friendly = FriendlyRoleName(role);
                    // A role matches when the search text appears, ignoring case, in its raw name,
                    // its description or its friendly label; an empty search keeps every named
                    // role.
                    if (!string.IsNullOrEmpty(search)
                        && !roleName.ToLower().Contains(search)
                        && !description.ToLower().Contains(search)
                        && !friendly.ToLower().Contains(search))
                    {
                        continue;
                    }
                    string display = friendly;
                    // When two roles share a friendly label, the later one gets its raw name
                    // appended, as in "Custom App (_CUSTOM_APP_ROLE)"; if even that label is
                    // taken, the role is left out.
                    if (results.ContainsKey(display)) display = friendly + " (" + roleName + ")";
                    if (!results.ContainsKey(display))
                        results.Add(display, role);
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

            rolesByDisplay = (Dictionary<string, Role>)e.Result;
            listBox1.Items.Clear();
            foreach (string display in rolesByDisplay.Keys.OrderBy(t => t).ToList())
            {
                listBox1.Items.Add(display);
            }
            progressBar1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Hidden;

            // Prefill waits for the first successful search so saved names found in the results
            // appear under their friendly labels; after a failed search it is left for OK to do.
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
            // If no search has succeeded yet, the saved names are pulled in now so that closing
            // with OK does not drop them.
            if (!prefilled)
            {
                prefilled = true;
                PrefillSelectedFromTextbox();
            }
            var names = new List<string>();
            // Each selected label becomes one role name; blanks are dropped and duplicates
            // collapsed, and the joined ", " form is what the prefill's comma split and trim reads
            // back.
            foreach (string display in listBox2.Items)
            {
                string roleName = RoleNameForDisplay(display);
                if (!string.IsNullOrWhiteSpace(roleName) && !names.Contains(roleName))
                    names.Add(roleName);
            }
            names.Sort();
            mainWindow.textBoxTemplate1GoogleRoles.Text = string.Join(", ", names.ToArray());
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts a search with whatever the box holds as the window opens, so an empty box
            // lists every named role.
            buttonSearch_Click(null, null);
        }

        private void PrefillSelectedFromTextbox()
        {
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            string text = mainWindow.textBoxTemplate1GoogleRoles.Text;
            if (string.IsNullOrWhiteSpace(text)) return;
            foreach (string part in text.Split(','))
            {
                string roleName = part.Trim();
                if (string.IsNullOrWhiteSpace(roleName)) continue;
                // A saved name found in the results, ignoring case, is shown under its label;
                // otherwise the raw name itself is listed.
                string display = DisplayForRoleName(roleName);
                if (!listBox2.Items.Contains(display))
                {
                    listBox2.Items.Add(display);
                    // The name is recorded while rolesByDisplay still holds this label, so later
                    // searches cannot change what the label saves as; for a raw name,
                    // RoleNameForDisplay returns it unchanged.
                    selectedRoleNames[display] = RoleNameForDisplay(display);
                }
            }
        }

        private string DisplayForRoleName(string roleName)
        {
            foreach (var kvp in rolesByDisplay)
            {
                if (string.Equals(kvp.Value.RoleName, roleName, StringComparison.OrdinalIgnoreCase))
                    return kvp.Key;
            }
            return roleName;
        }

        /// <summary>
        /// A label in the selected list gives the role name kept when it was put there. Other
        /// labels not in the latest results are returned unchanged, so a raw role name from the
        /// prefill saves back as itself.
        /// </summary>
        private string RoleNameForDisplay(string display)
        {
            string roleName;
            // The kept name wins over the latest results, because a later search may have dropped
            // this label or, through duplicate handling, given it to a different role.
            if (selectedRoleNames.TryGetValue(display, out roleName)) return roleName;
            Role role;
            if (rolesByDisplay.TryGetValue(display, out role) && !string.IsNullOrWhiteSpace(role.RoleName))
                return role.RoleName;
            return display;
        }

        private void buttonADD_Click(object sender, RoutedEventArgs e)
        {
            foreach (string listBoxContent in listBox1.SelectedItems)
            {
                if (!listBox2.Items.Contains(listBoxContent))
                {
                    listBox2.Items.Add(listBoxContent);
                    // Every label in listBox1 is a key of the current rolesByDisplay, since both
                    // are refilled together on completion, so this lookup finds it and pins the
                    // role name against later searches.
                    selectedRoleNames[listBoxContent] = rolesByDisplay[listBoxContent].RoleName;
                }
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
            // The removed label's entry in selectedRoleNames stays, but OK reads only listBox2, so
            // removed labels are not saved; adding the label again overwrites that entry.
            while (listBox2.SelectedItems.Count > 0)
                listBox2.Items.Remove(listBox2.SelectedItems[0]);
        }
    }
}
