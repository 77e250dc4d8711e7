/*
 * Passes an outbound call request to OutboundCallRequestManager on a thread-pool thread, so the
 * caller returns without waiting for subscribers, and then logs the destination.
 */
using System;
using System.Threading;

namespace SOLLAVEX.CRM
{
    public class OutboundCallRequestServiceProvider : MarshalByRefObject
    {
        public void NotifyOutboundCallRequest(string destination)
        {
            ThreadPool.QueueUserWorkItem(OutboundCallRequestManager.NotifyOutboundCallRequest, destination);
            // Any logging failure is swallowed and never reaches the caller.
            try
            {
                LogHelper.Log(
                    Environment.SpecialFolder.ApplicationData,
                    "Outbound Call Request.log",
                    string.Format("Call request from Microsoft Outlook sent to number: {0}", destination)
                );
            }
            catch { }
        }
    }
}
