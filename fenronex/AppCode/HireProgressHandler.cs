/*
 * Delegate for progress callbacks that pass the sender, an integer progress value and a message.
 */
using System;

namespace FenroNex.AppCode
{
    public delegate void HireProgressHandler(object sender, int progress, String message);
}
