using System;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using SelvaTor;

namespace ZTermFunctions
{
    /// <summary>
    /// Runs a template's custom PowerShell script in a local runspace and waits for it to end.
    /// The script's output is logged; errors it writes are thrown as one exception, so the caller
    /// reports the step as failed.
    /// </summary>
    public static class CustomScriptSystem
    {
        /// <summary>
        /// Runs a command line: the script path followed by its arguments, as PowerShell would
        /// read it when typed, e.g. "C:\scripts\term.ps1 jdoe -Force".
        /// </summary>
        public static void RunCustomPSscriptInteractive(string command)
        {
            runScript(command);
        }

        /// <summary>
        /// Runs the script at scriptPath (which may contain spaces) with the given argument text.
        /// </summary>
        public static void RunCustomPSscriptInteractive(string scriptPath, string arguments)
        {
            runScript("& '" + scriptPath.Replace("'", "''") + "' " + (arguments ?? ""));
        }

        private static void runScript(string script)
        {
            LoggerSimple.LogDebug("Custom script: " + script);
            using (Runspace runspace = RunspaceFactory.CreateRunspace())
            {
                runspace.Open();
                using (PowerShell shell = PowerShell.Create())
                {
                    shell.Runspace = runspace;
                    shell.AddScript(script);
                    Collection<PSObject> output = shell.Invoke();
                    foreach (PSObject item in output)
                    {
                        LoggerSimple.LogInfo("Custom script output: " + item);
                    }
                    if (shell.HadErrors)
                    {
                        string errors = "";
                        foreach (ErrorRecord error in shell.Streams.Error)
                        {
                            errors += error.ToString() + "\r\n";
                        }
                        throw new Exception("Custom script failed: " + errors);
                    }
                }
            }
        }
    }
}
