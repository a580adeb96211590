// Stand-in for PowerShell's client API (System.Management.Automation): the PowerShell class, PSObject and its
// properties, PSCredential, ErrorRecord, ScriptBlock and the data streams, with only the members the suite calls.
// There is no PowerShell engine here and no Exchange, Lync or Office 365 server to talk to: Invoke runs nothing,
// returns no objects and no errors, and records the pipeline it was given (see RunspaceFactory.Invoked).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Threading;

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

        public Collection<PSObject> Invoke()
        {
            RunspaceFactory.Record(Runspace, commands.Commands);
            return new Collection<PSObject>();
        }

        public IAsyncResult BeginInvoke()
        {
            return new CompletedInvocation(Invoke());
        }

        public Collection<PSObject> EndInvoke(IAsyncResult asyncResult)
        {
            return ((CompletedInvocation)asyncResult).Output;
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

        // The invocation is done by the time BeginInvoke returns.
        private sealed class CompletedInvocation : IAsyncResult
        {
            private readonly ManualResetEvent done = new ManualResetEvent(true);

            public CompletedInvocation(Collection<PSObject> output)
            {
                Output = output;
            }

            public Collection<PSObject> Output { get; private set; }
            public object AsyncState { get { return null; } }
            public WaitHandle AsyncWaitHandle { get { return done; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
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
        private readonly PSDataCollection<WarningRecord> warning = new PSDataCollection<WarningRecord>();
        private readonly PSDataCollection<VerboseRecord> verbose = new PSDataCollection<VerboseRecord>();
        private readonly PSDataCollection<InformationRecord> information = new PSDataCollection<InformationRecord>();

        public PSDataCollection<ErrorRecord> Error { get { return error; } }
        public PSDataCollection<WarningRecord> Warning { get { return warning; } }
        public PSDataCollection<VerboseRecord> Verbose { get { return verbose; } }
        public PSDataCollection<InformationRecord> Information { get { return information; } }
    }

    public class PSDataCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public event EventHandler<DataAddedEventArgs> DataAdded;

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        internal void Add(T item)
        {
            int index;
            lock (items)
            {
                items.Add(item);
                index = items.Count - 1;
            }
            DataAdded?.Invoke(this, new DataAddedEventArgs(index));
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (items) return new List<T>(items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DataAddedEventArgs : EventArgs
    {
        internal DataAddedEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }

    public class WarningRecord
    {
    }

    public class VerboseRecord
    {
    }

    public class InformationRecord
    {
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
        public PSCredential(string userName, SecureString password)
        {
            UserName = userName;
            Password = password;
        }

        internal string UserName { get; private set; }
        internal SecureString Password { get; private set; }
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
        internal PSSnapInInfo(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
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
