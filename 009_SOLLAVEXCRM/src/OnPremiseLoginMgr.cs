/*
 * Connects to an on-premise Dynamics CRM deployment: it builds a discovery-service URL from the
 * stored server settings, asks that service for the list of organizations, and picks the one whose
 * name matches the organization passed to the base class. It then returns a CrmService proxy that
 * points at the service URL reported for that organization. The proxy carries an authentication
 * token and the same credentials used for discovery. Each step is logged to a file under the
 * application-data folder, and an unmatched name throws after logging the names that were
 * available.
 */
namespace SOLLAVEX.CRM
{
   using System;
   using System.Net;
   using System.Collections.Generic;

   using SOLLAVEX.CRM.DynamicsCrm;
   using SOLLAVEX.CRM.DynamicsCrm.Discovery;

   public class OnPremiseLoginMgr : AbsLoginMgr
   {
      // Fields
      private string server;
      /// <summary>
      /// Port 80 is left out of the discovery URL, and any other value is appended as ":port".
      /// </summary>
      private int port;
      /// <summary>
      /// When true, both web-service calls use the process's default credentials, and userName,
      /// password and domain are ignored.
      /// </summary>
      private bool useDefaultCredentials;
      private string userName;
      private string password;
      private string domain;
      private bool useSecureConnection;

      // Constructors
      public OnPremiseLoginMgr(string organization, string server, int port, bool useDefaultCredentials, string userName, string password, string domain, bool useSecureConnection)
         : base(organization)
      {
         this.server = server;
         this.port = port;
         this.useDefaultCredentials = useDefaultCredentials;
         this.userName = userName;
         this.password = password;
         this.domain = domain;
         this.useSecureConnection = useSecureConnection;
      }

      // Methods
      public override CrmService Login()
      {
         string urlAddress = string.Format("http{2}://{0}{1}/MSCRMServices/2007/AD/CrmDiscoveryService.asmx", server, (port == 80) ? string.Empty : (":" + port), (useSecureConnection) ? "s" : string.Empty);

         LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Starting discovery from URL: " + urlAddress);

         CrmDiscoveryService discoveryService = new CrmDiscoveryService();
         discoveryService.Url = urlAddress;
         discoveryService.UseDefaultCredentials = useDefaultCredentials;

         // Explicit credentials are set only when default credentials are off.
         if (!useDefaultCredentials)
         {
            discoveryService.Credentials = new NetworkCredential(userName, password, domain);
         }

         LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Sending RetrieveOrganizationsRequest with the provided credentials.");

         // Execute the RetrieveOrganization message.
         RetrieveOrganizationsRequest req = new RetrieveOrganizationsRequest();
         RetrieveOrganizationsResponse ret = (discoveryService.Execute(req) as RetrieveOrganizationsResponse);

         LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Locating the organization from response.");

         // Locate the desired organization detail in the RetrieveOrganizationResponse.
         OrganizationDetail actualDetail = null;
         // Names are compared with ordinary string equality, so the match is case-sensitive and
         // the first matching entry is used.
         foreach (OrganizationDetail detail in ret.OrganizationDetails)
         {
            if (detail.OrganizationName == organization)
            {
               actualDetail = detail;
               break;
            }
         }
         if (actualDetail == null)
         {
            // The list of available names exists only to make the log entry useful when the
            // configured name is misspelled.
            var availableOrgs = new List<string>(ret.OrganizationDetails.Length);
            foreach (OrganizationDetail item in ret.OrganizationDetails)
            {
               availableOrgs.Add("'" + item.OrganizationName + "'");
            }
            string availableOrgNames = String.Join(", ", availableOrgs.ToArray());
            LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Organization name '" + organization + "' could not be found. Available organizations are: " + availableOrgNames);
            // The localized message is a format string that receives the requested organization
            // name as its first argument.
            throw new Exception(string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsPlugin.Error.InvalidOrganizationName"), organization));
         }

         LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Organization found with OrganizationName='" + actualDetail.OrganizationName + "'.");

         CrmAuthenticationToken token = new CrmAuthenticationToken();
         token.AuthenticationType = 0;
         token.OrganizationName = actualDetail.OrganizationName;

         CrmService CRMService = new CrmService();
         // The proxy uses the URL returned by discovery, not the configured server and port.
         CRMService.Url = actualDetail.CrmServiceUrl; //URL to the CrmService from the DiscoveryService
         CRMService.CrmAuthenticationTokenValue = token;
         // The credentials are set again because the CrmService proxy is a separate object from
         // the discovery proxy.
         CRMService.Credentials = useDefaultCredentials ? CredentialCache.DefaultCredentials : new NetworkCredential(userName, password, domain);

         LogHelper.Log(System.Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Using web service from discovered URL: " + actualDetail.CrmServiceUrl);

         return CRMService; //Return the web reference object with all of it's proper authentication info
      }

      public override bool IsOrganizationRequiredInUrl()
      {
         // Login depends on an organization name, so this manager reports that one is required.
         return true;
      }
   }
}
