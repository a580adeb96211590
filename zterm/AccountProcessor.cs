/*
 * Declares a callback type that reports a sender and an integer progress value.
 */
using System.Management.Automation.Runspaces;
using System.Management.Automation;
using SelvaTor;
using Microsoft.Win32;

namespace ZTerm
{
    public delegate void AccountProcessorProgressHandler(object sender, int progress);
}
