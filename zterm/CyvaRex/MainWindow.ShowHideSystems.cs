/*
 * Rebuilds the window's environment-configuration tabs, task tabs and account checkboxes from the
 * persisted set of enabled IT systems, and handles three controls: a group-selection dialog, a
 * mailbox-database lookup that needs a server name first, and a profile-copy checkbox that needs a
 * destination path. showOrHideItSystem empties the three containers and then re-adds existing
 * controls, so each call reflects the current settings.
 */
using System.Windows;
using System.Windows.Controls;
using ZTerm.DialogBoxes;
using SelvaTor;

namespace ZTerm
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Show or hide IT Systems based on persisted setting
        /// </summary>
        private void showOrHideItSystem()
        {
            // Clearing first lets the method run more than once; without it, a second call would
            // add the same tabs and checkboxes again.
            tabControlEnvironmentConfig.Items.Clear();
            tabControlTasks.Items.Clear();
            wrapPanel1.Children.Clear();

            // One settings instance serves every check below; the checks run in a fixed order,
            // which sets the order of the tabs and checkboxes.
            PersistSetting persistence = PersistSetting.getInstance();

            if (persistence.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesAD))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvActiveDirectory);
                tabControlTasks.Items.Add(tabItemTaskActiveDirectory);
                wrapPanel1.Children.Add(checkBoxADAccount);
            }
          
            if (persistence.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesExchange))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvExchange);
                tabControlTasks.Items.Add(tabItemTaskExchange);
                wrapPanel1.Children.Add(checkBoxExchangeMailbox);
            }

            if (persistence.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesExchangeUM))
            {
                // This system adds no tab of its own; it only toggles an existing tab, and Hidden
                // still reserves the tab's space, unlike Collapsed.
                tabItemExchangeUm.Visibility = Visibility.Visible;
            }
            else
            {
                tabItemExchangeUm.Visibility = Visibility.Hidden;
            }
            
            if (persistence.CommonSettings.isITSystemEnabled(ITSystem.OnPremisesLync2010))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvLync);
                tabControlTasks.Items.Add(tabItemTaskLync);
                wrapPanel1.Children.Add(checkBoxLyncAccount);
            }
           
            if (persistence.CommonSettings.isITSystemEnabled(ITSystem.OnPremiseFileOperations))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvFileOperation);
                tabControlTasks.Items.Add(tabItemTaskFileOPeration);
                wrapPanel1.Children.Add(checkBoxFileOperations);
            }
          
            if (persistence.CommonSettings.isITSystemEnabled(ITSystem.CloudOffice365))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvOffice365);
                tabControlTasks.Items.Add(tabItemTaskOffice365);
                wrapPanel1.Children.Add(checkBoxOffice365);
            }

            if (persistence.CommonSettings.isITSystemEnabled(ITSystem.CloudSalesForce))
            {
                tabControlEnvironmentConfig.Items.Add(tabItemEnvSalesForce);
                tabControlTasks.Items.Add(tabItemTaskSalesForce);
                wrapPanel1.Children.Add(checkBoxSalesForce);
            }

            //Empty tab items have 0 width. below will add empty tab item to avoid this
            if (tabControlEnvironmentConfig.Items.Count == 1)
            {
                // Only the case of exactly one environment tab gets the placeholder. For example,
                // if only AD is enabled, the count goes from 1 to 2, while zero or two or more
                // tabs are left as they are.
                TabItem itemEmpty = new TabItem();
                itemEmpty.Visibility = Visibility.Hidden;
                tabControlEnvironmentConfig.Items.Add(itemEmpty);
            }
            
        }

        /// <summary>
        /// Shows AD Group selection window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSelectADGroups_Click(object sender, RoutedEventArgs e)
        {
            SelectADGroups dialogADGroup = new SelectADGroups();
            // Owner and CenterOwner place the dialog over this window, and ShowDialog blocks until
            // it closes; its result is not read here.
            dialogADGroup.Owner = this;
            dialogADGroup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dialogADGroup.ShowDialog();
        }


        private void buttontextBoxMoveMailboxToLookup_Click(object sender, RoutedEventArgs e)
        {
            // Both null and an empty string stop the lookup, but a name made only of spaces
            // passes.
            if (textBoxEnvironmentConfigExchangeServer.Text == null || textBoxEnvironmentConfigExchangeServer.Text == "")
            {
                MessageBox.Show("Please enter Exchange Server name before selecting Mailbox Database");
                return;
            }
            else
            {
                Exchange2010MailboxDatabaseLookup dialogMailboxDatabaseLookup = new Exchange2010MailboxDatabaseLookup();
                dialogMailboxDatabaseLookup.Owner = this;
                dialogMailboxDatabaseLookup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                dialogMailboxDatabaseLookup.ShowDialog();
            }
        }

     

        private void checkBoxCopyProfilePathto_Checked(object sender, RoutedEventArgs e)
        {
            // An empty path undoes the tick at once; setting IsChecked to false raises Unchecked,
            // not Checked, so this handler does not run again.
            if (textBoxCopyProfilePathto.Text.Length < 1)
            {
                MessageBox.Show("Please configure profile destination path under Tasks > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                checkBoxCopyProfilePathto.IsChecked = false;
                return;
            }
        }
    }
}
