/*
 * Bridges phone call events to a separate CRM integration process over local .NET Remoting, and
 * lets that process ask the phone to dial. The plugin host calls Loader once to build the single
 * instance, whose constructor subscribes to the phone handler's events, opens a loopback TCP
 * channel and writes its port to a shared ini file. Call status changes are queued onto a task
 * chain and run one at a time. Each one looks up the other process's address in the same ini file
 * and forwards arrival, connect or end notices to it.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using System.Threading.Tasks;
using System.Runtime.Serialization.Formatters;

using MyPhonePlugins;

namespace SOLLAVEX.CRM
{
    [CRMPluginLoader]
    public class CallNotifierOutlook
    {
        public static CallNotifierOutlook Instance
        {
            get
            {
                return instance;
            }
        }
        [CRMPluginInitializer]
        public static void Loader(IMyPhoneCallHandler callHandler)
        {
            lock (lockObj)
            {
                if (null == instance)
                {
                    instance = new CallNotifierOutlook(callHandler);
                }
            }
        }
        #region Private members section
        private static object lockObj = new object();
        private static CallNotifierOutlook instance = null;
        private ConfigurationManager configurationManager;
        private IMyPhoneCallHandler callHandler;
        private IExtensionInfo extensionInfo;
        private string lastOutboundRealTimeCallId = string.Empty;
        /// <summary>
        /// Tail of the chain of call status tasks, starting as an already completed task so the
        /// first continuation runs at once.
        /// </summary>
        private Task lastCallStatusChange = Task.FromResult(0);
        #endregion

        private CallNotifierOutlook(IMyPhoneCallHandler callHandler)
        {
            this.callHandler = callHandler;
            this.callHandler.OnCallStatusChanged += new CallInfoHandler(callHandler_OnCallStatusChanged);
            this.callHandler.OnMyPhoneStatusChanged += new MyPhoneStatusHandler(callHandler_OnMyPhoneStatusChanged);

            configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
            CallNotificationManager.OnMakeCallRequest += new CallNotificationManager.MakeCallRequestHandler(onMakeCallRequest);
            // Builds the server side of the remoting link that the other process uses to reach
            // CallNotifierServiceProvider.
            BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
            serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;
            Hashtable channelProperties = new Hashtable();
            // Port 0 lets the operating system pick a free port, which is why the chosen port must
            // be read back and saved below.
            channelProperties.Add("port", 0);
            channelProperties.Add("name", string.Empty);
            channelProperties.Add("bindTo", "127.0.0.1");
            channelProperties.Add("rejectRemoteRequests", true);

            TcpChannel tcpChannel = new TcpChannel(channelProperties, null, serverSinkProvider);

            ChannelServices.RegisterChannel(tcpChannel, false);

            // SingleCall makes the remoting runtime create a new CallNotifierServiceProvider for
            // every incoming call, so no state is kept between requests.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(CallNotifierServiceProvider), "CallNotifierServiceProvider", WellKnownObjectMode.SingleCall);

            // Save channel URI to config file.
            string channelUri = (tcpChannel.ChannelData as ChannelDataStore).ChannelUris[0];
            configurationManager.SetValue("Call Notifier Outlook", "ChannelUri", "tcp://localhost:" + channelUri.Substring(channelUri.LastIndexOf(':') + 1));

        }

        private void onMakeCallRequest(string destination, bool toOutlook)
        {
            try
            {
                if (toOutlook == true)
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", "Making call to " + destination);
                    callHandler.MakeCall(destination);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", "Error executing callHandler.MakeCall(" + destination + "): " + ErrorHelper.GetErrorDescription(ex));
            }
        }
        private CallNotifierServiceProvider getCallNotifierServiceProvider()
        {
            try
            {
                /* If %BRIVOLIA CRM Integration% is not running, we do not 
                 * create an instance of CallNotifierServiceProvider.
                 */
                if (configurationManager.GetValue("BRIVOLIA CRM Integration", "IsInitialized", "False") == "True")
                    return Activator.GetObject(typeof(CallNotifierServiceProvider), string.Format("{0}/CallNotifierServiceProvider", configurationManager.GetValue("BRIVOLIA CRM Integration", "ChannelUri", ""))) as CallNotifierServiceProvider;
                else
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", @"Error trying to get CallNotifierServiceProvider in order to send call notification: 'BRIVOLIA CRM Integration.exe' is not running");
            }
            catch (Exception ex)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", "Error trying to get CallNotifierServiceProvider in order to send call notification: " + ErrorHelper.GetErrorDescription(ex));
            }
            return null;
        }


        private void callHandler_OnMyPhoneStatusChanged(object sender, MyPhoneStatus status)
        {
            if (status == MyPhoneStatus.Client)
                extensionInfo = sender as IExtensionInfo;

            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", string.Format("MyPhoneStatusChanged - Status='{0}' - Extension='{1}'", status, extensionInfo == null ? string.Empty : extensionInfo.Number));
        }

        private void onCallStatusChangedHandler(object state)
        {
            CallStatus callInfo = state as CallStatus;

            try
            {
                // Keeps the text before the first colon, so "17:2" gives "17", and a null or empty
                // CallID gives an empty string.
                string realCallId = (string.IsNullOrEmpty(callInfo.CallID)) ? string.Empty : callInfo.CallID.Split(':')[0];
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", string.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - Incoming='{2}' - OtherPartyNumber='{3}' - State='{4}'", callInfo.CallID, realCallId, callInfo.Incoming, callInfo.OtherPartyNumber, callInfo.State));
                CallNotifierServiceProvider callNotifierServiceProvider = getCallNotifierServiceProvider();

                if (callNotifierServiceProvider != null)
                {
                    switch (callInfo.State)
                    {
                        case CallState.Dialing:
                        case CallState.Ringing:
                            // A call whose other party is our own extension is reported as
                            // outbound, and its id is remembered so that the later Connected and
                            // Disconnected events for it are reported the same way.
                            if (extensionInfo != null && extensionInfo.Number == callInfo.OtherPartyNumber)
                            {
                                // We need to send it as an 'Outbound call' because otherPartyNumber is our extension.
                                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", string.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - notification will be sent as 'Outbound call' because it belongs to our extension.", callInfo.CallID, realCallId));
                                lastOutboundRealTimeCallId = realCallId;
                                callNotifierServiceProvider.NotifyCallArrival(callInfo.OtherPartyNumber, false, realCallId, true);
                            }
                            else
                                callNotifierServiceProvider.NotifyCallArrival(callInfo.OtherPartyNumber, callInfo.Incoming, realCallId, true);
                            break;
                        case CallState.Connected:
                            // Only the most recent call id seen this way is remembered. An earlier
                            // one is forgotten once another call from our extension starts
                            // ringing.
                            if (realCallId == lastOutboundRealTimeCallId)
                            {
                                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", string.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - notification will be sent as 'Outbound call' because it belongs to our extension.", callInfo.CallID, realCallId));
                                callNotifierServiceProvider.NotifyCallConnected(false, realCallId, true);
                            }
                            else
                                callNotifierServiceProvider.NotifyCallConnected(callInfo.Incoming, realCallId, true);
                            break;
                        case CallState.Disconnected:
                            if (realCallId == lastOutboundRealTimeCallId)
                            {
                                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", string.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - notification will be sent as 'Outbound call' because it belongs to our extension.", callInfo.CallID, realCallId));
                                callNotifierServiceProvider.NotifyCallEnded(false, realCallId, true);
                            }
                            else
                                callNotifierServiceProvider.NotifyCallEnded(callInfo.Incoming, realCallId, true);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifierOutlook.log", "Error notifying CallStatusChanged event:" + ErrorHelper.GetErrorDescription(ex));
            }
        }

        private void callHandler_OnCallStatusChanged(object sender, CallStatus callInfo)
        {
            // One after the other, so that a call's Connected sees the id that its Ringing stored.
            lock (lockObj)
                lastCallStatusChange = lastCallStatusChange.ContinueWith(previous => onCallStatusChangedHandler(callInfo));
        }
    }
}
