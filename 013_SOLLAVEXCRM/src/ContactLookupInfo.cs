using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;

namespace SOLLAVEX.CRM
{
    public class ContactLookupInfo : AbsLookupInfo
    {
        /// <summary>
        /// Mapping settings are read through this instance from the "SugarCRM Plug-in" section
        /// every time a lookup object is built, so a changed setting takes effect on the next
        /// construction.
        /// </summary>
        private ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        private const string moduleName = "Contacts";

        private string firstNameColumnName;
        private string lastNameColumnName;
        private string accountNameColumnName;
        private string titleColumnName;
        private string emailColumnName;
        private string addressColumnName;

        /// <summary>
        /// Reads the mapping key and falls back to defaultValue when it is absent. If the stored
        /// value is the literal "custom field", the column name is read from the companion custom
        /// key instead, defaulting to "". For example, with FieldMappingFirstName unset, the result
        /// is "first_name".
        /// </summary>
        private string getFieldName(string fieldMappingConfigName, string defaultValue, string fieldMappingCustomFieldName)
        {
            var fieldName = configurationManager.GetValue("SugarCRM Plug-in", fieldMappingConfigName, defaultValue);

            if (fieldName == "custom field")
                return configurationManager.GetValue("SugarCRM Plug-in", fieldMappingCustomFieldName, "");

            return fieldName;
        }

        /// <summary>
        /// Initializes the names of the column to be used in queries.
        /// </summary>
        private void initializeColumnNames()
        {
            firstNameColumnName = getFieldName("FieldMappingFirstName", "first_name", "FieldMappingCustomFirstName");
            lastNameColumnName = getFieldName("FieldMappingLastName", "last_name", "FieldMappingCustomLastName");
            accountNameColumnName = getFieldName("FieldMappingCompany", "account_name", "FieldMappingCustomCompany");
            titleColumnName = getFieldName("FieldMappingJobTitle", "title", "FieldMappingCustomJobTitle");
            emailColumnName = getFieldName("FieldMappingEMail", "email1", "FieldMappingCustomEMail");
            addressColumnName = getFieldName("FieldMappingAddress", "primary_address_street", "FieldMappingCustomAddress");
        }

        /// <summary>
        /// The order here sets the order of the OR conditions in the queries and the order in which
        /// ProcessRecord tries numbers, so the first matching field wins.
        /// </summary>
        private string[] getTelephoneFieldNames()
        {
            return new string[] { "phone_home", "phone_mobile", "phone_work", "phone_other", "phone_fax", "assistant_phone" };
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside its quoted literal; for example, O'Neil
        /// becomes O''Neil. A null input returns null, which string concatenation then treats as
        /// empty.
        /// </summary>
        private static string escapeQueryValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Holds the name of a single phone field to test, or empty to scan all six phone fields.
        /// </summary>
        private string phoneType;
        /// <summary>
        /// The query condition is built once in the constructor and returned unchanged by getQuery.
        /// </summary>
        private string query;

        /// <summary>
        /// Classifies a number by comparing it with the record's field values. The checks run in
        /// order, so a number stored in both phone_work and phone_home is classed as Work. Fax and
        /// assistant numbers count as Work; phone_other, or no match at all, gives Other.
        /// </summary>
        private PhoneTypes getPhoneType(string telephone, SugarCRM.name_value[] fieldArray)
        {
            if (telephone == getFieldValue(fieldArray, "phone_work") ||
                telephone == getFieldValue(fieldArray, "phone_fax") ||
                telephone == getFieldValue(fieldArray, "assistant_phone"))
                return PhoneTypes.Work;

            if (telephone == getFieldValue(fieldArray, "phone_home"))
                return PhoneTypes.Home;

            if (telephone == getFieldValue(fieldArray, "phone_mobile"))
                return PhoneTypes.Mobile;

            return PhoneTypes.Other;
        }

        /// <summary>
        /// Looks a contact up by its id, and phoneType names the one field whose number is checked
        /// in ProcessRecord.
        /// </summary>
        public ContactLookupInfo(string phoneType, string contactId) : base(moduleName)
        {
            initializeColumnNames();

            this.phoneType = phoneType;
            query = "contacts.id = '" + escapeQueryValue(contactId) + "'";
        }

        /// <summary>
        /// Builds an exact-match condition across all six phone fields. For example, "555" gives
        /// "contacts.phone_home='555' OR contacts.phone_mobile='555' OR …" with six terms.
        /// </summary>
        public ContactLookupInfo(int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, true, moduleName)
        {
            initializeColumnNames();

            phoneType = string.Empty;

            List<string> conditions = new List<string>();
            foreach (var fieldName in getTelephoneFieldNames())
                conditions.Add(string.Format("contacts.{0}='{1}'", fieldName, escapeQueryValue(contactNumber)));

            query = String.Join(" OR ", conditions.ToArray());
        }

        /// <summary>
        /// Builds twelve conditions, two per phone field: a suffix LIKE on likeCriteria and an
        /// exact match on contactNumber prefixed with "skype:". The two arguments are used
        /// independently of each other.
        /// </summary>
        public ContactLookupInfo(string likeCriteria, int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, false, moduleName)
        {
            initializeColumnNames();

            phoneType = string.Empty;

            List<string> conditions = new List<string>();
            foreach (var fieldName in getTelephoneFieldNames())
            {
                conditions.Add(string.Format("contacts.{0} like '%{1}'", fieldName, escapeQueryValue(likeCriteria)));
                conditions.Add(string.Format("contacts.{0}='skype:{1}'", fieldName, escapeQueryValue(contactNumber)));
            }

            query = String.Join(" OR ", conditions.ToArray());
        }

        protected override string getQuery()
        {
            return query;
        }

        /// <summary>
        /// Starts from the fixed id, address and phone columns, then appends each mapped column
        /// only if it is not already listed. Default mappings such as primary_address_street
        /// therefore do not produce duplicates, while first_name, last_name and the other mapped
        /// names are added.
        /// </summary>
        protected override string[] getColumns()
        {
            var list = new List<string>();
            list.AddRange(new string[]
            {
                "id",
                "primary_address_street", 
                "primary_address_city",
                "primary_address_state",
                "primary_address_postalcode", 
                "primary_address_country", 
                "phone_home", "phone_mobile", 
                "phone_work", "phone_other", 
                "phone_fax", "assistant_phone" 
            });

            if (!list.Contains(firstNameColumnName))
                list.Add(firstNameColumnName);

            if (!list.Contains(lastNameColumnName))
                list.Add(lastNameColumnName);

            if (!list.Contains(accountNameColumnName))
                list.Add(accountNameColumnName);

            if (!list.Contains(titleColumnName))
                list.Add(titleColumnName);

            if (!list.Contains(emailColumnName))
                list.Add(emailColumnName);

            if (!list.Contains(addressColumnName))
                list.Add(addressColumnName);

            return list.ToArray();
        }

        /// <summary>
        /// Returns the contact for the first number that passes the base class's match, or null
        /// when the record, its field list or every number fails.
        /// </summary>
        public override ExtendedContact ProcessRecord(SugarCRM.entry_value record)
        {
            if (record != null)
            {
                SugarCRM.name_value[] fieldArray = record.name_value_list;
                if (fieldArray != null)
                {
                    string[] telephoneArray;
                    
                    // When a phone field was fixed by the id constructor, only that field's value
                    // is tried.
                    if (!string.IsNullOrEmpty(phoneType))
                        telephoneArray = new string[] { getFieldValue(fieldArray, phoneType) };
                    else
                        telephoneArray = getFieldValues(fieldArray, getTelephoneFieldNames());

                    foreach (string telephone in telephoneArray)
                    {
                        if (match(telephone))
                        {
                            var firstName = getFieldValue(fieldArray, firstNameColumnName);
                            var lastName = getFieldValue(fieldArray, lastNameColumnName);
                            var accountName = getFieldValue(fieldArray, accountNameColumnName);
                            var title = getFieldValue(fieldArray, titleColumnName);
                            var emailAddress = getFieldValue(fieldArray, emailColumnName);

                            string address;
                            // With the default address mapping, the five primary_address parts are
                            // combined by getAddressText. With a custom mapping, the single mapped
                            // field is used as it is.
                            if (addressColumnName == "primary_address_street")
                            {
                                var street = getFieldValue(fieldArray, "primary_address_street");
                                var city = getFieldValue(fieldArray, "primary_address_city");
                                var state = getFieldValue(fieldArray, "primary_address_state");
                                var postalCode = getFieldValue(fieldArray, "primary_address_postalcode");
                                var country = getFieldValue(fieldArray, "primary_address_country");

                                address = getAddressText(street, city, state, postalCode, country);
                            }
                            else
                                address = getFieldValue(fieldArray, addressColumnName);

                            // The phone type is derived from which field values equal the matched
                            // number, not from phoneType.
                            var c = new Contact(record.id, firstName, lastName, accountName, title, emailAddress, address, new Phone(telephone, getPhoneType(telephone, fieldArray)), string.Empty);
                            return new ExtendedContact(c, ContactTypes.Contact);
                        }
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Marks a SOAP client method so the framework attaches the extension type returned by
    /// ExtensionType to calls made through it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientSoapLoggerAttribute : SoapExtensionAttribute
    {
        /// <summary>
        /// Backs Priority; it stays 0 unless a value is assigned, for example in the attribute
        /// usage.
        /// </summary>
        private int m_Priority;

        public override Type ExtensionType
        {
            get { return typeof(ClientSoapLogger); }
        }

        public override int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }
    }
}
