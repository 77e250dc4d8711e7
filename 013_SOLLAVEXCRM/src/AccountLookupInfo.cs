/*
 * Reads the Accounts module for AbsLookupInfo.Lookup. Each constructor fixes the where clause
 * once, getColumns names the fields to fetch, and ProcessRecord turns an accepted record into an
 * ExtendedContact of type Account. The id constructor selects one record and accepts it whatever
 * its phones hold. The other two select by phone number, either exactly or by the ending of its
 * digits, and leave the final check to match.
 */
using System;
using System.Linq;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Lookups in the Accounts module, shaped like ContactLookupInfo. An account has no person
    /// name, so its name fills the last name and the company.
    /// </summary>
    public class AccountLookupInfo : AbsLookupInfo
    {
        private const string moduleName = "Accounts";

        /// <summary>
        /// Checked in this order: findTelephone returns the first of these that match accepts, so
        /// an office number wins over an alternate number with the same digits.
        /// </summary>
        private static readonly string[] telephoneFieldNames = { "phone_office", "phone_alternate", "phone_fax" };

        private string phoneType = string.Empty;
        private string query;

        /// <summary>
        /// With no number, match accepts any value, so findTelephone returns the first listed field
        /// (or phoneType alone), even an empty one, and any record with fields is accepted.
        /// </summary>
        public AccountLookupInfo(string phoneType, string accountId) : base(moduleName)
        {
            this.phoneType = phoneType;
            query = "accounts.id = '" + accountId.Replace("'", "''") + "'";
        }

        public AccountLookupInfo(int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, true, moduleName)
        {
            query = getTelephoneQuery("accounts", telephoneFieldNames, null, contactNumber);
        }

        public AccountLookupInfo(string likeCriteria, int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, false, moduleName)
        {
            // Each field gets a like '%' + likeCriteria condition and an equality with the
            // number's skype: form, so the server returns candidates and match decides.
            query = getTelephoneQuery("accounts", telephoneFieldNames, likeCriteria, contactNumber);
        }

        protected override string getQuery()
        {
            return query;
        }

        protected override string[] getColumns()
        {
            return new string[] { "id", "name", "email1", "billing_address_street", "billing_address_city", "billing_address_state", "billing_address_postalcode", "billing_address_country" }.Concat(telephoneFieldNames).ToArray();
        }

        public override ExtendedContact ProcessRecord(SugarCRM.entry_value record)
        {
            // A null record or field list rejects the record, and Lookup goes on to the next one.
            SugarCRM.name_value[] fields = record == null ? null : record.name_value_list;
            string telephone = fields == null ? null : findTelephone(fields, phoneType, telephoneFieldNames);
            if (telephone == null)
                return null;

            // The office and fax numbers count as Work, the alternate one as Other.
            PhoneTypes type = telephone == getFieldValue(fields, "phone_office") || telephone == getFieldValue(fields, "phone_fax") ? PhoneTypes.Work : PhoneTypes.Other;
            string name = getFieldValue(fields, "name");
            string address = getAddressText(getFieldValue(fields, "billing_address_street"), getFieldValue(fields, "billing_address_city"), getFieldValue(fields, "billing_address_state"), getFieldValue(fields, "billing_address_postalcode"), getFieldValue(fields, "billing_address_country"));
            Contact contact = new Contact(record.id, string.Empty, name, name, string.Empty, getFieldValue(fields, "email1"), address, new Phone(telephone, type), string.Empty);
            return new ExtendedContact(contact, ContactTypes.Account);
        }
    }
}
