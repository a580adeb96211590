/*
 * Shows a summary of the tasks selected for a user, one tab per system, and records whether the
 * user accepted it. The caller fills the public properties before the window loads; Window_Loaded
 * then makes visible and fills only the tabs whose configuration flag is set, putting ADData ahead
 * of each summary. The Active Directory tab reads every selection, while the Exchange, Lync, file,
 * Office 365 and Salesforce tabs read only the first selection plus the separate Exchange and
 * Salesforce objects. The two button handlers set isConfirmed and then close, so the caller reads
 * the result once the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor.DialogBoxes
{
	/// <summary>
	/// Interaction logic for ConfirmUser.xaml
	/// </summary>
	public partial class ConfirmUser : System.Windows.Window
	{
		/// <summary>
		/// Read only when the first selection enables Salesforce; it must be non-null by then, or
		/// reading its flags throws a NullReferenceException.
		/// </summary>
		public SaleforceTermData saleForceTermData { get; set; }
		/// <summary>
		/// Read only when the first selection's Exchange version is exactly "Exchange 2007"; in
		/// that case it must be non-null.
		/// </summary>
		public NewTermDataExchange2007 termDataExchange2007 { get; set; }
		/// <summary>
		/// Read for any other Exchange version value, null included, whenever the first selection
		/// enables Exchange, so it must be set in that case.
		/// </summary>
		public NewTermDataExchange2010 termDataExchange2010 { get; set; }
		/// <summary>
		/// Every entry feeds the AD tab, but only the entry at index 0 feeds the other tabs; null
		/// or an empty list makes Window_Loaded do nothing.
		/// </summary>
		public List<NewTermData> AllTermSelections { get; set; }
		/// <summary>
		/// Text placed ahead of each tab's summary, so every visible tab repeats it.
		/// </summary>
		public string ADData { get; set; }

		/// <summary>
		/// False by default, so a dialog closed without either button reports not confirmed.
		/// </summary>
		public bool isConfirmed { get; set; }

		public ConfirmUser()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Builds each tab's text from the public properties, so those must already be assigned
		/// when this runs.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{


			if (this.AllTermSelections != null && this.AllTermSelections.Count > 0)
			{
				foreach (NewTermData selection in this.AllTermSelections)
				{
					// Each AD-enabled selection overwrites Contents_AD, so with two such
					// selections only the later one's settings appear.
					if (selection.UserConfigADAccount == true)
					{
						this.tabAD.Visibility = Visibility.Visible;
						StringBuilder display = new StringBuilder();
						// The tab characters line the values up in columns, which is why the
						// number of tabs differs from label to label.
						display.AppendLine("Domain:\t\t" + selection.EnvConfigADTermDomain);
						display.AppendLine("Organizational Unit:\t\t" + selection.EnvConfigADTermOU);

						display.AppendLine("Disable AD Account:\t\t" + (selection.TasksADDisableADAccount ? "Yes" : "No"));
						display.AppendLine("Reset AD Password:\t\t" + (selection.TasksADResetADPassword ? "Yes" : "No"));
						display.AppendLine("Move Users to Termed Users OU:\t" + (selection.TasksADMoveToTermedOU ? "Yes" : "No"));
						display.AppendLine("Remove AD Group Membership:\t" + (selection.TasksADRemoveGroups ? "Yes" : "No"));
						display.AppendLine("Clear AD Manager Field:\t\t" + (selection.TasksADClearManager ? "Yes" : "No"));
						display.AppendLine("Remove AD Account:\t\t" + (selection.TasksADRemoveAccount ? "Yes" : "No"));
						this.Contents_AD.Content = this.ADData + display?.ToString();


					}
				}

				// From here on, the first selection alone decides which of the remaining tabs
				// appear and what they show.
				var refrence = this.AllTermSelections[0];

				if (refrence.UserConfigExchangeMailbox)
				{


					this.tabEM.Visibility = Visibility.Visible;

					StringBuilder displayEm = new StringBuilder();

					// The comparison is exact and case-sensitive, so "exchange 2007" or any other
					// value takes the 2010 branch.
					if (refrence.EnvConfigExchangeVersion == "Exchange 2007")
					{


						displayEm.AppendLine("Exchange Version:\t\t\t" + refrence.EnvConfigExchangeVersion);

						displayEm.AppendLine("Hide From Global Address List:\t" + (this.termDataExchange2007.TasksExchangeHideFromGAL ? "Yes" : "No"));
						displayEm.AppendLine("Disable Mailbox:\t\t\t" + (this.termDataExchange2007.TasksExchangeDisableMailbox ? "Yes" : "No"));
						displayEm.AppendLine("Export Archive to PST:\t\t" + (this.termDataExchange2007.TasksExchangeExportArchiveToPST ? "Yes" : "No"));
						// The forward-to address is listed only when the forwarding radio option
						// is on, while the manager-forward flag is listed either way.
						if (this.termDataExchange2007.TasksExchangeForwardEmailRadio)
						{
							displayEm.AppendLine("Forward Email to:\t\t" + this.termDataExchange2007.TasksExchangeForwardEmailto);
						}
						displayEm.AppendLine("Forward Email to AD Manger:\t" + (this.termDataExchange2007.TasksExchangeForwardEmailtoADmanager ? "Yes" : "No"));
						displayEm.AppendLine("Grant Full Access to (Manager):\t" + this.termDataExchange2007.TasksExchangeGrantFullAccessto);
					}
					else
					{

						displayEm.AppendLine("Exchange Version:\t\t\t\t" + refrence.EnvConfigExchangeVersion);

						displayEm.AppendLine("Change Distribution List Ownership to:\t" + this.termDataExchange2010.TasksExchangeChangeDLOwner);
						displayEm.AppendLine("Hide From Global Address List:\t\t" + (this.termDataExchange2010.TasksExchangeHideFromGAL ? "Yes" : "No"));
						displayEm.AppendLine("Cancel Meetings:\t\t\t\t" + (this.termDataExchange2010.TasksExchange2010CancelMeetings ? "Yes" : "No"));
						displayEm.AppendLine("Clear out of Office Message:\t\t" + (this.termDataExchange2010.TasksExchange2010ClearOOO ? "Yes" : "No"));
						displayEm.AppendLine("Disable Exchange Active Sync:\t\t" + (this.termDataExchange2010.TasksExchange2010DisableExchangeActiveSync ? "Yes" : "No"));
						displayEm.AppendLine("Disable IMAP4:\t\t\t\t" + (this.termDataExchange2010.TasksExchange2010DisableIMAP4 ? "Yes" : "No"));
						displayEm.AppendLine("Disable MAPI:\t\t\t\t" + (this.termDataExchange2010.TasksExchange2010DisableMAPI ? "Yes" : "No"));
						displayEm.AppendLine("Disable Outlook Web App:\t\t\t" + (this.termDataExchange2010.TasksExchange2010DisableOutlookWebApp ? "Yes" : "No"));
						displayEm.AppendLine("Disable POP3:\t\t\t\t" + (this.termDataExchange2010.TasksExchange2010DisablePOP3 ? "Yes" : "No"));

						displayEm.AppendLine("Disable Mailbox:\t\t\t\t" + (this.termDataExchange2010.TasksExchangeDisableMailbox ? "Yes" : "No"));
						if (this.termDataExchange2010.TasksExchangeForwardEmailRadio)
						{
							displayEm.AppendLine("Forward Email to:\t\t" + this.termDataExchange2010.TasksExchangeForwardEmailto);
						}
						displayEm.AppendLine("Forward Email to AD Manger:\t\t" + (this.termDataExchange2010.TasksExchangeForwardEmailtoADmanager ? "Yes" : "No"));
						displayEm.AppendLine("Grant Full Access to (Manager):\t\t" + this.termDataExchange2010.TasksExchangeGrantFullAccessto);
						displayEm.AppendLine("Set out of office to:\t\t\t" + this.termDataExchange2010.TasksExchange2010SetOOO);
					}

					this.Contents_EM.Content = this.ADData + displayEm.ToString();

				}

				if (refrence.UserConfigLyncAccount)
				{
					this.tabLync.Visibility = Visibility.Visible;
					StringBuilder displayLync = new StringBuilder();
					displayLync.AppendLine("Lync FrontEnd Server:\t\t" + refrence.EnvConfigLyncLyncServer);
					displayLync.AppendLine("Disable Lync Account:\t\t" + (refrence.TasksLyncDisableLync ? "Yes" : "No"));

					this.Contents_Lync.Content = this.ADData + displayLync?.ToString();

				}


				if (refrence.UserConfigFileOperations)
				{
					this.tabCS.Visibility = Visibility.Visible;
					StringBuilder displayCS = new StringBuilder();
					displayCS.AppendLine("Copy Home Folder:\t\t" + (refrence.TasksFileMoveHomeFolder ? "Yes" : "No"));
					// The destination is listed only when copying is on, but the removal flag is
					// listed regardless.
					if (refrence.TasksFileMoveHomeFolder)
					{
						displayCS.AppendLine("Copy Home Folder to:\t\t" + refrence.EnvConfigFileHomeFolerDestPath);
					}
					displayCS.AppendLine("Remove Home Folder:\t\t" + (refrence.TasksFileRemoveHomeFolder ? "Yes" : "No"));
					displayCS.AppendLine("Copy Profile Path:\t\t\t" + (refrence.TaskscheckBoxCopyProfilePathto ? "Yes" : "No"));
					if (refrence.TaskscheckBoxCopyProfilePathto)
					{
						displayCS.AppendLine("Copy Profile Path to:\t\t" + refrence.TaskstextBoxCopyProfilePathto);
					}
					displayCS.AppendLine("Remove Profile Path:\t\t" + (refrence.TaskscheckBoxRemoveProfilePath ? "Yes" : "No"));
					displayCS.AppendLine("Copy Custom User Folder:\t\t" + (refrence.TasksFileCopyCustomFolder ? "Yes" : "No"));
					// The source and destination lines both depend on the same copy flag, so they
					// appear together or not at all.
					if (refrence.TasksFileCopyCustomFolder)
					{
						displayCS.AppendLine("Copy Custom User Folder From:\t\t" + refrence.EnvConfigCustomFolderFolerSrctPath);
					}
					if (refrence.TasksFileCopyCustomFolder)
					{
						displayCS.AppendLine("Copy Custom User Folder To:\t\t" + refrence.EnvConfigCustomFolderFolerDstPath);
					}
					displayCS.AppendLine("Remove Source Folder:\t\t" + (refrence.TasksFileRemoveCustomFolder ? "Yes" : "No"));
					// The script path and run time are listed even when running the script is off.
					displayCS.AppendLine("Run Custom Script:\t\t" + (refrence.TasksFileRunCustomScript ? "Yes" : "No"));
					displayCS.AppendLine("Script Path:\t\t\t" + refrence.TasksFileCustomScriptPath);
					displayCS.AppendLine("Run Script at:\t\t\t" + refrence.TasksCustomScriptRunAt);

					this.Contents_CS.Text = this.ADData + displayCS?.ToString();
				}


				if (refrence.UserConfigOffice365)
				{
					tabOffice365.Visibility = Visibility.Visible;
					var displayOffice365 = new StringBuilder();
					displayOffice365.AppendLine("Remove User:\t\t\t" + (refrence.TaskConfigOffice365RemoveUser ? "Yes" : "No"));
					displayOffice365.AppendLine("Remove License:\t\t\t" + (refrence.TaskConfigOffice365RemoveLicense ? "Yes" : "No"));
					displayOffice365.AppendLine("Clear Out Of Office:\t\t" + (refrence.TaskConfigOffice365ClearOOO ? "Yes" : "No"));
					// The out-of-office text is listed only when clearing is on.
					if (refrence.TaskConfigOffice365ClearOOO)
					{
						displayOffice365.AppendLine("Set Out of Office to:\t\t" + refrence.TaskConfigOffice365SetOOOto);
					}
					displayOffice365.AppendLine("Hide from GAL:\t\t\t" + (refrence.TaskConfigOffice365HideUserFromGAL ? "Yes" : "No"));
					displayOffice365.AppendLine("Change DL Ownership to:\t\t" + refrence.TaskConfigOffice365ChangeDLOwnerto);
					displayOffice365.AppendLine("Forward EMail to:\t\t\t" + refrence.TaskConfigOffice365ForwardEmailTo);

					// This reads indexes 0 through 14, so TaskConfigOffice365SetCustomAttributes
					// needs at least 15 entries; for example, i = 3 reads index 2 and prints "Set
					// CustomAttribute3 to:". Blank or whitespace entries are skipped, so unused
					// slots add no line.
					for (int i = 1; i <= 15; i++)
					{
						if (!string.IsNullOrWhiteSpace(refrence.TaskConfigOffice365SetCustomAttributes[i - 1]))
						{
							displayOffice365.AppendLine("Set CustomAttribute" + i.ToString() + " to:\t\t" + refrence.TaskConfigOffice365SetCustomAttributes[i - 1]);
						}
					}




					this.Contents_O365.Content = this.ADData + displayOffice365?.ToString();
				}

				if (refrence.UserConfigSalesForce == true)
				{
					this.tabSF.Visibility = Visibility.Visible;
					var displaySF = new StringBuilder();

					displaySF.AppendLine("Disable Sales Force User:\t\t" + (this.saleForceTermData.TaskConfigSalesForceDisableUser ? "Yes" : "No"));
					displaySF.AppendLine("Username (Email Format):\t\t" + this.saleForceTermData.TaskConfigSalesForceUsername);

					this.Contents_SF.Content = this.ADData + displaySF?.ToString();
				}
				// Selects the first tab whose IsVisible is true and stops, so at most one tab is
				// preselected; if none is visible, the selection is left as it was.
				foreach (TabItem item in this.tabConfirmUser.Items)
				{
					if (item.IsVisible == true)
					{
						item.IsSelected = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Sets the result before Close so that a caller reading isConfirmed after the window
		/// closes sees acceptance.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			this.isConfirmed = true;
			this.Close();
		}

		/// <summary>
		/// Records refusal the same way; the explicit false matters only if isConfirmed was already
		/// true.
		/// </summary>
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			this.isConfirmed = false;
			this.Close();
		}
	}
}
