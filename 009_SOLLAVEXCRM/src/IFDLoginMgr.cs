/*
 * Logs in to a CRM web service over internet-facing deployment by asking a discovery service for
 * the user's organizations and then for a ticket. The constructor stores the connection and
 * credential settings. Login uses them for two discovery requests and returns a CrmService pointed
 * at the organization's discovered URL, carrying the ticket.
 */
namespace SOLLAVEX.CRM
{
    using System;
    using System.Collections.Generic;
    using SOLLAVEX.CRM.DynamicsCrm;
    using SOLLAVEX.CRM.DynamicsCrm.Discovery;

    /// <summary>
    /// Login manager whose organization name comes from the base class and must exactly match a
    /// name returned by discovery.
    /// </summary>
    public class IFDLoginMgr : AbsLoginMgr
    {
        private string server;
        private int port;
        private string userId;
        private string password;
        private bool useSecureConnection;

        public IFDLoginMgr(string organization, string server, int port, string userName, string password, string domain, bool useSecureConnection) : base(organization)
        {
            this.server = server;
            this.port = port;
            this.userId = string.IsNullOrEmpty(domain) ? userName : domain + @"\" + userName;
            this.password = password;
            this.useSecureConnection = useSecureConnection;
        }

        public override CrmService Login()
        {
            string discoveryServiceUrl = string.Format("http{2}://{0}{1}/MSCRMServices/2007/SPLA/CrmDiscoveryService.asmx", new object[] { this.server, (this.port == 80) ? string.Empty : (":" + this.port), this.useSecureConnection ? "s" : string.Empty });
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Starting discovery from URL: " + discoveryServiceUrl);
            CrmDiscoveryService discoveryCrmService = new CrmDiscoveryService();
            discoveryCrmService.Url = discoveryServiceUrl;
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Sending RetrieveOrganizationsRequest with UserId='" + this.userId + "' and the provided password.");
            RetrieveOrganizationsRequest request = new RetrieveOrganizationsRequest();
            request.UserId = this.userId;
            request.Password = this.password;
            RetrieveOrganizationsResponse response = discoveryCrmService.Execute(request) as RetrieveOrganizationsResponse;
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Locating the organization from response.");
            OrganizationDetail organizationDetail = null;
            // Uses ordinal, case-sensitive equality, and the first matching detail wins.
            foreach (OrganizationDetail detail in response.OrganizationDetails)
            {
                if (detail.OrganizationName == base.organization)
                {
                    organizationDetail = detail;
                    break;
                }
            }
            // The organization was not found, including when discovery returned no organizations
            // at all. The log then lists every returned name in quotes so a typo in the configured
            // name can be spotted.
            if (organizationDetail == null)
            {
                List<string> availableOrgNames = new List<string>(response.OrganizationDetails.Length);
                foreach (OrganizationDetail detail2 in response.OrganizationDetails)
                {
                    availableOrgNames.Add("'" + detail2.OrganizationName + "'");
                }
                string availableOrgNamesSerialized = string.Join(", ", availableOrgNames.ToArray());
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Organization name '" + base.organization + "' could not be found. Available organizations are: " + availableOrgNamesSerialized);
                // The localized message is formatted with the configured organization name as its
                // only argument.
                throw new Exception(string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.InvalidOrganizationName"), args: new object[] { base.organization }));
            }
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Organization found, sending RetrieveCrmTicketRequest with OrganizationName='" + organizationDetail.OrganizationName + "' - UserId='" + this.userId + "' and the provided password.");
            // The ticket is requested from the same discovery endpoint with the same credentials,
            // using the name exactly as discovery reported it.
            RetrieveCrmTicketRequest ticketRequest = new RetrieveCrmTicketRequest();
            ticketRequest.OrganizationName = organizationDetail.OrganizationName;
            ticketRequest.UserId = this.userId;
            ticketRequest.Password = this.password;
            RetrieveCrmTicketResponse ticketResponse = discoveryCrmService.Execute(ticketRequest) as RetrieveCrmTicketResponse;
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "RetrieveCrmTicketResponse received with ExpirationDate='" + ticketResponse.ExpirationDate + "'.");
            CrmAuthenticationToken authToken = new CrmAuthenticationToken();
            authToken.AuthenticationType = 2;
            authToken.OrganizationName = organizationDetail.OrganizationName;
            authToken.CrmTicket = ticketResponse.CrmTicket;
            CrmService crmService = new CrmService();
            // The service URL comes from discovery, not from the server and port given to the
            // constructor.
            crmService.Url = organizationDetail.CrmServiceUrl;
            crmService.CrmAuthenticationTokenValue = authToken;
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Using web service from discovered URL: " + organizationDetail.CrmServiceUrl);
            return crmService;
        }

        /// <summary>
        /// Returns false because the service URL is taken from discovery rather than built from the
        /// organization name.
        /// </summary>
        public override bool IsOrganizationRequiredInUrl()
        {
            return false;
        }
    }
}
