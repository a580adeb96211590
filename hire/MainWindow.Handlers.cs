using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using SelvaTor.AppCode.OAuth;
using SelvaTor.Update;

namespace SelvaTor
{
    /// <summary>
    /// The handlers the hire window wires (its menu and buttons) that no piece of window version G
    /// holds; each opens its dialog in the form the other windows of the suite use.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region "Window"

        /// <summary>
        /// Hides the controls the UI customizations list as hidden (PersistSetting.HiddenItems
        /// holds their names).
        /// </summary>
        private void customizeUiItems()
        {
            PersistSetting persistSetting = PersistSetting.getInstance();
            // Without a hidden list, every control stays as laid out.
            if (persistSetting.HiddenItems == null)
            {
                return;
            }
            foreach (string controlName in persistSetting.HiddenItems)
            {
                FrameworkElement containedItem = Utility.FindItemByName(this, controlName);
                // Names that match no control are skipped.
                if (containedItem != null)
                    containedItem.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Collects a message for each required field (PersistSetting.RequitedItems) that is not
        /// hidden and is empty, on any tab, whatever the sections named; true when one is missing.
        /// </summary>
        private bool UIValidation(UICustomization.SectionUsage[] sectionUsages)
        {
            // The list is rebuilt on every call, so messages from an earlier check don't pile up.
            RequiredFieldMessages = new List<string>();
            PersistSetting persistSetting = PersistSetting.getInstance();
            if (persistSetting.RequitedItems == null)
            {
                return false;
            }
            foreach (string controlName in persistSetting.RequitedItems)
            {
                FrameworkElement field = Utility.FindItemByName(this, controlName);
                // Fields that are missing, hidden or collapsed are never required, whatever the
                // list says.
                if (field == null || field.Visibility != Visibility.Visible)
                    continue;
                // Only text, password and combo boxes have a value; other control types give null
                // and are never reported.
                string value = field is TextBox ? ((TextBox)field).Text : field is PasswordBox ? ((PasswordBox)field).Password : field is ComboBox ? ((ComboBox)field).Text : null;
                // A value of only spaces counts as empty.
                if (value != null && string.IsNullOrWhiteSpace(value))
                {
                    RequiredFieldMessages.Add(regExValidRule.ErrorMessage + ": " + controlName);
                }
            }
            return RequiredFieldMessages.Count > 0;
        }

        /// <summary>
        /// Lists the NIS domains and groups found by the directory discovery of the work domain.
        /// </summary>
        private void initNisComboBox()
        {
            AdDomainConfig domainConfig = AdDomainCacheFile.getInstance().DomainConfig;
            // Without a discovery result both NIS lists stay empty.
            if (domainConfig == null || domainConfig.NisDomains == null)
            {
                return;
            }
            foreach (NISDomainData nisDomain in domainConfig.NisDomains)
            {
                this.comboBoxTemplate1NisDomain.Items.Add(nisDomain.NisDomainName);
                if (nisDomain.NisGroups == null)
                    continue;
                foreach (string group in nisDomain.NisGroups.Keys)
                {
                    // A group found in several NIS domains is listed once.
                    if (!this.comboBoxTemplate1NisGroup.Items.Contains(group))
                        this.comboBoxTemplate1NisGroup.Items.Add(group);
                }
            }
        }

        /// <summary>
        /// Lists the WebEx session types and ticks those whose index the template lists
        /// (comma separated, as saveTemplate writes them).
        /// </summary>
        private void LoadWebExSessionTypesInComboBox(string sessionTypes)
        {
            this.cmbSessionType.ItemsSource = webexSessionTypes;
            Dictionary<string, object> selected = new Dictionary<string, object>();
            if (!string.IsNullOrWhiteSpace(sessionTypes) && webexSessionTypes != null)
            {
                // For "1,3" the types with Index 1 or 3 are ticked; empty entries such as those
                // from ",," are dropped.
                string[] indexes = sessionTypes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (KeyValuePair<string, object> sessionType in webexSessionTypes)
                {
                    // Every value in webexSessionTypes is cast to WebEx.SessionType, so it has to
                    // be one.
                    if (Array.IndexOf(indexes, ((WebEx.SessionType)sessionType.Value).Index.ToString()) >= 0)
                        selected.Add(sessionType.Key, sessionType.Value);
                }
            }
            // The selection is replaced each time, so types not in the list end up unticked.
            this.cmbSessionType.SelectedItems = selected;
        }

        /// <summary>
        /// Writes the WebEx site boxes back to what they are bound to (the reverse of initWebEx).
        /// </summary>
        private void setWebExConfig()
        {
            // UpdateSource copies the current text to the bound source now, whatever the binding's
            // update trigger is.
            txtDomainName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtSiteId.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtWebExId.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// An expanded section is marked with a light-green background and its "New ..." header.
        /// </summary>
        private void expande_Expanded_or_collaped(object sender, RoutedEventArgs e)
        {
            string expandername = (sender as Expander).Name;
            // The sender must be an Expander; any other expander name leaves the look unchanged.
            switch (expandername)
            {
                case "expanderEnvoronmentConfig":
                    if (expanderEnvoronmentConfig.IsExpanded)
                    {
                        expanderEnvoronmentConfig.Background = new BrushConverter().ConvertFrom("#F1FFF2") as SolidColorBrush;
                        expanderEnvoronmentConfig.Header = "New Template Configuration";
                        expanderEnvoronmentConfig.FontWeight = FontWeights.DemiBold;
                        expanderEnvoronmentConfig.Foreground = Brushes.Black;
                        
                    }
                    else
                    {
                        expanderEnvoronmentConfig.Background = Brushes.White;
                        expanderEnvoronmentConfig.Header = "Enviroment Configuration";
                        expanderEnvoronmentConfig.FontWeight = FontWeights.DemiBold;
                        expanderEnvoronmentConfig.Foreground = Brushes.Black;
                        
                    }
                    break;
                
                case "expanderUserConfig":
                    if (expanderUserConfig.IsExpanded)
                    {
                        expanderUserConfig.Background = new BrushConverter().ConvertFrom("#F1FFF2") as SolidColorBrush;
                        expanderUserConfig.Header = "New User Configuration";
                        expanderUserConfig.FontWeight = FontWeights.DemiBold;
                        expanderUserConfig.Foreground = Brushes.Black;
                    }
                    else
                    {
                        expanderUserConfig.Background = Brushes.White;
                        expanderUserConfig.Header = "User Account Configuration";
                        expanderUserConfig.FontWeight = FontWeights.DemiBold;
                        expanderUserConfig.Foreground = Brushes.Black;
                    }
                    break;
            }
        }

        #endregion

        #region "Menu"

        private void MenuItem_ClickRenameTemplates(object sender, RoutedEventArgs e)
        {
            RenameTemplates dialog = new RenameTemplates();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // Settings are saved whether or not anything was renamed, and the template list is
            // refilled so new names show.
            PersistSetting.getInstance().SaveSetting();
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
        }

        private void MenuItem_AutoProvisioning_Click(object sender, RoutedEventArgs e)
        {
            AutoProvisioningConfig dialog = new AutoProvisioningConfig();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        // Data Sync -> Scheduler Task Service
        private void MenuItem_DataSync_Click(object sender, RoutedEventArgs e)
        {
            DialogBoxes.DataSync dialog = new DialogBoxes.DataSync();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void MenuItem_Dynamic_Groups_Click(object sender, RoutedEventArgs e)
        {
            DynamicGroupsConfig dialog = new DynamicGroupsConfig();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void MenuItem_ClickDiscoverySetting(object sender, RoutedEventArgs e)
        {
            DiscoverySettingDialog dialog = new DiscoverySettingDialog();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void MenuItem_ClickCloudConnect(object sender, RoutedEventArgs e)
        {
            CloudConnect dialog = new CloudConnect();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void MenuItemUICustomizations_Click(object sender, RoutedEventArgs e)
        {
            UICustomizations dialog = new UICustomizations();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // The IT systems shown follow the customizations just edited.
            showOrHideItSystem();
        }

        private void MenuItem_ClickCustomMacroMappings(object sender, RoutedEventArgs e)
        {
            CustomMacroMapping dialog = new CustomMacroMapping();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void MenuItem_ClickRunAs(object sender, RoutedEventArgs e)
        {
            RunAsConfig dialog = new RunAsConfig();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void MenuItem_ClickSmtpSetting(object sender, RoutedEventArgs e)
        {
            SmtpSettingDialog dialog = new SmtpSettingDialog();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
        }

        private void menuitemabout_Click(object sender, RoutedEventArgs e)
        {
            About about = new About();
            about.Owner = this;
            about.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            about.ShowDialog();
        }

        private void menuitemLicense_Click(object sender, RoutedEventArgs e)
        {
            LicenseKey licenseKeyDialog = new LicenseKey();
            licenseKeyDialog.Owner = this;
            licenseKeyDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            licenseKeyDialog.ShowDialog();
        }

        private void OperatingInstructions_Click(object sender, RoutedEventArgs e)
        {
            HtmlHelpDialog help = new HtmlHelpDialog();
            // Shown without a modal loop, so the help can stay open beside the main window.
            help.Show();
        }

        private async void updateMenu_Click(object sender, RoutedEventArgs e)
        {
            await DesktopUpdater.CheckForMsiUpdateAsync();
        }

        #endregion

        #region "Buttons - OnClick"

        private void buttonSaveTemplate_Click(object sender, RoutedEventArgs e)
        {
            Click_Save_configuration(sender, e);
        }

        private void buttonEditMacro_Click(object sender, RoutedEventArgs e)
        {
            MacroEditor editor = new MacroEditor();
            editor.Owner = this;
            editor.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            editor.ShowDialog();
        }

        private void buttonCopyResults_Click(object sender, RoutedEventArgs e)
        {
            // One progress entry per line.
            Clipboard.SetText(string.Join(Environment.NewLine, progressEntries));
        }

        private void buttonShowProgress_Click(object sender, RoutedEventArgs e)
        {
            // Not modal, so the progress can be watched while the window is used.
            progressWindows = new ShowProgressDialog(progressEntries);
            progressWindows.Owner = this;
            progressWindows.Show();
        }

        private void buttonUserEMailFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1UserEMailFormat);
        }

        private void buttonUserProxyFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1UserProxyformat);
        }

        private void buttonTemplate1Office365UPNLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1Office365UserAccountFormat);
        }

        private void buttonOffice365UserEMailFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1Office365UserEMailFormat);
        }

        private void buttonUserAccountOffice365DisplayFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1Office365DisplayNameFormat);
        }

        private void buttonTemplate1Office365RemoteAdressLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1Office365RemoteRoutingAddressFormat);
        }

        private void buttonEditCustomScriptArgumentMacro_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1CustomScriptCustomArgument);
        }

        private void buttonAddCustomAttribute_Click(object sender, RoutedEventArgs e)
        {
            AddCustomAttribute dialog = new AddCustomAttribute();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // A cancelled dialog adds nothing.
            if (dialog.Confirmed)
            {
                CustomAttributeMap.Add(new KeyValuePair<string, string>(dialog.Name, dialog.Value));
            }
        }

        private void buttonDeleteCustomAttribute_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the type test fails and nothing is removed.
            if (listViewAdCustomAttributes.SelectedItem is KeyValuePair<string, string>)
            {
                CustomAttributeMap.Remove((KeyValuePair<string, string>)listViewAdCustomAttributes.SelectedItem);
            }
        }

        /// <summary>
        /// Adds the script chosen on the custom script tab to the template's script list; the
        /// list is written to the template as TasksCustomScripts when the template is saved.
        /// </summary>
        private void btnCustomScriptAdd_Click(object sender, RoutedEventArgs e)
        {
            // A script path, a run time and a system are all required before a script is added.
            if (string.IsNullOrWhiteSpace(textBoxtemplate1customscriptsscriptpath.Text) || comboScriptRunAt.SelectedItem == null || comboScriptItSystems.SelectedItem == null)
            {
                MessageBox.Show("Please select a script, when to run it and the system");
                return;
            }
            CustomScript script = new CustomScript();
            script.ScriptPath = textBoxtemplate1customscriptsscriptpath.Text;
            // Any choice other than the start constant means the script runs at the end.
            script.RunAt = IdentConstants.Run_At_Start.Equals(comboScriptRunAt.SelectedItem) ? CustomScript.RUNAT.Start : CustomScript.RUNAT.End;
            script.ItSystem = ((ITSystemInfo)comboScriptItSystems.SelectedItem).ItSystem;
            script.ParameterValue = textBoxTemplate1CustomScriptCustomArgument.Text;
            // Contains decides by CustomScript's own equality; a duplicate is skipped in both the
            // template list and the manager's list.
            if (!_customScriptList.Contains(script))
            {
                _customScriptList.Add(script);
                CustomScriptManager.getInstance().getCustomScripts().Add(script);
            }
        }

        private void btnCustomScriptDelete_Click(object sender, RoutedEventArgs e)
        {
            CustomScript script = ListViewCustomScripts.SelectedItem as CustomScript;
            if (script != null)
            {
                _customScriptList.Remove(script);
                // Removed from both lists, as the add handler keeps them in step.
                CustomScriptManager.getInstance().getCustomScripts().Remove(script);
            }
        }

        /// <summary>
        /// A click on a column header sorts the script list by that column; a second click on the
        /// same column reverses the order. Only the view is sorted, not the list itself.
        /// </summary>
        private void ScriptsGridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            if (header == null || header.Column == null)
                return;
            // Each column must have a Binding as its DisplayMemberBinding; its path names the
            // property sorted on.
            string sortBy = ((Binding)header.Column.DisplayMemberBinding).Path.Path;
            ICollectionView view = CollectionViewSource.GetDefaultView(ListViewCustomScripts.ItemsSource);
            ListSortDirection direction = ListSortDirection.Ascending;
            // The order turns to descending only when the same column is sorted ascending now, so
            // a third click goes back to ascending.
            if (view.SortDescriptions.Count > 0 && view.SortDescriptions[0].PropertyName == sortBy && view.SortDescriptions[0].Direction == direction)
                direction = ListSortDirection.Descending;
            // Only one sort key is kept at a time.
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription(sortBy, direction));
        }

        private void buttonTemplate1ScheduleCreateAccounts_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleCreationDialog scheduleDialog = new ScheduleCreationDialog();
                scheduleDialog.Owner = this;
                // constructZHireCommand throws when no template or no system is chosen; the catch
                // shows its message.
                scheduleDialog.RunCommandLine = this.constructZHireCommand();
                scheduleDialog.TargetAccountName = textBoxTemplate1SamAccountName.Text;
                scheduleDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                scheduleDialog.ShowDialog();
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message);
            }
        }

        /// <summary>
        /// Builds the command line that creates the new hire shown in the window: the template, the
        /// user's values and the chosen systems, with the option names App.OnStartup parses.
        /// Quotes are escaped because the whole command is embedded in the quoted /TR argument.
        /// </summary>
        private string constructZHireCommand()
        {
            // Element 0 is the path of this program; a path with spaces is wrapped in escaped
            // quotes.
            string cliCommand = System.Environment.GetCommandLineArgs()[0];
            if (cliCommand.Contains(" "))
                cliCommand = "\\\"" + cliCommand + "\\\"";
            if (comboBoxTemplateSelection.SelectedItem == null)
                throw new Exception("Please select a template first");
            // Each value is wrapped as \"...\", since the whole command goes inside the quoted /TR
            // argument.
            cliCommand = cliCommand + " -template \\\"" + this.comboBoxTemplateSelection.SelectedItem.ToString() + "\\\"";
            KeyValuePair<string, TextBox>[] values = {
                new KeyValuePair<string, TextBox>("-firstname", textBoxTemplate1FirstName),
                new KeyValuePair<string, TextBox>("-lastname", textBoxTemplate1LastName),
                new KeyValuePair<string, TextBox>("-samaccountname", textBoxTemplate1SamAccountName),
                new KeyValuePair<string, TextBox>("-displayname", textBoxTemplate1DisplayName),
                new KeyValuePair<string, TextBox>("-cn", textBoxTemplate1CN),
                new KeyValuePair<string, TextBox>("-upn", textBoxTemplate1UPN),
                new KeyValuePair<string, TextBox>("-email", textBoxTemplate1EMail),
                new KeyValuePair<string, TextBox>("-proxy", textBoxTemplate1Proxy),
                new KeyValuePair<string, TextBox>("-title", textBoxTemplate1Title),
                new KeyValuePair<string, TextBox>("-deskphone", textBoxTemplate1DeskPhone),
                new KeyValuePair<string, TextBox>("-mobile", textBoxTemplate1MobilePhone),
                new KeyValuePair<string, TextBox>("-employeeid", textBoxTemplate1ADemployeeID),
                new KeyValuePair<string, TextBox>("-employeenumber", textBoxTemplate1ADemployeeNumber),
            };
            foreach (KeyValuePair<string, TextBox> value in values)
            {
                // Empty boxes are left out and values are trimmed; with "Engineer" in the title
                // box the command gains -title \"Engineer\".
                if (!string.IsNullOrWhiteSpace(value.Value.Text))
                    cliCommand = cliCommand + " " + value.Key + " \\\"" + value.Value.Text.Trim() + "\\\"";
            }
            bool atLeastOneSystemIsSelected = false;
            // Each system key begins with a space because it is appended as it stands.
            KeyValuePair<string, CheckBox>[] systems = {
                new KeyValuePair<string, CheckBox>(" -ad", checkBoxTemplate1ADaccount),
                new KeyValuePair<string, CheckBox>(" -exchange", checkBoxTemplate1ExchangeMailbox),
                new KeyValuePair<string, CheckBox>(" -lync", checkBoxTemplate1LyncAccount),
                new KeyValuePair<string, CheckBox>(" -office365", checkBoxTemplate1CreateOffice365Account),
                new KeyValuePair<string, CheckBox>(" -google", checkBoxTemplate1CreateGoogleAccount),
                new KeyValuePair<string, CheckBox>(" -salesforce", checkBoxTemplate1CreateSalesForceAccount),
                new KeyValuePair<string, CheckBox>(" -webex", checkBoxTemplate1CreateWebExeAccount),
            };
            foreach (KeyValuePair<string, CheckBox> system in systems)
            {
                if (system.Value.IsChecked.GetValueOrDefault())
                {
                    cliCommand = cliCommand + system.Key;
                    atLeastOneSystemIsSelected = true;
                }
            }
            // -runscript does not count as a system.
            if (checkBoxRunCustomScript.IsChecked.GetValueOrDefault())
                cliCommand = cliCommand + " -runscript";
            // The check comes after the command is built, so choosing only -runscript still fails.
            if (!atLeastOneSystemIsSelected)
                throw new Exception("Please select at least one system");
            return cliCommand;
        }

        private void buttonTemplate1EnvironmentConfigADOULovs_Click(object sender, RoutedEventArgs e)
        {
            editLov(IdentConstants.LOV_OUS, this.textBoxTemplate1EnvironmentConfigADOU);
        }

        private void buttonTemplate1CompanyLovs_Click(object sender, RoutedEventArgs e)
        {
            editLov(IdentConstants.LOV_Companies, this.textBoxTemplate1Company);
        }

        private void buttonTemplate1DepartmenetLovs_Click(object sender, RoutedEventArgs e)
        {
            editLov(IdentConstants.LOV_Departments, this.textBoxTemplate1Department);
        }

        private void buttonTemplate1ManagerLovs_Click(object sender, RoutedEventArgs e)
        {
            editLov(IdentConstants.LOV_Managers, this.textBoxTemplate1Manager);
        }

        private void buttonTitletextLovs_Click(object sender, RoutedEventArgs e)
        {
            editLov(IdentConstants.LOV_TitleText, this.textBoxTemplate1Title);
        }

        /// <summary>
        /// Opens the list of values kept under lovName; the list is saved as edited, and a chosen
        /// value goes into the text box.
        /// </summary>
        private void editLov(string lovName, TextBox tb)
        {
            PersistSetting persistSetting = PersistSetting.getInstance();
            LovDialog dialog = new LovDialog();
            // A list of values not yet stored starts as an empty set.
            dialog.ListOfValues = persistSetting.CommonSettings.getLovsSimple(lovName) ?? new SortedSet<string>();
            dialog.refreshList();
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // The list is saved even when no value is picked, so edits made in the dialog are
            // kept.
            persistSetting.setLovsSimple(lovName, dialog.ListOfValues);
            persistSetting.SaveSetting();
            // The box changes only when a value was confirmed.
            if (dialog.SelectionCOnfirmed)
            {
                tb.Text = dialog.SelectedValue;
            }
        }

        private void buttonTemplate1Exchange2010AddressBookPolicyLookup_Click(object sender, RoutedEventArgs e)
        {
            Exchange2010AddressBookPolicyLookup lookup = new Exchange2010AddressBookPolicyLookup();
            lookup.Owner = this;
            lookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();
        }

        /// <summary>
        /// The service plans to leave off for the chosen licenses, kept as "plan@@sku" entries
        /// separated by commas.
        /// </summary>
        private void buttonTemplate1Office365LicenseModeAccountServicePlansLookup_Click(object sender, RoutedEventArgs e)
        {
            Office365AccountServicePlan dialog = new Office365AccountServicePlan(textBoxTemplate1Office365License.Text, textBoxTemplate1Office365LicenseModeAccountServicePlan.Text);
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            // Cancelling or choosing nothing leaves the box as it was.
            if (dialog.SelectionConfirmed && dialog.SelectedValues != null)
            {
                textBoxTemplate1Office365LicenseModeAccountServicePlan.Text = string.Join(",", dialog.SelectedValues);
            }
        }

        /// <summary>
        /// Lists the session types of the WebEx site given in the boxes and keeps the answer in the
        /// cache that initWebEx reads; the types the template chose stay ticked.
        /// </summary>
        private void btnRefreshSesstionType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WebEx.WebExConfig config = new WebEx.WebExConfig();
                config.DomainName = txtDomainName.Text;
                config.SiteId = txtSiteId.Text;
                config.WebExId = txtWebExId.Text;
                // The site config takes the admin password in encrypted form.
                config.AdminAccountPasswordEncrypted = Crypto.encrypt(txtPassword.Password);
                // If listing the types throws, the cache and the saved file stay as they were.
                CacheManager.getInstance().addCacheItem(IdentConstants.CACHE_WEBEX_MEETING_TYPES, WebEx.HireProcesorWebEx.listMeetingTypes(config));
                CacheManager.getInstance().save();
                Template template = (Template)comboBoxTemplateSelection.SelectedItem;
                // With no template selected, null is passed as the list of chosen types.
                initWebEx(template == null ? null : template.getTemplateItemValueAsString("EnvironmentConfig_WebEx_SessionType"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "WebEx session types");
            }
        }

        #endregion

        #region "Google"

        private void buttonTemplate1GoogleBrowseKeyFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();
            openFileDlg.Filter = "Service account key (*.json)|*.json|All files (*.*)|*.*";
            openFileDlg.Title = "Choose the Google service-account JSON key file";
            if (openFileDlg.ShowDialog() == true)
            {
                this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text = openFileDlg.FileName;
                // The earlier test result belonged to another key file, so it is cleared.
                this.textBlockTemplate1GoogleTestResult.Text = string.Empty;
            }
        }

        private void buttonTemplate1GoogleSetupWizard_Click(object sender, RoutedEventArgs e)
        {
            GoogleSetupWizard wizard = new GoogleSetupWizard(
                this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text,
                this.textBoxTemplate1GoogleDelegatedAdminEmail.Text,
                this.textBoxTemplate1GoogleDomain.Text);
            wizard.Owner = this;
            if (wizard.ShowDialog() == true)
            {
                // The template keeps the values when it is saved.
                this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text = wizard.KeyFilePath;
                this.textBoxTemplate1GoogleDelegatedAdminEmail.Text = wizard.DelegatedAdminEmail;
                this.textBoxTemplate1GoogleDomain.Text = wizard.Domain;
                this.textBlockTemplate1GoogleTestResult.Text = string.Empty;
            }
        }

        /// <summary>
        /// Tests the key file typed in the box, else the key stored in the selected template.
        /// </summary>
        private void buttonTemplate1GoogleTestConnection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string encryptedServiceAccountKeyJson = null;
                Template template = (Template)this.comboBoxTemplateSelection.SelectedItem;
                if (template != null)
                {
                    // The stored key is read only when a template is selected; the typed key file
                    // is passed along with it.
                    TemplateItem keyItem = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                    if (keyItem != null && keyItem.Value != null)
                    {
                        encryptedServiceAccountKeyJson = keyItem.Value.ToString();
                    }
                }
                GoogleServiceManager.TestConnection(GoogleServiceManager.GetSettings(
                    this.textBoxTemplate1GoogleServiceAccountKeyFilePath.Text,
                    encryptedServiceAccountKeyJson,
                    this.textBoxTemplate1GoogleDelegatedAdminEmail.Text,
                    this.textBoxTemplate1GoogleDomain.Text));
                this.textBlockTemplate1GoogleTestResult.Text = "Connection OK.";
            }
            catch (Exception ex)
            {
                // Failures show in the result text rather than in a message box.
                this.textBlockTemplate1GoogleTestResult.Text = ex.Message;
            }
        }

        private void buttonTemplate1GooglePrimaryEmailFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1GooglePrimaryEmailFormat);
        }

        #endregion

        #region "Office 365"

        private void buttonTemplate1Office365OAuth_Click(object sender, RoutedEventArgs e)
        {
            // The local server is started before consent is asked, so the redirect finds a
            // listener.
            DesktopHTTPServer.getInstance().CheckAndStartLocalHttpServer();
            // The handler is attached before consent is requested, so the callback is not missed.
            DesktopHTTPServer.getInstance().RaiseHttpServerEvent += HandleHttpServerEvent;
            OAuthHelper.getAdminConsent();
        }

        private void HandleHttpServerEvent(object sender, HttpServerEventArgs e)
        {
            OauthIdentity identity = new OauthIdentity();
            identity.AdminConsent = true;
            // The server event's data is taken as the tenant.
            identity.Tenant = e.Data;
            PersistSetting pSetting = PersistSetting.getInstance();
            pSetting.CommonSettings.OauthIdentity = identity;
            pSetting.SaveSetting();
            // Raised on the HTTP server's thread: the UI refresh is posted to this window's dispatcher.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ParameterizedThreadStart(this.initOffice365AzureEnv), null);
        }

        private void checkBoxCloudOnly_Checked(object sender, RoutedEventArgs e)
        {
            // An undetermined check state counts as not cloud only.
            PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment = this.checkBoxCloudOnly.IsChecked.GetValueOrDefault();
            showOrHideItSystem();
            // Switches to the Office 365 tab, where the change takes effect.
            tabItemEnvOffice365.IsSelected = true;
        }

        private void buttonTemplate1Office365ExchangeHybridLookup_Click(object sender, RoutedEventArgs e)
        {
            Exchange2010serverLookup dlg = new Exchange2010serverLookup();
            dlg.Owner = this;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.ShowDialog();
            // An empty host name, as from a cancelled lookup, leaves the box unchanged.
            if (!string.IsNullOrWhiteSpace(dlg.Exchange2010hostname))
            {
                textBoxTemplate1Office365HybridExchangeServer.Text = dlg.Exchange2010hostname;
            }
        }

        private void buttonTemplate1Office365HybridTest_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxTemplate1Office365HybridExchangeServer.Text))
            {
                MessageBox.Show("Please enter a valid Exchange server name");
                textBoxTemplate1Office365HybridExchangeServer.Focus();
                return;
            }
            StatusBarItem1.Content = "Checking remote Exchange server. please wait";
            string statusMessage = Utility.checkOpenExchange2010Runspace(textBoxTemplate1Office365HybridExchangeServer.Text);
            StatusBarItem1.Content = "Ready";
            MessageBox.Show(statusMessage);
        }

        private void buttonDCLookup_Click(object sender, RoutedEventArgs e)
        {
            ActiveDirectoryDCLookup lookup = new ActiveDirectoryDCLookup();
            lookup.TargetSystem = "Office";
            lookup.Owner = this;
            lookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();
        }

        /// <summary>
        /// Picks the directory sync server among the domain's computers (the sync server box).
        /// </summary>
        private void buttonTemplate1Office365DCLookup_Click(object sender, RoutedEventArgs e)
        {
            Office365SyncServerLookup lookup = new Office365SyncServerLookup();
            lookup.Owner = this;
            lookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            lookup.ShowDialog();
            if (lookup.SelectionConfirmed)
            {
                textBoxTemplate1Office365DC.Text = lookup.SelectedValue;
            }
        }

        /// <summary>
        /// Finds which sync tool the directory sync server runs (3 AD Connect, 2 Azure AD Sync,
        /// 1 DirSync); the template keeps the version with the server, and the hire starts the
        /// sync that way.
        /// </summary>
        private void buttonTemplate1Office365DCTest_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(textBoxTemplate1Office365DC.Text))
            {
                MessageBox.Show("Please enter a valid DirSync server name");
                textBoxTemplate1Office365DC.Focus();
                return;
            }
            StatusBarItem1.Content = "Checking DirSync server. please wait";
            try
            {
                int version = BelneZo.HireProcessorOffice365.TestSyncServer(textBoxTemplate1Office365DC.Text);
                // Only a positive version is kept; 0 or less leaves the previously found version
                // in place.
                if (version > 0)
                {
                    office365DirSyncVersion = version;
                    MessageBox.Show("Directory sync found on server: " + textBoxTemplate1Office365DC.Text);
                }
                else
                {
                    MessageBox.Show("No directory sync found on server: " + textBoxTemplate1Office365DC.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Reached after success, after no sync was found and after an exception, because the
            // catch does not rethrow.
            StatusBarItem1.Content = "Ready";
        }

        /// <summary>
        /// Shows the Office 365 tabs and user fields of the chosen mode (full provisioning, hybrid,
        /// license only); the tabs are cleared and added again on every change.
        /// </summary>
        private void comboBoxTemplate1Office365Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cleared first so tabs from the previous mode don't stay behind.
            this.tabControlUserConfigOffice365.Items.Clear();
            this.buttonTemplate1Office365Groups.Visibility = Visibility.Visible;
            // The selected items are compared as strings; anything other than "Full Provisioning"
            // takes the license-only path, with hybrid extras only for "Hybrid".
            bool hybrid = "Hybrid" == (string)this.comboBoxTemplate1Office365Mode.SelectedItem;
            if ("Full Provisioning" == (string)this.comboBoxTemplate1Office365Mode.SelectedItem)
            {
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msoluser);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolexchange);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolGroups);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolAssignLicense);
                this.tabControlUserConfigOffice365.SelectedItem = this.tabitem_msoluser;
            }
            else
            {
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolAssignLicense);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolDirSync);
                if (hybrid)
                {
                    this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolMailAttributes);
                }
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolGroups);
                this.tabitem_msolDirSync.Header = hybrid ? "Hybrid" : "Azure AD Connect Server";
                // Hidden rather than Collapsed, so the layout keeps its space when the hybrid
                // fields are not shown.
                Visibility h = hybrid ? Visibility.Visible : Visibility.Hidden;
                this.labelOffice365ExchangeHybridserver.Visibility = h;
                this.textBoxTemplate1Office365HybridExchangeServer.Visibility = h;
                this.labelOffice365ExchangeHybridDomainController.Visibility = h;
                this.textBoxTemplate1Office365HybridDomainController.Visibility = h;
                this.buttonDCLookup.Visibility = h;
                this.panelOffice365TestRemoteServer.Visibility = h;
                // License assignment is the first tab shown outside full provisioning.
                this.tabControlUserConfigOffice365.SelectedItem = this.tabitem_msolAssignLicense;
            }
            // The remote routing address and its format are used in hybrid mode only; other modes
            // clear it so no value from a hybrid setup carries over.
            Visibility r = hybrid ? Visibility.Visible : Visibility.Hidden;
            if (!hybrid)
            {
                this.textBoxTemplate1Office365RemoteRoutingAddress.Text = "";
            }
            this.textBoxTemplate1Office365RemoteRoutingAddress.Visibility = r;
            this.labelUserInfoOffice365RemoteAddress.Visibility = r;
            this.textBlockOffice36512.Visibility = r;
            this.textBoxTemplate1Office365RemoteRoutingAddressFormat.Visibility = r;
            this.buttonTemplate1Office365RemoteAddressLookup.Visibility = r;
            // The license UPN and the tab control are shown in every mode.
            this.textBoxTemplate1Office365LicenseUPN.Visibility = Visibility.Visible;
            this.labelOffice365Upn.Visibility = Visibility.Visible;
            this.tabControlUserConfigOffice365.Visibility = Visibility.Visible;
        }

        #endregion
    }
}
