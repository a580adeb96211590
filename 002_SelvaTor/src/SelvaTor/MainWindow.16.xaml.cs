/*
 * Sets up the main provisioning window and handles its template controls and per-service option
 * controls. The constructor turns the AD system off in the shared settings and fills the option
 * lists. It also hooks each TextBox found in gridAllFields, minus a fixed set, to tb_TextChanged,
 * which feeds typed values into macroManager and recomputes the other fields. Last, it attaches
 * cache stores to the domain, Exchange and Lync managers. Window_Loaded runs after construction:
 * it awaits the license check, then fills the remaining lists, loads templates and applies
 * visibility. The template buttons change TemplateManager, rebuild comboBoxTemplateSelection,
 * reselect and save; the Office 365 mode handler rebuilds that tab set for the chosen mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using BelneZo;
using WebEx;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// tb_TextChanged writes typed values into macroManager, and editAccountMacro reads macro
        /// definitions from it; this file does not call macroProcessor.
        /// </summary>
        MacroManager macroManager = MacroManager.getInstance();
        MacroProcessor macroProcessor = MacroProcessor.getInstance();

        private List<TemplateItem> CurrentTemplateValueList = new List<TemplateItem>();
        private List<TemplateItem> NewTemplateValueList = new List<TemplateItem>();

        /// <summary>
        /// The property has only a getter, so callers and bindings can change the items but can
        /// never swap the collection object itself.
        /// </summary>
        private ObservableCollectionEx<CustomScript> _customScriptList = new ObservableCollectionEx<CustomScript>();
        public ObservableCollectionEx<CustomScript> CustomScriptList => _customScriptList;

        private ObservableCollectionEx<KeyValuePair<string, string>> _customAttributeMap = new ObservableCollectionEx<KeyValuePair<string, string>>();
        public ObservableCollectionEx<KeyValuePair<string, string>> CustomAttributeMap => _customAttributeMap;

        IList<string> progressEntries = new List<string>();

        /// <summary>
        /// The pattern matches text that is empty or only whitespace, for example "" or "   ", and
        /// is paired with the required-field message.
        /// </summary>
        RegexValidationRule regExValidRule = new RegexValidationRule()
        {
            Pattern = @"^\s*$",
            ErrorMessage = "Required Field"
        };

        public MainWindow()
        {
            // Returning here skips InitializeComponent and every call below it. Those calls all
            // touch named controls, so none of them may run on this exit path.
            if (App.ShouldExit)
            {
                // close the main window
                Close();
                // return without doing anything in the constructor
                return;
            }
            //################### START AD ########################
            // Override Any Settings First
            PersistSetting persistSetting = PersistSetting.getInstance();
            // AD is switched off before anything reads the enabled systems, so initCustomScripts
            // later in this constructor sees the setting after the change.
            persistSetting.CommonSettings.setITSystemEnabled(ITSystem.AD, false);
            // InitializeComponent creates the named controls, so every init call that follows must
            // come after it.
            InitializeComponent();
            //################### END AD ########################

            initTimeZoneList();
            initLocaleList();
            initLanguageList();
            // This fills the user-info country box; the Office 365 usage-location country box is
            // filled later, in Window_Loaded.
            Utility.initCountryList(this.comboBoxTemplate1Country);
            initOffice365Modes();
            initOffice365AzureEnv(null);
            initCustomScripts();
            initNisComboBox();
            

            // The SortedList is keyed by string, so the loop below visits controls in key order
            // and can never hold one key twice.
            IDictionary<string, FrameworkElement> fieldMap = new SortedList<string, FrameworkElement>();
            
            Utility.FindAllInputFields(gridAllFields, fieldMap);

            // Text changes in these boxes are not routed to tb_TextChanged. Filling or editing
            // them therefore neither feeds macroManager nor triggers computeAllMacroFields.
            SortedSet<string> skippedFields = new SortedSet<string>();
            skippedFields.Add(this.textBoxTemplate1UPN.Name);
            skippedFields.Add(this.textBoxTemplate1CN.Name);
            skippedFields.Add(this.textBoxTemplate1EMail.Name);
            skippedFields.Add(this.textBoxTemplate1Proxy.Name);
            skippedFields.Add(this.textBoxTemplate1DisplayName.Name);
            skippedFields.Add(this.textBoxTemplate1Office365DisplayName.Name);
            skippedFields.Add(this.textBoxTemplate1Office365LicenseUPN.Name);
            skippedFields.Add(this.textBoxTemplate1Office365RemoteRoutingAddress.Name);

            // Only TextBox controls get the handler; any other control type in fieldMap is left
            // unhooked.
            foreach (var fieldControl in fieldMap.Values)
            {
                if (fieldControl is TextBox)
                {
                    TextBox textbox = (TextBox)fieldControl;

                    if (skippedFields.Contains(textbox.Name))
                    {
                        continue;
                    }

                    // The handler does nothing until macroExpansionStarted is true, so subscribing
                    // here has no effect during start-up.
                    textbox.TextChanged += tb_TextChanged;
                }
            }

            // FindResource throws if no resource with the key "backgroundWorker" exists, so the
            // window's resources must define it.
            this.backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
            
            // The domain cache store is attached only when a work domain is set; the Exchange and
            // Lync stores below are attached in every case.
            if (!String.IsNullOrWhiteSpace(AdDomainManager.getInstance().WorkDomain))
            {
                AdDomainManager.getInstance().DomainCacheStore = AdDomainCacheFile.getInstance();
            }

            AdExchangeManager.getInstance().ExchangeConfigStore = AdExchangeCacheFile.getInstance();
            AdLyncManager.getInstance().LyncDataStore = AdLyncCacheFile.getInstance();
        }

        /// <summary>
        /// Fills the two script combo boxes. The run-at box gets the start and end choices. The
        /// system box gets GENERIC first, then each enabled system in the order getEnabledSystems
        /// returns them.
        /// </summary>
        private void initCustomScripts()
        {
            this.comboScriptRunAt.Items.Add(IdentConstants.Run_At_Start);
            this.comboScriptRunAt.Items.Add(IdentConstants.Run_At_End);

            ITSystemInfoManager itSystemMgr = ITSystemInfoManager.getInstance();
            PersistSetting persistSetting = PersistSetting.getInstance();

            this.comboScriptItSystems.Items.Add(itSystemMgr.getITSystemInfo(ITSystem.GENERIC));

            foreach (ITSystem id in persistSetting.CommonSettings.getEnabledSystems())
            {
                // GOOGLE and AZURE are never offered as script targets, even when they are
                // enabled.
                if (ITSystem.GOOGLE == id || ITSystem.AZURE == id) { continue; }

                ITSystemInfo itsys = itSystemMgr.getITSystemInfo(id);
                this.comboScriptItSystems.Items.Add(itsys);
            }
        }

        private void tb_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Input is ignored until macroExpansionStarted is set, so text loaded into the boxes
            // before that point changes no macros.
            if (sender is TextBox && this.macroExpansionStarted)
            {
                TextBox tb = (TextBox)sender;

                // The SamAccountName box sets the "samaccountname" macro value directly and
                // returns without recomputing the other fields.
                if (tb.Name.Equals(textBoxTemplate1SamAccountName.Name))
                {
                    this.macroManager.updateMacroValue("samaccountname", tb.Text.Trim());
                    return;
                }

                // A box with no mapped macro definition stores nothing, but the recompute below
                // still runs.
                MacroDefinition macro = this.macroManager.getMacroDefinitionByFieldName(tb.Name);

                if (null !=  macro)
                {
                    // The text is trimmed first, so typing "  Smith " stores "Smith" as the source
                    // value.
                    this.macroManager.addMacroSourceValue(macro.Name, tb.Text.Trim());
                }

                this.computeAllMacroFields(); // re-compute other fields based on input change
            }
        }

        /// <summary>
        /// WebEx meeting init
        /// </summary>
        private void initWebEx(String sessionTypes)
        {
            // The session-type list comes only from the cache; if there is no cache entry, the
            // combo box is not loaded and sessionTypes goes unused.
            CacheItem sessionTypeCache = CacheManager.getInstance().getCacheItem(IdentConstants.CACHE_WEBEX_MEETING_TYPES);

            if (null != sessionTypeCache)
            {
                webexSessionTypes = WebEx.HireDataWebEx.parseWebExSessionTypes(sessionTypeCache.getValue());
                this.LoadWebExSessionTypesInComboBox(sessionTypes);
            }

            // UpdateTarget makes each of the three boxes read its value again from its binding
            // source, so they show current data even if the source raised no change notice.
            this.txtDomainName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            this.txtSiteId.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            this.txtWebExId.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        private void initOffice365AzureEnv(object param)
        {
            // Fills the four cloud environment names and selects "AzureCloud", then sets the
            // admin-consent text and the cloud-only check box from saved settings.
            LoggerSimple.LogInfo("Diag: Start to init Office365 Environment");
            
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureChinaCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("AzureGermanyCloud");
            comboBoxTemplate1Office365AzureEnvironment.Items.Add("USGovernment");
            comboBoxTemplate1Office365AzureEnvironment.SelectedItem = "AzureCloud";
           
            // A missing OauthIdentity counts as "not consented"; the || stops before reading
            // AdminConsent when the identity is null.
            if (  PersistSetting.getInstance().CommonSettings.OauthIdentity == null ||
                !PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
            {
                this.textBlockAdminConsent.Text = "Admin consent is not done. Click this button to obtain admin consent.";
            }
            else
            {
                this.textBlockAdminConsent.Text = "Admin consent has been authorized.";
            }

            // When cloud-only is saved as true, Office 365 account creation is forced on. When it
            // is false, that check box is left as it was.
            this.checkBoxCloudOnly.IsChecked  = PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment;
            if (this.checkBoxCloudOnly.IsChecked.GetValueOrDefault())
            {
                this.checkBoxTemplate1CreateOffice365Account.IsChecked = true;
            }
        }

        private void initOffice365Modes()
        {
            // These labels must match the literals compared in
            // comboBoxTemplate1Office365Mode_SelectionChanged exactly; any other text there falls
            // into its last branch.
            this.comboBoxTemplate1Office365Mode.Items.Add("Full Provisioning");
            this.comboBoxTemplate1Office365Mode.Items.Add("License Only");
            this.comboBoxTemplate1Office365Mode.Items.Add("Hybrid");

            comboBoxTemplate1Office365Mode.SelectedItem = "Full Provisioning";
        }


        private void initLanguageList()
        {
            // Items appear in the key order of LanguageList.languageMap.
            foreach (String lang in LanguageList.languageMap.Keys)
            {
                this.comboBoxSalesForce_Language.Items.Add(lang);
            }
        }

        private void initLocaleList()
        {
            // Items appear in the key order of LocaleList.localeMap.
            foreach (String lang in LocaleList.localeMap.Keys)
            {
                this.comboBoxSalesForce_Locale.Items.Add(lang);
            }
        }

        private void initTimeZoneList()
        {
            foreach (String timezone in WebExTimeZoneList.getAllTimeZones())
            {
                this.comboBoxWebExe_TimeZone.Items.Add(timezone);
            }

            // If getAllTimeZones yields no string equal to this literal, WPF ignores the
            // assignment and the WebEx time zone box keeps no selection.
            this.comboBoxWebExe_TimeZone.SelectedItem = "GMT-08:00, Pacific (San Francisco)";

            foreach (String timezone in TimeZoneList.timeZones)
            {
                this.comboBoxSalesForce_TimeZone.Items.Add(timezone);
            }

        }


        private void initTemplates()
        {
            // The combo box is rebuilt first, so the Template looked up below is matched against
            // the freshly added items.
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);

            if (!string.IsNullOrWhiteSpace(PersistSetting.getInstance().CurrentTemplateName))
            {
                // If no template has the saved name, getTemplate's result is assigned as is, and a
                // null clears the selection.
                Template myTemplate = TemplateManager.getInstance().getTemplate(PersistSetting.getInstance().CurrentTemplateName);
                this.comboBoxTemplateSelection.SelectedItem = myTemplate;
            }
        }

        /// <summary>
        /// The license check is awaited before any list is filled, so the controls below stay empty
        /// until it finishes.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await LicenseChecker.ExecuteLicenseChecker(this);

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

            // The loop runs from 'D' to 'Z', giving 23 entries, "D:" through "Z:", in both drive
            // boxes.
            for (char i = 'D'; i <= 'Z'; i++)
            {
                string item = string.Format("{0}:", i);
                this.comboBoxTemplate1HomeFolderDrive.Items.Add(item);
                this.comboBoxTemplate1AdUserRdpHomeFolderDrive.Items.Add(item);
                
            }
            this.ComboBoxUMSMSNotificationOption.Items.Add("None");
            this.ComboBoxUMSMSNotificationOption.Items.Add("VoiceMailAndMissedCalls");
            this.ComboBoxUMSMSNotificationOption.Items.Add("VoiceMail");

            

            this.comboBoxTemplate1HomeFolderPermission.Items.Add(IdentConstants.Permission_Modify_Access);
            this.comboBoxTemplate1HomeFolderPermission.Items.Add(IdentConstants.Permission_Full_Access);

            this.comboBoxTemplate1ProfilePermission.Items.Add(IdentConstants.Permission_Modify_Access);
            this.comboBoxTemplate1ProfilePermission.Items.Add(IdentConstants.Permission_Full_Access);
            
            // This is a second country box, separate from the one filled in the constructor.
            Utility.initCountryList(this.comboBoxTemplate1Office365LicenseonlyUsageLocation);

            // Items here are plain strings, which lets the SalesForce check handler cast
            // SelectedItem to String.
            this.comboBoxSalesForce_AliasFormat.Items.Add(IdentConstants.SalesForce_AliasFormat_Custom);
            this.comboBoxSalesForce_AliasFormat.Items.Add(IdentConstants.SalesForce_AliasFormat_Use_SamAccountName);

            // initTemplates runs only after all the option lists above are filled, and the
            // visibility and customization steps follow it.
            initTemplates();
            showOrHideItSystem();
            this.customizeUiItems();
            // The flag is read from Application.Current.Properties. The (bool) cast throws if a
            // non-bool value is stored under "AdminConsent".
            object adminConsent = Application.Current.Properties["AdminConsent"];
            if (adminConsent != null && (bool)adminConsent)
            {
                System.Windows.MessageBox.Show("A browser window will be opened for admin consent. Please sign in to Azure AD using an admin account and grant Bralafen access to your domain data");
                // The OAuth click handler is called directly, with the string "adminConsent" as
                // the sender and no event arguments.
                buttonTemplate1Office365OAuth_Click("adminConsent", null);
            }
        }

        /// <summary>
        /// Checks the fields SalesForce user creation needs. If any are empty, it shows one warning
        /// that lists all of them and clears the check box again.
        /// </summary>
        private void checkBoxTemplate1CreateSalesForceAccount_Checked(object sender, RoutedEventArgs e)
        {
            Boolean allMandatoryFilledIn = true;
            String requiredFieldsMessage = "Required fields for SalesForce User creation: \n \n ";

            // Each check requires non-null text of length 0, so whitespace-only text counts as
            // filled in.
            if (this.textBoxTemplate1LastName.Text != null && this.textBoxTemplate1LastName.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                // The first entry has no leading "\n"; every later entry starts on a new line.
                requiredFieldsMessage += "- User Information > Last Name";
            }

            if (this.textBoxSalesForce_AdminUserName.Text != null && this.textBoxSalesForce_AdminUserName.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - Environment Config > SalesForce > Admin Username";
            }

            if (this.PasswordBoxSalesForce_AdminPassword.Password != null && this.PasswordBoxSalesForce_AdminPassword.Password.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - Environment Config > SalesForce > Admin Password";
            }

            if (this.textBoxSalesForce_AdminSecurityToken.Text != null && this.textBoxSalesForce_AdminSecurityToken.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - Environment Config > SalesForce > Security Token";
            }

            if (this.textBoxSalesForce_Profile.Text != null && this.textBoxSalesForce_Profile.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - User Config > SalesForce > SalesForce Tab2 > Profile";
            }

            if (this.textBoxSalesForce_Email.Text != null && this.textBoxSalesForce_Email.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - User Config > SalesForce > SalesForce Tab1 > Email";
            }

            if (this.textBoxSalesForce_Username.Text != null && this.textBoxSalesForce_Username.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - User Config > SalesForce > SalesForce Tab1 > Username";
            }

            // ComboBoxItem.ToString gives the type name, ": " and the content, so this matches
            // only when a ComboBoxItem whose content is "Custom" is selected.
            if (this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem != null && this.comboBoxSalesForce_CommunityNicknameFormat.SelectedItem.ToString() == "System.Windows.Controls.ComboBoxItem: Custom" && this.textBoxSalesForce_CommunityNickname.Text != null && this.textBoxSalesForce_CommunityNickname.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - User Config > SalesForce > SalesForce Tab1 > Community Nickname";
            }

            // The alias is required only when the custom alias format is selected.
            if (this.comboBoxSalesForce_AliasFormat.SelectedItem != null && (String)this.comboBoxSalesForce_AliasFormat.SelectedItem == IdentConstants.SalesForce_AliasFormat_Custom && this.textBoxSalesForce_Alias.Text != null && this.textBoxSalesForce_Alias.Text.Length < 1)
            {
                allMandatoryFilledIn = false;
                requiredFieldsMessage += "\n - User Config > SalesForce > SalesForce Tab1 > Alias";
            }

            if (!allMandatoryFilledIn)
            {
                MessageBox.Show(requiredFieldsMessage, "Bralafen Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Clearing IsChecked raises Unchecked, not Checked, so this handler does not run
                // again.
                this.checkBoxTemplate1CreateSalesForceAccount.IsChecked = false;
            }

        }

        private void checkBoxTemplate1CreateWebExAccount_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Uses the combo box text as the new template's name when no template has that name.
        /// Otherwise it takes a generated name from getNewTemplateName. Either way it adds the
        /// template, rebuilds the list, selects it and saves.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            TemplateManager tMgr = TemplateManager.getInstance();
            Template template = new Template(TemplateType.AD_Who);
            if (null == tMgr.getTemplate(this.comboBoxTemplateSelection.Text))
            {
                template.Name = this.comboBoxTemplateSelection.Text;
            }
            else
            {
                template.Name = tMgr.getNewTemplateName();
            }

            tMgr.addNewTemplate(template);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            this.comboBoxTemplateSelection.SelectedItem = template;
            PersistSetting.getInstance().SaveSetting();
        }

        /// <summary>
        /// Prompts for a name in a modal dialog. A cancelled dialog or a name that already exists
        /// stops the method before anything is added.
        /// </summary>
        private void buttonTemplateAdd_Click(object sender, RoutedEventArgs e)
        {

            SimpleIputbox ibox = new SimpleIputbox("");
            ibox.setLabel("Enter name for the new template");
            ibox.Owner = this;
            ibox.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            ibox.ShowDialog();
            if (!ibox.Confirmed)
            {
                return;
            }


            TemplateManager tMgr = TemplateManager.getInstance();
            if (null != tMgr.getTemplate(ibox.Text))
            {
                MessageBox.Show("Template: " + ibox.Text + " already exists");
                return;
            }

            Template template = new Template(TemplateType.AD_Who);
            template.Name = ibox.Text;
            tMgr.addNewTemplate(template);
            Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
            this.comboBoxTemplateSelection.SelectedItem = template;
            PersistSetting.getInstance().SaveSetting();
        }


        private void buttonTemplateRename_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if SelectedItem is anything other than a Template or null.
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;

            if (null == template)
            {
                MessageBox.Show("Please select a template first");
                return;
            }

            SimpleIputbox ibox = new SimpleIputbox(template.Name);
            ibox.setLabel("Enter new name for template: " + template.Name);
            ibox.Owner = this;
            ibox.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            ibox.ShowDialog();
            if (!ibox.Confirmed)
            {
                return;
            }

            TemplateManager tMgr = TemplateManager.getInstance();
            tMgr.renameTemplate(template, ibox.Text);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            // The same Template object is reselected after the rebuild, so the renamed entry stays
            // selected.
            this.comboBoxTemplateSelection.SelectedItem = template;
            PersistSetting.getInstance().SaveSetting();
        }

        /// <summary>
        /// Deletes the selected template by name after a Yes answer, then rebuilds the list without
        /// selecting anything.
        /// </summary>
        private void buttonTemplateRemove_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (null == template)
            {
                MessageBox.Show("Please select a template first");
                return;
            }

            MessageBoxResult result = MessageBox.Show("Are you sure to delete template: " + template.Name + "?", "Confirm", MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            TemplateManager.getInstance().deleteTemplate(template.Name);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            PersistSetting.getInstance().SaveSetting();
        }


        /// <summary>
        /// Copies the selected template under a free name built from its base name. For example,
        /// "Sales" becomes "Sales_copy"; if that is taken it tries "Sales_copy1", then
        /// "Sales_copy2", and so on. Duplicating "Sales_copy3" starts again from the base "Sales".
        /// </summary>
        private void buttonTemplateDuplicate_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)this.comboBoxTemplateSelection.SelectedItem;
            if (null != template)
            {
                Template newTemplate = new Template(TemplateType.AD_Who);
                template.copyTo(newTemplate);

                TemplateManager tMgr = TemplateManager.getInstance();

                int n = 1;
                String baseName;

                // The index must be above 0, so a name that begins with "_copy" is kept whole as
                // its own base name.
                if (template.Name.IndexOf("_copy") > 0)
                {
                    baseName = template.Name.Substring(0, template.Name.IndexOf("_copy"));
                }
                else
                {
                    baseName = template.Name;
                }
                String newName = baseName + "_copy";

                // On the first pass n is 1, so the first numbered try is "_copy1"; n then rises by
                // one for each name already in use.
                while (null != tMgr.getTemplate(newName))
                {
                    newName = (baseName + "_copy") + n.ToString();
                    n++;
                }

                newTemplate.Name = newName;
                tMgr.addNewTemplate(newTemplate);
                Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
                this.comboBoxTemplateSelection.SelectedItem = newTemplate;
                PersistSetting.getInstance().SaveSetting();
            }
            else
            {
                MessageBox.Show("Please select a template first");
            }
        }




        /// <summary>
        /// Opens the search dialog modally and selects its result, if there is one; otherwise the
        /// current selection is left alone.
        /// </summary>
        private void buttonTemplateSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchTemplate dlg = new SearchTemplate();
            dlg.Owner = this;
            dlg.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dlg.ShowDialog();
            if (null != dlg.SelectedTemplate)
            {
                comboBoxTemplateSelection.SelectedItem = dlg.SelectedTemplate;
            }
        }



        private void buttonFormatHelp_Click(object sender, RoutedEventArgs e)
        {
            // The variable list shown here is the same one the home-folder help shows.
            Utility.showHelp("Username Format Variables",
                "First Name => %firstname%\r\n" +
                "Last Name => %lastname% \r\n" +
                "Middle Initials => %initials%\r\n" +
                "First Initial => %firstinitial% \r\n" +
                "Last Initial => %lastinitial%\r\n" +
                " \r\n" +
                " SamAccountName => %samaccountname%\r\n" +
                "Display Name => %displayname%\r\n" +
                " \r\n" +
                "First n characters of first name =>%firstname[n]% \r\n" +
                "Last n characters of first name =>%firstname[-n]% \r\n" +
                "First n characters of last name =>%lastname[n]% \r\n" +
                "Last n characters of last name =>%lastname[-n]% \r\n" +
                " \r\n" +
                "For all UPPERCASE =>%lastname(upper)% \r\n" +
                "For all lowercase =>%lastname(lower)% \r\n" +
                "For Titlecase =>%lastname(title)% \r\n"
            );
        }

        private void buttonHomeFolderFormatHelp_Click(object sender, RoutedEventArgs e)
        {
            Utility.showHelp("Home Folder Format Variables",
                "First Name => %firstname%\r\n" +
                "Last Name => %lastname% \r\n" +
                "Middle Initials => %initials%\r\n" +
                "First Initial => %firstinitial% \r\n" +
                "Last Initial => %lastinitial%\r\n" +
                " \r\n" +
                " SamAccountName => %samaccountname%\r\n" +
                "Display Name => %displayname%\r\n" +
                " \r\n" +
                "First n characters of first name =>%firstname[n]% \r\n" +
                "Last n characters of first name =>%firstname[-n]% \r\n" +
                "First n characters of last name =>%lastname[n]% \r\n" +
                "Last n characters of last name =>%lastname[-n]% \r\n" +
                " \r\n" +
                "For all UPPERCASE =>%lastname(upper)% \r\n" +
                "For all lowercase =>%lastname(lower)% \r\n" +
                "For Titlecase =>%lastname(title)% \r\n"
            );
        }

        private void buttonEx2k7Help_Click(object sender, RoutedEventArgs e)
        {
            Utility.showHelp("Exchange 2007", "Ensure Exchange 2007 Management Shell is Installed on this computer");
        }

        private void buttonEx2k7ExampleHelp_Click(object sender, RoutedEventArgs e)
        {
            Utility.showHelp("Exchange 2007 mailbox database", "example: EX01\\SG1\\DB1");
        }

        private void MenuItem_ClickAddTemplate(object sender, RoutedEventArgs e)
        {
            // The handler ignores its sender and event arguments, so nulls are enough here.
            buttonTemplateAdd_Click(null, null);
        }

        private void MenuItem_ClickDeleteTemplate(object sender, RoutedEventArgs e)
        {
            buttonTemplateRemove_Click(null, null);
        }



        /// <summary>
        /// Shuts the HTTP server down first, then runs IsDataChange only if a template is current.
        /// The event arguments are not passed on, so this handler never cancels the close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {

            DesktopHTTPServer.getInstance().ShutDownHttpServer();

            if (this.CurrentTemplate != null)
            {
                this.IsDataChange();
            }

        }


        private void CheckBoxExchangeUMEnabled_Checked(object sender, RoutedEventArgs e)
        {
            // Only an exactly empty policy is rejected; whitespace-only text passes. A rejected
            // check clears the check box again.
            if (this.TextBoxUMMailboxPolicy.Text == "")
            {
                MessageBox.Show("Exchange UM Mailbox Policy missing. This is required for Exchange UM.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.CheckBoxExchangeUMEnabled.IsChecked = false;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link's absolute URI is handed to Process.Start. Setting Handled stops the event
            // from routing any further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void MenuItem_ClickLogSetting(object sender, RoutedEventArgs e)
        {
            LogSetting settingWindow = new LogSetting();
            settingWindow.Owner = this;
            settingWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            settingWindow.ShowDialog();
        }

        private void buttonUserAccountFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            this.editAccountMacro(this.textBoxTemplate1UserAccountFormat);
        }

        /// <summary>
        /// Opens the format dialog with the macro definition mapped to this box's name, which may
        /// be null. On confirm, it writes the chosen format into the box. If that box is among the
        /// hooked fields, this raises tb_TextChanged.
        /// </summary>
        private void editAccountMacro(TextBox tb)
        {
            MacroFormatWindow win = new MacroFormatWindow(this.macroManager.getMacroDefinitionByFieldName(tb.Name));
            win.Owner = this;
            win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            win.ShowDialog();

            if (win.Confirmed)
            {
                tb.Text = win.SelectedFormat;
            }
        }

        private void buttonUserAccountDisplayFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            this.editAccountMacro(this.textBoxTemplate1DisplayNameFormat);
        }

        private void buttonUserAccountCNFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            this.editAccountMacro(this.textBoxTemplate1UserCNformat);
        }

        private void buttonUserAccountUPNFormatLookup_Click(object sender, RoutedEventArgs e)
        {
            this.editAccountMacro(this.textBoxTemplate1UserUPNformat);
        }

        /// <summary>
        /// When Office 365 is off, it hides the routing-address and license-UPN boxes and their
        /// labels. Otherwise it lets the mode handler set them for the selected mode.
        /// </summary>
        private void showHideOffice365UserInfo()
        {
            if (!PersistSetting.getInstance().CommonSettings.isITSystemEnabled(ITSystem.OFFICE365))
            {
                this.textBoxTemplate1Office365RemoteRoutingAddress.Visibility = Visibility.Hidden;
                this.textBoxTemplate1Office365LicenseUPN.Visibility = Visibility.Hidden;
                this.labelUserInfoOffice365RemoteAddress.Visibility = Visibility.Hidden;
                this.labelOffice365Upn.Visibility = Visibility.Hidden;
            }
            else
            {
                this.comboBoxTemplate1Office365Mode_SelectionChanged(null, null);
            }

        }

        /// <summary>
        /// Rebuilds the Office 365 tabs for the selected mode. Full Provisioning adds four tabs and
        /// selects the user tab. Hybrid adds four tabs, shows the hybrid server controls and labels
        /// the sync tab "Hybrid". Any other value, including null, adds three tabs and labels the
        /// sync tab "Azure AD Connect Server".
        /// </summary>
        private void comboBoxTemplate1Office365Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The tab set is cleared first, so each call adds its tabs to an empty control and
            // never doubles them.
            this.tabControlUserConfigOffice365.Items.Clear();
            // Both sides are typed as string, so == compares text, not references.
            if ("Full Provisioning" == (string)this.comboBoxTemplate1Office365Mode.SelectedItem)
            {
                this.buttonTemplate1Office365Groups.Visibility = System.Windows.Visibility.Visible;
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msoluser);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolexchange);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolGroups);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolAssignLicense);
                this.tabControlUserConfigOffice365.SelectedItem = this.tabitem_msoluser;
                // The routing address is cleared as well as hidden in non-hybrid modes, so no
                // stale value remains in the box.
                this.textBoxTemplate1Office365RemoteRoutingAddress.Text = "";
                this.textBoxTemplate1Office365RemoteRoutingAddress.Visibility = System.Windows.Visibility.Hidden;
                this.textBoxTemplate1Office365LicenseUPN.Visibility = System.Windows.Visibility.Visible;
                this.labelUserInfoOffice365RemoteAddress.Visibility = System.Windows.Visibility.Hidden;
                this.labelOffice365Upn.Visibility = System.Windows.Visibility.Visible;
                this.textBlockOffice36512.Visibility = System.Windows.Visibility.Hidden;
                this.textBoxTemplate1Office365RemoteRoutingAddressFormat.Visibility = System.Windows.Visibility.Hidden;
                this.buttonTemplate1Office365RemoteAddressLookup.Visibility = System.Windows.Visibility.Hidden;
            }
            else if ("Hybrid" == (string)this.comboBoxTemplate1Office365Mode.SelectedItem)
            {
                this.buttonTemplate1Office365Groups.Visibility = System.Windows.Visibility.Visible;
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolAssignLicense);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolDirSync);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolMailAttributes);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolGroups);
                this.tabitem_msolDirSync.Header = "Hybrid";
                this.labelOffice365ExchangeHybridserver.Visibility = System.Windows.Visibility.Visible;
                this.textBoxTemplate1Office365HybridExchangeServer.Visibility = System.Windows.Visibility.Visible;
                this.labelOffice365ExchangeHybridDomainController.Visibility = System.Windows.Visibility.Visible;
                this.textBoxTemplate1Office365HybridDomainController.Visibility = System.Windows.Visibility.Visible;
                this.buttonDCLookup.Visibility = System.Windows.Visibility.Visible;
                this.panelOffice365TestRemoteServer.Visibility = System.Windows.Visibility.Visible;
                this.tabControlUserConfigOffice365.SelectedItem = this.tabitem_msolAssignLicense;
                this.textBoxTemplate1Office365RemoteRoutingAddress.Visibility = System.Windows.Visibility.Visible;
                this.textBoxTemplate1Office365LicenseUPN.Visibility = System.Windows.Visibility.Visible;
                this.labelUserInfoOffice365RemoteAddress.Visibility = System.Windows.Visibility.Visible;
                this.labelOffice365Upn.Visibility = System.Windows.Visibility.Visible;
                this.textBlockOffice36512.Visibility = System.Windows.Visibility.Visible;
                this.textBoxTemplate1Office365RemoteRoutingAddressFormat.Visibility = System.Windows.Visibility.Visible;
                this.buttonTemplate1Office365RemoteAddressLookup.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.buttonTemplate1Office365Groups.Visibility = System.Windows.Visibility.Visible;
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolAssignLicense);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolDirSync);
                this.tabControlUserConfigOffice365.Items.Add(this.tabitem_msolGroups);
                this.tabitem_msolDirSync.Header = "Azure AD Connect Server";
                this.labelOffice365ExchangeHybridserver.Visibility = System.Windows.Visibility.Hidden;
                this.textBoxTemplate1Office365HybridExchangeServer.Visibility = System.Windows.Visibility.Hidden;
                this.labelOffice365ExchangeHybridDomainController.Visibility = System.Windows.Visibility.Hidden;
                this.textBoxTemplate1Office365HybridDomainController.Visibility = System.Windows.Visibility.Hidden;
                this.buttonDCLookup.Visibility = System.Windows.Visibility.Hidden;
                this.panelOffice365TestRemoteServer.Visibility = System.Windows.Visibility.Hidden;
                this.tabControlUserConfigOffice365.SelectedItem = this.tabitem_msolAssignLicense;
                this.textBoxTemplate1Office365RemoteRoutingAddress.Text = "";
                this.textBoxTemplate1Office365RemoteRoutingAddress.Visibility = System.Windows.Visibility.Hidden;
                this.textBoxTemplate1Office365LicenseUPN.Visibility = System.Windows.Visibility.Visible;
                this.labelUserInfoOffice365RemoteAddress.Visibility = System.Windows.Visibility.Hidden;
                this.labelOffice365Upn.Visibility = System.Windows.Visibility.Visible;
                this.textBlockOffice36512.Visibility = System.Windows.Visibility.Hidden;
                this.textBoxTemplate1Office365RemoteRoutingAddressFormat.Visibility = System.Windows.Visibility.Hidden;
                this.buttonTemplate1Office365RemoteAddressLookup.Visibility = System.Windows.Visibility.Hidden;
            }
            // The tab control is made visible after every mode choice.
            this.tabControlUserConfigOffice365.Visibility = Visibility.Visible;
        }

        
    }
}
