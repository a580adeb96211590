/*
 * Numeric IDs for account processors; GENERAL and GLOBAL_CONFIG sit at 99998 and 99999, well apart
 * from IDs 1 to 8.
 */
namespace SelvaTor
{
    public enum AccountProcessorIdEnum
    {
        ACTIVE_DIRECTORY = 1,
        LYNC = 2,
        ADOBE_CONNECT = 3,
        GOOGLE = 4,
        OFFICE_365 = 5,
        EXCHANGE_2003 = 6,
        EXCHANGE_2007 = 7,
        EXCHANGE_2010 = 8,
        GENERAL = 99998,
        GLOBAL_CONFIG = 99999
    }
}
