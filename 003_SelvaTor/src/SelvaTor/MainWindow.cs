/*
 * Declares part of a WPF window that holds a background worker and a collection of string pairs,
 * which it exposes read-only.
 */
using System.Management.Automation.Runspaces;
using System.Security.Principal;
using System.Windows;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window

    {
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private ObservableCollectionEx<System.Collections.Generic.KeyValuePair<string, string>> _customAttributeMap;

        /// <summary>
        /// Has no setter, so callers receive the field's current instance and cannot replace it,
        /// though they may change its contents.
        /// </summary>
        public ObservableCollectionEx<System.Collections.Generic.KeyValuePair<string, string>> CustomAttributeMap =>
                   _customAttributeMap;
    }
}
