// Stand-in for the phone client's plug-in API (MyPhonePlugins), with only the members that the phone
// plug-ins 005 and 007 use. The two spellings of the same status and state come from two versions of
// the API that those plug-ins were written against; each is an alias of one value here.
using System;

namespace MyPhonePlugins
{
    /// <summary>
    /// Marks a class that the phone client looks into for a [CRMPluginInitializer] method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CRMPluginLoaderAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks the static method that the phone client calls once at start, with its call handler.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CRMPluginInitializerAttribute : Attribute
    {
    }

    public enum MyPhoneStatus
    {
        /// <summary>An extension is logged in; the sender of the status change is its IExtensionInfo.</summary>
        Client,
        LOGGED_IN = Client
    }

    public enum CallState
    {
        Dialing,
        Ringing,
        Connected,
        Disconnected,
        Ended = Disconnected
    }

    public interface IExtensionInfo
    {
        string Number { get; }
    }

    /// <summary>
    /// One change of a call. CallID is "{call}:{leg}"; the part before the first ':' names the call.
    /// </summary>
    public class CallStatus
    {
        public string CallID;
        public bool Incoming;
        public string OtherPartyNumber;
        public CallState State;
    }

    public delegate void CallInfoHandler(object sender, CallStatus callInfo);

    public delegate void MyPhoneStatusHandler(object sender, MyPhoneStatus status);

    public interface IMyPhoneCallHandler
    {
        event CallInfoHandler OnCallStatusChanged;
        event MyPhoneStatusHandler OnMyPhoneStatusChanged;

        void MakeCall(string destination);
    }
}
