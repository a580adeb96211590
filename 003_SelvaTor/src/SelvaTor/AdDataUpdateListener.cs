/*
 * Callback signature that receives the raising object and a text message.
 */
namespace SelvaTor
{
    public delegate void AdDataUpdateListener(object sender, string message);
}
