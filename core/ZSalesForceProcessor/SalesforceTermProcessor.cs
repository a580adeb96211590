/*
 * Deactivates a user in Salesforce through its SOAP API: it logs in as the configured admin, finds
 * the user's record Id by username and updates that record's IsActive field to false. SOAP or
 * network errors during login end the call early. Failures are logged and set the shared
 * IdentConstants.CompletedWithErrors flag, and, when a message store is given, most also add a
 * notification. A null messageStore is allowed and only skips notifications.
 */
using System;
using SelvaTor;

namespace ZSalesForceProcessor
{
    public class SalesforceTermProcessor
    {
        public void disableSalesForceUser(
            SaleforceTermData currentTermUser,
            NotificationMessageGenerator messageStore)
        {
            LoggerSimple.LogInfo(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User");

            // Connect to the SalesForce
            string sfUsername = currentTermUser.EnvConfigSalesForceAdminUser;
            // The API login expects the password with the security token appended; spaces are
            // removed from both, a null token adds nothing, and a null password gives an empty
            // string without the token.
            string sfPassword = currentTermUser.EnvConfigSalesForceAdminPassword != null ? currentTermUser.EnvConfigSalesForceAdminPassword.Replace(" ", "") 
                + (currentTermUser.EnvConfigSalesForceSecurityToken ?? "").Replace(" ", "") : "";

            zsales.SforceService salesForceService = new zsales.SforceService();
            // Timeout is in milliseconds, so each call may wait up to 60 seconds.
            salesForceService.Timeout = 60000;

            zsales.LoginResult lr = null;
            // Only SOAP faults and web errors from login are caught below; each ends the method
            // before any update, while other exceptions leave the method.
            try
            {
                LoggerSimple.LogInfo(currentTermUser.TaskConfigSalesForceUsername, "Connecting to SalesForce");
                LoggerSimple.LogDebug(currentTermUser.TaskConfigSalesForceUsername, "Trying to log into SalesForce by User: " + sfUsername);
                lr = salesForceService.login(sfUsername, sfPassword);
            }
            catch(System.Web.Services.Protocols.SoapException sex)
            {
                LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Failed to login to SalesForce", sex);
                IdentConstants.CompletedWithErrors = true;
                if (messageStore != null)
                {
                    messageStore.addNotificationMessage("Salesforce loggin failed. Error: " + sex.Message);
                }
                return;
            }
            catch (System.Net.WebException wex)
            {
                LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Failed to login to SalesForce", wex);
                IdentConstants.CompletedWithErrors = true;
                if (messageStore != null)
                {
                    messageStore.addNotificationMessage("Salesforce loggin failed. Error: " + wex.Message);
                }
                return;
            }

            try
            {
                // An expired password is only logged; the steps below still run.
                if (lr.passwordExpired)
                {
                    LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Trying to disable SalsForce account but your password has expired.");
                }
                // Later calls must go to the server URL returned by login and carry its session
                // Id, or they are not authenticated.
                salesForceService.Url = lr.serverUrl;
                salesForceService.SessionHeaderValue = new zsales.SessionHeader();
                salesForceService.SessionHeaderValue.sessionId = lr.sessionId;

                System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
                // The update sends only this element, so IsActive is the one field changed on the
                // record.
                System.Xml.XmlElement xmlElement = xmlDocument.CreateElement("IsActive");
                xmlElement.InnerText = "false";// True will enable salesforce, false will disable

                zsales.QueryResult qr = null;
                salesForceService.QueryOptionsValue = new zsales.QueryOptions();
                // Setting batchSizeSpecified makes the serializer send batchSize; without it the
                // option is left out of the request.
                salesForceService.QueryOptionsValue.batchSize = 250;
                salesForceService.QueryOptionsValue.batchSizeSpecified = true;
                // Spaces are removed and the name is escaped for a SOQL string literal;
                // backslashes are doubled first so the ones added before quotes are not doubled
                // again: ab'c becomes ab\'c.
                string soqlQuery = "SELECT Id FROM User WHERE username = '" + currentTermUser.TaskConfigSalesForceUsername.Replace(" ", "").Replace("\\", "\\\\").Replace("'", "\\'") + "'";
                LoggerSimple.LogDebug("Running SalesForce query: " + soqlQuery);
                qr = salesForceService.query(soqlQuery);

                // Only the first matching record is updated; if no user matches, indexing the
                // records throws, and the general catch below logs it and flags the run.
                qr.records[0].Any = new System.Xml.XmlElement[] { xmlElement };//just setting the IsActive field with our false value
                zsales.sObject[] sObjectList = new zsales.sObject[1];
                sObjectList[0] = qr.records[0];

                // The update returns one SaveResult per record sent, here at most one.
                zsales.SaveResult[] sr = salesForceService.update(sObjectList);
                if (sr == null)
                {
                    LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User - failed will null result");
                }
                else
                {
                    // Failed save results are logged and flag the run as having errors.
                    bool allSaved = true;
                    // Every result's status is logged, and a single failed result makes the
                    // notification report failure.
                    foreach (zsales.SaveResult saveResult in sr)
                    {
                        LoggerSimple.LogDebug("SaleForce returned: " + saveResult.success.ToString());
                        if (!saveResult.success)
                        {
                            allSaved = false;
                            IdentConstants.CompletedWithErrors = true;
                        }
                        if (!saveResult.success && saveResult.errors != null)
                        {
                            foreach (zsales.Error err in saveResult.errors)
                            {
                                LoggerSimple.LogError("SaleForce returned error: " + err.message + ". Status Code: " + err.statusCode);
                            }
                        }
                    }

                    if (messageStore != null)
                    {
                        messageStore.addNotificationMessage(allSaved ? "Disabled salesforce user" : "Disable salesforce user: Failed.");
                    }
                    LoggerSimple.LogInfo(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User - completed");
                }
            }
            catch (System.Web.Services.Protocols.SoapException sex)
            {
                LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Disable SalesForce User - failed ", sex);
                IdentConstants.CompletedWithErrors = true;
                if (messageStore != null)
                {
                    messageStore.addNotificationMessage("Disable salesforce user: Failed. Error: " + sex.Message);
                }

            }
            catch (Exception e)
            {
                // Any other error, such as no matching user, is logged and flagged but adds no
                // notification.
                LoggerSimple.LogError(currentTermUser.TaskConfigSalesForceUsername, "Failed in file Sales Force Operation.", e);
                IdentConstants.CompletedWithErrors = true;
            }
        }
    }
}
