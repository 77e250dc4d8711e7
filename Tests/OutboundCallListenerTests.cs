/*
 * Starts an OutboundCallListenerManager and checks three things. HTTP requests sent to one
 * loopback port get a 204 reply and are forwarded, whole, to every client connected on a second
 * port. A request the browser breaks off is dropped. Disposing the manager disconnects the clients
 * and closes both ports. browse is shared with other tests that send click-to-dial requests the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace SOLLAVEX.CRM.Tests
{
    // The listener's ports are the ones the Salesforce tests' listener takes.
    [Collection("Phone")]
    public class OutboundCallListenerTests
    {
        /// <summary>
        /// Requests arrive on the first endpoint as a browser would send them; subscribers connect
        /// on the second.
        /// </summary>
        private static readonly IPEndPoint requests = new IPEndPoint(IPAddress.Loopback, 47280);
        private static readonly IPEndPoint clients = new IPEndPoint(IPAddress.Loopback, 47281);

        [Fact]
        public void BrowserRequestsReachEveryConnectedClientUntilTheListenerStops()
        {
            OutboundCallListenerManager manager = new OutboundCallListenerManager();
            // The lists are filled from the client's data event and locked on both sides, since
            // the asserts read them from the test thread.
            List<string> first = new List<string>(), second = new List<string>();
            bool firstDisconnected = false;
            TcpClient firstClient = connect(first, () => firstDisconnected = true);

            // A request that the browser breaks off is not forwarded.
            using (Socket browser = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // The request line ends in a single CRLF with no blank line after it, so the
                // request is still incomplete when the socket closes.
                browser.Connect(requests);
                browser.Send(Encoding.ASCII.GetBytes("GET /?type=contact&id=1 HTTP/1.1\r\n"));
            }
            string request = "GET /?type=contact&id=42&phone_type=phone_work HTTP/1.1\r\nHost: 127.0.0.1:47280\r\n\r\n";
            Assert.StartsWith("HTTP/1.1 204", browse(request));
            // Polls under the same lock the data handler takes.
            CallHandlingTests.WaitFor(() => { lock (first) return first.Count == 1; });
            // The request is forwarded unchanged, headers included.
            Assert.Equal(request, first[0]);

            TcpClient secondClient = connect(second, () => { });
            browse("GET /?type=lead&id=7&phone_type=phone_mobile HTTP/1.1\r\n\r\n");
            // One request reaches both clients, so first now holds two entries.
            CallHandlingTests.WaitFor(() => { lock (second) return second.Count == 1 && first.Count == 2; });
            Assert.StartsWith("GET /?type=lead&id=7", second[0]);

            // After Dispose the first client sees its disconnect, and both ports refuse new
            // connections.
            manager.Dispose();
            CallHandlingTests.WaitFor(() => firstDisconnected);
            Assert.Throws<SocketException>(() => browse(request));
            Assert.Throws<SocketException>(() => new TcpClient().Connect(clients));
            firstClient.Dispose();
            secondClient.Dispose();
        }

        private static TcpClient connect(List<string> received, Action disconnected)
        {
            TcpClient client = new TcpClient();
            // The handlers are attached before Connect, so data arriving right after the link
            // opens is not missed.
            client.OnDataArrival += data => { lock (received) received.Add(data); };
            client.OnDisconnect += () => disconnected();
            client.Connect(clients);
            // The listener takes the link on its own thread.
            Thread.Sleep(500);
            return client;
        }

        internal static string browse(string request)
        {
            using (Socket browser = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                browser.Connect(requests);
                browser.Send(Encoding.ASCII.GetBytes(request));
                byte[] buffer = new byte[1024];
                // Only a single Receive of up to 1024 bytes is read, which is enough for the
                // status line the callers check.
                return Encoding.ASCII.GetString(buffer, 0, browser.Receive(buffer));
            }
        }
    }
}
