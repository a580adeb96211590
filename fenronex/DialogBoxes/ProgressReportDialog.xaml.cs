/*
 * Window that lists progress messages in order, adding each one through addReportEntry.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenroNex.DialogBoxes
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

        /// <summary>
        /// Appends the text and scrolls it into view, so the newest message stays visible as
        /// entries arrive.
        /// </summary>
        internal void addReportEntry(string reportEntry)
        {
            this.listViewProgressReport.Items.Add(reportEntry);
            listViewProgressReport.ScrollIntoView( reportEntry );
        }
    }
}
