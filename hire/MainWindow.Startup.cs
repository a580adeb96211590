/*
 * Builds the main window for new-hire account provisioning. The constructor fills the static
 * choice lists, wires macro recomputation to the input text boxes and attaches cache stores to the
 * AD, Exchange and Lync managers. Window_Loaded then runs the license check and an optional
 * first-run configuration dialog, fills the remaining combo boxes and restores the template
 * selection. The template buttons create, rename, delete, duplicate and find templates through the
 * TemplateManager singleton, and each one that changes the list repopulates the template combo box
 * before saving settings through PersistSetting. Other handlers check required fields when the
 * SalesForce or Exchange UM options are ticked, and show or hide the Office 365 and Google
 * user-info controls depending on which IT systems are enabled.
 */
namespace SelvaTor
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using System.ComponentModel;
    using Microsoft.Win32;
    using System.Timers;
    using WebEx;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Singleton that receives the source values typed into the form and maps a text box name
        /// to its macro definition, as tb_TextChanged and editAccountMacro use it.
        /// </summary>
        private MacroManager macroManager = MacroManager.getInstance();
        private MacroProcessor macroProcessor = MacroProcessor.getInstance();
        private List<TemplateItem> CurrentTemplateValueList = new List<TemplateItem>();
        private List<TemplateItem> NewTemplateValueList = new List<TemplateItem>();
        private ObservableCollectionEx<CustomScript> _customScriptList = new ObservableCollectionEx<CustomScript>();
        private ObservableCollectionEx<KeyValuePair<string, string>> _customAttributeMap = new ObservableCollectionEx<KeyValuePair<string, string>>();
        private IList<string> progressEntries = new List<string>();
        /// <summary>
        /// The pattern matches text that is empty or only whitespace, and the rule carries the
        /// message shown for a required field.
        /// </summary>
        private RegexValidationRule regExValidRule = new RegexValidationRule() { Pattern = "^\\s*$", ErrorMessage = "Required Field" };

        /// <summary>
        /// The getter returns the same collection instance on every call, so bindings to this
        /// property see additions and removals made to the backing field.
        /// </summary>
        public ObservableCollectionEx<CustomScript> CustomScriptList
        {
            get { return _customScriptList; }
        }

        public ObservableCollectionEx<KeyValuePair<string, string>> CustomAttributeMap
        {
            get { return _customAttributeMap; }
        }

        public MainWindow()
        {
            // When the application has flagged that it should exit, the window closes before
            // InitializeComponent runs, so none of the controls, lists or handlers below are set
            // up.
            if (App.ShouldExit)
            {
                this.Close();
                return;
            }

            // This runs before InitializeComponent, so the controls are built after Office365 has
            // already been switched off in the shared settings.
            PersistSetting settingObj = PersistSetting.getInstance();
            settingObj.CommonSettings.setITSystemEnabled(ITSystem.Office365, false); // disable O365 in main window only
            InitializeComponent();
            // Every list below is filled after InitializeComponent because each one writes into
            // named controls that exist only once the XAML has loaded.
            initTimeZoneList();
            initLocaleList();
            initLanguageList();
            Utility.initCountryList(comboBoxTemplate1Country);
            initOffice365Modes(); // office365 modes (full/license only)
            initOffice365AzureEnv(null); // office365 environments (Azure, China ..etc)
            initCustomScripts();
            initNisComboBox();

            // Collects every input control under gridAllFields into a name-sorted map. Elements
            // that are not TextBoxes are ignored.
            IDictionary<string, FrameworkElement> pairs = new SortedList<string, FrameworkElement>();
            Utility.FindAllInputFields(gridAllFields, pairs);
            SortedSet<string> doNotConvert = new SortedSet<string>();
            doNotConvert.Add(this.textBoxTemplate1UPN.Name);
            doNotConvert.Add(this.textBoxTemplate1CN.Name);
            doNotConvert.Add(this.textBoxTemplate1EMail.Name);
            doNotConvert.Add(this.textBoxTemplate1Proxy.Name);
            doNotConvert.Add(this.textBoxTemplate1DisplayName.Name);
            doNotConvert.Add(this.textBoxTemplate1Office365DisplayName.Name);
            doNotConvert.Add(this.textBoxTemplate1Office365LicenseUPN.Name);
            doNotConvert.Add(this.textBoxTemplate1Office365RemoteRoutingAddress.Name);
            
            foreach (FrameworkElement e in pairs.Values)
            {
                if (e is TextBox)
                {
                    TextBox tb = (TextBox)e;
                    // The eight names in doNotConvert never get tb_TextChanged, so editing the
                    // UPN, CN, e-mail, proxy, display name or Office 365 boxes never starts a
                    // macro update; every other TextBox found does.
                    if (doNotConvert.Contains(tb.Name))
                    {
                        continue;
                    }
                    // for all input fields
                    tb.TextChanged += tb_TextChanged;
                }
            }
            // The worker is taken from the window resources, so it is the instance declared in
            // XAML and not one created in code.
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");

            // The domain cache store is attached only when a work domain is configured, and with a
            // blank domain this assignment is skipped; the Exchange and Lync stores below are
            // attached unconditionally.
            if (!string.IsNullOrWhiteSpace(AdDomainManager.getInstance().WorkDomain))
            {
                AdDomainManager.getInstance().DomainCacheStore = AdDomainCacheFile.getInstance();
            }

            AdExchangeManager.getInstance().ExchangeConfigStore = AdExchangeCacheFile.getInstance();
            BelneZo.AdLyncManager.getInstance().LyncDataStore = AdLyncCacheFile.getInstance();
        }

        private void initCustomScripts()
        {
            // The script timing choices are the start and end constants, in that order.
            this.comboScriptRunAt.Items.Add(IdentConstants.Run_At_Start);
            this.comboScriptRunAt.Items.Add(IdentConstants.Run_At_End);
            ITSystemInfoManager itSystemMgr = ITSystemInfoManager.getInstance();
            PersistSetting settingsObj = PersistSetting.getInstance();
            // AD is added first unconditionally, then each enabled system except ExchangeOnline
            // and Lync. Each entry is looked up as an ITSystemInfo object, so the combo box holds
            // info objects and not enum values.
            this.comboScriptItSystems.Items.Add(itSystemMgr.getITSystemInfo(ITSystem.AD));

            foreach (ITSystem it in settingsObj.CommonSettings.getEnabledSystems())
            {
                if (ITSystem.ExchangeOnline != it && ITSystem.Lync != it)
                {
                    ITSystemInfo info = itSystemMgr.getITSystemInfo(it);
                    this.comboScriptItSystems.Items.Add(info);
                }
            }
        }

        private void tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox)
            {
                // Nothing happens until macroExpansionStarted is set; before that, text changes
                // neither update macro values nor recompute fields.
                if (!macroExpansionStarted)
                {
                    return;
                }
                TextBox tb = (TextBox)sender;

                // The SAM account name box updates the samaccountname macro value directly and
                // returns without calling computeAllMacroFields. For example, typing " jdoe "
                // stores "jdoe".
                if (tb.Name.Equals(this.textBoxTemplate1SamAccountName.Name))
                {
                    macroManager.updateMacroValue("samaccountname", tb.Text.Trim());
                    return;
                }
                else
                {
                    // returns null for GLOBAL add macro captures
                    MacroDefinition md = macroManager.getMacroDefinitionByFieldName(tb.Name);
                    // Any other box registers its trimmed text as a source value for the macro
                    // tied to its name. A box with no macro definition skips only that step and
                    // still reaches computeAllMacroFields below.
                    if (md != null)
                    {
                        macroManager.addMacroSourceValue(md.Name, tb.Text.Trim());
                    }
                }
                computeAllMacroFields();
            }
        }

        private void initWebEx(string sessionTypes)
        {
            CacheItem ci = CacheManager.getInstance().getCacheItem(IdentConstants.CACHE_WEBEX_MEETING_TYPES);
            // WebEx session types are loaded only when the cache holds an entry; the sessionTypes
            // argument is then passed on to fill the combo box. Without an entry, the combo box is
            // left as it was.
            if (ci != null)
            {
                webexSessionTypes = HireDataWebEx.parseWebExSessionTypes(ci.getValue());
                LoadWebExSessionTypesInComboBox(sessionTypes);
            }

            //Bind text boxes to persist settings, if initially it was empty and the cache failed to populate this value, still bind 
            txtDomainName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            // UpdateTarget runs whether or not the cache had an entry. It re-reads the domain,
            // site and WebEx id boxes from their binding sources.
            txtSiteId.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtWebExId.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }
        private void initOffice365AzureEnv(Object param)
        {
            // add any Office 365 US Government and China endpoints that are supported
            LoggerSimple.LogInfo("Diag: Start to init Office365 Environment");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureChinaCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureGermanyCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("USGovernment");
            // AzureCloud is preselected from the four names. Below, a missing OAuth identity
            // counts the same as one without admin consent, so the not-done message shows in both
            // cases.
            comboBoxTemplate1Office365AzureEnvironment.SelectedItem = "AzureCloud";
            
            // show note about admin consent auth if it is null
            if (PersistSetting.getInstance().CommonSettings.OauthIdentity == null || PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent == false)
                textBlockAdminConsent.Text = "Admin consent is not done. Click this button to obtain admin consent.";
            else
                textBlockAdminConsent.Text = "Admin consent has been authorized.";

            checkBoxCloudOnly.IsChecked = PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment;

            // Cloud-only mode forces the Office 365 account checkbox on. When cloud-only is off,
            // that checkbox is left as it is and not cleared.
            if ((bool)checkBoxCloudOnly.IsChecked)
            {
                checkBoxTemplate1CreateOffice365Account.IsChecked = true;
            }
        }
        private void initOffice365Modes()
        {
            // The modes are plain strings and Full Provisioning is preselected, so any comparison
            // against SelectedItem has to use these exact texts.
            this.comboBoxTemplate1Office365Mode.Items.Add("Full Provisioning");
            this.comboBoxTemplate1Office365Mode.Items.Add("License Only");
            this.comboBoxTemplate1Office365Mode.Items.Add("Hybrid");
            this.comboBoxTemplate1Office365Mode.SelectedItem = "Full Provisioning";
        }
        

        private void initLanguageList()
        {
            // Only the keys of languageMap are added, in the order the map enumerates them.
            foreach (string lang in LanguageList.languageMap.Keys)
            {
                this.comboBoxSalesForce_Language.Items.Add(lang);
            }
        }

        private void initLocaleList()
        {
            // Only the keys of localeMap are added, in the order the map enumerates them.
            foreach (string locale in LocaleList.localeMap.Keys)
            {
                this.comboBoxSalesForce_Locale.Items.Add(locale);
            }
        }

        private void initTimeZoneList()
        {
            //Initilalize WebEx TimeZones
            List<string> webExTimeZones = WebExTimeZoneList.getAllTimeZones();
            // Fills the WebEx zones from WebExTimeZoneList, then preselects one entry by its exact
            // text. If that text is not among the items, WPF leaves the selection empty.
            foreach (string webExTimeZone in webExTimeZones)
            {
                this.comboBoxWebExe_TimeZone.Items.Add(webExTimeZone);
            }
            this.comboBoxWebExe_TimeZone.SelectedItem = "GMT-08:00, Pacific (San Francisco)";



            //Initialize Sales Force Timezones
            foreach (string timeZone in TimeZoneList.timeZones)
            {
                // SalesForce zones are added with no default selection.
                this.comboBoxSalesForce_TimeZone.Items.Add(timeZone);
            }

        }


        private void initTemplates()
        {
            // Repopulates the template combo box. The persisted CurrentTemplateName is looked up
            // and selected only when it is not blank.
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);

            if (!string.IsNullOrWhiteSpace(PersistSetting.getInstance().CurrentTemplateName))
            {
                Template t = TemplateManager.getInstance().getTemplate(PersistSetting.getInstance().CurrentTemplateName);
                this.comboBoxTemplateSelection.SelectedItem = t;
            }
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The license check is awaited before anything else, so the first-run dialog and all
            // the list filling below run only after it completes.
            await LicenseChecker.ExecuteLicenseChecker(this);

            // On first run, the Configuration dialog is shown modally, so the combo boxes below
            // are filled only after it has been closed.
            if (PersistSetting.getInstance().IsFirstRun)
            {
                Configuration config = new Configuration();
                config.Owner = this;
                config.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                config.ShowDialog();
            }
            this.comboBoxTemplate1ExchangeVersion.Items.Add(IdentConstants.Exchange_2007);
            this.comboBoxTemplate1ExchangeVersion.Items.Add(IdentConstants.Exchange_2010_2013);

            this.comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_FirstLastName);
            this.comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_EmailAddress);
            this.comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_UserPrincipalName);
            this.comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_SamAccountName);
            this.comboBoxTemplate1LyncSipAddressType.Items.Add(IdentConstants.Lync_SIP_Address_type_Custom);

            this.comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_AudioVideo_DIsabled);
            this.comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_PC_To_PC_only);
            this.comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_Enterprise_Voice);
            this.comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_Remote_Call_Control);
            this.comboBoxTemplate1LyncTelephony.Items.Add(IdentConstants.Lync_Telephony_Remote_Call_Control_Only);

            // Drive letters D: through Z: give 23 entries. Each one is added to both the home
            // folder and RDP home folder drive combo boxes, and A to C are not offered.
            for (char driveLetter = 'D'; driveLetter <= 'Z'; ++driveLetter)
            {
                string letter = string.Format("{0}:", driveLetter);
                this.comboBoxTemplate1HomeFolderDrive.Items.Add(letter);
                this.comboBoxTemplate1AdUserRdpHomeFolderDrive.Items.Add(letter);
            }
            this.ComboBoxUMSMSNotificationOption.Items.Add("None");
            this.ComboBoxUMSMSNotificationOption.Items.Add("VoiceMailAndMissedCalls");
            this.ComboBoxUMSMSNotificationOption.Items.Add("VoiceMail");
            
            this.comboBoxTemplate1HomeFolderPermission.Items.Add(IdentConstants.Permission_Modify_Access);
            this.comboBoxTemplate1HomeFolderPermission.Items.Add(IdentConstants.Permission_Full_Access);

            this.comboBoxTemplate1ProfilePermission.Items.Add(IdentConstants.Permission_Modify_Access);
            this.comboBoxTemplate1ProfilePermission.Items.Add(IdentConstants.Permission_Full_Access);

            Utility.initCountryList(comboBoxTemplate1Office365LicenseonlyUsageLocation);

            // The alias format items are plain strings, which is what lets the SalesForce checkbox
            // handler compare SelectedItem through a string cast.
            this.comboBoxSalesForce_AliasFormat.Items.Add(IdentConstants.SalesForce_AliasFormat_Custom);
            this.comboBoxSalesForce_AliasFormat.Items.Add(IdentConstants.SalesForce_AliasFormat_Use_SamAccountName);

            // Template selection happens only after all combo boxes are filled. IT system
            // visibility and UI customization are applied after that.
            initTemplates();
            showOrHideItSystem();
            customizeUiItems();

            //If app is just registered, open browser for admin consent
            Object o = System.Windows.Application.Current.Properties["AdminConsent"];
            // Admin consent starts only when the application property holds true. The OAuth click
            // handler is then called directly, with the string adminConsent as sender and no event
            // args.
            if (o != null && (Boolean)o == true)
            {
                MessageBox.Show("A browser window will be opened for admin consent. Please sign in to Azure AD using an admin account and grant Bralafen access to your domain data");
                buttonTemplate1Office365OAuth_Click("adminConsent", null);
            }
        }

        private void checkBoxTemplate1CreateSalesForceAccount_Checked(object sender, RoutedEventArgs e)
        {
            // Every check below treats a null Text or Password as filled, and only an empty string
            // fails. Each failure sets isValid to false and appends one path line to the message.
            Boolean isValid = true;

            // Main Message
            string message = "Required fields for SalesForce User creation: \n \n ";

            // If LastName is empty, inform the user
            if (this.textBoxTemplate1LastName.Text != null && this.textBoxTemplate1LastName.Text.Length < 1)
            {
                // The first check has no leading newline because the heading already ends with
                // one. For example, with last name and profile both empty, the warning shows the
                // heading, then "- User Information > Last Name", then a new line with the Profile
                // path.
                isValid = false;
                message = message + "- User Information > Last Name";
            }


            // If  SalesForce UserName
            if (this.textBoxSalesForce_AdminUserName.Text != null && this.textBoxSalesForce_AdminUserName.Text.Length < 1)
            {
                isValid = false;
                message = message + "\n - Environment Config > SalesForce > Admin Username";
            }

            // If Pwd is empty, inform the user
            if (this.PasswordBoxSalesForce_AdminPassword.Password != null && this.PasswordBoxSalesForce_AdminPassword.Password.Length < 1)
            {
                isValid = false;
                message = message + "\n - Environment Config > SalesForce > Admin Password";
            }

            // Security Tolken is empty, inform the user
            if (this.textBoxSalesForce_AdminSecurityToken.Text != null && this.textBoxSalesForce_AdminSecurityToken.Text.Length < 1)
            {
                isValid = false;
                message = message + "\n - Environment Config > SalesForce > Security Token";
            }


            // SalesForce Profile Name is empty, inform the user
            if (this.textBoxSalesForce_Profile.Text != null && this.textBoxSalesForce_Profile.Text.Length < 1)
            {
                isValid = false;
                message = message + "\n - User Config > SalesForce > SalesForce Tab2 > Profile";
            }


            // SalesForce Email is empty, inform the user
            if (this.textBoxSalesForce_Email.Text != null && this.textBoxSalesForce_Email.Text.Length < 1)
            {
                isValid = false;
                message = message + "\n - User Config > SalesForce > SalesForce Tab1 > Email";
            }

            // SalesForce Username is empty, inform the user
            if (this.textBoxSalesForce_Username.Text != null && this.textBoxSalesForce_Username.Text.Length < 1)
            {
                isValid = false;
                message = message + "\n - User Config > SalesForce > SalesForce Tab1 > Username";
            }


            // SalesForce Community Nickname if Selected format is 'Custom' and the field is empty, inform the user
            if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null
                && this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString() == "System.Windows.Controls.ComboBoxItem: Custom"
                && this.textBoxSalesForce_CommunityNickname.Text != null
                && this.textBoxSalesForce_CommunityNickname.Text.Length < 1)
            {
                // The nickname format combo holds ComboBoxItem objects, whose ToString gives the
                // type name, a colon and the content, so this text matches the item whose content
                // is Custom. The nickname is required only in that case.
                isValid = false;
                message = message + "\n - User Config > SalesForce > SalesForce Tab1 > Community Nickname";
            }

            // SalesForce Alias if Selected format is 'Custom' and the field is empty, inform the user
            if (this.comboBoxSalesForce_AliasFormat.SelectedItem != null
                && (string)this.comboBoxSalesForce_AliasFormat.SelectedItem == IdentConstants.SalesForce_AliasFormat_Custom
                && this.textBoxSalesForce_Alias.Text != null
                && this.textBoxSalesForce_Alias.Text.Length < 1)
            {
                // The alias is required only when the Custom alias format string is selected;
                // these items are strings added in Window_Loaded.
                isValid = false;
                message = message + "\n - User Config > SalesForce > SalesForce Tab1 > Alias";
            }


            // Any failure shows one warning listing all the missing fields, then clears the
            // checkbox, so the SalesForce option does not stay checked after this handler.
            if (isValid == false)
            {
                MessageBox.Show(message, "Bralafen Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.checkBoxTemplate1CreateSalesForceAccount.IsChecked = false;
            }
        }

        private void checkBoxTemplate1CreateWebExAccount_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Creates an empty HIRE template named after the text typed in the template combo box.
            // If a template with that name already exists, a new template is still created, under
            // the name from getNewTemplateName.
            TemplateManager tm = TemplateManager.getInstance();
            Template t = new Template(TemplateType.HIRE);
            if (tm.getTemplate(this.comboBoxTemplateSelection.Text) == null)
            {
                t.Name = this.comboBoxTemplateSelection.Text;
            }
            else
            {
                t.Name = tm.getNewTemplateName();
            }
            tm.addNewTemplate(t);

            // The combo box is repopulated before the new template is selected, so the item is
            // present to select. Settings are saved after the list change.
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = t;

            PersistSetting.getInstance().SaveSetting();
        }

        /// template button add
        private void buttonTemplateAdd_Click(object sender, RoutedEventArgs e)
        {
            // Prompts for a name, and cancelling returns with no change. A name already used by an
            // existing template is rejected with a message; otherwise an empty HIRE template is
            // added, selected and settings are saved.
            SimpleIputbox dialog = new SimpleIputbox("");
            dialog.setLabel("Enter name for the new template");
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            if (!dialog.Confirmed)
            {
                return;
            }
            TemplateManager tm = TemplateManager.getInstance();
            if (tm.getTemplate(dialog.Text) != null)
            {
                MessageBox.Show("Template: " + dialog.Text + " already exists");
                return;
            }
            Template t = new Template(TemplateType.HIRE);
            t.Name = dialog.Text;
            tm.addNewTemplate(t);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = t;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateRename_Click(object sender, RoutedEventArgs e)
        {
            Template t = (Template)comboBoxTemplateSelection.SelectedItem;
            if (t == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            // The dialog is prefilled with the current name.
            SimpleIputbox dialog = new SimpleIputbox(t.Name);
            dialog.setLabel("Enter new name for template: " + t.Name);
            dialog.Owner = this;
            dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialog.ShowDialog();
            if (!dialog.Confirmed)
            {
                return;
            }
            Template existing = TemplateManager.getInstance().getTemplate(dialog.Text);
            // The reference comparison lets the rename go ahead when the name found belongs to
            // this same template, such as when the text is left unchanged. Only a different
            // template with that name blocks it.
            if (existing != null && existing != t)
            {
                MessageBox.Show("Template: " + dialog.Text + " already exists");
                return;
            }
            // After renaming, t is selected again in the repopulated list.
            TemplateManager.getInstance().renameTemplate(t, dialog.Text);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = t;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateRemove_Click(object sender, RoutedEventArgs e)
        {
            Template t = (Template)comboBoxTemplateSelection.SelectedItem;
            if (t == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            MessageBoxResult confirmation = MessageBox.Show("Are you sure to delete template: " + t.Name + "?", "Confirm", MessageBoxButton.YesNo);
            // Any answer other than Yes returns without deleting.
            if (confirmation != MessageBoxResult.Yes)
            {
                return;
            }
            TemplateManager.getInstance().deleteTemplate(t.Name);
            // After deletion the list is repopulated without choosing a new selection.
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateDuplicate_Click(object sender, RoutedEventArgs e)
        {
            Template current = (Template)comboBoxTemplateSelection.SelectedItem;
            if (current == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            Template newTemplate = new Template(TemplateType.HIRE);
            // The new template receives the selected template's contents through copyTo before it
            // is given a name.
            current.copyTo(newTemplate);
            TemplateManager tm = TemplateManager.getInstance();

            int i = 1;
            string baseName;
            // An existing _copy suffix is stripped so that duplicates of a copy share the original
            // base. IndexOf must be above 0, so a name that starts with _copy keeps its full text
            // as the base.
            if (current.Name.IndexOf(@"_copy") > 0)
            {
                baseName = current.Name.Substring(0, current.Name.IndexOf(@"_copy"));
            }
            else
            {
                baseName = current.Name;
            }
            string newname = baseName + @"_copy";
            // The unnumbered name is tried first and the counter starts at 1. For example,
            // Sales_copy1 gives the base Sales; if Sales_copy exists, the loop tries Sales_copy1,
            // then Sales_copy2, and takes the first free name.
            while (tm.getTemplate(newname) != null)
            {
                newname = baseName + @"_copy" + i;
                i++;
            }
            newTemplate.Name = newname;
            tm.addNewTemplate(newTemplate);

            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = newTemplate;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchTemplate searchWindow = new SearchTemplate();
            searchWindow.Owner = this;
            searchWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            searchWindow.ShowDialog();
            // The selection changes only when the search window returns a template; closing it
            // without choosing leaves the current selection in place.
            if (searchWindow.SelectedTemplate != null)
            {
                comboBoxTemplateSelection.SelectedItem = searchWindow.SelectedTemplate;
            }
        }

        private void buttonFormatHelp_Click(object s, RoutedEventArgs e)
        {
            // Shows the macro syntax for username formats: plain fields, the first or last n
            // characters (a negative count takes from the end), and upper, lower or title case.
            Utility.showHelp("Username Format Variables",
@"First Name => %firstname%
Last Name => %lastname% 
Middle Initials => %initials%
First Initial => %firstinitial% 
Last Initial => %lastinitial%
 
 SamAccountName => %samaccountname%
Display Name => %displayname%
 
First n characters of first name =>%firstname[n]% 
Last n characters of first name =>%firstname[-n]% 
First n characters of last name =>%lastname[n]% 
Last n characters of last name =>%lastname[-n]% 
 
For all UPPERCASE =>%lastname(upper)% 
For all lowercase =>%lastname(lower)% 
For Titlecase =>%lastname(title)% 
");
        }

        private void buttonHomeFolderFormatHelp_Click(object s, RoutedEventArgs e)
        {
            // Same variable list as the username format help, shown under a home folder title.
            Utility.showHelp("Home Folder Format Variables",
@"First Name => %firstname%
Last Name => %lastname% 
Middle Initials => %initials%
First Initial => %firstinitial% 
Last Initial => %lastinitial%
 
 SamAccountName => %samaccountname%
Display Name => %displayname%
 
First n characters of first name =>%firstname[n]% 
Last n characters of first name =>%firstname[-n]% 
First n characters of last name =>%lastname[n]% 
Last n characters of last name =>%lastname[-n]% 
 
For all UPPERCASE =>%lastname(upper)% 
For all lowercase =>%lastname(lower)% 
For Titlecase =>%lastname(title)% 
");
        }

        private void buttonEx2k7Help_Click(object s, RoutedEventArgs e)
        {
            Utility.showHelp("Exchange 2007", "Ensure Exchange 2007 Management Shell is Installed on this computer");
        }

        private void buttonEx2k7ExampleHelp_Click(object s, RoutedEventArgs e)
        {
            Utility.showHelp("Exchange 2007 mailbox database", "example: EX01\\SG1\\DB1");
        }


        private void MenuItem_ClickAddTemplate(object sender, RoutedEventArgs e)
        {
            // The menu entries reuse the button handlers with null arguments; neither handler
            // reads sender or e.
            buttonTemplateAdd_Click(null, null);
        }
        private void MenuItem_ClickDeleteTemplate(object sender, RoutedEventArgs e)
        {
            buttonTemplateRemove_Click(null, null);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The desktop HTTP server is shut down first on every close. IsDataChange runs only
            // when a template is loaded.
            DesktopHTTPServer.getInstance().ShutDownHttpServer();

            if (CurrentTemplate != null)
            {
                IsDataChange();
            }
        }

        private void CheckBoxExchangeUMEnabled_Checked(object sender, RoutedEventArgs e)
        {
            // The policy text must not be exactly empty; a value of only whitespace passes this
            // check. On failure the checkbox is cleared after the warning.
            if (this.TextBoxUMMailboxPolicy.Text == "")
            {
                MessageBox.Show("Exchange UM Mailbox Policy missing. This is required for Exchange UM.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.CheckBoxExchangeUMEnabled.IsChecked = false;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Starts a process for the link's absolute URI and marks the event handled, so the
            // hyperlink does not go on to navigate by itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        
        private void MenuItem_ClickLogSetting(object s, RoutedEventArgs e)
        {
            LogSetting logSetting = new LogSetting();
            logSetting.Owner = this;
            logSetting.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            logSetting.ShowDialog();
        }

        private void buttonUserAccountFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1UserAccountFormat);
        }
        private void editAccountMacro(TextBox tb)
        {
            // Opens the format editor for the macro defined for the given box's name; the four
            // lookup buttons each pass their own format box.
            MacroFormatWindow win = new MacroFormatWindow(macroManager.getMacroDefinitionByFieldName(tb.Name));
            win.Owner = this;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            win.ShowDialog();
            // The chosen format is written back only when the user confirms. Setting Text raises
            // TextChanged, so if this box was wired in the constructor, tb_TextChanged runs with
            // the new format.
            if (win.Confirmed)
            {
                tb.Text = win.SelectedFormat;
            }
        }

        private void buttonUserAccountDisplayFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1DisplayNameFormat);
        }

        private void buttonUserAccountCNFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1UserCNformat);
        }

        private void buttonUserAccountUPNFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            editAccountMacro(this.textBoxTemplate1UserUPNformat);
        }

        // added for Office 365
        private void showHideOffice365UserInfo()
        {
            // With AzureAD disabled, the remote routing address and license UPN boxes and their
            // labels are hidden, and Hidden keeps their layout space. With AzureAD enabled,
            // visibility is left to the Office 365 mode selection handler, which is called with
            // null arguments.
            if (!PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.AzureAD))
            {
                textBoxTemplate1Office365RemoteRoutingAddress.Visibility = Visibility.Hidden;
                textBoxTemplate1Office365LicenseUPN.Visibility = Visibility.Hidden;
                labelUserInfoOffice365RemoteAddress.Visibility = Visibility.Hidden;
                labelOffice365Upn.Visibility = Visibility.Hidden;
            }
            else
            {
                this.comboBoxTemplate1Office365Mode_SelectionChanged(null, null);
            }

        }

        // added for Google userinfo
        private void showHideGoogleUserInfo()
        {
            // One visibility value is applied to all six Google text box and label pairs: Visible
            // when Google is enabled, Hidden otherwise.
            Visibility v = PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.Google) ? Visibility.Visible : Visibility.Hidden;

            textBoxTemplate1GoogleTitle.Visibility =  v;
            labelUserInfoGoogleTitle.Visibility =  v;
            textBoxTemplate1GoogleEmployeeId.Visibility = v;
            labelUserInfoGoogleEmployeeId.Visibility = v;
            textBoxTemplate1GoogleHomeAddress.Visibility =  v;
            labelUserInfoGoogleHomeAddress.Visibility = v;
            textBoxTemplate1GoogleCustomAttributes.Visibility = v;
            labelUserInfoGoogleCustomAttributes.Visibility = v;
            textBoxTemplate1GoogleEmailAlias.Visibility = v;
            labelUserInfoGoogleEmailAlias.Visibility = v;
            textBoxTemplate1GooglePrimaryEmail.Visibility = v;
            labelUserInfoGooglePrimaryEmail.Visibility = v;
        }

    }
}
