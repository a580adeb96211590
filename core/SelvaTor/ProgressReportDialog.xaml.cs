/*
 * Shows a running log of progress messages. Each new entry is appended and then scrolled into
 * view, so the latest message stays visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for ProgressReportDialog.xaml
    /// </summary>
    public partial class ProgressReportDialog : Window
    {
        public ProgressReportDialog()
        {
            InitializeComponent();
        }

        internal void addReportEntry(String p)
        {
            listViewProgressReport.Items.Add(p);
            listViewProgressReport.ScrollIntoView(p);
        }
    }
}
