/*
 * Connects a local HTTP listener to a remote service and exchanges the saved settings document
 * with it. The constructor fills the boxes from the persisted cloud data, then shows the port of a
 * listener that is already running. The Start button starts the listener, picks an identifier into
 * the static MD5Hashing.MD5CurrentHash, posts this machine's address and the identifier to the
 * service, then saves settings and opens the service page. The Send, Get and Merge buttons move
 * the settings between this machine and the service's data path for the saved UID, using POST, GET
 * and PUT. Server status goes to lblMessage and data-command status to lblCommandMessage.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Windows;
using System.Web.Services;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Newtonsoft.Json;
using SelvaTor.AppCode.OnPremClasses;
using System.Net.Sockets;
using System.Windows.Threading;
using System.Xml.Linq;


namespace SelvaTor
{
    /// <summary>
    /// Interaction logic for cloudconnect.xaml
    /// </summary>
    public partial class CloudConnect : System.Windows.Window
    {

        /// <summary>
        /// Obtained through getInstance rather than constructed, like the settings object below;
        /// the running check, Start and Stop all go through this object.
        /// </summary>
        private DesktopHTTPServer httpServer = DesktopHTTPServer.getInstance();

        private PersistSetting persistantSetting = PersistSetting.getInstance();

        string UID { get; set; }

        public CloudConnect()
        {
            // Must run first, because the text boxes read and written below are created by it.
            InitializeComponent();
            this.txtCloudURL.Text = persistantSetting.CloudData.CloudURL;
            this.txtPort.Text = persistantSetting.CloudData.CloudPort;
            this.UID = persistantSetting.CloudData.UID;
            // Runs after the saved port is loaded, so the port of a running listener replaces the
            // saved one in the box.
            BindCurrentData();
        }

        /// <summary>
        /// Bind HTTP Server Data, if it is already running
        /// </summary>
        void BindCurrentData()
        {
            // The server is shared by the process and its port is static, so a listener started
            // from an earlier instance of this dialog is still shown here.
            if (httpServer.IsServerRunning == true)
            {
                // Passing true paints the label green and shows no message box.
                this.ProcessResponse("HTTP Server is started at port: " + HttpServerConfig.port, true);
                this.txtPort.Text = Convert.ToString(HttpServerConfig.port);
            }
        }

        /// <summary>
        /// On Save click
        /// </summary>        
        private void buttonStartAndSendTOCloud_Click(object sender, RoutedEventArgs e)
        {

            // Each check returns before anything is started, so a blank box leaves the server and
            // settings untouched.
            if (string.IsNullOrWhiteSpace(txtPort.Text))
            {
                MessageBox.Show("Port is required to start the HTTP Server, Please use assign random port if you are not sure what port you need to define");
                return;
            }
            if (string.IsNullOrWhiteSpace(txtCloudURL.Text))
            {
                MessageBox.Show("Cloud URL is required to perform this action");
                return;
            }
            try
            {
                // Starts the shared listener on the trimmed port text; the returned status text is
                // shown only after the post below succeeds.
                string response = httpServer.Start(txtPort.Text.Trim());


                // With no saved UID the identifier is the hash of the license e-mail; otherwise
                // the saved UID is reused, so the service keeps seeing the same identifier. The
                // return value of CalculateMD5Hash is not used; the post and the save below read
                // MD5CurrentHash.
                if (string.IsNullOrEmpty(persistantSetting.CloudData.UID))
                {
                    License license = PersistSettingCommon.getInstance().getLicense();
                    MD5Hashing.CalculateMD5Hash(license.EMail);
                }
                else
                {
                    MD5Hashing.MD5CurrentHash = persistantSetting.CloudData.UID;
                }

                // Must follow the identifier choice, because the posted body is built from
                // MD5CurrentHash. Any exception here jumps to the catch and skips the save and
                // button swap below.
                PostOnPremData(txtPort.Text, true);
                ProcessResponse(response, true);
                persistantSetting.CloudData.CloudURL = txtCloudURL.Text;
                persistantSetting.CloudData.CloudPort = txtPort.Text;
                // Stores the identifier that was actually posted, so the next start takes the else
                // branch above.
                persistantSetting.CloudData.UID = MD5Hashing.MD5CurrentHash;
                persistantSetting.SaveSetting();
                this.buttonStopServer.Visibility = Visibility.Visible;
                this.buttonStartAndSendTOCloud.Visibility = Visibility.Collapsed;
                this.buttonAssignRandomPort.Visibility = Visibility.Collapsed;


                Uri cloudPageUri;
                // The page address is the cloud URL text, then "/desktopapp/", then the
                // identifier; it opens in the default handler only if it parses as an absolute
                // http or https URI.
                if (Uri.TryCreate(this.txtCloudURL.Text + "/desktopapp/" + MD5Hashing.MD5CurrentHash, UriKind.Absolute, out cloudPageUri)
                    && (cloudPageUri.Scheme == Uri.UriSchemeHttp || cloudPageUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(cloudPageUri.AbsoluteUri);
                }


            }
            catch (Exception E)
            {
                System.Windows.MessageBox.Show("Failed:" + E.Message, "Error");
            }


        }

        /// <summary>
        /// Generate Random Port
        /// </summary>        
        private void buttonAssignRandomPort_Click(object sender, RoutedEventArgs e)
        {
            // Only fills the box; the listener starts when Start is clicked.
            this.txtPort.Text = Convert.ToString(httpServer.CreateRandomPort());
        }

        /// <summary>
        /// Asynchronous GET of the current registration: BeginGetResponse returns at once and
        /// FinishWebRequest completes the request on another thread, leaving the wait text in the
        /// label until then.
        /// </summary>
        private void GetOnPremData()
        {
            if (this.GetOnPremURL != null && this.GetOnPremURL != "")
            {
                lblMessage.Content = "Please wait we are fetching current data...";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.GetOnPremURL + "/rest/setting/onprem");
                request.KeepAlive = false;
                request.Method = "GET";
                request.BeginGetResponse(new AsyncCallback(FinishWebRequest), request);
            }
            else
            {
                MessageBox.Show("Cloud url is required to connect to onprem data, Please enter cloud URL first and save it", "Error");
            }
        }


        /// <summary>
        /// Runs off the UI thread. On any exception nothing is shown, so the port box and the wait
        /// message stay as they were.
        /// </summary>
        private void FinishWebRequest(IAsyncResult result)
        {
            OnPremRespnose Response = new OnPremRespnose();
            try
            {
                Response.code = 2;
                HttpWebResponse response = (result.AsyncState as HttpWebRequest).EndGetResponse(result) as HttpWebResponse;
                StreamReader readStream = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                Response = JsonConvert.DeserializeObject<OnPremRespnose>(readStream.ReadToEnd());
                // WPF controls may only be touched on their own thread, so the update is
                // marshalled through the window's Dispatcher.
                this.Dispatcher.Invoke(() =>
                {

                    if (Response.result != null && Response.result.notificationUrl != null)
                    {
                        // Removing DesktopURL from the stored address leaves the port: if
                        // notificationUrl is DesktopURL followed by "8080", the box gets "8080".
                        // If this machine's address has changed, nothing matches and the whole URL
                        // lands in the box.
                        txtPort.Text = Response.result.notificationUrl.Replace(this.DesktopURL, "");
                        lblMessage.Content = string.Empty;
                    }
                }, DispatcherPriority.ContextIdle);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Post on prem data to the server, to start listener mode
        /// </summary>
        private string PostOnPremData(string urlPort, bool useStrongEncryption)
        {
            if (this.GetOnPremURL != null && this.GetOnPremURL != "")
            {
                // Same registration path that GetOnPremData reads, here written with POST.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.GetOnPremURL + "/rest/setting/onprem");
                request.KeepAlive = false;
                request.Method = "POST";


                string postData = "{\"notificationUrl\":\"" + this.DesktopURL + urlPort;
                postData += "\",\"onpremUid\":\"" + MD5Hashing.MD5CurrentHash + "\"}";
                var data = Encoding.ASCII.GetBytes(postData);
                request.ContentType = "application/json";
                // Set from the encoded byte count before the request stream is opened, so it
                // matches exactly what is written.
                request.ContentLength = data.Length;
                using (var stream = request.GetRequestStream()) { stream.Write(data, 0, data.Length); }
                // A non-success HTTP status makes GetResponse throw a WebException, which reaches
                // the caller's catch; on success the raw response text is returned.
                var response = (HttpWebResponse)request.GetResponse();
                var responseString = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                OnPremRespnose OnPremResponse = JsonConvert.DeserializeObject<OnPremRespnose>(responseString);
                return responseString;
            }
            else
            {
                MessageBox.Show("Cloud url is required to connect to onprem data, Please enter cloud URL first and save it", "Error");
                return string.Empty;
            }
        }

        /// <summary>
        /// Print Status and Process Response
        /// </summary>       
        void ProcessResponse(string response, bool success)
        {
            // On failure a message box is shown and the label's background is left as it was; the
            // text is set in both cases.
            if (success)
            {
                this.lblMessage.Background = new SolidColorBrush(Colors.Green);
            }
            else
            {
                MessageBox.Show(response, "Error");
            }
            this.lblMessage.Content = response;
        }


        /// <summary>
        /// Takes the first IPv4 address in the order DNS lists this host's addresses, so with
        /// several adapters it is whichever comes first. Throws when none exists, and that
        /// exception reaches callers through DesktopURL.
        /// </summary>
        public static string GetLocalIPAddress()
        {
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
        /// Textbox numeric only enable
        /// </summary>
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any non-digit in the typed text cancels it: "8a" is rejected and "80" passes.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// OnClick Stop the Server
        /// </summary>        
        private void buttonStopServer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The buttons switch back only if Stop does not throw.
                httpServer.Stop();
                this.buttonStopServer.Visibility = Visibility.Collapsed;
                this.buttonStartAndSendTOCloud.Visibility = Visibility.Visible;
                this.buttonAssignRandomPort.Visibility = Visibility.Visible;
                ProcessResponse("HTTP Server is stopped successfully", true);

            }
            catch (Exception E)
            {
                ProcessResponse("failed:" + E.Message, true);
            }
        }

        /// <summary>
        /// Resolved again on every read and ends with a colon, so a port can be appended directly.
        /// </summary>
        private string DesktopURL
        {
            get
            {
                return "http://" + GetLocalIPAddress() + ":";
            }
        }

        private string GetOnPremURL
        {
            // The raw text of the box, untrimmed and possibly not yet saved, is used as the base
            // for every request.
            get { return this.txtCloudURL.Text; }
        }

        private string CommandURL
        {
            get { return "/general/tpmgr/data/{uid}"; }
        }


        /// <summary>
        /// SEND DATA
        /// </summary>      
        private void btnSendData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.GetOnPremURL != null && this.GetOnPremURL != "")
                {
                    // The path ends with the persisted UID, not MD5CurrentHash, so the saved
                    // identifier is used even before Start has run in this session.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.GetOnPremURL + "/general/tpmgr/data/" + this.persistantSetting.CloudData.UID);
                    request.KeepAlive = false;
                    request.Method = "POST";

                    // The whole saved settings document is sent as plain text, encoded as UTF-8.
                    string postData = this.persistantSetting.getSettingData();

                    var data = Encoding.UTF8.GetBytes(postData);

                    request.ContentType = "text/plain;charset=utf-8";
                    request.ContentLength = data.Length;
                    using (var stream = request.GetRequestStream()) { stream.Write(data, 0, data.Length); }
                    var response = (HttpWebResponse)request.GetResponse();
                    // The body is read but not inspected; success here means only that GetResponse
                    // did not throw.
                    var responseString = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

                    this.ProcessCommandResponse("Success sending data", true);
                }
                else
                {
                    MessageBox.Show("Cloud url is required to connect to onprem data, Please enter cloud URL first and save it", "Error");
                }
            }
            catch (Exception E)
            {
                this.ProcessCommandResponse("Failed to send cloud data due to:" + E.Message, false);
            }

        }

        /// <summary>
        /// GET DATA        
        /// </summary>       
        private void btnGetData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.GetOnPremURL != null && this.GetOnPremURL != "")
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.GetOnPremURL + "/general/tpmgr/data/" + this.persistantSetting.CloudData.UID);
                    request.KeepAlive = false;
                    request.Method = "GET";

                    var response = (HttpWebResponse)request.GetResponse();
                    var streamAllDAta = response.GetResponseStream();


                    StreamReader readStream = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                    string onpreRresponse = readStream.ReadToEnd();

                    SelvaTor.AppCode.OnPremClasses.OnPremRespnose OnPremResponse = JsonConvert.DeserializeObject<SelvaTor.AppCode.OnPremClasses.OnPremRespnose>(onpreRresponse);

                    // Codes 1 and 2 count as success; any other code shows the service's message
                    // and changes nothing locally.
                    if (OnPremResponse.code == 2 || OnPremResponse.code == 1)
                    {

                        // The result must be the text of a single XML element; otherwise
                        // XElement.Parse throws and the catch reports the failure.
                        XElement element = XElement.Parse(OnPremResponse.result);

                        PersistSetting persistantSetting = PersistSetting.getInstance();
                        // Parses the received settings into the instance from getInstance and
                        // saves them, replacing the local settings.
                        persistantSetting.parseSetting(element);
                        persistantSetting.SaveSetting();

                        this.ProcessCommandResponse("Successfully sent data to cloud", true);

                    }
                    else
                    {
                        MessageBox.Show("Failed:" + OnPremResponse.message, "Error");
                    }
                }
                else
                {
                    MessageBox.Show("Cloud url is required to connect to onprem data, Please enter cloud URL first and save it", "Error");
                }
            }
            catch (Exception E)
            {
                this.ProcessCommandResponse("Failed to get data:" + E.Message, false);
            }

        }

        /// <summary>
        /// Merge Data        
        /// </summary>        
        private void btnMergeData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.GetOnPremURL != null && this.GetOnPremURL != "")
                {
                    // Recomputes MD5CurrentHash from the license e-mail, while the request path
                    // below still uses the saved UID.
                    License license = PersistSettingCommon.getInstance().getLicense();
                    MD5Hashing.CalculateMD5Hash(license.EMail);

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.GetOnPremURL + "/general/tpmgr/data/" + this.persistantSetting.CloudData.UID);
                    request.KeepAlive = false;
                    // PUT sends the full local settings document; the reply carries the settings
                    // that are parsed and saved below.
                    request.Method = "PUT";

                    string postData = this.persistantSetting.getSettingData();

                    var data = Encoding.UTF8.GetBytes(postData);

                    request.ContentType = "text/plain;charset=utf-8";
                    request.ContentLength = data.Length;
                    using (var stream = request.GetRequestStream()) { stream.Write(data, 0, data.Length); }
                    var response = (HttpWebResponse)request.GetResponse();


                    StreamReader readStream = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                    string onpreRresponse = readStream.ReadToEnd();

                    SelvaTor.AppCode.OnPremClasses.OnPremRespnose OnPremResponse = JsonConvert.DeserializeObject<SelvaTor.AppCode.OnPremClasses.OnPremRespnose>(onpreRresponse);

                    if (OnPremResponse.code == 2 || OnPremResponse.code == 1)
                    {

                        // Convert.ToString turns the result into text before parsing; the same
                        // rules for codes and XML apply as in the Get handler.
                        XElement element = XElement.Parse(Convert.ToString(OnPremResponse.result));

                        PersistSetting persistantSetting = PersistSetting.getInstance();
                        persistantSetting.parseSetting(element);
                        persistantSetting.SaveSetting();

                        this.ProcessCommandResponse("Successfully sent data to cloud", true);

                    }
                    else
                    {
                        MessageBox.Show("Failed:" + OnPremResponse.message, "Error");
                    }

                    this.ProcessCommandResponse("Successfully merged data", true);
                }
                else
                {
                    MessageBox.Show("Cloud url is required to connect to onprem data, Please enter cloud URL first and save it", "Error");
                }
            }
            catch (Exception E)
            {
                this.ProcessCommandResponse("Failed to merge data:" + E.Message, false);
            }

        }


        /// <summary>
        /// Success paints the label green and shows the message; failure shows a message box, then
        /// clears the label and makes its background transparent.
        /// </summary>
        void ProcessCommandResponse(string message, bool isSuccess)
        {
            if (isSuccess == true)
            {
                this.lblCommandMessage.Background = new SolidColorBrush(Colors.Green);
            }
            else
            {
                MessageBox.Show(message, "Error");
                message = "";
                this.lblCommandMessage.Background = new SolidColorBrush(Colors.Transparent);
            }
            this.lblCommandMessage.Content = message;
        }


    }
}
