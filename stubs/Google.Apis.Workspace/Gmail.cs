// Stand-in for the Gmail API client (Google.Apis.Gmail.v1), with only the settings calls and data fields the
// suite uses. Google Workspace is a server these machines lack: vacation and auto-forwarding settings,
// forwarding addresses and delegates that calls send are kept in memory for the run, by user (see StandIn.cs);
// GetVacation returns what the run stored, else null. Nothing verifies a forwarding address or a delegate,
// so their VerificationStatus stays what the caller sent.
using System.Collections.Generic;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using Google.Apis.Workspace;

namespace Google.Apis.Gmail.v1
{
    public class GmailService : BaseClientService
    {
        internal static readonly Dictionary<string, VacationSettings> StoredVacations = new Dictionary<string, VacationSettings>();
        internal static readonly Dictionary<string, AutoForwarding> StoredAutoForwardings = new Dictionary<string, AutoForwarding>();
        internal static readonly Dictionary<string, List<ForwardingAddress>> StoredForwardingAddresses = new Dictionary<string, List<ForwardingAddress>>();
        internal static readonly Dictionary<string, List<Delegate>> StoredDelegates = new Dictionary<string, List<Delegate>>();

        public GmailService(Initializer initializer)
            : base(initializer)
        {
            Users = new UsersResource();
        }

        public static class Scope
        {
            public static string GmailSettingsBasic = "https://www.googleapis.com/auth/gmail.settings.basic";
            public static string GmailSettingsSharing = "https://www.googleapis.com/auth/gmail.settings.sharing";
        }

        public UsersResource Users { get; private set; }

        public override string Name { get { return "gmail"; } }
        public override string BaseUri { get { return "https://gmail.googleapis.com/"; } }
        public override string BasePath { get { return ""; } }
        public override IList<string> Features { get { return new string[0]; } }
    }

    public class UsersResource
    {
        internal UsersResource()
        {
            Settings = new SettingsResource();
        }

        public SettingsResource Settings { get; private set; }

        public class SettingsResource
        {
            internal SettingsResource()
            {
                ForwardingAddresses = new ForwardingAddressesResource();
                Delegates = new DelegatesResource();
            }

            public ForwardingAddressesResource ForwardingAddresses { get; private set; }
            public DelegatesResource Delegates { get; private set; }

            /// <summary>
            /// Gmail returns the user's current vacation settings even when none were ever set; in
            /// this stub that case gives null.
            /// </summary>
            public StandInCall<VacationSettings> GetVacation(string userId)
            {
                return new StandInCall<VacationSettings>(() =>
                {
                    VacationSettings stored;
                    GmailService.StoredVacations.TryGetValue(Store.Key(userId), out stored);
                    return Store.Copy(stored);
                });
            }

            public StandInCall<VacationSettings> UpdateVacation(VacationSettings body, string userId)
            {
                return new StandInCall<VacationSettings>(() =>
                {
                    GmailService.StoredVacations[Store.Key(userId)] = Store.Copy(body);
                    return Store.Copy(body);
                });
            }

            /// <summary>
            /// Any address is stored here; Gmail refuses to turn on forwarding to an address that
            /// is not a verified forwarding address of the user.
            /// </summary>
            public StandInCall<AutoForwarding> UpdateAutoForwarding(AutoForwarding body, string userId)
            {
                return new StandInCall<AutoForwarding>(() =>
                {
                    GmailService.StoredAutoForwardings[Store.Key(userId)] = Store.Copy(body);
                    return Store.Copy(body);
                });
            }

            public class ForwardingAddressesResource
            {
                internal ForwardingAddressesResource() { }

                public StandInCall<ForwardingAddress> Create(ForwardingAddress body, string userId)
                {
                    return new StandInCall<ForwardingAddress>(() =>
                    {
                        Store.Items(GmailService.StoredForwardingAddresses, userId).Add(Store.Copy(body));
                        return Store.Copy(body);
                    });
                }
            }

            public class DelegatesResource
            {
                internal DelegatesResource() { }

                public StandInCall<Delegate> Create(Delegate body, string userId)
                {
                    return new StandInCall<Delegate>(() =>
                    {
                        Store.Items(GmailService.StoredDelegates, userId).Add(Store.Copy(body));
                        return Store.Copy(body);
                    });
                }
            }
        }
    }
}

namespace Google.Apis.Gmail.v1.Data
{
    public class VacationSettings
    {
        public bool? EnableAutoReply { get; set; }
        public string ResponseSubject { get; set; }
        public string ResponseBodyHtml { get; set; }
    }

    public class AutoForwarding
    {
        public bool? Enabled { get; set; }
        public string EmailAddress { get; set; }
        public string Disposition { get; set; }
    }

    public class ForwardingAddress
    {
        public string ForwardingEmail { get; set; }
        public string VerificationStatus { get; set; }
    }

    public class Delegate
    {
        public string DelegateEmail { get; set; }
    }
}
