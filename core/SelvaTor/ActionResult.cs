/*
 * Declares the three outcomes an action can report: succeeded, failed or cancelled.
 */
namespace SelvaTor
{
    public enum ActionResult { SUCCEDED, FAILED, CANCELLED }
}
