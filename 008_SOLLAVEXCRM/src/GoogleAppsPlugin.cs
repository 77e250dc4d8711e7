/*
 * Serialises every plugin operation on one lock and keeps a GoogleAppsSession signed in with
 * credentials read from the ini file. Each public contact operation starts the plugin lazily when
 * it is not started and logs the session in again when it is inactive. It then delegates to the
 * session. Start resets through Stop and then ReloadConfiguration, which logs in only when the
 * configured email or password differs from the pair last used.
 */
using System;
using System.Drawing;
using System.Text;

namespace SOLLAVEX.CRM
{
    public class GoogleAppsPlugin : IPlugin
    {
        ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        GoogleAppsPluginConfigurationControl googleAppsPluginConfigurationControl = new GoogleAppsPluginConfigurationControl();

        /// <summary>
        /// Guards isStarted, the credentials and the session. C# locks are re-entrant, so Start can
        /// call Stop and ReloadConfiguration while already holding it.
        /// </summary>
        object lockObj = new object();

        string email = string.Empty;

        string password = string.Empty;

        bool isStarted = false;

        GoogleAppsSession session = new GoogleAppsSession();

        public event OutboundCallRequestHandler OnOutboundCallRequest;

        public GoogleAppsPlugin()
        {
        }

        public void Start()
        {
            try
            {
                lock (lockObj)
                {
                    // isStarted stays false if ReloadConfiguration throws, so the next operation
                    // retries Start.
                    isStarted = false;

                    // Stop clears email and password, so ReloadConfiguration sees changed
                    // credentials and logs in again. If both configured values are empty it skips
                    // the login, and the callers' IsActive check logs in instead.
                    Stop();

                    ReloadConfiguration();

                    isStarted = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as ApplicationException with a localized message that
                // embeds the inner error's description.
                throw new ApplicationException(String.Format(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsPlugin.Error.Starting"), ErrorHelper.GetErrorDescription(ex)));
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

                email = string.Empty;
                password = string.Empty;
                isStarted = false;
            }
        }

        public string GetName()
        {
            return "Google Contacts";
        }

        public Icon GetIcon()
        {
            return SOLLAVEX.CRM.Properties.Resources.GoogleApps;
        }

        public PluginConfigurationControl GetConfigurationControl()
        {
            return googleAppsPluginConfigurationControl;
        }

        public void ReloadConfiguration()
        {
            lock (lockObj)
            {
                string newEmail = configurationManager.GetValue("GoogleApps Plug-in", "Email", "");
                // The password is read through GetCryptedValue, while the email is read as a plain
                // value.
                string newPassword = configurationManager.GetCryptedValue("GoogleApps Plug-in", "Password", "");

                if (email != newEmail ||
                    password != newPassword)
                {
                    email = newEmail;
                    password = newPassword;

                    // Logout followed by Login replaces the session's request settings with ones
                    // built from the new credentials.
                    if (session.IsActive)
                    {
                        session.Logout();
                    }

                    session.Login(email, password);
                }
            }
        }

        public bool HasToStoreCallInformation
        {
            get
            {
                // Only the exact string "True" reads as true; a missing key defaults to "True".
                return configurationManager.GetValue("GoogleApps Plug-in", "StoreCallInformation", "True") == "True";
            }
            set
            {
                configurationManager.SetValue("GoogleApps Plug-in", "StoreCallInformation", value ? "True" : "False");
            }
        }

        public Contact GetContactInformation(string contactNumber)
        {
            Contact result;

            lock (lockObj)
            {
                if (!isStarted)
                {
                    Start();
                }

                if (!session.IsActive)
                {
                    session.Login(email, password);
                }

                // Incoming lookups use inexact matching so differently formatted numbers can still
                // match. The lock is held during the network round trip, so concurrent calls wait
                // for it.
                result = session.GetContactInformation(contactNumber, false);
            }

            return result;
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
                    session.Login(email, password);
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
                    session.Login(email, password);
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
                    session.Login(email, password);
                }

                session.StoreCallInformation(callInformation);
            }
        }

        /// <summary>
        /// Brings the plugin to the started, logged-in state without running any contact operation.
        /// </summary>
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
                    session.Login(email, password);
                }
            }
        }

        public string GetAdditionalWorkingStatusInformation()
        {
            return string.Empty;
        }

    }
}
