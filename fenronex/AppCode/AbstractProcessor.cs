/*
 * Base class for hire processors: it holds the hire being processed, sends progress both to the
 * debug log and to an optional handler, and works out which domain controller and domain naming
 * context to use. The connected DC and the distinguished name are each fetched on first use and
 * cached in a field on the instance.
 */
using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Principal;
using SelvaTor;
using BelneZo;

namespace FenroNex.AppCode
{
    public class AbstractProcessor
    {
        protected NewHire currentHire;

        public  HireProgressHandler ProgressHandler{get;set;}
        
        protected String currentConnectedDC;
        private String domainDistinguishedName;

        /// <summary>
        /// The log line is always written. The handler is optional, so with no handler set the
        /// progress only reaches the debug log.
        /// </summary>
        protected void reportProgress(int progress, String message)
        {
            LoggerSimple.LogDebug("Progress: " + progress + ". " + message);
            if (ProgressHandler != null)
                ProgressHandler(this, progress, message);
        }

        protected String getSpecifiedDC()
        {
            // This is an exact, case-sensitive match, and any other value falls back to the
            // connected DC. Spaces are stripped from the configured name, so "dc 01" becomes
            // "dc01".
            if (currentHire.EnvironmentConfig_AD_DCselection == "SpecifyDC")
            {
                return currentHire.EnvironmentConfig_AD_DC.Replace(" ", "");
            }

            return getCurrentConnectedDC();
        }

        protected String getCurrentConnectedDC()
        {
            // The lookup runs only while the field is null, so later calls reuse the first result.
            if (currentConnectedDC == null)
            {
                currentConnectedDC = PreReqCheckTools.GetCurrentConnectedDC();

            }

            return currentConnectedDC;
        }

        protected String getDomainDistinguishedName()
        {
            // A failed lookup is logged and leaves the field null. The method then returns null,
            // and the next call queries RootDSE again.
            if (domainDistinguishedName == null)
            {
                try
                {
                    DirectoryEntry root = new DirectoryEntry("LDAP://RootDSE");
                    domainDistinguishedName =
                root.Properties["defaultNamingContext"].Value.ToString();
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError(currentHire.SamAccountName, "Failed to get domain disguished name", e);
                }
            }
            return domainDistinguishedName;

        }


    }
}
