/*
 * Wraps one Salesforce session: Login authenticates through the enterprise SOAP binding and points
 * it and the metadata binding at the returned server with the same session id, after which every
 * other call reuses those bindings. Lookups are delegated to ContactFinder and field setup to
 * FieldCreator, while creating contacts, opening a record in the browser and logging calls as Task
 * activities query and write through the enterprise binding directly. Most public operations catch
 * SoapException, clear isActive when the message begins with INVALID_SESSION_ID and rethrow, so
 * callers can read IsActive to decide whether to log in again. Login must come first, because
 * until then the bindings carry no session header.
 */
using System;
using System.Text;
using SOLLAVEX.CRM.enterprise;
using System.Web.Services.Protocols;
using Account = SOLLAVEX.CRM.enterprise.Account;
using Contact = SOLLAVEX.CRM.enterprise.Contact;
using Task = SOLLAVEX.CRM.enterprise.Task;
using SOLLAVEX.CRM.metadata;
using SessionHeader = SOLLAVEX.CRM.enterprise.SessionHeader;

namespace SOLLAVEX.CRM
{
    public class SalesforceSession
    {
        #region Private Class FullId

        /// <summary>
        /// Pairs a record id with the object type it was found on; an empty id stands for no match,
        /// which IsValid reports.
        /// </summary>
        private class FullId
        {
            private string id;
            private ContactTypes contactType;

            public FullId()
            {
                id = string.Empty;
            }

            public FullId(string id, ContactTypes contactType)
            {
                this.id = id;
                this.contactType = contactType;
            }

            public string Id
            {
                get { return id; }
            }

            public ContactTypes ContactType
            {
                get { return contactType; }
            }

            public bool IsValid
            {
                get { return !string.IsNullOrEmpty(id); }
            }
        }

        #endregion

        private SforceService binding;
        private MetadataService metadataBinding;
        private bool isActive;
        /// <summary>
        /// Read only for the MaxCompareLength setting used when matching phone numbers in
        /// getContactId.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslash added in front of a
        /// quote is not doubled again; O'Brien becomes O\'Brien inside the quoted literal. Null
        /// stays null.
        /// </summary>
        private static string escapeQueryValue(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Resolves the contact's id to a record by querying Contact, then Lead, then Account,
        /// stopping at the first object that returns rows. Within that object it prefers a row
        /// whose phone fields match the contact's number and otherwise takes the first row; when no
        /// object returns rows the result is an empty, invalid FullId.
        /// </summary>
        private FullId getContactId(SOLLAVEX.CRM.Contact originalContact)
        {
            // Seven digits are compared unless the setting holds a value; a non-numeric setting
            // makes Convert.ToInt32 throw out of this method.
            int maxCompareLength = 7;
            var maxCompareLengthString = configurationManager.GetValue("Salesforce Plug-in", "MaxCompareLength", maxCompareLength.ToString());
            
            if (!string.IsNullOrEmpty(maxCompareLengthString))
            {
                maxCompareLength = Convert.ToInt32(maxCompareLengthString);
            }

            QueryResult qr = binding.query(string.Format("select id, AssistantPhone, Fax, HomePhone, MobilePhone, OtherPhone, Phone from Contact where id = '{0}'", escapeQueryValue(originalContact.Id)));
            if (qr.records != null && qr.records.Length > 0)
            {
                for (int i = 0; i < qr.records.Length; i++)
                {
                    SOLLAVEX.CRM.enterprise.Contact contact = qr.records[i] as SOLLAVEX.CRM.enterprise.Contact;
                    if (contact != null)
                    {
                        foreach (string phone in new string[] { contact.AssistantPhone, contact.Fax, contact.HomePhone, contact.MobilePhone, contact.OtherPhone, contact.Phone })
                        {
                            // The match only chooses among returned rows; it never causes Lead or
                            // Account to be tried when Contact already returned rows.
                            if (PhoneMatchHelper.TelephoneMatches(originalContact.Phone.Number, phone, false, maxCompareLength))
                            {
                                return new FullId(contact.Id, ContactTypes.Contact);
                            }
                        }
                    }
                }

                // Reached when Contact rows exist but none match the number, so the id still
                // resolves to the first Contact row.
                return new FullId(qr.records[0].Id, ContactTypes.Contact);
            }

            // Queried only when no Contact row has this id; leads follow the same
            // match-then-first-row rule with their three phone fields.
            QueryResult qr2 = binding.query(string.Format("select id, Fax, MobilePhone, Phone from Lead where id = '{0}'", escapeQueryValue(originalContact.Id)));
            if (qr2.records != null && qr2.records.Length > 0)
            {
                for (int i = 0; i < qr2.records.Length; i++)
                {
                    SOLLAVEX.CRM.enterprise.Lead lead = qr2.records[i] as SOLLAVEX.CRM.enterprise.Lead;
                    if (lead != null)
                    {
                        foreach (string phone in new string[] { lead.Fax, lead.MobilePhone, lead.Phone })
                        {
                            if (PhoneMatchHelper.TelephoneMatches(originalContact.Phone.Number, phone, false, maxCompareLength))
                            {
                                return new FullId(lead.Id, ContactTypes.Lead);
                            }
                        }
                    }
                }

                return new FullId(qr2.records[0].Id, ContactTypes.Lead);
            }

            // Last object tried; an Account record is checked against its Fax and Phone only.
            QueryResult qr3 = binding.query(string.Format("select id, Fax, Phone from Account where id = '{0}'", escapeQueryValue(originalContact.Id)));
            if (qr3.records != null && qr3.records.Length > 0)
            {
                for (int i = 0; i < qr3.records.Length; i++)
                {
                    SOLLAVEX.CRM.enterprise.Account lead = qr3.records[i] as SOLLAVEX.CRM.enterprise.Account;
                    if (lead != null)
                    {
                        foreach (string phone in new string[] { lead.Fax, lead.Phone })
                        {
                            if (PhoneMatchHelper.TelephoneMatches(originalContact.Phone.Number, phone, false, maxCompareLength))
                            {
                                return new FullId(lead.Id, ContactTypes.Account);
                            }
                        }
                    }
                }

                return new FullId(qr3.records[0].Id, ContactTypes.Account);
            }

            // The empty id makes IsValid false, so callers treat the contact as not found and
            // ignore the type.
            return new FullId(string.Empty, ContactTypes.Contact);
        }

        /// <summary>
        /// Returns the first Account whose Name equals the company, or an empty string when there
        /// is none, which CreateContactRecord takes as the signal to create one.
        /// </summary>
        private string getAccountId(string company)
        {
            QueryResult qr = binding.query(string.Format("select id from Account where Name = '{0}'", escapeQueryValue(company)));
            SOLLAVEX.CRM.enterprise.Account account = qr.records != null && qr.records.Length > 0 ? qr.records[0] as SOLLAVEX.CRM.enterprise.Account : null;

            return account != null ? account.Id : string.Empty;
        }
        
        public SalesforceSession()
        {
            binding = new SforceService();
            // Timeout is in milliseconds, so each SOAP call on either binding waits at most 10
            // seconds.
            binding.Timeout = 10000;
            metadataBinding = new MetadataService();
            metadataBinding.Timeout = 10000;
        }

        public bool IsActive
        {
            get { return isActive; }
        }

        public void Login(string userName, string password, string securityToken)
        {
            LoginResult lr;

            try
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Sending Login request to URL: " + binding.Url);
                // The security token is appended to the password and both are sent as one password
                // argument.
                lr = binding.login(userName, password + securityToken);
            }
            catch (SoapException e)
            {
                // Only the API-disabled fault is turned into a localized message; any other SOAP
                // fault is rethrown unchanged and isActive keeps its value.
                if (e.Message.StartsWith("API_DISABLED_FOR_ORG"))
                {
                    throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Error.WebServicesAPINotAvailable"), ErrorHelper.GetErrorDescription(e)));
                }
                else
                {
                    throw;
                }
            }

            // The remainder of the session should continue using the URL returned by the login response as a
            // root domain with the following URLs being constructed by appending a class-like name to the login URL
            binding.Url = lr.serverUrl;

            // Setting the session to the SOAP header so that further calls are authenticated.
            binding.SessionHeaderValue = new SessionHeader();
            binding.SessionHeaderValue.sessionId = lr.sessionId;

            // Salesforce does not return a separate URL for the metadata service,
            // but a valid session will work on that URL
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Reconfiguring binding to send new requests to URL '" + lr.serverUrl + "'");
            // The metadata URL is derived by replacing the /c/ path segment of the login server
            // URL with /m/, so metadata calls reach the right service only when that segment is
            // present.
            metadataBinding.Url = binding.Url.Replace("/c/", "/m/");
            metadataBinding.SessionHeaderValue = new SOLLAVEX.CRM.metadata.SessionHeader();
            metadataBinding.SessionHeaderValue.sessionId = lr.sessionId;

            // Set last, so a login that throws anywhere above leaves IsActive as it was.
            isActive = true;
        }

        public void Logout()
        {
            // If logout throws, isActive keeps its value.
            binding.logout();
            isActive = false;
        }

        public void ConnectivityTest()
        {
            try
            {
                // Perform simple test to confirm current session is still valid
                binding.getServerTimestamp();
            }
            catch (SoapException e)
            {
                // Only an invalid session clears isActive; every fault, expired session or not, is
                // still rethrown to the caller.
                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }

        public void CreateCustomFields(int port)
        {
            try
            {
                // FieldCreator queues its requests asynchronously, so this catch only sees faults
                // raised before they are sent; later failures go to Salesforce.log.
                FieldCreator fieldCreator = new FieldCreator(metadataBinding);
                fieldCreator.CreateCustomFields(port);
            }
            catch (SoapException e)
            {
                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }

        public SOLLAVEX.CRM.Contact GetContactInformation(string contactNumber, bool exactMatch)
        {
            try
            {
                // A new ContactFinder is created for each lookup and disposed when it returns or
                // throws.
                using (ContactFinder contactFinder = new ContactFinder(binding))
                {
                    return contactFinder.GetContactInformation(contactNumber, exactMatch);
                }
            }
            catch (SoapException e)
            {
                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }

        /// <summary>
        /// Same session-fault handling as GetContactInformation, with the lookup narrowed to the
        /// given lead id.
        /// </summary>
        public SOLLAVEX.CRM.Contact GetContactInformationByLeadId(string telephone, string leadId)
        {
            try
            {
                using (ContactFinder contactFinder = new ContactFinder(binding))
                {
                    return contactFinder.GetContactInformationByLeadId(telephone, leadId);
                }
            }
            catch (SoapException e)
            {
                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }

        public SOLLAVEX.CRM.Contact GetContactInformationByContactId(string telephone, string contactId)
        {
            try
            {
                using (ContactFinder contactFinder = new ContactFinder(binding))
                {
                    return contactFinder.GetContactInformationByContactId(telephone, contactId);
                }
            }
            catch (SoapException e)
            {
                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }

        public SOLLAVEX.CRM.Contact GetContactInformationByAccountId(string telephone, string accountId)
        {
            try
            {
                using (ContactFinder contactFinder = new ContactFinder(binding))
                {
                    return contactFinder.GetContactInformationByAccountId(telephone, accountId);
                }
            }
            catch (SoapException e)
            {
                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }

        /// <summary>
        /// Opens the resolved record in the default browser; a contact whose id matches no Contact,
        /// Lead or Account raises a localized not-found error instead.
        /// </summary>
        public void ShowContactRecord(SOLLAVEX.CRM.Contact contact)
        {
            FullId fullId = getContactId(contact);
            if (!fullId.IsValid)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Error.ContactNotFound"));
            }

            // Drops the last three characters, so an 18-character id becomes its 15-character
            // form; ids of three characters or fewer are used whole.
            string linkId = fullId.Id.Length > 3 ? fullId.Id.Substring(0, fullId.Id.Length - 3) : fullId.Id;
            // Keeps only scheme and host: IndexOf starts at position 8 to skip the scheme's double
            // slash, and removing -api from the host turns the API server name into the web server
            // name before the id is appended.
            string url = binding.Url.Substring(0, binding.Url.IndexOf("/", 8)).Replace("-api.salesforce.com", ".salesforce.com") + "/" + linkId;
            System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// Creates a Contact under the Account whose name equals the company, creating that Account
        /// first when no name matches.
        /// </summary>
        public void CreateContactRecord(SOLLAVEX.CRM.Contact contact)
        {
            try
            {
                enterprise.Contact c = new enterprise.Contact();
                c.FirstName = contact.FirstName;
                c.LastName = contact.LastName;

                string accountId = getAccountId(contact.Company);
                if (string.IsNullOrEmpty(accountId))
                {
                    SOLLAVEX.CRM.enterprise.Account account = new Account();
                    account.Name = contact.Company;

                    // Only one record is sent, so sr[0] is its result; on failure the first
                    // error's status code and message fill the localized text.
                    SaveResult[] sr = binding.create(new sObject[] { account });
                    if (sr[0].success)
                    {
                        accountId = sr[0].id;
                    }
                    else
                    {
                        Error e = sr[0].errors[0];
                        throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Error.CreatingContact"), e.statusCode, e.message));
                    }
                }

                c.AccountId = accountId;
                c.Title = contact.JobTitle;
                c.Email = contact.Email;
                c.MailingStreet = contact.Address;

                // Only one number is stored, in the field matching its type; any type without its
                // own case, such as a fax, goes to OtherPhone.
                switch (contact.Phone.Type)
                {
                    case PhoneTypes.Phone:
                        c.Phone = contact.Phone.Number;
                        break;

                    case PhoneTypes.MobilePhone:
                        c.MobilePhone = contact.Phone.Number;
                        break;

                    case PhoneTypes.HomePhone:
                        c.HomePhone = contact.Phone.Number;
                        break;

                    default:
                        c.OtherPhone = contact.Phone.Number;
                        break;
                }

                // A failed save becomes an ApplicationException, which the catch below does not
                // handle, so it reaches the caller with isActive unchanged.
                SaveResult[] sr2 = binding.create(new sObject[] { c });
                if (!sr2[0].success)
                {
                    Error e = sr2[0].errors[0];
                    throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Error.CreatingContact"), e.statusCode, e.message));
                }
            }
            catch (SoapException e)
            {
                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }

        /// <summary>
        /// Records a finished call as a completed Task on the resolved record; when the contact
        /// resolves to no record, nothing is saved and no error is raised.
        /// </summary>
        public void StoreCallInformation(CallInformation callInformation)
        {
            try
            {
                FullId contactId = getContactId(callInformation.Contact);
                if (contactId.IsValid)
                {
                    Task task = new Task();
                    task.ActivityDate = callInformation.Start;
                    task.ActivityDateSpecified = true;
                    // Duration is End minus Start rounded to whole seconds by Convert.ToInt32, so
                    // 95.6 seconds is stored as 96.
                    task.CallDurationInSeconds = System.Convert.ToInt32(((System.TimeSpan)(callInformation.End - callInformation.Start)).TotalSeconds);
                    task.CallDurationInSecondsSpecified = true;
                    task.CallType = callInformation.CallType == CallTypes.Inbound ? "Inbound" : "Outbound";
                    task.Status = "Completed";

                    // Four subject texts cover inbound or outbound crossed with connected or not;
                    // each takes first name, last name, company and number as format arguments 0
                    // to 3.
                    if (callInformation.CallType == CallTypes.Inbound)
                    {
                        if (callInformation.CallState == CallStates.Connected)
                        {
                            task.Subject = string.Format(
                                LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Activities.InboundCallText"),
                                callInformation.Contact.FirstName,
                                callInformation.Contact.LastName,
                                callInformation.Contact.Company,
                                callInformation.Contact.Phone.Number);
                        }
                        else
                        {
                            task.Subject = string.Format(
                                LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Activities.MissedInboundCallText"),
                                callInformation.Contact.FirstName,
                                callInformation.Contact.LastName,
                                callInformation.Contact.Company,
                                callInformation.Contact.Phone.Number);
                        }
                    }
                    else
                    {
                        if (callInformation.CallState == CallStates.Connected)
                        {
                            task.Subject = string.Format(
                                LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Activities.OutboundCallText"),
                                callInformation.Contact.FirstName,
                                callInformation.Contact.LastName,
                                callInformation.Contact.Company,
                                callInformation.Contact.Phone.Number);
                        }
                        else
                        {
                            task.Subject = string.Format(
                                LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Activities.NotAnweredOutboundCallText"),
                                callInformation.Contact.FirstName,
                                callInformation.Contact.LastName,
                                callInformation.Contact.Company,
                                callInformation.Contact.Phone.Number);
                        }
                    }

                    // Attach call activity to Lead, Contact or Account
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Saving call information for Id='" + contactId.Id + "' - Type='" + contactId.ContactType + "'");
                    // An Account is not a person, so it is linked through WhatId, while Contact
                    // and Lead records go in WhoId.
                    if (contactId.ContactType == ContactTypes.Account)
                    {
                        task.WhatId = contactId.Id;
                    }
                    else
                    {
                        task.WhoId = contactId.Id;
                    }

                    // Save task
                    SaveResult[] sr = binding.create(new sObject[] { task });
                    if (!sr[0].success)
                    {
                        Error e = sr[0].errors[0];
                        throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.Error.StoringCallInformation"), e.statusCode, e.message));
                    }
                }
            }
            catch (SoapException e)
            {
                // Logged before the session check, so every SOAP fault while saving a call reaches
                // Salesforce.log, unlike the other operations.
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Salesforce.log", "Error saving call information: " + ErrorHelper.GetErrorDescription(e));

                if (e.Message.StartsWith("INVALID_SESSION_ID"))
                {
                    isActive = false;
                }

                throw;
            }
        }
    }
}
