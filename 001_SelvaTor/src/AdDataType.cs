/*
 * Kinds of directory data: groups, users, OUs and Exchange data, numbered 0 to 3.
 */
namespace SelvaTor
{
    public enum AdDataType
    {
        GROUP_DATA = 0,
        USER_DATA = 1,
        OU_DATA = 2,
        EXCHANGE_DATA = 3
    }
}
