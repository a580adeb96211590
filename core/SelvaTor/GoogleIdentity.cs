using System;
using System.IO;
using System.Linq;
using System.Text;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Gmail.v1;
using Google.Apis.Drive.v3;
using Google.Apis.Calendar.v3;
using Google.Apis.Http;
using Google.Apis.Requests;
using Google.Apis.Services;

namespace SelvaTor
{
    /// <summary>
    /// Google Workspace admin configuration: a service-account key with domain-wide delegation,
    /// the admin to impersonate and the primary domain.
    /// </summary>
    public class GoogleIdentitySettings
    {
        /// <summary>
        /// Path of the service-account key JSON file the admin picked. The key itself is kept
        /// encrypted in <see cref="ServiceAccountKeyEncrypted"/>.
        /// </summary>
        public String ServiceAccountKeyFilePath { get; set; }
        /// <summary>
        /// Key JSON as produced by Crypto.encrypt. GetServiceAccountKeyJson prefers it over the
        /// file path.
        /// </summary>
        public String ServiceAccountKeyEncrypted { get; set; }

        // The admin to impersonate via domain-wide delegation when using the Directory API.
        public String DelegatedAdminEmail { get; set; }
        /// <summary>The Google-hosted primary domain, e.g. corp.example.com.</summary>
        public String Domain { get; set; }

        /// <summary>
        /// True with either an encrypted key or a file path. It does not check that the file still
        /// exists, so GetServiceAccountKeyJson can still throw when only a stale path is set.
        /// </summary>
        public Boolean IsConfigured()
        {
            return !String.IsNullOrWhiteSpace(DelegatedAdminEmail)
                && !String.IsNullOrWhiteSpace(Domain)
                && (!String.IsNullOrWhiteSpace(ServiceAccountKeyEncrypted) || !String.IsNullOrWhiteSpace(ServiceAccountKeyFilePath));
        }

        /// <summary>The service-account key JSON. Returns the decrypted stored key if present;
        /// otherwise reads the picked key file from disk. Throws when neither is available.</summary>
        public String GetServiceAccountKeyJson()
        {
            if (!String.IsNullOrWhiteSpace(ServiceAccountKeyEncrypted))
            {
                String decrypted = Crypto.decrypt(ServiceAccountKeyEncrypted);
                // A blank decryption result falls through to the key file instead of being
                // returned.
                if (!String.IsNullOrWhiteSpace(decrypted)) { return decrypted; }
            }
            if (!String.IsNullOrWhiteSpace(ServiceAccountKeyFilePath) && File.Exists(ServiceAccountKeyFilePath))
            {
                return File.ReadAllText(ServiceAccountKeyFilePath);
            }
            throw new Exception("Google Workspace is not configured: no service-account key is stored. On the Environment Config > Google Workspace tab of the template, pick a service-account key file and save.");
        }

        /// <summary>Stores the picked key file: remembers its path and replaces the encrypted key.</summary>
        public void SetServiceAccountKeyFile(String keyFilePath)
        {
            // All checks run before either property is set, so a rejected pick leaves the previous
            // key in place.
            if (String.IsNullOrWhiteSpace(keyFilePath) || !File.Exists(keyFilePath))
            {
                throw new Exception("Service-account key file not found: " + keyFilePath);
            }
            String json = File.ReadAllText(keyFilePath);
            if (String.IsNullOrWhiteSpace(json)) { throw new Exception("Service-account key file is empty: " + keyFilePath); }
            // The path is kept alongside the encrypted copy. The stored key keeps working if the
            // file is later moved or deleted.
            ServiceAccountKeyFilePath = keyFilePath;
            ServiceAccountKeyEncrypted = Crypto.encrypt(json);
        }
    }

    /// <summary>Builds authorized Google API service clients from the Google Workspace settings.</summary>
    public static class GoogleServiceManager
    {
        /// <summary>
        /// Passed to every client initializer as the application name.
        /// </summary>
        public const String ApplicationName = "Bralafen Cloud Service";

        // Scopes the service account needs through domain-wide delegation
        // (directory + Gmail settings/sharing + Drive + Calendar).
        public static readonly String[] Scopes = new String[]
        {
            DirectoryService.Scope.AdminDirectoryUser,
            DirectoryService.Scope.AdminDirectoryGroup,
            DirectoryService.Scope.AdminDirectoryGroupMember,
            DirectoryService.Scope.AdminDirectoryOrgunit,
            DirectoryService.Scope.AdminDirectoryRolemanagement,
            DirectoryService.Scope.AdminDirectoryUserschemaReadonly,
            DirectoryService.Scope.AdminDirectoryDomain,
            DirectoryService.Scope.AdminDirectoryCustomerReadonly,
            DirectoryService.Scope.AdminDirectoryDeviceMobile,
            DirectoryService.Scope.AdminDirectoryDeviceMobileAction,
            GmailService.Scope.GmailSettingsBasic,
            GmailService.Scope.GmailSettingsSharing,
            DriveService.Scope.Drive,
            CalendarService.Scope.Calendar
        };

        /// <summary>Reads the Google Workspace settings from the saved template; throws when not configured.</summary>
        public static GoogleIdentitySettings GetSettings()
        {
            // Only a missing settings object throws here. An incomplete one is rejected later by
            // CreateGoogleCredential.
            GoogleIdentitySettings gs = PersistSetting.getInstance().CommonSettings.GoogleSettings;
            if (gs == null) { throw new Exception("Google Workspace is not configured. Set it on the Environment Config > Google Workspace tab of the template."); }
            return gs;
        }

        /// <summary>Builds settings for the settings-page test, preferring the values currently typed in
        /// the UI over the saved ones, and falling back to the saved values for any blank field.</summary>
        public static GoogleIdentitySettings GetSettings(String keyFilePath, String keyEncrypted, String delegatedAdminEmail, String domain)
        {
            GoogleIdentitySettings saved = PersistSetting.getInstance().CommonSettings.GoogleSettings;
            // Whitespace counts as blank, so a field cleared in the UI is tested with its saved
            // value. For example, a typed domain of "  " with a saved "corp.example.com" tests
            // against "corp.example.com".
            return new GoogleIdentitySettings
            {
                ServiceAccountKeyFilePath = FirstNonBlank(keyFilePath, saved == null ? null : saved.ServiceAccountKeyFilePath),
                ServiceAccountKeyEncrypted = FirstNonBlank(keyEncrypted, saved == null ? null : saved.ServiceAccountKeyEncrypted),
                DelegatedAdminEmail = FirstNonBlank(delegatedAdminEmail, saved == null ? null : saved.DelegatedAdminEmail),
                Domain = FirstNonBlank(domain, saved == null ? null : saved.Domain)
            };
        }

        private static String FirstNonBlank(String first, String second)
        {
            return String.IsNullOrWhiteSpace(first) ? second : first;
        }

        /// <summary>Scoped service-account credential. If userToImpersonate is given, the credential
        /// acts as that user through domain-wide delegation; otherwise it acts as the service account itself.</summary>
        public static GoogleCredential CreateGoogleCredential(GoogleIdentitySettings settings, String userToImpersonate)
        {
            // Checked before the key is read, so an incomplete setup gets the configuration
            // message rather than a key or parse error.
            if (settings == null || !settings.IsConfigured())
            {
                throw new Exception("Google Workspace is not configured: a service-account key, a delegated admin email and a domain are all required. Set them on the Environment Config > Google Workspace tab of the template.");
            }
            String keyJson = settings.GetServiceAccountKeyJson();
            GoogleCredential credential;
            // FromStream parses the whole key, so the stream can be disposed right afterwards.
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(keyJson)))
            {
                credential = GoogleCredential.FromStream(ms);
            }

            // An OAuth client-secret file is JSON too, but it is not a service-account key.
            if (!(credential.UnderlyingCredential is ServiceAccountCredential))
            {
                throw new Exception("The service-account key file is not a service-account key. Pick the JSON key file downloaded for the service account, not an OAuth client-secret file.");
            }

            // Every scope in Scopes is requested. Each must be authorized for the client under
            // domain-wide delegation, or token requests are refused.
            credential = credential.CreateScoped(Scopes);

            if (!String.IsNullOrWhiteSpace(userToImpersonate))
            {
                credential = credential.CreateWithUser(userToImpersonate);
            }

            return credential;
        }

        /// <summary>Directory (Admin SDK) service, impersonating the configured delegated admin.</summary>
        public static DirectoryService CreateDirectoryService(GoogleIdentitySettings settings)
        {
            // Directory calls always run as the delegated admin, never as the target user.
            GoogleCredential credential = CreateGoogleCredential(settings, settings.DelegatedAdminEmail);
            return new DirectoryService(new BaseClientService.Initializer
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName
            });
        }

        public static DirectoryService CreateDirectoryService()
        {
            return CreateDirectoryService(GetSettings());
        }

        /// <summary>Gmail service impersonating a specific user.</summary>
        public static GmailService CreateGmailService(GoogleIdentitySettings settings, String userEmail)
        {
            // A blank userEmail gives a credential for the service account itself, not for a user
            // mailbox.
            GoogleCredential credential = CreateGoogleCredential(settings, userEmail);
            return new GmailService(new BaseClientService.Initializer
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName
            });
        }

        public static GmailService CreateGmailService(String userEmail)
        {
            return CreateGmailService(GetSettings(), userEmail);
        }

        /// <summary>Drive service impersonating a specific user.</summary>
        public static DriveService CreateDriveService(GoogleIdentitySettings settings, String userEmail)
        {
            GoogleCredential credential = CreateGoogleCredential(settings, userEmail);
            return new DriveService(new BaseClientService.Initializer
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName
            });
        }

        public static DriveService CreateDriveService(String userEmail)
        {
            return CreateDriveService(GetSettings(), userEmail);
        }

        /// <summary>Calendar service impersonating a specific user.</summary>
        public static CalendarService CreateCalendarService(GoogleIdentitySettings settings, String userEmail)
        {
            GoogleCredential credential = CreateGoogleCredential(settings, userEmail);
            return new CalendarService(new BaseClientService.Initializer
            {
                HttpClientInitializer = credential,
                ApplicationName = ApplicationName
            });
        }

        public static CalendarService CreateCalendarService(String userEmail)
        {
            return CreateCalendarService(GetSettings(), userEmail);
        }

        /// <summary>Tests the configured service-account key, delegated admin and domain by making one
        /// cheap authorized call as the delegated admin. Throws with a clear message on failure.</summary>
        public static void TestConnection(GoogleIdentitySettings settings)
        {
            if (settings == null || !settings.IsConfigured())
            {
                throw new Exception("Google Workspace is not configured: pick a service-account key file, enter the delegated admin email and the domain, then test again.");
            }
            try
            {
                // Credential creation sits inside the try. A wrong key type or an unparsable key
                // is therefore also reported with the delegation hint.
                using (GmailService gmail = CreateGmailService(settings, settings.DelegatedAdminEmail))
                {
                    // The token is fetched on this first call, so this call is what proves
                    // delegation works. Only the Gmail settings scope is exercised here; no
                    // Directory API call is made.
                    gmail.Users.Settings.GetVacation(settings.DelegatedAdminEmail).Execute();
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new Exception("Google Workspace connection test failed for admin " + settings.DelegatedAdminEmail + ". Check that domain-wide delegation is authorized in the Google Admin console for the service-account client ID with the Bralafen scopes, and that the delegated admin is a super-admin. Underlying error: " + ex.Message, ex);
            }
        }

        public static void TestConnection()
        {
            TestConnection(GetSettings());
        }
    }
}
