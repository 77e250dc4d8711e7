/*
 * Publishes SageActServiceProvider to other processes on this machine while a user is logged on to
 * Sage ACT!. OnLoad only subscribes the logon and logoff handlers. After logon, the handler stores
 * this plugin in the static RemotePluginInstance, which the provider uses to reach the ACT
 * application. It then opens a loopback TCP remoting channel and writes the channel's address and
 * a running flag to the ini file. Before logoff the channel is closed, the static reference is
 * cleared and the flag is reset.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Act.Framework;
using Act.UI;
using Microsoft.Win32;

namespace SOLLAVEX.CRM {
    public class SageActRemotePlugin : IPlugin {
        /// <summary>
        /// Settings file whose "SageAct Plug-in" section receives the channel address and running
        /// flag.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private TcpChannel channel;
        private ActApplication actApp;

        private void actApp_AfterLogon(object sender, EventArgs e) {
            try {
                // Attach to Remote Plugin. This enables SageActServiceProvider to load contacts.
                SageActServiceProvider.RemotePluginInstance = this;

                RegistryKey rk;
                rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BRIVOLIA\CRM");

                // Without this key the exception is caught below and shown, so no channel is
                // opened.
                if (rk == null) {
                    throw new ApplicationException("BRIVOLIA CRM Integration could not be detected.");
                }

                LocalizedResourceManager.StartupPath = rk.GetValue("InstallPath") as string;
                rk.Close();

                // Expose SageActServiceProvider as remoting endpoint.
                BinaryServerFormatterSinkProvider bf = new BinaryServerFormatterSinkProvider();
                // Low filter level limits which types the binary formatter will deserialize from
                // callers.
                bf.TypeFilterLevel = TypeFilterLevel.Low;
                Hashtable properties = new Hashtable();
                // Port 0 lets the OS choose a free port; the real port is read back after
                // registration.
                properties.Add("port", 0);
                properties.Add("name", string.Empty);
                // Binding to loopback and rejecting remote requests keeps the endpoint reachable
                // only from this machine.
                properties.Add("bindTo", "127.0.0.1");
                properties.Add("rejectRemoteRequests", true);
                channel = new TcpChannel(properties, null, bf);
                ChannelServices.RegisterChannel(channel, false);
                // SingleCall creates a new provider for each call, so shared data must come
                // through the static RemotePluginInstance.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(SageActServiceProvider), "SageActServiceProvider", WellKnownObjectMode.SingleCall);

                // Expose the channel URI for the BRIVOLIA integration
                string uri = ((ChannelDataStore)channel.ChannelData).ChannelUris[0];
                configurationManager.SetValue("SageAct Plug-in", "ChannelUri", "tcp://localhost:" + uri.Substring(uri.LastIndexOf(':') + 1));
                configurationManager.SetValue("SageAct Plug-in", "IsRemotePluginRunning", bool.TrueString);
            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("Error loading plug-in for BRIVOLIA Phone System:\n\n" + ex.ToString(), "Sage ACT! plug-in for BRIVOLIA Phone System", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void actApp_BeforeLogoff(object sender, EventArgs e) {
            try {
                // Close channel
                if (channel != null) {
                    channel.StopListening(null);
                    ChannelServices.UnregisterChannel(channel);
                    // Clearing the field makes a repeated logoff skip the channel teardown.
                    channel = null;
                }
                // Detach from Remote Plugin. This disables call-backs from SageActServiceProvider.
                SageActServiceProvider.RemotePluginInstance = null;
                configurationManager.SetValue("SageAct Plug-in", "IsRemotePluginRunning", bool.FalseString);
            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("Error unloading plug-in for BRIVOLIA Phone System:\n\n" + ex.ToString(), "Sage ACT! plug-in for BRIVOLIA Phone System", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public ActApplication GetActApplication() {
            return this.actApp;
        }

        public void OnLoad(ActApplication actApp) {
            this.actApp = actApp;
            this.actApp.AfterLogon += new EventHandler(this.actApp_AfterLogon);
            this.actApp.BeforeLogoff += new EventHandler(this.actApp_BeforeLogoff);
        }

        public void OnUnLoad() {
        }
    }
}
