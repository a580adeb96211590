/*
 * Looks up a Country by its name.
 */
namespace SelvaTor
{
    public interface IConutryManager
    {
        Country getCountryByName(string name);
    }
}
