/*
 * Declares the callback signature for reporting a processor's progress as an integer.
 */
namespace SelvaTor
{
    public delegate void ZTermProcessorProgressHandler(object sender, int progress);
}
