/*
 * Shows a read-only summary of the termination tasks chosen for a user and records whether the
 * operator accepts them. The caller assigns the data properties before the window loads. On
 * Window_Loaded, each enabled area (AD, Exchange, Lync, file operations, Office 365, Salesforce)
 * gets its tab made visible and its content filled with ADData followed by label and value lines.
 * The first visible tab is then selected. Either button stores the answer in isConfirmed and
 * closes the window, so the caller reads isConfirmed once the window has closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace SelvaTor.DialogBoxes
{
    /// <summary>
    /// Interaction logic for ConfirmUser.xaml
    /// </summary>
    public partial class ConfirmUser : Window
    {
        public ConfirmUser()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Read only when the first selection has UserConfigSalesForce set, and must be assigned in
        /// that case.
        /// </summary>
        public SaleforceTermData saleForceTermData { get; set; }

        /// <summary>
        /// Supplies the Exchange section only when the first selection's EnvConfigExchangeVersion
        /// is exactly "Exchange 2007".
        /// </summary>
        public NewTermDataExchange2007 termDataExchange2007 { get; set; }

        /// <summary>
        /// Supplies the Exchange section for every other version string, so it must be assigned
        /// whenever mailbox tasks are on and the version is not "Exchange 2007".
        /// </summary>
        public NewTermDataExchange2010 termDataExchange2010 { get; set; }

        /// <summary>
        /// All term entries chosen for the run; a null or empty list skips the whole load logic and
        /// leaves every content area unfilled.
        /// </summary>
        public List<NewTermData> AllTermSelections { get; set; }

        /// <summary>
        /// Text placed in front of every section's summary, so each visible tab repeats it at the
        /// top.
        /// </summary>
        public string ADData { get; set; }

        /// <summary>
        /// Result of the dialog: true from Button_Click, false from Button_Click_1, and false by
        /// default if the window is closed any other way.
        /// </summary>
        public bool isConfirmed { get; set; }

        #endregion

        #region Events


        /// <summary>
        /// Builds every section's text once when the window loads, so the data properties must
        /// already be assigned by then or later edits are not reflected.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The AD section is the only one built from every entry; each AD-enabled entry
            // rewrites Contents_AD, so the text of the last such entry is what stays shown.
            if (AllTermSelections != null && AllTermSelections.Count > 0)
            {
                foreach (var termData in AllTermSelections)
                {
                    if (termData.UserConfigADAccount == true)
                    {
                        tabAD.Visibility = System.Windows.Visibility.Visible;
                        StringBuilder ADInformation = new StringBuilder();
                        // Each line is a label, tab characters to line up the columns, and a
                        // value.
                        ADInformation.AppendLine("Domain:\t\t" + termData.EnvConfigADTermDomain);
                        ADInformation.AppendLine("Organizational Unit:\t\t" + termData.EnvConfigADTermOU);
                        // Each flag is compared with true and shown as Yes or No, e.g. a true
                        // TasksADDisableADAccount gives the line ending in Yes.
                        ADInformation.AppendLine("Disable AD Account:\t\t" + (termData.TasksADDisableADAccount == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Reset AD Password:\t\t" + (termData.TasksADResetADPassword == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Move Users to Termed Users OU:\t" + (termData.TasksADMoveToTermedOU == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Remove AD Group Membership:\t" + (termData.TasksADRemoveGroups == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Clear AD Manager Field:\t\t" + (termData.TasksADClearManager == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Remove AD Account:\t\t" + (termData.TasksADRemoveAccount == true ? "Yes" : "No"));
                        Contents_AD.Content = ADData + ADInformation;                        
                    }
                }
                // All remaining sections read only the first entry, so later entries change
                // nothing beyond the AD tab.
                var selections = AllTermSelections[0];
                if (selections.UserConfigExchangeMailbox)
                {
                    tabEM.Visibility = System.Windows.Visibility.Visible;
                    StringBuilder ADInformation = new StringBuilder();
                    // Exact, case-sensitive comparison: any other value, such as "Exchange 2010",
                    // takes the 2010 branch and reads termDataExchange2010.
                    if (selections.EnvConfigExchangeVersion == "Exchange 2007")
                    {
                        ADInformation.AppendLine("Exchange Version:\t\t\t" + selections.EnvConfigExchangeVersion);
                        ADInformation.AppendLine("Hide From Global Address List:\t" + (termDataExchange2007.TasksExchangeHideFromGAL == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Disable Mailbox:\t\t\t" + (termDataExchange2007.TasksExchangeDisableMailbox == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Export Archive to PST:\t\t" + (termDataExchange2007.TasksExchangeExportArchiveToPST == true ? "Yes" : "No"));
                        // The forwarding address line appears only when the forward radio flag is
                        // set, while the manager-forward and full-access lines are always listed.
                        if (termDataExchange2007.TasksExchangeForwardEmailRadio)
                            ADInformation.AppendLine("Forward Email to:\t\t" + termDataExchange2007.TasksExchangeForwardEmailto);

                        ADInformation.AppendLine("Forward Email to AD Manger:\t" + (termDataExchange2007.TasksExchangeForwardEmailtoADmanager == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Grant Full Access to (Manager):\t" + termDataExchange2007.TasksExchangeGrantFullAccessto);
                    }
                    else
                    {
                        ADInformation.AppendLine("Exchange Version:\t\t\t\t" + selections.EnvConfigExchangeVersion);
                        ADInformation.AppendLine("Change Distribution List Ownership to:\t" + termDataExchange2010.TasksExchangeChangeDLOwner);
                        ADInformation.AppendLine("Hide From Global Address List:\t\t" + (termDataExchange2010.TasksExchangeHideFromGAL == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Cancel Meetings:\t\t\t\t" + (termDataExchange2010.TasksExchange2010CancelMeetings == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Clear out of Office Message:\t\t" + (termDataExchange2010.TasksExchange2010ClearOOO == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Disable Exchange Active Sync:\t\t" + (termDataExchange2010.TasksExchange2010DisableExchangeActiveSync == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Disable IMAP4:\t\t\t\t" + (termDataExchange2010.TasksExchange2010DisableIMAP4 == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Disable MAPI:\t\t\t\t" + (termDataExchange2010.TasksExchange2010DisableMAPI == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Disable Outlook Web App:\t\t\t" + (termDataExchange2010.TasksExchange2010DisableOutlookWebApp == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Disable POP3:\t\t\t\t" + (termDataExchange2010.TasksExchange2010DisablePOP3 == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Disable Mailbox:\t\t\t\t" + (termDataExchange2010.TasksExchangeDisableMailbox == true ? "Yes" : "No"));
                        if (termDataExchange2010.TasksExchangeForwardEmailRadio)
                            ADInformation.AppendLine("Forward Email to:\t\t" + termDataExchange2010.TasksExchangeForwardEmailto);

                        ADInformation.AppendLine("Forward Email to AD Manger:\t\t" + (termDataExchange2010.TasksExchangeForwardEmailtoADmanager == true ? "Yes" : "No"));
                        ADInformation.AppendLine("Grant Full Access to (Manager):\t\t" + termDataExchange2010.TasksExchangeGrantFullAccessto);
                        ADInformation.AppendLine("Set out of office to:\t\t\t" + termDataExchange2010.TasksExchange2010SetOOO);
                    }
                    // This section calls ToString explicitly; the other sections concatenate the
                    // StringBuilder directly, which yields the same text.
                    Contents_EM.Content = ADData + ADInformation.ToString();
                }
                if (selections.UserConfigLyncAccount)
                {
                    tabLync.Visibility = System.Windows.Visibility.Visible;
                    StringBuilder ADInformation = new StringBuilder();
                    ADInformation.AppendLine("Lync FrontEnd Server:\t\t" + selections.EnvConfigLyncLyncServer);
                    ADInformation.AppendLine("Disable Lync Account:\t\t" + (selections.TasksLyncDisableLync == true ? "Yes" : "No"));                    
                    Contents_Lync.Content = ADData + ADInformation;
                }
                if (selections.UserConfigFileOperations)
                {
                    tabCS.Visibility = System.Windows.Visibility.Visible;
                    StringBuilder ADInformation = new StringBuilder();
                    ADInformation.AppendLine("Copy Home Folder:\t\t" + (selections.TasksFileMoveHomeFolder == true ? "Yes" : "No"));
                    // Destination paths are listed only when their copy flag is true, so a
                    // disabled copy shows just its No line.
                    if (selections.TasksFileMoveHomeFolder)
                        ADInformation.AppendLine("Copy Home Folder to:\t\t" + selections.EnvConfigFileHomeFolerDestPath);
                    ADInformation.AppendLine("Remove Home Folder:\t\t" + (selections.TasksFileRemoveHomeFolder == true ? "Yes" : "No"));
                    ADInformation.AppendLine("Copy Profile Path:\t\t\t" + (selections.TaskscheckBoxCopyProfilePathto == true ? "Yes" : "No"));
                    if (selections.TaskscheckBoxCopyProfilePathto)
                        ADInformation.AppendLine("Copy Profile Path to:\t\t" + selections.TaskstextBoxCopyProfilePathto);
                    ADInformation.AppendLine("Remove Profile Path:\t\t" + (selections.TaskscheckBoxRemoveProfilePath == true ? "Yes" : "No"));
                    ADInformation.AppendLine("Copy Custom User Folder:\t\t" + (selections.TasksFileCopyCustomFolder == true ? "Yes" : "No"));
                    // Both the source and destination folder lines depend on the same
                    // TasksFileCopyCustomFolder flag, checked once per line.
                    if (selections.TasksFileCopyCustomFolder)
                        ADInformation.AppendLine("Copy Custom User Folder From:\t\t" + selections.EnvConfigCustomFolderFolerSrctPath);
                    if (selections.TasksFileCopyCustomFolder)
                        ADInformation.AppendLine("Copy Custom User Folder To:\t\t" + selections.EnvConfigCustomFolderFolerDstPath);
                    ADInformation.AppendLine("Remove Source Folder:\t\t" + (selections.TasksFileRemoveCustomFolder == true ? "Yes" : "No"));
                    ADInformation.AppendLine("Run Custom Script:\t\t" + (selections.TasksFileRunCustomScript == true ? "Yes" : "No"));
                    // Script path and run time are always listed, even when Run Custom Script
                    // shows No.
                    ADInformation.AppendLine("Script Path:\t\t\t" + selections.TasksFileCustomScriptPath);
                    ADInformation.AppendLine("Run Script at:\t\t\t" + selections.TasksCustomScriptRunAt);             
                    Contents_CS.Text = ADData + ADInformation;
                }
                if (selections.UserConfigOffice365)
                {
                    tabOffice365.Visibility = System.Windows.Visibility.Visible;
                    StringBuilder ADInformation = new StringBuilder();
                    ADInformation.AppendLine("Remove User:\t\t\t" + (selections.TaskConfigOffice365RemoveUser == true ? "Yes" : "No"));
                    ADInformation.AppendLine("Remove License:\t\t\t" + (selections.TaskConfigOffice365RemoveLicense == true ? "Yes" : "No"));
                    ADInformation.AppendLine("Clear Out Of Office:\t\t" + (selections.TaskConfigOffice365ClearOOO == true ? "Yes" : "No"));
                    // The out-of-office text line is controlled by the ClearOOO flag rather than
                    // by a flag of its own.
                    if (selections.TaskConfigOffice365ClearOOO)
                        ADInformation.AppendLine("Set Out of Office to:\t\t" + selections.TaskConfigOffice365SetOOOto);
                    ADInformation.AppendLine("Hide from GAL:\t\t\t" + (selections.TaskConfigOffice365HideUserFromGAL == true ? "Yes" : "No"));
                    ADInformation.AppendLine("Change DL Ownership to:\t\t" + selections.TaskConfigOffice365ChangeDLOwnerto);
                    ADInformation.AppendLine("Forward EMail to:\t\t\t" + selections.TaskConfigOffice365ForwardEmailTo);
                    // Reads slots 0 to 14 and labels them 1 to 15, e.g. slot 0 becomes
                    // CustomAttribute1; the array needs at least 15 elements, and blank or
                    // whitespace-only slots are left out of the summary.
                    for (int i = 1; i <= 15; i++)
                    {
                        if (!String.IsNullOrWhiteSpace(selections.TaskConfigOffice365SetCustomAttributes[i - 1]))
                            ADInformation.AppendLine("Set CustomAttribute" + i.ToString() + " to:\t\t" + selections.TaskConfigOffice365SetCustomAttributes[i - 1]);
                    }
                    Contents_O365.Content = ADData + ADInformation;
                }
                if (selections.UserConfigSalesForce)
                {
                    tabSF.Visibility = System.Windows.Visibility.Visible;
                    StringBuilder ADInformation = new StringBuilder();
                    // Salesforce values come from saleForceTermData, not from the selection entry,
                    // even though the selection decides whether the tab is shown.
                    ADInformation.AppendLine("Disable Sales Force User:\t\t" + (saleForceTermData.TaskConfigSalesForceDisableUser == true ? "Yes" : "No"));
                    ADInformation.AppendLine("Username (Email Format):\t\t" + saleForceTermData.TaskConfigSalesForceUsername);
                    Contents_SF.Content = ADData + ADInformation;
                }                             
                // Selects the first tab reporting IsVisible, so the dialog opens on the first
                // section that was shown; if none is visible, the selection stays as it was.
                foreach (TabItem item in tabConfirmUser.Items)
                {
                    if (item.IsVisible)
                    {
                        item.IsSelected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Confirm path: records acceptance before closing so the value is ready when the caller
        /// resumes.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            isConfirmed = true;
            this.Close();
        }

        /// <summary>
        /// Cancel path: stores false explicitly and closes the window.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            isConfirmed = false;
            this.Close();
        }

        #endregion

    }
}
