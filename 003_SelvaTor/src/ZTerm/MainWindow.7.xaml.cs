using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using SelvaTor;

namespace ZTerm
{
    /// <summary>
    /// Handlers that MainWindow.g.cs wires to the menu, the template bar, the lookups and the
    /// system check boxes, and the template loader that fills the form.
    /// </summary>
    public partial class MainWindow : Window
    {
        private void comboBoxTemplateSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the window,
            // before the other controls exist.
            if (!this.IsInitialized)
            {
                return;
            }
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            // Null when the combo box is repopulated; the current fields are kept.
            if (template == null)
            {
                return;
            }
            AssemblyName appName = Assembly.GetExecutingAssembly().GetName();
            Title = appName.Name + " " + appName.Version + " |  " + template.Name;
            Clear_UI_Fields();

            populateGroups(template);

            // Each field reads the key MenuItem_ClickSaveConfiguration writes. A missing key gives
            // "" for text and the passed default for check boxes, so older templates still load.
            textBoxEnvironmentConfigADOU.Text = getTemplateItemStringValue(template, "EnvConfigADTermOU");
            textBoxEnvironmentConfigADPassword.Password = getTemplateItemPasswordValue(template, "EnvConfigADResetPassword");
            checkBoxDisableADaccount.IsChecked = getTemplateItemBooleanValue(template, "TasksADDisableADAccount", false);
            checkBoxResetActiveDirectoryPassword.IsChecked = getTemplateItemBooleanValue(template, "TasksADResetADPassword", false);
            checkBoxMoveUserstoTermedUsersOU.IsChecked = getTemplateItemBooleanValue(template, "TasksADMoveToTermedOU", false);
            checkBoxRemoveADGroupMembership.IsChecked = getTemplateItemBooleanValue(template, "TasksADRemoveGroups", false);
            checkBoxClearADManagerField.IsChecked = getTemplateItemBooleanValue(template, "TasksADClearManager", false);
            textBoxDescription.Text = getTemplateItemStringValue(template, "TasksADDescription");
            textBoxNotes.Text = getTemplateItemStringValue(template, "TasksADNotes");
            checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked = getTemplateItemBooleanValue(template, "TasksADRemoveAccount", false);
            comboBoxEnvironmentConfigExchangeVersion.SelectedItem = getTemplateItemStringValue(template, IdentConstants.EnvConfigExchangeServerVersion);
            textBoxEnvironmentConfigExchangeServer.Text = getTemplateItemStringValue(template, "EnvConfigExchange2010Server");
            // Resource mailboxes are stored as a count plus one key per entry with the index
            // appended, e.g. a count of 2 reads ResourceMailboxes0 and ResourceMailboxes1.
            int num = getTemplateItemIntValue(template, IdentConstants.ResourceMailboxesCount);
            for (int i = 0; i <= num - 1; i++)
            {
                comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(getTemplateItemStringValue(template, IdentConstants.ResourceMailboxes + i));
            }
            textBoxDistributionListOwnership.Text = getTemplateItemStringValue(template, "TasksExchangeChangeDLOwner");
            textBoxMeetingCancelationMessage.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010MeetingCancelationMessage);
            textBoxMoveMailboxTo.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010MoveMailboxTo);
            checkBoxDisableOutlookWebApp.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableOutlookWebApp, false);
            checkBoxDisableExchangeActiveSync.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableExchangeActiveSync, false);
            checkBoxDisableMAPI.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableMAPI, false);
            checkBoxDisablePOP3.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisablePOP3, false);
            checkBoxDisableIMAP4.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableIMAP4, false);
            textBoxTemplate1ExchangeCustomAttribute1.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute1);
            textBoxTemplate1ExchangeCustomAttribute2.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute2);
            textBoxTemplate1ExchangeCustomAttribute3.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute3);
            textBoxTemplate1ExchangeCustomAttribute4.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute4);
            textBoxTemplate1ExchangeCustomAttribute5.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute5);
            textBoxTemplate1ExchangeCustomAttribute6.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute6);
            textBoxTemplate1ExchangeCustomAttribute7.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute7);
            textBoxTemplate1ExchangeCustomAttribute8.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute8);
            textBoxTemplate1ExchangeCustomAttribute9.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute9);
            textBoxTemplate1ExchangeCustomAttribute10.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute10);
            textBoxTemplate1ExchangeCustomAttribute11.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute11);
            textBoxTemplate1ExchangeCustomAttribute12.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute12);
            textBoxTemplate1ExchangeCustomAttribute13.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute13);
            textBoxTemplate1ExchangeCustomAttribute14.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute14);
            textBoxTemplate1ExchangeCustomAttribute15.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute15);
            TextBoxExchangeUMPIN.Text = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeUMPIN);
            CheckBoxExchangeUMPINExpired.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010ExchangeUMPINExpired, false);
            checkBoxCopyProfilePathto.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskscheckBoxCopyProfilePathto, false);
            textBoxCopyProfilePathto.Text = getTemplateItemStringValue(template, IdentConstants.TaskstextBoxCopyProfilePathto);
            comboBoxTemplate1CustomScriptRunAt.SelectedItem = getTemplateItemStringValue(template, IdentConstants.TasksCustomScriptRunAt);
            textBoxExchangeSetOutofOfficeTo.Text = getTemplateItemStringValue(template, "TasksExchange2010SetOOO");
            checkBoxExchangeClearOutofOfficeMessage.IsChecked = getTemplateItemBooleanValue(template, "TasksExchange2010ClearOOO", false);
            checkBoxRemoveCalendarItems.IsChecked = getTemplateItemBooleanValue(template, "TasksExchange2010RemoveCalItems", false);
            checkBoxCancelMeetings.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010CancelMeetings, false);
            checkBoxForwardEmailToManager.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeForwardEmailtoADmanager", false);
            textBoxuserconfiggrantfullaccesspermissionto.Text = getTemplateItemStringValue(template, "TasksExchangeGrantFullAccessto");
            checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeGrantFullAccesstoADManager", false);
            checkBoxExchangeDisableMailbox.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeDisableMailbox", false);
            checkBoxExchangeExportMailboxToPST.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeExportToPST", false);
            checkBoxExchangeHideFromGlobalAddressList.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeHideFromGAL", false);
            checkBoxExchangeRemoveMobiblePhonePartership.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchangeRemoveMobiblePhonePartership, false);
            checkBoxExchangePerformaRemoteWipe.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksExchangePerformaRemoteWipe, false);
            textBoxEnvironmentConfigLyncServer.Text = getTemplateItemStringValue(template, "EnvConfigLyncLyncServer");
            checkBoxLyncDisableLyncAccount.IsChecked = getTemplateItemBooleanValue(template, "TasksLyncDisableLync", false);
            textBoxMoveHomeFolderTo.Text = getTemplateItemStringValue(template, "EnvConfigFileHomeFolerDestPath");
            textBoxEnvironmentConfigExchangePSTExportPath.Text = getTemplateItemStringValue(template, "EnvConfigFilePSTDestPath");
            checkBoxFileExportUserSettingsToXML.IsChecked = getTemplateItemBooleanValue(template, "EnvConfigFileExporttoxml", false);
            checkBoxFileMoveHomeFolder.IsChecked = getTemplateItemBooleanValue(template, "TasksFileMoveHomeFolder", false);
            checkBoxFileRunCustomScripts.IsChecked = getTemplateItemBooleanValue(template, "TasksFileRunCustomScript", false);
            textBoxTasksFileScriptPath.Text = getTemplateItemStringValue(template, "TasksFileCustomScriptPath");
            textBoxFileScriptArgument.Text = getTemplateItemStringValue(template, "TasksFileScriptArgument");
            radioButtonFileSamAccountName.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksScriptArgumentSAMACcount, false);
            radioButtonFileCustom.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TasksScriptArgumentCustom, false);
            textBoxEnvConfigOffice365UserID.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365UserID);
            textBoxEnvConfigOffice365Password.Password = getTemplateItemPasswordValue(template, IdentConstants.EnvConfigOffice365Password);
            textBoxEnvConfigOffice365UPNsuffix.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365UPNsuffix);
            textBoxEnvConfigOffice365AccountSkuId.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365AccountSkuId);
            textBoxTaskConfigOffice365ResetPassword.Password = getTemplateItemPasswordValue(template, IdentConstants.TaskConfigOffice365ResetPassword);
            checkBoxTaskConfigOffice365RemoveLicense.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveLicense, false);
            checkBoxTaskConfigOffice365RemoveUser.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveUser, false);
            checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365HideUserFromGAL, false);
            textBoxTaskConfigOffice365ChangeDLOwnerto.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365ChangeDLOwnerto);
            textBoxTaskConfigOffice365SetCustomAttribute5to.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365SetCustomAttribute);
            textBoxTaskConfigOffice365SetOOOto.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365SetOOOto);
            textBoxTaskConfigOffice365ForwardEmailTo.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365ForwardEmailTo);
            checkBoxTaskConfigOffice365ClearOOO.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365ClearOOO, false);
            checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveCalendarItems, false);
            textBoxTaskConfigOffice365GrantFullAccessPermissionTo.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365GrantFullAccessPermissionTo);
            textBoxSalesForce_AdminUserName.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigSalesForceAdminUser);
            PasswordBoxSalesForce_AdminPassword.Password = getTemplateItemPasswordValue(template, IdentConstants.EnvConfigSalesForceAdminPassword);
            // The save stores the security token as entered, so it is read back as plain text.
            textBoxSalesForce_AdminSecurityToken.Text = getTemplateItemStringValue(template, IdentConstants.EnvConfigSalesForceSecurityToken);
            checkBoxSalesForceDisableUser.IsChecked = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigSalesForceDisableUser, false);
            showOrHideItSystem();
        }

        /// <summary>
        /// A missing item gives 0; a stored value that is not an integer makes int.Parse throw.
        /// </summary>
        private int getTemplateItemIntValue(Template template, string p)
        {
            TemplateItem item = template.getTemplateItem(p);
            return (item != null && item.Value != null) ? int.Parse(item.Value.ToString()) : 0;
        }

        /// <summary>
        /// A missing item gives defvalue; bool.Parse accepts only "True" or "False" in any case.
        /// </summary>
        private bool? getTemplateItemBooleanValue(Template template, string p, bool defvalue)
        {
            TemplateItem item = template.getTemplateItem(p);
            return (item != null && item.Value != null) ? bool.Parse(item.Value.ToString()) : defvalue;
        }

        /// <summary>
        /// Passwords are saved through PasswordEncoder.EncryptWithByteArray and decoded here for
        /// display. Stored values of length 0 or 1 give "" without decoding.
        /// </summary>
        private string getTemplateItemPasswordValue(Template template, string p)
        {
            string encrypted = getTemplateItemStringValue(template, p);
            if (encrypted.Length > 1)
            {
                PasswordEncoder.PasswordEncoder encoder = new PasswordEncoder.PasswordEncoder();
                encoder.EncryptedPassword = encrypted;
                return encoder.DecryptWithByteArray();
            }
            return "";
        }

        /// <summary>
        /// A missing item gives "" rather than null.
        /// </summary>
        private string getTemplateItemStringValue(Template template, string p)
        {
            TemplateItem item = template.getTemplateItem(p);
            return (item != null && item.Value != null) ? item.Value.ToString() : "";
        }

        /// <summary>
        /// Shows or hides the tabs and the task check box of each IT system as the persisted
        /// settings say. The systems are added in a fixed order, the order the Remove_..._UI
        /// methods index.
        /// </summary>
        private void showOrHideItSystem()
        {
            tabControlEnvironmentConfig.Items.Clear();
            tabControlTasks.Items.Clear();
            wrapPanel1.Children.Clear();

            ZNCommonSettings settings = PersistSetting.getInstance().CommonSettings;

            if (settings.isITSystemEnabled(ITSystem.OnPremisesAD))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvActiveDirectory);
                tabControlTasks.Items.Add(tabItemTaskActiveDirectory);
                wrapPanel1.Children.Add(checkBoxADAccount);
            }
            if (settings.isITSystemEnabled(ITSystem.OnPremisesExchange))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvExchange);
                tabControlTasks.Items.Add(tabItemTaskExchange);
                wrapPanel1.Children.Add(checkBoxExchangeMailbox);
            }
            // The UM tab is toggled in place; Hidden keeps its layout space.
            tabItemExchangeUm.Visibility = settings.isITSystemEnabled(ITSystem.OnPremisesExchangeUM) ? Visibility.Visible : Visibility.Hidden;
            if (settings.isITSystemEnabled(ITSystem.OnPremisesLync2010))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvLync);
                tabControlTasks.Items.Add(tabItemTaskLync);
                wrapPanel1.Children.Add(checkBoxLyncAccount);
            }
            if (settings.isITSystemEnabled(ITSystem.OnPremiseFileOperations))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvFileOperation);
                tabControlTasks.Items.Add(tabItemTaskFileOPeration);
                wrapPanel1.Children.Add(checkBoxFileOperations);
            }
            if (settings.isITSystemEnabled(ITSystem.CloudOffice365))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvOffice365);
                tabControlTasks.Items.Add(tabItemTaskOffice365);
                wrapPanel1.Children.Add(checkBoxOffice365);
            }
            if (settings.isITSystemEnabled(ITSystem.CloudSalesForce))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvSalesForce);
                tabControlTasks.Items.Add(tabItemTaskSalesForce);
                wrapPanel1.Children.Add(checkBoxSalesForce);
            }
            // A single tab has no width of its own: a hidden filler tab keeps it visible.
            if (tabControlEnvironmentConfig.Items.Count == 1)
            {
                TabItem itemEmpty = new TabItem();
                itemEmpty.Visibility = Visibility.Hidden;
                tabControlEnvironmentConfig.Items.Add(itemEmpty);
            }
        }

        private void MenuItem_ClickExit(object sender, RoutedEventArgs e)
        {
            // Shuts down the whole application, not just this window.
            Application.Current.Shutdown();
        }

        private void MenuItem_ClickAbout(object sender, RoutedEventArgs e)
        {
            string aboutStr = "Visit us at www.vendor.example \n Support Bralafen Inc, like us on Facebook.\n \n THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS AND CONTRIBUTORS " +
                              "; AND ANY EXPRESS OR IMPLIED WARRANTIES, INCLUDING, " +
                              "BUT NOT LIMITED TO, THE IMPLIED WARRANTIES OF MERCHANTABILITY AND FITNESS FOR A PARTICULAR PURPOSE ARE " +
                              "DISCLAIMED. IN NO EVENT SHALL THE COPYRIGHT OWNER OR CONTRIBUTORS BE " +
                              "LIABLE FOR ANY DIRECT, INDIRECT, INCIDENTAL, SPECIAL, EXEMPLARY, OR " +
                              "CONSEQUENTIAL DAMAGES (INCLUDING, BUT NOT LIMITED TO, PROCUREMENT OF " +
                              "SUBSTITUTE GOODS OR SERVICES; LOSS OF USE, DATA, OR PROFITS; OR " +
                              "BUSINESS INTERRUPTION) HOWEVER CAUSED AND ON ANY THEORY OF LIABILITY, " +
                              "WHETHER IN CONTRACT, STRICT LIABILITY, OR TORT (INCLUDING NEGLIGENCE OR " +
                              "OTHERWISE) ARISING IN ANY WAY OUT OF THE USE OF THIS SOFTWARE, EVEN IF " +
                              "ADVISED OF THE POSSIBILITY OF SUCH DAMAGE.";
            MessageBox.Show(aboutStr, "About Bralafen Inc", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void MenuItem_Click_Support(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Please email support@vendor.example for bugs and feature requests", "Bralafen Support", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void checkBoxADAccount_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The only check is that the server name contains a dot; on failure the box is unticked.
        /// </summary>
        private void checkBoxLyncDisableLyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            if (!textBoxEnvironmentConfigLyncServer.Text.Contains("."))
            {
                MessageBox.Show("Lync server must be in FQDN format. Example: LyncFE01.corp.example", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxLyncDisableLyncAccount.IsChecked = false;
            }
        }

        /// <summary>
        /// The dialog is modal, so showOrHideItSystem applies what was chosen once it closes.
        /// </summary>
        private void MenuItemShowHideSystems_Click(object sender, RoutedEventArgs e)
        {
            ShowHideSystems show = new ShowHideSystems();
            show.Owner = this;
            show.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            show.ShowDialog();
            showOrHideItSystem();
        }

        /// <summary>
        /// Keeps the two tab controls in step by matching tab headers as text.
        /// </summary>
        private void tabControlEnvironmentConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem item = tabControlEnvironmentConfig.SelectedItem as TabItem;
            if (item != null)
            {
                foreach (var tabitem in tabControlTasks.Items)
                {
                    TabItem t = tabitem as TabItem;
                    if ((t != null) && (t.Header.ToString() == item.Header.ToString()))
                    {
                        tabControlTasks.SelectedItem = t;
                        return;
                    }
                }
            }
        }

        private void tabControlTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem item = tabControlTasks.SelectedItem as TabItem;
            if (item != null)
            {
                foreach (var tabitem in tabControlEnvironmentConfig.Items)
                {
                    TabItem t = tabitem as TabItem;
                    if ((t != null) && (t.Header.ToString() == item.Header.ToString()))
                    {
                        tabControlEnvironmentConfig.SelectedItem = t;
                        return;
                    }
                }
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            DialogBoxes.ActiveDirectorySamAccountNameLookup window = new DialogBoxes.ActiveDirectorySamAccountNameLookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        private void buttonActiveDirectoryOULookup_Click(object sender, RoutedEventArgs e)
        {
            DialogBoxes.ActiveDirectoryADOULookup window = new DialogBoxes.ActiveDirectoryADOULookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            DialogBoxes.Exchange2010serverLookup window = new DialogBoxes.Exchange2010serverLookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        private void buttonLync2010ServerLookup_Click(object sender, RoutedEventArgs e)
        {
            DialogBoxes.Lync2010FEServerLookup window = new DialogBoxes.Lync2010FEServerLookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        /// <summary>
        /// The Exchange lookups need a server name; an empty box stops with a prompt.
        /// </summary>
        private void buttonResourceMailboxLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                DialogBoxes.Exchange2010ResourceMailboxesLookup window = new DialogBoxes.Exchange2010ResourceMailboxesLookup();
                window.Owner = this;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog();
            }
        }

        private void buttonExchange2010ListOwnershipLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                DialogBoxes.Exchange2010ListOwnershipLookup window = new DialogBoxes.Exchange2010ListOwnershipLookup();
                window.Owner = this;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog();
            }
        }

        private void buttonExchange2010GrantFullAccessPermissionToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                DialogBoxes.Exchange2010GrantFullAccessPermissionToLookup window = new DialogBoxes.Exchange2010GrantFullAccessPermissionToLookup();
                window.Owner = this;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog();
            }
        }

        /// <summary>
        /// The forward-to Lookup button (its markup names no Click handler; the constructor wires it):
        /// lists the mailboxes of the Exchange server and fills the forward-to box.
        /// </summary>
        private void buttonExchange2010ForwardEmailToLookup_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name.");
            }
            else
            {
                DialogBoxes.Exchange2010ForwardEmailToLookup window = new DialogBoxes.Exchange2010ForwardEmailToLookup();
                window.Owner = this;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.ShowDialog();
            }
        }

        private void buttontextBoxMoveMailboxToLookup_Click(object sender, RoutedEventArgs e)
        {
            // The mailbox database picker needs an Exchange server name.
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
                return;
            }
            DialogBoxes.Exchange2010MailboxDatabaseLookup window = new DialogBoxes.Exchange2010MailboxDatabaseLookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        /// <summary>
        /// Each missing SalesForce credential adds its own line to one message; if any is empty
        /// the box is unticked.
        /// </summary>
        private void checkBoxSalesForce_Checked(object sender, RoutedEventArgs e)
        {
            bool st = true;
            string error = "Required fields for SalesForce User termination: \n \n ";
            if (textBoxSalesForce_AdminUserName.Text.Length < 1)
            {
                st = false;
                error += "\n - Environment Config > SalesForce > Admin Username";
            }
            if (PasswordBoxSalesForce_AdminPassword.Password.Length < 1)
            {
                st = false;
                error += "\n - Environment Config > SalesForce > Admin Password";
            }
            if (textBoxSalesForce_AdminSecurityToken.Text.Length < 1)
            {
                st = false;
                error += "\n - Environment Config > SalesForce > Security Token";
            }
            if (!st)
            {
                MessageBox.Show(error, "Bralafen Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxSalesForce.IsChecked = false;
            }
        }

        private void buttonSelectADGroups_Click(object sender, RoutedEventArgs e)
        {
            DialogBoxes.SelectADGroups dialogADGroup = new DialogBoxes.SelectADGroups();
            dialogADGroup.Owner = this;
            dialogADGroup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialogADGroup.ShowDialog();
        }

        private void checkBoxCopyProfilePathto_Checked(object sender, RoutedEventArgs e)
        {
            // The task stays unticked until a destination path has been entered.
            if (textBoxCopyProfilePathto.Text.Length < 1)
            {
                MessageBox.Show("Please configure profile destination path under Tasks > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxCopyProfilePathto.IsChecked = false;
            }
        }

        /// <summary>
        /// The new template starts empty and is saved at once; the name only has to be new.
        /// </summary>
        private void buttonTemplateAdd_Click(object sender, RoutedEventArgs e)
        {
            SimpleIputbox inputbox = new SimpleIputbox("");
            inputbox.setLabel("Enter name for the new template");
            inputbox.Owner = this;
            inputbox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            inputbox.ShowDialog();
            if (!inputbox.Confirmed)
            {
                return;
            }
            TemplateManager manager = TemplateManager.getInstance();
            if (manager.getTemplate(inputbox.Text) != null)
            {
                MessageBox.Show("Template: " + inputbox.Text + " already exists");
                return;
            }
            Template item = new Template(TemplateType.TERM);
            item.Name = inputbox.Text;
            manager.addNewTemplate(item);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = item;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateRename_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            SimpleIputbox inputbox = new SimpleIputbox("");
            inputbox.setLabel("Enter new name for template: " + template.Name);
            inputbox.Owner = this;
            inputbox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            inputbox.ShowDialog();
            if (!inputbox.Confirmed)
            {
                return;
            }
            // The same Template object is renamed in place, so the items it holds are kept.
            TemplateManager.getInstance().renameTemplate(template, inputbox.Text);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = template;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateRemove_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            // Only an explicit Yes deletes.
            if (MessageBox.Show("Are you sure to delete template: " + template.Name + "?", "Confirm", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }
            TemplateManager.getInstance().deleteTemplate(template.Name);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateDuplicate_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                MessageBox.Show("Please select a template first");
                return;
            }
            Template item = new Template(TemplateType.TERM);
            template.copyTo(item);
            TemplateManager manager = TemplateManager.getInstance();
            // The name is cut at the first "_copy" after position 0, then "_copy", "_copy1",
            // "_copy2" ... is tried until a free name is found.
            string baseName = template.Name.IndexOf("_copy") > 0 ? template.Name.Substring(0, template.Name.IndexOf("_copy")) : template.Name;
            string nextName = baseName + "_copy";
            int idx = 1;
            while (manager.getTemplate(nextName) != null)
            {
                nextName = baseName + "_copy" + idx;
                idx++;
            }
            item.Name = nextName;
            manager.addNewTemplate(item);
            Utility.populateTemplateCombobox(comboBoxTemplateSelection);
            comboBoxTemplateSelection.SelectedItem = item;
            PersistSetting.getInstance().SaveSetting();
        }

        private void buttonTemplateSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchTemplate search = new SearchTemplate();
            search.Owner = this;
            search.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            search.ShowDialog();
            // SelectedTemplate stays null when the search is closed without a choice.
            if (search.SelectedTemplate != null)
            {
                comboBoxTemplateSelection.SelectedItem = search.SelectedTemplate;
            }
        }
    }
}
