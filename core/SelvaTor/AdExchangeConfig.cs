/*
 * Serializable record of one server's name, ExchangeVersion and administrator credentials.
 */
using System;

namespace SelvaTor
{
    [Serializable()]

    public class AdExchangeConfig
    {
        public ExchangeVersion Version { get; set; }

        public string ServerName { get; set; }

        public String ExchangeAdminUserName { get; set; }
        public String ExchangeAdminUserPassword { get; set; }

    }

}
