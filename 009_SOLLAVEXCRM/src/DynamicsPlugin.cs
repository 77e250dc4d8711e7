/*
 * Connects to the local Outbound Call Listener over TCP, turns the click-to-dial GET requests it
 * forwards into Contact records looked up in Dynamics CRM, and raises OnOutboundCallRequest for
 * each one; it also serves the host's lookups, record display, record creation and call logging
 * through one DynamicsSession. Start stops, reloads the nine settings, logs in and connects. A
 * disconnect while started arms a 10-second reconnect timer, which Stop disposes. The contact,
 * record, call and state operations take lockObj, start the plug-in when it is stopped and log in
 * again when the session is inactive, so callers need no set-up order.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Drawing;
using System.Windows.Forms;
using SOLLAVEX.CRM.Properties;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// The Microsoft Dynamics CRM 4.0 plug-in, shaped like the SugarCRM one: it starts on demand,
    /// logs in through its session, and dials the records that click-to-dial links name through
    /// the Outbound Call Listener.
    /// </summary>
    public class DynamicsPlugin : IPlugin
    {
        #region IPlugin facility
        /// <summary>
        /// Raised from tcpClient_OnDataArrival with this plug-in as sender and the contact whose
        /// number is to be dialled; with no subscriber, requests are not looked up at all.
        /// </summary>
        public event OutboundCallRequestHandler OnOutboundCallRequest;
        #endregion

        #region Private
        /// <summary>
        /// The plug-in's own settings file, read by ReloadConfiguration and
        /// HasToStoreCallInformation; the configuration control opens the same file name.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        /// <summary>
        /// The listener's settings under the common application data folder; only its ClientsPort,
        /// default 47281, is read, on each connect and reconnect attempt.
        /// </summary>
        private ConfigurationManager serviceConfigurationManager = new ConfigurationManager(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVOLIA CRM Integration"), "BRIVOLIA Outbound Call Listener.ini");
        private DynamicsPluginConfigurationControl dynamicsPluginConfigurationControl = new DynamicsPluginConfigurationControl();
        private TcpClient tcpClient;
        /// <summary>
        /// Serializes Start, Stop, reconnects and the session operations; C# locks are reentrant,
        /// so Start may call Stop and ReloadConfiguration while holding it.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// The nine values in ReloadConfiguration's key order, which login reads by index; empty
        /// after construction and after Stop, so the next reload always counts as a change.
        /// </summary>
        private string[] settings = new string[0];
        private DynamicsSession session = new DynamicsSession();
        /// <summary>
        /// MinValue makes the first VerifyPluginState run a connectivity test.
        /// </summary>
        private DateTime lastConnectivityTestDt = DateTime.MinValue;
        /// <summary>
        /// Set only by the disconnect handler and cleared on a successful reconnect or by Stop;
        /// each of these checks it under lockObj.
        /// </summary>
        private System.Threading.Timer reconnectTimer;
        /// <summary>
        /// Set only at the end of a successful Start and cleared first by Stop; the disconnect
        /// handler arms a retry only while it is true.
        /// </summary>
        private bool isStarted = false;
        #endregion

        #region Constructor
        public DynamicsPlugin()
        {
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Handles one chunk of data from the listener: only lines starting with GET are parsed and
        /// header lines are skipped. Every error, including an unknown entity or a record without a
        /// number, is logged and shown in a modal error box instead of being thrown back to the
        /// client.
        /// </summary>
        private void tcpClient_OnDataArrival(string data)
        {
            bool isGet = false, isFavicon = false;
            try
            {
                string[] rawLines = data.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string rawLine in rawLines)
                {
                    // First line looks something like : GET /?type=account&id=298f6f37-7298-7840-8f74-469760de7210&phone_type=office HTTP/1.1\r
                    if (rawLine.StartsWith("GET"))
                    {
                        string[] heading = rawLine.Split(' ');

                        if (heading.Length == 3)
                        {
                            string requestTarget = heading[1];

                            if (requestTarget == "/favicon.ico")
                                isFavicon = true;
                            else
                            {
                                // Splitting on both separators gives four parts for a well-formed
                                // target: "/?type=account&id=X&phone_type=office" yields "/",
                                // "type=account", "id=X" and "phone_type=office". A missing or
                                // extra parameter changes the count and is rejected as an invalid
                                // format.
                                string[] getParams = requestTarget.Split('&', '?');

                                if (getParams.Length == 4)
                                {
                                    string phoneType = string.Empty, entityType = string.Empty, contactId = string.Empty;

                                    foreach (string getParam in getParams)
                                    {
                                        // Parameters may come in any order. A name with an empty
                                        // value, such as "type=", leaves its variable empty, and
                                        // an empty entity type then fails in the switch. Only the
                                        // id is percent-decoded.
                                        if (getParam.StartsWith("type=") && getParam.Length > 5)
                                            entityType = getParam.Substring(5);
                                        else if (getParam.StartsWith("phone_type=") && getParam.Length > 11)
                                            phoneType = getParam.Substring(11);
                                        else if (getParam.StartsWith("id=") && getParam.Length > 3)
                                            contactId = Uri.UnescapeDataString(getParam.Substring(3));
                                    }

                                    // Without a subscriber nothing is looked up and isGet stays
                                    // false, so the check after the loop reports the request as
                                    // not a GET.
                                    if (OnOutboundCallRequest != null)
                                    {
                                        Contact contact = null;

                                        // Each entity has its own lookup by id; any type other
                                        // than account, contact or lead is an error.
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
                                                throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.InvalidEntityType"), entityType));
                                        }

                                        if (contact == null)
                                            throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.ContactNotFound"), entityType));

                                        // A record whose returned number is empty is reported
                                        // instead of being dialled.
                                        if (string.IsNullOrEmpty(contact.Phone.Number))
                                            throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.DestinationIsEmpty"));

                                        LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Requesting outbound call to destination: " + contact.Phone.Number);
                                        OnOutboundCallRequest(this, contact);

                                        isGet = true;
                                    }
                                }
                                else
                                    throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.InvalidRequestFormat") + "\n\n" + data);
                            }
                        }
                        else
                            throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.InvalidRequestFormat") + "\n\n" + data);
                    }
                }

                // A request with no GET line at all ends here; a favicon request, which browsers
                // send alongside the link, is accepted silently.
                if (!isGet && !isFavicon)
                    throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.RequestShouldBeGet") + "\n\n" + data);
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.ProcessingOutboundCall"), ErrorHelper.GetErrorDescription(ex));
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", errorMessage);
                System.Windows.Forms.MessageBox.Show(errorMessage, "BRIVOLIA Microsoft Dynamics CRM plug-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A port that is not a number counts as 0; the flags are on only as "True".
        /// </summary>
        private void login()
        {
            int port = 80; Int32.TryParse(settings[2], out port);
            // The indices follow ReloadConfiguration's key order: 0 organization, 1 server, 2
            // port, 3 Internet-facing, 4 default credentials, 5 user name, 6 password, 7 domain, 8
            // secure connection.
            session.Login(settings[0], settings[1], port, settings[3] == "True", settings[4] == "True", settings[5], settings[6], settings[7], settings[8] == "True");
        }

        private void tcpClient_OnDisconnect()
        {
            // Taken so that arming the timer cannot interleave with Stop disposing it.
            lock (lockObj)
            {
                // The first retry comes 10 seconds after the disconnect, then every 10 seconds until
                // a connect succeeds or Stop disposes the timer. A stopped plug-in does not retry.
                if (isStarted && reconnectTimer == null)
                    reconnectTimer = new System.Threading.Timer(connectTimerCallback, null, 10000, 10000);
            }
        }

        private void connectTimerCallback(object state)
        {
            lock (lockObj)
            {
                // A tick that was already due when the timer was disposed does nothing.
                if (reconnectTimer == null)
                    return;
                try
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "BRIVOLIA Outbound Call Listener is disconnected, trying to re-connect.");

                    // Reuses the same client, so its handlers stay attached; a failed connect or
                    // an unreadable port is logged and the timer tries again on its next tick.
                    tcpClient.Connect(new IPEndPoint(IPAddress.Loopback, Convert.ToInt32(serviceConfigurationManager.GetValue("BRIVOLIA Outbound Call Listener", "ClientsPort", "47281"))));

                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "BRIVOLIA Outbound Call Listener successfully re-connected.");
                    // Clearing the field after disposal lets a later disconnect arm a new timer.
                    reconnectTimer.Dispose();
                    reconnectTimer = null;
                }
                catch (Exception ex)
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "BRIVOLIA Outbound Call Listener could not be re-connected: " + ErrorHelper.GetErrorDescription(ex));
                }
            }
        }
        #endregion

        #region IPlugin Members
        /// <summary>
        /// Restarts from scratch, releasing any previous client, timer and login first. A failure
        /// anywhere, including the first connect, is rethrown as one localized ApplicationException
        /// and leaves isStarted false, so the next operation tries Start again.
        /// </summary>
        public void Start()
        {
            try
            {
                lock (lockObj)
                {
                    // Stop clears the client and the stored settings. The check below is
                    // therefore always true, and ReloadConfiguration, comparing against no
                    // settings, always logs in.
                    Stop();

                    if (tcpClient == null)
                    {
                        // Load configuration data
                        ReloadConfiguration();

                        // Initialize the client
                        tcpClient = new TcpClient();
                        // The handlers are attached before Connect so that they are in place for
                        // the first connection.
                        tcpClient.OnDataArrival += new TcpClient.DataArrivalHandler(tcpClient_OnDataArrival);
                        tcpClient.OnDisconnect += new TcpClient.DisconnectHandler(tcpClient_OnDisconnect);
                        tcpClient.Connect(new IPEndPoint(IPAddress.Loopback, Convert.ToInt32(serviceConfigurationManager.GetValue("BRIVOLIA Outbound Call Listener", "ClientsPort", "47281"))));
                    }

                    isStarted = true;
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.Starting"), ErrorHelper.GetErrorDescription(ex)));
            }
        }

        /// <summary>
        /// Clears isStarted first, so a disconnect handled after the lock is released does not arm
        /// a new timer. Removing a newly built delegate works because delegates compare equal by
        /// target and method.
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

                if (session.IsActive)
                    session.Logout();

                settings = new string[0];
            }
        }

        public string GetName()
        {
            return ("Microsoft Dynamics CRM 4.0");
        }

        public Icon GetIcon()
        {
            return Resources.DynamicsCrm;
        }

        public PluginConfigurationControl GetConfigurationControl()
        {
            return (dynamicsPluginConfigurationControl);
        }

        /// <summary>
        /// Logs in again only when a setting changed: organization, server, port, IFD, default
        /// credentials, user name, password, domain and secure connection.
        /// </summary>
        public void ReloadConfiguration()
        {
            // The password is read decrypted; Port defaults to "80" and every other key to empty.
            lock (lockObj)
            {
                string[] newSettings = new string[] { "Organization", "Server", "Port", "IsInternetFacing", "UseDefaultCredentials", "UserName", "Password", "Domain", "UseSecureConnection" }
                    .Select(key => key == "Password" ? configurationManager.GetCryptedValue("Microsoft Dynamics CRM4 Plug-in", key, "") : configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", key, key == "Port" ? "80" : "")).ToArray();

                // Values are compared one by one in key order, so a change to any of them, the
                // password included, logs out and in again. settings is replaced before login, so
                // if login throws, a reload with the same values does not retry it; the operations
                // below log in again while the session is inactive.
                if (!settings.SequenceEqual(newSettings))
                {
                    settings = newSettings;

                    if (session.IsActive)
                        session.Logout();
                    login();
                }
            }
        }

        public bool HasToStoreCallInformation
        {
            // On by default; any stored value other than "True" counts as off.
            get { return (configurationManager.GetValue("Microsoft Dynamics CRM4 Plug-in", "StoreCallInformation", "True") == "True"); }
            set { configurationManager.SetValue("Microsoft Dynamics CRM4 Plug-in", "StoreCallInformation", (value ? "True" : "False")); }
        }

        public Contact GetContactInformation(string contactNumber)
        {
            lock (lockObj)
            {
                // Starting on demand covers the first call after construction or Stop; the login
                // check covers a session left inactive by a failed login.
                if (!isStarted)
                    Start();

                if (!session.IsActive)
                    login();

                // false lets the session fall back to matching by the number's last digits when
                // the full number finds nothing.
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
                    login();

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
                    login();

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
                    login();

                session.StoreCallInformation(callInformation);
            }
        }

        public void VerifyPluginState()
        {
            lock (lockObj)
            {
                if (!isStarted)
                    Start();

                if (!session.IsActive)
                    login();

                // Tests at most once per 10 minutes: after a test at minute 0, calls up to minute
                // 10 skip it. The time is stored before the test, so a failing test is thrown to
                // the caller and is not repeated for another 10 minutes.
                TimeSpan ts = (DateTime.Now - lastConnectivityTestDt);

                if (ts.TotalMinutes > 10)
                {
                    lastConnectivityTestDt = DateTime.Now;
                    session.ConnectivityTest();
                }
            }
        }

        /// <summary>
        /// No extra status text is reported.
        /// </summary>
        public string GetAdditionalWorkingStatusInformation()
        {
            return (String.Empty);
        }
        #endregion
    }
}
