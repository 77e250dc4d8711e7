/*
 * Connects the CRM to a Microsoft Outlook add-in over .NET Remoting, in both directions. Start
 * opens a TCP channel on a free port that accepts only local connections, exposes
 * OutboundCallRequestServiceProvider on it, writes the port and a running flag to the INI file,
 * and registers the add-in in the current user's registry. The constructor subscribes to
 * OutboundCallRequestManager's event, so each outbound call request reported there is raised again
 * through this plug-in's own event with a resolved contact. In the other direction, lookups,
 * contact display and creation, call storage and the health check read the add-in's ChannelUri and
 * IsRunning from the INI file and call its OutlookServiceProvider through a proxy.
 */
namespace SOLLAVEX.CRM {
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Net.Sockets;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization.Formatters;
    using Microsoft.Win32;
    using System.Windows.Forms;

    public class OutlookPlugin : IPlugin {
        /// <summary>
        /// Shared INI store: the plug-in writes its own "Microsoft Outlook Plugin" section and
        /// reads the "Microsoft Outlook Add-in" section, which nothing in this class writes.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        public event OutboundCallRequestHandler OnOutboundCallRequest;
        private OutlookPluginConfigurationControl outlookPluginConfigurationControl = new OutlookPluginConfigurationControl();
        /// <summary>
        /// Start and Stop take this lock so only one thread at a time creates or tears down the
        /// channel; no other member takes it.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Non-null exactly while the plug-in is started, so Start and Stop use it as the started
        /// flag.
        /// </summary>
        private TcpChannel channel;

        public OutlookPlugin() {
            // The subscription lasts for the object's lifetime and Stop does not remove it, so
            // outbound requests reported through the static manager still reach
            // notifyOutboundCallRequest after a Stop.
            OutboundCallRequestManager.OnOutboundCallRequest += notifyOutboundCallRequest;
        }

        #region IPlugin Members

        public void Start() {
            lock (lockObj) {
                try {
                    // A second Start while running does nothing, so repeated calls neither open
                    // another port nor rewrite the INI file and registry.
                    if (this.channel == null) {
                        BinaryServerFormatterSinkProvider providerSink = new BinaryServerFormatterSinkProvider();
                        // Low limits which types the binary formatter will deserialise from
                        // incoming calls.
                        providerSink.TypeFilterLevel = TypeFilterLevel.Low;
                        Hashtable properties = new Hashtable();
                        properties.Add("port", 0);
                        properties.Add("name", string.Empty);
                        properties.Add("bindTo", "127.0.0.1");
                        properties.Add("rejectRemoteRequests", true);
                        this.channel = new TcpChannel(properties, null, providerSink);
                        // Passing false registers the channel without requiring security (no
                        // encryption or authentication).
                        ChannelServices.RegisterChannel(this.channel, false);
                        // A Start after Stop (the main window switching back to this plug-in) finds the
                        // service registered, and Mono refuses the same URI twice.
                        if (!Array.Exists(RemotingConfiguration.GetRegisteredWellKnownServiceTypes(), entry => entry.ObjectUri == "OutboundCallRequestServiceProvider"))
                            RemotingConfiguration.RegisterWellKnownServiceType(typeof(OutboundCallRequestServiceProvider), "OutboundCallRequestServiceProvider", WellKnownObjectMode.SingleCall);
                        string channelUri = (((this.channel.ChannelData) as ChannelDataStore).ChannelUris[0]);
                        configurationManager.SetValue("Microsoft Outlook Plugin", "ChannelUri", "tcp://localhost:" + channelUri.Substring(channelUri.LastIndexOf(':') + 1));
                        // Set after ChannelUri. Stop sets it back to False but never clears
                        // ChannelUri, so the last port stays in the file after Stop.
                        configurationManager.SetValue("Microsoft Outlook Plugin", "IsRunning", "True");
                        // Runs on every fresh Start. CreateSubKey opens keys that already exist,
                        // so repeating it only overwrites the same values.
                        registerOutlookAddin();
                        outlookPluginConfigurationControl.RefreshContactFolderList();
                    }
                } catch (SocketException exception) {
                    throw new ApplicationException("Error connecting to Microsoft Outlook.", exception);
                } catch (RemotingException exception) {
                    throw new ApplicationException("Error in the communication with Microsoft Outlook.", exception);
                }
            }
        }

        public void Stop() {
            lock (lockObj) {
                if (this.channel != null) {
                    // The flag is cleared before the channel goes away. Stop leaves the registry
                    // entries in place.
                    configurationManager.SetValue("Microsoft Outlook Plugin", "IsRunning", "False");
                    ChannelServices.UnregisterChannel(this.channel);
                    this.channel = null;
                }
            }
        }

        /// <summary>
        /// HasToStoreCallInformation and the add-in settings are read from the INI file at each
        /// use, so there is nothing to reload here.
        /// </summary>
        public void ReloadConfiguration() {
        }

        public string GetName() {
            return "Microsoft Outlook";
        }

        public Icon GetIcon() {
            return SOLLAVEX.CRM.Properties.Resources.Outlook;
        }

        public PluginConfigurationControl GetConfigurationControl() {
            return outlookPluginConfigurationControl;
        }

        /// <summary>
        /// Stored as the strings True and False. A missing key counts as True, and any other text
        /// counts as false.
        /// </summary>
        public bool HasToStoreCallInformation {
            get {
                return (configurationManager.GetValue("Microsoft Outlook Plugin", "StoreCallInformation", "True") == "True");
            }

            set {
                configurationManager.SetValue("Microsoft Outlook Plugin", "StoreCallInformation", (value ? "True" : "False"));
            }
        }

        #endregion

        #region IContactSource Members

        /// <summary>
        /// Uses a partial match, unlike outbound call requests, which ask for an exact one. When
        /// the add-in's IsRunning flag is not True, the localized "add-in is not running" message
        /// is thrown without contacting Outlook.
        /// </summary>
        public Contact GetContactInformation(string contactNumber) {
            if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") == "True") {
                try {
                    return this.getContactInformation(contactNumber, false);
                } catch (SocketException exception) {
                    throw new ApplicationException("Error connecting to Microsoft Outlook.", exception);
                } catch (RemotingException exception) {
                    throw new ApplicationException("Error in the communication with Microsoft Outlook.", exception);
                }
            } else {
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPlugin.Error.OutlookAddinIsNotRunning"));
            }
        }

        public void ShowContactRecord(Contact contact) {
            if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") == "True") {
                try {
                    // Activator.GetObject only builds a proxy. The connection is made by the
                    // ShowContactRecord call, so connection failures surface there as the
                    // exceptions caught below. The folders enabled in the configuration control
                    // are passed along with the contact.
                    IOutlookServiceProvider serviceProvider = Activator.GetObject(typeof(IOutlookServiceProvider), (configurationManager.GetValue("Microsoft Outlook Add-in", "ChannelUri", "") + "/" + "OutlookServiceProvider")) as IOutlookServiceProvider;
                    serviceProvider.ShowContactRecord(contact, this.outlookPluginConfigurationControl.GetEnabledContactFolderList());
                } catch (SocketException exception) {
                    throw new ApplicationException("Error connecting to Microsoft Outlook.", exception);
                } catch (RemotingException exception) {
                    throw new ApplicationException("Error in the communication with Microsoft Outlook.", exception);
                }
            } else {
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPlugin.Error.OutlookAddinIsNotRunning"));
            }
        }

        public void CreateContactRecord(Contact contact) {
            if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") == "True") {
                try {
                    // Same proxy pattern as ShowContactRecord, sending the contact together with
                    // the enabled contact folder list.
                    IOutlookServiceProvider serviceProvider = Activator.GetObject(typeof(IOutlookServiceProvider), (configurationManager.GetValue("Microsoft Outlook Add-in", "ChannelUri", "") + "/" + "OutlookServiceProvider")) as IOutlookServiceProvider;
                    serviceProvider.CreateContactRecord(contact, this.outlookPluginConfigurationControl.GetEnabledContactFolderList());
                } catch (SocketException exception) {
                    throw new ApplicationException("Error connecting to Microsoft Outlook.", exception);
                } catch (RemotingException exception) {
                    throw new ApplicationException("Error in the communication with Microsoft Outlook.", exception);
                }
            } else {
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPlugin.Error.OutlookAddinIsNotRunning"));
            }
        }

        #endregion

        #region ICallHistorySource Members

        /// <summary>
        /// Does not check HasToStoreCallInformation itself; it sends the call whenever the add-in's
        /// flag reads True.
        /// </summary>
        public void StoreCallInformation(CallInformation callInformation) {
            if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") == "True") {
                try {
                    IOutlookServiceProvider serviceProvider = Activator.GetObject(typeof(IOutlookServiceProvider), (configurationManager.GetValue("Microsoft Outlook Add-in", "ChannelUri", "") + "/" + "OutlookServiceProvider")) as IOutlookServiceProvider;
                    serviceProvider.StoreCallInformation(callInformation, this.outlookPluginConfigurationControl.GetEnabledContactFolderList());
                } catch (SocketException exception) {
                    throw new ApplicationException("Error connecting to Microsoft Outlook.", exception);
                } catch (RemotingException exception) {
                    throw new ApplicationException("Error in the communication with Microsoft Outlook.", exception);
                }
            } else {
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPlugin.Error.OutlookAddinIsNotRunning"));
            }
        }

        #endregion

        public void VerifyPluginState() {
            // Fails fast on the INI flag. The flag only shows what was last written to the file,
            // so a remote VerifyConnection call follows to show that the add-in actually answers.
            if (configurationManager.GetValue("Microsoft Outlook Add-in", "IsRunning", "False") != "True") {
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookPlugin.Error.OutlookAddinIsNotRunning"));
            }
            try {
                IOutlookServiceProvider serviceProvider = Activator.GetObject(typeof(IOutlookServiceProvider), (configurationManager.GetValue("Microsoft Outlook Add-in", "ChannelUri", "") + "/" + "OutlookServiceProvider")) as IOutlookServiceProvider;
                serviceProvider.VerifyConnection();
            } catch (SocketException exception) {
                throw new ApplicationException("Error connecting to Microsoft Outlook.", exception);
            } catch (RemotingException exception) {
                throw new ApplicationException("Error in the communication with Microsoft Outlook.", exception);
            }
        }

        /// <summary>
        /// This plug-in reports no extra status text.
        /// </summary>
        public string GetAdditionalWorkingStatusInformation() {
            return "";
        }

        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it tries an exact-number lookup
        /// without checking the add-in flag, and it swallows any failure, so an unreachable Outlook
        /// still yields a call. For example, destination 5551234 with no match or an error becomes
        /// new Contact("5551234").
        /// </summary>
        private void notifyOutboundCallRequest(string destination) {
            if (this.OnOutboundCallRequest != null) {
                Contact contact = null;
                try {
                    contact = this.getContactInformation(destination, true);
                } catch (Exception) {
                }
                if (contact == null) {
                    contact = new Contact(destination);
                }
                this.OnOutboundCallRequest(this, contact);
            }
        }

        /// <summary>
        /// Shared lookup for GetContactInformation (exactMatch false) and outbound requests
        /// (exactMatch true). A null result from the add-in is returned as null. Otherwise the
        /// remote result is passed to the Contact constructor that takes a Contact, and that new
        /// object is returned.
        /// </summary>
        private Contact getContactInformation(string contactNumber, bool exactMatch) {
            try {
                IOutlookServiceProvider serviceProvider = Activator.GetObject(typeof(IOutlookServiceProvider), (configurationManager.GetValue("Microsoft Outlook Add-in", "ChannelUri", "") + "/" + "OutlookServiceProvider")) as IOutlookServiceProvider;
                Contact contact = serviceProvider.GetContactInformation(contactNumber, exactMatch, this.outlookPluginConfigurationControl.GetEnabledContactFolderList());
                return contact == null ? null : new Contact(contact);
            } catch (SocketException exception) {
                throw new ApplicationException("Error connecting to Microsoft Outlook.", exception);
            } catch (RemotingException exception) {
                throw new ApplicationException("Error in the communication with Microsoft Outlook.", exception);
            }
        }

        private void registerOutlookAddin() {
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Outlook Add-in.log", "Creating Outlook add-in registry entries...");
            // Builds HKCU\Software\Microsoft\Office\Outlook\Addins\SOLLAVEX.Microsoft Outlook
            // Addin one level at a time, creating any missing key. All keys are disposed when the
            // block ends.
            using (RegistryKey currentUserSoftwareKey = Registry.CurrentUser.CreateSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree))
            using (RegistryKey microsoftSubKey = currentUserSoftwareKey.CreateSubKey("Microsoft"))
            using (RegistryKey officeSubKey = microsoftSubKey.CreateSubKey("Office"))
            using (RegistryKey outlookSubKey = officeSubKey.CreateSubKey("Outlook"))
            using (RegistryKey addinsSubKey = outlookSubKey.CreateSubKey("Addins"))
            using (RegistryKey thisAddinSubKey = addinsSubKey.CreateSubKey("SOLLAVEX.Microsoft Outlook Addin"))
            using (RegistryKey installKey = Registry.LocalMachine.OpenSubKey("Software\\BRIVOLIA\\CRM")) {
                thisAddinSubKey.SetValue("Description", "Allows looking for contact information in Contact folders, and launch calls to contacts using BRIVOLIA with a simple click", RegistryValueKind.String);
                thisAddinSubKey.SetValue("FriendlyName", "BRIVOLIA Outlook Add-in", RegistryValueKind.String);
                thisAddinSubKey.SetValue("LoadBehavior", 3, RegistryValueKind.DWord); // 0x00000003 (3) = The add-in is set to connect to Microsoft Outlook at startup. See: http://msdn.microsoft.com/en-us/library/bb386106%28VS.80%29.aspx
                // The install location comes from InstallPath under HKLM Software\BRIVOLIA\CRM,
                // opened read-only. Manifest joins it with Plugins and the .vsto file name, then
                // appends |vstolocal.
                thisAddinSubKey.SetValue("Manifest", Path.Combine(installKey.GetValue("InstallPath").ToString(), "Plugins", @"BRIVOLIA Outlook Addin.vsto") + "|vstolocal", RegistryValueKind.String);
            }
            // Logged only after all values are written, so a log that has the first message but
            // not this one points to a failure in between.
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Outlook Add-in.log", "Outlook add-in registry entries successfully created.");
        }

        
    }
}
