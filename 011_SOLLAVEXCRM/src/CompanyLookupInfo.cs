/*
 * Looks up an Act company by phone number or by company id and returns it as an ExtendedContact of
 * type Company. The two overrides supply the hooks: getCriteriaColumns names the three company
 * phone fields to search, and lookup runs the criteria, keeps the first company found, and fills a
 * Contact with its name, business address and a phone. The constructor used sets the phone source:
 * a given number is returned as the phone, while a phone type makes getPhone read that field from
 * the company.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Act.Framework;
using Act.Framework.Entities;
using Act.Framework.Lookups;
using Act.Framework.Contacts;
using Act.Shared.Collections;
using Act.Framework.Core;
using Act.Framework.Companies;
using Act.Framework.EntityHelpers;

namespace SOLLAVEX.CRM
{
    public class CompanyLookupInfo : AbsLookupInfo
    {
        /// <summary>
        /// Empty when built from a phone type; getPhone then reads the phone from the company
        /// instead of using this value.
        /// </summary>
        private string contactNumber;
        private string phoneType;

        /// <summary>
        /// Finds the descriptor by its "TABLE.FIELD" name and converts the value to text; a null
        /// value gives an empty string, so callers never get null.
        /// </summary>
        private string getFieldValue(ActFramework actFramework,
            Company company, string fieldName)
        {
            CompanyFieldDescriptor cfd = actFramework.Companies.GetCompanyFieldDescriptor(
                                            fieldName, true);
            object obj = cfd.GetValue(company);
            if (obj != null)
                return obj.ToString();
            return string.Empty;
        }
        
        private Phone getPhone(ActFramework actFramework, Company company)
        {
            // For example, new CompanyLookupInfo("BUSINESS_PHONE", id) leaves contactNumber empty,
            // so the phone comes from TBL_COMPANY.BUSINESS_PHONE.
            if (string.IsNullOrEmpty(this.contactNumber))
            {
                switch (this.phoneType)
                {
                    case "FAX_PHONE":
                        return new Phone(getFieldValue(actFramework,
                            company, "TBL_COMPANY.FAX_PHONE"), PhoneTypes.Unknown);
                    case "BUSINESS_PHONE":
                        return new Phone(getFieldValue(actFramework,
                            company, "TBL_COMPANY.BUSINESS_PHONE"), PhoneTypes.Unknown);
                    case "TOLL-FREE_PHONE":
                        return new Phone(getFieldValue(actFramework,
                            company, "TBL_COMPANY.TOLL-FREE_PHONE"), PhoneTypes.Unknown);
                    // Any other type, including the empty type set by the number constructor when
                    // its number is empty, throws with a localized message that includes the type.
                    default:
                        throw new ApplicationException(
                            string.Format(LocalizedResourceManager.GetString(
                            "SageAct Plugin", "SageActSession.Error.InvalidCompanyPhoneType"),
                            phoneType));
                }
            }
            // Returns the caller's full number, even when the base class was given only its
            // comparable part.
            return new Phone(this.contactNumber, PhoneTypes.Unknown);

        }
        #region Overrides 
        /// <summary>
        /// These are the same three phone fields that getPhone can read.
        /// </summary>
        protected override List<CriteriaColumn> getCriteriaColumns(ActFramework actFramework)
        {
            List<CriteriaColumn> columns = new List<CriteriaColumn>();

            columns.Add(actFramework.Lookups.GetCriteriaColumn(
                "TBL_COMPANY", "FAX_PHONE", true));
            columns.Add(actFramework.Lookups.GetCriteriaColumn(
                "TBL_COMPANY", "BUSINESS_PHONE", true));
            columns.Add(actFramework.Lookups.GetCriteriaColumn(
                "TBL_COMPANY", "TOLL-FREE_PHONE", true));

            return columns;
        }
        protected override ExtendedContact lookup(ActFramework actFramework,
            List<Criteria> criteriaList)
        {
            CompanyLookup cl = actFramework.Lookups.LookupCompaniesReplace(criteriaList.ToArray());
            // Only the first match is used; an empty result makes the method return null.
            CompanyList companies = cl.GetCompanies(null);
            if (companies.Count > 0)
            {
                Company company = companies[0];

                // A company has no person-level fields, so these stay empty.
                string contactID = string.Empty;
                string firstName = string.Empty;
                string name = getFieldValue(actFramework, company, "TBL_COMPANY.NAME");
                string surname = string.Empty;
                string email = string.Empty;
                string address = getAddressText(
                                    getFieldValue(actFramework, company, "TBL_COMPANY.BUSINESS_LINE1"),
                                    getFieldValue(actFramework, company, "TBL_COMPANY.BUSINESS_LINE2"),
                                    getFieldValue(actFramework, company, "TBL_COMPANY.BUSINESS_LINE3"),
                                    getFieldValue(actFramework, company, "TBL_COMPANY.BUSINESS_CITY"),
                                    getFieldValue(actFramework, company, "TBL_COMPANY.BUSINESS_STATE"),
                                    getFieldValue(actFramework, company, "TBL_COMPANY.BUSINESS_POSTALCODE"),
                                    getFieldValue(actFramework, company, "TBL_COMPANY.BUSINESS_COUNTRYNAME"));

                // The company ID is passed as the first Contact argument and the contact type is
                // Company.
                return new ExtendedContact(new Contact(company.ID.ToString(), contactID,
                    firstName, name, surname, email, address, getPhone(actFramework, company),
                    string.Empty), ContactTypes.Company);
            }
            return null;
        }
        #endregion

        public CompanyLookupInfo(string phoneType, string companyId):base(companyId, true)
        {
            this.contactNumber = string.Empty;
            this.phoneType = phoneType;
        }
        /// <summary>
        /// Without exact match, only the comparable part of the number from ContactNumberHelper is
        /// passed to the base class.
        /// </summary>
        public CompanyLookupInfo(string contactNumber, bool exactMatch)
            : base(exactMatch ? contactNumber : ContactNumberHelper.GetContactNumberComparablePart(contactNumber), exactMatch)
        {
            this.contactNumber = contactNumber;
            this.phoneType = string.Empty;
        }
    }
}
