/*
 * Internal store of accounts, found by name and added, updated or deleted, exposing template and
 * country managers and a save call.
 */
namespace SelvaTor
{
    internal interface IDataStore
    {
        IAccount getAccountByName(string name);

        void addAccount(IAccount account);
        
        void uodateAccount(IAccount account);

        void deleteAccount(IAccount account);

        ITemplateManager TemplateManager { get; }

        void save();

        IConutryManager CountryManager { get; }
    }
}
