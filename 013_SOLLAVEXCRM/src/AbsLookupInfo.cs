using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Base for the lookups in one SugarCRM module: the subclass gives the where clause and the
    /// fields, Lookup runs the query and hands each record to ProcessRecord until one is accepted.
    /// </summary>
    public abstract class AbsLookupInfo
    {
        private static ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        private const int maxResults = 20;

        private string moduleName;
        private int resultIndex = -1;
        private string contactNumber = string.Empty;
        private string comparablePart;
        private bool exactMatch = true;

        /// <summary>
        /// Lookup by record id: match accepts whatever the requested phone field holds.
        /// </summary>
        public AbsLookupInfo(string moduleName)
        {
            this.moduleName = moduleName;
        }

        /// <param name="resultIndex">The module's place in the configured lookup order.</param>
        public AbsLookupInfo(int resultIndex, string contactNumber, bool exactMatch, string moduleName)
        {
            this.resultIndex = resultIndex;
            this.contactNumber = contactNumber;
            // Read once here: match runs for every phone field of every record.
            comparablePart = GetComparablePart(contactNumber);
            this.exactMatch = exactMatch;
            this.moduleName = moduleName;
        }

        protected abstract string getQuery();
        protected abstract string[] getColumns();
        public abstract ExtendedContact ProcessRecord(SugarCRM.entry_value record);

        /// <summary>
        /// The last MaxCompareLength digits of the number (at least 5, 7 when not set), or all of
        /// them when there are no more.
        /// </summary>
        public static string GetComparablePart(string contactNumber)
        {
            string value = configurationManager.GetValue("SugarCRM Plug-in", "MaxCompareLength", "7");
            int maxCompareLength = Math.Max(5, string.IsNullOrEmpty(value) ? 7 : Convert.ToInt32(value));
            string digits = new string(contactNumber.Where(char.IsDigit).ToArray());
            return digits.Length > maxCompareLength ? digits.Substring(digits.Length - maxCompareLength) : digits;
        }

        public ExtendedContact Lookup(SugarCRM.sugarsoap service, string sessionId)
        {
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "SugarCRM.log", "Looking up in " + moduleName + (resultIndex < 0 ? " by id" : " (lookup order " + resultIndex + ")"));
            SugarCRM.get_entry_list_result result = service.get_entry_list(sessionId, moduleName, getQuery(), string.Empty, 0, getColumns(), maxResults, 0);
            SugarCrmSession.CheckError(result.error);

            // The first record that ProcessRecord accepts wins.
            foreach (SugarCRM.entry_value record in result.entry_list ?? new SugarCRM.entry_value[0])
            {
                ExtendedContact extendedContact = ProcessRecord(record);
                if (extendedContact != null)
                    return extendedContact;
            }
            return null;
        }

        /// <summary>
        /// The value of the named field, or an empty string when the record has none.
        /// </summary>
        protected string getFieldValue(SugarCRM.name_value[] fields, string name)
        {
            SugarCRM.name_value field = fields.FirstOrDefault(item => item.name == name);
            return field == null || field.value == null ? string.Empty : field.value;
        }

        protected string[] getFieldValues(SugarCRM.name_value[] fields, string[] names)
        {
            return names.Select(name => getFieldValue(fields, name)).ToArray();
        }

        /// <summary>
        /// An id lookup takes any value; otherwise the number itself or its "skype:" form, and in
        /// partial lookups any number whose digits end like the number's comparable part.
        /// </summary>
        protected bool match(string telephone)
        {
            if (string.IsNullOrEmpty(contactNumber))
                return true;
            if (string.IsNullOrEmpty(telephone))
                return false;
            if (telephone == contactNumber || telephone == "skype:" + contactNumber)
                return true;
            return !exactMatch && new string(telephone.Where(char.IsDigit).ToArray()).EndsWith(comparablePart);
        }

        /// <summary>
        /// The first value of the fields (only phoneType when it is given) that match accepts, or
        /// null.
        /// </summary>
        protected string findTelephone(SugarCRM.name_value[] fields, string phoneType, string[] telephoneFieldNames)
        {
            return getFieldValues(fields, string.IsNullOrEmpty(phoneType) ? telephoneFieldNames : new string[] { phoneType }).FirstOrDefault(match);
        }

        /// <summary>
        /// The where clause over the phone fields of a table, as ContactLookupInfo builds it: each
        /// field equal to the number, or with likeCriteria, ending like it or equal to its
        /// "skype:" form. Quotes are doubled.
        /// </summary>
        protected static string getTelephoneQuery(string table, string[] telephoneFieldNames, string likeCriteria, string contactNumber)
        {
            List<string> conditions = new List<string>();
            foreach (string fieldName in telephoneFieldNames)
            {
                if (likeCriteria != null)
                    conditions.Add(string.Format("{0}.{1} like '%{2}'", table, fieldName, likeCriteria.Replace("'", "''")));
                conditions.Add(string.Format("{0}.{1}='{2}{3}'", table, fieldName, likeCriteria == null ? string.Empty : "skype:", contactNumber.Replace("'", "''")));
            }
            return string.Join(" OR ", conditions.ToArray());
        }

        /// <summary>
        /// Joins the non-empty parts with newlines.
        /// </summary>
        protected string getAddressText(string street, string city, string state, string postalCode, string country)
        {
            return string.Join("\n", new string[] { street, city, state, postalCode, country }.Where(part => !string.IsNullOrEmpty(part)).ToArray());
        }
    }
}
