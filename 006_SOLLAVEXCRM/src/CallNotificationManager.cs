/*
 * Relays call arrival, connection and end events, plus outgoing-call requests, to handlers
 * subscribed to static events, so listeners need no reference to the sender. Each Notify method
 * raises its event only when a handler is attached; otherwise the notification is dropped.
 * MakeCallRequest unpacks a MakeCallRequestData so it can run as a thread-pool callback.
 */
namespace SOLLAVEX.CRM
{
    public class CallNotificationManager
    {
        public delegate void CallArrivedNotificationHandler(string contactNumber, CallTypes callType, string callId, bool fromOutlook);

        public delegate void CallConnectedNotificationHandler(CallTypes callType, string callId, bool fromOutlook);

        public delegate void CallEndedNotificationHandler(CallTypes callType, string callId, bool fromOutlook);

        public delegate void MakeCallRequestHandler(string destination, bool toOutlook);


        public static event CallArrivedNotificationHandler OnCallArrived;

        public static event CallConnectedNotificationHandler OnCallConnected;

        public static event CallEndedNotificationHandler OnCallEnded;

        public static event MakeCallRequestHandler OnMakeCallRequest;

        public static void NotifyCallArrival(string contactNumber, CallTypes callType, string callId, bool fromOutlook)
        {
            // An event with no subscribers is null, and invoking it would throw
            // NullReferenceException, so the call is skipped.
            if (OnCallArrived != null)
            {
                OnCallArrived(contactNumber, callType, callId, fromOutlook);
            }
        }

        public static void NotifyCallConnected(CallTypes callType, string callId, bool fromOutlook)
        {
            if (OnCallConnected != null)
            {
                OnCallConnected(callType, callId, fromOutlook);
            }
        }

        public static void NotifyCallEnded(CallTypes callType, string callId, bool fromOutlook)
        {
            if (OnCallEnded != null)
            {
                OnCallEnded(callType, callId, fromOutlook);
            }
        }

        /// <summary>
        /// Takes object so it matches the WaitCallback signature used with
        /// ThreadPool.QueueUserWorkItem; state must be a MakeCallRequestData, because the as-cast
        /// yields null for any other type.
        /// </summary>
        public static void MakeCallRequest(object state)
        {
            MakeCallRequestData data = state as MakeCallRequestData;
            if (OnMakeCallRequest != null)
            {
                OnMakeCallRequest(data.Destination, data.ToOutlook);
            }
        }
    }

    /// <summary>
    /// Bundles the two MakeCall arguments into one object, since a thread-pool work item receives a
    /// single state parameter.
    /// </summary>
    class MakeCallRequestData
    {
        public string Destination;
        public bool ToOutlook;

        public MakeCallRequestData(string destination, bool toOutlook)
        {
            this.Destination = destination;
            this.ToOutlook = toOutlook;
        }
    }
}
