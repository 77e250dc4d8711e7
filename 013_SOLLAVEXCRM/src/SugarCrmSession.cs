/*
 * Drives one logged-in SugarCRM SOAP session. Login builds the proxy and keeps the session id, and
 * every later call checks isActive first. Number lookups go through find, which builds a
 * ContactLookupInfo, LeadLookupInfo or AccountLookupInfo for each configured place and returns the
 * first hit; id lookups run a single lookup. Records are written with set_entry from name_value
 * lists built by addField, and each answer is passed to CheckError. Pages open in a browser
 * through launchUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// One login to the SOAP service of a SugarCRM site; every operation except Login and Logout
    /// throws until Login has set IsActive.
    /// </summary>
    class SugarCrmSession
    {
        /// <summary>
        /// Each session has its own reader of the settings file that AbsLookupInfo also reads;
        /// every option is fetched at the point where it is used.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        private SugarCRM.sugarsoap service;
        private string sugarCrmUrl;
        private string sessionId;
        /// <summary>
        /// Set only after a successful login, and cleared by Logout or a failed ConnectivityTest;
        /// checkActive guards the other calls with it.
        /// </summary>
        private bool isActive = false;

        public bool IsActive
        {
            get
            {
                return isActive;
            }
        }

        /// <summary>
        /// SugarCRM answers an error in the result; the number "0", or none, is success.
        /// </summary>
        internal static void CheckError(SugarCRM.error_value error)
        {
            // Example: an error with number "10", name N and description D throws "N: D".
            if (error != null && !string.IsNullOrEmpty(error.number) && error.number != "0")
                throw new ApplicationException(error.name + ": " + error.description);
        }

        /// <summary>
        /// The service answers at the site's soap.php; the timeout is in seconds. The password is
        /// sent as its MD5 hash unless SendPassworkInPlainText is "True".
        /// </summary>
        public void Login(string sugarCrmUrl, int connectionTimeout, string userName, string password)
        {
            // The trailing slash is trimmed so that "/soap.php" and the index.php links never get
            // a double slash.
            this.sugarCrmUrl = sugarCrmUrl.TrimEnd('/');
            service = new SugarCRM.sugarsoap();
            service.Url = this.sugarCrmUrl + "/soap.php";
            // The proxy's Timeout is in milliseconds: 30 seconds become 30000.
            service.Timeout = 1000 * connectionTimeout;

            SugarCRM.user_auth userAuth = new SugarCRM.user_auth();
            userAuth.user_name = userName;
            // Only the exact text "True" sends the password as typed; any other value, the default
            // "False" included, sends md5(password).
            userAuth.password = configurationManager.GetValue("SugarCRM Plug-in", "SendPassworkInPlainText", "False") == "True" ? password : md5(password);
            userAuth.version = "1.0";
            // CheckError throws before sessionId is kept or isActive is set.
            SugarCRM.set_entry_result result = service.login(userAuth, "BRIVOLIA CRM Integration");
            CheckError(result.error);

            sessionId = result.id;
            isActive = true;
        }

        public void Logout()
        {
            // Marked inactive first, so that a server that is gone leaves no session behind.
            isActive = false;
            service.logout(sessionId);
        }

        public void ConnectivityTest()
        {
            checkActive();

            // SugarCRM answers -1 for a session it no longer knows; the next call logs in again.
            if (service.get_user_id(sessionId) == "-1")
            {
                isActive = false;
                throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmSession.Error.NotLoggedIn"));
            }
        }

        /// <summary>
        /// With OpenCallLogOnCallStart, a new call log of the record found is opened.
        /// </summary>
        public Contact GetContactInformation(string contactNumber, bool exactMatch)
        {
            checkActive();
            // find tries the configured tables in order; null means no table held a matching
            // number.
            ExtendedContact extendedContact = find(contactNumber, exactMatch);
            if (extendedContact == null)
                return null;

            // Only the value "T" opens the log; the parent id is escaped for the query string.
            if (configurationManager.GetValue("SugarCRM Plug-in", "OpenCallLogOnCallStart", "F") == "T")
                launchUrl(sugarCrmUrl + "/index.php?module=Calls&action=EditView&parent_type=" + getModuleName(extendedContact.ContactType) + "&parent_id=" + Uri.EscapeDataString(extendedContact.Contact.Id));
            return extendedContact.Contact;
        }

        public Contact GetContactInformationByAccountId(string phoneType, string accountId)
        {
            // Id lookups skip find's order and search one module by record id; lookup checks the
            // session first.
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
        /// The record is found again by its number, which tells its module.
        /// </summary>
        public void ShowContactRecord(Contact contact)
        {
            checkActive();
            // The search is exact, so a record whose number matches only by its last digits is not
            // shown, and the call throws.
            ExtendedContact extendedContact = find(contact.Phone.Number, true);
            if (extendedContact == null)
                throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmSession.Error.ContactNotFound"));

            launchUrl(getRecordUrl(extendedContact.ContactType, extendedContact.Contact.Id));
        }

        /// <summary>
        /// Each value goes to the field that the field mapping names; the number goes to the phone
        /// field of its type.
        /// </summary>
        public void CreateContactRecord(Contact contact)
        {
            checkActive();
            List<SugarCRM.name_value> fields = new List<SugarCRM.name_value>();
            // Each target field comes from its mapping (first_name by default here); addField
            // drops a mapping left empty.
            addField(fields, getFieldName("FieldMappingFirstName", "first_name", "FieldMappingCustomFirstName"), contact.FirstName);
            addField(fields, getFieldName("FieldMappingLastName", "last_name", "FieldMappingCustomLastName"), contact.LastName);
            addField(fields, getFieldName("FieldMappingCompany", "account_name", "FieldMappingCustomCompany"), contact.Company);
            addField(fields, getFieldName("FieldMappingJobTitle", "title", "FieldMappingCustomJobTitle"), contact.JobTitle);
            addField(fields, getFieldName("FieldMappingEMail", "email1", "FieldMappingCustomEMail"), contact.Email);
            addField(fields, getFieldName("FieldMappingAddress", "primary_address_street", "FieldMappingCustomAddress"), contact.Address);
            // Work, Home and Mobile have their own fields; every other type goes to phone_other.
            addField(fields, contact.Phone.Type == PhoneTypes.Work ? "phone_work" : contact.Phone.Type == PhoneTypes.Home ? "phone_home" : contact.Phone.Type == PhoneTypes.Mobile ? "phone_mobile" : "phone_other", contact.Phone.Number);

            // Always a Contacts record, whatever module the number might also be found in.
            SugarCRM.set_entry_result result = service.set_entry(sessionId, "Contacts", fields.ToArray());
            CheckError(result.error);

            // The page opens unless OpenCreatedContact is set to something other than "T".
            if (configurationManager.GetValue("SugarCRM Plug-in", "OpenCreatedContact", "T") == "T")
                launchUrl(getRecordUrl(ContactTypes.Contact, result.id));
        }

        /// <summary>
        /// The call is stored as a Calls record related to the record found again by its number;
        /// a number that is not found is only logged.
        /// </summary>
        public void StoreCallInformation(CallInformation callInformation)
        {
            checkActive();
            // Searched exactly, as in ShowContactRecord.
            ExtendedContact extendedContact = find(callInformation.Contact.Phone.Number, true);
            if (extendedContact == null)
            {
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", "Error storing call information: contact with phone number '" + callInformation.Contact.Phone.Number + "' could not be found.");
                return;
            }

            Contact contact = extendedContact.Contact;
            // Any state other than NotAnswered counts as answered, so the status is Held.
            bool isOutbound = callInformation.CallType == CallTypes.Outbound, isAnswered = callInformation.CallState != CallStates.NotAnswered;
            // The chosen word is appended to "SugarCrmSession.Activities." to form the resource
            // key.
            string activity = isOutbound ? (isAnswered ? "OutboundCallText" : "NotAnweredOutboundCallText") : (isAnswered ? "InboundCallText" : "MissedInboundCallText");
            // Whole minutes rounded up: 61 seconds give 2.
            int minutes = (int)Math.Ceiling((callInformation.End - callInformation.Start).TotalMinutes);

            List<SugarCRM.name_value> fields = new List<SugarCRM.name_value>();
            // The localized text gets the first name as {0}, the last name as {1}, the company as
            // {2} and the number as {3}, all taken from the record found rather than from
            // callInformation.
            addField(fields, "name", string.Format(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmSession.Activities." + activity), contact.FirstName, contact.LastName, contact.Company, contact.Phone.Number));
            addField(fields, "direction", isOutbound ? "Outbound" : "Inbound");
            addField(fields, "status", isAnswered ? "Held" : "Not Held");
            // Start is sent in UTC as yyyy-MM-dd HH:mm:ss, with no zone marker.
            addField(fields, "date_start", callInformation.Start.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"));
            // Example: 125 minutes give duration_hours 2 and duration_minutes 5; a zero-length
            // call gives "0" and "0", which addField still sends.
            addField(fields, "duration_hours", (minutes / 60).ToString());
            addField(fields, "duration_minutes", (minutes % 60).ToString());
            addField(fields, "parent_type", getModuleName(extendedContact.ContactType));
            addField(fields, "parent_id", contact.Id);
            // A server error throws from here after the record was found; nothing is retried.
            CheckError(service.set_entry(sessionId, "Calls", fields.ToArray()).error);
        }

        #region Helper Methods

        /// <summary>
        /// Throws the localized not-logged-in message; it runs before every call that needs
        /// sessionId.
        /// </summary>
        private void checkActive()
        {
            if (!isActive)
                throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmSession.Error.NotLoggedIn"));
        }

        private Contact lookup(AbsLookupInfo lookupInfo)
        {
            checkActive();
            // Null when the module has no record with that id, or the record has no fields.
            ExtendedContact extendedContact = lookupInfo.Lookup(service, sessionId);
            return extendedContact == null ? null : extendedContact.Contact;
        }

        /// <summary>
        /// Tries the tables at places 0, 1 and 2 of the lookup order in turn; a table at -1 is not
        /// looked up. Only a number with more digits than the compare length is matched by its
        /// end.
        /// </summary>
        private ExtendedContact find(string contactNumber, bool exactMatch)
        {
            // Example with the default compare length of 7: "+1 (555) 123-4567" has 11 digits, so
            // likeCriteria is "1234567" and a non-exact search is partial. "123-4567" has only 7
            // digits, so it is searched exactly even when exactMatch is false.
            string likeCriteria = AbsLookupInfo.GetComparablePart(contactNumber);
            bool partial = !exactMatch && contactNumber.Count(char.IsDigit) > likeCriteria.Length;
            // The defaults put Contacts first and Leads second, and leave Accounts out; a value
            // that is not a number makes Convert.ToInt32 throw.
            int lookupContactsOrder = Convert.ToInt32(configurationManager.GetValue("SugarCRM Plug-in", "LookupContactsOrder", "0"));
            int lookupLeadsOrder = Convert.ToInt32(configurationManager.GetValue("SugarCRM Plug-in", "LookupLeadsOrder", "1"));
            int lookupAccountsOrder = Convert.ToInt32(configurationManager.GetValue("SugarCRM Plug-in", "LookupAccountsOrder", "-1"));

            // When two tables share a place, the if chain picks Contacts, then Leads, then
            // Accounts, and the other table is never searched; a place with no table is skipped.
            for (int index = 0; index < 3; index++)
            {
                AbsLookupInfo lookupInfo = null;
                if (lookupContactsOrder == index)
                    lookupInfo = partial ? new ContactLookupInfo(likeCriteria, index, contactNumber) : new ContactLookupInfo(index, contactNumber);
                else if (lookupLeadsOrder == index)
                    lookupInfo = partial ? new LeadLookupInfo(likeCriteria, index, contactNumber) : new LeadLookupInfo(index, contactNumber);
                else if (lookupAccountsOrder == index)
                    lookupInfo = partial ? new AccountLookupInfo(likeCriteria, index, contactNumber) : new AccountLookupInfo(index, contactNumber);

                // An error from one table's query throws out of find, and the later tables are not
                // tried.
                ExtendedContact extendedContact = lookupInfo == null ? null : lookupInfo.Lookup(service, sessionId);
                if (extendedContact != null)
                    return extendedContact;
            }
            return null;
        }

        /// <summary>
        /// The field a mapping names; "custom field" means the one typed in its custom box.
        /// </summary>
        private string getFieldName(string fieldMappingConfigName, string defaultValue, string fieldMappingCustomFieldName)
        {
            // Example: with FieldMappingCompany unset the field is account_name; set to "custom
            // field", the value of FieldMappingCustomCompany is used instead, and an empty one
            // drops the field.
            string fieldName = configurationManager.GetValue("SugarCRM Plug-in", fieldMappingConfigName, defaultValue);
            return fieldName == "custom field" ? configurationManager.GetValue("SugarCRM Plug-in", fieldMappingCustomFieldName, "") : fieldName;
        }

        /// <summary>
        /// Fields without a name or a value are left out.
        /// </summary>
        private static void addField(List<SugarCRM.name_value> fields, string name, string value)
        {
            // An empty job title or email therefore sends no field at all.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
                return;
            SugarCRM.name_value field = new SugarCRM.name_value();
            field.name = name;
            field.value = value;
            fields.Add(field);
        }

        private static string getModuleName(ContactTypes contactType)
        {
            // Any type other than Lead or Account maps to Contacts.
            return contactType == ContactTypes.Lead ? "Leads" : contactType == ContactTypes.Account ? "Accounts" : "Contacts";
        }

        private string getRecordUrl(ContactTypes contactType, string id)
        {
            // The id is escaped for the query string; DetailView opens the record's page.
            return sugarCrmUrl + "/index.php?module=" + getModuleName(contactType) + "&action=DetailView&record=" + Uri.EscapeDataString(id);
        }

        private static string md5(string password)
        {
            // BitConverter gives "AB-CD-..."; the dashes are removed and the 32 hex digits
            // lower-cased.
            using (MD5 hash = MD5.Create())
                return BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "").ToLowerInvariant();
        }

        private void launchUrl(string url)
        {
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", "Opening SugarCRM using URL " + url);

            // With "T", Process.Start hands the URL to the shell, which opens it in the default
            // browser.
            if (configurationManager.GetValue("SugarCRM Plug-in", "UseDefaultBrowser", "T") == "T")
            {
                System.Diagnostics.Process.Start(url);
            }
            else
            {
                string customBrowser = configurationManager.GetValue("SugarCRM Plug-in", "CustomBrowser", "");

                if (string.IsNullOrEmpty(customBrowser))
                    throw new ApplicationException(LocalizedResourceManager.GetString("SugarCRM Plugin", "SugarCrmSession.Error.CustomBrowserIsEmpty"));

                // The URL is passed as the only command-line argument of the configured browser
                // program.
                System.Diagnostics.Process.Start(customBrowser, url);
            }
        }

        #endregion
    }
}
