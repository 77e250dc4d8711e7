using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SOLLAVEX.CRM {
    /// <summary>
    /// Listens on the loopback address on two ports from the listener's INI file: browsers send
    /// click-to-dial requests to RequestsPort, and CRM plug-ins connect to ClientsPort. The raw
    /// text of each browser request, up to and including the blank line that ends it, is sent to
    /// every connected plug-in; the browser is answered "204 No Content", so it stays on its page.
    /// </summary>
    public class OutboundCallListenerManager
    {
        private TcpListener requestsListener;
        private TcpListener clientsListener;
        private List<System.Net.Sockets.TcpClient> clients = new List<System.Net.Sockets.TcpClient>();

        public OutboundCallListenerManager()
        {
            ConfigurationManager configurationManager = new ConfigurationManager(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BRIVOLIA CRM Integration"), "BRIVOLIA Outbound Call Listener.ini");
            requestsListener = new TcpListener(IPAddress.Loopback, Convert.ToInt32(configurationManager.GetValue("BRIVOLIA Outbound Call Listener", "RequestsPort", "47280")));
            clientsListener = new TcpListener(IPAddress.Loopback, Convert.ToInt32(configurationManager.GetValue("BRIVOLIA Outbound Call Listener", "ClientsPort", "47281")));
            requestsListener.Start();
            clientsListener.Start();
            startThread(acceptRequests, null);
            startThread(acceptClients, null);
        }

        private static void startThread(ParameterizedThreadStart start, object state)
        {
            Thread thread = new Thread(start);
            thread.IsBackground = true;
            thread.Start(state);
        }

        private void acceptClients(object state)
        {
            try
            {
                while (true)
                {
                    System.Net.Sockets.TcpClient client = clientsListener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(client);
                }
            }
            catch (Exception)
            {
                // Dispose stopped the listener.
            }
        }

        private void acceptRequests(object state)
        {
            try
            {
                while (true)
                    startThread(handleRequest, requestsListener.AcceptTcpClient());
            }
            catch (Exception)
            {
                // Dispose stopped the listener.
            }
        }

        /// <summary>
        /// Reads one request, forwards it if it came whole, and answers the browser.
        /// </summary>
        private void handleRequest(object state)
        {
            using (System.Net.Sockets.TcpClient browser = (System.Net.Sockets.TcpClient)state)
            {
                try
                {
                    NetworkStream stream = browser.GetStream();
                    StringBuilder request = new StringBuilder();
                    byte[] buffer = new byte[4096];
                    int count;
                    while (!request.ToString().EndsWith("\r\n\r\n") && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                        request.Append(Encoding.UTF8.GetString(buffer, 0, count));
                    if (!request.ToString().EndsWith("\r\n\r\n"))
                        return;

                    forward(Encoding.UTF8.GetBytes(request.ToString()));
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 204 No Content\r\nConnection: close\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                }
                catch (Exception)
                {
                    // The browser went away; nothing is left to answer.
                }
            }
        }

        /// <summary>
        /// A client whose link is broken is closed and dropped.
        /// </summary>
        private void forward(byte[] data)
        {
            lock (clients)
            {
                foreach (System.Net.Sockets.TcpClient client in clients.ToArray())
                {
                    try
                    {
                        client.GetStream().Write(data, 0, data.Length);
                    }
                    catch (Exception)
                    {
                        client.Close();
                        clients.Remove(client);
                    }
                }
            }
        }

        /// <summary>
        /// Stops both ports and closes every client link.
        /// </summary>
        public void Dispose()
        {
            requestsListener.Stop();
            clientsListener.Stop();
            lock (clients)
            {
                foreach (System.Net.Sockets.TcpClient client in clients)
                    client.Close();
                clients.Clear();
            }
        }
    }
}
