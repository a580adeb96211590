/*
 * Contract for a store that has only a parameterless load and a parameterless save.
 */
using System.Security;

namespace BelneZo
{
    public interface LyncCacheStore
    {
        void load();
        void save();
    }
}
