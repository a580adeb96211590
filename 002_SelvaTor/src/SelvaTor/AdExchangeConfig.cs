/*
 * Serializable holder for Exchange settings: version, server name and admin credentials, all left
 * at their defaults by the parameterless constructor.
 */
using System;
using System.Collections.Concurrent;

namespace SelvaTor
{
    [Serializable]
    public class AdExchangeConfig
    {
        public ExchangeVersion Version { get; set; }
        public string ServerName { get; set; }
        public string ExchangeAdminUserName { get; set; }
        public string ExchangeAdminUserPassword { get; set; }

        public AdExchangeConfig()
        {
        }
    }
}
