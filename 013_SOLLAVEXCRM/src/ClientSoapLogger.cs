/*
 * Buffers each SOAP message of a marked call in memory so it can be logged on its way through.
 * ChainStream swaps in a MemoryStream. After serialization the buffered request is logged and then
 * copied to the network stream. Before deserialization the response is copied in, logged and
 * rewound.
 */
using System;
using System.IO;
using System.Text;
using System.Web.Services.Protocols;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Writes the SOAP request and response of each marked web service call to SugarCRM.log,
    /// passing both on unchanged.
    /// </summary>
    public class ClientSoapLogger : SoapExtension
    {
        private Stream wireStream;
        private MemoryStream messageStream;

        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return null;
        }

        public override object GetInitializer(Type serviceType)
        {
            return null;
        }

        public override void Initialize(object initializer)
        {
        }

        public override Stream ChainStream(Stream stream)
        {
            wireStream = stream;
            messageStream = new MemoryStream();
            return messageStream;
        }

        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage)
            {
                case SoapMessageStage.AfterSerialize:
                    log("SOAP request: ");
                    // WriteTo copies the whole buffer whatever the position, so the logged text
                    // and the sent bytes are the same.
                    messageStream.WriteTo(wireStream);
                    break;
                case SoapMessageStage.BeforeDeserialize:
                    wireStream.CopyTo(messageStream);
                    log("SOAP response: ");
                    // CopyTo leaves the position at the end, where deserialization would read
                    // nothing, so the stream is rewound first.
                    messageStream.Position = 0;
                    break;
            }
        }

        private void log(string title)
        {
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", title + Encoding.UTF8.GetString(messageStream.ToArray()));
        }
    }
}
