using System.Drawing;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Raised by a plug-in when its CRM asks to dial; contact.Phone.Number is the number to call.
    /// </summary>
    public delegate void OutboundCallRequestHandler(object sender, Contact contact);

    /// <summary>
    /// A CRM plug-in of the main program. Start may throw ApplicationException with a text for the
    /// user; the contact members take and give contacts in the plug-in's own format, so a contact
    /// passed back should be the one this plug-in returned.
    /// </summary>
    public interface IPlugin
    {
        event OutboundCallRequestHandler OnOutboundCallRequest;

        void Start();
        void Stop();
        void ReloadConfiguration();
        string GetName();
        Icon GetIcon();
        PluginConfigurationControl GetConfigurationControl();
        bool HasToStoreCallInformation { get; set; }

        Contact GetContactInformation(string contactNumber);
        void ShowContactRecord(Contact contact);
        void CreateContactRecord(Contact contact);

        void StoreCallInformation(CallInformation callInformation);

        /// <summary>
        /// Throws when the plug-in cannot work; the main program calls it repeatedly for its status.
        /// </summary>
        void VerifyPluginState();
        string GetAdditionalWorkingStatusInformation();
    }
}
