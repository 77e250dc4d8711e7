/*
 * Exposes call notifications and call requests to remote callers through .NET Remoting and
 * forwards each one to CallNotificationManager.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Threading;
using SOLLAVEX.CRM;

namespace SOLLAVEX.CRM
{
	/// <summary>
	/// Deriving from MarshalByRefObject gives remote callers a proxy, so these methods run inside
	/// the hosting process.
	/// </summary>
	public class CallNotifierServiceProvider : MarshalByRefObject
	{
		public void NotifyCallArrival(string contactNumber, bool isInbound, string callId, bool fromOutlook)
		{
			// Maps the boolean direction onto CallTypes: true gives INBOUND, false gives OUTBOUND.
			CallNotificationManager.NotifyCallArrival(contactNumber, isInbound ? CallTypes.INBOUND : CallTypes.OUTBOUND, callId, fromOutlook);
		}

		public void NotifyCallConnected(bool isInbound, string callId, bool fromOutlook)
		{
			CallNotificationManager.NotifyCallConnected(isInbound ? CallTypes.INBOUND : CallTypes.OUTBOUND, callId, fromOutlook);
		}

		public void NotifyCallEnded(bool isInbound, string callId, bool fromOutlook)
		{
			CallNotificationManager.NotifyCallEnded(isInbound ? CallTypes.INBOUND : CallTypes.OUTBOUND, callId, fromOutlook);
		}

		public void MakeCall(string destination, bool toOutlook)
		{
            // Queued on the thread pool so the remote MakeCall returns at once instead of waiting
            // for the request handlers.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CallNotificationManager.MakeCallRequest), new MakeCallRequestData(destination, toOutlook));
		}
	}
}
