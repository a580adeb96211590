/*
 * Contract to add an account to, or remove one from, a processor's target.
 */
namespace SelvaTor
{
    public interface IAccountProcessor
    {
        void addAccount(IAccount accont);

        void removeAccount(IAccount account);
    }
}
