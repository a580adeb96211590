/*
 * Callback reporting an integer progress value together with a status message.
 */
namespace SelvaTor
{
    public delegate void HireProgressHandler(object sender, int progress, string message);
}
