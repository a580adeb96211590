/*
 * Defines three possible outcomes for an action: succeeded, failed or cancelled.
 */
namespace SelvaTor
{
    public enum ActionResult { SUCCEDED, FAILED, CANCELLED }
}
