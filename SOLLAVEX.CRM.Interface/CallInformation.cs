using System;

namespace SOLLAVEX.CRM
{
    public enum CallTypes
    {
        Inbound,
        INBOUND = Inbound,
        Incoming = Inbound,
        Outbound,
        OUTBOUND = Outbound
    }

    public enum CallStates
    {
        /// <summary>The call was answered.</summary>
        NormalCall,
        Connected = NormalCall,
        NotAnswered
    }

    /// <summary>
    /// One finished call, handed to the plug-ins that store call history. Start is when the call
    /// began ringing or dialing, End when it ended.
    /// </summary>
    [Serializable]
    public class CallInformation
    {
        private Contact contact;
        private CallTypes callType;
        private CallStates callState;
        private DateTime start;
        private DateTime end;

        public CallInformation(Contact contact, CallTypes callType, CallStates callState, DateTime start, DateTime end)
        {
            this.contact = contact;
            this.callType = callType;
            this.callState = callState;
            this.start = start;
            this.end = end;
        }

        public Contact Contact
        {
            get { return contact; }
        }

        public CallTypes CallType
        {
            get { return callType; }
        }

        public CallStates CallState
        {
            get { return callState; }
        }

        public DateTime Start
        {
            get { return start; }
        }

        public DateTime End
        {
            get { return end; }
        }
    }
}
