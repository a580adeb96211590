namespace ZSalesForceProcessor
{
    /// <summary>
    /// The Salesforce part of a hire: the admin login of the org and the values of the new user,
    /// as the hire window reads them. Format and combo values are the text of the selected item.
    /// </summary>
    public class SalesForceData
    {
        public string EnvironmentConfig_SalesForce_AdminUserName { get; set; }
        public string EnvironmentConfig_SalesForce_AdminPassword { get; set; }
        public string EnvironmentConfig_SalesForce_AdminSecurityToken { get; set; }

        public string UserConfig_SalesForce_AliasFormat { get; set; }
        public string UserConfig_SalesForce_EmailFormat { get; set; }
        public string UserConfig_SalesForce_UsernameFormat { get; set; }
        public string UserConfig_SalesForce_CommunityNicknameFormat { get; set; }
        public string UserConfig_SalesForce_PasswordSetting { get; set; }
        public string UserConfig_SalesForce_Alias { get; set; }
        public string UserConfig_SalesForce_Email { get; set; }
        public string UserConfig_SalesForce_Username { get; set; }
        public string UserConfig_SalesForce_CommunityNickname { get; set; }
        public string UserConfig_SalesForce_Password { get; set; }
        public string UserConfig_SalesForce_EmployeeNumber { get; set; }
        public string UserConfig_SalesForce_PhoneExtension { get; set; }
        public string UserConfig_SalesForce_Company { get; set; }
        public string UserConfig_SalesForce_Department { get; set; }
        public string UserConfig_SalesForce_Division { get; set; }
        public string UserConfig_SalesForce_Role { get; set; }
        public string UserConfig_SalesForce_Profile { get; set; }
        public string UserConfig_SalesForce_EmailEncoding { get; set; }
        public string UserConfig_SalesForce_Fax { get; set; }
        public bool UserConfig_SalesForce_ActiveUser { get; set; }
        public string UserConfig_SalesForce_Street { get; set; }
        public string UserConfig_SalesForce_City { get; set; }
        public string UserConfig_SalesForce_State { get; set; }
        public string UserConfig_SalesForce_Zip { get; set; }
        public string UserConfig_SalesForce_Country { get; set; }
        public string UserConfig_SalesForce_FederationID { get; set; }
        public string UserConfig_SalesForce_TimeZone { get; set; }
        public string UserConfig_SalesForce_Locale { get; set; }
        public string UserConfig_SalesForce_Language { get; set; }
    }
}
