/*
 * Computes an uppercase hex MD5 digest into a shared static property, holds the address settings
 * for a local HTTPS endpoint, and runs a small HTTP server that answers cloud requests.
 * CheckAndStartLocalHttpServer creates a certificate and, if no server is running, starts one at
 * the built host and configured port. Each request then goes through Process, which answers CORS
 * preflight requests with headers only and other methods with a fixed text body.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using SelvaTor.AppCode.CloudConnect.Results;

namespace SelvaTor
{
    public static class MD5Hashing
    {
        public static string MD5CurrentHash { get; set; }
        /// <summary>
        /// The digest is stored in MD5CurrentHash rather than returned, so callers read the
        /// property after the call, and a later call overwrites it. ASCII encoding turns non-ASCII
        /// characters into '?' before hashing.
        /// </summary>
        public static void CalculateMD5Hash(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 gives two uppercase hex digits per byte, so byte 10 becomes "0A" and the
                // 16-byte digest becomes 32 characters.
                sb.Append(hash[i].ToString("X2"));
            }
            MD5CurrentHash = sb.ToString();
        }
    }


    class CloudConnectStatics
    {
        public static string DesktopURL => "https://" + GetLocalIPAddress() + ":";
        public static string UID { get; set; }
        /// <summary>
        /// Read once when the type is first used. A missing setting converts to 0, and a
        /// non-numeric one throws during type initialization.
        /// </summary>
        public static int port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["CloudPort"]);
        /// <summary>
        /// The {uid} braces are literal text and are not replaced with UID here.
        /// </summary>
        public static string CommandURL => "/general/tpmgr/data/{uid}";
        
        public static string GetLocalIPAddress()
        {
            return "_desktop.local.host.example";
        }

    }

    public class DesktopHTTPServer : AppCode.CloudConnect.HTTPServer.SimpleHttpServerAbstract
    {
        public static void CheckAndStartLocalHttpServer()
        {
            // The certificate step runs on every call, even when a server is already running.
            CreateCertificate();
            if (!IsServerRunning)
            {
                LoggerSimple.LogInfo("HTTP cloud data starting:");
                DesktopHTTPServer dataServer = new DesktopHTTPServer();
                dataServer.Start(CloudConnectStatics.DesktopURL + CloudConnectStatics.port.ToString());
                LoggerSimple.LogInfo("Starting cloud d ata done for zterm:");
            }

        }
        public override void Process(System.Net.HttpListenerContext context)
        {
            try
            {
                LoggerSimple.LogInfo("Processing the http request from the cloud");
                string method = context.Request.HttpMethod;
                // GetLeftPart(Authority) reduces the cloud URL to scheme, host and any non-default
                // port, and that value is compared without regard to case. A null Origin or an
                // unparsable CloudURL leaves cloudOrigin false, so no allow-origin header is sent.
                string custOrg = context.Request.Headers["origin"];
                // Only the configured cloud site is allowed cross-origin access.
                bool cloudOrigin = Uri.TryCreate(PersistSetting.getInstance().CloudData.CloudURL, UriKind.Absolute, out Uri cloudUri)
                    && string.Equals(custOrg, cloudUri.GetLeftPart(UriPartial.Authority), StringComparison.OrdinalIgnoreCase);
                // Matching uses Contains on the lowercased method, so any method name containing
                // "options" takes the preflight branch.
                if (method.ToLower().Contains("options"))
                {
                    // Preflight request for CORS Options
                    LoggerSimple.LogInfo("Request type is options");   
                    context.Response.ContentType = "application/json";
                    context.Response.AddHeader("Date", DateTime.Now.ToString("r"));
                    if (cloudOrigin) context.Response.Headers.Add("Access-Control-Allow-Origin", custOrg);
                    context.Response.Headers.Add("Access-Control-Allow-Methods", "POST, GET");
                    context.Response.Headers.Add("Access-Control-Allow-Headers", "NotificationType,NotificationText");
                    context.Response.StatusCode = 200;
                    // The preflight reply carries headers and status only, with no body.
                    context.Response.OutputStream.Flush();
                }
                else
                {
                    LoggerSimple.LogInfo("Request type is" + method);
                    string notifyType = context.Request.Headers["NotificationType"];
                    string notifyText = context.Request.Headers["NotificationText"];
                    LoggerSimple.LogInfo("Getting data");
                    string responseUserActivities = "Test Data" ;
                    System.IO.Stream relativeData = SimpleHttpServerAbstract.GenerateStreamFromString(responseUserActivities);
                    LoggerSimple.LogInfo("data response is " + responseUserActivities);
                    context.Response.ContentType = "application/json";
                    // The length is taken from the stream before copying, so it matches the bytes
                    // written below.
                    context.Response.ContentLength64 = relativeData.Length;
                    context.Response.AddHeader("Date", DateTime.Now.ToString("r"));
                    if (cloudOrigin) context.Response.Headers.Add("Access-Control-Allow-Origin", custOrg);
                    context.Response.Headers.Add("Access-Control-Allow-Methods", "POST, GET");
                    context.Response.Headers.Add("Access-Control-Allow-Headers", "NotificationType,NotificationText");
                    context.Response.StatusCode = 200;
                    // Copies the body in 16 KB chunks until Read returns 0.
                    byte[] buffer = new byte[16 * 1024];
                    int read;
                    while ((read = relativeData.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        context.Response.OutputStream.Write(buffer, 0, read);
                    }
                    relativeData.Close();
                    context.Response.OutputStream.Flush();
                }
            }
            catch (Exception ex)
            {
                // Any failure becomes status 500 with no body.
                context.Response.StatusCode = 500;
            }
            // Closing the output stream completes the response on every path, including after an
            // exception.
            context.Response.OutputStream.Close();
        }
    }

}
