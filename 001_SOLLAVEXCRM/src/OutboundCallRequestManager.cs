/*
 * Casts the state to a destination string (null if it is not a string) and raises
 * OnOutboundCallRequest for any subscribers. The object parameter matches the thread-pool callback
 * signature.
 */
using System;

namespace SOLLAVEX.CRM
{
    public class OutboundCallRequestManager
    {
        public delegate void OutboundCallRequestHandler(string destination);
        public static event OutboundCallRequestHandler OnOutboundCallRequest;
        
        public static void NotifyOutboundCallRequest(Object state)
        {
            string destination = state as string;
            if (OnOutboundCallRequest != null)
            {
                OnOutboundCallRequest(destination);
            }
        }
    }
}
