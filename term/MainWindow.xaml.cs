/*
 * Code-behind for the main window of a user-termination tool. At construction and load it fills
 * the combo boxes and hides or removes tabs and check boxes for turned-off systems and hidden
 * items. Check-box and combo handlers keep related options enabled or disabled and reject a choice
 * until the settings it needs are filled in. A termination run goes through the resource-defined
 * BackgroundWorker: DoWork runs the processors on a worker thread, optionally impersonating a
 * run-as account, and forwards their progress. RunWorkerCompleted then reports the result through
 * the static IdentConstants.CompletedWithErrors flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SelvaTor.UICustomization;
using ZSalesForceProcessor;
using System.Windows.Threading;
using SelvaTor.AppCode.OAuth;
using Google.Apis.Admin.Directory.directory_v1.Data;

namespace SelvaTor
{
	public partial class MainWindow : Window
	{
		/// <summary>
		/// A set, so adding a modification equal to one already held (by AdAttributeModification's
		/// Equals/GetHashCode) keeps a single copy.
		/// </summary>
		HashSet<AdAttributeModification> actionList = new HashSet<AdAttributeModification>();
		ObservableCollectionEx<KeyValuePair<string, string>> _customAttributeMap = new ObservableCollectionEx<KeyValuePair<string, string>>();

		public MainWindow()
		{
			InitializeComponent();
			this.comboBoxTemplate1Office365Mode.Items.Add("Full Provisioning");
			this.comboBoxTemplate1Office365Mode.Items.Add("Hybrid");
			this.comboBoxTemplate1Office365Mode.SelectedItem = "Full Provisioning";
            
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.AzureCloud.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.AzureChinaCloud.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.AzureGermanyCloud.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.USGovernment.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.SelectedItem = Office365AzureEnvironment.AzureCloud.ToString();



			// One entry per attribute the helper reports as modifiable, shown by its ToString
			// text.
			foreach (AdUserProperty prop in AdUserPropertyHelper.getModifiableAttributes())
			{
				this.comboBoxAdAttributeName.Items.Add(prop.ToString());
			}

			// The action combo lists the enum member names in declaration order.
			foreach (string name in Enum.GetNames(typeof(AdAttributeAction)).ToList())
			{
				this.comboBoxAdAttributeAction.Items.Add(name);
			}
			// Hidden items are applied before the worker is fetched and the Azure list is rebuilt,
			// and before Window_Loaded removes whole tabs.
			customizeUiItems();

			// FindResource throws if no resource with this key exists in the window's resource
			// lookup, so the XAML must define it.
			backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
			// Clears and refills the Azure environment list this constructor just filled, so it
			// holds the four entries once, and sets the consent text and cloud-only state.
			this.initOffice365AzureEnv(null);
		}


		/// <summary>
		/// Walks every configured section and panel and collapses the controls of each item listed
		/// in the persisted HiddenItems. With no hidden list nothing changes.
		/// </summary>
		private void customizeUiItems()
		{
			PersistSetting pSetting = PersistSetting.getInstance();
			if(pSetting.HiddenItems == null) { return; }
			foreach (UIConfigSeciton section in UIConfigManger.getInstance().uICustomizationData.uIConfigSecitons)
			{
				foreach (UIItemConfigPanel panel in section.uiConfigPanels)
				{
					// A panel that has sub-panels is handled only through them; its own
					// uiConfigPanels items are not checked in that case.
					if (panel.SubPanels != null)
					{
						foreach (UIItemConfigPanel subPanel in panel.SubPanels)
						{
							doCustustomPanelData(subPanel, pSetting.HiddenItems);
						}
					}
					else
					{
						doCustustomPanelData(panel, pSetting.HiddenItems);
					}
				}
			}
		}

		/// <summary>
		/// For each config item whose Name is in hiddenItemMap, collapses every control named in
		/// its TargetControlName. Names that match no control are skipped.
		/// </summary>
		private void doCustustomPanelData(UIItemConfigPanel panel, IList<string> hiddenItemMap)
		{
			if(hiddenItemMap == null) { return; }
			foreach (UIItemConfig cfgItem in panel.uiItemConfigs)
			{
				if (hiddenItemMap.Contains(cfgItem.Name))
				{
					foreach (string name in cfgItem.TargetControlName)
					{
						FrameworkElement targetControl = Utility.FindItemByName(this, name);
						if (targetControl != null)
						{
							// Collapsed, unlike Hidden, also frees the layout space the control
							// took.
							targetControl.Visibility = System.Windows.Visibility.Collapsed;
						}
					};
				}
			};
		}

		private void expander1_Expanded(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Keeps the two options apart: ticking hide clears unhide.
		/// </summary>
		private void checkBoxExchangeHideFromGlobalAddressList_Checked(object sender, RoutedEventArgs e)
		{
			this.checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = false;

		}

		private void checkBoxFileRunCustomScripts_Checked(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Runs once the window has loaded. It awaits the license check, then shows the first-run
		/// system chooser, then fills the remaining combos and template list, and then removes UI
		/// for each system turned off in the settings file.
		/// </summary>
		private async void Window_Loaded(object sender, RoutedEventArgs e)
		{
			
			// Created before the license check and first-run dialog, but read only after them.
			QuickNDirtyXML.TermSettings SettingsInstance = new QuickNDirtyXML.TermSettings();
			
			await LicenseChecker.ExecuteLicenseChecker(this);
						
			if (PersistSetting.getInstance().IsFirstRun)
			{
				ShowHideSystems configst = new ShowHideSystems();
				configst.Owner = this;
				configst.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				// Modal, so the settings reads below run only after the chooser is closed.
				configst.ShowDialog();
			}
			
			
			this.comboBoxTemplate1NotesOperation.Items.Add("Replace");
			this.comboBoxTemplate1NotesOperation.Items.Add("Append");
			this.comboBoxTemplate1NotesOperation.Items.Add("Prepend");
			this.comboBoxTemplate1NotesOperation.SelectedIndex = 0;

			this.comboBoxTemplate1DescriptionOperation.Items.Add("Replace");
			this.comboBoxTemplate1DescriptionOperation.Items.Add("Append");
			this.comboBoxTemplate1DescriptionOperation.Items.Add("Prepend");
			this.comboBoxTemplate1DescriptionOperation.SelectedIndex = 0;

			this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2007);
			this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2010);
			this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2013);
			this.comboBoxEnvironmentConfigExchangeVersion.Items.Add(IdentConstants.Exchange_2016);

			this.comboBoxTemplate1CustomScriptRunAt.Items.Add(IdentConstants.Run_At_Start);
			this.comboBoxTemplate1CustomScriptRunAt.Items.Add(IdentConstants.Run_At_End);

			Utility.populateTemplateCombobox(this.comboBoxTemplateSelection);
			// Selects the first template; the list must hold at least one entry for this index to
			// take effect.
			this.comboBoxTemplateSelection.SelectedIndex = 0;

			// Only the exact string "False" removes a system; a missing setting returns the ""
			// default and leaves its UI in place. The index-based Remove_ calls run from tab index
			// 5 down to 0, so no removal shifts the position used by a later one.
			if (SettingsInstance.GetSetting("Itsystems/CloudSalesForce","") == "False") { Remove_CloudSalesForce_UI(); }
			if (SettingsInstance.GetSetting("Itsystems/CloudOffice365","") == "False") { Remove_CloudOffice365_UI(); }
			if (SettingsInstance.GetSetting("Itsystems/CloudGoogle", "") == "False") { Remove_CloudGoogle_UI(); }
			if (SettingsInstance.GetSetting("Itsystems/OnPremisesCustomScript","") == "False") { Remove_OnPremisesFileOperations_UI(); }
			if (SettingsInstance.GetSetting("Itsystems/OnPremisesLync2010","") == "False") { Remove_OnPremisesLync2010_UI(); }
			if (SettingsInstance.GetSetting("Itsystems/OnPremisesExchange","") == "False") { Remove_OnPremisesExchange_UI(); }
			if (SettingsInstance.GetSetting("Itsystems/OnPremisesAD","") == "False") { Remove_OnPremisesAD_UI(); }

			// Runs after the removals, so it sees only the UI left for enabled systems.
			showOrHideItSystem();

			// Application-wide flag; when it is true the admin-consent sign-in starts right away.
			object obj = Application.Current.Properties["AdminConsent"];
			if (obj != null && (bool)obj)
			{
				MessageBox.Show("A browser window will be opened for admin consent. Please sign in to Azure AD using an admin account and grant Bralafen access to your domain data");
				// Passes the string "adminConsent" as sender instead of a control, with no event
				// args.
				this.buttonTemplate1Office365OAuth_Click("adminConsent", null);
			}
		}

		/// <summary>
		/// Stops the local HTTP server when the window closes.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			DesktopHTTPServer.getInstance().ShutDownHttpServer();
		}

		/// <summary>
		/// Rebuilds the Azure environment list with AzureCloud selected and updates the
		/// admin-consent text. When the persisted settings mark a cloud-only environment, it also
		/// ticks the Office 365 and cloud-only boxes and hides the Office 365 macro tab. The object
		/// parameter is ignored; it exists so the method can be queued through
		/// ParameterizedThreadStart.
		/// </summary>
		private void initOffice365AzureEnv(object param) {
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Clear();
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.AzureCloud.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.AzureChinaCloud.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.AzureGermanyCloud.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.Items.Add(Office365AzureEnvironment.USGovernment.ToString());
			this.comboBoxTemplate1Office365AzureEnvironment.SelectedItem = Office365AzureEnvironment.AzureCloud.ToString();

			// Consent counts as missing when no identity is stored or the stored one has
			// AdminConsent false.
			if (PersistSetting.getInstance().CommonSettings.OauthIdentity == null || !PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent)
			{
				this.textBlockAdminConsent.Text = "Admin consent is not done. Click this button to obtain admin consent.";
			}
			else {
				this.textBlockAdminConsent.Text = "Admin consent has been authorized.";
			}

			if (PersistSetting.getInstance().CommonSettings.CloudOnlyEnvironment)
			{
				this.checkBoxOffice365.IsChecked = true;
				this.checkBoxCloudOnly.IsChecked = true;
				// Hidden keeps the tab's layout slot, unlike Collapsed.
				this.tabItemEnvOffice365Macro.Visibility = System.Windows.Visibility.Hidden;
			}
		}

		/// <summary>
		/// Stores a new identity with AdminConsent set and e.Data as the tenant, and saves the
		/// settings before the UI is refreshed.
		/// </summary>
		private void HandleHttpServerEvent(object sender, HttpServerEventArgs e) {
			OauthIdentity identity = new OauthIdentity();
			identity.AdminConsent = true;
			identity.Tenant = e.Data;
			PersistSetting pSetting = PersistSetting.getInstance();
			pSetting.CommonSettings.OauthIdentity = identity;
			pSetting.SaveSetting();
			// BeginInvoke queues the refresh without waiting, so this handler returns before the
			// text and combos change.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ParameterizedThreadStart(this.initOffice365AzureEnv), null); //The main UI window can not refresh its UI elements: only the caller (exactly main window) can refresh the elements.
		}

		/// <summary>
		/// Removes by fixed position: tab 5 in both tab controls is taken to be the SalesForce tab,
		/// so the XAML tab order must match. The system's check box is also removed from
		/// wrapPanel1.
		/// </summary>
		public void Remove_CloudSalesForce_UI()
		{
			TabItem tabitemEnv = (TabItem)this.tabControlEnvironmentConfig.Items[5];
			TabItem tabitemTasks = (TabItem)this.tabControlTasks.Items[5];
			tabControlEnvironmentConfig.Items.Remove(tabitemEnv);
			tabControlTasks.Items.Remove(tabitemTasks);
			wrapPanel1.Children.Remove(checkBoxSalesForce);
		}

		/// <summary>
		/// Same pattern at tab index 4 for Office 365; it is called after the index-5 removal, so
		/// index 4 still points at the same tab.
		/// </summary>
		public void Remove_CloudOffice365_UI()
		{
			TabItem tabitemEnv = (TabItem)this.tabControlEnvironmentConfig.Items[4];
			TabItem tabitemTasks = (TabItem)this.tabControlTasks.Items[4];
			tabControlEnvironmentConfig.Items.Remove(tabitemEnv);
			tabControlTasks.Items.Remove(tabitemTasks);
			wrapPanel1.Children.Remove(checkBoxOffice365);
		}
		
		/// <summary>
		/// Removes by reference rather than position, so this call does not depend on where the
		/// Google tabs sit.
		/// </summary>
		public void Remove_CloudGoogle_UI()
		{
			tabControlEnvironmentConfig.Items.Remove(tabItemEnvGoogle);
			tabControlTasks.Items.Remove(tabItemTaskGoogle);
			wrapPanel1.Children.Remove(checkBoxGoogle);
		}

		/// <summary>
		/// Index 3 in both tab controls for file operations.
		/// </summary>
		public void Remove_OnPremisesFileOperations_UI()
		{
			TabItem tabitemEnv = (TabItem)this.tabControlEnvironmentConfig.Items[3];
			TabItem tabitemTasks = (TabItem)this.tabControlTasks.Items[3];
			tabControlEnvironmentConfig.Items.Remove(tabitemEnv);
			tabControlTasks.Items.Remove(tabitemTasks);
			wrapPanel1.Children.Remove(checkBoxFileOperations);
		}

		/// <summary>
		/// Index 2 in both tab controls for Lync.
		/// </summary>
		public void Remove_OnPremisesLync2010_UI()
		{
			TabItem tabitemEnv = (TabItem)this.tabControlEnvironmentConfig.Items[2];
			TabItem tabitemTasks = (TabItem)this.tabControlTasks.Items[2];
			tabControlEnvironmentConfig.Items.Remove(tabitemEnv);
			tabControlTasks.Items.Remove(tabitemTasks);
			wrapPanel1.Children.Remove(checkBoxLyncAccount);
		}

		/// <summary>
		/// Index 1 in both tab controls for Exchange.
		/// </summary>
		public void Remove_OnPremisesExchange_UI()
		{
			TabItem tabitemEnv = (TabItem)this.tabControlEnvironmentConfig.Items[1];
			TabItem tabitemTasks = (TabItem)this.tabControlTasks.Items[1];
			tabControlEnvironmentConfig.Items.Remove(tabitemEnv);
			tabControlTasks.Items.Remove(tabitemTasks);
			wrapPanel1.Children.Remove(checkBoxExchangeMailbox);
		}

		/// <summary>
		/// Index 0 in both tab controls for Active Directory. It is called last, so the tabs
		/// removed above do not shift this position.
		/// </summary>
		public void Remove_OnPremisesAD_UI()
		{
			TabItem tabitemEnv = (TabItem)this.tabControlEnvironmentConfig.Items[0];
			TabItem tabitemTasks = (TabItem)this.tabControlTasks.Items[0];
			tabControlEnvironmentConfig.Items.Remove(tabitemEnv);
			tabControlTasks.Items.Remove(tabitemTasks);
			wrapPanel1.Children.Remove(checkBoxADAccount);
		}

		/// <summary>
		/// Moving home folders needs a destination path; with an empty path the box is unticked
		/// again and a message is shown.
		/// </summary>
		private void checkBoxFileMoveHomeFolder_Checked(object sender, RoutedEventArgs e)
		{
			if (this.textBoxMoveHomeFolderTo.Text.Length < 1)
			{
				MessageBox.Show("Please configure homefolder destination path under Tasks Config > File Operations", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				checkBoxFileMoveHomeFolder.IsChecked = false;
			}
		}

		/// <summary>
		/// Checks only that a password was entered, not what it is.
		/// </summary>
		private void checkBoxResetActiveDirectoryPassword_Checked(object sender, RoutedEventArgs e)
		{
			if (this.textBoxEnvironmentConfigADPassword.Password.Length < 1)
			{
				MessageBox.Show("Please configure Active Directory Password under Environment Config > Active Directory", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				checkBoxResetActiveDirectoryPassword.IsChecked = false;
			}
		}
		
		/// <summary>
		/// The OU must be filled in and, when longer than one character, contain "DC=" in any case.
		/// For example, "OU=Termed,DC=corp,DC=net" passes but "Termed" fails. Each failure unticks
		/// the box.
		/// </summary>
		private void checkBoxMoveUserstoTermedUsersOU_Checked(object sender, RoutedEventArgs e)
		{
			if (this.textBoxEnvironmentConfigADOU.Text.Length < 1)
			{
				MessageBox.Show("Please configure Termed User OU path under Environment Config > Active Directory", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				checkBoxResetActiveDirectoryPassword.IsChecked = false;
				checkBoxMoveUserstoTermedUsersOU.IsChecked = false;
			}
			if (this.textBoxEnvironmentConfigADOU.Text.Length > 1 && !this.textBoxEnvironmentConfigADOU.Text.ToUpper().Contains("DC="))
			{
				MessageBox.Show("OU must be in DN format. Example: OU=DisabledUsers,DC=mydomain,DC=net", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				checkBoxResetActiveDirectoryPassword.IsChecked = false;
				checkBoxMoveUserstoTermedUsersOU.IsChecked = false;
			}
		}

		/// <summary>
		/// Switches the Exchange panels between the 2007 layout and the 2010/2013/2016 layout. The
		/// 2007 layout hides the server field, the resource-mailbox controls and lookup buttons,
		/// and disables the out-of-office, calendar, PST export, send-on-behalf and meeting
		/// options. An item matching neither branch leaves the UI as it was.
		/// </summary>
		private void comboBoxEnvironmentConfigExchangeVersion_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem != null)
			{
				if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2007")
				{
					this.textBlockEnvironmentconfigExchange2007.Visibility = System.Windows.Visibility.Visible;
					this.textBlockEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Hidden;
					this.textBoxEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Hidden;
					this.groupBoxResourceMailboxes.Visibility = System.Windows.Visibility.Hidden;
					this.buttonEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Hidden;
					this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Hidden;
					this.buttonEnvironmentConfigExchangeResourceMailboxesRemove.Visibility = System.Windows.Visibility.Hidden;
					this.textBoxEnvironmentConfigResourceMailboxesAdd.Visibility = System.Windows.Visibility.Hidden;
					this.buttonResourceMailboxLookup.Visibility = System.Windows.Visibility.Hidden;
					this.button4.Visibility = System.Windows.Visibility.Hidden;

					this.textBoxExchangeSetOutofOfficeTo.IsEnabled = false;
					this.checkBoxExchangeClearOutofOfficeMessage.IsEnabled = false;
					this.checkBoxRemoveCalendarItems.IsEnabled = false;
					this.checkBoxExchangeExportMailboxToPST.IsEnabled = false;
					this.checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = false;
					this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = false;
					this.buttonExchange2010ListOwnershipLookup.Visibility = System.Windows.Visibility.Hidden;
					this.buttonExchange2010ForwardEmailToLookup.Visibility = System.Windows.Visibility.Hidden;
					this.buttonExchange2010GrantFullAccessPermissionToLookup.Visibility = System.Windows.Visibility.Hidden;
					this.checkBoxExchangeRemoveMobiblePhonePartership.Visibility = System.Windows.Visibility.Hidden;
					this.checkBoxExchangePerformaRemoteWipe.Visibility = System.Windows.Visibility.Hidden;
					this.checkBoxCancelMeetings.IsEnabled = false;
					this.textBoxMeetingCancelationMessage.IsEnabled = false;
				}
				// 2010 and 2013 are matched by literal text and 2016 by its constant; all three
				// get the same full layout.
				if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2010" 
					|| this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == "Exchange 2013"
					|| this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem.ToString() == IdentConstants.Exchange_2016)
				{
					this.textBlockEnvironmentconfigExchange2007.Visibility = System.Windows.Visibility.Hidden;
					this.textBlockEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Visible;
					this.textBoxEnvironmentConfigExchangeServer.Visibility = System.Windows.Visibility.Visible;
					this.groupBoxResourceMailboxes.Visibility = System.Windows.Visibility.Visible;
					this.buttonEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Visible;
					this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Visibility = System.Windows.Visibility.Visible;
					this.buttonEnvironmentConfigExchangeResourceMailboxesRemove.Visibility = System.Windows.Visibility.Visible;
					this.textBoxEnvironmentConfigResourceMailboxesAdd.Visibility = System.Windows.Visibility.Visible;
					this.buttonResourceMailboxLookup.Visibility = System.Windows.Visibility.Visible;
					this.button4.Visibility = System.Windows.Visibility.Visible;

					this.textBoxExchangeSetOutofOfficeTo.IsEnabled = true;
					this.checkBoxExchangeClearOutofOfficeMessage.IsEnabled = true;
					this.checkBoxRemoveCalendarItems.IsEnabled = true;
					this.checkBoxExchangeExportMailboxToPST.IsEnabled = true;
					this.checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = true;
					this.checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = true;
					this.buttonExchange2010ListOwnershipLookup.Visibility = System.Windows.Visibility.Visible;
					this.buttonExchange2010ForwardEmailToLookup.Visibility = System.Windows.Visibility.Visible;
					this.buttonExchange2010GrantFullAccessPermissionToLookup.Visibility = System.Windows.Visibility.Visible;
					this.checkBoxExchangeRemoveMobiblePhonePartership.Visibility = System.Windows.Visibility.Visible;
					this.checkBoxExchangePerformaRemoteWipe.Visibility = System.Windows.Visibility.Visible;
					this.checkBoxCancelMeetings.IsEnabled = true;
					this.textBoxMeetingCancelationMessage.IsEnabled = true;
				}
			}
		}

		/// <summary>
		/// Granting access to the manager replaces the explicit grantee, so its text box and lookup
		/// are disabled while ticked.
		/// </summary>
		private void checkBoxUserconfigGrantFullaccesspermissiontomanager_Checked(object sender, RoutedEventArgs e)
		{
			textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = false;
			buttonExchange2010GrantFullAccessPermissionToLookup.IsEnabled = false;
		}

		private void checkBoxUserconfigGrantFullaccesspermissiontomanager_Unchecked(object sender, RoutedEventArgs e)
		{
			textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = true;
			buttonExchange2010GrantFullAccessPermissionToLookup.IsEnabled = true;
		}

		/// <summary>
		/// Removing the AD account makes the other AD steps (disable, password reset, OU move,
		/// group and manager clearing, notes and description) unavailable. The matching Unchecked
		/// handler turns them all back on.
		/// </summary>
		private void checkBoxUserConfigRemoveActiveDirectoryAccount_Checked(object sender, RoutedEventArgs e)
		{
			textBlockNotes.IsEnabled = false;
			checkBoxDisableADaccount.IsEnabled = false;
			checkBoxResetActiveDirectoryPassword.IsEnabled = false;
			checkBoxMoveUserstoTermedUsersOU.IsEnabled = false;
			checkBoxRemoveADGroupMembership.IsEnabled = false;
			checkBoxClearADManagerField.IsEnabled = false;
			textBoxDescription.IsEnabled = false;
			textBoxNotes.IsEnabled = false;

			comboBoxTemplate1NotesOperation.IsEnabled = false;
			comboBoxTemplate1DescriptionOperation.IsEnabled = false;
		}

		private void checkBoxUserConfigRemoveActiveDirectoryAccount_Unchecked(object sender, RoutedEventArgs e)
		{
			textBlockNotes.IsEnabled = true;
			checkBoxDisableADaccount.IsEnabled = true;
			checkBoxResetActiveDirectoryPassword.IsEnabled = true;
			checkBoxMoveUserstoTermedUsersOU.IsEnabled = true;
			checkBoxRemoveADGroupMembership.IsEnabled = true;
			checkBoxClearADManagerField.IsEnabled = true;
			textBoxDescription.IsEnabled = true;
			textBoxNotes.IsEnabled = true;

			comboBoxTemplate1NotesOperation.IsEnabled = true;
			comboBoxTemplate1DescriptionOperation.IsEnabled = true;
		}

		/// <summary>
		/// Disabling the mailbox turns off every other mailbox option. Note that it unticks the
		/// unhide box (IsChecked) rather than disabling it, and the Unchecked handler ticks it
		/// again.
		/// </summary>
		private void checkBoxExchangeDisableMailbox_Checked(object sender, RoutedEventArgs e)
		{

			textBoxDistributionListOwnership.IsEnabled = false;
			checkBoxUserconfigGrantFullaccesspermissiontomanager.IsEnabled = false;
			textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = false;
			checkBoxExchangeHideFromGlobalAddressList.IsEnabled = false;
			checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = false;
			checkBoxExchangeClearOutofOfficeMessage.IsEnabled = false;
			textBoxExchangeSetOutofOfficeTo.IsEnabled = false;
			checkBoxRemoveCalendarItems.IsEnabled = false;
			radioExchangeForwardEmailTo.IsEnabled = false;
			textBoxExchangeForwardEmailto.IsEnabled = false;
			radioForwardEmailToManager.IsEnabled = false;
			checkBoxExchangeExportMailboxToPST.IsEnabled = false;
			checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = false;
			checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = false;
			this.textBoxMeetingCancelationMessage.IsEnabled = false;
			this.textBoxMoveMailboxTo.IsEnabled = false;
		}

		private void checkBoxExchangeDisableMailbox_Unchecked(object sender, RoutedEventArgs e)
		{
			textBoxDistributionListOwnership.IsEnabled = true;
			checkBoxUserconfigGrantFullaccesspermissiontomanager.IsEnabled = true;
			textBoxuserconfiggrantfullaccesspermissionto.IsEnabled = true;
			checkBoxExchangeHideFromGlobalAddressList.IsEnabled = true;
			checkBoxExchangeUnHideFromGlobalAddressList.IsChecked = true;
			checkBoxExchangeClearOutofOfficeMessage.IsEnabled = true;
			textBoxExchangeSetOutofOfficeTo.IsEnabled = true;
			checkBoxRemoveCalendarItems.IsEnabled = true;
			radioExchangeForwardEmailTo.IsEnabled = true;
			textBoxExchangeForwardEmailto.IsEnabled = true;
			radioForwardEmailToManager.IsEnabled = true;
			checkBoxExchangeExportMailboxToPST.IsEnabled = true;
			checkBoxExchangeExportArchiveMailboxToPST.IsEnabled = true;
			checkBoxExchangeClearAllUsersFromSendOnBehalfPermissions.IsEnabled = true;
			this.textBoxMeetingCancelationMessage.IsEnabled = true;
			this.textBoxMoveMailboxTo.IsEnabled = true;
		}

		/// <summary>
		/// Adds the typed name only when it has at least two characters, then selects the last
		/// entry and clears the text box. On an empty list the index is set to -1, which clears the
		/// selection.
		/// </summary>
		private void buttonEnvironmentConfigExchangeResourceMailboxes_Click(object sender, RoutedEventArgs e)
		{
			if (this.textBoxEnvironmentConfigResourceMailboxesAdd.Text.Length > 1)
			{
				this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Add(this.textBoxEnvironmentConfigResourceMailboxesAdd.Text);
			}
			this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex = this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count - 1;
			this.textBoxEnvironmentConfigResourceMailboxesAdd.Text = "";
		}

		/// <summary>
		/// Removes the selected entry and moves the selection back to the first item.
		/// </summary>
		private void buttonEnvironmentConfigExchangeResourceMailboxesRemove_Click(object sender, RoutedEventArgs e)
		{
			if (this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex >= 0)
			{
				this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.RemoveAt(this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex);
				this.comboBoxEnvironmentConfigExchangeResourceMailboxes.SelectedIndex = 0;
			}
		}

		private void checkBoxExchangeExportMailboxToPST_Checked(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Removing calendar items needs at least one resource mailbox in the list; otherwise the
		/// box is unticked.
		/// </summary>
		private void checkBoxRemoveCalendarItems_Checked(object sender, RoutedEventArgs e)
		{
			if (this.comboBoxEnvironmentConfigExchangeResourceMailboxes.Items.Count <= 0)
			{
				MessageBox.Show("Please configure list of Resource Mailboxes under Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				this.checkBoxRemoveCalendarItems.IsChecked = false;
			}
		}

		/// <summary>
		/// Each check runs independently, so several messages can appear in one click.
		/// </summary>
		private void checkBoxExchangeMailbox_Checked(object sender, RoutedEventArgs e)
		{
			if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedItem == null)
			{
				this.checkBoxExchangeMailbox.IsChecked = false;
				MessageBox.Show("Please configure Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			// Index 0 is Exchange 2007 by the load order, so any later version needs a server
			// name.
			if (this.comboBoxEnvironmentConfigExchangeVersion.SelectedIndex > 0 && this.textBoxEnvironmentConfigExchangeServer.Text.Length < 1)
			{
				this.checkBoxExchangeMailbox.IsChecked = false;
				MessageBox.Show("Please configure Exchange Server under Environment Config > Exchange", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			// The PST path is rejected when empty or when it contains ":\", which marks a
			// drive-letter local path such as C:\pst. A UNC path like \\server\share passes. The
			// `|` evaluates both tests, and the result is the same as with `||`.
			if (this.checkBoxExchangeExportMailboxToPST.IsChecked == true && (this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Length < 1 | this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Contains(":\\")))
			{
				MessageBox.Show("Please configure PST Export path under: Environment Config > File Operations. This share must be a remote share and Exchange Trusted Subsystem must have full access to the share.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				this.checkBoxExchangeExportMailboxToPST.IsChecked = false;
			}
			if (this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked == true && (this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Length < 1 | this.textBoxEnvironmentConfigExchangePSTExportPath.Text.Contains(":\\")))
			{
				MessageBox.Show("Please configure PST Export path under: Environment Config > File Operations. This share must be a remote share and Exchange Trusted Subsystem must have full access to the share.", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
				this.checkBoxExchangeExportArchiveMailboxToPST.IsChecked = false;
			}
		}

		private void checkBoxLyncAccount_Checked(object sender, RoutedEventArgs e)
		{
			if (this.textBoxEnvironmentConfigLyncServer.Text.Length < 1)
			{
				this.checkBoxLyncAccount.IsChecked = false;
				MessageBox.Show("Please configure Lync Server under Environment Config > Lync", "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
		}
		
		#region "handle asynchronous terminate user operation"
		/// <summary>
		/// Runs on the BackgroundWorker thread, so it must not touch controls; progress goes out
		/// through ReportProgress. It resets the shared error flag, runs the SalesForce step,
		/// enters run-as impersonation when configured, stamps every user entry with the executing
		/// account, and hands the entries to TermProcessor.
		/// </summary>
		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Static flag shared with RunWorkerCompleted. It is reset here so a previous run's
			// errors do not carry over, and the processors may set it during this run.
			IdentConstants.CompletedWithErrors = false;
			// `as` yields null for a non-ZTermData argument, and the next lines then throw
			// NullReferenceException.
			ZTermData param = e.Argument as ZTermData;
			LoggerSimple.LogInfo("Start to terminate user.");
			TermProcessor processor = new TermProcessor();
			// Subscribed before processing starts so the processor's progress from the start
			// reaches the progress bar.
			processor.ProgressUpdateHandler += this.processor_ProgressUpdateHandler;
			// Only the first user's entry decides whether the SalesForce step runs. The step runs
			// before impersonation, under the interactive account.
			if(param.newTermDatas[0].UserConfigSalesForce){
				SalesforceTermProcessor salesforceProcessor = new SalesforceTermProcessor();
				salesforceProcessor.disableSalesForceUser(param.saleForceTermData, null);
			}
			RunAsConfiguration config = PersistSetting.getInstance().RunAsConfig;
			WrapperImpersonationContext context = null;
			if (config != null && config.EnableRunAs) {
				LoggerSimple.LogInfo("Terminate user by run-as user: " + config.UserName);
				// The stored password is decrypted only at this point and passed straight to the
				// impersonation context.
				context = new WrapperImpersonationContext(config.DomainName, config.UserName, Crypto.decrypt(config.Password));
				context.Enter();
			}

			// This is read after impersonation has started, so it records the run-as account when
			// run-as is enabled and the interactive user otherwise. Every selected user's entry (a
			// separate copy per user) gets it, since each user's ownership steps and report read it.
			foreach (NewTermData termUser in param.newTermDatas) { termUser.ExecutingUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name; }
			// Logs only the first entry, which holds the same account name as every other entry.
			LoggerSimple.LogInfo("Start to terminate user, currentTermUser: " + param.newTermDatas[0].ExecutingUser);
			processor.processTermOprations(param.newTermDatas, param.termDataExchange2007, param.termDataExchange2010);
			// Impersonation is left only when it was entered above.
			if (context != null) {
				context.Leave();
			}
		}

		
		

		/// <summary>
		/// Raised by TermProcessor on the worker thread; ReportProgress marshals the value to the
		/// UI thread's ProgressChanged handler.
		/// </summary>
		private void processor_ProgressUpdateHandler(object sender, int progress)
		{
			backgroundWorker.ReportProgress(progress);
		}

		/// <summary>
		/// Runs on the UI thread after DoWork ends. It re-enables the terminate button, reports
		/// success or errors from the shared flag that DoWork reset, and resets the progress bar to
		/// 0.
		/// </summary>
		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.buttonTermUser.IsEnabled = true;
			if (!IdentConstants.CompletedWithErrors)
			{
				this.textBlockStatus.Text = "Completed . . . ";
			}
			else
			{
				this.textBlockStatus.Text = "Completed with errors... ";
			}
			this.progressBar1.Value = 0;
		}
		#endregion





	}
}
