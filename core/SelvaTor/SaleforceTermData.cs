/*
 * Holds the Salesforce admin credentials, target username and disable flag read from a Template.
 */
namespace SelvaTor
{
    public class SaleforceTermData
    {
        public string EnvConfigSalesForceAdminUser;
        public string EnvConfigSalesForceAdminPassword;
        public string EnvConfigSalesForceSecurityToken;
        public string TaskConfigSalesForceUsername;
        public bool TaskConfigSalesForceDisableUser;

        /// <summary>
        /// The admin password item is decrypted on load, while the other strings are copied as
        /// stored; a missing disable item gives false.
        /// </summary>
        public void setTermDataFromTemplate(Template tp)
        {
            EnvConfigSalesForceAdminUser = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceAdminUser);
            EnvConfigSalesForceAdminPassword = Crypto.decrypt(tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceAdminPassword));
            EnvConfigSalesForceSecurityToken = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceSecurityToken);
            TaskConfigSalesForceUsername = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigSalesForceUsername);
            TaskConfigSalesForceDisableUser = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigSalesForceDisableUser, false);
        }
    }
}
