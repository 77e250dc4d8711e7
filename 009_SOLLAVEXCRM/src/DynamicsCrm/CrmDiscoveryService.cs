/*
 * SOAP client types for the CRM discovery service. Execute sends any Request subclass and returns
 * the server's Response as the base type; the caller casts it to the subclass it asked for. The
 * XmlInclude lists on Request and Response let the serializer write and read the two concrete
 * pairs, organizations and tickets, with their xsi:type. ExecuteCompletedEventArgs carries the
 * same Response for a call that completes asynchronously.
 */
namespace SOLLAVEX.CRM.DynamicsCrm.Discovery
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// The CRM 4.0 discovery service (CrmDiscoveryService.asmx): lists the organizations a user can
    /// reach and, for an Internet-facing deployment, issues tickets.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="CrmDiscoveryServiceSoap", Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public partial class CrmDiscoveryService : SoapHttpClientProtocol
    {
        /// <summary>
        /// The SOAP action, namespaces and wrapped literal style must match the service's
        /// description; otherwise the server rejects or misreads the call.
        /// </summary>
        [SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2007/CrmDiscoveryService/Execute", RequestNamespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService", ResponseNamespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Response Execute(Request Request)
        {
            // Invoke blocks until the reply arrives. A SOAP fault from the server surfaces as a
            // SoapException.
            object[] results = this.Invoke("Execute", new object[] {
                        Request});
            // The single return value is the Response. A RetrieveOrganizationsRequest comes back
            // as a RetrieveOrganizationsResponse.
            return ((Response)(results[0]));
        }
    }

    [XmlIncludeAttribute(typeof(RetrieveOrganizationsRequest))]
    [XmlIncludeAttribute(typeof(RetrieveCrmTicketRequest))]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public abstract partial class Request
    {
    }

    [XmlIncludeAttribute(typeof(RetrieveOrganizationsResponse))]
    [XmlIncludeAttribute(typeof(RetrieveCrmTicketResponse))]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public abstract partial class Response
    {
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public partial class RetrieveOrganizationsRequest : Request
    {
        public string UserId;
        public string Password;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public partial class RetrieveOrganizationsResponse : Response
    {
        /// <summary>
        /// Each entry pairs an organization's name with the CrmService address for that
        /// organization.
        /// </summary>
        public OrganizationDetail[] OrganizationDetails;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public partial class OrganizationDetail
    {
        public string OrganizationName;
        public string CrmServiceUrl;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public partial class RetrieveCrmTicketRequest : Request
    {
        /// <summary>
        /// Names the organization the ticket is issued for.
        /// </summary>
        public string OrganizationName;
        public string UserId;
        public string Password;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    public partial class RetrieveCrmTicketResponse : Response
    {
        /// <summary>
        /// The ticket goes into CrmAuthenticationToken.CrmTicket with AuthenticationType 2. The
        /// expiry is kept as unparsed text.
        /// </summary>
        public string CrmTicket;
        public string ExpirationDate;
    }

    public partial class ExecuteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal ExecuteCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public Response Result
        {
            get
            {
                // This throws if the call failed or was cancelled, so Result only returns after a
                // successful call.
                this.RaiseExceptionIfNecessary();
                return ((Response)(this.results[0]));
            }
        }
    }
}
