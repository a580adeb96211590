/*
 * Carries one hire's inputs to HireProcessor.doHire: per-system flags that choose which systems it
 * provisions, the custom-script and summary switches, and the data objects each system reads.
 */
using System;

namespace SelvaTor
{
    public class HireData
    {
        public Boolean ADaccountChecked
        {
            get;
            set;
        }

        public Boolean ExchangeMailboxChecked
        {
            get;
            set;
        }

        public Boolean LyncAccountChecked
        {
            get;
            set;
        }
        public Boolean RunCustomScriptChecked
        {
            get;
            set;
        }
        public Boolean Office365AccountChecked
        {
            get;
            set;
        }
        public Boolean SalesForceAccountChecked
        {
            get;
            set;
        }
        public Boolean WebExChecked
        {
            get;
            set;
        }
        public Boolean GoogleAccountChecked
        {
            get;
            set;
        }


        public Boolean GenerateUserSummaryChecked
        {
            get;
            set;
        }


        /// <summary>
        /// Must be set: HireProcessor's constructor and its error handlers read the account name
        /// from it, even when the AD flag is off.
        /// </summary>
        public HireDataAd AdHireData
        {
            get;
            set;
        }

        public ZSalesForceProcessor.SalesForceData salesForceData
        {
            get;
            set;
        }

        public WebEx.HireDataWebEx WebExData
        {
            get;
            set;
        }

    }

}
