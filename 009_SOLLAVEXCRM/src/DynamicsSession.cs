using System;
using System.Linq;

using SOLLAVEX.CRM.DynamicsCrm;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// One login to an organization of a CRM 4.0 deployment, on-premise or Internet-facing (IFD);
    /// every operation except Login and Logout throws until Login has set IsActive.
    /// </summary>
    class DynamicsSession
    {
        private CrmService service;
        private string pageBaseUrl;

        public bool IsActive
        {
            get
            {
                return service != null;
            }
        }

        /// <summary>
        /// Record pages are under the server's address, and under the organization's name where
        /// the login manager says so.
        /// </summary>
        public void Login(string organization, string server, int port, bool isInternetFacing, bool useDefaultCredentials, string userName, string password, string domain, bool useSecureConnection)
        {
            AbsLoginMgr loginMgr = isInternetFacing ?
                (AbsLoginMgr)new IFDLoginMgr(organization, server, port, userName, password, domain, useSecureConnection) :
                new OnPremiseLoginMgr(organization, server, port, useDefaultCredentials, userName, password, domain, useSecureConnection);
            service = loginMgr.Login();
            pageBaseUrl = string.Format("http{2}://{0}{1}/", server, (port == 80) ? string.Empty : (":" + port), useSecureConnection ? "s" : string.Empty) +
                (loginMgr.IsOrganizationRequiredInUrl() ? organization + "/" : string.Empty);
        }

        public void Logout()
        {
            service = null;
        }

        /// <summary>
        /// A query that finds nothing proves that the service still answers.
        /// </summary>
        public void ConnectivityTest()
        {
            checkActive();
            new ContactLookupInfo(0, "0").Lookup(service);
        }

        public Contact GetContactInformation(string contactNumber, bool exactMatch)
        {
            checkActive();
            ExtendedContact extendedContact = find(contactNumber, exactMatch);
            return extendedContact == null ? null : extendedContact.Contact;
        }

        public Contact GetContactInformationByAccountId(string phoneType, string accountId)
        {
            return lookup(new AccountLookupInfo(phoneType, accountId));
        }

        public Contact GetContactInformationByContactId(string phoneType, string contactId)
        {
            return lookup(new ContactLookupInfo(phoneType, contactId));
        }

        public Contact GetContactInformationByLeadId(string phoneType, string leadId)
        {
            return lookup(new LeadLookupInfo(phoneType, leadId));
        }

        /// <summary>
        /// The record is found again by its number, which tells its entity; its page is opened in
        /// the default browser.
        /// </summary>
        public void ShowContactRecord(Contact contact)
        {
            checkActive();
            ExtendedContact extendedContact = find(contact.Phone.Number, true);
            if (extendedContact == null)
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsSession.Error.ContactNotFound"));

            string page = extendedContact.ContactType == ContactTypes.Account ? "sfa/accts" : extendedContact.ContactType == ContactTypes.Lead ? "sfa/leads" : "sfa/conts";
            string url = pageBaseUrl + page + "/edit.aspx?id={" + extendedContact.Contact.Id + "}";
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Opening record using URL " + url);
            System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// The contact's company is its parent account, when an account has that name; the number
        /// goes to the attribute of its type.
        /// </summary>
        public void CreateContactRecord(Contact contact)
        {
            checkActive();
            contact crmContact = new contact();
            crmContact.firstname = contact.FirstName;
            crmContact.lastname = contact.LastName;
            crmContact.jobtitle = contact.JobTitle;
            crmContact.emailaddress1 = contact.Email;
            crmContact.address1_line1 = contact.Address;
            switch (contact.Phone.Type)
            {
                case PhoneTypes.Office: crmContact.telephone1 = contact.Phone.Number; break;
                case PhoneTypes.Home: crmContact.telephone2 = contact.Phone.Number; break;
                case PhoneTypes.Mobile: crmContact.mobilephone = contact.Phone.Number; break;
                case PhoneTypes.Fax: crmContact.fax = contact.Phone.Number; break;
                default: crmContact.telephone3 = contact.Phone.Number; break;
            }

            ExtendedContact account = string.IsNullOrEmpty(contact.Company) ? null : new AccountLookupInfo(contact.Company).Lookup(service);
            if (account != null)
            {
                crmContact.parentcustomerid = new Customer();
                crmContact.parentcustomerid.type = EntityName.account.ToString();
                crmContact.parentcustomerid.Value = new Guid(account.Contact.Id);
            }
            service.Create(crmContact);
        }

        /// <summary>
        /// The call becomes a phone call activity regarding the record found again by its number;
        /// a number that is not found is only logged.
        /// </summary>
        public void StoreCallInformation(CallInformation callInformation)
        {
            checkActive();
            ExtendedContact extendedContact = find(callInformation.Contact.Phone.Number, true);
            if (extendedContact == null)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Error storing call information: contact with phone number '" + callInformation.Contact.Phone.Number + "' could not be found.");
                return;
            }

            Contact contact = extendedContact.Contact;
            bool isOutbound = callInformation.CallType == CallTypes.Outbound, isAnswered = callInformation.CallState != CallStates.NotAnswered;
            string activity = isOutbound ? (isAnswered ? "OutboundCallText" : "NotAnweredOutboundCallText") : (isAnswered ? "InboundCallText" : "MissedInboundCallText");

            phonecall call = new phonecall();
            call.subject = string.Format(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsSession.Activities." + activity), contact.FirstName, contact.LastName, contact.Company, contact.Phone.Number);
            call.phonenumber = contact.Phone.Number;
            call.directioncode = new CrmBoolean();
            call.directioncode.Value = isOutbound;
            call.scheduledstart = new CrmDateTime();
            call.scheduledstart.Value = callInformation.Start.ToString("s");
            call.actualdurationminutes = new CrmNumber();
            // Whole minutes rounded up: 61 seconds give 2.
            call.actualdurationminutes.Value = (int)Math.Ceiling((callInformation.End - callInformation.Start).TotalMinutes);
            call.regardingobjectid = new Lookup();
            call.regardingobjectid.type = extendedContact.ContactType == ContactTypes.Account ? EntityName.account.ToString() : extendedContact.ContactType == ContactTypes.Lead ? EntityName.lead.ToString() : EntityName.contact.ToString();
            call.regardingobjectid.Value = new Guid(contact.Id);
            service.Create(call);
        }

        #region Helper Methods

        private void checkActive()
        {
            if (!IsActive)
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Dynamics CRM4 Plugin", "DynamicsSession.Error.NotLoggedIn"));
        }

        private Contact lookup(AbsLookupInfo lookupInfo)
        {
            checkActive();
            ExtendedContact extendedContact = lookupInfo.Lookup(service);
            return extendedContact == null ? null : extendedContact.Contact;
        }

        /// <summary>
        /// First the number itself in contacts, accounts and leads; then, unless the match must be
        /// exact, the like-criteria pass over the three: a number with more digits than
        /// LikeCriteriaLength is found by its last digits.
        /// </summary>
        private ExtendedContact find(string contactNumber, bool exactMatch)
        {
            AbsLookupInfo[] lookups = { new ContactLookupInfo(0, contactNumber), new AccountLookupInfo(0, contactNumber), new LeadLookupInfo(0, contactNumber) };
            string likeCriteria = AbsLookupInfo.GetComparablePart(contactNumber);
            if (!exactMatch && contactNumber.Count(char.IsDigit) > likeCriteria.Length)
                lookups = lookups.Concat(new AbsLookupInfo[] { new ContactLookupInfo(likeCriteria, 1, contactNumber), new AccountLookupInfo(likeCriteria, 1, contactNumber), new LeadLookupInfo(likeCriteria, 1, contactNumber) }).ToArray();
            return lookups.Select(lookupInfo => lookupInfo.Lookup(service)).FirstOrDefault(extendedContact => extendedContact != null);
        }

        #endregion
    }
}
