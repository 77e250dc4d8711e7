using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// One call that a phone plug-in notified, with what the plug-in active at its arrival found.
    /// </summary>
    public class Call
    {
        public string Number;
        public CallTypes CallType;
        public IPlugin Plugin;
        public Contact Contact;
        public string Error;
        public bool Answered;
        public bool Ended;
        public DateTime Start = DateTime.Now;
    }

    /// <summary>
    /// Serves CallNotifierServiceProvider to the phone plug-ins while the main program runs. Each
    /// arriving call is looked up in the active plug-in, and stored there when it ends if that
    /// plug-in has to store call information. A plug-in's outbound call request is dialed through
    /// the phone plug-in that sent the latest notification.
    /// </summary>
    public class CallManager
    {
        public delegate void CallChangedHandler(Call call);

        /// <summary>
        /// Raised on the notifying thread after a call arrived, was answered or ended.
        /// </summary>
        public event CallChangedHandler OnCallChanged;

        public IPlugin ActivePlugin;

        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private Dictionary<string, Call> calls = new Dictionary<string, Call>();
        private bool toOutlook = false;
        private TcpChannel tcpChannel;

        /// <summary>
        /// The service lasts as long as the process; each Start opens a new channel for it.
        /// </summary>
        static CallManager()
        {
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(CallNotifierServiceProvider), "CallNotifierServiceProvider", WellKnownObjectMode.SingleCall);
        }

        /// <summary>
        /// Opens the loopback channel and tells the phone plug-ins where it is.
        /// </summary>
        public void Start()
        {
            Hashtable channelProperties = new Hashtable();
            channelProperties.Add("port", 0);
            channelProperties.Add("name", string.Empty);
            channelProperties.Add("bindTo", "127.0.0.1");
            channelProperties.Add("rejectRemoteRequests", true);
            tcpChannel = new TcpChannel(channelProperties, null, null);
            ChannelServices.RegisterChannel(tcpChannel, false);

            CallNotificationManager.OnCallArrived += new CallNotificationManager.CallArrivedNotificationHandler(onCallArrived);
            CallNotificationManager.OnCallConnected += new CallNotificationManager.CallConnectedNotificationHandler(onCallConnected);
            CallNotificationManager.OnCallEnded += new CallNotificationManager.CallEndedNotificationHandler(onCallEnded);

            string channelUri = (tcpChannel.ChannelData as ChannelDataStore).ChannelUris[0];
            configurationManager.SetValue("BRIVOLIA CRM Integration", "ChannelUri", "tcp://localhost:" + channelUri.Substring(channelUri.LastIndexOf(':') + 1));
            configurationManager.SetValue("BRIVOLIA CRM Integration", "IsInitialized", bool.TrueString);
        }

        public void Stop()
        {
            configurationManager.SetValue("BRIVOLIA CRM Integration", "IsInitialized", bool.FalseString);
            CallNotificationManager.OnCallArrived -= new CallNotificationManager.CallArrivedNotificationHandler(onCallArrived);
            CallNotificationManager.OnCallConnected -= new CallNotificationManager.CallConnectedNotificationHandler(onCallConnected);
            CallNotificationManager.OnCallEnded -= new CallNotificationManager.CallEndedNotificationHandler(onCallEnded);
            ChannelServices.UnregisterChannel(tcpChannel);
        }

        /// <summary>
        /// Subscribed to every plug-in's OnOutboundCallRequest. Errors are logged, since plug-ins
        /// raise the event on their own threads.
        /// </summary>
        public void OnOutboundCallRequest(object sender, Contact contact)
        {
            try
            {
                string section = toOutlook ? "Call Notifier Outlook" : "Call Notifier";
                CallNotifierServiceProvider callNotifierServiceProvider = Activator.GetObject(typeof(CallNotifierServiceProvider), string.Format("{0}/CallNotifierServiceProvider", configurationManager.GetValue(section, "ChannelUri", ""))) as CallNotifierServiceProvider;
                callNotifierServiceProvider.MakeCall(contact.Phone.Number, toOutlook);
            }
            catch (Exception exception)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "BRIVOLIA CRM Integration.log", "Error requesting outbound call to " + contact.Phone.Number + ": " + ErrorHelper.GetErrorDescription(exception));
            }
        }

        private void onCallArrived(string contactNumber, CallTypes callType, string callId, bool fromOutlook)
        {
            Call call = new Call();
            call.Number = contactNumber;
            call.CallType = callType;
            call.Plugin = ActivePlugin;
            lock (calls)
            {
                calls[callId] = call;
                toOutlook = fromOutlook;
            }
            if (call.Plugin != null)
                LookUp(call);
            notifyCallChanged(call);
        }

        /// <summary>
        /// The call holds what its plug-in finds for its number now, or the error of the lookup.
        /// </summary>
        public static void LookUp(Call call)
        {
            try
            {
                call.Contact = call.Plugin.GetContactInformation(call.Number);
                call.Error = null;
            }
            catch (Exception exception)
            {
                call.Error = ErrorHelper.GetErrorDescription(exception);
            }
        }

        private void onCallConnected(CallTypes callType, string callId, bool fromOutlook)
        {
            Call call = changeCall(callId, false);
            if (call != null)
                notifyCallChanged(call);
        }

        /// <summary>
        /// The call is stored with the contact its plug-in returned, or with one that carries only
        /// the number when none was found.
        /// </summary>
        private void onCallEnded(CallTypes callType, string callId, bool fromOutlook)
        {
            Call call = changeCall(callId, true);
            if (call == null)
                return;
            if (call.Plugin != null && call.Plugin.HasToStoreCallInformation)
            {
                try
                {
                    call.Plugin.StoreCallInformation(new CallInformation(call.Contact != null ? call.Contact : new Contact(call.Number), call.CallType,
                        call.Answered ? CallStates.NormalCall : CallStates.NotAnswered, call.Start, DateTime.Now));
                }
                catch (Exception exception)
                {
                    call.Error = ErrorHelper.GetErrorDescription(exception);
                }
            }
            notifyCallChanged(call);
        }

        /// <summary>
        /// Marks a known call answered, or ended and no longer known; an unknown call gives null.
        /// </summary>
        private Call changeCall(string callId, bool ended)
        {
            Call call;
            lock (calls)
            {
                if (!calls.TryGetValue(callId, out call))
                    return null;
                if (ended)
                {
                    calls.Remove(callId);
                    call.Ended = true;
                }
                else
                {
                    call.Answered = true;
                }
            }
            return call;
        }

        private void notifyCallChanged(Call call)
        {
            if (OnCallChanged != null)
                OnCallChanged(call);
        }
    }
}
