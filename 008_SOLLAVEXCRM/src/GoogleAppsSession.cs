/*
 * Holds the request settings for one signed-in account and runs the contact operations against
 * Google Contacts. Login builds the settings, marks the session active and runs a test lookup.
 * Every public operation then throws while the session is inactive, and otherwise builds a fresh
 * ContactFinder or ContactsRequest from the current settings. Opening a record and storing a call
 * look the contact up with exact phone matching. Opening a record launches a browser on a URL
 * built from the contact id. Storing a call appends a localized line to the contact's notes and
 * sends the update.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Text;

using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace SOLLAVEX.CRM
{
    internal class GoogleAppsSession
    {
        ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        /// <summary>
        /// null until Login, and null again after Logout.
        /// </summary>
        RequestSettings settings = null;

        bool isActive = false;

        public GoogleAppsSession()
        {
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
        }

        public void Login(string userName, string password)
        {
            settings = new RequestSettings("Google Apps plug-in for BRIVOLIA Phone System", userName, password);

            // ConnectionTimeout is given in seconds and converted to milliseconds, so the default
            // 30 becomes 30000.
            settings.Timeout = 1000 * Convert.ToInt32(configurationManager.GetValue("GoogleApps Plug-in", "ConnectionTimeout", "30"));

            // Set before the test query because doDummyQuery goes through GetContactInformation,
            // which throws while the session is inactive.
            isActive = true;

            doDummyQuery();
        }

        public void Logout()
        {
            isActive = false;

            settings = null;
        }

        public Contact GetContactInformation(string contactNumber, bool exactMatch)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Error.NotLoggedIn"));
            }

            ContactFinder cf = new ContactFinder(settings);

            return cf.GetContactInformation(contactNumber, exactMatch);
        }

        public void ShowContactRecord(Contact contact)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Error.NotLoggedIn"));
            }

            ContactFinder cf = new ContactFinder(settings);

            // Looks the contact up again by exact number to get the current record and its id,
            // instead of using the passed object.
            SOLLAVEX.CRM.Contact c = cf.GetContactInformation(contact.Phone.Number, true);

            if (c == null)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Error.ContactNotFound"));
            }

            string contactBaseUrl = configurationManager.GetValue("GoogleApps Plug-in", "OpenContactBaseUrl", Constants.DefaultOpenContactBaseUrl);

            // Only the part of the id after its last '/' is appended, so an id ending in "/abc123"
            // adds "abc123". An id with no '/' gives LastIndexOf -1 and is appended whole.
            launchUrl(contactBaseUrl + c.Id.Substring(c.Id.LastIndexOf('/') + 1));
        }

        public void CreateContactRecord(Contact contact)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Error.NotLoggedIn"));
            }

            Google.Contacts.Contact gmailContact = new Google.Contacts.Contact();

            gmailContact.Name = new Google.GData.Extensions.Name();
            // FullName joins the two names with one space, so an empty last name leaves a trailing
            // space.
            gmailContact.Name.FullName = contact.FirstName + " " + contact.LastName;
            gmailContact.Name.GivenName = contact.FirstName;
            gmailContact.Name.FamilyName = contact.LastName;

            // The organization is added only when a company is given; the job title is copied even
            // if empty.
            if (!string.IsNullOrEmpty(contact.Company))
            {
                Organization organization = new Organization();
                organization.Name = contact.Company;
                organization.Title = contact.JobTitle;
                organization.Primary = true;
                organization.Rel = ContactsRelationships.IsWork; ;

                gmailContact.Organizations.Add(organization);
            }

            if (!string.IsNullOrEmpty(contact.Email))
            {
                EMail email = new EMail();
                email.Primary = true;
                // Email and address use work for Office, home for Home and other for every other
                // type. Only the phone number maps Mobile to mobile.
                email.Rel = contact.Phone.Type == PhoneTypes.Office ?
                            ContactsRelationships.IsWork :
                            contact.Phone.Type == PhoneTypes.Home ?
                            ContactsRelationships.IsHome :
                            ContactsRelationships.IsOther;
                email.Address = contact.Email;

                gmailContact.Emails.Add(email);
            }

            // The phone number is added even when its value is empty.
            Google.GData.Extensions.PhoneNumber phoneNumber = new Google.GData.Extensions.PhoneNumber();
            phoneNumber.Primary = true;
            phoneNumber.Rel = contact.Phone.Type == PhoneTypes.Office ?
                              ContactsRelationships.IsWork :
                              contact.Phone.Type == PhoneTypes.Home ?
                              ContactsRelationships.IsHome :
                              contact.Phone.Type == PhoneTypes.Mobile ?
                              ContactsRelationships.IsMobile :
                              ContactsRelationships.IsOther;
            phoneNumber.Value = contact.Phone.Number;

            gmailContact.Phonenumbers.Add(phoneNumber);

            if (!string.IsNullOrEmpty(contact.Address))
            {
                StructuredPostalAddress structuredPostalAddress = new StructuredPostalAddress();
                structuredPostalAddress.Rel = contact.Phone.Type == PhoneTypes.Office ?
                                              ContactsRelationships.IsWork :
                                              contact.Phone.Type == PhoneTypes.Home ?
                                              ContactsRelationships.IsHome :
                                              ContactsRelationships.IsOther;
                structuredPostalAddress.Primary = true;
                structuredPostalAddress.FormattedAddress = contact.Address;

                gmailContact.PostalAddresses.Add(structuredPostalAddress);
            }

            // The new contact goes into the authenticated account's own contacts feed.
            Uri feedUri = new Uri(ContactsQuery.CreateContactsUri("default"));

            ContactsRequest cr = new ContactsRequest(settings);

            cr.Insert(feedUri, gmailContact);
        }

        public void StoreCallInformation(CallInformation callInformation)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Error.NotLoggedIn"));
            }

            ContactFinder cf = new ContactFinder(settings);

            Google.Contacts.Contact c = cf.GetGoogleContact(callInformation.Contact.Phone.Number, true);

            // A missing contact is only logged to GoogleApps.log in the user's application data
            // folder. The call is not stored and no exception reaches the caller.
            if (c == null)
            {
                LogHelper.Log(
                    Environment.SpecialFolder.ApplicationData,
                    "GoogleApps.log",
                    "Error storing call information: contact with phone number '" + callInformation.Contact.Phone.Number + "' could not be found."
                    );
                return;
            }

            string separator = System.Environment.NewLine;
            // The template is chosen by call type and state. Outbound splits on NotAnswered, and
            // any other call type takes the inbound branch, where NotAnswered gives the
            // missed-call text.
            string activityText = (callInformation.CallType == CallTypes.Outbound) ? (
                                    (callInformation.CallState == CallStates.NotAnswered) ? LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Activities.NotAnweredOutboundCallText") :
                                                                                               LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Activities.OutboundCallText")
                                  ) : (
                                    (callInformation.CallState == CallStates.NotAnswered) ? LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Activities.MissedInboundCallText") :
                                                                                               LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Activities.InboundCallText")
                                  );
            // The placeholders receive {0} first name, {1} last name, {2} company, {3} number, {4}
            // start time and {5} duration in whole minutes rounded up. A 61-second call gives 2,
            // and a zero-length one gives 0.
            string activityDescription = string.Format(activityText, callInformation.Contact.FirstName, callInformation.Contact.LastName, callInformation.Contact.Company, callInformation.Contact.Phone.Number, callInformation.Start, Math.Ceiling((callInformation.End - callInformation.Start).TotalMinutes));

            // Earlier notes are kept, and each call adds one line after a newline.
            c.Content = string.IsNullOrEmpty(c.Content) ? activityDescription : (c.Content + separator + activityDescription);

            ContactsRequest cr = new ContactsRequest(settings);

            // Update sends the whole fetched contact back, including the changed Content.
            cr.Update(c);
        }

        #region Helper Methods

        private void launchUrl(string url)
        {
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "GoogleApps.log", "Opening contact in Google using URL " + url);

            // Only the exact value "T" selects the default browser. Process.Start with a URL alone
            // relies on shell execution to open it with the registered handler.
            bool useDefaultBrowser = configurationManager.GetValue("GoogleApps Plug-in", "UseDefaultBrowser", "T") == "T";

            if (useDefaultBrowser)
            {
                System.Diagnostics.Process.Start(url);
            }
            else
            {
                string customBrowser = configurationManager.GetValue("GoogleApps Plug-in", "CustomBrowser", "");

                if (string.IsNullOrEmpty(customBrowser))
                {
                    throw new ApplicationException(LocalizedResourceManager.GetString("GoogleApps Plugin", "GoogleAppsSession.Error.CustomBrowserIsEmpty"));
                }

                // The custom browser receives the URL as its only command-line argument.
                System.Diagnostics.Process.Start(customBrowser, url);
            }
        }

        private void doDummyQuery()
        {
            // The result is discarded; the lookup makes a real request with the new settings, so
            // an exception from that request surfaces from Login. With exact matching, a number
            // that matches nothing makes findContact page through the whole contact list.
            GetContactInformation("1234567890", true);
        }

        #endregion

    }
}
