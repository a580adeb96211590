/*
 * Delegate for callbacks that receive the sending object and a plain text message.
 */
namespace SelvaTor
{
    public delegate void AdDataUpdateListener(object sender, string message);
}
