/*
 * Carries the settings of one term operation as public fields, grouped under AD, Exchange, Lync,
 * file, Office 365 and Google sections. setTermDataFromTemplate fills most fields from a
 * string-keyed template dictionary through Util helpers. It also decrypts the stored passwords
 * with Crypto.decrypt, splits the AD group list and takes the AD attribute modification set by
 * reference. Fields it does not read, such as ExecutingUser, the UserConfig flags and UserAdData,
 * keep the values they held before the call. shllowCopy clones the object so scalar fields can
 * differ per copy, while collections and other reference fields stay shared.
 */
using SelvaTor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;


namespace SelvaTor
{
    public class NewTermData
    {
        /*
         * 
         * 
         * Term ADD Config 
         * 
         */
        public string ExecutingUser;
        /// <summary>
        /// The UserConfig flags are not read from the template, so they keep whatever the caller
        /// assigns.
        /// </summary>
        public bool UserConfigADAccount;
        public bool UserConfigExchangeMailbox;
        public bool UserConfigLyncAccount;
        public bool UserConfigFileOperations;
        public bool UserConfigOffice365;
        public bool UserConfigSalesForce;
        public bool UserConfigGoogle;

        /* Google Term Config */
        public string EnvConfigGoogleDomain;
        /// <summary>
        /// The Google environment fields load from EnvironmentConfig_Google_* keys, not from keys
        /// matching their field names; e.g. this one comes from
        /// EnvironmentConfig_Google_PrimaryEmailFormat.
        /// </summary>
        public string EnvConfigGooglePrimaryEmailMacro;
        public string EnvConfigGoogleServiceAccountKeyFilePath;
        public string EnvConfigGoogleServiceAccountKeyEncrypted;
        public string EnvConfigGoogleDelegatedAdminEmail;

        /// <summary>
        /// The Google task fields load from template keys identical to their field names.
        /// </summary>
        public bool TaskConfigGoogleSuspendUser;
        public bool TaskConfigGoogleIsMoveUserToOU;
        public string TaskConfigGoogleMoveUserToOU;
        public bool TaskConfigGoogleDisableContactSharing;
        public bool TaskConfigGoogleRemoveFromAllGroups;
        public bool TaskConfigGoogleMdmRemoteWipe;
        public bool TaskConfigGoogleMdmWipeAccount;
        public string TaskConfigGoogleForwardEmailTo;
        public string TaskConfigGoogleOutOfOfficeReply;
        public string TaskConfigGoogleDelegateEmail;
        public string TaskConfigGoogleTransferDriveDocsTo;
        public string TaskConfigGoogleGroupOwnershipTo;
        public string TaskConfigGoogleDelegateCalendarTo;
        public bool TaskConfigGoogleCancelFutureMeetings;
        public string TaskConfigGoogleMoveAliasTo;
        public bool TaskConfigGoogleDeleteUser;


        /*AD Task Config */
        public string EnvConfigADTermOU;
        public string EnvConfigADTermDomain; // "EnvironmentConfig_AD_Domain"
        public string EnvConfigADResetPassword; // "EnvConfigADResetPassword"
        /// <summary>
        /// Loaded from the IdentConstants.Exchange2010_Server key in the Office 365 section of the
        /// loader, not in the AD section.
        /// </summary>
        public string EnvConfigExchangeServer;

        /// <summary>
        /// The AD task flags and texts load from template keys identical to their field names.
        /// </summary>
        public bool TasksADDisableADAccount;
        public bool TasksADResetADPassword;
        public bool TasksADMoveToTermedOU;
        public bool TasksADRemoveGroups;
        public bool TasksADClearManager;
        public string TasksADDescription;
        public string TasksADNotes;
        public string TasksADNotesOperation;
        public string TasksADDescriptionOperation;
        public bool TasksADRemoveAccount;

        /// <summary>
        /// Replaced only when the template holds a non-blank UserConfig_ADGroup value; otherwise
        /// the earlier list is kept, which is null until something assigns one.
        /// </summary>
        public ArrayList TaskADGroups;

        /// <summary>
        /// Created per instance and never touched by the loader; a shallow copy refers to this same
        /// object.
        /// </summary>
        public AdUser UserAdData = new AdUser();

        /// <summary>
        /// Starts empty. The loader replaces it with the template's own set when the
        /// TasksADAttributeMOdifications key holds a value, and then this object and the template
        /// refer to one set.
        /// </summary>
        public HashSet<AdAttributeModification> adAttribModifications = new HashSet<AdAttributeModification>();

        /// <summary>
        /// Loaded from IdentConstants.TaskstextBoxCopyProfilePathto, while the matching flag uses
        /// IdentConstants.TaskscheckBoxCopyProfilePathto.
        /// </summary>
        public string TaskstextBoxCopyProfilePathto;
        public bool TaskscheckboxTakeOwnershipHomeFolder;
        public bool TaskscheckboxTakeOwnershipCustomFolder;
        public bool TaskscheckboxTakeOwnershipProfileFolder;
        public bool TaskscheckBoxCopyProfilePathto;

        public bool TaskscheckBoxRemoveProfilePath;

        /// <summary>
        /// Loaded from IdentConstants.TasksCustomScriptRunAt.
        /// </summary>
        public string TasksCustomScriptRunAt;

        /* Exchange Config */
        public string EnvConfigExchangeVersion;

        //Lync
        public string EnvConfigLyncLyncServer;
        public bool TasksLyncDisableLync;

            //files operation

            //source for custom folder copy or delete
        public string EnvConfigCustomFolderFolerSrctPath; // "EnvConfigCustomFolerSrcPath"
        public string EnvConfigCustomFolderFolerDstPath ; // "EnvConfigCustomFolerDestPath"
        public string EnvConfigFileHomeFolerDestPath;
        public string EnvConfigFilePSTDestPath;
        /// <summary>
        /// False until a load reads the EnvConfigFileExporttoxml key.
        /// </summary>
        public bool EnvConfigFileExporttoxml = false;

        //Files 
        public bool TasksFileMoveHomeFolder;
        public bool TasksFileRemoveHomeFolder;
        public bool TasksFileRemoveProfilePath;
        public bool TasksFileCopyCustomFolder;
        
        public bool TasksFileRemoveCustomFolder;
        public bool TasksFileRunCustomScript;
        public bool TasksExchangeAutoMapping;
        /// <summary>
        /// Script settings: the path comes from TasksFileCustomScriptPath, the custom argument from
        /// TasksFileScriptArgument, and the SAM account flag from
        /// IdentConstants.TasksScriptArgumentSAMACcount.
        /// </summary>
        public string TasksFileCustomScriptPath;
        public string TasksFileScriptArgumentCustom;
        public bool TasksFileScriptUseSamAccountNameArgument;

        //Office 365 EnvConfig
        public string EnvConfigOffice365UserID;
        /// <summary>
        /// Holds plain text after a load, because the loader passes the template value through
        /// Crypto.decrypt.
        /// </summary>
        public string EnvConfigOffice365Password;
        public string EnvConfigOffice365UPNsuffix;
        public string EnvConfigOffice365UPNMacro;
        public string EnvConfigOffice365Mode;
        public string EnvConfigOffice365HybridExchangeServer;
        public string EnvConfigOffice365AzureEnv;
        public string EnvConfigOffice365AccountSkuId;

        //TASK_Office365
        public string TaskConfigOffice365ResetPassword;
        public bool TaskConfigOffice365RemoveLicense;
        public bool TaskConfigOffice365RemoveUser;
        public bool TaskConfigOffice365HideUserFromGAL;
        public bool TaskConfigOffice365ConvertToSharedMailbox;
        /// <summary>
        /// These license-mode fields, along with DisablePlans, UsageLocation and AccountSkuUser,
        /// are not read by the loader and keep their earlier values.
        /// </summary>
        public string TaskConfigOffice365LicenseModeLicense;
        public string TaskConfigOffice365LicenseModeAccountServiePlan;
        public string TaskConfigOffice365DisablePlans;
        public string TaskConfigOffice365UsageLocation;
        public string TaskConfigOffice365AccountSkuUser;
        public string TaskConfigOffice365ChangeDLOwnerto;
        /// <summary>
        /// Allocated with 15 slots when the object is created; each load overwrites all 15, and a
        /// shallow copy shares this array.
        /// </summary>
        public string [] TaskConfigOffice365SetCustomAttributes = new string[15];
        public string TaskConfigOffice365SetOOOto;        
        public bool TaskConfigOffice365ForwardEmailToManager;
        public string TaskConfigOffice365ForwardEmailTo;
        public bool TaskConfigOffice365ClearOOO;
        public bool TaskConfigOffice365RemoveCalendarItems;
        public bool TaskRemoveUserFromAllDLs;

        public string TaskConfigOffice365GrantFullAccessPermissionTo;

        /// <summary>
        /// Not set by the loader; null until assigned.
        /// </summary>
        public ArrayList CustomAttrbutes
        {
            get;
            set;
        }

        /// <summary>
        /// Overwrites this object's settings from template tp, section by section. A null tp leaves
        /// everything unchanged. Values are looked up by key through Util.getDataAsString and
        /// Util.getDataAsBool, with false passed as the last argument of each flag lookup.
        /// </summary>
        public void setTermDataFromTemplate(IDictionary<string, object> tp)
        {
            if (tp == null)
            {
                return;
            }

            // ########### AD Task Config  #################
            EnvConfigADTermOU = Util.getDataAsString(tp, "EnvConfigADTermOU");
            // The AD domain comes from the EnvironmentConfig_AD_Domain key, not from a key named
            // after the field.
            EnvConfigADTermDomain = Util.getDataAsString(tp, "EnvironmentConfig_AD_Domain");
            string resetPwd = Util.getDataAsString(tp, "EnvConfigADResetPassword");
            // Decrypted only when present; a blank value leaves the previous
            // EnvConfigADResetPassword in place instead of clearing it.
            if (!String.IsNullOrWhiteSpace(resetPwd))
            {
                EnvConfigADResetPassword = Crypto.decrypt(resetPwd);
            }

            TasksADDisableADAccount = Util.getDataAsBool(tp, "TasksADDisableADAccount", false);
            TasksADResetADPassword = Util.getDataAsBool(tp, "TasksADResetADPassword", false);
            TasksADMoveToTermedOU = Util.getDataAsBool(tp, "TasksADMoveToTermedOU", false);
            TasksADRemoveGroups = Util.getDataAsBool(tp, "TasksADRemoveGroups", false);
            TasksADClearManager = Util.getDataAsBool(tp, "TasksADClearManager", false);
            TasksADDescription = Util.getDataAsString(tp, "TasksADDescription");
            TasksADDescriptionOperation = Util.getDataAsString(tp, "TasksADDescriptionOperation");
            TasksADNotes = Util.getDataAsString(tp, "TasksADNotes");
            TasksADNotesOperation = Util.getDataAsString(tp, "TasksADNotesOperation");
            TasksADRemoveAccount = Util.getDataAsBool(tp, "TasksADRemoveAccount", false);

            //only copy AD attribute modifications
            //because  all other macros these are transient data
            var ma = tp.ContainsKey("TasksADAttributeMOdifications") ? tp["TasksADAttributeMOdifications"] : null;
            if (ma != null)
            {
                // The cast needs the stored value to be a HashSet<AdAttributeModification> and
                // throws InvalidCastException otherwise. The template's set is used directly, not
                // copied, so later edits through either reference are shared.
                adAttribModifications = (HashSet<AdAttributeModification>)ma;
            }

            var userAdgroups = Util.getDataAsString(tp, "UserConfig_ADGroup");

            // The list is comma-separated. Blank entries are dropped but entries are not trimmed,
            // e.g. "g1, g2,," yields "g1" and " g2".
            if (!String.IsNullOrWhiteSpace(userAdgroups))
            {
                var gl = userAdgroups.Split(',');
                var agds = new ArrayList();
                foreach (var g in gl)
                {
                    if (!String.IsNullOrWhiteSpace(g))
                    {
                        agds.Add(g);
                    }
                }

                // A new list is assigned rather than entries being added to the old one, so groups
                // from an earlier load do not carry over.
                TaskADGroups = agds;
            }

            // ################ Term Task Config Options  #################

            TaskscheckBoxCopyProfilePathto = Util.getDataAsBool(tp,IdentConstants.TaskscheckBoxCopyProfilePathto, false);
            // The take-ownership flags load from TasksFileTakeOwnership* keys, not from keys named
            // like the fields.
            TaskscheckboxTakeOwnershipProfileFolder = Util.getDataAsBool(tp, "TasksFileTakeOwnershipProfileFolder", false);
            TaskscheckboxTakeOwnershipHomeFolder = Util.getDataAsBool(tp,"TasksFileTakeOwnershipHomeFolder", false);
            TaskscheckboxTakeOwnershipCustomFolder = Util.getDataAsBool(tp,"TasksFileTakeOwnershipCustomFolder", false);
            // Uses the same key as the next line, so TaskscheckBoxRemoveProfilePath and
            // TasksFileRemoveProfilePath always match after a load.
            TaskscheckBoxRemoveProfilePath = Util.getDataAsBool(tp, "TasksFileRemoveProfilePath", false);
            TasksFileRemoveProfilePath = Util.getDataAsBool(tp, "TasksFileRemoveProfilePath", false);
            TaskstextBoxCopyProfilePathto = Util.getDataAsString(tp, IdentConstants.TaskstextBoxCopyProfilePathto);
            TasksCustomScriptRunAt = Util.getDataAsString(tp, IdentConstants.TasksCustomScriptRunAt);

            // ########### Exchange Config Options #################
            EnvConfigExchangeVersion = Util.getDataAsString(tp, IdentConstants.EnvConfigExchangeServerVersion);
            // Loaded from the TasksExchangeAutoMapping key, next to the version taken from
            // IdentConstants.EnvConfigExchangeServerVersion.
            TasksExchangeAutoMapping = Util.getDataAsBool(tp, "TasksExchangeAutoMapping", false);

            // ########### Lync Config Options #################
            EnvConfigLyncLyncServer = Util.getDataAsString(tp, "EnvConfigLyncLyncServer");
            TasksLyncDisableLync = Util.getDataAsBool(tp, "TasksLyncDisableLync", false);

            // ############## Term Folder Op ##################
            EnvConfigFileHomeFolerDestPath = Util.getDataAsString(tp, "EnvConfigFileHomeFolerDestPath");
            // The custom folder paths load from keys spelled EnvConfigCustomFolerSrcPath and
            // EnvConfigCustomFolerDestPath, which differ from the field names.
            EnvConfigCustomFolderFolerSrctPath = Util.getDataAsString(tp, "EnvConfigCustomFolerSrcPath");
            EnvConfigCustomFolderFolerDstPath = Util.getDataAsString(tp, "EnvConfigCustomFolerDestPath");
            EnvConfigFilePSTDestPath = Util.getDataAsString(tp, "EnvConfigFilePSTDestPath");
            EnvConfigFileExporttoxml = Util.getDataAsBool(tp, "EnvConfigFileExporttoxml", false);
            TasksFileMoveHomeFolder = Util.getDataAsBool(tp, "TasksFileMoveHomeFolder", false);
            TasksFileRemoveHomeFolder = Util.getDataAsBool(tp, "TasksFileRemoveHomeFolder", false);
            TasksFileRunCustomScript = Util.getDataAsBool(tp, "TasksFileRunCustomScript", false);
            TasksFileCopyCustomFolder = Util.getDataAsBool(tp, "TasksFileCopyCustomFolder", false);
            TasksFileRemoveCustomFolder = Util.getDataAsBool(tp, "TasksFileRemoveCustomFolder", false);
            TasksFileCustomScriptPath = Util.getDataAsString(tp, "TasksFileCustomScriptPath");
            TasksFileScriptUseSamAccountNameArgument = Util.getDataAsBool(tp, IdentConstants.TasksScriptArgumentSAMACcount, false);
            TasksFileScriptArgumentCustom = Util.getDataAsString(tp, "TasksFileScriptArgument");

            // ################  Office 365 Env Config  ################
            EnvConfigOffice365AzureEnv = Util.getDataAsString(tp, "EnvironmentConfig_Office365_Azure_Env");
            EnvConfigOffice365UserID = Util.getDataAsString(tp, IdentConstants.EnvConfigOffice365UserID);
            EnvConfigExchangeServer = Util.getDataAsString(tp, IdentConstants.Exchange2010_Server);
            // Decrypted unconditionally, as is TaskConfigOffice365ResetPassword below, unlike the
            // AD reset password; whatever Crypto.decrypt returns for a blank template value is
            // stored.
            EnvConfigOffice365Password = Crypto.decrypt( Util.getDataAsString(tp, IdentConstants.EnvConfigOffice365Password));
            EnvConfigOffice365UPNsuffix = Util.getDataAsString(tp, IdentConstants.EnvConfigOffice365UPNsuffix);
            EnvConfigOffice365AccountSkuId = Util.getDataAsString(tp, IdentConstants.EnvConfigOffice365AccountSkuId);
            // Mode and hybrid server come from the EnvironmentConfig_Office365_Provisioning_Mode
            // and Office365_hybrid_server keys.
            EnvConfigOffice365Mode = Util.getDataAsString(tp, "EnvironmentConfig_Office365_Provisioning_Mode");
            EnvConfigOffice365HybridExchangeServer = Util.getDataAsString(tp, "Office365_hybrid_server");


            // ################## Office 365 Task Config  #################
            TaskConfigOffice365ResetPassword = Crypto.decrypt( Util.getDataAsString(tp, IdentConstants.TaskConfigOffice365ResetPassword));
            TaskConfigOffice365ConvertToSharedMailbox = Util.getDataAsBool(tp, IdentConstants.TaskConfigOffice365ConvertToSharedMailbox, false);
            TaskConfigOffice365RemoveLicense = Util.getDataAsBool(tp, IdentConstants.TaskConfigOffice365RemoveLicense, false);
            TaskConfigOffice365RemoveUser = Util.getDataAsBool(tp, IdentConstants.TaskConfigOffice365RemoveUser, false);
            TaskConfigOffice365HideUserFromGAL = Util.getDataAsBool(tp, IdentConstants.TaskConfigOffice365HideUserFromGAL, false);
            EnvConfigOffice365UPNMacro = Util.getDataAsString(tp, IdentConstants.EnvConfigOffice365UPNMacro);
            TaskConfigOffice365ChangeDLOwnerto = Util.getDataAsString(tp, IdentConstants.TaskConfigOffice365ChangeDLOwnerto);
            // Keys are formed by appending 1 through 15 to
            // IdentConstants.TaskConfigOffice365SetCustomAttribute, and each goes to the slot one
            // lower; e.g. suffix 1 fills slot 0 and suffix 15 fills slot 14.
            for (int i = 1; i <= 15; i++)
            {
                TaskConfigOffice365SetCustomAttributes[i-1] = Util.getDataAsString(tp, IdentConstants.TaskConfigOffice365SetCustomAttribute + i.ToString());
            }
            TaskConfigOffice365SetOOOto = Util.getDataAsString(tp, IdentConstants.TaskConfigOffice365SetOOOto);
            TaskConfigOffice365ForwardEmailTo = Util.getDataAsString(tp, IdentConstants.TaskConfigOffice365ForwardEmailTo);
            // Loaded from the IdentConstants.TaskConfigOffice365ForwardEmailToManagerRadio key.
            TaskConfigOffice365ForwardEmailToManager = Util.getDataAsBool(tp, IdentConstants.TaskConfigOffice365ForwardEmailToManagerRadio, false);
            TaskConfigOffice365ClearOOO = Util.getDataAsBool(tp, IdentConstants.TaskConfigOffice365ClearOOO, false);
            TaskConfigOffice365RemoveCalendarItems = Util.getDataAsBool(tp, IdentConstants.TaskConfigOffice365RemoveCalendarItems, false);
            TaskRemoveUserFromAllDLs = Util.getDataAsBool(tp, IdentConstants.TaskRemoveUserFromAllDLs, false);
            TaskConfigOffice365GrantFullAccessPermissionTo = Util.getDataAsString(tp, IdentConstants.TaskConfigOffice365GrantFullAccessPermissionTo);

            // ################## Google Env Config  #################
            EnvConfigGoogleDomain = Util.getDataAsString(tp, "EnvironmentConfig_Google_Domain");
            EnvConfigGooglePrimaryEmailMacro = Util.getDataAsString(tp, "EnvironmentConfig_Google_PrimaryEmailFormat");
            EnvConfigGoogleServiceAccountKeyFilePath = Util.getDataAsString(tp, "EnvironmentConfig_Google_ServiceAccountKeyFilePath");
            EnvConfigGoogleServiceAccountKeyEncrypted = Util.getDataAsString(tp, "EnvironmentConfig_Google_ServiceAccountKeyEncrypted");
            EnvConfigGoogleDelegatedAdminEmail = Util.getDataAsString(tp, "EnvironmentConfig_Google_DelegatedAdminEmail");

            // ################## Google Task Config  #################
            TaskConfigGoogleSuspendUser = Util.getDataAsBool(tp, "TaskConfigGoogleSuspendUser", false);
            TaskConfigGoogleIsMoveUserToOU = Util.getDataAsBool(tp, "TaskConfigGoogleIsMoveUserToOU", false);
            TaskConfigGoogleMoveUserToOU = Util.getDataAsString(tp, "TaskConfigGoogleMoveUserToOU");
            TaskConfigGoogleDisableContactSharing = Util.getDataAsBool(tp, "TaskConfigGoogleDisableContactSharing", false);
            TaskConfigGoogleRemoveFromAllGroups = Util.getDataAsBool(tp, "TaskConfigGoogleRemoveFromAllGroups", false);
            TaskConfigGoogleMdmRemoteWipe = Util.getDataAsBool(tp, "TaskConfigGoogleMdmRemoteWipe", false);
            TaskConfigGoogleMdmWipeAccount = Util.getDataAsBool(tp, "TaskConfigGoogleMdmWipeAccount", false);
            TaskConfigGoogleForwardEmailTo = Util.getDataAsString(tp, "TaskConfigGoogleForwardEmailTo");
            TaskConfigGoogleOutOfOfficeReply = Util.getDataAsString(tp, "TaskConfigGoogleOutOfOfficeReply");
            TaskConfigGoogleDelegateEmail = Util.getDataAsString(tp, "TaskConfigGoogleDelegateEmail");
            TaskConfigGoogleTransferDriveDocsTo = Util.getDataAsString(tp, "TaskConfigGoogleTransferDriveDocsTo");
            TaskConfigGoogleGroupOwnershipTo = Util.getDataAsString(tp, "TaskConfigGoogleGroupOwnershipTo");
            TaskConfigGoogleDelegateCalendarTo = Util.getDataAsString(tp, "TaskConfigGoogleDelegateCalendarTo");
            TaskConfigGoogleCancelFutureMeetings = Util.getDataAsBool(tp, "TaskConfigGoogleCancelFutureMeetings", false);
            TaskConfigGoogleMoveAliasTo = Util.getDataAsString(tp, "TaskConfigGoogleMoveAliasTo");
            TaskConfigGoogleDeleteUser = Util.getDataAsBool(tp, "TaskConfigGoogleDeleteUser", false);
        }

        /// <summary>
        /// MemberwiseClone gives the copy independent value fields and independently reassignable
        /// strings. TaskADGroups, UserAdData, adAttribModifications, CustomAttrbutes and the custom
        /// attribute array remain the same objects in both, so changing their contents through one
        /// is seen by the other.
        /// </summary>
        public NewTermData shllowCopy()
        {
            return (NewTermData)MemberwiseClone();
        }
    }
}
