namespace SelvaTor
{
    /// <summary>
    /// Process-wide discovery state. While ForceDiscoveryRun is set, the cache files report their
    /// data as not yet discovered, so the next lookup reads the environment again.
    /// </summary>
    public class DiscoveryManager
    {
        private static DiscoveryManager s_instance;

        public static DiscoveryManager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new DiscoveryManager();
            }
            return s_instance;
        }

        public bool ForceDiscoveryRun { get; set; }
    }
}
