/*
 * Keeps the list of PowerShell scripts configured to run at the start or end of provisioning for a
 * given system, and runs the matching one on request. initScripts or parseCustomScipts fill the
 * shared list from XML, and saveCustomScipts writes it back using the same element names.
 * checkAndRunCustomScript picks the first script whose system and run point match, expands its
 * parameter through MacroManager and passes it to the script runner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SelvaTor
{
    /// <summary>
    /// Represents a powershell based script that is run before or after pvisioning to add some appropriate action
    /// </summary>
    public class CustomScript
    {
        /// <summary>
        /// The two points in a run at which a script may execute.
        /// </summary>
        public enum RUNAT
        {
            Start, End
        }

        public RUNAT RunAt { get; set; }
        public ITSystem ItSystem { get; set; }
        public string ScriptPath { get; set; }

        public string ParameterValue { get; set; } 
        public string ParameterCurrentValue { get; set; }

        public override string ToString()
        {
            return $"Run at '{this.RunAt}'  for '{ItSystem}' account: '{this.ScriptPath}'";
        }

        /// <summary>
        /// Equality ignores ParameterValue, so hasCustomScript and deleteCustomScript treat scripts
        /// that differ only in their parameter as the same. deleteCustomScript removes only the
        /// first such match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CustomScript)
            {
                var script = (CustomScript)obj;
                return script.RunAt == RunAt && script.ItSystem == ItSystem && script.ScriptPath == ScriptPath;
            }

            return false;
        }
      
    }


    public class CustomScriptManager
    {

        /// <summary>
        /// Single instance, created lazily by getInstance.
        /// </summary>
        static CustomScriptManager s_instance;
        IList<CustomScript> scripts = new List<CustomScript>();
        const string CustomScripts = "CustomScripts";
        const string Script = "Script";
        const string RunAt = "RunAt";
        const string Path = "Path";
        const string System = "System";
        const string ParameterType = "ParameterType";
        const string ParameterValue = "ParameterValue";

        /// <summary>
        /// Lock object guarding add, delete and contains on the list.
        /// </summary>
        object clock = new object();
        public static CustomScriptManager getInstance()
        {
            if(s_instance == null)
            {
                s_instance = new CustomScriptManager();
            }

            return s_instance;
        }

        public IList<CustomScript> getCustomScripts()
        {
            lock (clock)
            {
                return scripts;
            }

        }

        



        internal void parseCustomScipts(XElement cele)
        {
            if (cele == null) return;

            foreach (var s in cele.Elements(Script))
            {
                var cs = new CustomScript();
                // Enum.Parse throws on a missing or unknown RunAt or System value, which ends
                // parsing with the earlier scripts already added.
                cs.RunAt = (CustomScript.RUNAT)Enum.Parse(typeof(CustomScript.RUNAT) , (string)s.Element(RunAt));
                cs.ItSystem = (ITSystem)Enum.Parse(typeof(ITSystem), (string)s.Element(System));
                // Path and ParameterValue may be absent, in which case they become null.
                cs.ScriptPath = (string)s.Element(Path);
                cs.ParameterValue = (string)s.Element(ParameterValue);
                addCustomScript(cs);
            }

        }

        /// <summary>
        /// Use by <CustomScripts>
        ///              <Script>
        ///               <RunAt>End</RunAt>
        ///               <Path>path-to-file</Path>
        ///             </Script>
        ///         </CustomScripts>
        /// </summary>
        /// <param name="cele"></param>
        public void saveCustomScipts(XElement cele)
        {

            
            // Appends one Script element per entry, in list order, to the caller's element and
            // keeps its existing children.
            foreach(var script in scripts)
            {
                var rele = new XElement(Script);
                rele.Add(new XElement(RunAt, script.RunAt.ToString()));
                rele.Add(new XElement(System, script.ItSystem));
                rele.Add(new XElement(Path, script.ScriptPath));
                rele.Add(new XElement(ParameterValue, script.ParameterValue));
                cele.Add(rele);
            }


           
            
        }

        internal void addCustomScript(CustomScript cs)
        {
            
            lock(clock)
            {
                scripts.Add(cs);
            }
        }

        internal void deleteCustomScript(CustomScript scs)
        {
            lock(clock)
            {
                scripts.Remove(scs);
            }
        }

        internal bool hasCustomScript(CustomScript cs)
        {
            
            lock(clock)
            {
                return scripts.Contains(cs);
            }
        }

        public void initScripts(string scriptStr)
        {
            // The list is replaced before the blank check, so a blank string clears all scripts.
            scripts = new List<CustomScript>();
            if (string.IsNullOrWhiteSpace(scriptStr))
            {
                return;
            }

            var ele = XElement.Parse(scriptStr);
            parseCustomScipts(ele);
        }

        public bool checkAndRunCustomScript(ITSystem iTSystem, CustomScript.RUNAT runAt)
        {
            LoggerSimple.LogDebug("Check custom script for system: " + iTSystem + " at " + runAt);
            CustomScript matchingScipt = null;
            // Parameter macros are computed for every script up to and including the match, but
            // not for those after it.
            foreach(var script in scripts)
            {

                if (!string.IsNullOrWhiteSpace(script.ParameterValue))
                {
                    script.ParameterCurrentValue = MacroManager.getInstance().computeMacro(script.ParameterValue);
                }

                if (script.RunAt == runAt && script.ItSystem == iTSystem)
                { 
                    matchingScipt = script;
                    break;
                }


            }

            // Returns true whether or not a script ran, so the result never signals a failure.
            if (matchingScipt == null)
            {
                LoggerSimple.LogDebug("No custom script configured for system: " + iTSystem + " at " + runAt);
                return true;
            }

            LoggerSimple.LogInfo("Running custom script: " + matchingScipt.ScriptPath + " with argument: " + matchingScipt.ParameterCurrentValue);
            // When ParameterValue is blank, ParameterCurrentValue still holds an earlier computed
            // value or null.
            ZTermFunctions.CustomScriptSystem.RunCustomPSscriptInteractive(matchingScipt.ScriptPath, matchingScipt.ParameterCurrentValue);
            return true;
        }
    }
}
