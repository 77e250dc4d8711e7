using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    /// <summary>
    /// The frame of the tests of a plug-in that works with a stand-in server: each test runs the
    /// stand-in in a process of its own on a fresh copy of its data, the Outbound Call Listener as
    /// its service does, and the plug-in as the main program holds it, started with the settings
    /// given.
    /// </summary>
    public abstract class StandInPluginTests : IDisposable
    {
        protected readonly PhoneFixture phone;
        protected readonly ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        protected readonly CallManager callManager = new CallManager();
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "brivolia-tests", Guid.NewGuid().ToString("N"));
        protected readonly List<string> output = new List<string>();
        protected readonly IPlugin plugin;
        protected Call lastCall;
        private readonly string dataFile;
        private readonly Process standIn;
        private readonly OutboundCallListenerManager listener = new OutboundCallListenerManager();

        /// <param name="program">The stand-in, whose data file has its name with ".xml".</param>
        /// <param name="settings">Keys and values of the plug-in's section; the password is stored
        /// encrypted.</param>
        protected StandInPluginTests(PhoneFixture phone, string program, int port, string section, string[] settings, string password, Func<IPlugin> createPlugin)
        {
            this.phone = phone;
            Directory.CreateDirectory(folder);
            dataFile = Path.Combine(folder, program + ".xml");
            File.Copy(Path.Combine(OutlookTests.BinFolder, program + ".xml"), dataFile);
            for (int i = 0; i < settings.Length; i += 2)
                configurationManager.SetValue(section, settings[i], settings[i + 1]);
            configurationManager.SetCryptedValue(section, "Password", password);

            standIn = PhoneFixture.StartStandIn(string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(OutlookTests.BinFolder, program + ".exe"), port, dataFile), output);
            plugin = createPlugin();
            try
            {
                OutlookTests.WaitForOutput(output, "Listening");
                plugin.Start();
            }
            catch
            {
                Dispose();
                throw;
            }
            callManager.ActivePlugin = plugin;
            callManager.OnCallChanged += delegate(Call call) { lastCall = call; };
            callManager.Start();
        }

        public void Dispose()
        {
            listener.Dispose();
            if (callManager.ActivePlugin != null)
                callManager.Stop();
            plugin.Stop();
            if (!standIn.HasExited)
                standIn.StandardInput.WriteLine("quit");
            if (!standIn.WaitForExit(10000))
                standIn.Kill();
        }

        /// <summary>
        /// Runs the action while the plug-in's click-to-dial requests go to the call manager, as
        /// the main program joins them.
        /// </summary>
        protected void withClickToDial(Action action)
        {
            plugin.OnOutboundCallRequest += callManager.OnOutboundCallRequest;
            try
            {
                action();
            }
            finally
            {
                plugin.OnOutboundCallRequest -= callManager.OnOutboundCallRequest;
            }
        }

        /// <summary>
        /// Sends each request to the listener as a browser does. A request without an error text
        /// is not reported; any other is logged with its text and shown in a message box, which
        /// the user closes once it is on the screen, and the next request is handled after that.
        /// </summary>
        protected static void browseAndCloseErrors(string logName, string[] requests, string[] errors)
        {
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRIVOLIA CRM Integration", logName);
            Func<string, int> logged = text => readLog(log).Split(new string[] { text }, StringSplitOptions.None).Length;
            for (int i = 0; i < requests.Length; i++)
            {
                string text = errors[i] ?? "The call request could not be processed";
                int before = logged(text);
                OutboundCallListenerTests.browse(requests[i] + "\r\n\r\n");
                if (errors[i] == null)
                {
                    System.Threading.Thread.Sleep(1000);
                    Assert.Equal(before, logged(text));
                    continue;
                }
                CallHandlingTests.WaitFor(() => logged(text) > before && Application.OpenForms.Cast<Form>().Any(form => form.Visible));
                foreach (Form messageBox in Application.OpenForms.Cast<Form>().ToList())
                    messageBox.Invoke(new MethodInvoker(messageBox.Close));
                CallHandlingTests.WaitFor(() => Application.OpenForms.Count == 0);
            }
        }

        /// <summary>
        /// The listener stops while the plug-in is connected to it, then the plug-in stops: the
        /// attempt to reconnect that would come 10 seconds after the drop does not come.
        /// </summary>
        protected void stopAfterListenerDropEndsTheReconnects(string logName)
        {
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRIVOLIA CRM Integration", logName);
            listener.Dispose();
            System.Threading.Thread.Sleep(1000);
            plugin.Stop();
            int before = readLog(log).Length;
            System.Threading.Thread.Sleep(11000);
            Assert.DoesNotContain("re-connect", readLog(log).Substring(before));
        }

        /// <summary>
        /// The log's text, read while the plug-in may write it; an ordinary read would make the
        /// plug-in's write fail.
        /// </summary>
        protected static string readLog(string log)
        {
            if (!File.Exists(log))
                return string.Empty;
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// The stand-in's data as it stands in its file.
        /// </summary>
        protected XmlDocument data()
        {
            XmlDocument document = new XmlDocument();
            document.Load(dataFile);
            return document;
        }

        protected XmlNode find(string xpath)
        {
            return data().SelectSingleNode(xpath);
        }
    }
}
