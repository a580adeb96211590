using System;

namespace SelvaTor
{
    /// <summary>
    /// The ExchangeCacheStore member the cache file lacked. The cache keeps Exchange's
    /// configuration only (servers, databases, policies), not mailboxes, so an updated mailbox
    /// changes nothing here, as in the cache file of the older hire program.
    /// </summary>
    public partial class AdExchangeCacheFile
    {
        public void updateMailbox(String name, String email, String upn, String dn)
        {
        }
    }
}
