using System;

namespace SelvaTor.Update
{
    /// <summary>
    /// The newest installer found on the downloads page.
    /// </summary>
    public class MsiUpdateInfo
    {
        public Version Version { get; set; }
        public string DownloadUrl { get; set; }
        public string FileName { get; set; }
    }
}
