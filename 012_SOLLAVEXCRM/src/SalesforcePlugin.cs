/*
 * Connects the CRM integration to Salesforce and turns outbound call requests from a local
 * listener into contact lookups. Start reads the credentials, logs the SalesforceSession in, and
 * opens a TCP connection on loopback to the listener's ClientsPort. Each GET request that arrives
 * is parsed into a destination number and optional record ids, resolved to a Contact through the
 * session, and passed on by raising OnOutboundCallRequest. The public lookup, record and status
 * methods each start the plug-in and log in again on demand before calling the session. The
 * session, credentials, TCP client, reconnect timer and isStarted flag are changed under lockObj,
 * and a dropped listener connection starts a 10-second reconnect timer that Stop disposes.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;


namespace SOLLAVEX.CRM
{
    public class SalesforcePlugin : IPlugin
    {
        #region Public events

        /// <summary>
        /// Raised once for each well-formed GET request that has a destination, with the Contact
        /// found in Salesforce or, when none is found or the lookup fails, a Contact built from the
        /// destination alone.
        /// </summary>
        public event OutboundCallRequestHandler OnOutboundCallRequest;

        #endregion

        #region Private members

        #region Configuration

        /// <summary>
        /// Plug-in settings file, opened by a bare file name; its "Salesforce Plug-in" section
        /// holds the user name, the encrypted password, the security token and the two True/False
        /// flags read below.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        /// <summary>
        /// Listener settings kept under the common application data folder: ClientsPort is where
        /// this plug-in connects, and RequestsPort is handed to CreateCustomFields.
        /// </summary>
        private ConfigurationManager serviceConfigurationManager = new ConfigurationManager(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVOLIA CRM Integration"), "BRIVOLIA Outbound Call Listener.ini");

        #endregion

        #region GUI

        private SalesforcePluginConfigurationControl salesforcePluginConfigurationControl = new SalesforcePluginConfigurationControl();

        #endregion

        #region Connection properties

        private TcpClient tcpClient = null;    // used to listen for OutboundCallRequests

        #endregion

        /// <summary>
        /// Monitor locks are re-entrant, so Start can call Stop, and the public methods can call
        /// Start, while the lock is already held on the same thread.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Cached credentials that ReloadConfiguration compares against the file to decide whether
        /// to log in again; Stop resets them to empty.
        /// </summary>
        private string userName = String.Empty;
        private string password = String.Empty;
        private string securityToken = String.Empty;
        private SalesforceSession session = new SalesforceSession();
        /// <summary>
        /// MinValue makes the first VerifyPluginState call always run the connectivity test.
        /// </summary>
        private DateTime lastConnectivityTestDt = DateTime.MinValue;

        /// <summary>
        /// Non-null only while reconnect attempts are pending, between a disconnect and a
        /// successful reconnect or Stop.
        /// </summary>
        private System.Threading.Timer reconnectTimer = null;
        private bool isStarted = false; // true if plugin is in a working state (after start, before stop)

        #endregion

        #region IPlugin implementation

        #region Public methods

        #region Start/Stop plug-in

        /// <summary>
        /// Restarts from a clean state by stopping first, then reloads the configuration, logs in
        /// and connects. Any failure, including a login error or a non-numeric port, is rethrown as
        /// an ApplicationException carrying a localized message.
        /// </summary>
        public void Start()
        {
            try
            {
                lock (lockObj)
                {
                    // disconnect if it's the case
                    this.Stop();

                    if (tcpClient == null)
                    {
                        // load configuration
                        this.ReloadConfiguration();

                        // set up TCP connection to listen for requests                        
                        tcpClient = new TcpClient();
                        tcpClient.OnDataArrival += new TcpClient.DataArrivalHandler(tcpClient_OnDataArrival);
                        tcpClient.OnDisconnect += new TcpClient.DisconnectHandler(tcpClient_OnDisconnect);
                        // Falls back to port 47281 when ClientsPort is missing; Convert.ToInt32
                        // throws on text that is not a number.
                        tcpClient.Connect(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, Convert.ToInt32(serviceConfigurationManager.GetValue("BRIVOLIA Outbound Call Listener", "ClientsPort", "47281"))));
                    }

                    // Set only after Connect succeeds, so if any step above throws, isStarted
                    // stays false and the next public call tries Start again.
                    this.isStarted = true;
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException(String.Format(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePlugin.Error.Starting"), ErrorHelper.GetErrorDescription(ex)));
            }
        }

        /// <summary>
        /// Clears isStarted before disposing anything, so a disconnect handled while stopping sees
        /// a stopped plug-in and schedules no reconnect.
        /// </summary>
        public void Stop()
        {
            lock (lockObj)
            {
                this.isStarted = false;

                if (tcpClient != null)
                {
                    // Handlers are detached before Dispose so the client's teardown is not
                    // reported back to this object.
                    tcpClient.OnDataArrival -= new TcpClient.DataArrivalHandler(tcpClient_OnDataArrival);
                    tcpClient.OnDisconnect -= new TcpClient.DisconnectHandler(tcpClient_OnDisconnect);
                    tcpClient.Dispose();
                    tcpClient = null;
                }

                if (this.reconnectTimer != null)
                {
                    this.reconnectTimer.Dispose();
                    this.reconnectTimer = null;
                }

                if (this.session.IsActive)
                {
                    this.session.Logout();
                }

                // With the cache emptied, the next ReloadConfiguration sees changed credentials
                // and logs in again, unless the stored values are themselves empty.
                this.userName = String.Empty;
                this.password = String.Empty;
                this.securityToken = String.Empty;
            }
        }

    #endregion

        public String GetName()
        {
            return "Salesforce";
        }

        public Icon GetIcon()
        {
            return Properties.Resources.Salesforce;
        }

        public PluginConfigurationControl GetConfigurationControl()
        {
            return this.salesforcePluginConfigurationControl;
        }

        /// <summary>
        /// Logs in only when the user name, password or token differs from the cached value. The
        /// custom-field step runs on every call while the flag reads exactly "True" (the default);
        /// "true" or any other text skips it.
        /// </summary>
        public void ReloadConfiguration()
        {
            lock (this.lockObj)
            {
                String userName = configurationManager.GetValue("Salesforce Plug-in", "UserName", "");
                String password = configurationManager.GetCryptedValue("Salesforce Plug-in", "Password", "");
                String securityToken = configurationManager.GetValue("Salesforce Plug-in", "SecurityToken", "");

                if ((this.userName != userName) || (this.password != password) || (this.securityToken != securityToken))
                {
                    this.userName = userName;
                    this.password = password;
                    this.securityToken = securityToken;

                    this.session.Login(this.userName, this.password, this.securityToken);
                }

                // check if has to create custom fields
                bool hasToCreateCustomFields = configurationManager.GetValue("Salesforce Plug-in", "HasToCreateCustomFields", "True") == "True";
                if (hasToCreateCustomFields)
                {
                    // RequestsPort defaults to 47280 when it is not configured.
                    this.session.CreateCustomFields(Convert.ToInt32(serviceConfigurationManager.GetValue("BRIVOLIA Outbound Call Listener", "RequestsPort", "47280")));
                }
            }
        }

        #region Salesforce

        /// <summary>
        /// Read from and written to the settings file on each access, outside lockObj; any stored
        /// text other than "True" reads as false.
        /// </summary>
        public bool HasToStoreCallInformation
        {
            get
            {
                return configurationManager.GetValue("Salesforce Plug-in", "StoreCallInformation", "True") == "True";
            }

            set
            {
                configurationManager.SetValue("Salesforce Plug-in", "StoreCallInformation", value ? "True" : "False");
            }
        }

        /// <summary>
        /// Starts the plug-in if it is stopped and logs in again if the session has lapsed, then
        /// delegates to the session. The same sequence is used by ShowContactRecord,
        /// CreateContactRecord, StoreCallInformation and VerifyPluginState.
        /// </summary>
        public Contact GetContactInformation(String contactNumber)
        {
            Contact contact = null;

            lock (lockObj)
            {
                if (!this.isStarted)
                {
                    this.Start();
                }

                // Check if logged in salesforce
                if (!this.session.IsActive)
                {
                    this.session.Login(this.userName, this.password, this.securityToken);
                }

                contact = this.session.GetContactInformation(contactNumber, false);
            }

            return contact;
        }

        public void ShowContactRecord(Contact contact)
        {
            lock (lockObj)
            {
                if (!this.isStarted)
                {
                    this.Start();
                }

                // Check if logged in salesforce
                if (!this.session.IsActive)
                {
                    this.session.Login(this.userName, this.password, this.securityToken);
                }

                this.session.ShowContactRecord(contact);
            }
        }

        public void CreateContactRecord(Contact contact)
        {
            lock (lockObj)
            {
                if (!this.isStarted)
                {
                    this.Start();
                }

                // Check if logged in salesforce
                if (!this.session.IsActive)
                {
                    this.session.Login(this.userName, this.password, this.securityToken);
                }

                this.session.CreateContactRecord(contact);
            }
        }

        public void StoreCallInformation(CallInformation callInformation)
        {
            lock (lockObj)
            {
                if (!this.isStarted)
                {
                    this.Start();
                }

                // Check if logged in salesforce
                if (!this.session.IsActive)
                {
                    this.session.Login(this.userName, this.password, this.securityToken);
                }

                this.session.StoreCallInformation(callInformation);
            }
        }

        #endregion

        #region Status

        /// <summary>
        /// Makes sure the plug-in is started and logged in, then tests connectivity at most once
        /// every 30 minutes. Example: after a test at 10:00, a call at 10:20 skips it and a call at
        /// 10:31 runs it.
        /// </summary>
        public void VerifyPluginState()
        {
            lock (lockObj)
            {
                if (!this.isStarted)
                {
                    this.Start();
                }

                // Check if logged in salesforce
                if (!this.session.IsActive)
                {
                    this.session.Login(this.userName, this.password, this.securityToken);
                }

                // connectivity test
                TimeSpan ts = DateTime.Now - lastConnectivityTestDt;
                if (ts.TotalMinutes > 30)
                {
                    // The timestamp is stored before the test, so a failing test still waits
                    // another 30 minutes before it runs again.
                    this.lastConnectivityTestDt = DateTime.Now;
                    this.session.ConnectivityTest();
                }
            }
        }

        public string GetAdditionalWorkingStatusInformation()
        {
            return string.Empty;
        }

        #endregion

        #endregion

        #endregion

        #region Private methods

        #region Address retrieving

        /// <summary>
        /// Handles the OnDataArrival event raised when a request is received from the outbound call listener.
        /// </summary>
        /// <param name="data">The received request data.</param>
        private void tcpClient_OnDataArrival(string data)
        {
            // Every exception raised while parsing or handling a request, including the format
            // errors thrown below, is logged to Salesforce.log and shown in a message box; none
            // reaches the TcpClient.
            try
            {
                bool requestProcessed = false;
                bool requestIgnored = false;

                // Data may hold a full HTTP request; it is split into lines, and only lines
                // starting with "GET" are handled, so header lines are skipped.
                String[] szRequests = data.Split(new String[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String szRequest in szRequests)
                {
                    if (szRequest.StartsWith("GET"))
                    {
                        string[] requestParts = szRequest.Split(' ');
                        // A request line such as "GET /call?... HTTP/1.1" splits into exactly
                        // three parts; any other count is rejected as an invalid format.
                        if (requestParts.Length == 3)
                        {
                            String szUrl = requestParts[1];
                            if (szUrl == "/favicon.ico")
                            {
                                // Ignore this requests, it's a request that Internet Explorer does
                                requestIgnored = true;
                            }
                            else
                            {
                                // Splitting on both '?' and '&' must give exactly four pieces, the
                                // path plus three parameters. Example:
                                // "/call?UserAccount=a&Destination=555%201234&LeadId=00Q1" gives
                                // "/call", "UserAccount=a", "Destination=555%201234" and
                                // "LeadId=00Q1"; two or four parameters fail.
                                String[] szParameters = szUrl.Split('&', '?');
                                if (szParameters.Length == 4)
                                {
                                    String userAccount = String.Empty;
                                    String destination = String.Empty;
                                    String leadId = String.Empty;
                                    String contactId = String.Empty;
                                    String accountId = String.Empty;

                                    foreach (String szParameter in szParameters)
                                    {
                                        // Each prefix length, such as 12 for "UserAccount=", is
                                        // checked so that an empty value is ignored; only "%20" is
                                        // decoded, and other escapes are kept as they are.
                                        if (szParameter.StartsWith("UserAccount=") && (szParameter.Length > 12))
                                        {
                                            userAccount = szParameter.Substring(12).Replace("%20", " ");
                                        }
                                        else if (szParameter.StartsWith("Destination=") && (szParameter.Length > 12))
                                        {
                                            destination = szParameter.Substring(12).Replace("%20", " ");
                                        }
                                        else if (szParameter.StartsWith("LeadId=") && (szParameter.Length > 7))
                                        {
                                            leadId = szParameter.Substring(7).Replace("%20", " ");
                                        }
                                        else if (szParameter.StartsWith("ContactId=") && (szParameter.Length > 10))
                                        {
                                            contactId = szParameter.Substring(10).Replace("%20", " ");
                                        }
                                        else if (szParameter.StartsWith("AccountId=") && (szParameter.Length > 10))
                                        {
                                            accountId = szParameter.Substring(10).Replace("%20", " ");
                                        }
                                    }

                                    // With no subscriber the request is never marked processed, so
                                    // the check after the loop reports it as an error.
                                    if (this.OnOutboundCallRequest != null)
                                    {
                                        // Thrown outside the inner try, so an empty destination
                                        // goes to the outer handler and no event is raised.
                                        if (String.IsNullOrEmpty(destination))
                                        {
                                            throw new ApplicationException(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePlugin.Error.DestinationIsEmpty"));
                                        }

                                        try
                                        {
                                            Contact contact = null;
                                            // Under lockObj, as every other use of the session.
                                            lock (lockObj)
                                            {
                                                // Lookup order is LeadId, then ContactId, then
                                                // AccountId; if the chosen lookup returns null, or
                                                // no id was given, the contact is searched by the
                                                // destination number.
                                                if (!String.IsNullOrEmpty(leadId))
                                                {
                                                    contact = session.GetContactInformationByLeadId(destination, leadId);
                                                }
                                                else if (!String.IsNullOrEmpty(contactId))
                                                {
                                                    contact = session.GetContactInformationByContactId(destination, contactId);
                                                }
                                                else if (!String.IsNullOrEmpty(accountId))
                                                {
                                                    contact = session.GetContactInformationByAccountId(destination, accountId);
                                                }

                                                if (contact == null)
                                                {
                                                    contact = session.GetContactInformation(destination, false);
                                                }
                                            }

                                            LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Requesting outbound call to destination '" + destination + "' - Contact details " + ((contact == null) ? "not " : string.Empty) + "found in Salesforce");

                                            // get the contact from salesforce using this destination number. Note that not found in salesforce is a valid scenario
                                            this.OnOutboundCallRequest(this, ((contact != null) ? contact : new Contact(destination)));
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed lookup is logged, and the call request
                                            // still goes out with a contact holding only the
                                            // destination.
                                            LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Could not find contact for destination '" + destination + "': " + ErrorHelper.GetErrorDescription(ex));

                                            this.OnOutboundCallRequest(this, new Contact(destination));
                                        }

                                        requestProcessed = true;
                                    }
                                }
                                else
                                {
                                    throw new ApplicationException(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePlugin.Error.InvalidRequestFormat") + "\n\n" + data);
                                }
                            }
                        }
                        else
                        {
                            throw new ApplicationException(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePlugin.Error.InvalidRequestFormat") + "\n\n" + data);
                        }
                    }
                }

                // A batch with no handled and no ignored GET line is reported with the raw data
                // appended.
                if (!requestProcessed && !requestIgnored)
                {
                    throw new ApplicationException(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePlugin.Error.RequestShouldBeGet") + "\n\n" + data);
                }
            }
            catch (Exception ex)
            {
                // Only the exception's message is put into the localized text shown to the user.
                String errorDescription = String.Format(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforcePlugin.Error.ProcessingOutboundCall"), ex.Message);
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", errorDescription);
                MessageBox.Show(errorDescription, "BRIVOLIA Salesforce plug-in", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // handles the disconnection of the _tcpClient and tries to reconnect
        private void tcpClient_OnDisconnect()
        {
            lock (lockObj)
            {
                // The first reconnect attempt comes 10 seconds after the drop, and later attempts
                // follow every 10 seconds until one succeeds or Stop disposes the timer. A stopped
                // plug-in does not reconnect.
                if (this.isStarted && this.reconnectTimer == null)
                    this.reconnectTimer = new System.Threading.Timer(new TimerCallback(connectTimerCallback), null, 10000, 10000);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread on each timer tick and reconnects the same TcpClient to the
        /// current ClientsPort. On success the timer is disposed and cleared; on failure the error
        /// is logged and the next tick 10 seconds later tries again.
        /// </summary>
        private void connectTimerCallback(object state)
        {
            lock (lockObj)
            {
                // A tick that was already due when the timer was disposed does nothing.
                if (this.reconnectTimer == null)
                    return;
                try
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "BRIVOLIA Outbound Call Listener is disconnected, trying to re-connect.");
                    tcpClient.Connect(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, Convert.ToInt32(serviceConfigurationManager.GetValue("BRIVOLIA Outbound Call Listener", "ClientsPort", "47281"))));
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "BRIVOLIA Outbound Call Listener successfully re-connected.");
                    this.reconnectTimer.Dispose();
                    this.reconnectTimer = null;
                }
                catch (Exception ex)
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "BRIVOLIA Outbound Call Listener could not be re-connected: " + ErrorHelper.GetErrorDescription(ex));
                }
            }
        }

        #endregion

        #endregion
    }
}
