/*
 * Drives the main window's template workflow, its menus and its lookup buttons. Choosing a
 * template in the selection combo box runs a handler that clears the form and then copies each
 * stored template item into its control. It does this through small typed readers that fall back
 * to empty text, zero or a given default when a key is absent. The add, rename, duplicate and
 * remove buttons change the shared template manager, rebuild the combo box and save settings;
 * setting the combo box selection afterward reruns the load handler. Paired tab handlers keep the
 * environment and task tabs on the same header, and the lookup buttons open modal dialogs owned by
 * this window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SelvaTor;
using System.Reflection;


namespace ZTerm
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Fills every template-driven control from the selected template. The form is cleared
        /// first so no value from the previous template survives, then groups are loaded, then the
        /// individual fields. Keys are either literal strings or IdentConstants members. A key
        /// missing from the template yields an empty string, false or zero from the readers below,
        /// so that control simply shows its empty state. The method ends by applying the system
        /// visibility rules.
        /// </summary>
        private void comboBoxTemplateSelection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // WPF can raise SelectionChanged while the XAML is still loading, before the other
            // named controls are assigned; returning here keeps the handler from touching them too
            // early.
            if (!this.IsInitialized)
            {
                return;
            }
            PersistSetting setting = PersistSetting.getInstance();
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;

            // The selection becomes null when the combo box is emptied or rebuilt without a
            // selection. There is nothing to load then, and the form keeps its current contents.
            if (template == null)
            {
                return;
            }
            AssemblyName appName = Assembly.GetExecutingAssembly().GetName();
            // The title is the assembly name and version followed by the template name, so the
            // title bar shows which template is being edited.
            Title = appName.Name +" "+ appName.Version +" |  " +template.Name;
            /* Clear all fields */
            Clear_UI_Fields();
            /* loads all data from template into UI */

            populateGroups(template);

            textBoxEnvironmentConfigADOU.Text                		= getTemplateItemStringValue(template, "EnvConfigADTermOU");
            // Stored passwords go through getTemplateItemPasswordValue, which decodes them before
            // they reach the password box; plain text fields use getTemplateItemStringValue.
            textBoxEnvironmentConfigADPassword.Password      		= getTemplateItemPasswordValue(template, "EnvConfigADResetPassword"); 
            checkBoxDisableADaccount.IsChecked               		= getTemplateItemBooleanValue(template, "TasksADDisableADAccount", false);
            checkBoxResetActiveDirectoryPassword.IsChecked   		= getTemplateItemBooleanValue(template, "TasksADResetADPassword", false);
            checkBoxMoveUserstoTermedUsersOU.IsChecked       		= getTemplateItemBooleanValue(template, "TasksADMoveToTermedOU", false); 
            checkBoxRemoveADGroupMembership.IsChecked        		= getTemplateItemBooleanValue(template, "TasksADRemoveGroups", false);
            checkBoxClearADManagerField.IsChecked            		= getTemplateItemBooleanValue(template, "TasksADClearManager", false);
            textBoxDescription.Text                          		= getTemplateItemStringValue(template, "TasksADDescription");
            textBoxNotes.Text                                		= getTemplateItemStringValue(template, "TasksADNotes");
            checkBoxUserConfigRemoveActiveDirectoryAccount.IsChecked = getTemplateItemBooleanValue(template, "TasksADRemoveAccount", false);
            comboBoxEnvironmentConfigExchangeVersion.SelectedItem	  = getTemplateItemStringValue(template, IdentConstants.EnvConfigExchangeServerVersion);

            textBoxEnvironmentConfigExchangeServer.Text      		= getTemplateItemStringValue(template, "EnvConfigExchange2010Server");
            // The resource mailbox list is stored as a count plus one item per index. A count of 3
            // reads the key ResourceMailboxes followed by 0, then 1, then 2, and appends each
            // value in that order. A missing count reads as 0 and adds nothing, while a
            // non-numeric count makes int.Parse throw.
            int num = getTemplateItemIntValue(template, IdentConstants.ResourceMailboxesCount );
            if (num > 0)
            {
                // i runs from 0 to num - 1 inclusive, the same range as i < num.
                for (int i = 0; i <= num-1; i++)
                {
                    string mbox = getTemplateItemStringValue(template, IdentConstants.ResourceMailboxes + i );
                    // Entries are appended to whatever the combo box already holds rather than
                    // replacing its items.
                    comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(mbox);
                }
            }
            textBoxDistributionListOwnership.Text				    = getTemplateItemStringValue(template, "TasksExchangeChangeDLOwner");
            textBoxMeetingCancelationMessage.Text				    = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010MeetingCancelationMessage);
            textBoxMoveMailboxTo.Text						        = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010MoveMailboxTo);
            checkBoxDisableOutlookWebApp.IsChecked 			        = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableOutlookWebApp, false);
            checkBoxDisableExchangeActiveSync.IsChecked 		    = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableExchangeActiveSync, false);
            checkBoxDisableMAPI.IsChecked 						    = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableMAPI, false);					
            checkBoxDisablePOP3.IsChecked 						    = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisablePOP3, false);						
            checkBoxDisableIMAP4.IsChecked 					        = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010DisableIMAP4, false);	
            textBoxTemplate1ExchangeCustomAttribute1.Text       = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute1);
            textBoxTemplate1ExchangeCustomAttribute2.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute2);
            textBoxTemplate1ExchangeCustomAttribute3.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute3);
            textBoxTemplate1ExchangeCustomAttribute4.Text       = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute4);
            textBoxTemplate1ExchangeCustomAttribute5.Text       = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute5);
            textBoxTemplate1ExchangeCustomAttribute6.Text       = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute6);
            textBoxTemplate1ExchangeCustomAttribute7.Text       = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute7);
            textBoxTemplate1ExchangeCustomAttribute8.Text       = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute8);
            textBoxTemplate1ExchangeCustomAttribute9.Text       = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute9);
            textBoxTemplate1ExchangeCustomAttribute10.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute10);
            textBoxTemplate1ExchangeCustomAttribute11.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute11);
            textBoxTemplate1ExchangeCustomAttribute12.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute12);
            textBoxTemplate1ExchangeCustomAttribute13.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute13);
            textBoxTemplate1ExchangeCustomAttribute14.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute14);
            textBoxTemplate1ExchangeCustomAttribute15.Text      = getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeCustomAttribute15);
            TextBoxExchangeUMPIN.Text							= getTemplateItemStringValue(template, IdentConstants.TasksExchange2010ExchangeUMPIN);
            CheckBoxExchangeUMPINExpired.IsChecked				= getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010ExchangeUMPINExpired, false);
            checkBoxCopyProfilePathto.IsChecked					= getTemplateItemBooleanValue(template, IdentConstants.TaskscheckBoxCopyProfilePathto, false);
            textBoxCopyProfilePathto.Text						= getTemplateItemStringValue(template, IdentConstants.TaskstextBoxCopyProfilePathto);
            comboBoxTemplate1CustomScriptRunAt.SelectedItem		= getTemplateItemStringValue(template, IdentConstants.TasksCustomScriptRunAt);
            textBoxExchangeSetOutofOfficeTo.Text                 = getTemplateItemStringValue(template, "TasksExchange2010SetOOO");
            checkBoxExchangeClearOutofOfficeMessage.IsChecked    = getTemplateItemBooleanValue(template, "TasksExchange2010ClearOOO", false);
            checkBoxRemoveCalendarItems.IsChecked                = getTemplateItemBooleanValue(template, "TasksExchange2010RemoveCalItems", false);
            checkBoxCancelMeetings.IsChecked                     = getTemplateItemBooleanValue(template, IdentConstants.TasksExchange2010CancelMeetings, false);
            checkBoxExchangeForwardEmailTo.IsChecked             = getTemplateItemBooleanValue(template, "TasksExchangeForwardEmailcheckbox", false);
            textBoxExchangeForwardEmailto.Text                   = getTemplateItemStringValue(template, "TasksExchangeForwardEmailto");
            checkBoxForwardEmailToManager.IsChecked              = getTemplateItemBooleanValue(template, "TasksExchangeForwardEmailtoADmanager", false);
            textBoxuserconfiggrantfullaccesspermissionto.Text    = getTemplateItemStringValue(template, "TasksExchangeGrantFullAccessto");
            checkBoxUserconfigGrantFullaccesspermissiontomanager.IsChecked = getTemplateItemBooleanValue(template, "TasksExchangeGrantFullAccesstoADManager", false);
            checkBoxExchangeDisableMailbox.IsChecked                     = getTemplateItemBooleanValue(template, "TasksExchangeDisableMailbox", false);
            checkBoxExchangeExportMailboxToPST.IsChecked                 = getTemplateItemBooleanValue(template, "TasksExchangeExportToPST", false);
            checkBoxExchangeHideFromGlobalAddressList.IsChecked          = getTemplateItemBooleanValue(template, "TasksExchangeHideFromGAL", false);
            checkBoxExchangeRemoveMobiblePhonePartership.IsChecked       = getTemplateItemBooleanValue(template, IdentConstants.TasksExchangeRemoveMobiblePhonePartership, false);
            checkBoxExchangePerformaRemoteWipe.IsChecked                 = getTemplateItemBooleanValue(template, IdentConstants.TasksExchangePerformaRemoteWipe, false);
            textBoxEnvironmentConfigLyncServer.Text                  = getTemplateItemStringValue(template, "EnvConfigLyncLyncServer");
            checkBoxLyncDisableLyncAccount.IsChecked                     = getTemplateItemBooleanValue(template, "TasksLyncDisableLync", false);

            textBoxMoveHomeFolderTo.Text						    = getTemplateItemStringValue(template, "EnvConfigFileHomeFolerDestPath");
            textBoxEnvironmentConfigExchangePSTExportPath.Text   	= getTemplateItemStringValue(template, "EnvConfigFilePSTDestPath");
            checkBoxFileExportUserSettingsToXML.IsChecked       	= getTemplateItemBooleanValue(template, "EnvConfigFileExporttoxml", false);
            checkBoxFileMoveHomeFolder.IsChecked              	    = getTemplateItemBooleanValue(template, "TasksFileMoveHomeFolder", false);
            checkBoxFileRunCustomScripts.IsChecked             	    = getTemplateItemBooleanValue(template, "TasksFileRunCustomScript", false);
            textBoxTasksFileScriptPath.Text			                = getTemplateItemStringValue(template, "TasksFileCustomScriptPath");
            textBoxFileScriptArgument.Text			                = getTemplateItemStringValue(template, "TasksFileScriptArgument");
            // The two argument radio buttons are set independently from two separate keys; when
            // both are stored as false or are missing, neither is set by this load.
            radioButtonFileSamAccountName.IsChecked                 = getTemplateItemBooleanValue(template, IdentConstants.TasksScriptArgumentSAMACcount,false);
            radioButtonFileCustom.IsChecked                         = getTemplateItemBooleanValue(template, IdentConstants.TasksScriptArgumentCustom,false);
            textBoxEnvConfigOffice365UserID.Text                    = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365UserID);
            textBoxEnvConfigOffice365Password.Password              = getTemplateItemPasswordValue(template, IdentConstants.EnvConfigOffice365Password);
            textBoxEnvConfigOffice365UPNsuffix.Text                 = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365UPNsuffix);
            textBoxEnvConfigOffice365AccountSkuId.Text              = getTemplateItemStringValue(template, IdentConstants.EnvConfigOffice365AccountSkuId);
            textBoxTaskConfigOffice365ResetPassword.Password        = getTemplateItemPasswordValue(template, IdentConstants.TaskConfigOffice365ResetPassword);
            checkBoxTaskConfigOffice365RemoveLicense.IsChecked      = getTemplateItemBooleanValue(template,IdentConstants.TaskConfigOffice365RemoveLicense,false);
            checkBoxTaskConfigOffice365RemoveUser.IsChecked         = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveUser, false);
            checkBoxTaskConfigOffice365HideUserFromGAL.IsChecked    = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365HideUserFromGAL, false);
            textBoxTaskConfigOffice365ChangeDLOwnerto.Text          = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365ChangeDLOwnerto);
            textBoxTaskConfigOffice365SetCustomAttribute5to.Text    = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365SetCustomAttribute);
            textBoxTaskConfigOffice365SetOOOto.Text                 = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365SetOOOto);
            textBoxTaskConfigOffice365ForwardEmailTo.Text           = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365ForwardEmailTo);
            checkBoxTaskConfigOffice365ClearOOO.IsChecked           = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365ClearOOO, false);
            checkBoxTaskConfigOffice365RemoveCalendarItems.IsChecked= getTemplateItemBooleanValue(template, IdentConstants.TaskConfigOffice365RemoveCalendarItems, false);
            textBoxTaskConfigOffice365GrantFullAccessPermissionTo.Text = getTemplateItemStringValue(template, IdentConstants.TaskConfigOffice365GrantFullAccessPermissionTo);
            textBoxSalesForce_AdminUserName.Text                     = getTemplateItemStringValue(template, IdentConstants.EnvConfigSalesForceAdminUser);
            PasswordBoxSalesForce_AdminPassword.Password             = getTemplateItemPasswordValue(template, IdentConstants.EnvConfigSalesForceAdminPassword);
            // The save stores the security token as entered, so it is read back as plain text.
            textBoxSalesForce_AdminSecurityToken.Text                = getTemplateItemStringValue(template, IdentConstants.EnvConfigSalesForceSecurityToken);
            checkBoxSalesForceDisableUser.IsChecked                  = getTemplateItemBooleanValue(template, IdentConstants.TaskConfigSalesForceDisableUser,false);
            // Runs after all fields are filled, so the visibility rules apply to the controls just
            // loaded.
            showOrHideItSystem();
        }

        /// <summary>
        /// Reads an integer item. It returns 0 when the item or its value is null. Otherwise the
        /// value's text goes through int.Parse, so "12" gives 12, while "abc" or an empty string
        /// throws FormatException.
        /// </summary>
        private int getTemplateItemIntValue(Template template, string p)
        {
            TemplateItem item = template.getTemplateItem(p);
            return (item != null && item.Value != null)? int.Parse(item.Value.ToString()) : 0;
        }
        /// <summary>
        /// Reads a flag as a nullable bool to match the IsChecked property it feeds. A missing item
        /// or null value returns defvalue. Otherwise the text goes through bool.Parse, which
        /// accepts "True" or "false" in any letter case and throws FormatException for other text
        /// such as "1" or "yes".
        /// </summary>
        private bool? getTemplateItemBooleanValue(Template template, string p,bool defvalue)
        {
            TemplateItem item = template.getTemplateItem(p);
            return (item != null && item.Value != null)? bool.Parse(item.Value.ToString()) : defvalue;
        }

        /// <summary>
        /// Reads a stored password and decodes it. A value of length 0 or 1 skips the encoder and
        /// returns an empty string, so a missing key gives "" without creating an encoder. A longer
        /// value is handed to PasswordEncoder, and its decrypted result is returned.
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
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Base reader that the password reader builds on. It returns the value's ToString text, or
        /// an empty string when the item or its value is null, so callers never receive null.
        /// </summary>
        private string getTemplateItemStringValue(Template template, string p)
        {
            TemplateItem item  = template.getTemplateItem(p);
            return (item != null && item.Value != null) ? item.Value.ToString() : "";
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void MenuItem_ClickExit(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the whole application, not only this window.
            Application.Current.Shutdown() ;
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Shows a fixed about text, including a warranty disclaimer, in a modal information
        /// message box.
        /// </summary>
        private void MenuItem_ClickAbout(object sender, RoutedEventArgs e)
        {
            string aboutStr = "Visit us at www.nordvale.example \n Support Nordvale Inc, like us on Facebook.\n \n THIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS AND CONTRIBUTORS " +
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

            MessageBox.Show(aboutStr, "About Nordvale freeware", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {

        }
        private void MenuItem_Click_Support(object sender, RoutedEventArgs e)
        {
            // Shows a fixed support contact message in a modal information box.
            MessageBox.Show("Please email support@nordvale.example for bugs and feature requests", "Nordvale Support", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void checkBoxADAccount_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Accepts the Lync server name only if it contains a dot, the minimal test for a fully
        /// qualified name: "LYNC01" is rejected and "lync01.corp.local" passes. On rejection it
        /// warns and unticks the box. Unticking raises Unchecked rather than Checked, so this
        /// handler does not run again. The upper-casing has no effect on the dot test.
        /// </summary>
        private void checkBoxLyncDisableLyncAccount_Checked(object sender, RoutedEventArgs e)
        {
            string tmp = textBoxEnvironmentConfigLyncServer.Text.ToUpper();
            if (!( tmp.Contains(".")  ))
            {
                MessageBox.Show("Lync server must be in FQDN format. Example: LyncFE01.nordvalelabs.example", "Nordvale Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxLyncDisableLyncAccount.IsChecked = false;
            }
        }

        /// <summary>
        /// Opens the system visibility dialog modally. ShowDialog blocks until the dialog closes,
        /// and only then does showOrHideItSystem run, so the new choices take effect at once.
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
        /// Keeps the task tabs aligned with the environment tabs by header text. An environment tab
        /// headed H selects the first task tab also headed H, and nothing happens when no header
        /// matches. The handler reads the tab control's own SelectedItem rather than the event
        /// arguments. Setting the other control's selection raises its mirror handler, which finds
        /// this tab already selected; WPF raises no further change for an unchanged selection, so
        /// the pair does not loop.
        /// </summary>
        private void tabControlEnvironmentConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem item = tabControlEnvironmentConfig.SelectedItem as TabItem;
            if (item != null)
            {
                foreach (var tabitem in tabControlTasks.Items)
                {
                    TabItem t = tabitem as TabItem;
                    if ((t != null) && (t.Header.ToString() == item.Header.ToString() ))
                    {
                        tabControlTasks.SelectedItem = t;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the environment tab handler in the opposite direction. Both handlers compare
        /// Header.ToString() text, so a pair of tabs follow each other only while their headers
        /// render to identical strings.
        /// </summary>
        private void tabControlTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabItem item = tabControlTasks.SelectedItem as TabItem;
            if (item != null)
            {
                foreach (var tabitem in tabControlEnvironmentConfig.Items)
                {
                    TabItem t = tabitem as TabItem;
                    if ((t != null) && (t.Header.ToString() == item.Header.ToString() ))
                    {
                        tabControlEnvironmentConfig.SelectedItem = t;
                        return;
                    }
                }
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Opens the account name lookup as a modal dialog centred on this window; this handler
            // reads nothing back after it closes.
            DialogBoxes.ActiveDirectorySamAccountNameLookup window = new DialogBoxes.ActiveDirectorySamAccountNameLookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
            
        }

        private void buttonActiveDirectoryOULookup_Click(object sender, RoutedEventArgs e)
        {
            // Opens the OU lookup modally and centred on this window, with no precondition.
            DialogBoxes.ActiveDirectoryADOULookup window = new DialogBoxes.ActiveDirectoryADOULookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the mailbox-related lookups further down, the server lookup opens without
            // requiring an Exchange server name, since it is the one used to find that name.
            DialogBoxes.Exchange2010serverLookup window = new DialogBoxes.Exchange2010serverLookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        private void buttonLync2010ServerLookup_Click(object sender, RoutedEventArgs e)
        {
            // This dialog comes from the CyvaRex.DialogBoxes namespace, while the other lookups
            // come from DialogBoxes.
            CyvaRex.DialogBoxes.Lync2010FEServerLookup window = new CyvaRex.DialogBoxes.Lync2010FEServerLookup();
            window.Owner = this;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowDialog();
        }

        private void buttonResourceMailboxLookup_Click(object sender, RoutedEventArgs e)
        {
            // The resource mailbox, ownership, forwarding and full-access lookups each require an
            // Exchange server name before their dialog opens. The test rejects only null or empty
            // text, so a name made of spaces passes and the dialog opens.
            if ( textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "" )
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
            // Same server-name precondition as the resource mailbox lookup; only the dialog type
            // differs.
            if ( textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "" )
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

        private void buttonExchange2010ForwardEmailToLookup_Click(object sender, RoutedEventArgs e)
        {
            // Same server-name precondition as the other Exchange lookups, then opens the
            // forwarding lookup modally.
            if ( textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "" )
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

        private void buttonExchange2010GrantFullAccessPermissionToLookup_Click(object sender, RoutedEventArgs e)
        {
            // Same server-name precondition as the other Exchange lookups, then opens the
            // full-access lookup modally.
            if ( textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "" )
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
        /// Requires all three SalesForce admin values before the SalesForce box may stay ticked.
        /// Each empty field adds its menu path to one message, so two missing fields produce one
        /// warning that lists both. After the warning, the box is unticked. A null Text or Password
        /// skips that field's check instead of counting it as missing.
        /// </summary>
        private void checkBoxSalesForce_Checked(object sender, RoutedEventArgs e)
        {
            bool st = true;
            string error = "Required fields for SalesForce User creation: \n \n ";
            if (textBoxSalesForce_AdminUserName.Text != null) if (textBoxSalesForce_AdminUserName.Text.Length < 1)
            {
                st = false;
                error += "\n - Environment Config > SalesForce > Admin Username";
            }
            if (PasswordBoxSalesForce_AdminPassword.Password != null) if (PasswordBoxSalesForce_AdminPassword.Password.Length < 1)
            {
                st = false;
                error += "\n - Environment Config > SalesForce > Admin Password";
            }
            if (textBoxSalesForce_AdminSecurityToken.Text != null) if (textBoxSalesForce_AdminSecurityToken.Text.Length < 1)
            {
                st = false;
                error += "\n - Environment Config > SalesForce > Security Token";
            }

            if (!st)
            {
                MessageBox.Show(error, "Nordvale Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                checkBoxSalesForce.IsChecked = false;
            }

        }

        /// <summary>
        /// Creates a new template from a name prompt. Cancelling leaves everything unchanged, and a
        /// name the manager already holds is refused with a message. Otherwise the template is
        /// added, the combo box is rebuilt, and the new item is selected, which runs the selection
        /// handler and loads it into the form. Settings are saved last so the new template
        /// persists.
        /// </summary>
        private void buttonTemplateAdd_Click(object sender, RoutedEventArgs e)
        {
            SimpleIputbox inputbox = new SimpleIputbox("");
            inputbox.setLabel("Enter name for the new template");
            inputbox.Owner = this;
            inputbox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            inputbox.ShowDialog();
            // Confirmed is false when the prompt is closed without confirming, and nothing is
            // changed in that case.
            if (!inputbox.Confirmed)
            {
                return;
            }
            TemplateManager manager = TemplateManager.getInstance();
            /* check if new name already exits */
            if (manager.getTemplate(inputbox.Text) != null)
            {
                MessageBox.Show("Template: " + inputbox.Text + " already exists");
            }
            else
            {
                // Both the add and duplicate handlers create TemplateType.TERM templates.
                Template item = new Template(TemplateType.TERM);
                item.Name = inputbox.Text;
                manager.addNewTemplate(item);
                // The list is rebuilt before selecting, so the new item is among the combo box
                // items when it is selected.
                Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                comboBoxTemplateSelection.SelectedItem = item;
                PersistSetting.getInstance().SaveSetting();

            }
        }

        /// <summary>
        /// Renames the selected template after a name prompt. A name held by a different template
        /// is refused, but existing != template lets the user confirm the template's current name
        /// without an error. After the rebuild, the same template object is selected again,
        /// restoring the selection, and settings are saved.
        /// </summary>
        private void buttonTemplateRename_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                MessageBox.Show("Please select a template first");
            }
            else
            {
                SimpleIputbox inputbox = new SimpleIputbox("");
                inputbox.setLabel("Enter new name for template: " + template.Name);
                inputbox.Owner = this;
                inputbox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                inputbox.ShowDialog();
                if (!inputbox.Confirmed)
                {
                    return;
                }
                Template existing = TemplateManager.getInstance().getTemplate(inputbox.Text);
                if (existing != null && existing != template)
                {
                    MessageBox.Show("Template: " + inputbox.Text + " already exists");
                    return;
                }
                TemplateManager.getInstance().renameTemplate(template, inputbox.Text);
                Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                comboBoxTemplateSelection.SelectedItem = template;
                PersistSetting.getInstance().SaveSetting();
            }
        }

        private void buttonTemplateRemove_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                MessageBox.Show("Please select a template first");
            }
            else
            {
                // Any answer other than Yes, including closing the box, returns without deleting.
                MessageBoxResult res = MessageBox.Show("Are you sure to delete template: " + template.Name + "?", "Confirm", MessageBoxButton.YesNo);
                if (res != MessageBoxResult.Yes)
                {
                    return;
                }
                TemplateManager manager = TemplateManager.getInstance();
                // Deletion is by name rather than by object. This handler selects nothing
                // afterward, so the form keeps the deleted template's values until another
                // template is chosen.
                manager.deleteTemplate(template.Name);
                Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                PersistSetting.getInstance().SaveSetting();
            }
        }

        /// <summary>
        /// Duplicates the selected template. copyTo fills a new TERM template from the original,
        /// and then a free name is chosen from the original's base name. The copy is added, the
        /// combo box is rebuilt, the copy is selected and loaded, and settings are saved.
        /// </summary>
        private void buttonTemplateDuplicate_Click(object sender, RoutedEventArgs e)
        {
            Template template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template == null)
            {
                MessageBox.Show("Please select a template first");
            }
            else
            {
                Template item = new Template(TemplateType.TERM);
                template.copyTo(item);
                TemplateManager manager = TemplateManager.getInstance();
                int idx = 1;
                /* remove trailing _copy if any */
                string baseName;
                // Everything from the first "_copy" onward is cut, so "Sales_copy2" and
                // "Sales_copy_x" both give the base "Sales". The test is > 0, not >= 0, so a name
                // that begins with "_copy" keeps its whole name as the base.
                if (template.Name.IndexOf("_copy") > 0)
                {
                    baseName = template.Name.Substring(0, template.Name.IndexOf("_copy")); ;
                }
                else
                {
                    baseName = template.Name;
                }
                string nextName = baseName + "_copy";
                /* generate a name that does not exist */
                while (manager.getTemplate(nextName) != null)
                {
                    nextName = baseName + "_copy" + idx;
                    idx++;
                }
                /* rename and save the new template */
                item.Name = nextName;
                manager.addNewTemplate(item);
                Utility.populateTemplateCombobox(comboBoxTemplateSelection);
                comboBoxTemplateSelection.SelectedItem = item;
                PersistSetting.getInstance().SaveSetting();
            }
        }

        private void buttonTemplateSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchTemplate search = new SearchTemplate();
            search.Owner = this;
            search.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The search dialog is modal, so SelectedTemplate is read only after it closes.
            search.ShowDialog();
            // A null SelectedTemplate means nothing was chosen; otherwise selecting it runs the
            // load handler and fills the form.
            if (search.SelectedTemplate != null)
            {
                comboBoxTemplateSelection.SelectedItem = search.SelectedTemplate;
            }
        }
    }
}
