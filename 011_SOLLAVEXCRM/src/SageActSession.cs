/*
 * Wraps one ActFramework connection and exposes the record operations the plugin needs. Login and
 * Logout keep the isActive flag, and every operation except Login and Logout throws a localized
 * "not logged in" error while it is false. Lookups go through a new ContactFinder each call.
 * Showing a record is delegated over .NET Remoting to a service whose URI comes from the shared
 * ini file, and call history is written only for contacts, not companies.
 */
using System;
using System.Text;
using System.Runtime.Remoting;
using System.Net.Sockets;

using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Histories;
using Act.Framework.MutableEntities;
using Act.Framework.Entities;

using ActContact = Act.Framework.Contacts.Contact;

namespace SOLLAVEX.CRM
{
    class SageActSession
    {
        private ActFramework actFramework;
        private bool isActive;

        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        /// <summary>
        /// Resolves the descriptor by its table-qualified name on every call, mirroring the read
        /// side in ContactLookupInfo.
        /// </summary>
        private void setFieldValue(ActFramework actFramework, ActContact contact, string fieldName, object fieldValue)
        {
            ContactFieldDescriptor fieldDescriptor = actFramework.Contacts.GetContactFieldDescriptor(fieldName, true);
            fieldDescriptor.SetValue(contact, fieldValue);
        }

        public SageActSession()
        {
            actFramework = new ActFramework();
        }
        public bool IsActive
        {
            get
            {
                return isActive;
            }
        }
        public void Login(
            bool isLocalLogin,
            string databaseServer,
            string databaseName,
            string xmlPADFile,
            string userName,
            string password)
        {
            // Local login opens a PAD file, and the other branch names the server and database.
            // isActive is set only after LogOn returns, so a failed LogOn leaves the session
            // inactive.
            if (isLocalLogin)
            {
                actFramework.LogOn(xmlPADFile, userName, password);
            }
            else
            {
                actFramework.LogOn(userName, password, databaseServer, databaseName);
            }
            isActive = true;
        }
        public void Logout()
        {
            if (isActive)
            {
                actFramework.LogOff();
                isActive = false;
            }
        }
        public void ConnectivityTest()
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.NotLoggedIn"));
            }
            // Reading the field descriptors is a cheap call into the framework; if the connection
            // is broken it throws to the caller.
            actFramework.Contacts.GetFieldDescriptors();
        }

        public Contact GetContactInformation(string contactNumber, bool exactMatch)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.NotLoggedIn"));
            }
            ContactFinder contactFinder = new ContactFinder(actFramework);
            ExtendedContact extendedContact = contactFinder.GetContactInformation(contactNumber, exactMatch);
            if (extendedContact == null)
            {
                return null;
            }
            return extendedContact.Contact;
        }
        public Contact GetContactInformationByContactId(string phoneType, string contactId)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.NotLoggedIn"));
            }
            ContactFinder contactFinder = new ContactFinder(actFramework);
            ExtendedContact extendedContact = contactFinder.GetContactInformationByContactId(phoneType, contactId);
            if (extendedContact == null)
            {
                return null;
            }
            return extendedContact.Contact;
        }
        public Contact GetContactInformationByCompanyId(string phoneType, string companyId)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.NotLoggedIn"));
            }
            ContactFinder contactFinder = new ContactFinder(actFramework);
            ExtendedContact extendedContact = contactFinder.GetContactInformationByCompanyId(phoneType, companyId);
            if (extendedContact == null)
            {
                return null;
            }
            return extendedContact.Contact;
        }
        public void ShowContactRecord(Contact contact)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.NotLoggedIn"));
            }
            ContactFinder contactFinder = new ContactFinder(actFramework);
            // The number tells a contact from a company; the record shown is the one whose Id the
            // caller holds, or the one the number finds when it holds none.
            ExtendedContact extendedContact = contactFinder.GetContactInformation(contact.Phone.Number, false);
            if (extendedContact == null)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.ContactNotFound"));
            }
            // The remote call is tried only when the file says IsRemotePluginRunning is "True";
            // otherwise the same "not running" error is raised.
            if (configurationManager.GetValue("SageAct Plug-in", "IsRemotePluginRunning", "False") != "True")
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.SageActIsNotRunning"));
            }
            try
            {
                // Activator.GetObject only builds a proxy without connecting, so an unreachable
                // endpoint shows up as a SocketException or RemotingException on the Show call.
                // Both become the "not running" error.
                SageActServiceProvider remotePlugin = Activator.GetObject(typeof(SageActServiceProvider),
                        string.Format("{0}/SageActServiceProvider", configurationManager.GetValue("SageAct Plug-in", "ChannelUri", ""))) as SageActServiceProvider;

                string recordId = string.IsNullOrEmpty(contact.Id) ? extendedContact.Contact.Id : contact.Id;
                if (extendedContact.ContactType == ContactTypes.Company)
                {
                    remotePlugin.ShowCompanyRecord(recordId);
                }
                else
                {
                    remotePlugin.ShowContactRecord(recordId);
                }
            }
            catch (SocketException)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.SageActIsNotRunning"));
            }
            catch (RemotingException)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.SageActIsNotRunning"));
            }
        }
        public void CreateContactRecord(Contact contact)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.NotLoggedIn"));
            }
            // The new contact is saved once before its fields are set and again at the end, so a
            // failure midway leaves a saved but partly filled record.
            ActContact mutableContact = actFramework.Contacts.CreateContact();
            mutableContact.Update();

            // Both names empty give a single space as the full name.
            mutableContact.FullName = contact.FirstName + " " + contact.LastName;
            setFieldValue(actFramework, mutableContact, "TBL_CONTACT.COMPANYNAME", contact.Company);
            setFieldValue(actFramework, mutableContact, "TBL_CONTACT.JOBTITLE", contact.JobTitle);
            setFieldValue(actFramework, mutableContact, "TBL_CONTACT.BUSINESS_EMAIL", contact.Email);
            // The whole address text, including any "\n" separators, goes into the first business
            // address line.
            setFieldValue(actFramework, mutableContact, "TBL_CONTACT.BUSINESS_LINE1", contact.Address);
            // Business, Home and Mobile go to their own fields, and any other type is stored as
            // the alternate phone.
            switch (contact.Phone.Type)
            {
                case PhoneTypes.Business:
                    setFieldValue(actFramework, mutableContact, "TBL_CONTACT.BUSINESS_PHONE", contact.Phone.Number);
                    break;
                case PhoneTypes.Home:
                    setFieldValue(actFramework, mutableContact, "TBL_CONTACT.HOME_PHONE", contact.Phone.Number);
                    break;
                case PhoneTypes.Mobile:
                    setFieldValue(actFramework, mutableContact, "TBL_CONTACT.MOBILE_PHONE", contact.Phone.Number);
                    break;
                default:
                    setFieldValue(actFramework, mutableContact, "TBL_CONTACT.ALTERNATE_PHONE", contact.Phone.Number);
                    break;
            }
            mutableContact.Update();
        }
        public void StoreCallInformation(CallInformation callInformation)
        {
            if (!isActive)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.NotLoggedIn"));
            }
            ContactFinder contactFinder = new ContactFinder(actFramework);
            // The call's number tells a contact from a company; the history goes to the contact
            // whose Id the call holds, or to the one the number finds when it holds none.
            ExtendedContact extendedContact = contactFinder.GetContactInformation(callInformation.Contact.Phone.Number, false);
            if (extendedContact == null)
            {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.ContactNotFound"));
            }

            if (extendedContact.ContactType == ContactTypes.Contact)
            {
                // The Id must parse as a Guid, or the Guid constructor throws a FormatException.
                // An Id that parses but matches no contact gives the "contact not found" error.
                ContactList contactList = actFramework.Contacts.GetContactsByID(null, new Guid[] { new Guid(string.IsNullOrEmpty(callInformation.Contact.Id) ? extendedContact.Contact.Id : callInformation.Contact.Id) });
                if (contactList.Count == 0)
                {
                    throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.ContactNotFound"));
                }

                // Incoming calls are recorded as calls in, and every other call type as calls out,
                // with the call's start and end times.
                HistoryType historyType = new HistoryType((callInformation.CallType == CallTypes.Incoming) ? Act.Framework.Histories.SystemHistoryType.PhoneCallIn : Act.Framework.Histories.SystemHistoryType.PhoneCallOut);

                actFramework.Histories.CreateHistory(contactList[0], Guid.Empty, historyType, false, callInformation.Start, callInformation.End, string.Empty, string.Empty);
            }
            else
            {
                // A company match is logged and skipped instead of raising an error, so the caller
                // sees success.
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SageAct.log", "Call history for company can't be inserted (only contacts), ignoring insertion...");
            }
        }
    }
}
