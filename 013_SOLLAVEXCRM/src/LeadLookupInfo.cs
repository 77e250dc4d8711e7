/*
 * Reads the Leads module for AbsLookupInfo.Lookup. A constructor fixes the where clause,
 * getColumns lists the fields to fetch, and ProcessRecord builds an ExtendedContact of type Lead
 * from the first record whose phones match accepts. The id constructor takes the record whatever
 * its phones hold. The number constructors query either exactly or by the ending of the number's
 * digits.
 */
using System;
using System.Linq;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Lookups in the Leads module, shaped like ContactLookupInfo; leads keep their SugarCRM field
    /// names, without field mapping.
    /// </summary>
    public class LeadLookupInfo : AbsLookupInfo
    {
        private const string moduleName = "Leads";

        /// <summary>
        /// Order matters: with no phoneType, findTelephone returns the first of these that match
        /// accepts, checking home before mobile, work, other and fax.
        /// </summary>
        private static readonly string[] telephoneFieldNames = { "phone_home", "phone_mobile", "phone_work", "phone_other", "phone_fax" };

        private string phoneType = string.Empty;
        private string query;

        /// <summary>
        /// With no number, match accepts any value, so findTelephone returns the first listed
        /// field, empty or not, and any record with fields is accepted.
        /// </summary>
        public LeadLookupInfo(string phoneType, string leadId) : base(moduleName)
        {
            this.phoneType = phoneType;
            query = "leads.id = '" + leadId.Replace("'", "''") + "'";
        }

        public LeadLookupInfo(int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, true, moduleName)
        {
            // For 555-1234 each of the five fields gets leads.<field>='555-1234', and the
            // conditions are joined by OR.
            query = getTelephoneQuery("leads", telephoneFieldNames, null, contactNumber);
        }

        public LeadLookupInfo(string likeCriteria, int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, false, moduleName)
        {
            // Per field, there is a like '%' + likeCriteria condition and an equality with the
            // skype: form; match then filters the candidates.
            query = getTelephoneQuery("leads", telephoneFieldNames, likeCriteria, contactNumber);
        }

        protected override string getQuery()
        {
            return query;
        }

        protected override string[] getColumns()
        {
            return new string[] { "id", "first_name", "last_name", "account_name", "title", "email1", "primary_address_street", "primary_address_city", "primary_address_state", "primary_address_postalcode", "primary_address_country" }.Concat(telephoneFieldNames).ToArray();
        }

        public override ExtendedContact ProcessRecord(SugarCRM.entry_value record)
        {
            SugarCRM.name_value[] fields = record == null ? null : record.name_value_list;
            string telephone = fields == null ? null : findTelephone(fields, phoneType, telephoneFieldNames);
            if (telephone == null)
                return null;

            // As for contacts, work and fax numbers count as Work.
            PhoneTypes type = telephone == getFieldValue(fields, "phone_work") || telephone == getFieldValue(fields, "phone_fax") ? PhoneTypes.Work :
                telephone == getFieldValue(fields, "phone_home") ? PhoneTypes.Home :
                telephone == getFieldValue(fields, "phone_mobile") ? PhoneTypes.Mobile : PhoneTypes.Other;
            string address = getAddressText(getFieldValue(fields, "primary_address_street"), getFieldValue(fields, "primary_address_city"), getFieldValue(fields, "primary_address_state"), getFieldValue(fields, "primary_address_postalcode"), getFieldValue(fields, "primary_address_country"));
            // The arguments run id, first name, last name, company (from account_name), job title,
            // email, address and the typed phone.
            Contact contact = new Contact(record.id, getFieldValue(fields, "first_name"), getFieldValue(fields, "last_name"), getFieldValue(fields, "account_name"), getFieldValue(fields, "title"), getFieldValue(fields, "email1"), address, new Phone(telephone, type), string.Empty);
            return new ExtendedContact(contact, ContactTypes.Lead);
        }
    }
}
