using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace SelvaTor.Update
{
    public class ReleaseUpdateold
    {
        // Cache the HttpClient to increase performance
        private static string updateUrl = "https://storage.googleapis.com/bralafen-downloads/latest_build.json";
        private static HttpClient sharedClient = ProxyHttpClientFactory.Create();

        // This method only gets the text from the website
        public static async Task<string> getNewReleaseBuild()
        {
            sharedClient.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue
            {
                NoCache = true// This makes it so that we always get the latest website and not some cached version
            };
            var response = sharedClient.GetAsync(updateUrl).Result;

            return await response.Content.ReadAsStringAsync();
        }

        // Fetches the update data and the running version; always reports no new update
        public static bool hasNewReleaseBuild()
        {
            // Get the current version of the program during runtime
            getUpdateData();
            int build = Assembly.GetCallingAssembly().GetName().Version.Build;
            int major = Assembly.GetCallingAssembly().GetName().Version.Major;
            int minor = Assembly.GetCallingAssembly().GetName().Version.Minor;
            int majorRevision = Assembly.GetCallingAssembly().GetName().Version.MajorRevision;
            int minorRevision = Assembly.GetCallingAssembly().GetName().Version.MinorRevision;

            return false;
        }

        // Function that gets the update information from the JSON file
        public static UpdateData getUpdateData()
        {
            using (StringReader reader = new StringReader(getNewReleaseBuild().Result))
            {
                return JsonConvert.DeserializeObject<UpdateData>(reader.ReadToEnd());
            }
        }
    }

    // Reads the JSON file contents
    public class UpdateData
    {
        public string url { get; set; }
        public bool required { get; set; }
        public int major { get; set; }
        public int minor { get; set; }
        public int build {  get; set; }
        public int revision { get; set; }
    }
}
