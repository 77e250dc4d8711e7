using System;
using System.Net;
using System.Text;
using System.Threading;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// A client of the Outbound Call Listener. Connect throws when the listener cannot be reached.
    /// Each request that the listener forwards (its raw text, up to and including the blank line
    /// that ends an HTTP request) is raised as one OnDataArrival, on the client's reading thread;
    /// when the listener closes the link, OnDisconnect is raised, and Connect may be called again
    /// on the same instance.
    /// </summary>
    public class TcpClient : IDisposable
    {
        public delegate void DataArrivalHandler(string data);
        public delegate void DisconnectHandler();

        public event DataArrivalHandler OnDataArrival;
        public event DisconnectHandler OnDisconnect;

        private System.Net.Sockets.TcpClient client;
        private bool disposed;

        public void Connect(IPEndPoint endPoint)
        {
            System.Net.Sockets.TcpClient newClient = new System.Net.Sockets.TcpClient();
            newClient.Connect(endPoint);
            client = newClient;
            Thread reader = new Thread(receive);
            reader.IsBackground = true;
            reader.Start(newClient);
        }

        private void receive(object state)
        {
            System.Net.Sockets.TcpClient connectedClient = (System.Net.Sockets.TcpClient)state;
            StringBuilder pending = new StringBuilder();
            Decoder decoder = Encoding.UTF8.GetDecoder();
            byte[] buffer = new byte[4096];
            char[] chars = new char[4096];
            try
            {
                int count;
                while ((count = connectedClient.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
                    int end;
                    while ((end = pending.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal)) >= 0)
                    {
                        string request = pending.ToString(0, end + 4);
                        pending.Remove(0, end + 4);
                        if (OnDataArrival != null)
                            OnDataArrival(request);
                    }
                }
            }
            catch (Exception)
            {
                // A broken link counts as a disconnection.
            }
            connectedClient.Close();
            if (!disposed && connectedClient == client && OnDisconnect != null)
                OnDisconnect();
        }

        public void Dispose()
        {
            disposed = true;
            if (client != null)
                client.Close();
        }
    }
}
