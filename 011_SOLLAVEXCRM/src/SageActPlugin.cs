/*
 * Plugin entry point that owns one CRM session and serializes all work on it through lockObj.
 * Start resets the cached login settings through Stop and then reloads them, so
 * ReloadConfiguration logs in again whenever the file's settings differ from those reset values.
 * Each record operation starts the plugin if needed, logs the session in if inactive, and then
 * delegates to the session. Because C# locks are reentrant, Start, Stop and ReloadConfiguration
 * can lock again while a caller already holds the lock.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.Remoting;

using SOLLAVEX.CRM.Properties;

namespace SOLLAVEX.CRM
{
    public class SageActPlugin : IPlugin
    {
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private SageActPluginConfigurationControl sageActPluginConfigurationControl = new SageActPluginConfigurationControl();

        private object lockObj = new Object();

        /// <summary>
        /// Set true only after ReloadConfiguration succeeds, so a failed start is retried on the
        /// next operation.
        /// </summary>
        private bool isStarted;
        private bool isLocalLogin = true;
        private string databaseServer = string.Empty;
        private string databaseName = string.Empty;
        private string xmlPADFile = string.Empty;
        private string userName = string.Empty;
        private string password = string.Empty;

        private SageActSession session = new SageActSession();
        /// <summary>
        /// MinValue makes the first VerifyPluginState call always run a connectivity test.
        /// </summary>
        private DateTime lastConnectivityTestDt = DateTime.MinValue;

        public event OutboundCallRequestHandler OnOutboundCallRequest;

        public SageActPlugin()
        {
        }
        public void Start()
        {
            try
            {
                lock (lockObj)
                {
                    // Clearing the flag first keeps it false if Stop or ReloadConfiguration
                    // throws. The exception is rethrown wrapped in a localized
                    // ApplicationException.
                    isStarted = false;
                    Stop();
                    ReloadConfiguration();
                    isStarted = true;
                }
            }
            catch (Exception e)
            {
                throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("SageAct Plugin", "SageActPlugin.Error.Starting"), ErrorHelper.GetErrorDescription(e)));
            }
        }
        public void Stop()
        {
            lock (lockObj)
            {
                if (session.IsActive)
                {
                    session.Logout();
                }
                // These reset values are what ReloadConfiguration compares with. If the file holds
                // exactly these values (local login, all fields empty), no login happens there,
                // and the record operations log in later because the session is inactive.
                isLocalLogin = true;
                databaseServer = string.Empty;
                databaseName = string.Empty;
                xmlPADFile = string.Empty;
                userName = string.Empty;
                password = string.Empty;
            }
        }
        public string GetName()
        {
            return "Sage ACT!";
        }
        public Icon GetIcon()
        {
            return Resources.SageAct;
        }
        public PluginConfigurationControl GetConfigurationControl()
        {
            return sageActPluginConfigurationControl;
        }
        public void ReloadConfiguration()
        {
            lock (lockObj)
            {
                // Only "T" counts as local login; any other value, including "F", selects a server
                // login.
                bool isLocalLogin = configurationManager.GetValue("SageAct Plug-in", "IsLocalLogin", "T") == "T";
                string databaseServer = configurationManager.GetValue("SageAct Plug-in", "DatabaseServer", "");
                string databaseName = configurationManager.GetValue("SageAct Plug-in", "DatabaseName", "");
                string xmlPADFile = configurationManager.GetValue("SageAct Plug-in", "XmlPADFile", "");
                string userName = configurationManager.GetValue("SageAct Plug-in", "UserName", "");
                string password = configurationManager.GetCryptedValue("SageAct Plug-in", "Password", "");

                // Logs in again only when some setting changed, so calling this repeatedly with
                // the same file keeps the current session.
                if ((this.isLocalLogin != isLocalLogin) || (this.databaseServer != databaseServer) || (this.databaseName != databaseName) || (this.xmlPADFile != xmlPADFile) || (this.userName != userName) || (this.password != password))
                {
                    this.isLocalLogin = isLocalLogin;
                    this.databaseServer = databaseServer;
                    this.databaseName = databaseName;
                    this.xmlPADFile = xmlPADFile;
                    this.userName = userName;
                    this.password = password;

                    if (session.IsActive)
                    {
                        session.Logout();
                    }
                    session.Login(isLocalLogin, databaseServer, databaseName, xmlPADFile, userName, password);
                }
            }
        }
        public bool HasToStoreCallInformation
        {
            get
            {
                // Any stored value other than exactly "True" reads as false.
                return configurationManager.GetValue("SageAct Plug-in", "StoreCallInformation", "True") == "True";
            }
            set
            {
                configurationManager.SetValue("SageAct Plug-in", "StoreCallInformation", value ? "True" : "False");
            }
        }
        public Contact GetContactInformation(string contactNumber)
        {
            Contact contact;

            lock (lockObj)
            {
                if (!isStarted)
                {
                    Start();
                }
                if (!session.IsActive)
                {
                    session.Login(isLocalLogin, databaseServer, databaseName, xmlPADFile, userName, password);
                }
                // Lookups from the plugin always use suffix matching (exactMatch false).
                contact = session.GetContactInformation(contactNumber, false);
            }
            return contact;
        }
        public void ShowContactRecord(Contact contact)
        {
            lock (lockObj)
            {
                if (!isStarted)
                {
                    Start();
                }
                if (!session.IsActive)
                {
                    session.Login(isLocalLogin, databaseServer, databaseName, xmlPADFile, userName, password);
                }
                session.ShowContactRecord(contact);
            }
        }
        public void CreateContactRecord(Contact contact)
        {
            lock (lockObj)
            {
                if (!isStarted)
                {
                    Start();
                }
                if (!session.IsActive)
                {
                    session.Login(isLocalLogin, databaseServer, databaseName, xmlPADFile, userName, password);
                }
                session.CreateContactRecord(contact);
            }
        }
        public void StoreCallInformation(CallInformation callInformation)
        {
            lock (lockObj)
            {
                if (!isStarted)
                {
                    Start();
                }
                if (!session.IsActive)
                {
                    session.Login(isLocalLogin, databaseServer, databaseName, xmlPADFile, userName, password);
                }
                session.StoreCallInformation(callInformation);
            }
        }
        public void VerifyPluginState()
        {
            lock (lockObj)
            {
                if (!isStarted)
                {
                    Start();
                }
                if (!session.IsActive)
                {
                    session.Login(isLocalLogin, databaseServer, databaseName, xmlPADFile, userName, password);
                }

                // The test runs at most once every 10 minutes. The time is stored before the test,
                // so a failing test is not retried until the next window.
                TimeSpan diff = DateTime.Now - lastConnectivityTestDt;
                if (diff.TotalMinutes > 10)
                {
                    lastConnectivityTestDt = DateTime.Now;
                    session.ConnectivityTest();
                }
            }
        }
        public string GetAdditionalWorkingStatusInformation()
        {
            return string.Empty;
        }
    }
}
