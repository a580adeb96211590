/*
 * Declares the private state of a WPF window partial class: a BackgroundWorker with a progress
 * dialog, two template objects, two integers, a string-keyed dictionary, a flag and a list of
 * strings.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using System.DirectoryServices;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using System.Windows.Controls;

namespace SelvaTor
{
    public partial class MainWindow:System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private ShowProgressDialog progressWindows;

        private Template CurrentTemplate;
        private TemplateCopy NewTemplate;

        private int PreviousSelectedIndex;
        private int office365DirSyncVersion;

        /// <summary>
        /// Values are stored as object, so each read needs a cast to its real type.
        /// </summary>
        private Dictionary<string, object> webexSessionTypes;
        private bool macroExpansionStarted;
        private List<string> RequiredFieldMessages;

    }
}
