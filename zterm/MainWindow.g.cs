#pragma warning disable 1591

namespace ZTerm {
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 45 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ProgressBar progressBar1;
        
        #line default
        #line hidden
        
        internal System.Windows.Controls.Menu menu1;
        
        internal System.Windows.Controls.Button buttonTemplateAdd;
        
        
        #line 120 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid backgroundGrid;
        
        #line default
        #line hidden
        
        
        #line 128 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonTemplateRemove;
        
        #line default
        #line hidden
        
        
        #line 136 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid backgroundGrid1;
        
        #line default
        #line hidden
        
        
        #line 142 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonTemplateRename;
        
        #line default
        #line hidden
        
        
        #line 150 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid backgroundGrid3;
        
        #line default
        #line hidden
        
        
        #line 157 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonTemplateDuplicate;
        
        #line default
        #line hidden
        
        
        #line 165 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid backgroundGrid4;
        
        #line default
        #line hidden
        
        
        #line 172 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxTemplateSelection;
        
        #line default
        #line hidden
        
        
        #line 180 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonTemplateSearch;
        
        #line default
        #line hidden
        
        
        #line 188 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid backgroundGrid5;
        
        #line default
        #line hidden
        
        
        #line 191 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentConfig;
        
        #line default
        #line hidden
        
        
        #line 200 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabControl tabControlEnvironmentConfig;
        
        #line default
        #line hidden
        
        
        #line 202 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemEnvActiveDirectory;
        
        #line default
        #line hidden
        
        
        #line 204 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid1;
        
        #line default
        #line hidden
        
        
        #line 207 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentConfigADOU;
        
        #line default
        #line hidden
        
        
        #line 209 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvironmentConfigADOU;
        
        #line default
        #line hidden
        
        
        #line 216 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentConfigADPassword;
        
        #line default
        #line hidden
        
        
        #line 218 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.PasswordBox textBoxEnvironmentConfigADPassword;
        
        #line default
        #line hidden
        
        
        #line 225 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonActiveDirectoryOULookup;
        
        #line default
        #line hidden
        
        
        #line 232 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemEnvExchange;
        
        #line default
        #line hidden
        
        
        #line 234 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid2;
        
        #line default
        #line hidden
        
        
        #line 237 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentConfigExchangeVersion;
        
        #line default
        #line hidden
        
        
        #line 239 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxEnvironmentConfigExchangeVersion;
        
        #line default
        #line hidden
        
        
        #line 247 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentConfigExchangeServer;
        
        #line default
        #line hidden
        
        
        #line 249 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvironmentConfigExchangeServer;
        
        #line default
        #line hidden
        
        
        #line 257 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentconfigExchange2007;
        
        #line default
        #line hidden
        
        
        #line 266 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button button4;
        
        #line default
        #line hidden
        
        
        #line 274 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxResourceMailboxes;
        
        #line default
        #line hidden
        
        
        #line 285 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonResourceMailboxLookup;
        
        #line default
        #line hidden
        
        
        #line 289 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvironmentConfigResourceMailboxesAdd;
        
        #line default
        #line hidden
        
        
        #line 291 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonEnvironmentConfigExchangeResourceMailboxes;
        
        #line default
        #line hidden
        
        
        #line 293 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxEnvironmentConfigExchangeResourceMailboxes;
        
        #line default
        #line hidden
        
        
        #line 297 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonEnvironmentConfigExchangeResourceMailboxesRemove;
        
        #line default
        #line hidden
        
        
        #line 306 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemEnvLync;
        
        #line default
        #line hidden
        
        
        #line 308 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid3;
        
        #line default
        #line hidden
        
        
        #line 311 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentConfigLyncServer;
        
        #line default
        #line hidden
        
        
        #line 313 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvironmentConfigLyncServer;
        
        #line default
        #line hidden
        
        
        #line 316 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonLync2010ServerLookup;
        
        #line default
        #line hidden
        
        
        #line 321 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemEnvFileOperation;
        
        #line default
        #line hidden
        
        
        #line 323 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid4;
        
        #line default
        #line hidden
        
        
        #line 326 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxFileExportUserSettingsToXML;
        
        #line default
        #line hidden
        
        
        #line 331 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvironmentConfigExchangePSTExportPath;
        
        #line default
        #line hidden
        
        
        #line 333 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvironmentConfigExchangePSTExportPath;
        
        #line default
        #line hidden
        
        
        #line 340 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock2;
        
        #line default
        #line hidden
        
        
        #line 346 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemEnvOffice365;
        
        #line default
        #line hidden
        
        
        #line 348 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid9;
        
        #line default
        #line hidden
        
        
        #line 351 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock3;
        
        #line default
        #line hidden
        
        
        #line 354 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvConfigOffice365UserID;
        
        #line default
        #line hidden
        
        
        #line 357 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvConfigOffice365Password;
        
        #line default
        #line hidden
        
        
        #line 360 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvConfigOffice365UPNsuffix;
        
        #line default
        #line hidden
        
        
        #line 363 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockEnvConfigOffice365AccountSkuId;
        
        #line default
        #line hidden
        
        
        #line 366 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvConfigOffice365UserID;
        
        #line default
        #line hidden
        
        
        #line 369 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.PasswordBox textBoxEnvConfigOffice365Password;
        
        #line default
        #line hidden
        
        
        #line 372 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvConfigOffice365UPNsuffix;
        
        #line default
        #line hidden
        
        
        #line 375 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxEnvConfigOffice365AccountSkuId;
        
        #line default
        #line hidden
        
        
        #line 378 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock4;
        
        #line default
        #line hidden
        
        
        #line 381 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock5;
        
        #line default
        #line hidden
        
        
        #line 384 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock6;
        
        #line default
        #line hidden
        
        
        #line 390 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemEnvSalesForce;
        
        #line default
        #line hidden
        
        
        #line 392 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock t1extBlock2;
        
        #line default
        #line hidden
        
        
        #line 395 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockSalesForce_AdminUserName;
        
        #line default
        #line hidden
        
        
        #line 397 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock text1BlockSalesForce_AdminPassword;
        
        #line default
        #line hidden
        
        
        #line 403 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxSalesForce_AdminUserName;
        
        #line default
        #line hidden
        
        
        #line 405 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.PasswordBox PasswordBoxSalesForce_AdminPassword;
        
        #line default
        #line hidden
        
        
        #line 408 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockSalesForce_AdminSecurityToken;
        
        #line default
        #line hidden
        
        
        #line 411 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxSalesForce_AdminSecurityToken;
        
        #line default
        #line hidden
        
        
        #line 420 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabControl tabControlTasks;
        
        #line default
        #line hidden
        
        
        #line 422 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTaskActiveDirectory;
        
        #line default
        #line hidden
        
        
        #line 424 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabControl tabControl3;
        
        #line default
        #line hidden
        
        
        #line 426 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItem1;
        
        #line default
        #line hidden
        
        
        #line 428 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid5;
        
        #line default
        #line hidden
        
        
        #line 431 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxDisableADaccount;
        
        #line default
        #line hidden
        
        
        #line 439 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxResetActiveDirectoryPassword;
        
        #line default
        #line hidden
        
        
        #line 443 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxMoveUserstoTermedUsersOU;
        
        #line default
        #line hidden
        
        
        #line 447 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxRemoveADGroupMembership;
        
        #line default
        #line hidden
        
        
        #line 454 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxClearADManagerField;
        
        #line default
        #line hidden
        
        
        #line 463 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockDescription;
        
        #line default
        #line hidden
        
        
        #line 465 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxDescription;
        
        #line default
        #line hidden
        
        
        #line 469 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxNotes;
        
        #line default
        #line hidden
        
        
        #line 472 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockNotes;
        
        #line default
        #line hidden
        
        
        #line 480 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxUserConfigRemoveActiveDirectoryAccount;
        
        #line default
        #line hidden
        
        
        #line 484 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid13;
        
        #line default
        #line hidden
        
        
        #line 487 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBox1;
        
        #line default
        #line hidden
        
        
        #line 488 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.DockPanel dockPanel1;
        
        #line default
        #line hidden
        
        
        #line 498 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ListBox listBoxADgroups;
        
        #line default
        #line hidden
        
        
        #line 512 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonSelectADGroups;
        
        #line default
        #line hidden
        
        
        #line 532 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTaskExchange;
        
        #line default
        #line hidden
        
        
        #line 534 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabControl tabControlExchange;
        
        #line default
        #line hidden
        
        
        #line 536 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTask2;
        
        #line default
        #line hidden
        
        
        #line 538 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid6;
        
        #line default
        #line hidden
        
        
        #line 545 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockExchangeChangeDistributionListOwnershipTo;
        
        #line default
        #line hidden
        
        
        #line 547 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxDistributionListOwnership;
        
        #line default
        #line hidden
        
        
        #line 552 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangeHideFromGlobalAddressList;
        
        #line default
        #line hidden
        
        
        #line 557 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockExchangeSetOutOfOfficeTo;
        
        #line default
        #line hidden
        
        
        #line 559 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxExchangeSetOutofOfficeTo;
        
        #line default
        #line hidden
        
        
        #line 564 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxRemoveCalendarItems;
        
        #line default
        #line hidden
        
        
        #line 569 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangeClearOutofOfficeMessage;
        
        #line default
        #line hidden
        
        
        #line 576 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonExchange2010ListOwnershipLookup;
        
        #line default
        #line hidden
        
        
        #line 587 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxCancelMeetings;
        
        #line default
        #line hidden
        
        
        #line 592 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxCancelMeetings;
        
        #line default
        #line hidden
        
        
        #line 597 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockMeetingCancellationMessage;
        
        #line default
        #line hidden
        
        
        #line 601 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxMeetingCancelationMessage;
        
        #line default
        #line hidden
        
        
        #line 606 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock9;
        
        #line default
        #line hidden
        
        
        #line 617 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid14;
        
        #line default
        #line hidden
        
        
        #line 619 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBox2;
        
        #line default
        #line hidden
        
        
        #line 626 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxMoveMailboxTo;
        
        #line default
        #line hidden
        
        
        #line 636 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttontextBoxMoveMailboxToLookup;
        
        #line default
        #line hidden
        
        
        #line 640 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangeDisableMailbox;
        
        #line default
        #line hidden
        
        
        #line 645 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangeExportMailboxToPST;
        
        #line default
        #line hidden
        
        
        #line 649 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxUserconfigFullaccesspermission;
        
        #line default
        #line hidden
        
        
        #line 654 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxUserconfigGrantFullaccesspermissiontomanager;
        
        #line default
        #line hidden
        
        
        #line 659 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxuserconfiggrantfullaccesspermissionto;
        
        #line default
        #line hidden
        
        
        #line 669 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonExchange2010GrantFullAccessPermissionToLookup;
        
        #line default
        #line hidden
        
        
        #line 674 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxEmailForwarding;
        
        #line default
        #line hidden
        
        
        #line 679 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Separator separator1;
        
        #line default
        #line hidden
        
        
        #line 683 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxForwardEmailToManager;
        
        #line default
        #line hidden
        
        
        #line 688 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangeForwardEmailTo;
        
        #line default
        #line hidden
        
        
        #line 693 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxExchangeForwardEmailto;
        
        #line default
        #line hidden
        
        
        #line 703 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonExchange2010ForwardEmailToLookup;
        
        #line default
        #line hidden
        
        
        #line 721 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid12;
        
        #line default
        #line hidden
        
        
        #line 724 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxMailboxFeatures;
        
        #line default
        #line hidden
        
        
        #line 728 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxDisableOutlookWebApp;
        
        #line default
        #line hidden
        
        
        #line 733 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxDisableExchangeActiveSync;
        
        #line default
        #line hidden
        
        
        #line 738 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxDisableMAPI;
        
        #line default
        #line hidden
        
        
        #line 744 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxDisablePOP3;
        
        #line default
        #line hidden
        
        
        #line 749 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxDisableIMAP4;
        
        #line default
        #line hidden
        
        
        #line 753 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxActiveSyncDevices;
        
        #line default
        #line hidden
        
        
        #line 757 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangeRemoveMobiblePhonePartership;
        
        #line default
        #line hidden
        
        
        #line 762 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangePerformaRemoteWipe;
        
        #line default
        #line hidden
        
        
        #line 775 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute1;
        
        #line default
        #line hidden
        
        
        #line 783 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute2;
        
        #line default
        #line hidden
        
        
        #line 791 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute3;
        
        #line default
        #line hidden
        
        
        #line 799 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute4;
        
        #line default
        #line hidden
        
        
        #line 807 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute5;
        
        #line default
        #line hidden
        
        
        #line 815 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute6;
        
        #line default
        #line hidden
        
        
        #line 823 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute7;
        
        #line default
        #line hidden
        
        
        #line 831 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute8;
        
        #line default
        #line hidden
        
        
        #line 839 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute9;
        
        #line default
        #line hidden
        
        
        #line 847 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute10;
        
        #line default
        #line hidden
        
        
        #line 855 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute11;
        
        #line default
        #line hidden
        
        
        #line 863 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute12;
        
        #line default
        #line hidden
        
        
        #line 871 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute13;
        
        #line default
        #line hidden
        
        
        #line 879 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute14;
        
        #line default
        #line hidden
        
        
        #line 887 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTemplate1ExchangeCustomAttribute15;
        
        #line default
        #line hidden
        
        
        #line 891 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemExchangeUm;
        
        #line default
        #line hidden
        
        
        #line 896 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Label LabelExchangeUMPIN;
        
        #line default
        #line hidden
        
        
        #line 898 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox TextBoxExchangeUMPIN;
        
        #line default
        #line hidden
        
        
        #line 904 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox CheckBoxExchangeUMPINExpired;
        
        #line default
        #line hidden
        
        
        #line 912 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTaskLync;
        
        #line default
        #line hidden
        
        
        #line 915 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid8;
        
        #line default
        #line hidden
        
        
        #line 920 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxLyncDisableLyncAccount;
        
        #line default
        #line hidden
        
        
        #line 925 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTaskFileOPeration;
        
        #line default
        #line hidden
        
        
        #line 927 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid7;
        
        #line default
        #line hidden
        
        
        #line 929 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxFileMoveHomeFolder;
        
        #line default
        #line hidden
        
        
        #line 935 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxFileRunCustomScripts;
        
        #line default
        #line hidden
        
        
        #line 937 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxFileScriptArgument;
        
        #line default
        #line hidden
        
        
        #line 938 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.RadioButton radioButtonFileSamAccountName;
        
        #line default
        #line hidden
        
        
        #line 942 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.RadioButton radioButtonFileCustom;
        
        #line default
        #line hidden
        
        
        #line 946 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxFileScriptArgument;
        
        #line default
        #line hidden
        
        
        #line 949 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock1;
        
        #line default
        #line hidden
        
        
        #line 954 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxCustomScriptPath;
        
        #line default
        #line hidden
        
        
        #line 955 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTasksFileScriptPath;
        
        #line default
        #line hidden
        
        
        #line 960 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonFileBrowse;
        
        #line default
        #line hidden
        
        
        #line 962 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxMoveHomeFolderTo;
        
        #line default
        #line hidden
        
        
        #line 965 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxCopyProfilePathto;
        
        #line default
        #line hidden
        
        
        #line 970 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxCopyProfilePathto;
        
        #line default
        #line hidden
        
        
        #line 973 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxScriptSequence;
        
        #line default
        #line hidden
        
        
        #line 974 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock8;
        
        #line default
        #line hidden
        
        
        #line 978 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ComboBox comboBoxTemplate1CustomScriptRunAt;
        
        #line default
        #line hidden
        
        
        #line 984 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTaskOffice365;
        
        #line default
        #line hidden
        
        
        #line 986 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid10;
        
        #line default
        #line hidden
        
        
        #line 987 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabControl tabControl1;
        
        #line default
        #line hidden
        
        
        #line 988 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTask1;
        
        #line default
        #line hidden
        
        
        #line 990 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockTaskConfigOffice365ResetPassword;
        
        #line default
        #line hidden
        
        
        #line 992 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.PasswordBox textBoxTaskConfigOffice365ResetPassword;
        
        #line default
        #line hidden
        
        
        #line 998 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxTaskConfigOffice365RemoveUser;
        
        #line default
        #line hidden
        
        
        #line 1006 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxTaskConfigOffice365RemoveLicense;
        
        #line default
        #line hidden
        
        
        #line 1010 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid11;
        
        #line default
        #line hidden
        
        
        #line 1011 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxTaskConfigOffice365HideUserFromGAL;
        
        #line default
        #line hidden
        
        
        #line 1019 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockTaskConfigOffice365ChangeDLOwner;
        
        #line default
        #line hidden
        
        
        #line 1021 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTaskConfigOffice365ChangeDLOwnerto;
        
        #line default
        #line hidden
        
        
        #line 1026 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockTaskConfigOffice365SetCustomAttribute5;
        
        #line default
        #line hidden
        
        
        #line 1028 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTaskConfigOffice365SetCustomAttribute5to;
        
        #line default
        #line hidden
        
        
        #line 1035 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockTaskConfigOffice365SetOOOto;
        
        #line default
        #line hidden
        
        
        #line 1037 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTaskConfigOffice365SetOOOto;
        
        #line default
        #line hidden
        
        
        #line 1042 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxTaskConfigOffice365ClearOOO;
        
        #line default
        #line hidden
        
        
        #line 1048 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockTaskConfigOffice365ForwardEmailTo;
        
        #line default
        #line hidden
        
        
        #line 1050 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTaskConfigOffice365ForwardEmailTo;
        
        #line default
        #line hidden
        
        
        #line 1055 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxTaskConfigOffice365RemoveCalendarItems;
        
        #line default
        #line hidden
        
        
        #line 1061 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxTaskConfigOffice365GrantFullAccessPermissionTo;
        
        #line default
        #line hidden
        
        
        #line 1067 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockTaskConfigOffice365GrantFullAccessTo;
        
        #line default
        #line hidden
        
        
        #line 1074 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabItem tabItemTaskSalesForce;
        
        #line default
        #line hidden
        
        
        #line 1076 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Grid grid78;
        
        #line default
        #line hidden
        
        
        #line 1080 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxSalesForceDisableUser;
        
        #line default
        #line hidden
        
        
        #line 1082 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlock7;
        
        #line default
        #line hidden
        
        
        #line 1084 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxSalesForce_Username;
        
        #line default
        #line hidden
        
        
        #line 1087 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Primitives.StatusBar statusBar1;
        
        #line default
        #line hidden
        
        
        #line 1091 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockStatus;
        
        #line default
        #line hidden
        
        
        #line 1097 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockTasks;
        
        #line default
        #line hidden
        
        
        #line 1102 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.GroupBox groupBoxuserconfig;
        
        #line default
        #line hidden
        
        
        #line 1104 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock textBlockSamAccountName;
        
        #line default
        #line hidden
        
        
        #line 1107 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox textBoxSamAccountName;
        
        #line default
        #line hidden
        
        
        #line 1108 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button buttonTermUser;
        
        #line default
        #line hidden
        
        
        #line 1112 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.WrapPanel wrapPanel1;
        
        #line default
        #line hidden
        
        
        #line 1115 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxADAccount;
        
        #line default
        #line hidden
        
        
        #line 1121 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxExchangeMailbox;
        
        #line default
        #line hidden
        
        
        #line 1127 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxLyncAccount;
        
        #line default
        #line hidden
        
        
        #line 1141 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxFileOperations;
        
        #line default
        #line hidden
        
        
        #line 1143 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxOffice365;
        
        #line default
        #line hidden
        
        
        #line 1149 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.CheckBox checkBoxSalesForce;
        
        #line default
        #line hidden
        
        
        #line 1162 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Button button1;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/ZTerm;component/mainwindow.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 6 "..\..\MainWindow.xaml"
            ((ZTerm.MainWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 25 "..\..\MainWindow.xaml"
            ((System.ComponentModel.BackgroundWorker)(target)).DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
            
            #line default
            #line hidden
            
            #line 25 "..\..\MainWindow.xaml"
            ((System.ComponentModel.BackgroundWorker)(target)).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
            
            #line default
            #line hidden
            
            #line 25 "..\..\MainWindow.xaml"
            ((System.ComponentModel.BackgroundWorker)(target)).ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
            
            #line default
            #line hidden
            return;
            case 3:
            this.progressBar1 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 4:
            this.menu1 = ((System.Windows.Controls.Menu)(target));
            return;
            case 5:
            
            #line 49 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.MenuItem_ClickSaveConfiguration);
            
            #line default
            #line hidden
            return;
            case 6:
            
            #line 50 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.MenuItem_ClickExit);
            
            #line default
            #line hidden
            return;
            case 7:
            
            #line 51 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.MenuItemShowHideSystems_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            
            #line 75 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.MenuItem_ClickRenameTemplates);
            
            #line default
            #line hidden
            return;
            case 9:
            
            #line 82 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.MenuItem_Click_Support);
            
            #line default
            #line hidden
            return;
            case 10:
            
            #line 83 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.MenuItem_ClickAbout);
            
            #line default
            #line hidden
            return;
            case 11:
            this.buttonTemplateAdd = ((System.Windows.Controls.Button)(target));
            
            #line 125 "..\..\MainWindow.xaml"
            this.buttonTemplateAdd.Click += new System.Windows.RoutedEventHandler(this.buttonTemplateAdd_Click);
            
            #line default
            #line hidden
            return;
            case 12:
            this.backgroundGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 13:
            this.buttonTemplateRemove = ((System.Windows.Controls.Button)(target));
            
            #line 128 "..\..\MainWindow.xaml"
            this.buttonTemplateRemove.Click += new System.Windows.RoutedEventHandler(this.buttonTemplateRemove_Click);
            
            #line default
            #line hidden
            return;
            case 14:
            this.backgroundGrid1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 15:
            this.buttonTemplateRename = ((System.Windows.Controls.Button)(target));
            
            #line 143 "..\..\MainWindow.xaml"
            this.buttonTemplateRename.Click += new System.Windows.RoutedEventHandler(this.buttonTemplateRename_Click);
            
            #line default
            #line hidden
            return;
            case 16:
            this.backgroundGrid3 = ((System.Windows.Controls.Grid)(target));
            return;
            case 17:
            this.buttonTemplateDuplicate = ((System.Windows.Controls.Button)(target));
            
            #line 157 "..\..\MainWindow.xaml"
            this.buttonTemplateDuplicate.Click += new System.Windows.RoutedEventHandler(this.buttonTemplateDuplicate_Click);
            
            #line default
            #line hidden
            return;
            case 18:
            this.backgroundGrid4 = ((System.Windows.Controls.Grid)(target));
            return;
            case 19:
            this.comboBoxTemplateSelection = ((System.Windows.Controls.ComboBox)(target));
            
            #line 172 "..\..\MainWindow.xaml"
            this.comboBoxTemplateSelection.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboBoxTemplateSelection_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 20:
            this.buttonTemplateSearch = ((System.Windows.Controls.Button)(target));
            
            #line 181 "..\..\MainWindow.xaml"
            this.buttonTemplateSearch.Click += new System.Windows.RoutedEventHandler(this.buttonTemplateSearch_Click);
            
            #line default
            #line hidden
            return;
            case 21:
            this.backgroundGrid5 = ((System.Windows.Controls.Grid)(target));
            return;
            case 22:
            this.textBlockEnvironmentConfig = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 23:
            this.tabControlEnvironmentConfig = ((System.Windows.Controls.TabControl)(target));
            
            #line 200 "..\..\MainWindow.xaml"
            this.tabControlEnvironmentConfig.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.tabControlEnvironmentConfig_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 24:
            this.tabItemEnvActiveDirectory = ((System.Windows.Controls.TabItem)(target));
            return;
            case 25:
            this.grid1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 26:
            this.textBlockEnvironmentConfigADOU = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 27:
            this.textBoxEnvironmentConfigADOU = ((System.Windows.Controls.TextBox)(target));
            return;
            case 28:
            this.textBlockEnvironmentConfigADPassword = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 29:
            this.textBoxEnvironmentConfigADPassword = ((System.Windows.Controls.PasswordBox)(target));
            return;
            case 30:
            this.buttonActiveDirectoryOULookup = ((System.Windows.Controls.Button)(target));
            
            #line 225 "..\..\MainWindow.xaml"
            this.buttonActiveDirectoryOULookup.Click += new System.Windows.RoutedEventHandler(this.buttonActiveDirectoryOULookup_Click);
            
            #line default
            #line hidden
            return;
            case 31:
            this.tabItemEnvExchange = ((System.Windows.Controls.TabItem)(target));
            return;
            case 32:
            this.grid2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 33:
            this.textBlockEnvironmentConfigExchangeVersion = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 34:
            this.comboBoxEnvironmentConfigExchangeVersion = ((System.Windows.Controls.ComboBox)(target));
            
            #line 239 "..\..\MainWindow.xaml"
            this.comboBoxEnvironmentConfigExchangeVersion.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.comboBoxEnvironmentConfigExchangeVersion_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 35:
            this.textBlockEnvironmentConfigExchangeServer = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 36:
            this.textBoxEnvironmentConfigExchangeServer = ((System.Windows.Controls.TextBox)(target));
            return;
            case 37:
            this.textBlockEnvironmentconfigExchange2007 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 38:
            this.button4 = ((System.Windows.Controls.Button)(target));
            
            #line 266 "..\..\MainWindow.xaml"
            this.button4.Click += new System.Windows.RoutedEventHandler(this.button4_Click);
            
            #line default
            #line hidden
            return;
            case 39:
            this.groupBoxResourceMailboxes = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 40:
            this.buttonResourceMailboxLookup = ((System.Windows.Controls.Button)(target));
            
            #line 285 "..\..\MainWindow.xaml"
            this.buttonResourceMailboxLookup.Click += new System.Windows.RoutedEventHandler(this.buttonResourceMailboxLookup_Click);
            
            #line default
            #line hidden
            return;
            case 41:
            this.textBoxEnvironmentConfigResourceMailboxesAdd = ((System.Windows.Controls.TextBox)(target));
            return;
            case 42:
            this.buttonEnvironmentConfigExchangeResourceMailboxes = ((System.Windows.Controls.Button)(target));
            
            #line 291 "..\..\MainWindow.xaml"
            this.buttonEnvironmentConfigExchangeResourceMailboxes.Click += new System.Windows.RoutedEventHandler(this.buttonEnvironmentConfigExchangeResourceMailboxes_Click);
            
            #line default
            #line hidden
            return;
            case 43:
            this.comboBoxEnvironmentConfigExchangeResourceMailboxes = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 44:
            this.buttonEnvironmentConfigExchangeResourceMailboxesRemove = ((System.Windows.Controls.Button)(target));
            
            #line 297 "..\..\MainWindow.xaml"
            this.buttonEnvironmentConfigExchangeResourceMailboxesRemove.Click += new System.Windows.RoutedEventHandler(this.buttonEnvironmentConfigExchangeResourceMailboxesRemove_Click);
            
            #line default
            #line hidden
            return;
            case 45:
            this.tabItemEnvLync = ((System.Windows.Controls.TabItem)(target));
            return;
            case 46:
            this.grid3 = ((System.Windows.Controls.Grid)(target));
            return;
            case 47:
            this.textBlockEnvironmentConfigLyncServer = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 48:
            this.textBoxEnvironmentConfigLyncServer = ((System.Windows.Controls.TextBox)(target));
            return;
            case 49:
            this.buttonLync2010ServerLookup = ((System.Windows.Controls.Button)(target));
            
            #line 316 "..\..\MainWindow.xaml"
            this.buttonLync2010ServerLookup.Click += new System.Windows.RoutedEventHandler(this.buttonLync2010ServerLookup_Click);
            
            #line default
            #line hidden
            return;
            case 50:
            this.tabItemEnvFileOperation = ((System.Windows.Controls.TabItem)(target));
            return;
            case 51:
            this.grid4 = ((System.Windows.Controls.Grid)(target));
            return;
            case 52:
            this.checkBoxFileExportUserSettingsToXML = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 53:
            this.textBlockEnvironmentConfigExchangePSTExportPath = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 54:
            this.textBoxEnvironmentConfigExchangePSTExportPath = ((System.Windows.Controls.TextBox)(target));
            return;
            case 55:
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 56:
            this.tabItemEnvOffice365 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 57:
            this.grid9 = ((System.Windows.Controls.Grid)(target));
            return;
            case 58:
            this.textBlock3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 59:
            this.textBlockEnvConfigOffice365UserID = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 60:
            this.textBlockEnvConfigOffice365Password = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 61:
            this.textBlockEnvConfigOffice365UPNsuffix = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 62:
            this.textBlockEnvConfigOffice365AccountSkuId = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 63:
            this.textBoxEnvConfigOffice365UserID = ((System.Windows.Controls.TextBox)(target));
            return;
            case 64:
            this.textBoxEnvConfigOffice365Password = ((System.Windows.Controls.PasswordBox)(target));
            return;
            case 65:
            this.textBoxEnvConfigOffice365UPNsuffix = ((System.Windows.Controls.TextBox)(target));
            return;
            case 66:
            this.textBoxEnvConfigOffice365AccountSkuId = ((System.Windows.Controls.TextBox)(target));
            return;
            case 67:
            this.textBlock4 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 68:
            this.textBlock5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 69:
            this.textBlock6 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 70:
            this.tabItemEnvSalesForce = ((System.Windows.Controls.TabItem)(target));
            return;
            case 71:
            this.t1extBlock2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 72:
            this.textBlockSalesForce_AdminUserName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 73:
            this.text1BlockSalesForce_AdminPassword = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 74:
            this.textBoxSalesForce_AdminUserName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 75:
            this.PasswordBoxSalesForce_AdminPassword = ((System.Windows.Controls.PasswordBox)(target));
            return;
            case 76:
            this.textBlockSalesForce_AdminSecurityToken = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 77:
            this.textBoxSalesForce_AdminSecurityToken = ((System.Windows.Controls.TextBox)(target));
            return;
            case 78:
            this.tabControlTasks = ((System.Windows.Controls.TabControl)(target));
            
            #line 420 "..\..\MainWindow.xaml"
            this.tabControlTasks.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.tabControlTasks_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 79:
            this.tabItemTaskActiveDirectory = ((System.Windows.Controls.TabItem)(target));
            return;
            case 80:
            this.tabControl3 = ((System.Windows.Controls.TabControl)(target));
            return;
            case 81:
            this.tabItem1 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 82:
            this.grid5 = ((System.Windows.Controls.Grid)(target));
            return;
            case 83:
            this.checkBoxDisableADaccount = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 84:
            this.checkBoxResetActiveDirectoryPassword = ((System.Windows.Controls.CheckBox)(target));
            
            #line 439 "..\..\MainWindow.xaml"
            this.checkBoxResetActiveDirectoryPassword.Checked += new System.Windows.RoutedEventHandler(this.checkBoxResetActiveDirectoryPassword_Checked);
            
            #line default
            #line hidden
            return;
            case 85:
            this.checkBoxMoveUserstoTermedUsersOU = ((System.Windows.Controls.CheckBox)(target));
            
            #line 443 "..\..\MainWindow.xaml"
            this.checkBoxMoveUserstoTermedUsersOU.Checked += new System.Windows.RoutedEventHandler(this.checkBoxMoveUserstoTermedUsersOU_Checked);
            
            #line default
            #line hidden
            return;
            case 86:
            this.checkBoxRemoveADGroupMembership = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 87:
            this.checkBoxClearADManagerField = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 88:
            this.textBlockDescription = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 89:
            this.textBoxDescription = ((System.Windows.Controls.TextBox)(target));
            return;
            case 90:
            this.textBoxNotes = ((System.Windows.Controls.TextBox)(target));
            return;
            case 91:
            this.textBlockNotes = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 92:
            this.checkBoxUserConfigRemoveActiveDirectoryAccount = ((System.Windows.Controls.CheckBox)(target));
            
            #line 480 "..\..\MainWindow.xaml"
            this.checkBoxUserConfigRemoveActiveDirectoryAccount.Checked += new System.Windows.RoutedEventHandler(this.checkBoxUserConfigRemoveActiveDirectoryAccount_Checked);
            
            #line default
            #line hidden
            
            #line 481 "..\..\MainWindow.xaml"
            this.checkBoxUserConfigRemoveActiveDirectoryAccount.Unchecked += new System.Windows.RoutedEventHandler(this.checkBoxUserConfigRemoveActiveDirectoryAccount_Unchecked);
            
            #line default
            #line hidden
            return;
            case 93:
            this.grid13 = ((System.Windows.Controls.Grid)(target));
            return;
            case 94:
            this.groupBox1 = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 95:
            this.dockPanel1 = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 96:
            this.listBoxADgroups = ((System.Windows.Controls.ListBox)(target));
            return;
            case 97:
            this.buttonSelectADGroups = ((System.Windows.Controls.Button)(target));
            
            #line 512 "..\..\MainWindow.xaml"
            this.buttonSelectADGroups.Click += new System.Windows.RoutedEventHandler(this.buttonSelectADGroups_Click);
            
            #line default
            #line hidden
            return;
            case 98:
            this.tabItemTaskExchange = ((System.Windows.Controls.TabItem)(target));
            return;
            case 99:
            this.tabControlExchange = ((System.Windows.Controls.TabControl)(target));
            return;
            case 100:
            this.tabItemTask2 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 101:
            this.grid6 = ((System.Windows.Controls.Grid)(target));
            return;
            case 102:
            this.textBlockExchangeChangeDistributionListOwnershipTo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 103:
            this.textBoxDistributionListOwnership = ((System.Windows.Controls.TextBox)(target));
            return;
            case 104:
            this.checkBoxExchangeHideFromGlobalAddressList = ((System.Windows.Controls.CheckBox)(target));
            
            #line 552 "..\..\MainWindow.xaml"
            this.checkBoxExchangeHideFromGlobalAddressList.Checked += new System.Windows.RoutedEventHandler(this.checkBoxExchangeHideFromGlobalAddressList_Checked);
            
            #line default
            #line hidden
            return;
            case 105:
            this.textBlockExchangeSetOutOfOfficeTo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 106:
            this.textBoxExchangeSetOutofOfficeTo = ((System.Windows.Controls.TextBox)(target));
            return;
            case 107:
            this.checkBoxRemoveCalendarItems = ((System.Windows.Controls.CheckBox)(target));
            
            #line 564 "..\..\MainWindow.xaml"
            this.checkBoxRemoveCalendarItems.Checked += new System.Windows.RoutedEventHandler(this.checkBoxRemoveCalendarItems_Checked);
            
            #line default
            #line hidden
            return;
            case 108:
            this.checkBoxExchangeClearOutofOfficeMessage = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 109:
            this.buttonExchange2010ListOwnershipLookup = ((System.Windows.Controls.Button)(target));
            
            #line 576 "..\..\MainWindow.xaml"
            this.buttonExchange2010ListOwnershipLookup.Click += new System.Windows.RoutedEventHandler(this.buttonExchange2010ListOwnershipLookup_Click);
            
            #line default
            #line hidden
            return;
            case 110:
            this.groupBoxCancelMeetings = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 111:
            this.checkBoxCancelMeetings = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 112:
            this.textBlockMeetingCancellationMessage = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 113:
            this.textBoxMeetingCancelationMessage = ((System.Windows.Controls.TextBox)(target));
            return;
            case 114:
            this.textBlock9 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 115:
            this.grid14 = ((System.Windows.Controls.Grid)(target));
            return;
            case 116:
            this.groupBox2 = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 117:
            this.textBoxMoveMailboxTo = ((System.Windows.Controls.TextBox)(target));
            return;
            case 118:
            this.buttontextBoxMoveMailboxToLookup = ((System.Windows.Controls.Button)(target));
            
            #line 636 "..\..\MainWindow.xaml"
            this.buttontextBoxMoveMailboxToLookup.Click += new System.Windows.RoutedEventHandler(this.buttontextBoxMoveMailboxToLookup_Click);
            
            #line default
            #line hidden
            return;
            case 119:
            this.checkBoxExchangeDisableMailbox = ((System.Windows.Controls.CheckBox)(target));
            
            #line 640 "..\..\MainWindow.xaml"
            this.checkBoxExchangeDisableMailbox.Checked += new System.Windows.RoutedEventHandler(this.checkBoxExchangeDisableMailbox_Checked);
            
            #line default
            #line hidden
            
            #line 641 "..\..\MainWindow.xaml"
            this.checkBoxExchangeDisableMailbox.Unchecked += new System.Windows.RoutedEventHandler(this.checkBoxExchangeDisableMailbox_Unchecked);
            
            #line default
            #line hidden
            return;
            case 120:
            this.checkBoxExchangeExportMailboxToPST = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 121:
            this.groupBoxUserconfigFullaccesspermission = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 122:
            this.checkBoxUserconfigGrantFullaccesspermissiontomanager = ((System.Windows.Controls.CheckBox)(target));
            
            #line 654 "..\..\MainWindow.xaml"
            this.checkBoxUserconfigGrantFullaccesspermissiontomanager.Checked += new System.Windows.RoutedEventHandler(this.checkBoxUserconfigGrantFullaccesspermissiontomanager_Checked);
            
            #line default
            #line hidden
            
            #line 655 "..\..\MainWindow.xaml"
            this.checkBoxUserconfigGrantFullaccesspermissiontomanager.Unchecked += new System.Windows.RoutedEventHandler(this.checkBoxUserconfigGrantFullaccesspermissiontomanager_Unchecked);
            
            #line default
            #line hidden
            return;
            case 123:
            this.textBoxuserconfiggrantfullaccesspermissionto = ((System.Windows.Controls.TextBox)(target));
            return;
            case 124:
            this.buttonExchange2010GrantFullAccessPermissionToLookup = ((System.Windows.Controls.Button)(target));
            
            #line 669 "..\..\MainWindow.xaml"
            this.buttonExchange2010GrantFullAccessPermissionToLookup.Click += new System.Windows.RoutedEventHandler(this.buttonExchange2010GrantFullAccessPermissionToLookup_Click);
            
            #line default
            #line hidden
            return;
            case 125:
            this.groupBoxEmailForwarding = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 126:
            this.separator1 = ((System.Windows.Controls.Separator)(target));
            return;
            case 127:
            this.checkBoxForwardEmailToManager = ((System.Windows.Controls.CheckBox)(target));
            
            #line 683 "..\..\MainWindow.xaml"
            this.checkBoxForwardEmailToManager.Checked += new System.Windows.RoutedEventHandler(this.checkBoxForwardEmailToManager_Checked);
            
            #line default
            #line hidden
            
            #line 684 "..\..\MainWindow.xaml"
            this.checkBoxForwardEmailToManager.Unchecked += new System.Windows.RoutedEventHandler(this.checkBoxForwardEmailToManager_Unchecked);
            
            #line default
            #line hidden
            return;
            case 128:
            this.checkBoxExchangeForwardEmailTo = ((System.Windows.Controls.CheckBox)(target));
            
            #line 688 "..\..\MainWindow.xaml"
            this.checkBoxExchangeForwardEmailTo.Unchecked += new System.Windows.RoutedEventHandler(this.checkBoxExchangeForwardEmailTo_Unchecked);
            
            #line default
            #line hidden
            
            #line 689 "..\..\MainWindow.xaml"
            this.checkBoxExchangeForwardEmailTo.Checked += new System.Windows.RoutedEventHandler(this.checkBoxExchangeForwardEmailTo_Checked);
            
            #line default
            #line hidden
            return;
            case 129:
            this.textBoxExchangeForwardEmailto = ((System.Windows.Controls.TextBox)(target));
            return;
            case 130:
            this.buttonExchange2010ForwardEmailToLookup = ((System.Windows.Controls.Button)(target));
            return;
            case 131:
            this.grid12 = ((System.Windows.Controls.Grid)(target));
            return;
            case 132:
            this.groupBoxMailboxFeatures = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 133:
            this.checkBoxDisableOutlookWebApp = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 134:
            this.checkBoxDisableExchangeActiveSync = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 135:
            this.checkBoxDisableMAPI = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 136:
            this.checkBoxDisablePOP3 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 137:
            this.checkBoxDisableIMAP4 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 138:
            this.groupBoxActiveSyncDevices = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 139:
            this.checkBoxExchangeRemoveMobiblePhonePartership = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 140:
            this.checkBoxExchangePerformaRemoteWipe = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 141:
            this.textBoxTemplate1ExchangeCustomAttribute1 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 142:
            this.textBoxTemplate1ExchangeCustomAttribute2 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 143:
            this.textBoxTemplate1ExchangeCustomAttribute3 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 144:
            this.textBoxTemplate1ExchangeCustomAttribute4 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 145:
            this.textBoxTemplate1ExchangeCustomAttribute5 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 146:
            this.textBoxTemplate1ExchangeCustomAttribute6 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 147:
            this.textBoxTemplate1ExchangeCustomAttribute7 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 148:
            this.textBoxTemplate1ExchangeCustomAttribute8 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 149:
            this.textBoxTemplate1ExchangeCustomAttribute9 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 150:
            this.textBoxTemplate1ExchangeCustomAttribute10 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 151:
            this.textBoxTemplate1ExchangeCustomAttribute11 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 152:
            this.textBoxTemplate1ExchangeCustomAttribute12 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 153:
            this.textBoxTemplate1ExchangeCustomAttribute13 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 154:
            this.textBoxTemplate1ExchangeCustomAttribute14 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 155:
            this.textBoxTemplate1ExchangeCustomAttribute15 = ((System.Windows.Controls.TextBox)(target));
            return;
            case 156:
            this.tabItemExchangeUm = ((System.Windows.Controls.TabItem)(target));
            return;
            case 157:
            this.LabelExchangeUMPIN = ((System.Windows.Controls.Label)(target));
            return;
            case 158:
            this.TextBoxExchangeUMPIN = ((System.Windows.Controls.TextBox)(target));
            return;
            case 159:
            this.CheckBoxExchangeUMPINExpired = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 160:
            this.tabItemTaskLync = ((System.Windows.Controls.TabItem)(target));
            return;
            case 161:
            this.grid8 = ((System.Windows.Controls.Grid)(target));
            return;
            case 162:
            this.checkBoxLyncDisableLyncAccount = ((System.Windows.Controls.CheckBox)(target));
            
            #line 920 "..\..\MainWindow.xaml"
            this.checkBoxLyncDisableLyncAccount.Checked += new System.Windows.RoutedEventHandler(this.checkBoxLyncDisableLyncAccount_Checked);
            
            #line default
            #line hidden
            return;
            case 163:
            this.tabItemTaskFileOPeration = ((System.Windows.Controls.TabItem)(target));
            return;
            case 164:
            this.grid7 = ((System.Windows.Controls.Grid)(target));
            return;
            case 165:
            this.checkBoxFileMoveHomeFolder = ((System.Windows.Controls.CheckBox)(target));
            
            #line 929 "..\..\MainWindow.xaml"
            this.checkBoxFileMoveHomeFolder.Checked += new System.Windows.RoutedEventHandler(this.checkBoxFileMoveHomeFolder_Checked);
            
            #line default
            #line hidden
            
            #line 930 "..\..\MainWindow.xaml"
            this.checkBoxFileMoveHomeFolder.IsKeyboardFocusWithinChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.checkBoxFileMoveHomeFolder_IsKeyboardFocusWithinChanged);
            
            #line default
            #line hidden
            
            #line 931 "..\..\MainWindow.xaml"
            this.checkBoxFileMoveHomeFolder.Unchecked += new System.Windows.RoutedEventHandler(this.checkBoxFileMoveHomeFolder_Unchecked);
            
            #line default
            #line hidden
            return;
            case 166:
            this.checkBoxFileRunCustomScripts = ((System.Windows.Controls.CheckBox)(target));
            
            #line 935 "..\..\MainWindow.xaml"
            this.checkBoxFileRunCustomScripts.Checked += new System.Windows.RoutedEventHandler(this.checkBoxFileRunCustomScripts_Checked);
            
            #line default
            #line hidden
            return;
            case 167:
            this.groupBoxFileScriptArgument = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 168:
            this.radioButtonFileSamAccountName = ((System.Windows.Controls.RadioButton)(target));
            
            #line 938 "..\..\MainWindow.xaml"
            this.radioButtonFileSamAccountName.Checked += new System.Windows.RoutedEventHandler(this.radioButtonFileSamAccountName_Checked);
            
            #line default
            #line hidden
            return;
            case 169:
            this.radioButtonFileCustom = ((System.Windows.Controls.RadioButton)(target));
            
            #line 942 "..\..\MainWindow.xaml"
            this.radioButtonFileCustom.Checked += new System.Windows.RoutedEventHandler(this.radioButtonFileCustom_Checked);
            
            #line default
            #line hidden
            return;
            case 170:
            this.textBoxFileScriptArgument = ((System.Windows.Controls.TextBox)(target));
            return;
            case 171:
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 172:
            this.groupBoxCustomScriptPath = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 173:
            this.textBoxTasksFileScriptPath = ((System.Windows.Controls.TextBox)(target));
            return;
            case 174:
            this.buttonFileBrowse = ((System.Windows.Controls.Button)(target));
            
            #line 960 "..\..\MainWindow.xaml"
            this.buttonFileBrowse.Click += new System.Windows.RoutedEventHandler(this.buttonFileBrowse_Click);
            
            #line default
            #line hidden
            return;
            case 175:
            this.textBoxMoveHomeFolderTo = ((System.Windows.Controls.TextBox)(target));
            return;
            case 176:
            this.checkBoxCopyProfilePathto = ((System.Windows.Controls.CheckBox)(target));
            
            #line 965 "..\..\MainWindow.xaml"
            this.checkBoxCopyProfilePathto.Checked += new System.Windows.RoutedEventHandler(this.checkBoxCopyProfilePathto_Checked);
            
            #line default
            #line hidden
            return;
            case 177:
            this.textBoxCopyProfilePathto = ((System.Windows.Controls.TextBox)(target));
            return;
            case 178:
            this.groupBoxScriptSequence = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 179:
            this.textBlock8 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 180:
            this.comboBoxTemplate1CustomScriptRunAt = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 181:
            this.tabItemTaskOffice365 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 182:
            this.grid10 = ((System.Windows.Controls.Grid)(target));
            return;
            case 183:
            this.tabControl1 = ((System.Windows.Controls.TabControl)(target));
            return;
            case 184:
            this.tabItemTask1 = ((System.Windows.Controls.TabItem)(target));
            return;
            case 185:
            this.textBlockTaskConfigOffice365ResetPassword = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 186:
            this.textBoxTaskConfigOffice365ResetPassword = ((System.Windows.Controls.PasswordBox)(target));
            return;
            case 187:
            this.checkBoxTaskConfigOffice365RemoveUser = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 188:
            this.checkBoxTaskConfigOffice365RemoveLicense = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 189:
            this.grid11 = ((System.Windows.Controls.Grid)(target));
            return;
            case 190:
            this.checkBoxTaskConfigOffice365HideUserFromGAL = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 191:
            this.textBlockTaskConfigOffice365ChangeDLOwner = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 192:
            this.textBoxTaskConfigOffice365ChangeDLOwnerto = ((System.Windows.Controls.TextBox)(target));
            return;
            case 193:
            this.textBlockTaskConfigOffice365SetCustomAttribute5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 194:
            this.textBoxTaskConfigOffice365SetCustomAttribute5to = ((System.Windows.Controls.TextBox)(target));
            return;
            case 195:
            this.textBlockTaskConfigOffice365SetOOOto = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 196:
            this.textBoxTaskConfigOffice365SetOOOto = ((System.Windows.Controls.TextBox)(target));
            return;
            case 197:
            this.checkBoxTaskConfigOffice365ClearOOO = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 198:
            this.textBlockTaskConfigOffice365ForwardEmailTo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 199:
            this.textBoxTaskConfigOffice365ForwardEmailTo = ((System.Windows.Controls.TextBox)(target));
            return;
            case 200:
            this.checkBoxTaskConfigOffice365RemoveCalendarItems = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 201:
            this.textBoxTaskConfigOffice365GrantFullAccessPermissionTo = ((System.Windows.Controls.TextBox)(target));
            return;
            case 202:
            this.textBlockTaskConfigOffice365GrantFullAccessTo = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 203:
            this.tabItemTaskSalesForce = ((System.Windows.Controls.TabItem)(target));
            return;
            case 204:
            this.grid78 = ((System.Windows.Controls.Grid)(target));
            return;
            case 205:
            this.checkBoxSalesForceDisableUser = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 206:
            this.textBlock7 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 207:
            this.textBoxSalesForce_Username = ((System.Windows.Controls.TextBox)(target));
            return;
            case 208:
            this.statusBar1 = ((System.Windows.Controls.Primitives.StatusBar)(target));
            return;
            case 209:
            this.textBlockStatus = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 210:
            this.textBlockTasks = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 211:
            this.groupBoxuserconfig = ((System.Windows.Controls.GroupBox)(target));
            return;
            case 212:
            this.textBlockSamAccountName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 213:
            this.textBoxSamAccountName = ((System.Windows.Controls.TextBox)(target));
            
            #line 1107 "..\..\MainWindow.xaml"
            this.textBoxSamAccountName.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.textBoxSamAccountName_TextChanged);
            
            #line default
            #line hidden
            return;
            case 214:
            this.buttonTermUser = ((System.Windows.Controls.Button)(target));
            
            #line 1108 "..\..\MainWindow.xaml"
            this.buttonTermUser.Click += new System.Windows.RoutedEventHandler(this.buttonTermUser_Click);
            
            #line default
            #line hidden
            return;
            case 215:
            this.wrapPanel1 = ((System.Windows.Controls.WrapPanel)(target));
            return;
            case 216:
            this.checkBoxADAccount = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1115 "..\..\MainWindow.xaml"
            this.checkBoxADAccount.Checked += new System.Windows.RoutedEventHandler(this.checkBoxADAccount_Checked);
            
            #line default
            #line hidden
            return;
            case 217:
            this.checkBoxExchangeMailbox = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1121 "..\..\MainWindow.xaml"
            this.checkBoxExchangeMailbox.Checked += new System.Windows.RoutedEventHandler(this.checkBoxExchangeMailbox_Checked);
            
            #line default
            #line hidden
            return;
            case 218:
            this.checkBoxLyncAccount = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1127 "..\..\MainWindow.xaml"
            this.checkBoxLyncAccount.Checked += new System.Windows.RoutedEventHandler(this.checkBoxLyncAccount_Checked);
            
            #line default
            #line hidden
            return;
            case 219:
            this.checkBoxFileOperations = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 220:
            this.checkBoxOffice365 = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 221:
            this.checkBoxSalesForce = ((System.Windows.Controls.CheckBox)(target));
            
            #line 1149 "..\..\MainWindow.xaml"
            this.checkBoxSalesForce.Checked += new System.Windows.RoutedEventHandler(this.checkBoxSalesForce_Checked);
            
            #line default
            #line hidden
            return;
            case 222:
            this.button1 = ((System.Windows.Controls.Button)(target));
            
            #line 1163 "..\..\MainWindow.xaml"
            this.button1.Click += new System.Windows.RoutedEventHandler(this.button1_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
