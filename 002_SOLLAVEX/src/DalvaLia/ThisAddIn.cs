/*
 * Hosts the Outlook side of the CRM integration. Startup opens a TCP remoting channel on a free
 * loopback port, publishes OutlookServiceProvider on it, and writes the resulting URI and a
 * running flag to the shared INI file. Shutdown clears the flag and unregisters the channel, so it
 * only makes sense after Startup. OutlookExplorer's InvalidateControl events reach the ribbon once
 * Outlook has set RibbonUI. The static helpers put click-to-dial buttons on an inspector command
 * bar. A click looks up OutboundCallRequestServiceProvider at the URI stored under the INI's
 * Microsoft Outlook Plugin section and passes it the button's number.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using Microsoft.Office.Core;
using SOLLAVEX.CRM;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace DalvaLia
{
    /// <summary>
    /// The add-in as Outlook loads it: created with Outlook's Application, then Startup, the ribbon
    /// from CreateRibbonExtensibilityObject, and Shutdown when Outlook closes. While it runs it serves
    /// OutlookServiceProvider to the Outlook plug-in at [Microsoft Outlook Add-in] ChannelUri.
    /// </summary>
    public class ThisAddIn
    {
        /// <summary>
        /// Startup hands this same instance to OutlookServiceProvider's static field, and the click
        /// handler reads the INI through that field.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private TcpChannel channel;
        private OutlookExplorer explorer;

        public ThisAddIn(Outlook.Application application)
        {
            Application = application;
            // Classes that Outlook creates reach this instance through Globals; a second ThisAddIn
            // would overwrite it.
            Globals.ThisAddIn = this;
        }

        public Outlook.Application Application { get; private set; }

        /// <summary>
        /// The ribbon, once Outlook has loaded it.
        /// </summary>
        public IRibbonUI RibbonUI { get; set; }

        public void Startup()
        {
            // clickToDialButton_Click reads this static, so dial buttons can only reach the
            // plug-in after Startup has run.
            OutlookServiceProvider.configurationManager = configurationManager;
            // Full, because the plug-in passes its ContactFolder objects by reference.
            BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
            serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
            Hashtable channelProperties = new Hashtable();
            // Port 0 lets the system pick a free port, which is read back from ChannelData below.
            // An empty name lets this channel register next to other TCP channels in the process.
            channelProperties.Add("port", 0);
            channelProperties.Add("name", string.Empty);
            channelProperties.Add("bindTo", "127.0.0.1");
            channelProperties.Add("rejectRemoteRequests", true);
            channel = new TcpChannel(channelProperties, null, serverSinkProvider);
            ChannelServices.RegisterChannel(channel, false);
            // SingleCall gives each remote call a fresh OutlookServiceProvider, so nothing is kept
            // on the instance between calls.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(OutlookServiceProvider), "OutlookServiceProvider", WellKnownObjectMode.SingleCall);
            string channelUri = ((ChannelDataStore)channel.ChannelData).ChannelUris[0];
            configurationManager.SetValue("Microsoft Outlook Add-in", "ChannelUri", "tcp://localhost:" + channelUri.Substring(channelUri.LastIndexOf(':') + 1));
            configurationManager.SetValue("Microsoft Outlook Add-in", "IsRunning", bool.TrueString);

            // Only the explorer that is active at Startup is wrapped.
            explorer = new OutlookExplorer(Application.ActiveExplorer());
            explorer.InvalidateControl += explorer_InvalidateControl;
        }

        public void Shutdown()
        {
            configurationManager.SetValue("Microsoft Outlook Add-in", "IsRunning", bool.FalseString);
            ChannelServices.UnregisterChannel(channel);
        }

        public IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new ContactContextMenuRibbon();
        }

        private void explorer_InvalidateControl(object sender, OutlookExplorer.InvalidateEventArgs e)
        {
            // Requests that arrive before Outlook has handed over the ribbon are dropped.
            if (RibbonUI != null)
                RibbonUI.InvalidateControl(e.ControlID);
        }

        /// <summary>
        /// Adds a button "caption: number" that dials the number, unless the number is empty.
        /// Returns how many buttons it added.
        /// </summary>
        public static int AddClickToDialToInspector(ArrayList arrayList, CommandBar commandBar, string caption, string number, Image picture, Image mask)
        {
            if (string.IsNullOrEmpty(number))
                return 0;
            // For example, caption "Mobile" and number "555 0100" give the button text "Mobile:
            // 555 0100".
            CommandBarButton button = addButton(arrayList, commandBar, caption + ": " + number);
            // The Tag is the only way the shared click handler learns which number to dial.
            button.Tag = number;
            button.Picture = ConvertImage.Convert(picture);
            button.Mask = ConvertImage.Convert(mask);
            // Every dial button uses this one static handler.
            button.Click += clickToDialButton_Click;
            return 1;
        }

        /// <summary>
        /// Adds a disabled button that says the contact has no number.
        /// </summary>
        public static void AddNoClickToDialToInspector(ArrayList arrayList, CommandBar commandBar)
        {
            addButton(arrayList, commandBar, LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.ClickToDial.NoNumber")).Enabled = false;
        }

        private static CommandBarButton addButton(ArrayList arrayList, CommandBar commandBar, string caption)
        {
            // The last argument makes the button temporary. The caller's arrayList keeps a
            // reference to each button it adds.
            CommandBarButton button = (CommandBarButton)commandBar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            arrayList.Add(button);
            button.Caption = caption;
            return button;
        }

        private static void clickToDialButton_Click(CommandBarButton ctrl, ref bool cancelDefault)
        {
            try
            {
                // Activator.GetObject only builds a proxy, so a missing or wrong ChannelUri first
                // fails on the call below. A null result from the cast also fails there, and both
                // land in the catch.
                OutboundCallRequestServiceProvider serviceProvider = Activator.GetObject(typeof(OutboundCallRequestServiceProvider), string.Format("{0}/OutboundCallRequestServiceProvider", OutlookServiceProvider.configurationManager.GetValue("Microsoft Outlook Plugin", "ChannelUri", ""))) as OutboundCallRequestServiceProvider;
                serviceProvider.NotifyOutboundCallRequest(ctrl.Tag);
            }
            catch (Exception e)
            {
                // The message shows the number that failed and the error text.
                MessageBox.Show(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.Error.RequestingOutboundCall.General"), ctrl.Tag, e.Message), "BRIVOLIA Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// The running add-in, for the classes that Outlook does not hand it to.
    /// </summary>
    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn;
    }
}
