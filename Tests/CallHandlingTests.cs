/*
 * A single phone process is shared by every test class in the "Phone" collection, including
 * ActTests. It is started by PhoneFixture, logged in, and driven by commands written to its
 * standard input. xUnit runs a collection's tests one after another, so only one test drives the
 * phone at a time. CallHandlingTests connects a CallManager to a RecordingPlugin, makes calls
 * through the phone, and checks what the manager reports through OnCallChanged and what the
 * plug-in is asked to store. WaitFor polls these results, since they arrive on other threads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// The phone stand-in with 007 loaded, in a process of its own as the phone client runs it,
    /// driven by its typed commands. Both processes keep their settings and logs in one test
    /// folder.
    /// </summary>
    public class PhoneFixture : IDisposable
    {
        /// <summary>
        /// A fixed path rather than a per-run one, so it is cleared in the constructor.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "brivolia-tests", "BRIVOLIA CRM Integration");
        private readonly List<string> output = new List<string>();
        private readonly Process phone;

        public PhoneFixture()
        {
            // Set in this process before the phone starts, so the started processes inherit it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.GetDirectoryName(Folder));
            // Deleting the folder means a log left by an earlier run cannot satisfy
            // NotificationWhileTheMainProgramIsNotRunningIsLogged.
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            // The bin folder is taken from the assembly's CodeBase URI, turned into a local path.
            string binFolder = Path.GetDirectoryName(new Uri(typeof(PhoneFixture).Assembly.CodeBase).LocalPath);
            phone = StartStandIn(string.Format("\"{0}\" \"{1}\"", Path.Combine(binFolder, "MyPhone.exe"), Path.Combine(binFolder, "007_SOLLAVEXCRM.dll")), output);
            // Waits for the first printed line, so the login is typed once the process is up.
            CallHandlingTests.WaitFor(() => { lock (output) return output.Count > 0; });
            Type("login 201");
        }

        public void Type(string command)
        {
            phone.StandardInput.WriteLine(command);
        }

        /// <summary>
        /// A stand-in program under Mono, its typed commands on its standard input and each line it
        /// prints added to output.
        /// </summary>
        internal static Process StartStandIn(string arguments, List<string> output)
        {
            Process process = new Process();
            process.StartInfo = new ProcessStartInfo("mono", arguments);
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            // The handler runs on a thread of its own, while tests read the list, so both sides
            // lock it.
            process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e) { lock (output) output.Add(e.Data); };
            process.Start();
            // Reading can begin only after Start. From then on, each line goes to the handler
            // above.
            process.BeginOutputReadLine();
            return process;
        }

        public void Dispose()
        {
            Type("quit");
            if (!phone.WaitForExit(10000))
                phone.Kill();
        }
    }

    /// <summary>
    /// xUnit creates one PhoneFixture for all classes marked with Collection("Phone") and disposes
    /// it after the last of them.
    /// </summary>
    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture>
    {
    }

    [Collection("Phone")]
    public class CallHandlingTests
    {
        private readonly PhoneFixture fixture;
        /// <summary>
        /// xUnit builds a new class instance per test, so each test starts with nothing stored and
        /// nothing created.
        /// </summary>
        private readonly RecordingPlugin plugin = new RecordingPlugin();
        private readonly CallManager callManager = new CallManager();
        private Call lastCall;

        public CallHandlingTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
            callManager.ActivePlugin = plugin;
            // Requests the plug-in raises are passed to the manager, which has the phone dial.
            plugin.OnOutboundCallRequest += new OutboundCallRequestHandler(callManager.OnOutboundCallRequest);
            callManager.OnCallChanged += delegate(Call call) { lastCall = call; };
        }

        [Fact]
        public void RungCallIsLookedUpAndStoredAsAnsweredWhenItEnds()
        {
            // Storing is switched on before the call, so the hangup sends the ended call to
            // StoreCallInformation.
            plugin.HasToStoreCallInformation = true;
            callManager.Start();
            try
            {
                fixture.Type("ring 0612345678");
                WaitFor(() => lastCall != null);
                Assert.Equal("0612345678", lastCall.Number);
                Assert.Equal(CallTypes.Inbound, lastCall.CallType);
                Assert.Equal("Ada", lastCall.Contact.FirstName);

                fixture.Type("answer");
                WaitFor(() => lastCall.Answered);
                fixture.Type("hangup");
                WaitFor(() => plugin.Stored != null);
                // "7" is the id RecordingPlugin gives the contact it knows for 0612345678.
                Assert.Equal("7", plugin.Stored.Contact.Id);
                Assert.Equal(CallTypes.Inbound, plugin.Stored.CallType);
                // A call that was answered before hangup is stored as NormalCall.
                Assert.Equal(CallStates.NormalCall, plugin.Stored.CallState);
                Assert.True(plugin.Stored.End >= plugin.Stored.Start);
            }
            finally
            {
                // Stopping in finally means a failed assert does not leave this manager handling
                // the next test's calls.
                callManager.Stop();
            }
        }

        [Fact]
        public void UnansweredCallIsStoredWithItsNumberOnlyWhenTheCheckBoxIsOn()
        {
            callManager.Start();
            try
            {
                plugin.HasToStoreCallInformation = false;
                fixture.Type("dial 0999");
                WaitFor(() => lastCall != null);
                fixture.Type("hangup");
                WaitFor(() => lastCall.Ended);
                // With the setting off, an ended call is never passed to the plug-in.
                Assert.Null(plugin.Stored);

                plugin.HasToStoreCallInformation = true;
                fixture.Type("dial 0888");
                // lastCall still holds the ended call to 0999, so the wait is for the new number
                // and not for null.
                WaitFor(() => lastCall.Number == "0888");
                Assert.Null(lastCall.Contact);
                fixture.Type("hangup");
                WaitFor(() => plugin.Stored != null);
                // The unknown number has no contact, yet it is stored with a contact holding just
                // the number, as NotAnswered because it was never answered.
                Assert.Equal("0888", plugin.Stored.Contact.Phone.Number);
                Assert.Equal(CallTypes.Outbound, plugin.Stored.CallType);
                Assert.Equal(CallStates.NotAnswered, plugin.Stored.CallState);
            }
            finally
            {
                callManager.Stop();
            }
        }

        [Fact]
        public void OutboundCallRequestIsDialedByThePhone()
        {
            callManager.Start();
            try
            {
                // The request goes from the plug-in's event to CallManager.OnOutboundCallRequest,
                // then to the phone, which reports the outbound call back.
                plugin.RequestOutboundCall(new Contact("0555"));
                WaitFor(() => lastCall != null);
                Assert.Equal("0555", lastCall.Number);
                Assert.Equal(CallTypes.Outbound, lastCall.CallType);
                fixture.Type("hangup");
                WaitFor(() => lastCall.Ended);
            }
            finally
            {
                callManager.Stop();
            }
        }

        [Fact]
        public void ClosingTheMainProgramWritesIsInitializedFalse()
        {
            ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
            // The form gets no plug-ins. The defaults passed to GetValue are the opposite of the
            // expected values, so a missing setting fails each assert.
            MainForm mainForm = new MainForm(new IPlugin[0]);
            mainForm.Show();
            Assert.Equal("True", configurationManager.GetValue("BRIVOLIA CRM Integration", "IsInitialized", "False"));
            mainForm.Close();
            Assert.Equal("False", configurationManager.GetValue("BRIVOLIA CRM Integration", "IsInitialized", "True"));
        }

        /// <summary>
        /// In the main window: the names typed for an unknown caller stay when the call is
        /// answered, and the record created from them is the call's contact, shown and stored.
        /// </summary>
        [Fact]
        public void CreatedRecordFromTypedDetailsBecomesTheCallsContact()
        {
            // Storing is enabled before the form takes the plug-in.
            plugin.HasToStoreCallInformation = true;
            MainForm mainForm = new MainForm(new IPlugin[] { plugin });
            mainForm.Show();
            try
            {
                TextBox firstName = (TextBox)mainForm.Controls.Find("txtFirstName", true)[0];
                Button createRecordButton = (Button)mainForm.Controls.Find("createRecordButton", true)[0];
                fixture.Type("ring 0899777001");
                // The button is enabled once the form has shown the unknown caller.
                waitShown(() => createRecordButton.Enabled);
                firstName.Text = "Grace";
                fixture.Type("answer");
                // Answering updates the call in the form, but the first name typed before the
                // answer must remain.
                waitShown(() => mainForm.Controls.Find("lblCallState", true)[0].Text.EndsWith("answered"));
                Assert.Equal("Grace", firstName.Text);

                // Creating the record hands the typed details to the plug-in. Its next lookup of
                // the number then finds that record, which enables the show button.
                createRecordButton.PerformClick();
                waitShown(() => mainForm.Controls.Find("showRecordButton", true)[0].Enabled);
                fixture.Type("hangup");
                WaitFor(() => plugin.Stored != null);
                // The stored call carries the created record, not a contact with just the number.
                Assert.Equal("Grace", plugin.Stored.Contact.FirstName);
            }
            finally
            {
                mainForm.Close();
            }
        }

        [Fact]
        public void NotificationWhileTheMainProgramIsNotRunningIsLogged()
        {
            // No CallManager is started in this test, so the phone's notifier finds the main
            // program not running and writes this to its log in the fixture folder.
            string log = Path.Combine(fixture.Folder, "CallNotifier.log");
            fixture.Type("ring 0777");
            fixture.Type("hangup");
            WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("'BRIVOLIA CRM Integration.exe' is not running"));
        }

        /// <summary>
        /// Polls up to 200 times, 50 ms apart (about 10 seconds), then asserts once more, so a
        /// timeout fails the test.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        /// <summary>
        /// Waits while the window shows what the call manager hands it on its thread.
        /// </summary>
        private static void waitShown(Func<bool> condition)
        {
            // DoEvents runs the messages posted to this thread before each check, so the window's
            // updates are shown before the condition is checked.
            WaitFor(() => { Application.DoEvents(); return condition(); });
        }

        /// <summary>
        /// A CRM plug-in that knows one contact and the one it was asked to create, and keeps the
        /// last call it was asked to store.
        /// </summary>
        private class RecordingPlugin : IPlugin
        {
            public event OutboundCallRequestHandler OnOutboundCallRequest;
            /// <summary>
            /// Volatile because the manager writes it on its own thread and the test thread reads
            /// it.
            /// </summary>
            public volatile CallInformation Stored;
            private volatile Contact created;

            public bool HasToStoreCallInformation { get; set; }

            public void RequestOutboundCall(Contact contact)
            {
                OnOutboundCallRequest(this, contact);
            }

            /// <summary>
            /// Like Salesforce's lookup, answers through a reply posted to the calling thread's
            /// SynchronizationContext, and fails when the reply does not come within two seconds.
            /// </summary>
            public Contact GetContactInformation(string contactNumber)
            {
                // With a WinForms context, the delegate runs only when its thread pumps messages.
                // If the caller is that thread, blocking below lets no reply come, and the wait
                // times out. A thread with no context posts to the thread pool and gets its
                // answer.
                Contact found = null;
                ManualResetEvent replied = new ManualResetEvent(false);
                (SynchronizationContext.Current ?? new SynchronizationContext()).Post(delegate
                {
                    // A created record is matched on its exact number string. Otherwise, only
                    // 0612345678 is known.
                    if (created != null && created.Phone.Number == contactNumber)
                        found = created;
                    else if (contactNumber == "0612345678")
                        found = new Contact("7", "Ada", "Lovelace", "", "", "", "", new Phone(contactNumber, PhoneTypes.Mobile), "");
                    replied.Set();
                }, null);
                // A lookup that blocks its own reply fails here after two seconds with
                // TimeoutException.
                if (!replied.WaitOne(2000))
                    throw new TimeoutException("No reply to the lookup of " + contactNumber);
                return found;
            }

            public void StoreCallInformation(CallInformation callInformation)
            {
                Stored = callInformation;
            }

            public void Start() { }
            public void Stop() { }
            public void ReloadConfiguration() { }
            public string GetName() { return "Recording"; }
            public Icon GetIcon() { return SystemIcons.Application; }
            public PluginConfigurationControl GetConfigurationControl() { return new PluginConfigurationControl(); }
            public void ShowContactRecord(Contact contact) { }
            /// <summary>
            /// Kept so that later lookups of its number return it, as
            /// CreatedRecordFromTypedDetailsBecomesTheCallsContact needs.
            /// </summary>
            public void CreateContactRecord(Contact contact) { created = contact; }
            public void VerifyPluginState() { }
            public string GetAdditionalWorkingStatusInformation() { return string.Empty; }
        }
    }
}
