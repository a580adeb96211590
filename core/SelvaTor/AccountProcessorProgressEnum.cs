/*
 * Progress states: completed, failed or in progress, numbered 0 to 2.
 */
namespace SelvaTor
{

    public enum AccountProcessorProgressEnum
    {
        COMPLETED = 0,
        FAILED = 1,
        IN_PROGRESS = 2
    }
}
