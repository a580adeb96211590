/*
 * Chooses automatic (0) or manual (1) discovery.
 */
namespace SelvaTor
{
    public enum DiscoveryMode
    {
        AUTO = 0,
        MANUAL = 1
    }
}
