/*
 * Shows progress for a background job whose steps disable and remove a user account and its
 * mailbox, and lets the user pick a PowerShell script file. The worker reports fixed percentages,
 * and the progress handler turns each one into a status message and a bar position. The completed
 * handler then re-enables the start button and shows the outcome. Both handlers write to the same
 * status text block and progress bar, so the last handler to run decides what stays on screen. The
 * browse handler only fills the script path text box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Diagnostics;
using System.DirectoryServices;

namespace ZTerm
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {


        /// <summary>
        /// Runs on the UI thread once the worker finishes; it re-enables the button and, only when
        /// the work succeeded, forces the bar to 100 even though no step reports 100. A failure or
        /// cancellation is shown in the status line instead.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The button is re-enabled before the outcome is checked, so the user can start
            // another run after a success, a failure or a cancellation.
            buttonTermUser.IsEnabled = true;
            // Error is checked before Cancelled, so a run that threw shows the exception message,
            // and the bar keeps the last step value it reached.
            if (e.Error != null)
            {
                textBlockStatus.Text = "Failed: " + e.Error.Message;
                return;
            }
            if (e.Cancelled)
            {
                textBlockStatus.Text = "Cancelled . . . ";
                return;
            }
            textBlockStatus.Text = "Completed . . . ";
            // This is the only place the bar reaches 100, because the highest value the progress
            // handler accepts is 99.
            progressBar1.Value = 100;
        }

        /// <summary>
        /// Each reported percentage is matched exactly, and the text and bar value always equal
        /// that number. Any other value, such as 7 or 100, changes neither the status line nor the
        /// bar, so the worker must report one of the listed steps for it to show.
        /// </summary>
        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            // The checks are separate ifs rather than else-ifs, but their values are all
            // different, so at most one branch runs per report.
            if (e.ProgressPercentage == 5)
            {
                textBlockStatus.Text = " Exporting settings to XML …";
                progressBar1.Value = 5;
            }

            if (e.ProgressPercentage == 10)
            {
                textBlockStatus.Text = " Running custom script …";
                progressBar1.Value = 10;
            }

            if (e.ProgressPercentage == 15)
            {
                textBlockStatus.Text = " Moving home folder …";
                progressBar1.Value = 15;
            }

            if (e.ProgressPercentage == 20)
            {
                textBlockStatus.Text = " Exporting mailbox to PST …";
                progressBar1.Value = 20;
            }

            if (e.ProgressPercentage == 25)
            {
                textBlockStatus.Text = " Running Disabe-CSUser …";
                progressBar1.Value = 25;
            }

            if (e.ProgressPercentage == 30)
            {
                textBlockStatus.Text = " Removing calendar items from resource mailboxes …";
                progressBar1.Value = 30;
            }

            if (e.ProgressPercentage == 35)
            {
                textBlockStatus.Text = " Granting full access …";
                progressBar1.Value = 35;
            }


            if (e.ProgressPercentage == 40)
            {
                textBlockStatus.Text = " Setting out of office reply …";
                progressBar1.Value = 40;
            }

            if (e.ProgressPercentage == 45)
            {
                textBlockStatus.Text = " Clearing out of office reply …";
                progressBar1.Value = 45;
            }

            if (e.ProgressPercentage == 50)
            {
                textBlockStatus.Text = " Setting email forward …";
                progressBar1.Value = 50;
            }

            if (e.ProgressPercentage == 55)
            {
                textBlockStatus.Text = " Setting custom attribute5 …";
                progressBar1.Value = 55;
            }

            if (e.ProgressPercentage == 60)
            {
                textBlockStatus.Text = " Changing distribution list ownership …";
                progressBar1.Value = 60;
            }

            if (e.ProgressPercentage == 65)
            {
                textBlockStatus.Text = " Hiding user from GAL …";
                progressBar1.Value = 65;
            }

            if (e.ProgressPercentage == 70)
            {
                textBlockStatus.Text = " Running Disable-Mailbox …";
                progressBar1.Value = 70;
            }

            if (e.ProgressPercentage == 75)
            {
                textBlockStatus.Text = " Setting AD description field …";
                progressBar1.Value = 75;
            }

            if (e.ProgressPercentage == 80)
            {
                textBlockStatus.Text = " Setting AD Notes field …";
                progressBar1.Value = 80;
            }

            if (e.ProgressPercentage == 85)
            {
                textBlockStatus.Text = " Removing AD groups …";
                progressBar1.Value = 85;
            }

            if (e.ProgressPercentage == 90)
            {
                textBlockStatus.Text = " Moving user to termed OU …";
                progressBar1.Value = 90;
            }

            if (e.ProgressPercentage == 95)
            {
                textBlockStatus.Text = " Disable AD account …";
                progressBar1.Value = 95;
            }

            // The last step uses 99, not 100, so the bar only reaches 100 when the completed
            // handler confirms success.
            if (e.ProgressPercentage == 99)
            {
                textBlockStatus.Text = " Removing AD account …";
                progressBar1.Value = 99;
            }

        }

        private void buttonFileBrowse_Click(object sender, RoutedEventArgs e)
        {
           // A new dialog is created on each click, so nothing from the previous browse carries
           // over except the path already in the text box.
           Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();

            // Default file name
            openFileDialog1.FileName = "PowerShellScript";
            // Default file extension
            openFileDialog1.DefaultExt = ".ps1";
            // Filter files by extension
            openFileDialog1.Filter = "PowerShell Script File (.PS1)|*.PS1";

            // Show open file dialog box
            Nullable<bool> result = openFileDialog1.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // Open document
                string filename = openFileDialog1.FileName;
                // The text box is overwritten only when the user confirms a file, so cancelling
                // the dialog keeps the previously chosen path.
                textBoxTasksFileScriptPath.Text = filename;
            }
        }

    }
}
