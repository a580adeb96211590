/*
 * Holds the admin credentials and per-task Salesforce settings for a termination run. All fields
 * keep their defaults until setTermDataFromTemplate copies them from a template.
 */
using BelneZo;

namespace SelvaTor
{
    public class SaleforceTermData
    {
        public string EnvConfigSalesForceAdminUser;

        /// <summary>
        /// Stored exactly as getTemplateItemValueAsString returns it; this class does no
        /// decryption.
        /// </summary>
        public string EnvConfigSalesForceAdminPassword;

        public string EnvConfigSalesForceSecurityToken;

        public string TaskConfigSalesForceUsername;

        public bool TaskConfigSalesForceDisableUser;

        /// <summary>
        /// Reads each field by its IdentConstants key. Only the disable flag passes a default,
        /// false; the string reads pass none.
        /// </summary>
        public void setTermDataFromTemplate(Template tp)
        {
            EnvConfigSalesForceAdminUser = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceAdminUser);
            EnvConfigSalesForceAdminPassword = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceAdminPassword);
            EnvConfigSalesForceSecurityToken = tp.getTemplateItemValueAsString(IdentConstants.EnvConfigSalesForceSecurityToken);
            
            TaskConfigSalesForceUsername = tp.getTemplateItemValueAsString(IdentConstants.TaskConfigSalesForceUsername);
            TaskConfigSalesForceDisableUser = tp.getTemplateItemValueAsBool(IdentConstants.TaskConfigSalesForceDisableUser, false);
        }

    }
}
