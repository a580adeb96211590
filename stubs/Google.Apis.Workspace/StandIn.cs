// Stand-in for the request side of the generated Google API clients (Admin Directory v1, Gmail v1, Drive v3,
// Calendar v3): the request objects whose Execute() the suite calls, and the in-memory keeping of what the
// calls send. Google Workspace is a server these machines lack, so nothing is sent anywhere: each write
// stores a copy of its body for the run (process-wide, thread-safe), and each read returns what an earlier
// write of the same run stored, else nothing (null for a single item, an empty list for a list). A patch,
// update or delete of an item the run did not store fails as the server does: 404 Not Found.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Google.Apis.Workspace
{
    /// <summary>A request of a stand-in service; Execute() does its work on the run's store.</summary>
    public abstract class StandInRequest<TResponse>
    {
        public TResponse Execute()
        {
            lock (Store.Lock)
                return Run();
        }

        protected abstract TResponse Run();
    }

    /// <summary>A request with no options of its own.</summary>
    public sealed class StandInCall<TResponse> : StandInRequest<TResponse>
    {
        private readonly Func<TResponse> run;

        internal StandInCall(Func<TResponse> run)
        {
            this.run = run;
        }

        protected override TResponse Run()
        {
            return run();
        }
    }

    internal static class Store
    {
        internal static readonly object Lock = new object();

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        /// <summary>A copy, so that later changes of the caller's object do not change what was stored.</summary>
        internal static T Copy<T>(T item)
        {
            return item == null ? item : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(item, Settings), Settings);
        }

        /// <summary>The stored item with the fields the patch sets (the fields it leaves null stay as they were).</summary>
        internal static T Merge<T>(T stored, T patch)
        {
            JObject merged = JObject.FromObject(stored, JsonSerializer.Create(Settings));
            merged.Merge(JObject.FromObject(patch, JsonSerializer.Create(Settings)));
            return merged.ToObject<T>();
        }

        /// <summary>The server's answer for an item the run never stored.</summary>
        internal static GoogleApiException NotFound(string service, string item)
        {
            return new GoogleApiException(service, item + " was not found.") { HttpStatusCode = HttpStatusCode.NotFound };
        }

        internal static string Key(string key)
        {
            return (key ?? "").Trim().ToLowerInvariant();
        }

        internal static List<T> Items<T>(Dictionary<string, List<T>> lists, string key)
        {
            List<T> items;
            if (!lists.TryGetValue(Key(key), out items))
                lists[Key(key)] = items = new List<T>();
            return items;
        }

        internal static List<T> CopyAll<T>(IEnumerable<T> items)
        {
            return items.Select(Copy).ToList();
        }
    }
}
