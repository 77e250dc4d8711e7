/*
 * Contact-side lookup: it searches six phone columns of the contact table and turns the first hit
 * into a Contact with name, company, job title, business email, joined business address and a
 * typed Phone. A number-based instance matches either the whole number or its trailing comparable
 * part, and then finds which stored phone field matched to choose the phone type. An instance
 * built with a phone type and Id leaves the number empty, and getPhone then reads the named field
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Act.Framework;
using Act.Framework.Lookups;
using Act.Framework.Contacts;
using Act.Shared.Collections;
using Act.Framework.Entities;

using ActContact = Act.Framework.Contacts.Contact;

namespace SOLLAVEX.CRM
{
    public class ContactLookupInfo : AbsLookupInfo
    {
        /// <summary>
        /// Empty for the Id constructor; getPhone uses this to decide between the phone-type path
        /// and the number-matching path.
        /// </summary>
        private string contactNumber;
        private string phoneType;

        /// <summary>
        /// A null field value becomes "", so callers never handle null. The descriptor lookup runs
        /// on every call.
        /// </summary>
        private string getFieldValue(ActFramework actFramework, ActContact contact, string fieldName)
        {
            ContactFieldDescriptor fieldDescriptor = actFramework.Contacts.GetContactFieldDescriptor(fieldName, true);
            object fieldValue = fieldDescriptor.GetValue(contact);
            if (fieldValue != null)
            {
                return fieldValue.ToString();
            }
            return "";
        }
        private Phone getPhone(ActFramework actFramework, ActContact contact)
        {
            // Phone-type path: the Phone carries the stored field value, with FAX mapped to
            // Business, PAGER to Mobile and ALTERNATE to Other. An unknown type throws an
            // ApplicationException with a localized message.
            if (string.IsNullOrEmpty(contactNumber))
            {
                switch (phoneType)
                {
                    case "MOBILE_PHONE":
                        return new Phone(getFieldValue(actFramework, contact, "TBL_CONTACT.MOBILE_PHONE"), PhoneTypes.Mobile);
                    case "ALTERNATE_PHONE":
                        return new Phone(getFieldValue(actFramework, contact, "TBL_CONTACT.ALTERNATE_PHONE"), PhoneTypes.Other);
                    case "HOME_PHONE":
                        return new Phone(getFieldValue(actFramework, contact, "TBL_CONTACT.HOME_PHONE"), PhoneTypes.Home);
                    case "FAX_PHONE":
                        return new Phone(getFieldValue(actFramework, contact, "TBL_CONTACT.FAX_PHONE"), PhoneTypes.Business);
                    case "PAGER_PHONE":
                        return new Phone(getFieldValue(actFramework, contact, "TBL_CONTACT.PAGER_PHONE"), PhoneTypes.Mobile);
                    case "BUSINESS_PHONE":
                        return new Phone(getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_PHONE"), PhoneTypes.Business);
                    default:
                        throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("SageAct Plugin", "SageActSession.Error.InvalidContactPhoneType"), phoneType));
                }
            }
            else
            {
                String contactNumberComparablePart = ContactNumberHelper.GetContactNumberComparablePart(contactNumber);
                Boolean isShortNumber = ContactNumberHelper.IsShortNumber(contactNumber);

                // Checks run in a fixed order: mobile or pager, then fax or business, then home.
                // The first match decides the type, and the Phone keeps the caller's number, not
                // the stored one.
                if (telephoneMatches(isShortNumber, contactNumberComparablePart, getFieldValue(actFramework, contact, "TBL_CONTACT.MOBILE_PHONE")) ||
                    telephoneMatches(isShortNumber, contactNumberComparablePart, getFieldValue(actFramework, contact, "TBL_CONTACT.PAGER_PHONE")))
                {
                    return new Phone(contactNumber, PhoneTypes.Mobile);
                }
                if (telephoneMatches(isShortNumber, contactNumberComparablePart, getFieldValue(actFramework, contact, "TBL_CONTACT.FAX_PHONE")) ||
                    telephoneMatches(isShortNumber, contactNumberComparablePart, getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_PHONE")))
                {
                    return new Phone(contactNumber, PhoneTypes.Business);
                }
                if (telephoneMatches(isShortNumber, contactNumberComparablePart, getFieldValue(actFramework, contact, "TBL_CONTACT.HOME_PHONE")))
                {
                    return new Phone(contactNumber, PhoneTypes.Home);
                }
                // ALTERNATE_PHONE is not checked here, so a number held only there, or matching
                // none of the fields, ends up typed Other.
                return new Phone(contactNumber, PhoneTypes.Other);
            }
        }

        protected override List<CriteriaColumn> getCriteriaColumns(ActFramework actFramework)
        {
            List<CriteriaColumn> criteriaColumns = new List<CriteriaColumn>();
            criteriaColumns.Add(actFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "MOBILE_PHONE", true));
            criteriaColumns.Add(actFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "ALTERNATE_PHONE", true));
            criteriaColumns.Add(actFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "HOME_PHONE", true));
            criteriaColumns.Add(actFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "FAX_PHONE", true));
            criteriaColumns.Add(actFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "PAGER_PHONE", true));
            criteriaColumns.Add(actFramework.Lookups.GetCriteriaColumn("TBL_CONTACT", "BUSINESS_PHONE", true));

            return criteriaColumns;
        }
        protected override ExtendedContact lookup(ActFramework actFramework, List<Criteria> criteriaList)
        {
            // Only the first contact of the result is used; if several share the number, which one
            // comes first depends on the order the framework returns.
            ContactLookup contactLookup = actFramework.Lookups.LookupContactsReplace(criteriaList.ToArray(), true, true);
            ContactList contactList = contactLookup.GetContacts(null);
            if (contactList.Count > 0)
            {
                ActContact contact = contactList[0];

                string firstName = getFieldValue(actFramework, contact, "TBL_CONTACT.FIRSTNAME");
                string lastName = getFieldValue(actFramework, contact, "TBL_CONTACT.LASTNAME");
                string company = getFieldValue(actFramework, contact, "TBL_CONTACT.COMPANYNAME");
                string jobTitle = getFieldValue(actFramework, contact, "TBL_CONTACT.JOBTITLE");
                string email = getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_EMAIL");
                string address = getAddressText(getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_LINE1"),
                    getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_LINE2"),
                    getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_LINE3"),
                    getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_CITY"),
                    getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_STATE"),
                    getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_POSTALCODE"),
                    getFieldValue(actFramework, contact, "TBL_CONTACT.BUSINESS_COUNTRYNAME"));
                // The record Id is the contact's ID as text. The last Contact argument is always
                // empty here.
                return new ExtendedContact(new Contact(contact.ID.ToString(), firstName, lastName, company, jobTitle, email, address, getPhone(actFramework, contact), string.Empty), ContactTypes.Contact);
            }
            return null;
        }

        /// <summary>
        /// Passes the Id as the match text with an exact match. The empty contactNumber sends
        /// getPhone down the phone-type path.
        /// </summary>
        public ContactLookupInfo(string phoneType, string contactId)
            : base(contactId, true)
        {
            this.contactNumber = string.Empty;
            this.phoneType = phoneType;
        }
        /// <summary>
        /// A non-exact instance matches only the trailing comparable part with Contains. With a
        /// limit of 7, "01234567890" queries for "4567890", and an exact instance queries for the
        /// full number with EqualTo.
        /// </summary>
        public ContactLookupInfo(string contactNumber, bool exactMatch)
            : base(exactMatch ? contactNumber : ContactNumberHelper.GetContactNumberComparablePart(contactNumber), exactMatch)
        {
            this.contactNumber = contactNumber;
            this.phoneType = string.Empty;
        }
    }
}
