/*
 * Contract with only load and save, for a cache that persists its state.
 */
namespace BelneZo
{
    public interface LyncCacheStore
    {
        void load();
        void save();
    }
}
