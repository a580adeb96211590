using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace SelvaTor.Update
{
    /// <summary>
    /// The update description read from version.json: the zip to install and the lowest version
    /// that does not have to update.
    /// </summary>
    public class UpdateInfo
    {
        public string zipFileName { get; set; }

        [JsonConverter(typeof(VersionConverter))]
        public Version minimumVersion { get; set; }
    }
}
