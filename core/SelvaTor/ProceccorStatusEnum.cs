/*
 * Status severities, from FATAL (0) down to TRACE (4).
 */
namespace SelvaTor
{
    public enum ProceccorStatusEnum
    {
        FATAL = 0,
        ERROR = 1,
        WARNING = 2,
        INFORMATION = 3,
        TRACE = 4
    }
}
