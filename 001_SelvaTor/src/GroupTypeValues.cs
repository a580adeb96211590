/*
 * Bit flags that are ORed into a group type value, for example SECURITY | GLOBAL gives 0x80000002.
 */
namespace SelvaTor
{
    /// <summary>
    /// Backed by uint so that SECURITY's top bit, 0x80000000, fits.
    /// </summary>
    public enum GroupTypeValues : uint
    {
        GLOBAL = 0x00000002,
        DOMAIN_LOCAL = 0x00000004,
        UNIVERSAL = 0x00000008,
        SECURITY = 0x80000000
    }
}
