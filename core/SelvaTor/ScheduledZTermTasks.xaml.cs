/*
 * Lists the Windows Task Scheduler tasks whose names start with "Z-Term-" and deletes a chosen
 * one, running schtasks on a BackgroundWorker so the window stays responsive. StartQuery and
 * StartDelete disable the buttons, show the progress bar and pass the worker a string argument:
 * null for a plain query, "elevated" for a query behind a UAC prompt, or "delete:" plus a task
 * name. DoWork runs schtasks, parses its LIST output with ParseZTermTasks and returns either the
 * task list or the caught exception. RunWorkerCompleted turns that result into list items and
 * status text, and lastQueryElevated carries the last query mode so a delete refreshes the list
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace SelvaTor
{
    /// <summary>
    /// Shows and removes the Windows Task Scheduler tasks whose name starts
    /// with "Z-Term-".
    /// </summary>
    public partial class ScheduledZTermTasks : Window
    {
        /// <summary>
        /// Holds the fields of one task block from the schtasks output as printed text; Command is
        /// what the selection shows in textBoxCommand.
        /// </summary>
        private class ZTermTask
        {
            public string TaskName { get; set; }
            public string Status { get; set; }
            public string NextRun { get; set; }
            public string LastRun { get; set; }
            public string LastResult { get; set; }
            public string RunAsUser { get; set; }
            public string Command { get; set; }
        }

        /// <summary>
        /// Replaced wholesale by each successful result in RunWorkerCompleted.
        /// </summary>
        private List<ZTermTask> tasks = new List<ZTermTask>();

        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Written on the UI thread in StartQuery before the worker starts and read in DoWork;
        /// StartDelete leaves it unchanged, so a delete re-queries in the previous mode, and the
        /// empty-list hint appears only after unelevated queries.
        /// </summary>
        private bool lastQueryElevated = false;

        public ScheduledZTermTasks()
        {
            InitializeComponent();

            // The worker comes from the window's resources rather than being created here;
            // FindResource throws if the key is absent.
            backgroundWorker = (BackgroundWorker)this.FindResource("backgroundWorker");
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument encodes the job; for a null argument the as-cast yields null, so
                // the prefix test is skipped.
                string deleteArg = e.Argument as string;
                if (deleteArg != null && deleteArg.StartsWith("delete:", StringComparison.Ordinal))
                {
                    string taskToDelete = deleteArg.Substring("delete:".Length);
                    DeleteZTermTask(taskToDelete);
                    // The list is read again after a delete so the removed task disappears; an
                    // exception from the delete skips this query and lands in the catch.
                    e.Result = lastQueryElevated ? QueryZTermTasksElevated() : QueryZTermTasks();
                }
                else
                {
                    // Any argument other than "elevated", including null, means an unelevated
                    // query.
                    bool elevated = (string)e.Argument == "elevated";
                    e.Result = elevated ? QueryZTermTasksElevated() : QueryZTermTasks();
                }
            }
            catch (Exception re)
            {
                // Exceptions come back as the result rather than through e.Error, so
                // RunWorkerCompleted must test the result's type before casting it to the task
                // list.
                e.Result = re;
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonRefresh.IsEnabled = true;
            buttonReloadAsAdmin.IsEnabled = true;
            progressBar1.Visibility = Visibility.Hidden;
            textBlock2.Visibility = Visibility.Hidden;

            // Tested before the general Exception case because OperationCanceledException derives
            // from Exception; after a declined UAC prompt the previous list stays in place.
            if (e.Result is OperationCanceledException)
            {
                textBlockStatus.Text = "Elevation was cancelled. Showing the tasks visible without administrator rights.";
                buttonRemove.IsEnabled = listViewTasks.SelectedItem != null;
                return;
            }

            if (e.Result is Exception)
            {
                MessageBox.Show(((Exception)e.Result).Message, "Failed");
                buttonRemove.IsEnabled = listViewTasks.SelectedItem != null;
                return;
            }

            tasks = (List<ZTermTask>)e.Result;
            listViewTasks.Items.Clear();
            foreach (ZTermTask task in tasks)
            {
                listViewTasks.Items.Add(task);
            }

            // An empty unelevated result gets a hint, because tasks created by an administrator
            // are hidden from an unelevated query.
            if (tasks.Count == 0 && !lastQueryElevated)
            {
                textBlockStatus.Text = "No scheduled Z-Term tasks found. Tasks created with administrator rights may be hidden — use Reload as Administrator to see them.";
            }
            else
            {
                textBlockStatus.Text = tasks.Count == 0 ? "No scheduled Z-Term tasks found." : tasks.Count + " scheduled Z-Term task(s).";
            }

            // Clearing Items also drops the selection, so Remove normally stays disabled until the
            // user picks a task.
            buttonRemove.IsEnabled = listViewTasks.SelectedItem != null;
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            StartQuery(false);
        }

        private void buttonReloadAsAdmin_Click(object sender, RoutedEventArgs e)
        {
            StartQuery(true);
        }

        private void StartQuery(bool elevated)
        {
            // A request made while the worker runs is ignored, since RunWorkerAsync throws on a
            // busy worker.
            if (backgroundWorker.IsBusy) return;

            progressBar1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Visible;
            textBoxCommand.Text = "";
            buttonRefresh.IsEnabled = false;
            buttonReloadAsAdmin.IsEnabled = false;
            buttonRemove.IsEnabled = false;
            lastQueryElevated = elevated;

            // The cast gives null a string type so the conditional expression compiles; DoWork
            // treats null as an unelevated query.
            backgroundWorker.RunWorkerAsync(elevated ? "elevated" : (string)null);
        }

        private void buttonRemove_Click(object sender, RoutedEventArgs e)
        {
            ZTermTask selected = listViewTasks.SelectedItem as ZTermTask;
            if (selected == null)
            {
                MessageBox.Show("Please select a scheduled task to remove.", "Bralafen", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Cancel is the default result, so pressing Enter or closing the dialog keeps the
            // task.
            MessageBoxResult result = MessageBox.Show(
                "Delete the scheduled task '" + selected.TaskName + "'?\nThe termination will no longer run at its scheduled time.",
                "Remove scheduled task",
                MessageBoxButton.OKCancel,
                MessageBoxImage.Warning,
                MessageBoxResult.Cancel);

            if (result != MessageBoxResult.OK) return;

            StartDelete(selected.TaskName);
        }

        private void StartDelete(string taskName)
        {
            if (backgroundWorker.IsBusy) return;

            progressBar1.Visibility = Visibility.Visible;
            textBlock2.Visibility = Visibility.Visible;
            textBoxCommand.Text = "";
            buttonRefresh.IsEnabled = false;
            buttonReloadAsAdmin.IsEnabled = false;
            buttonRemove.IsEnabled = false;

            // DoWork strips the prefix by its length, so colons inside the task name survive.
            backgroundWorker.RunWorkerAsync("delete:" + taskName);
        }

        private void buttonOpenScheduler_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Failure to open the console is reported in a message box instead of being
                // thrown.
                Process.Start("taskschd.msc");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not open Windows Task Scheduler: " + ex.Message, "Bralafen Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window opens with an unelevated query, so no UAC prompt appears on opening.
            buttonRefresh_Click(null, null);
        }

        private void listViewTasks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ZTermTask selected = listViewTasks.SelectedItem as ZTermTask;
            // Command is null when the task's block had no "Task To Run" line, so the box falls
            // back to empty.
            textBoxCommand.Text = selected != null ? (selected.Command ?? "") : "";
            buttonRemove.IsEnabled = selected != null;
        }

        private List<ZTermTask> QueryZTermTasks()
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "schtasks";
            // /fo LIST /v prints each task as a block of "Key: Value" lines separated by blank
            // lines, which is the shape ParseZTermTasks reads.
            psi.Arguments = "/query /fo LIST /v";
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.CreateNoWindow = true;

            string output;
            using (Process process = new Process())
            {
                process.StartInfo = psi;
                process.Start();
                output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();

                // A nonzero exit that still produced output goes on to the parser, so a partial
                // listing is shown; only a failed run with no output becomes an error carrying the
                // stderr text.
                if (process.ExitCode != 0 && string.IsNullOrWhiteSpace(output))
                {
                    throw new Exception("schtasks /query failed: " + error.Trim());
                }
            }

            return ParseZTermTasks(output);
        }

        // Same query, but run elevated — Task Scheduler hides tasks created by an
        // administrator from an unelevated caller.
        private List<ZTermTask> QueryZTermTasksElevated()
        {
            // A fresh GUID in the file name keeps separate runs from sharing a temp file.
            string outputFile = Path.Combine(Path.GetTempPath(), "ZTermTasks_" + Guid.NewGuid().ToString("N") + ".txt");

            try
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = "cmd.exe";
                // The runas verb needs shell execution, which cannot redirect streams, so cmd.exe
                // redirects the schtasks output into the temp file instead.
                psi.Arguments = "/c schtasks /query /fo LIST /v > \"" + outputFile + "\"";
                psi.UseShellExecute = true;
                psi.Verb = "runas"; // UAC elevation
                psi.CreateNoWindow = true;
                psi.WindowStyle = ProcessWindowStyle.Hidden;

                try
                {
                    using (Process process = Process.Start(psi))
                    {
                        process.WaitForExit();
                    }
                }
                catch (System.ComponentModel.Win32Exception wex)
                {
                    if (wex.NativeErrorCode == 1223) // ERROR_CANCELLED — the UAC prompt was declined
                    {
                        // Converted so RunWorkerCompleted can show its cancel message instead of
                        // an error box.
                        throw new OperationCanceledException("Elevation was cancelled.");
                    }
                    throw;
                }

                // The exit code is not checked here, so a missing or blank output file is what
                // marks the elevated query as failed.
                if (!File.Exists(outputFile))
                {
                    throw new Exception("The elevated query did not produce any output.");
                }

                string output = File.ReadAllText(outputFile);
                if (string.IsNullOrWhiteSpace(output))
                {
                    throw new Exception("schtasks /query returned no output.");
                }

                return ParseZTermTasks(output);
            }
            finally
            {
                // Cleanup errors are swallowed so they cannot replace the result or the exception
                // already in flight.
                try { if (File.Exists(outputFile)) File.Delete(outputFile); } catch { }
            }
        }

        private void DeleteZTermTask(string taskName)
        {
            // Try unelevated first; if access is denied, retry elevated.
            if (TryDeleteTask(taskName, false)) return;
            TryDeleteTask(taskName, true);
        }

        private bool TryDeleteTask(string taskName, bool elevated)
        {
            // A double quote or a cmd.exe special character is refused, because the name is placed
            // inside double quotes on the schtasks and cmd.exe command lines.
            if (taskName != null && taskName.IndexOfAny(new[] { '"', '%', '^', '&', '|', '<', '>' }) >= 0)
            {
                throw new Exception("Could not delete '" + taskName + "': the task name contains characters that are not allowed.");
            }

            if (!elevated)
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = "schtasks";
                psi.Arguments = "/Delete /TN \"" + taskName + "\" /F";
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.CreateNoWindow = true;

                string stdout, stderr;
                int exitCode;
                using (Process process = new Process())
                {
                    process.StartInfo = psi;
                    process.Start();
                    stdout = process.StandardOutput.ReadToEnd();
                    stderr = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }

                if (exitCode == 0) return true;

                // Both streams are joined so the access-denied text is found whichever one carries
                // it.
                string message = (stdout + " " + stderr).Trim();
                if (message.IndexOf("Access is denied", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return false; // retry elevated
                }

                throw new Exception("Could not delete '" + taskName + "': " + message);
            }
            else
            {
                string outputFile = Path.Combine(Path.GetTempPath(), "ZTermDelete_" + Guid.NewGuid().ToString("N") + ".txt");
                try
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = "cmd.exe";
                    // 2>&1 sends errors into the same file, so a failure message can be read back
                    // after the elevated process ends.
                    psi.Arguments = "/c schtasks /Delete /TN \"" + taskName + "\" /F > \"" + outputFile + "\" 2>&1";
                    psi.UseShellExecute = true;
                    psi.Verb = "runas";
                    psi.CreateNoWindow = true;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;

                    int exitCode;
                    try
                    {
                        using (Process process = Process.Start(psi))
                        {
                            process.WaitForExit();
                            exitCode = process.ExitCode;
                        }
                    }
                    catch (System.ComponentModel.Win32Exception wex)
                    {
                        if (wex.NativeErrorCode == 1223)
                        {
                            throw new OperationCanceledException("Elevation was cancelled.");
                        }
                        throw;
                    }

                    if (exitCode == 0) return true;

                    // A missing file gives an exception with an empty reason rather than a second
                    // file error.
                    string output = File.Exists(outputFile) ? File.ReadAllText(outputFile).Trim() : "";
                    throw new Exception("Could not delete '" + taskName + "': " + output);
                }
                finally
                {
                    try { if (File.Exists(outputFile)) File.Delete(outputFile); } catch { }
                }
            }
        }

        private List<ZTermTask> ParseZTermTasks(string output)
        {
            List<ZTermTask> found = new List<ZTermTask>();
            ZTermTask current = null;

            // Splitting on both CRLF and LF handles either line ending; StringSplitOptions.None
            // keeps blank lines, which end each task block.
            foreach (string rawLine in output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                string line = rawLine.TrimEnd();

                if (string.IsNullOrWhiteSpace(line))
                {
                    // A blank line closes the current block, and AddIfZTermTask keeps it only if
                    // it is a Z-Term task.
                    AddIfZTermTask(found, current);
                    current = null;
                    continue;
                }

                // Only the first colon splits key from value, so values such as times keep their
                // own colons; lines with no colon, or with one at the start, are skipped.
                int colon = line.IndexOf(':');
                if (colon <= 0) continue;

                string key = line.Substring(0, colon).Trim();
                string value = line.Substring(colon + 1).Trim();

                // A block starts at its first key line, so a run of blank lines creates nothing.
                if (current == null) current = new ZTermTask();

                // Keys not listed here are ignored, and a key repeated within one block overwrites
                // the earlier value.
                switch (key)
                {
                    case "TaskName":
                        // Example: "TaskName: \Z-Term-Shutdown" gives the value
                        // "\Z-Term-Shutdown", stored as "Z-Term-Shutdown" once the leading
                        // backslashes are removed; this is also the name later passed to schtasks
                        // /Delete /TN.
                        current.TaskName = value.TrimStart('\\');
                        break;
                    case "Status":
                        current.Status = value;
                        break;
                    case "Next Run Time":
                        current.NextRun = value;
                        break;
                    case "Last Run Time":
                        current.LastRun = value;
                        break;
                    case "Last Result":
                        current.LastResult = value;
                        break;
                    case "Run As User":
                        current.RunAsUser = value;
                        break;
                    case "Task To Run":
                        current.Command = value;
                        break;
                }
            }

            // The last block is added here because the output may end without a trailing blank
            // line.
            AddIfZTermTask(found, current);
            return found.OrderBy(t => t.TaskName).ToList();
        }

        private void AddIfZTermTask(List<ZTermTask> found, ZTermTask task)
        {
            if (task == null) return;
            if (string.IsNullOrWhiteSpace(task.TaskName)) return;
            // The prefix test ignores case, so "z-term-x" counts too; blocks without a TaskName
            // were already dropped above.
            if (!task.TaskName.StartsWith("Z-Term-", StringComparison.OrdinalIgnoreCase)) return;
            found.Add(task);
        }
    }
}
