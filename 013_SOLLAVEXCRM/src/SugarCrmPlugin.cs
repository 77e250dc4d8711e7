/*
 * Connects over TCP on loopback to a local outbound call listener, reads the raw HTTP GET text it
 * forwards, turns the query into a SugarCRM contact lookup through SugarCrmSession, and raises
 * OnOutboundCallRequest with the contact found. When the connection drops, a timer retries the
 * connect every 10 seconds until it succeeds or the plug-in stops. Each public CRM operation takes
 * lockObj, starts the plug-in and logs the session in if needed, then hands the work to the
 * session. Start always calls Stop first, then reloads the configuration and reconnects. Stop
 * tears down the client, the timer, the session and the cached credentials.
 */
using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using SOLLAVEX.CRM.Properties;


namespace SOLLAVEX.CRM
{
    public class SugarCrmPlugin : IPlugin
    {
        #region IPlugin facility
        /// <summary>
        /// Raised once for each accepted request, with the contact that was looked up. With no
        /// subscriber, requests are still parsed but no lookup is made, and the request ends in the
        /// RequestShouldBeGet error.
        /// </summary>
        public event OutboundCallRequestHandler OnOutboundCallRequest;
        #endregion

        #region Private
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        /// <summary>
        /// Gives the listener's ClientsPort, which both Start and the reconnect timer read, falling
        /// back to 47281.
        /// </summary>
        private ConfigurationManager serviceConfigurationManager = new ConfigurationManager(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVOLIA CRM Integration"), "BRIVOLIA Outbound Call Listener.ini");
        private SugarCrmPluginConfigurationControl sugarCrmPluginConfigurationControl = new SugarCrmPluginConfigurationControl();
        private TcpClient tcpClient;
        /// <summary>
        /// Guards tcpClient, reconnectTimer, isStarted, the session and the cached settings.
        /// Because C# locks are reentrant, the public methods can call Start, and Start can call
        /// Stop and ReloadConfiguration, while this lock is already held.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// server, port, userName and password cache the last settings that were loaded.
        /// ReloadConfiguration compares against them to decide whether to log in again, and Stop
        /// resets them to these defaults.
        /// </summary>
        private string server = String.Empty;
        private int port = 80;
        private string userName = String.Empty;
        private string password = String.Empty;
        private SugarCrmSession session = new SugarCrmSession();
        /// <summary>
        /// MinValue makes the first VerifyPluginState call run the connectivity test.
        /// </summary>
        private DateTime lastConnectivityTestDt = DateTime.MinValue;
        /// <summary>
        /// Non-null only while reconnect attempts are pending, so null also means that no retry is
        /// scheduled.
        /// </summary>
        private System.Threading.Timer reconnectTimer;
        private bool isStarted = false;
        #endregion

        #region Constructor
        public SugarCrmPlugin()
        {
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Gets text forwarded by the listener and acts only on the GET request line, ignoring
        /// header lines. Every failure, including lookup errors from the session, is caught below,
        /// logged and shown to the user, so nothing propagates back into TcpClient.
        /// </summary>
        private void tcpClient_OnDataArrival(string data)
        {
            bool isGet = false, isFavicon = false;
            try
            {
                // RemoveEmptyEntries drops the blank line that ends the headers. Lines are split
                // only on Environment.NewLine.
                string[] rawLines = data.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string rawLine in rawLines)
                {
                    // First line looks something like : GET /?type=account&id=298f6f37-7298-7840-8f74-469760de7210&phone_type=office HTTP/1.1\r
                    if (rawLine.StartsWith("GET"))
                    {
                        // A well-formed request line such as "GET /path HTTP/1.1" splits into
                        // exactly three parts. An extra space changes the count, and the request
                        // is then rejected as invalid.
                        string[] heading = rawLine.Split(' ');

                        if (heading.Length == 3)
                        {
                            string requestTarget = heading[1];

                            // Browsers also request the favicon. Flagging it stops the final check
                            // from reporting it as an error.
                            if (requestTarget == "/favicon.ico")
                                isFavicon = true;
                            else
                            {
                                // Example: "/?type=account&id=X&phone_type=office" splits into
                                // "/", "type=account", "id=X" and "phone_type=office", which is
                                // four entries. The leading "/" matches no prefix, and the
                                // parameters may come in any order. A missing or extra parameter
                                // changes the count and is reported as an invalid format.
                                string[] getParams = requestTarget.Split('&', '?');

                                if (getParams.Length == 4)
                                {
                                    string phoneType = string.Empty, entityType = string.Empty, contactId = string.Empty;

                                    foreach (string getParam in getParams)
                                    {
                                        // The length checks leave a value empty when it has
                                        // nothing after "=". An empty type then falls to the
                                        // default case. Only the id is URL-unescaped.
                                        if (getParam.StartsWith("type=") && getParam.Length > 5)
                                            entityType = getParam.Substring(5);
                                        else if (getParam.StartsWith("phone_type=") && getParam.Length > 11)
                                            phoneType = getParam.Substring(11);
                                        else if (getParam.StartsWith("id=") && getParam.Length > 3)
                                            contactId = Uri.UnescapeDataString(getParam.Substring(3));
                                    }

                                    if (OnOutboundCallRequest != null)
                                    {
                                        Contact contact = null;

                                        // Any type other than account, contact or lead throws, and
                                        // the handler below reports it.
                                        switch (entityType)
                                        {
                                            case "account":
                                                contact = session.GetContactInformationByAccountId(phoneType, contactId);
                                                break;
                                            case "contact":
                                                contact = session.GetContactInformationByContactId(phoneType, contactId);
                                                break;
                                            case "lead":
                                                contact = session.GetContactInformationByLeadId(phoneType, contactId);
                                                break;
                                            default:
                                                throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.InvalidEntityType"), entityType));
                                        }

                                        // A missing contact and an empty number both stop the
                                        // request, so the event only fires with a non-empty
                                        // number.
                                        if (contact == null)
                                            throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.ContactNotFound"), entityType));

                                        if (string.IsNullOrEmpty(contact.Phone.Number))
                                            throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.DestinationIsEmpty"));

                                        LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", "Requesting outbound call to destination: " + contact.Phone.Number);
                                        OnOutboundCallRequest(this, contact);

                                        // Set only after the event has been raised, so a request
                                        // that fails earlier still counts as not handled.
                                        isGet = true;
                                    }
                                }
                                else
                                    throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.InvalidRequestFormat") + "\n\n" + data);
                            }
                        }
                        else
                            throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.InvalidRequestFormat") + "\n\n" + data);
                    }
                }

                // Reached without an exception when no line started with GET, or when a valid GET
                // found no subscriber.
                if (!isGet && !isFavicon)
                    throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.RequestShouldBeGet") + "\n\n" + data);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.ProcessingOutboundCall"), ErrorHelper.GetErrorDescription(ex));
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", errorMessage);
                // MessageBox.Show blocks this handler until the user closes the box.
                System.Windows.Forms.MessageBox.Show(errorMessage, "BRIVOLIA SugarCRM plug-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
                }

        /// <summary>
        /// Raised by TcpClient when the connection drops. The null check keeps at most one retry
        /// timer alive.
        /// </summary>
        private void tcpClient_OnDisconnect()
        {
            lock (lockObj)
            {
                // The first retry comes 10 seconds after the disconnect, then every 10 seconds until
                // a connect succeeds or Stop disposes the timer. A stopped plug-in does not retry.
                if (isStarted && reconnectTimer == null)
                    reconnectTimer = new System.Threading.Timer(connectTimerCallback, null, 10000, 10000);
            }
        }

        /// <summary>
        /// Runs on a thread pool thread under lockObj, so it cannot overlap Start or Stop. Stop
        /// clears tcpClient and reconnectTimer together under the same lock, so passing the guard
        /// below means tcpClient is still set. It reconnects the same client, whose handlers are
        /// still attached.
        /// </summary>
        private void connectTimerCallback(object state)
        {
            lock (lockObj)
            {
                // A tick that was already due when the timer was disposed does nothing.
                if (reconnectTimer == null)
                    return;
                try
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", "BRIVOLIA Outbound Call Listener is disconnected, trying to re-connect.");

                    // A non-numeric ClientsPort makes Convert.ToInt32 throw. The error is logged
                    // below and tried again on the next tick.
                    tcpClient.Connect(new IPEndPoint(IPAddress.Loopback, Convert.ToInt32(serviceConfigurationManager.GetValue("BRIVOLIA Outbound Call Listener", "ClientsPort", "47281"))));

                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", "BRIVOLIA Outbound Call Listener successfully re-connected.");
                    // The timer is disposed only on success. A failed attempt leaves it running
                    // for the next tick.
                    reconnectTimer.Dispose();
                    reconnectTimer = null;
                }
                catch (Exception ex)
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", "BRIVOLIA Outbound Call Listener could not be re-connected: " + ErrorHelper.GetErrorDescription(ex));
                }
            }
        }
        #endregion

        #region IPlugin Members
        /// <summary>
        /// Because Stop runs first, calling Start on a running plug-in gives a new connection and a
        /// new login. Stop also clears tcpClient, so the block below always runs, and the cleared
        /// settings make ReloadConfiguration log in. If any step throws, isStarted stays false, so
        /// the next public call tries Start again. Errors are rethrown wrapped in an
        /// ApplicationException.
        /// </summary>
        public void Start()
        {
            try
            {
                lock (lockObj)
                {
                    Stop();

                    if (tcpClient == null)
                    {
                        // Load configuration data
                        ReloadConfiguration();

                        // Initialize the client
                        tcpClient = new TcpClient();
                        tcpClient.OnDataArrival += new TcpClient.DataArrivalHandler(tcpClient_OnDataArrival);
                        tcpClient.OnDisconnect += new TcpClient.DisconnectHandler(tcpClient_OnDisconnect);
                        // Handlers are attached before connecting, so data or a disconnect that
                        // arrives right away is not missed.
                        tcpClient.Connect(new IPEndPoint(IPAddress.Loopback, Convert.ToInt32(serviceConfigurationManager.GetValue("BRIVOLIA Outbound Call Listener", "ClientsPort", "47281"))));
                                }

                    isStarted = true;
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmPlugin.Error.Starting"), ErrorHelper.GetErrorDescription(ex)));
            }
        }

        /// <summary>
        /// Setting isStarted to false first stops a disconnect raised during teardown from
        /// scheduling a retry. Removing a newly created delegate works because delegates compare
        /// equal by target and method.
        /// </summary>
        public void Stop()
        {
            lock (lockObj)
            {
                isStarted = false;

                if (tcpClient != null)
                { 
                    tcpClient.OnDataArrival -= new TcpClient.DataArrivalHandler(tcpClient_OnDataArrival);
                    tcpClient.OnDisconnect -= new TcpClient.DisconnectHandler(tcpClient_OnDisconnect);
                    tcpClient.Dispose();

                    tcpClient = null;
                }

                if (reconnectTimer != null)
                {
                    reconnectTimer.Dispose();
                    reconnectTimer = null;
                }

                // Only an active session is logged out.
                if (session.IsActive)
                    session.Logout();

                // Resetting the cache makes the next ReloadConfiguration see a change, unless the
                // stored settings match these defaults.
                server = String.Empty;
                port = 80;
                userName = String.Empty;
                password = String.Empty;
            }
        }

        public string GetName()
        {
            return ("SugarCRM");
        }

        public Icon GetIcon()
        {
            return Resources.SugarCRM;
        }

        public PluginConfigurationControl GetConfigurationControl()
        {
            // Returns the same control instance on every call.
            return (sugarCrmPluginConfigurationControl);
        }

        /// <summary>
        /// Logs in again only when the URL, timeout, user name or password differ from the cached
        /// values. Otherwise the current session is kept. The password is read through
        /// GetCryptedValue.
        /// </summary>
        public void ReloadConfiguration()
        {
            lock (lockObj)
            {
                // The session logs in to the URL and with the timeout (seconds) that the
                // configuration control saves.
                string newServer = configurationManager.GetValue("SugarCRM Plug-in", "SugarCrmUrl", "");
                // Int32.TryParse sets newPort to 0 when parsing fails, so a non-numeric timeout
                // yields 0 rather than 20.
                int newPort = 20; Int32.TryParse(configurationManager.GetValue("SugarCRM Plug-in", "ConnectionTimeout", "20"), out newPort);
                string newUserName = configurationManager.GetValue("SugarCRM Plug-in", "UserName", "");
                string newPassword = configurationManager.GetCryptedValue("SugarCRM Plug-in", "Password", "");

                if (server != newServer || port != newPort || userName != newUserName || password != newPassword)
                {
                    server = newServer;
                    port = newPort;
                    userName = newUserName;
                    password = newPassword;

                    if (session.IsActive)
                        session.Logout();
                    session.Login(server, port, userName, password);
                }
            }
        }

        public bool HasToStoreCallInformation
        {
            // A missing key reads as true. Any stored value other than exactly "True" reads as
            // false.
            get { return (configurationManager.GetValue("SugarCRM Plug-in", "StoreCallInformation", "True") == "True"); }
            set { configurationManager.SetValue("SugarCRM Plug-in", "StoreCallInformation", (value ? "True" : "False")); }
        }

        /// <summary>
        /// This method and the four after it follow the same steps under the lock: start if
        /// stopped, log in if the session is inactive, then delegate to the session. This
        /// serializes them with each other and with Start and Stop.
        /// </summary>
        public Contact GetContactInformation(string contactNumber)
        {
            lock (lockObj)
            {
                if (!isStarted)
                    Start();

                // Logs in with the cached settings, which are empty strings when the configuration
                // has no values.
                if (!session.IsActive)
                    session.Login(server, port, userName, password);

                return session.GetContactInformation(contactNumber, false);
            }
        }

        public void ShowContactRecord(Contact contact)
        {
            lock (lockObj)
            {
                if (!isStarted)
                    Start();

                if (!session.IsActive)
                    session.Login(server, port, userName, password);

                session.ShowContactRecord(contact);
            }
            }
            
        public void CreateContactRecord(Contact contact)
        {
            lock (lockObj)
            {
                if (!isStarted)
                    Start();

                if (!session.IsActive)
                    session.Login(server, port, userName, password);

                session.CreateContactRecord(contact);
            }
        }

        public void StoreCallInformation(CallInformation callInformation)
        {
            lock (lockObj)
            {
                if (!isStarted)
                    Start();

                if (!session.IsActive)
                    session.Login(server, port, userName, password);

                session.StoreCallInformation(callInformation);
            }
        }

        /// <summary>
        /// Runs ConnectivityTest at most once every 10 minutes. For example, a call 5 minutes after
        /// the last test skips it, and a call 11 minutes after runs it. The timestamp is updated
        /// before the test, so a test that throws is not repeated until the next interval, and its
        /// exception reaches the caller.
        /// </summary>
        public void VerifyPluginState()
        {
            lock (lockObj)
            {
                if (!isStarted)
                    Start();

                if (!session.IsActive)
                    session.Login(server, port, userName, password);

                TimeSpan ts = (DateTime.Now - lastConnectivityTestDt);

                if (ts.TotalMinutes > 10)
                {
                    lastConnectivityTestDt = DateTime.Now;
                    session.ConnectivityTest();
                }
            }
        }

        public string GetAdditionalWorkingStatusInformation()
        {
            // Always empty.
            return (String.Empty);
        }
        #endregion
    }
}
