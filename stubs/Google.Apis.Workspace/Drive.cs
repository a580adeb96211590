// Stand-in for the Drive API client (Google.Apis.Drive.v3), with only the calls and data fields the suite
// uses. Google Workspace is a server these machines lack: the suite never stores files, so Files.List returns
// an empty list; permissions that calls create are kept in memory for the run, by file (see StandIn.cs).
using System.Collections.Generic;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Services;
using Google.Apis.Workspace;

namespace Google.Apis.Drive.v3
{
    public class DriveService : BaseClientService
    {
        internal static readonly Dictionary<string, List<Permission>> StoredPermissions = new Dictionary<string, List<Permission>>();

        public DriveService(Initializer initializer)
            : base(initializer)
        {
            Files = new FilesResource();
            Permissions = new PermissionsResource();
        }

        public static class Scope
        {
            public static string Drive = "https://www.googleapis.com/auth/drive";
        }

        public FilesResource Files { get; private set; }
        public PermissionsResource Permissions { get; private set; }

        public override string Name { get { return "drive"; } }
        public override string BaseUri { get { return "https://www.googleapis.com/drive/v3/"; } }
        public override string BasePath { get { return "drive/v3/"; } }
        public override IList<string> Features { get { return new string[0]; } }
    }

    public class FilesResource
    {
        internal FilesResource() { }

        public ListRequest List()
        {
            return new ListRequest();
        }

        public class ListRequest : StandInRequest<FileList>
        {
            internal ListRequest() { }

            public string Q { get; set; }
            public string Fields { get; set; }
            public int? PageSize { get; set; }
            public string PageToken { get; set; }

            protected override FileList Run()
            {
                return new FileList { Files = new List<File>() };
            }
        }
    }

    public class PermissionsResource
    {
        internal PermissionsResource() { }

        public CreateRequest Create(Permission body, string fileId)
        {
            return new CreateRequest(body, fileId);
        }

        public class CreateRequest : StandInRequest<Permission>
        {
            private readonly Permission body;
            private readonly string fileId;

            internal CreateRequest(Permission body, string fileId)
            {
                this.body = body;
                this.fileId = fileId;
            }

            public bool? TransferOwnership { get; set; }

            /// <summary>
            /// TransferOwnership is ignored here; in the Drive API it makes the user of the new
            /// permission the file's owner.
            /// </summary>
            protected override Permission Run()
            {
                Store.Items(DriveService.StoredPermissions, fileId).Add(Store.Copy(body));
                return Store.Copy(body);
            }
        }
    }
}

namespace Google.Apis.Drive.v3.Data
{
    public class File
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class FileList
    {
        public IList<File> Files { get; set; }
        public string NextPageToken { get; set; }
    }

    public class Permission
    {
        public string Type { get; set; }
        public string Role { get; set; }
        public string EmailAddress { get; set; }
    }
}
