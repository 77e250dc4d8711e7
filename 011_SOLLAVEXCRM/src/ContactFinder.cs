/*
 * Finds the record behind a phone number by running contact and company lookups in an order read
 * from the shared ini file, and logs the start and the outcome of each lookup.
 * GetContactInformation stores the number in a field before the ordered lookups read it, so one
 * instance should not serve overlapping calls. The Id-based methods build their lookup object
 * directly and skip the ordering.
 */
using System;

using Act.Framework;

namespace SOLLAVEX.CRM
{
    public class ContactFinder
    {
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");
        private ActFramework actFramework;

        private string contactNumber = string.Empty;

        private ExtendedContact lookup(AbsLookupInfo lookupInfo)
        {
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SageAct.log", "Start looking for contact information...");
            ExtendedContact extendedContact = lookupInfo.Lookup(actFramework);
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SageAct.log", "Contact lookup result: " + (extendedContact == null ? "contact not found" : (extendedContact.ContactType == ContactTypes.Contact ? "contact found" : "company found")));
            return extendedContact;
        }
        /// <summary>
        /// Returns the lookup whose configured order equals index, or null when neither does. If
        /// both settings hold the same index, only the contact lookup runs.
        /// </summary>
        private ExtendedContact lookupInOrder(int index, int lookupContactsOrder, int lookupCompaniesOrder, bool exactMatch)
        {
            if (lookupContactsOrder == index)
            {
                return lookup(new ContactLookupInfo(contactNumber, exactMatch));
            }
            if (lookupCompaniesOrder == index)
            {
                return lookup(new CompanyLookupInfo(contactNumber, exactMatch));
            }
            return null;
        }

        public ContactFinder(ActFramework actFramework)
        {
            this.actFramework = actFramework;
        }
        public ExtendedContact GetContactInformation(string contactNumber, bool exactMatch)
        {
            this.contactNumber = contactNumber;

            // With the defaults (contacts 0, companies -1) only contacts are searched, because -1
            // never equals slot 0 or 1. A non-numeric setting makes Convert.ToInt32 throw.
            int lookupContactsOrder = Convert.ToInt32(configurationManager.GetValue("SageAct Plug-in", "LookupContactsOrder", "0"));
            int lookupCompaniesOrder = Convert.ToInt32(configurationManager.GetValue("SageAct Plug-in", "LookupCompaniesOrder", "-1"));

            ExtendedContact extendedContact = lookupInOrder(0, lookupContactsOrder, lookupCompaniesOrder, exactMatch);
            // Slot 1 runs only when slot 0 found nothing or had no lookup assigned.
            if (extendedContact == null)
            {
                extendedContact = lookupInOrder(1, lookupContactsOrder, lookupCompaniesOrder, exactMatch);
            }
            return extendedContact;
        }
        public ExtendedContact GetContactInformationByContactId(string phoneType, string contactId)
        {
            return lookup(new ContactLookupInfo(phoneType, contactId));
        }
        public ExtendedContact GetContactInformationByCompanyId(string phoneType, string companyId)
        {
            return lookup(new CompanyLookupInfo(phoneType, companyId));
        }
    }
}
