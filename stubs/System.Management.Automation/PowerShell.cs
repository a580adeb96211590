// Stand-in for PowerShell's client API (System.Management.Automation): the PowerShell class, PSObject and its
// properties, PSCredential, ErrorRecord, ScriptBlock and the error stream, with only the members the suite calls.
// There is no PowerShell engine here and no Exchange, Lync or Office 365 server to talk to: Invoke runs nothing,
// returns no objects and no errors, and records the pipeline it was given (see RunspaceFactory.Invoked).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation.Runspaces;
using System.Security;

namespace System.Management.Automation
{
    public class PowerShell : IDisposable
    {
        private readonly PSCommand commands = new PSCommand();
        private readonly PSDataStreams streams = new PSDataStreams();

        private PowerShell() { }

        public static PowerShell Create()
        {
            return new PowerShell();
        }

        public Runspace Runspace { get; set; }

        public PSCommand Commands
        {
            get { return commands; }
        }

        public PSDataStreams Streams
        {
            get { return streams; }
        }

        public bool HadErrors
        {
            get { return streams.Error.Count > 0; }
        }

        public PowerShell AddCommand(string cmdlet)
        {
            commands.Commands.Add(new Command(cmdlet));
            return this;
        }

        public PowerShell AddScript(string script)
        {
            commands.Commands.Add(new Command(script, true));
            return this;
        }

        public PowerShell AddParameter(string parameterName, object value)
        {
            LastCommand().Parameters.Add(parameterName, value);
            return this;
        }

        public PowerShell AddParameter(string parameterName)
        {
            LastCommand().Parameters.Add(parameterName);
            return this;
        }

        public PowerShell AddParameters(IDictionary parameters)
        {
            foreach (DictionaryEntry entry in parameters)
                LastCommand().Parameters.Add(entry.Key.ToString(), entry.Value);
            return this;
        }

        /// <summary>
        /// With no commands added, PowerShell's Invoke throws; this stub records a line with an
        /// empty pipeline instead.
        /// </summary>
        public Collection<PSObject> Invoke()
        {
            RunspaceFactory.Record(Runspace, commands.Commands);
            return new Collection<PSObject>();
        }

        public void Dispose()
        {
        }

        private Command LastCommand()
        {
            if (commands.Commands.Count == 0)
                throw new InvalidOperationException("A command is required to add a parameter.");
            return commands.Commands[commands.Commands.Count - 1];
        }
    }

    public class PSCommand
    {
        internal readonly CommandCollection Commands = new CommandCollection();

        public void Clear()
        {
            Commands.Clear();
        }
    }

    public class PSDataStreams
    {
        private readonly PSDataCollection<ErrorRecord> error = new PSDataCollection<ErrorRecord>();

        public PSDataCollection<ErrorRecord> Error { get { return error; } }
    }

    public class PSDataCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (items) return new List<T>(items).GetEnumerator();
        }

        public void Clear()
        {
            lock (items) items.Clear();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ErrorRecord
    {
        internal ErrorRecord(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }

        public override string ToString()
        {
            return Exception == null ? base.ToString() : Exception.Message;
        }
    }

    public class ScriptBlock
    {
        private readonly string text;

        private ScriptBlock(string text)
        {
            this.text = text;
        }

        public static ScriptBlock Create(string script)
        {
            return new ScriptBlock(script);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class PSCredential
    {
        /// <summary>
        /// The password is dropped; PowerShell's PSCredential keeps it and returns it through
        /// Password.
        /// </summary>
        public PSCredential(string userName, SecureString password)
        {
            UserName = userName;
        }

        internal string UserName { get; private set; }
    }

    public class PSObject
    {
        private readonly PSMemberInfoCollection<PSPropertyInfo> properties = new PSMemberInfoCollection<PSPropertyInfo>();

        public PSMemberInfoCollection<PSPropertyInfo> Properties
        {
            get { return properties; }
        }
    }

    public class PSMemberInfoCollection<T> : IEnumerable<T> where T : PSPropertyInfo
    {
        private readonly List<T> members = new List<T>();

        // Like PowerShell, a name that the object does not have gives null.
        public T this[string name]
        {
            get { return members.Find(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class PSPropertyInfo
    {
        public abstract string Name { get; }
        public abstract object Value { get; set; }
    }

    public class PSNoteProperty : PSPropertyInfo
    {
        private readonly string name;

        internal PSNoteProperty(string name, object value)
        {
            this.name = name;
            Value = value;
        }

        public override string Name
        {
            get { return name; }
        }

        public override object Value { get; set; }
    }

    public class PSSnapInInfo
    {
        internal PSSnapInInfo()
        {
        }
    }
}

// The suite's files name these namespaces in using lines only; each holds one internal type so that it exists.
namespace System.Management.Automation.Host
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Management.Automation.Remoting
{
    internal static class NamespaceMarker
    {
    }
}
