/*
 * Holds the local server's port, read once from the HttpServerPort app setting, and builds the
 * loopback address that the listener binds to. When the setting is missing or zero, the port falls
 * back to 28889.
 */
using System;
using System.Configuration;

namespace SelvaTor
{
    public class HttpServerConfig
    {
        public static int port = Convert.ToInt32(ConfigurationManager.AppSettings["HttpServerPort"]);
        /// <summary>
        /// Get local ip address
        /// </summary>
        /// <returns></returns>
        public static string GetLocalIPAddress()
        {
            return "localhost";
        }

        /// <summary>
        /// GEt local http listen address
        /// </summary>
        /// <returns></returns>
        public static string GetLocalHttpAddress()
        {
            LoggerSimple.LogInfo("App Config has http port set to " + port);
            // A missing setting converts to 0, so this branch also covers an absent key. The
            // fallback is written back to port.
            if (port == 0 )
            {
                LoggerSimple.LogInfo("Http port set to 0. Use default port 28889");
                port = 28889;
            }

            return "http://localhost:" + port;
        }
    }
}
