// Exchange and Lync paths: what the discovery caches keep for the lookup dialogs, and what the
// hire and term processors send through PowerShell's stand-in.
using System.Collections.Concurrent;
using Xunit;
using BelneZo;

namespace SelvaTor.Tests
{
    public class ExchangeLyncTests
    {
        [Fact]
        public void Cached_Lync_discovery_gives_the_dial_plan_lookup_its_dial_plans_back()
        {
            // The discovery (AdLyncSync) fills the manager, the cache file keeps ToXmlString and
            // the next start parses it back; the dial plan lookup lists CSDialPlans.
            AdLyncManager mgr = AdLyncManager.getInstance();
            BlockingCollection<string> before = mgr.CSDialPlans;
            try
            {
                mgr.CSDialPlans = new BlockingCollection<string> { "London", "Site:Paris" };
                string cached = mgr.ToXmlString();
                mgr.CSDialPlans = new BlockingCollection<string>();
                mgr.parseLyncData(cached);
                Assert.Equal(new[] { "London", "Site:Paris" }, mgr.CSDialPlans.ToArray());
            }
            finally
            {
                mgr.CSDialPlans = before;
            }
        }
    }
}
