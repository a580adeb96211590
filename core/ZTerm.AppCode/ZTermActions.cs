/*
 * Lists three action kinds; ScheduleTerminationDialog writes its log entries under the text of
 * Schedule.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Net.NetworkInformation;

using System.Management.Automation;
using SelvaTor;
using System.Security.Principal;


namespace ZTerm.AppCode
{
    public enum ZTermActions { Termination, Schedule, ZTERM_PROCESSED }
}
