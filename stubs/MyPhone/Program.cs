// Stand-in for the phone client MyPhone.exe: a console phone with one extension that loads the phone
// plug-ins named on its command line and raises the call handler's events from typed commands.
using System;
using System.IO;
using System.Reflection;

namespace MyPhonePlugins
{
    /// <summary>
    /// The call handler handed to the plug-ins. Each change raises a new CallStatus, since the
    /// plug-ins handle them later on other threads.
    /// </summary>
    public class Phone : IMyPhoneCallHandler, IExtensionInfo
    {
        public event CallInfoHandler OnCallStatusChanged;
        public event MyPhoneStatusHandler OnMyPhoneStatusChanged;

        private object lockObj = new object();
        private string number = string.Empty;
        private int lastCall = 0;
        private CallStatus currentCall = null;

        public string Number
        {
            get { return number; }
        }

        public void Login(string extension)
        {
            number = extension;
            if (OnMyPhoneStatusChanged != null)
                OnMyPhoneStatusChanged(this, MyPhoneStatus.Client);
        }

        public void Ring(string from)
        {
            startCall(from, true, CallState.Ringing);
        }

        public void Dial(string destination)
        {
            startCall(destination, false, CallState.Dialing);
        }

        public void Answer()
        {
            changeCall(CallState.Connected);
        }

        public void HangUp()
        {
            changeCall(CallState.Disconnected);
        }

        /// <summary>
        /// Asked by a plug-in: the phone dials the destination.
        /// </summary>
        public void MakeCall(string destination)
        {
            Console.WriteLine("MakeCall " + destination);
            Dial(destination);
        }

        private void startCall(string otherPartyNumber, bool incoming, CallState state)
        {
            lock (lockObj)
            {
                lastCall++;
                currentCall = new CallStatus();
                currentCall.CallID = lastCall + ":1";
                currentCall.Incoming = incoming;
                currentCall.OtherPartyNumber = otherPartyNumber;
                changeCall(state);
            }
        }

        private void changeCall(CallState state)
        {
            lock (lockObj)
            {
                if (currentCall == null)
                {
                    Console.WriteLine("No call");
                    return;
                }
                CallStatus callStatus = new CallStatus();
                callStatus.CallID = currentCall.CallID;
                callStatus.Incoming = currentCall.Incoming;
                callStatus.OtherPartyNumber = currentCall.OtherPartyNumber;
                callStatus.State = state;
                if (state == CallState.Disconnected)
                    currentCall = null;
                Console.WriteLine(string.Format("Call {0} {1} {2}", callStatus.CallID, callStatus.OtherPartyNumber, state));
                if (OnCallStatusChanged != null)
                    OnCallStatusChanged(this, callStatus);
            }
        }
    }

    public static class Program
    {
        /// <summary>
        /// Arguments: the plug-in assemblies. Commands: login EXTENSION, ring NUMBER, dial NUMBER,
        /// answer, hangup, quit.
        /// </summary>
        public static void Main(string[] args)
        {
            Phone phone = new Phone();
            foreach (string file in args)
            {
                foreach (Type type in Assembly.LoadFrom(Path.GetFullPath(file)).GetTypes())
                {
                    if (!type.IsDefined(typeof(CRMPluginLoaderAttribute), false))
                        continue;
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (method.IsDefined(typeof(CRMPluginInitializerAttribute), false))
                            method.Invoke(null, new object[] { phone });
                    }
                }
                Console.WriteLine("Loaded " + file);
            }

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                string command = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
                string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
                if (command == "login" && argument.Length > 0)
                    phone.Login(argument);
                else if (command == "ring" && argument.Length > 0)
                    phone.Ring(argument);
                else if (command == "dial" && argument.Length > 0)
                    phone.Dial(argument);
                else if (command == "answer")
                    phone.Answer();
                else if (command == "hangup")
                    phone.HangUp();
                else if (command == "quit")
                    break;
                else if (command.Length > 0)
                    Console.WriteLine("Commands: login EXTENSION, ring NUMBER, dial NUMBER, answer, hangup, quit");
            }
        }
    }
}
