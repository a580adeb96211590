using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;


namespace SelvaTor
{
    /// <summary>
    /// Event arguments for the DesktopHTTPServer object
    /// </summary>
    public class HttpServerEventArgs : EventArgs
    {
        public HttpServerEventArgs(string command,string data )
        {            
            Command = command;
            Data = data;
        }

        /// <summary>
        /// Command  from the notification event
        /// It can be NotificationClicked . NotificationClosed or ApplicationClosed
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// Notification id used to display the windows notification
        /// </summary>
        public string Data { get; set; }
    }

    /// <summary>
    /// Desktop http server actual implementation
    /// </summary>
    public class DesktopHTTPServer
    {
        /// <summary>
        /// Thread used by the server to listen
        /// </summary>
        private Thread _serverThread;

        /// <summary>
        /// Http listner which is used by the server to listen for notifications
        /// </summary>
        private HttpListener _listener;

        /// <summary>
        /// Single shared instance of the local http server
        /// </summary>
        private static DesktopHTTPServer httpServer;

        /// <summary>
        /// Http server event which notify apps if the server is shutdown or 
        /// client has requested shutdown
        /// </summary>
        public event EventHandler<HttpServerEventArgs> RaiseHttpServerEvent;

        /// <summary>
        /// Get or Set if the local server is running
        /// </summary>
        public bool IsServerRunning { get; set; }

        /// <summary>
        /// Lazy singleton without locking, so callers on different threads at the same time could
        /// each create an instance.
        /// </summary>
        public static DesktopHTTPServer getInstance()
        {
            if (httpServer == null)
            {
                LoggerSimple.LogInfo("Creating local HTTP server");
                httpServer = new DesktopHTTPServer();
            }

            return httpServer;
        }

        /// <summary>
        /// Create certificate if it still not created
        /// to bypass zfas sign on from the chrome or firefox
        /// </summary>
        private void CreateCertificate()
        {
            try
            {               
                HttpCertificate.CreateCertificateIfNotExists();
            }
            catch(Exception ex)
            {
                LoggerSimple.LogError("Failure creating the certificate:" + ex.Message);
            }
        }

        /// <summary>
        /// Create random port to listen too
        /// </summary>
        /// <returns>The port to   listen too</returns>
        public int CreateRandomPort()
        {
            LoggerSimple.LogInfo("Creating random port");
            // The system hands out a free port, which is given back at once for the server to take.
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();
            return port;
        }

        /// <summary>
        /// THis is used to stop the http local http server
        /// </summary>
        public void Stop()
        {
            if (!IsServerRunning)
                return;

            LoggerSimple.LogInfo("Stopping http server");

            try
            {
                // Abort runs first. If it throws, _listener.Stop is skipped, because both calls
                // share one catch.
                _serverThread.Abort();
                _listener.Stop();
            }
            catch (Exception)
            {
                //Already closed?
            }

            IsServerRunning = false;
            LoggerSimple.LogInfo("Http server is stopped now");
        }

        /// <summary>
        /// This is used to start the http server used to recieve any notification from
        /// administrators
        /// </summary>
        /// <returns>The result of the http server whether it is started or not</returns>
        public string Start(String remoteAddress)
        {
            try
            {
                // Calling Start again restarts the server; the old thread and listener are stopped
                // before a new thread is made.
                if (IsServerRunning)
                {
                    Stop();

                }
                LoggerSimple.LogInfo("Trying to start server");
                // remoteAddress is a port or an address such as http://localhost:28889; its port
                // becomes HttpServerConfig.port, which the listener and the admin consent address use.
                HttpServerConfig.port = Convert.ToInt32(remoteAddress.Substring(remoteAddress.LastIndexOf(':') + 1));
                LoggerSimple.LogInfo("Initializing http server with port:" + HttpServerConfig.port);
               
                
                Initialize(Convert.ToInt32(HttpServerConfig.port));
                // Set before the thread starts: Listen loops while it is true.
                IsServerRunning = true;
                _serverThread.Start();

                LoggerSimple.LogInfo("HTTPServer is successfully started");

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("There is an error starting http server error:" + ex.Message);
                return "Failed: " + ex.Message;
            }
            // Reached only when Initialize has started the listener.
            return "HTTP Server is started at port: " + HttpServerConfig.port;
        }


        /// <summary>
        /// Assign certificate for the given remote address host on windows server
        /// </summary>
        /// <param name="remoteAddress">Remote address like http://localhost:28889</param>
        public void AssignCertificateToIp(String remoteAddress)
        {
            try
            {
                LoggerSimple.LogInfo("Assigning certificate to the host remove address is:" + remoteAddress
                    + " Thumbnail print is" + HttpCertificate.CertificateThumbnailPrint);
                string port = remoteAddress.Substring(remoteAddress.LastIndexOf(':')+1);                

                int portNumber;
                if (!int.TryParse(port, out portNumber))
                {
                    LoggerSimple.LogError("Assigning certificate error: invalid port " + port);
                    return;
                }
                
                // An old binding on the port is removed first, because netsh refuses to add one
                // where a binding already exists.
                HttpCertificate.RemoveCertificateBindings(port);

                string command = "http add sslcert ipport=0.0.0.0:" + portNumber +
                    " certhash=" + HttpCertificate.CertificateThumbnailPrint
                    + " appid={7c9e6679-7425-41de-944b-e07fc1f90ae9}";
                LoggerSimple.LogInfo("Trying to run command " + command);
                ProcessStartInfo procStartInfo = new ProcessStartInfo("netsh", command);
                procStartInfo.UseShellExecute = false;
                procStartInfo.RedirectStandardOutput = true;
                procStartInfo.CreateNoWindow = true;

                string result = "";
                using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(procStartInfo))
                using (System.IO.StreamReader reader = process.StandardOutput)
                {
                    result = reader.ReadToEnd();
                }

                // Success is judged by matching English text in netsh output, so on a localised
                // system a working binding is logged as an error.
                if( result.Contains("success"))
                {
                    LoggerSimple.LogInfo("Successfully assigned the server");
                }else
                {
                    LoggerSimple.LogError("Assigning certificate error:" + result);
                }

            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("Assigning certificate error:" + ex.Message);
            }
        }

        /// <summary>
        /// Listen method used to listen for incoming requests
        /// </summary>
        private void Listen()
        {
            // Initialize has started the listener before this thread runs.
            while (IsServerRunning)
            {
                try
                {
                    // GetContext blocks, and requests are handled one at a time on this thread.
                    HttpListenerContext context = _listener.GetContext();
                    Process(context);
                }
                catch (Exception ex)
                {
                    LoggerSimple.LogError("There is an error listening to server error:" + ex.Message);
                }
            }
        }

      

        /// <summary>
        /// Checks whether the port is in use or not
        /// </summary>
        /// <param name="port">The port which be thecked if it is in use</param>
        /// <returns>True if port is in use or false otherwise</returns>
        private bool IsPortIsUse(int port)
        {
            // The variable name is the reverse of its meaning: true means the port is in use.
            bool isAvailable = false;

            // Evaluate current system tcp connections. This is the same information provided
            // by the netstat command line application, just in .Net strongly-typed object
            // form.  We will look through the list, and if our port we would like to use
            // in our TcpClient is occupied, we will set isAvailable to true.
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();

            foreach (TcpConnectionInformation tcpi in tcpConnInfoArray)
            {
                if (tcpi.LocalEndPoint.Port == port)
                {
                    isAvailable = true;
                    break;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Raise http server event object
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnRaiseHttpServerEvent(HttpServerEventArgs e)
        {
            // Raise the event by using the () operator.
            RaiseHttpServerEvent?.Invoke(this, e);
        }


      
        /// <summary>
        /// Generate stream from string and return the stream
        /// </summary>
        /// <param name="s">The string used to generate the method</param>
        /// <returns>The generated stream</returns>
        public Stream GenerateStreamFromString(string s)
        {
            // The writer is deliberately not disposed, because disposing it would close the stream
            // it returns. Text is written as UTF-8, the StreamWriter default.
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Initialize the http server members like the object names
        /// </summary>
        /// <param name="port"></param>
        private void Initialize(int port)
        {
            // This only finds ports with active TCP connections; a port held by a bare listener is
            // not seen here and shows up as a failure in _listener.Start.
            if(IsPortIsUse(port))
            {
                throw new Exception("Port number " + port + " is in use please try different port");
            }
            // The listener is started here, on the caller's thread, so a failure reaches Start's
            // catch: Start reports it and the server is not marked running.
            LoggerSimple.LogInfo("listening to server with port" + port);
            _listener = new HttpListener();
            _listener.Prefixes.Add(HttpServerConfig.GetLocalHttpAddress() + "/");
            _listener.Start();
            _serverThread = new Thread(this.Listen);
        }

        /// <summary>
        /// Get the local ip address as successful as httpListner can access
        /// </summary>
        /// <returns>the ip address would be LocalIPV4</returns>
        public string GetLocalIPAddress()
        {
            // Returns the first IPv4 address the DNS lookup lists, which is not necessarily the
            // adapter that is reachable from outside.
            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            throw new Exception("No network adapters with an IPv4 address in the system!");
        }

        /// <summary>
        /// Check if the port is available to occupy by the tcp list
        /// </summary>
        /// <param name="port">Port to check to occupy</param>
        /// <returns>True if the port is available, false otherwise</returns>
        private bool IsPortAvailabe(int port)
        {
            bool isAvailable = true;

            // Evaluate current system tcp connections. This is the same information provided
            // by the netstat command line application, just in .Net strongly-typed object
            // form.  We will look through the list, and if our port we would like to use
            // in our TcpClient is occupied, we will set isAvailable to false.
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();

            foreach (TcpConnectionInformation tcpi in tcpConnInfoArray)
            {
                if (tcpi.LocalEndPoint.Port == port)
                {
                    isAvailable = false;
                    break;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// Get domain host from the given URL source and fins parameters
        /// </summary>
        /// <param name="Source">The source string to extract the domain from</param>
        /// <param name="Find">Find source</param>
        /// <returns>String contains the domin host</returns>
        public string GetDomainHost(string Source, string Find)
        {
            //Protocol : https://
            int makeFastFoundInSourceIndex = Source.ToLower().Contains("https") == true ? "https://".Length : "http://".Length;
            int foundIndex = Source.IndexOf(Find, makeFastFoundInSourceIndex);
            if (foundIndex != -1)
            {
                return Source.Substring(0, foundIndex);
            }
            else
            {
                return Source;
            }
        }

        /// <summary>
        /// Check and start local http server
        /// </summary>
        public void CheckAndStartLocalHttpServer()
        {
            if (!IsServerRunning)
            {
                LoggerSimple.LogInfo("Starting local HTTP server: " + HttpServerConfig.GetLocalHttpAddress());
                // Uses the static singleton instead of this; if getInstance has never run,
                // httpServer is null here.
                httpServer.Start(HttpServerConfig.GetLocalHttpAddress());
            }
        }


        /// <summary>
        /// Stop local http sever
        /// </summary>
        public void ShutDownHttpServer()
        {

            if (httpServer != null)
            {
                httpServer.Stop();
            }
        }


        public void Process(HttpListenerContext context)
        {
            try
            {  
               
                LoggerSimple.LogInfo("Processing the http request from the cloud");

                //Get the HTTP method   
                string httpMethod = context.Request.HttpMethod;

                //Get the http request origin           
                var origin = context.Request.Headers["origin"];

                // A CORS preflight: it echoes the request origin when it is the configured cloud
                // site's, and allows the custom notification headers.
                if (httpMethod.ToLower().Contains("options"))
                {
                    LoggerSimple.LogInfo("Request type is options");
                    //Return from here for options, since we need not do anything here.           

                    context.Response.ContentType = "application/json";
                    context.Response.AddHeader("Date", DateTime.Now.ToString("r"));            

                    if (Uri.TryCreate(PersistSetting.getInstance().CloudData.CloudURL, UriKind.Absolute, out Uri cloudUri)
                        && string.Equals(origin, cloudUri.GetLeftPart(UriPartial.Authority), StringComparison.OrdinalIgnoreCase))
                    {
                        context.Response.Headers.Add("Access-Control-Allow-Origin", origin);
                    }
                    context.Response.Headers.Add("Access-Control-Allow-Methods", "POST, GET");
                    context.Response.Headers.Add("Access-Control-Allow-Headers", "NotificationType,NotificationText");

                    context.Response.StatusCode = 200;
                    context.Response.OutputStream.Flush();
                }  else{
                processHttpResquest(context);
                }

            }
            catch (Exception ex)
            {
                context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                LoggerSimple.LogError("HTTP", "Handler error", ex);
            }
            // The output is closed in every case; processAdminConsent closes it earlier, and
            // closing it a second time here is allowed.
            context.Response.OutputStream.Close();
        }

        private void processHttpResquest(HttpListenerContext context)
        {
            LoggerSimple.LogInfo("HTTP Request: " + context.Request.RawUrl);

            // Paths other than /adminconsent get no body and keep the default status.
            if (context.Request.Url.LocalPath == "/adminconsent")
            {
                processAdminConsent(context);
            }
        }

        private void processAdminConsent(HttpListenerContext context)
        {
            HttpListenerResponse resp = context.Response;

            string tenantId = context.Request.QueryString.Get("tenant");
            String state = context.Request.QueryString.Get("state");
            String adminConsent = context.Request.QueryString.Get("admin_consent");

            LoggerSimple.LogInfo("Diag: tenet=" + tenantId);
            LoggerSimple.LogInfo("Diag: State=" + state);
            LoggerSimple.LogInfo("Diag: adminConsent=" + adminConsent);
            
            string  responseString = null;
            bool stateMatches = state == SelvaTor.AppCode.OAuth.OAuthHelper.AdminConsentState;
            // The comparison is case-sensitive, so "true" in lower case counts as a denial.
            if (adminConsent == "True" && !string.IsNullOrEmpty(tenantId) && stateMatches)
            {
                responseString = EmbededResourceLoader.loadResource("SelvaTor.Resources.adminconsent.html");
            }
            else
            {
                string error = context.Request.QueryString.Get("error");
                string error_description = context.Request.QueryString.Get("error_description");
                string error_uri = context.Request.QueryString.Get("error_uri");                
                
                LoggerSimple.LogError("Admin Consent Failed: " + error);
                LoggerSimple.LogError("Error Description: " + error_description);
                LoggerSimple.LogError("Error URI: " + error_uri);

                responseString = EmbededResourceLoader.loadResource("SelvaTor.Resources.admindenied.html");
                // The description is HTML-encoded before it goes into the page; a null description
                // becomes an empty string.
                responseString = responseString.Replace ("%error", WebUtility.HtmlEncode(error_description));
                
            }

            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(responseString);
            resp.ContentLength64 = buffer.Length;
            System.IO.Stream output = resp.OutputStream;
            output.Write(buffer, 0, buffer.Length);
            output.Close();

            // Raised on success and on denial alike; when consent was denied, tenantId may be
            // null. A reply without the state that getAdminConsent sent raises nothing.
            if (stateMatches)
            {
                OnRaiseHttpServerEvent(new HttpServerEventArgs("AdminConsent", tenantId));
            }

        }
    }
}
