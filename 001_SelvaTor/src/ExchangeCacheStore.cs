/*
 * Interface to load and save a mailbox cache, and to record a mailbox by name, email, UPN and DN.
 */
namespace SelvaTor
{
    public interface ExchangeCacheStore
    {
        void load();

        void save();

        void updateMailbox(string name, string email, string upn, string dn);
    }
}
