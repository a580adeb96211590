/*
 * Interface exposing only load and save, for a store that persists its data.
 */
namespace BelneZo
{
    public interface Office365Store
    {
        void load();
        void save();
    }
}
