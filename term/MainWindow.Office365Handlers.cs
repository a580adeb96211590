/*
 * Wires the WPF event handlers for the Office 365 migration settings, the environment
 * configuration tab and several menu items of the main window. Most handlers open a child dialog
 * owned by and centred on this window. ShowDialog blocks until that dialog closes, and the handler
 * then copies a result property into a text box or list only when a result was produced. The AD
 * attribute handlers keep actionList and listboxAttrItems in step by adding and removing the same
 * AdAttributeModification in both. Some handlers write into shared singletons (PersistSetting,
 * AdDomainManager, DesktopHTTPServer) instead of window state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

using SelvaTor.AppCode;
using SelvaTor.AppCode.OAuth;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using WebClient = System.Net.WebClient;
using RadioButton = System.Windows.Controls.RadioButton;
using System.Net;
using StreamWriter = System.IO.StreamWriter;
using BrushConverter = System.Windows.Media.BrushConverter;
using SelvaTor.Update;
using FenroNex.DialogBoxes;

namespace SelvaTor
{
    public partial class MainWindow
    {
        #region Office365 Environment Config and post actions Frames

        private void checkBoxExchangeUnhideFromGlobalAddressList_Checked(object sender, RoutedEventArgs e)
        {
            // Hide and unhide exclude each other, so checking unhide clears the hide box.
            checkBoxExchangeHideFromGlobalAddressList.IsChecked = false;
        }


        #endregion
        
        #region Office 365 Migration


        private void comboBoxTemplate1Office365Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With the literal on the left and an "as string" cast, a null or non-string selection
            // becomes null and takes the else branch instead of throwing.
            if ("Hybrid" == comboBoxTemplate1Office365Mode.SelectedItem as string)
            {
                textBoxTemplate1Office365HybridExchangeServer.Visibility = System.Windows.Visibility.Visible;
                panelOffice365TestRemoteServer.Visibility = System.Windows.Visibility.Visible;
                textBlockOffice365HybridServer.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed keeps the layout space reserved, so the surrounding
                // controls do not shift when the mode is toggled.
                textBoxTemplate1Office365HybridExchangeServer.Visibility = System.Windows.Visibility.Hidden;
                panelOffice365TestRemoteServer.Visibility = System.Windows.Visibility.Hidden;
                textBlockOffice365HybridServer.Visibility = System.Windows.Visibility.Hidden;
    }
        }
        
        private void buttonTemplate1Office365ExchangeHybridLookup_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Exchange2010serverLookup
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dlg.ShowDialog();
            // An empty or whitespace hostname leaves the current server text as it was.
            if (!string.IsNullOrWhiteSpace(dlg.Exchange2010hostname))
            {
                textBoxTemplate1Office365HybridExchangeServer.Text = dlg.Exchange2010hostname;
            }
        }


        private void buttonTemplate1Office365HybridTest_Click(object sender, RoutedEventArgs e)
        {
            textBlockStatus.Text = "Checking remote Exchange server. please wait";
            if (string.IsNullOrWhiteSpace(textBoxTemplate1Office365HybridExchangeServer.Text))
            {
                MessageBox.Show("Please enter a valid Exchange server name");
                textBoxTemplate1Office365HybridExchangeServer.Focus();
                return;
            }
            // The helper returns a message string, which is shown to the user as it is once the
            // status is back to Ready.
            var statusMessage = Utility.checkOpenExchange2010Runspace(textBoxTemplate1Office365HybridExchangeServer.Text);
            textBlockStatus.Text = "Ready";
            MessageBox.Show(statusMessage);
        }

        private void buttonOffice365ChangeOwnerToLookup_Click(object sender, RoutedEventArgs e)
        {
            // A null result means no mailbox was chosen, so the field keeps its text; only null is
            // checked, so an empty string would still overwrite it.
            var mailbox = lookupOffice365Mailbox();
            if(mailbox != null)
            {
                textBoxTaskConfigOffice365ChangeDLOwnerto.Text = mailbox;
            }
            
        }

        /// <summary>
        /// Shared by the three mailbox lookup buttons. It returns SelectedMailbox as it stands once
        /// the modal dialog has closed.
        /// </summary>
        private string lookupOffice365Mailbox()
        {
            var dlg = new Office365ExchangeManagerLookup
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dlg.ShowDialog();
            return dlg.SelectedMailbox;
        }

        private void buttonOffice365SetOutOOReplyToLookup_Click(object sender, RoutedEventArgs e)
        {
            var mailbox = lookupOffice365Mailbox();
            if (mailbox != null)
            {
                textBoxTaskConfigOffice365SetOOOto.Text = mailbox;
            }
        }

        private void buttonTaskConfigOffice365ForwardEmailToLookup_Click(object sender, RoutedEventArgs e)
        {
            var mailbox = lookupOffice365Mailbox();
            if (mailbox != null)
            {
                textBoxTaskConfigOffice365ForwardEmailTo.Text = mailbox;
            }
        }
        private void buttonTemplate1Office365UPNSuffixLookup_Click(object sender, RoutedEventArgs e)
        {
            // Without admin consent recorded in the persisted OAuth identity, the consent flow
            // starts and the lookup dialog is not opened, so the user has to click again once
            // consent is in place.
            if (!PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
            {
                OAuthHelper.getAdminConsent();
                return;
            }

            var dlg = new Office365UPNLookupLookup()
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // No result is read back from this dialog here.
            dlg.ShowDialog();

        }





        #endregion
        //---------------------------------------------
        // Extended menu actions
        //---------------------------------------------

        #region Extended menu

        private void MenuItem_ClickRunAs(object sender, RoutedEventArgs e)
        {
            // Modal dialog. Nothing is read back from it after it closes.
            var dlg = new RunAsConfig
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dlg.ShowDialog();
        }


        #endregion


        //---------------------------------------------
        #region Env. Conf. Tab Event Handlers
        private void comboBoxAdAttributeName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedAction = (string)comboBoxAdAttributeAction.SelectedValue;

        
        }

        private void buttonAddItem_Click(object sender, RoutedEventArgs e)
        {
            // Both names are needed because Enum.Parse below turns them into enum values. It
            // throws on any string that is not a member name, so the combo boxes must hold the
            // exact names of AdUserProperty and AdAttributeAction.
            if (comboBoxAdAttributeName.SelectedItem == null || comboBoxAdAttributeAction.SelectedItem == null)
            {
                MessageBox.Show("Please select an Attribute and an action before adding.");
                return;
            }
            var item = new AdAttributeModification
            {
                adProperty = (AdUserProperty)Enum.Parse(typeof(AdUserProperty), (string)comboBoxAdAttributeName.SelectedItem),
                action = (AdAttributeAction)Enum.Parse(typeof(AdAttributeAction), (string)comboBoxAdAttributeAction.SelectedItem),
                newValue = textBoxAdAttributeValue.Text
            };
            // Only Replace requires a value. Any other action can be added with an empty value.
            if (item.action == AdAttributeAction.Replace && string.IsNullOrEmpty(item.newValue))
            {
                MessageBox.Show("Please enter Attribute value before adding.");
                return;
            }
            // Contains compares with AdAttributeModification's own equality, so that type decides
            // what counts as a duplicate entry.
            if (!actionList.Contains(item))
            {
                // The entry is added to both the backing list and the visible list box so the two
                // stay in step; delete removes it from both.
                actionList.Add(item);
                listboxAttrItems.Items.Add(item);
            }
            else
            {
                MessageBox.Show("AD Attribute \"" + item.adProperty +"\" has one modification operation already. Please edit or delete it");
            }
        }



        private void buttonEditItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (AdAttributeModification)listboxAttrItems.SelectedItem;
            if (item == null)
            {
                return;
            }
            // Selecting by ToString works because the combo boxes hold the enum names as strings,
            // the same strings parsed when adding. The stored entry itself is not changed here.
            comboBoxAdAttributeName.SelectedItem = item.adProperty.ToString();
            comboBoxAdAttributeAction.SelectedItem = item.action.ToString();
            textBoxAdAttributeValue.Text = item.newValue;
        }


        private void buttonDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (AdAttributeModification)listboxAttrItems.SelectedItem;
            if (item == null)
            {
                return;
            }

            // The entry is removed from both collections to keep them in step. With nothing
            // selected, the handler returns before this point.
            listboxAttrItems.Items.Remove(item);
            actionList.Remove(item);
        }
        #endregion end Groups
    

        //Handle AD lookup call back from Child window
        private void buttonActiveDirectoryDomainLookup_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new ActiveDirectoryADDomainLookup
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            dlg.ShowDialog();


            // If the lookup was not confirmed, the domain text is left unchanged.
            if (!dlg.Confirmed) return;
            textBoxEnvironmentConfigADDomain.Text = dlg.SelectedValue;

        }


        private void textBoxEnvironmentConfigADDomain_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each text change updates the singleton's WorkDomain at once. Trimming means leading
            // and trailing spaces never reach it.
            AdDomainManager.getInstance().WorkDomain = textBoxEnvironmentConfigADDomain.Text.Trim();
        }

        // User
        private void buttonAddUserItem_Click(object sender, RoutedEventArgs e)
        {
            // privateKey stays null when no template is selected or the template has no value for
            // the encrypted service account key item. Otherwise the value's string form is passed
            // on.
            string privateKey = null;
            var template = (Template)comboBoxTemplateSelection.SelectedItem;
            if (template != null)
            {
                var encKeyItem = template.getTemplateItem("EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
                if (encKeyItem != null && encKeyItem.Value != null)
                {
                    privateKey = encKeyItem.Value.ToString();
                }
            }
            // The Google settings are built from the current text boxes at the moment of the
            // click, so later edits do not affect an open lookup.
            var dlg = new ActiveDirectorySamAccountNameLookup(
                GoogleServiceManager.GetSettings(
                    textBoxEnvConfigGoogleServiceAccountKeyFilePath.Text,
                    privateKey,
                    textBoxEnvConfigGoogleDelegatedAdminEmail.Text,
                    textBoxEnvConfigGoogleDomain.Text));
            dlg.Owner = this;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dlg.ShowDialog();
            // A null list means nothing was selected.
            if (dlg.selectedUserPrincipleNames == null)
            {
                return;
            }

            // Each returned name is appended as it is; this loop does no duplicate check against
            // entries already in the list.
            foreach (var t in dlg.selectedUserPrincipleNames)
            {
                listboxUsers.Items.Add(t);
            }
        }

              
        private void buttonDeleteUserItem_Click(object sender, RoutedEventArgs e)
        {

            // Only the selected entry is removed; with no selection the handler does nothing.
            var samAccountName = (AdUser)listboxUsers.SelectedItem;
            if (samAccountName == null)
            {
                return;
            }

            listboxUsers.Items.Remove(samAccountName);
            
        }



        // Ownership
        private void CheckBoxFileTakeOwnershipHomeFolder_Checked(object sender, RoutedEventArgs e)
        {
            
        }


        private void MenuItemUICustomizations_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is given topParentPanel, the panel whose UI it configures.
            Window configureZhire = new UICustomizations(topParentPanel, "Z-Term UI Configuration")
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // The Closed handler is attached before ShowDialog so it runs when the dialog closes,
            // before showOrHideUIHideSystem runs after ShowDialog returns.
            configureZhire.Closed += ConfigureZhire_Closed;
            configureZhire.ShowDialog();
            showOrHideUIHideSystem();
        }

        private void ConfigureZhire_Closed(object sender, EventArgs e)
        {
            CleareValidation();
        }


        public void CleareValidation()
        {
           

        }


        private void showOrHideUIHideSystem()
        {
            PersistSetting.getInstance();
        }

        private void buttonTemplate1Office365OAuth_Click(object sender, RoutedEventArgs e)
        {
            // The sender is checked against the string "adminConsent". A real button sender casts
            // to null, so the relaunch notice is shown; a call that passes that string as sender
            // skips it.
            if ("adminConsent" != sender as string)
            {
                MessageBox.Show("The app will be relaunched to run as administrator");
            }

            // The local HTTP server is checked and started, and HandleHttpServerEvent is
            // subscribed, before the consent flow begins.
            DesktopHTTPServer.getInstance().CheckAndStartLocalHttpServer();
            DesktopHTTPServer.getInstance().RaiseHttpServerEvent += HandleHttpServerEvent;
            OAuthHelper.getAdminConsent();
        }
        private void Window_Closing_1(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }


        private void checkBoxCloudOnly_Checked(object sender, RoutedEventArgs e)
        {
            // GetValueOrDefault turns an indeterminate (null) check state into false. The setting
            // is stored before the visible systems are refreshed and the Office 365 tab is
            // selected.
            PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment = this.checkBoxCloudOnly.IsChecked.GetValueOrDefault();
            showOrHideItSystem();

            tabItemEnvOffice365.IsSelected = true;
        }


        private void menuitemLicense_Click(object sender, RoutedEventArgs e)
        {
            var licenseKeyDialog = new LicenseKey
            {
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            licenseKeyDialog.ShowDialog();
        }

        private void checkBoxTaskConfigOffice365CovertToSharedMailbox_Checked(object sender, RoutedEventArgs e)
        {
            // The PowerShell note is visible only while the box is checked; unchecked or
            // indeterminate hides it.
            textBlockExchangeOnlinePowerShell.Visibility = checkBoxTaskConfigOffice365CovertToSharedMailbox.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Event handlers must return void, hence async void. The await lets the UI thread keep
        /// running while the MSI update check is pending.
        /// </summary>
        private async void updateMenu_Click(object sender, RoutedEventArgs e)
        {
            await DesktopUpdater.CheckForMsiUpdateAsync();
        }
    }
}
