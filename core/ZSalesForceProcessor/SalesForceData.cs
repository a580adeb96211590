using System.Collections.Generic;
using SelvaTor;

namespace ZSalesForceProcessor
{
    /// <summary>
    /// The Salesforce part of a hire: the admin login of the org and the values of the new user,
    /// as the hire window reads them. Format and combo values are the text of the selected item.
    /// </summary>
    public class SalesForceData
    {
        /// <summary>
        /// The admin user name, password and security token are used only for the login. The
        /// password and token are joined into one secret.
        /// </summary>
        public string EnvironmentConfig_SalesForce_AdminUserName { get; set; }
        public string EnvironmentConfig_SalesForce_AdminPassword { get; set; }
        public string EnvironmentConfig_SalesForce_AdminSecurityToken { get; set; }

        /// <summary>
        /// The format and setting values may carry the ComboBoxItem prefix. The processor strips
        /// the prefix or compares against prefix plus text.
        /// </summary>
        public string UserConfig_SalesForce_AliasFormat { get; set; }
        public string UserConfig_SalesForce_EmailFormat { get; set; }
        public string UserConfig_SalesForce_UsernameFormat { get; set; }
        public string UserConfig_SalesForce_CommunityNicknameFormat { get; set; }
        /// <summary>
        /// Must equal the prefix plus "Set Default Password" exactly for the password to be set.
        /// </summary>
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
        /// <summary>
        /// Role and Profile are sent as UserRoleId and ProfileId, so they must hold Salesforce
        /// record ids.
        /// </summary>
        public string UserConfig_SalesForce_Role { get; set; }
        public string UserConfig_SalesForce_Profile { get; set; }
        /// <summary>
        /// Display text of the encoding. The first name inside its last parentheses is the one
        /// sent.
        /// </summary>
        public string UserConfig_SalesForce_EmailEncoding { get; set; }
        public string UserConfig_SalesForce_Fax { get; set; }
        /// <summary>
        /// A missing template item reads as false. An inactive user is created without a password.
        /// </summary>
        public bool UserConfig_SalesForce_ActiveUser { get; set; }
        public string UserConfig_SalesForce_Street { get; set; }
        public string UserConfig_SalesForce_City { get; set; }
        public string UserConfig_SalesForce_State { get; set; }
        public string UserConfig_SalesForce_Zip { get; set; }
        public string UserConfig_SalesForce_Country { get; set; }
        public string UserConfig_SalesForce_FederationID { get; set; }
        /// <summary>
        /// Display text of the time zone. Only its last parenthesized part is sent.
        /// </summary>
        public string UserConfig_SalesForce_TimeZone { get; set; }
        /// <summary>
        /// Locale and Language are display names. They are mapped through LocaleList and
        /// LanguageList, and unknown names are dropped.
        /// </summary>
        public string UserConfig_SalesForce_Locale { get; set; }
        public string UserConfig_SalesForce_Language { get; set; }

        /// <summary>
        /// Takes the values from the template items of the account (the command-line hire). The
        /// admin password, security token and user password are kept encrypted in the template,
        /// as the window saves them, and are decrypted here.
        /// </summary>
        public void setSalesForceDataFromAccountData(IDictionary<string, object> account)
        {
            this.EnvironmentConfig_SalesForce_AdminUserName = Util.getDataAsString(account, "EnvironmentConfig_SalesForce_AdminUserName");
            // Only these three values are stored encrypted in the template. All the others are
            // read as plain strings.
            this.EnvironmentConfig_SalesForce_AdminPassword = Crypto.decrypt(Util.getDataAsString(account, "EnvironmentConfig_SalesForce_AdminPassword"));
            this.EnvironmentConfig_SalesForce_AdminSecurityToken = Crypto.decrypt(Util.getDataAsString(account, "EnvironmentConfig_SalesForce_AdminSecurityToken"));
            this.UserConfig_SalesForce_AliasFormat = Util.getDataAsString(account, "UserConfig_SalesForce_AliasFormat");
            this.UserConfig_SalesForce_EmailFormat = Util.getDataAsString(account, "UserConfig_SalesForce_EmailFormat");
            this.UserConfig_SalesForce_UsernameFormat = Util.getDataAsString(account, "UserConfig_SalesForce_UsernameFormat");
            this.UserConfig_SalesForce_CommunityNicknameFormat = Util.getDataAsString(account, "UserConfig_SalesForce_CommunityNicknameFormat");
            this.UserConfig_SalesForce_PasswordSetting = Util.getDataAsString(account, "UserConfig_SalesForce_PasswordSetting");
            this.UserConfig_SalesForce_Alias = Util.getDataAsString(account, "UserConfig_SalesForce_Alias");
            this.UserConfig_SalesForce_Email = Util.getDataAsString(account, "UserConfig_SalesForce_Email");
            this.UserConfig_SalesForce_Username = Util.getDataAsString(account, "UserConfig_SalesForce_Username");
            this.UserConfig_SalesForce_CommunityNickname = Util.getDataAsString(account, "UserConfig_SalesForce_CommunityNickname");
            this.UserConfig_SalesForce_Password = Crypto.decrypt(Util.getDataAsString(account, "UserConfig_SalesForce_Password"));
            this.UserConfig_SalesForce_EmployeeNumber = Util.getDataAsString(account, "UserConfig_SalesForce_EmployeeNumber");
            this.UserConfig_SalesForce_PhoneExtension = Util.getDataAsString(account, "UserConfig_SalesForce_PhoneExtension");
            this.UserConfig_SalesForce_Company = Util.getDataAsString(account, "UserConfig_SalesForce_Company");
            this.UserConfig_SalesForce_Department = Util.getDataAsString(account, "UserConfig_SalesForce_Department");
            this.UserConfig_SalesForce_Division = Util.getDataAsString(account, "UserConfig_SalesForce_Division");
            this.UserConfig_SalesForce_Role = Util.getDataAsString(account, "UserConfig_SalesForce_Role");
            this.UserConfig_SalesForce_Profile = Util.getDataAsString(account, "UserConfig_SalesForce_Profile");
            this.UserConfig_SalesForce_EmailEncoding = Util.getDataAsString(account, "UserConfig_SalesForce_EmailEncoding");
            this.UserConfig_SalesForce_Fax = Util.getDataAsString(account, "UserConfig_SalesForce_Fax");
            this.UserConfig_SalesForce_ActiveUser = Util.getDataAsBool(account, "UserConfig_SalesForce_ActiveUser", false);
            this.UserConfig_SalesForce_Street = Util.getDataAsString(account, "UserConfig_SalesForce_Street");
            this.UserConfig_SalesForce_City = Util.getDataAsString(account, "UserConfig_SalesForce_City");
            this.UserConfig_SalesForce_State = Util.getDataAsString(account, "UserConfig_SalesForce_State");
            this.UserConfig_SalesForce_Zip = Util.getDataAsString(account, "UserConfig_SalesForce_Zip");
            this.UserConfig_SalesForce_Country = Util.getDataAsString(account, "UserConfig_SalesForce_Country");
            this.UserConfig_SalesForce_FederationID = Util.getDataAsString(account, "UserConfig_SalesForce_FederationID");
            this.UserConfig_SalesForce_TimeZone = Util.getDataAsString(account, "UserConfig_SalesForce_TimeZone");
            this.UserConfig_SalesForce_Locale = Util.getDataAsString(account, "UserConfig_SalesForce_Locale");
            this.UserConfig_SalesForce_Language = Util.getDataAsString(account, "UserConfig_SalesForce_Language");
        }
    }
}
