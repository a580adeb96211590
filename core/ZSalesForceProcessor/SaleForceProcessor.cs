using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;
using System.Xml;
using SelvaTor;

namespace ZSalesForceProcessor
{
    /// <summary>
    /// Creates the Salesforce user of a hire through the partner SOAP API: login with the admin
    /// password and security token, create the User record, and set its password when the
    /// template asks for a default password. Names and the account name come from the macro
    /// values of the current hire. Failures are thrown to the caller.
    /// </summary>
    public class SaleForceProcessor : AbstractProcessor
    {
        /// <summary>
        /// Combo values are saved as the text of a WPF ComboBoxItem, so they start with this
        /// prefix; it is stripped before comparing, or added to the expected text.
        /// </summary>
        private const string ComboBoxItemPrefix = "System.Windows.Controls.ComboBoxItem: ";

        /// <summary>
        /// Progress goes to the handlers added to ProgressHandler and to the hire's notification
        /// messages.
        /// </summary>
        public SaleForceProcessor(NotificationMessageStore notificationMessageStore)
        {
            this.bc = notificationMessageStore;
        }

        /// <summary>
        /// Needs the macros of the current hire to be set, since names and the account name are
        /// read from them rather than from salesForceData.
        /// </summary>
        public void createSalesForceAccount(SalesForceData salesForceData)
        {
            MacroManager macroManager = MacroManager.getInstance();
            string samAccountName = macroManager.computeMacro("%samaccountname%");
            string firstName = macroManager.computeMacro("%firstname%");
            string lastName = macroManager.computeMacro("%lastname%");
            // Set first so that the lookup errors logged while building fields name this account.
            CurrentUserName = samAccountName;
            LoggerSimple.LogInfo(samAccountName, "Creating SalesForce User");

            // The login secret is the password followed by the security token, spaces removed.
            string passwordAndToken = (salesForceData.EnvironmentConfig_SalesForce_AdminPassword ?? "").Replace(" ", "")
                + (salesForceData.EnvironmentConfig_SalesForce_AdminSecurityToken ?? "").Replace(" ", "");
            zsales.SforceService binding = new zsales.SforceService();
            // Milliseconds, so each call waits 60 seconds.
            binding.Timeout = 60000;

            reportProgress(31, "Connecting to SalesForce");
            // The login call carries no session header, so it works before any session exists.
            zsales.LoginResult lr = binding.login(salesForceData.EnvironmentConfig_SalesForce_AdminUserName, passwordAndToken);
            // Throws before the URL and session are set, so no further call is made with this
            // binding.
            if (lr.passwordExpired)
            {
                throw new Exception("SalesForce admin password has expired.");
            }

            // Later calls go to the server the login returned, with its session id.
            binding.Url = lr.serverUrl;
            binding.SessionHeaderValue = new zsales.SessionHeader();
            binding.SessionHeaderValue.sessionId = lr.sessionId;

            XmlDocument xmlDoc = new XmlDocument();
            List<XmlElement> fields = new List<XmlElement>();
            string company = salesForceData.UserConfig_SalesForce_Company;

            // Any format other than custom takes the alias from samAccountName, and Email and
            // Username from the AD mail attribute of that account.
            addField(xmlDoc, fields, "Alias", isCustom(salesForceData.UserConfig_SalesForce_AliasFormat) ? salesForceData.UserConfig_SalesForce_Alias : samAccountName);
            addField(xmlDoc, fields, "Email", isCustom(salesForceData.UserConfig_SalesForce_EmailFormat) ? salesForceData.UserConfig_SalesForce_Email : getMailAddress(samAccountName));
            addField(xmlDoc, fields, "Username", isCustom(salesForceData.UserConfig_SalesForce_UsernameFormat) ? salesForceData.UserConfig_SalesForce_Username : getMailAddress(samAccountName));
            addField(xmlDoc, fields, "CommunityNickname", getCommunityNickname(salesForceData, samAccountName, firstName, lastName));
            addField(xmlDoc, fields, "FirstName", firstName);
            addField(xmlDoc, fields, "LastName", lastName);
            addField(xmlDoc, fields, "EmployeeNumber", salesForceData.UserConfig_SalesForce_EmployeeNumber);
            addField(xmlDoc, fields, "Extension", salesForceData.UserConfig_SalesForce_PhoneExtension);
            addField(xmlDoc, fields, "CompanyName", company);
            addField(xmlDoc, fields, "Department", salesForceData.UserConfig_SalesForce_Department);
            addField(xmlDoc, fields, "Division", salesForceData.UserConfig_SalesForce_Division);
            addField(xmlDoc, fields, "UserRoleId", salesForceData.UserConfig_SalesForce_Role);
            addField(xmlDoc, fields, "ProfileId", salesForceData.UserConfig_SalesForce_Profile);
            addField(xmlDoc, fields, "Fax", salesForceData.UserConfig_SalesForce_Fax);
            addField(xmlDoc, fields, "IsActive", salesForceData.UserConfig_SalesForce_ActiveUser ? "true" : "false");
            addField(xmlDoc, fields, "EmailEncodingKey", getEmailEncodingKey(salesForceData.UserConfig_SalesForce_EmailEncoding));
            addField(xmlDoc, fields, "Street", salesForceData.UserConfig_SalesForce_Street);
            addField(xmlDoc, fields, "City", salesForceData.UserConfig_SalesForce_City);
            addField(xmlDoc, fields, "State", salesForceData.UserConfig_SalesForce_State);
            addField(xmlDoc, fields, "PostalCode", salesForceData.UserConfig_SalesForce_Zip);
            addField(xmlDoc, fields, "Country", salesForceData.UserConfig_SalesForce_Country);
            addField(xmlDoc, fields, "FederationIdentifier", salesForceData.UserConfig_SalesForce_FederationID);
            // "(GMT-08:00) Pacific Standard Time (America/Los_Angeles)" sends America/Los_Angeles.
            addField(xmlDoc, fields, "TimeZoneSidKey", getLastParenthesized(salesForceData.UserConfig_SalesForce_TimeZone));
            // An unknown locale or language gives null, so the field is left out and Salesforce
            // keeps its default.
            addField(xmlDoc, fields, "LocaleSidKey", lookup(LocaleList.localeMap, salesForceData.UserConfig_SalesForce_Locale));
            addField(xmlDoc, fields, "LanguageLocaleKey", lookup(LanguageList.languageMap, salesForceData.UserConfig_SalesForce_Language));

            // The partner API takes untyped fields, so the User is sent as a list of named XML
            // elements.
            zsales.sObject user = new zsales.sObject();
            user.type = "User";
            user.Any = fields.ToArray();

            reportProgress(32, "Creating SalesForce user " + salesForceData.UserConfig_SalesForce_Username);
            // One sObject is sent, so one SaveResult comes back.
            zsales.SaveResult[] saveResults = binding.create(new zsales.sObject[] { user });
            foreach (zsales.SaveResult saveResult in saveResults)
            {
                // All error entries of the failed result are joined into one message, which is
                // logged and then thrown. A null errors array gives an empty message.
                if (!saveResult.success)
                {
                    string errorMsg = "";
                    foreach (zsales.Error err in saveResult.errors ?? new zsales.Error[0])
                    {
                        errorMsg += "SalesForce user error. Error code: " + err.statusCode + ", Error Message: " + err.message + "\r\n";
                    }
                    LoggerSimple.LogError(samAccountName, errorMsg);
                    throw new Exception(errorMsg);
                }
                LoggerSimple.LogInfo(samAccountName, "A SalesForce user was created with an ID of: " + saveResult.id);

                // The password is set only when all three hold: the combo reads "Set Default
                // Password", a password is given, and the user is active. The call uses the id
                // that create returned.
                if (salesForceData.UserConfig_SalesForce_PasswordSetting == ComboBoxItemPrefix + "Set Default Password"
                    && !String.IsNullOrEmpty(salesForceData.UserConfig_SalesForce_Password) && salesForceData.UserConfig_SalesForce_ActiveUser)
                {
                    reportProgress(33, "Setting password for SalesForce user");
                    binding.setPassword(saveResult.id, salesForceData.UserConfig_SalesForce_Password);
                }
            }

            reportProgress(35, "SalesForce user created: " + salesForceData.UserConfig_SalesForce_Username);
        }

        /// <summary>
        /// A format is custom when its combo shows "Custom" or nothing was chosen.
        /// </summary>
        private static bool isCustom(string format)
        {
            return String.IsNullOrEmpty(format) || format.Replace(ComboBoxItemPrefix, "") == IdentConstants.SalesForce_AliasFormat_Custom;
        }

        private static string getMailAddress(string samAccountName)
        {
            return AdUtil.getUserAttrFromSamAccountName("mail", samAccountName, null);
        }

        /// <summary>
        /// Builds the nickname from the chosen format. For example, FirstInitialLastName with
        /// "Ana", "Lee" and company "Acme" gives "ALee_Acme". An empty company still leaves the
        /// trailing "_". Any other format returns the nickname typed in the template.
        /// </summary>
        private static string getCommunityNickname(SalesForceData data, string samAccountName, string firstName, string lastName)
        {
            string format = (data.UserConfig_SalesForce_CommunityNicknameFormat ?? "").Replace(ComboBoxItemPrefix, "");
            string company = "_" + data.UserConfig_SalesForce_Company;
            switch (format)
            {
                case "Use SamAccountName/unique username_CompanyName":
                    return samAccountName + company;
                case "Use FirstName.LastName_CompanyName":
                    return firstName + "." + lastName + company;
                case "Use FirstInitialLastName_CompanyName":
                    // An empty first name gives no initial rather than a Substring failure.
                    return (String.IsNullOrEmpty(firstName) ? "" : firstName.Substring(0, 1)) + lastName + company;
                case "Use FirstNameLastName_CompanyName":
                    return firstName + lastName + company;
                default:
                    return data.UserConfig_SalesForce_CommunityNickname;
            }
        }

        private static string getEmailEncodingKey(string emailEncoding)
        {
            // "Unicode (UTF-8)" sends UTF-8; "General US & Western Europe (ISO-8859-1, ISO-LATIN-1)" sends ISO-8859-1.
            string key = getLastParenthesized(emailEncoding);
            // Only the first name in a comma list is kept, trimmed.
            return key == null ? null : key.Split(',')[0].Trim();
        }

        /// <summary>
        /// Returns the text between the last "(" and the last ")". "a (b) c (d)" gives "d". It
        /// returns null for null text, for text with no "(", and when the last ")" comes before the
        /// last "(".
        /// </summary>
        private static string getLastParenthesized(string text)
        {
            int pos1 = text == null ? -1 : text.LastIndexOf('(');
            int pos2 = text == null ? -1 : text.LastIndexOf(')');
            if (pos1 < 0 || pos2 < pos1)
            {
                return null;
            }
            return text.Substring(pos1 + 1, pos2 - pos1 - 1);
        }

        /// <summary>
        /// An empty name returns null and logs nothing. A name missing from the map is logged and
        /// also returns null.
        /// </summary>
        private string lookup(IDictionary<string, string> map, string name)
        {
            string value = null;
            if (!String.IsNullOrEmpty(name) && !map.TryGetValue(name, out value))
            {
                LoggerSimple.LogError(CurrentUserName, "Unknown SalesForce value: " + name);
            }
            return value;
        }

        /// <summary>
        /// Empty values are not sent, so Salesforce keeps its default for them.
        /// </summary>
        private static void addField(XmlDocument xmlDoc, List<XmlElement> fields, string name, string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return;
            }
            XmlElement xmlEl = xmlDoc.CreateElement(name);
            xmlEl.InnerText = value;
            fields.Add(xmlEl);
        }
    }
}
