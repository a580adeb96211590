/*
 * Gives the WPF main window a private BackgroundWorker field, which any partial part of this class
 * can reach.
 */
namespace FenroNex
{
    using System.ComponentModel;
    using System.DirectoryServices;
    using System.Management.Automation;
    using System.Management.Automation.Runspaces;
    using System.Net.NetworkInformation;
    using System.Web.Services.Protocols;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public partial class MainWindow : global::System.Windows.Window
    {
           /// <summary>
           /// It has no initializer, so it stays null until created.
           /// </summary>
           private BackgroundWorker backgroundWorker;
    }
}
