// Stand-in for PowerShell's client API (System.Management.Automation.Runspaces): RunspaceFactory, Runspace,
// RunspaceConfiguration, InitialSessionState, WSManConnectionInfo, Pipeline, Command and its parameters,
// with only the members the suite calls. These machines have no Exchange, Lync or Office 365 server and no
// PowerShell engine: a runspace connects to nothing, and a pipeline's Invoke runs nothing, returns no objects
// and no errors, and records the pipeline. Each invoked pipeline becomes one line
//   [<where the runspace was opened>] Cmdlet -Name value -Switch | NextCmdlet ...
// where <where> is the connection URI and credential user (WSMan), or "local" with its snap-ins/modules.
// The lines are kept for the run in RunspaceFactory.Invoked (thread-safe; ClearInvoked empties it), and when
// the environment variable SMA_STANDIN_LOG names a file, each line is also appended to that file, so that a
// run of a program can be read back.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;

namespace System.Management.Automation.Runspaces
{
    public static class RunspaceFactory
    {
        private static readonly List<string> invoked = new List<string>();

        /// <summary>The command lines of every pipeline invoked in this run, oldest first.</summary>
        public static string[] Invoked
        {
            get { lock (invoked) return invoked.ToArray(); }
        }

        public static void ClearInvoked()
        {
            lock (invoked) invoked.Clear();
        }

        public static Runspace CreateRunspace()
        {
            return new Runspace("local");
        }

        public static Runspace CreateRunspace(RunspaceConfiguration runspaceConfiguration)
        {
            return new Runspace(runspaceConfiguration.Describe());
        }

        public static Runspace CreateRunspace(InitialSessionState initialSessionState)
        {
            return new Runspace(initialSessionState.Describe());
        }

        public static Runspace CreateRunspace(WSManConnectionInfo connectionInfo)
        {
            return new Runspace(connectionInfo.Describe());
        }

        internal static void Record(Runspace runspace, IEnumerable<Command> commands)
        {
            string line = "[" + (runspace == null ? "local" : runspace.Origin) + "] "
                + string.Join(" | ", commands.Select(c => c.Describe()));
            lock (invoked)
            {
                invoked.Add(line);
                string file = Environment.GetEnvironmentVariable("SMA_STANDIN_LOG");
                if (!string.IsNullOrEmpty(file))
                    File.AppendAllText(file, line + Environment.NewLine);
            }
        }

        internal static string Format(object value)
        {
            if (value == null)
                return "$null";
            if (value is bool)
                return (bool)value ? "$true" : "$false";
            if (value is SecureString)
                return "(SecureString)";
            if (value is PSCredential)
                return "(PSCredential " + ((PSCredential)value).UserName + ")";
            if (value is ScriptBlock)
                return "{" + value + "}";
            if (!(value is string) && value is IEnumerable)
                return string.Join(",", ((IEnumerable)value).Cast<object>().Select(Format));
            string text = value.ToString();
            return text.Length == 0 || text.Any(char.IsWhiteSpace) ? "'" + text.Replace("'", "''") + "'" : text;
        }
    }

    public class Runspace : IDisposable
    {
        internal Runspace(string origin)
        {
            Origin = origin;
        }

        internal string Origin { get; private set; }

        public void Open()
        {
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }

        public Pipeline CreatePipeline()
        {
            return new Pipeline(this);
        }
    }

    public class PSSnapInException : Exception
    {
    }

    public sealed class RunspaceConfiguration
    {
        private readonly List<string> snapIns = new List<string>();

        private RunspaceConfiguration() { }

        public static RunspaceConfiguration Create()
        {
            return new RunspaceConfiguration();
        }

        /// <summary>
        /// Any name is accepted and the warning is always null; PowerShell throws when the snap-in
        /// is not installed.
        /// </summary>
        public PSSnapInInfo AddPSSnapIn(string name, out PSSnapInException warning)
        {
            warning = null;
            snapIns.Add(name);
            return new PSSnapInInfo();
        }

        internal string Describe()
        {
            return snapIns.Count == 0 ? "local" : "local snapin=" + string.Join(",", snapIns);
        }
    }

    public class InitialSessionState
    {
        private readonly List<string> modules = new List<string>();

        private InitialSessionState() { }

        public static InitialSessionState CreateDefault()
        {
            return new InitialSessionState();
        }

        public bool ThrowOnRunspaceOpenError { get; set; }

        /// <summary>
        /// Modules are only listed for the record; PowerShell loads them when the runspace opens,
        /// and ThrowOnRunspaceOpenError is ignored here.
        /// </summary>
        public void ImportPSModule(string[] name)
        {
            modules.AddRange(name);
        }

        internal string Describe()
        {
            return modules.Count == 0 ? "local" : "local module=" + string.Join(",", modules);
        }
    }

    public enum AuthenticationMechanism
    {
        Basic,
        Negotiate,
        NegotiateWithImplicitCredential,
        Kerberos
    }

    public sealed class WSManConnectionInfo
    {
        private readonly Uri connectionUri;
        private readonly PSCredential credential;

        public WSManConnectionInfo(Uri uri, string shellUri, PSCredential credential)
        {
            connectionUri = uri;
            this.credential = credential;
        }

        public WSManConnectionInfo(bool useSsl, string computerName, int port, string appName, string shellUri, PSCredential credential)
        {
            connectionUri = new UriBuilder(useSsl ? "https" : "http", computerName, port, appName).Uri;
            this.credential = credential;
        }

        public AuthenticationMechanism AuthenticationMechanism { get; set; }
        public bool SkipCACheck { get; set; }
        public bool SkipCNCheck { get; set; }
        public bool SkipRevocationCheck { get; set; }
        public int MaximumConnectionRedirectionCount { get; set; }

        internal string Describe()
        {
            return connectionUri + (credential == null ? "" : " user=" + credential.UserName);
        }
    }

    public class Pipeline : IDisposable
    {
        private readonly Runspace runspace;
        private readonly CommandCollection commands = new CommandCollection();
        private readonly PipelineReader<object> error = new PipelineReader<object>();

        internal Pipeline(Runspace runspace)
        {
            this.runspace = runspace;
            PipelineStateInfo = new PipelineStateInfo(PipelineState.NotStarted);
        }

        public CommandCollection Commands
        {
            get { return commands; }
        }

        public PipelineReader<object> Error
        {
            get { return error; }
        }

        public PipelineStateInfo PipelineStateInfo { get; private set; }

        /// <summary>
        /// Invoke works the same whether or not the runspace was opened and records again on each
        /// call. PowerShell throws for a runspace that is not open and for a pipeline that has
        /// already been invoked.
        /// </summary>
        public Collection<PSObject> Invoke()
        {
            PipelineStateInfo = new PipelineStateInfo(PipelineState.Running);
            RunspaceFactory.Record(runspace, commands);
            PipelineStateInfo = new PipelineStateInfo(PipelineState.Completed);
            return new Collection<PSObject>();
        }

        public void Dispose()
        {
        }
    }

    public enum PipelineState
    {
        NotStarted,
        Running,
        Completed
    }

    public sealed class PipelineStateInfo
    {
        internal PipelineStateInfo(PipelineState state)
        {
            State = state;
        }

        public PipelineState State { get; private set; }
    }

    public class PipelineReader<T>
    {
        private readonly Queue<T> items = new Queue<T>();

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public T Read()
        {
            lock (items) return items.Count == 0 ? default(T) : items.Dequeue();
        }

        public Collection<T> ReadToEnd()
        {
            lock (items)
            {
                Collection<T> all = new Collection<T>(items.ToList());
                items.Clear();
                return all;
            }
        }
    }

    public sealed class CommandCollection : Collection<Command>
    {
    }

    public sealed class Command
    {
        private readonly CommandParameterCollection parameters = new CommandParameterCollection();
        private readonly bool isScript;

        public Command(string command)
            : this(command, false)
        {
        }

        internal Command(string command, bool isScript)
        {
            CommandText = command;
            this.isScript = isScript;
        }

        public string CommandText { get; private set; }

        public CommandParameterCollection Parameters
        {
            get { return parameters; }
        }

        internal string Describe()
        {
            string text = isScript ? "{" + CommandText + "}" : CommandText;
            foreach (CommandParameter parameter in parameters)
                text += " -" + parameter.Name + (parameter.IsSwitch ? "" : " " + RunspaceFactory.Format(parameter.Value));
            return text;
        }
    }

    public sealed class CommandParameterCollection : Collection<CommandParameter>
    {
        public void Add(string name, object value)
        {
            Add(new CommandParameter(name, value, false));
        }

        public void Add(string name)
        {
            Add(new CommandParameter(name, null, true));
        }
    }

    public sealed class CommandParameter
    {
        internal CommandParameter(string name, object value, bool isSwitch)
        {
            Name = name;
            Value = value;
            IsSwitch = isSwitch;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
        internal bool IsSwitch { get; private set; }
    }
}
