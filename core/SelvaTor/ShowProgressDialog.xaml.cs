/*
 * Shows a scrolling log of progress messages. The constructor lists the given entries unchanged.
 * addProgressEntry appends each later message prefixed with the local time, on a 12-hour clock to
 * the millisecond with an AM/PM marker, then scrolls so the newest line is visible.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for ShowProgressDialog.xaml
    /// </summary>
    public partial class ShowProgressDialog : Window
    {
        /// <summary>
        /// Kept as given; addProgressEntry and clearProgress change only the list view, never this
        /// list.
        /// </summary>
        IList<string> progressEntries;

        public ShowProgressDialog(IList<string> progressEntries)
        {
            InitializeComponent();

            this.progressEntries = progressEntries;

            foreach (string entry in progressEntries)
            {
                listViewProgress.Items.Add(entry);
            }
        }

        internal void addProgressEntry(string p)
        {
            listViewProgress.Items.Add(string.Format("{0} {1}", DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff tt"), p));
            // The item just added is the last one, so Count - 1 is at least zero here.
            listViewProgress.ScrollIntoView(listViewProgress.Items.GetItemAt(listViewProgress.Items.Count - 1));
        }
        internal void clearProgress()
        {
            listViewProgress.Items.Clear();
        }
    }
}
