/*
 * Formats a cached value can take: integer, plain string, XML or JSON.
 */
namespace SelvaTor
{
    public enum CacheItemType
    {
        INTEGER = 0,
        STRING = 1,
        XML = 2,
        JSON = 3
    }
}
