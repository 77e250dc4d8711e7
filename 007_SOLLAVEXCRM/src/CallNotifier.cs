/*
 * Connects MyPhone call events to a separate CRM process over .NET Remoting. Loader creates one
 * CallNotifier. Its constructor subscribes to the call handler's events, opens a local TCP channel
 * and writes that channel's address to the ini file. Each call status change is queued after the
 * previous one. Each queued change reads an address from the ini file, gets a
 * CallNotifierServiceProvider proxy from it and forwards the arrival, connect or end of the call.
 * Make-call requests from CallNotificationManager go the other way and are dialled through the
 * call handler.
 */
using System;

using REMOTING = System.Runtime.Remoting;
using SERIALIZATION = System.Runtime.Serialization.Formatters;

using MyPhonePlugins;

using Process = System.Diagnostics.Process;
using Environment = System.Environment;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Loads BRIVOLIA CRM Integration Plugin.
    /// </summary>
    [MyPhonePlugins.CRMPluginLoader]
    public class CallNotifier
    {
        #region Variables and Properties

        private ConfigurationManager configurationManager;
        private IMyPhoneCallHandler callHandler;
        private IExtensionInfo extensionInfo;

        /// <summary>
        /// Shared by Loader, which creates the single instance, and by the call-status queue, which
        /// replaces lastCallStatusChange under it.
        /// </summary>
        private static object lockObj = new object();
        private static CallNotifier instance = null;
        public static CallNotifier Instance
        {
            get { return instance; }
        }

        #endregion

        #region Initializer

        /// <summary>
        /// Initializer called by MyPhone.exe when MyPhone starts.
        /// </summary>
        [CRMPluginInitializer]
        public static void Loader(IMyPhoneCallHandler callHandler)
        {
            // Calls after the first leave the existing instance and ignore the handler they pass
            // in.
            lock (lockObj)
            {
                if (instance == null) instance = new CallNotifier(callHandler);
            }
        }

        #endregion

        /// <summary>
        /// Real-time id of the last call seen Dialing or Ringing with our own extension number as
        /// the other party; only one id is kept, so each such call replaces the previous one.
        /// </summary>
        private string lastOutboundRealTimeCallId = string.Empty;
        /// <summary>
        /// Starts as an already completed task, so the first queued status change can run at once.
        /// </summary>
        private System.Threading.Tasks.Task lastCallStatusChange = System.Threading.Tasks.Task.FromResult(0);
        /// <summary>
        /// Plugin constructor.
        /// </summary>
        private CallNotifier(IMyPhoneCallHandler callHandler)
        {
            this.callHandler = callHandler;
            // Subscribe before anything else in the constructor, so status changes are handled
            // even if a later step throws.
            this.callHandler.OnCallStatusChanged += new CallInfoHandler(callHandler_OnCallStatusChanged);
            this.callHandler.OnMyPhoneStatusChanged += new MyPhoneStatusHandler(callHandler_OnMyPhoneStatusChanged);

            configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

            // Static event, so requests are routed to this instance from whatever raises them.
            CallNotificationManager.OnMakeCallRequest += new CallNotificationManager.MakeCallRequestHandler(onMakeCallRequest);

            REMOTING.Channels.BinaryServerFormatterSinkProvider serverProvider = new REMOTING.Channels.BinaryServerFormatterSinkProvider();
            // Low limits which types the binary formatter deserializes from incoming remote calls.
            serverProvider.TypeFilterLevel = SERIALIZATION.TypeFilterLevel.Low;

            System.Collections.Hashtable channelProperties = new System.Collections.Hashtable();
            // Port 0 lets the system pick a free port; the chosen port is read back from the
            // channel data below.
            channelProperties.Add("port", 0);
            channelProperties.Add("name", string.Empty);
            // The channel accepts connections from this machine only.
            channelProperties.Add("rejectRemoteRequests", true);

            REMOTING.Channels.Tcp.TcpChannel serverChannel = new REMOTING.Channels.Tcp.TcpChannel(channelProperties, null, serverProvider);

            REMOTING.Channels.ChannelServices.RegisterChannel(serverChannel, false);
            // SingleCall makes a new CallNotifierServiceProvider object for each incoming remote
            // call.
            REMOTING.RemotingConfiguration.RegisterWellKnownServiceType(typeof(CallNotifierServiceProvider), "CallNotifierServiceProvider", REMOTING.WellKnownObjectMode.SingleCall);

            string channelUri = (serverChannel.ChannelData as REMOTING.Channels.ChannelDataStore).ChannelUris[0];

            configurationManager.SetValue("Call Notifier", "ChannelUri", "tcp://localhost:" + channelUri.Substring(1 + channelUri.LastIndexOf(':')));
        }

        /// <summary>
        /// Requests with toOutlook set to true are dropped here without a log entry; dialling
        /// errors are logged rather than passed back to the caller.
        /// </summary>
        private void onMakeCallRequest(string destination, bool toOutlook)
        {
            try
            {
                if (toOutlook == false)
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", "Making call to " + destination);
                    callHandler.MakeCall(destination);
                }
            }
            catch (Exception exception)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", "Error executing callHandler.MakeCall(" + destination + "): " + ErrorHelper.GetErrorDescription(exception));
            }
        }

        /// <summary>
        /// Returns null when the ini file does not mark the CRM process as initialized (the value
        /// must be exactly "True"; a missing key reads as "False") or when building the proxy
        /// throws. Activator.GetObject only builds a proxy, so an unreachable process shows up
        /// later, when a Notify method is called.
        /// </summary>
        private CallNotifierServiceProvider getCallNotifierServiceProvider()
        {
            CallNotifierServiceProvider callNotifierServiceProvider = null;
            try
            {
                if (configurationManager.GetValue("BRIVOLIA CRM Integration", "IsInitialized", "False") == "True")
                {
                    // This address comes from the "BRIVOLIA CRM Integration" section, not from the
                    // "Call Notifier" value that the constructor writes.
                    callNotifierServiceProvider = Activator.GetObject(typeof(CallNotifierServiceProvider),
                        string.Format("{0}/CallNotifierServiceProvider", configurationManager.GetValue("BRIVOLIA CRM Integration", "ChannelUri", ""))) as CallNotifierServiceProvider;
                }
                else
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", "Error trying to get CallNotifierServiceProvider in order to send call notification: 'BRIVOLIA CRM Integration.exe' is not running");
                }
            }
            catch (Exception exception)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", "Error trying to get CallNotifierServiceProvider in order to send call notification: " + ErrorHelper.GetErrorDescription(exception));
            }

            return callNotifierServiceProvider;
        }

        private void callHandler_OnMyPhoneStatusChanged(object sender, MyPhonePlugins.MyPhoneStatus status)
        {
            // The extension is captured only on LOGGED_IN; other statuses keep the last one. A
            // sender that is not IExtensionInfo sets it to null.
            if(status == MyPhonePlugins.MyPhoneStatus.LOGGED_IN)
            {
                extensionInfo = sender as IExtensionInfo;
            }
            
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", 
                              string.Format("MyPhoneStatusChanged - Status='{0}' - Extension='{1}'", status, extensionInfo == null ? string.Empty : extensionInfo.Number));
        }

        /// <summary>
        /// Runs on the queue set up in callHandler_OnCallStatusChanged, one status change at a
        /// time. Any exception, including a null state, is logged and does not stop later changes.
        /// </summary>
        private void onCallStatusChangedHandler(object state)
        {
            MyPhonePlugins.CallStatus callStatus = state as MyPhonePlugins.CallStatus;

            try
            {
                // Example: CallID "1234:2" gives "1234". A null or empty CallID gives an empty
                // string.
                string realTimeCallID = string.IsNullOrEmpty(callStatus.CallID) ? string.Empty : callStatus.CallID.Split(':')[0];

                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", String.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - Incoming='{2}' - OtherPartyNumber='{3}' - State='{4}'", callStatus.CallID, realTimeCallID, callStatus.Incoming, callStatus.OtherPartyNumber, callStatus.State));

                // A new proxy is fetched for every status change, so the ini file is read again
                // each time.
                CallNotifierServiceProvider callNotifierServiceProvider = getCallNotifierServiceProvider();
                if (callNotifierServiceProvider != null)
                {
                    switch (callStatus.State)
                    {
                        case MyPhonePlugins.CallState.Dialing:
                        case MyPhonePlugins.CallState.Ringing:
                            // When the other party number equals our own extension number, the
                            // call was placed from this extension, so it is reported as not
                            // incoming and its id is remembered for Connected and Ended.
                            if (extensionInfo != null && extensionInfo.Number == callStatus.OtherPartyNumber)
                            {
                                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", String.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - notification will be sent as 'Outbound call' because it belongs to our extension.", callStatus.CallID, realTimeCallID));
                                lastOutboundRealTimeCallId = realTimeCallID;

                                callNotifierServiceProvider.NotifyCallArrival(callStatus.OtherPartyNumber, false, realTimeCallID, false);
                            }
                            else
                            {
                                callNotifierServiceProvider.NotifyCallArrival(callStatus.OtherPartyNumber, callStatus.Incoming, realTimeCallID, false);
                            }
                            break;

                        case MyPhonePlugins.CallState.Connected:
                            // Matches the id remembered at Dialing/Ringing, so a call placed from
                            // this extension stays outbound even if Incoming says otherwise.
                            if (realTimeCallID == lastOutboundRealTimeCallId)
                            {
                                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", String.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - notification will be sent as 'Outbound call' because it belongs to our extension.", callStatus.CallID, realTimeCallID));
                                callNotifierServiceProvider.NotifyCallConnected(false, realTimeCallID, false);
                            }
                            else
                            {
                                callNotifierServiceProvider.NotifyCallConnected(callStatus.Incoming, realTimeCallID, false);
                            }
                            break;

                        case MyPhonePlugins.CallState.Ended:
                            // Same check as Connected. The remembered id is not cleared here; it
                            // is replaced only by the next call placed from this extension.
                            if (realTimeCallID == lastOutboundRealTimeCallId)
                            {
                                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", String.Format("CallStatusChanged - CallID='{0}' - RealTimeCallID='{1}' - notification will be sent as 'Outbound call' because it belongs to our extension.", callStatus.CallID, realTimeCallID));
                                callNotifierServiceProvider.NotifyCallEnded(false, realTimeCallID, false);
                            }
                            else
                            {
                                callNotifierServiceProvider.NotifyCallEnded(callStatus.Incoming, realTimeCallID, false);
                            }
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "CallNotifier.log", "Error notifying CallStatusChanged event:" + ErrorHelper.GetErrorDescription(exception));
            }
        }

        /// <summary>
        /// Each change is chained with ContinueWith, which runs after the previous task finishes
        /// whether or not it failed. The lock makes reading and replacing the chain one step when
        /// events arrive on several threads.
        /// </summary>
        private void callHandler_OnCallStatusChanged(object sender, MyPhonePlugins.CallStatus callInfo)
        {
            // One after the other, so that a call's Connected sees the id that its Ringing stored.
            lock (lockObj)
                lastCallStatusChange = lastCallStatusChange.ContinueWith(previous => onCallStatusChangedHandler(callInfo));
        }
    }
}
