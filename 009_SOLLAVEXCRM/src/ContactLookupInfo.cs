/*
 * Builds a Dynamics CRM query for contact records and turns a returned contact into an
 * ExtendedContact. Constructors select by contact id, by exact phone number across fifteen phone
 * attributes, or by a trailing phone pattern. They pass the conditions, with the entity name, to
 * configureQueryExpression, while getColumns names the attributes to fetch. ProcessBusinessEntity
 * checks the record's phone fields with the inherited match and takes the first number that
 * passes. getPhoneType then labels that number Office, Home, Mobile or Fax. The phoneType field,
 * set only by the id constructor, narrows the check to one field.
 */
using System.Collections.Generic;
using System.Linq;

using SOLLAVEX.CRM.DynamicsCrm;

namespace SOLLAVEX.CRM
{
    public class ContactLookupInfo : AbsLookupInfo
    {
        /// <summary>
        /// Attribute name of the single phone field to check. It stays empty unless the id
        /// constructor sets it, and empty means all fifteen fields are tried.
        /// </summary>
        private string phoneType = string.Empty;

        /// <summary>
        /// Fetches one contact by id. phoneType picks the field getPhoneField returns, and an
        /// unknown name gives an empty string as the only candidate.
        /// </summary>
        public ContactLookupInfo(string phoneType, string contactId)
            : base(-1, string.Empty, true)
        {
            this.phoneType = phoneType;

            var x = new List<ConditionExpression>();

            x.Add(createCondition("contactid", ConditionOperator.Equal, contactId));

            configureQueryExpression(EntityName.contact.ToString(), x.ToArray());
        }

        /// <summary>
        /// Adds one Equal condition per phone attribute, fifteen in all, each against the
        /// contactNumber also handed to the base.
        /// </summary>
        public ContactLookupInfo(int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, true)
        {
            var x = new List<ConditionExpression>();
            foreach (string telName in getTelephoneAttributeNames())
            {
                x.Add(createCondition(telName, ConditionOperator.Equal, contactNumber));
            }

            configureQueryExpression(EntityName.contact.ToString(), x.ToArray());
        }

        /// <summary>
        /// Adds two conditions per attribute, 30 in all. The first is a Like on '%' plus
        /// likeCriteria, so a value ending in likeCriteria satisfies it: '0100' becomes '%0100'.
        /// The second is an Equal on contactNumber with a 'skype:' prefix.
        /// </summary>
        public ContactLookupInfo(string likeCriteria, int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, false)
        {
            var x = new List<ConditionExpression>();

            foreach (string telName in getTelephoneAttributeNames())
            {
                x.Add(createCondition(telName, ConditionOperator.Like, "%" + likeCriteria));
                x.Add(createCondition(telName, ConditionOperator.Equal, "skype:" + contactNumber));
            }

            configureQueryExpression(EntityName.contact.ToString(), x.ToArray());
        }

        /// <summary>
        /// Maps phoneType to the contact field of the same name. The cases mirror
        /// getTelephoneAttributeNames, the nrs list and getColumns, which must all change together
        /// when a phone attribute is added.
        /// </summary>
        private string getPhoneField(contact c)
        {
            switch (phoneType)
            {
                case "address1_fax": return c.address1_fax;
                case "address1_telephone1": return c.address1_telephone1;
                case "address1_telephone2": return c.address1_telephone2;
                case "address1_telephone3": return c.address1_telephone3;
                case "address2_fax": return c.address2_fax;
                case "address2_telephone1": return c.address2_telephone1;
                case "address2_telephone2": return c.address2_telephone2;
                case "address2_telephone3": return c.address2_telephone3;
                case "assistantphone": return c.assistantphone;
                case "fax": return c.fax;
                case "managerphone": return c.managerphone;
                case "mobilephone": return c.mobilephone;
                case "telephone1": return c.telephone1;
                case "telephone2": return c.telephone2;
                case "telephone3": return c.telephone3;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The fifteen contact phone attributes the phone-number constructors build their
        /// conditions on.
        /// </summary>
        private string[] getTelephoneAttributeNames()
        {
            return new string[] 
            { 
                "address1_fax",
                "address1_telephone1",
                "address1_telephone2",
                "address1_telephone3",
                "address2_fax",
                "address2_telephone1",
                "address2_telephone2",
                "address2_telephone3",
                "assistantphone",
                "fax",
                "managerphone",
                "mobilephone",
                "telephone1",
                "telephone2",
                "telephone3"
            };
        }

        /// <summary>
        /// Labels a number by exact string equality against the record's fields, in a fixed order:
        /// the office group first, then telephone2 as Home, then mobilephone as Mobile. If nothing
        /// equals the number, the result is Fax. Because the office group is checked first, it wins
        /// on duplicates. If telephone1 and telephone2 both hold '555 0100', the result is Office,
        /// not Home. The fax fields count as Office, so Fax is only the fallback.
        /// </summary>
        private PhoneTypes getPhoneType(string telephone, contact c)
        {
            if (telephone == c.address1_fax ||
                telephone == c.address1_telephone1 ||
                telephone == c.address1_telephone2 ||
                telephone == c.address1_telephone3 ||
                telephone == c.address2_fax ||
                telephone == c.address2_telephone1 ||
                telephone == c.address2_telephone2 ||
                telephone == c.address2_telephone3 ||
                telephone == c.assistantphone ||
                telephone == c.fax ||
                telephone == c.managerphone ||
                telephone == c.telephone1 ||
                telephone == c.telephone3)
            {
                return PhoneTypes.Office;
            }
            else if (telephone == c.telephone2)
            {
                return PhoneTypes.Home;
            }
            else if (telephone == c.mobilephone)
            {
                return PhoneTypes.Mobile;
            }
            else
            {
                return PhoneTypes.Fax;
            }
        }

        /// <summary>
        /// Lists every attribute ProcessBusinessEntity reads, including parentcustomerid for the
        /// company and contactid for the id. A field read but not requested here would come back
        /// unset.
        /// </summary>
        protected override ColumnSet getColumns()
        {
            return new ColumnSet
            {
                Attributes = new string[]
                {
                    "firstname",
                    "lastname",
                    "parentcustomerid",
                    "jobtitle",
                    "emailaddress1",
                    "address1_city",
                    "address1_country",
                    "address1_postalcode",
                    "address1_stateorprovince",
                    "address1_line1",
                    "address1_line2",
                    "address1_line3",

                    "contactid",

                    "address1_fax",
                    "address1_telephone1",
                    "address1_telephone2",
                    "address1_telephone3",
                    "address2_fax",
                    "address2_telephone1",
                    "address2_telephone2",
                    "address2_telephone3",
                    "assistantphone",
                    "fax",
                    "managerphone",
                    "mobilephone",
                    "telephone1",
                    "telephone2",
                    "telephone3"
                }
            };
        }

        /// <summary>
        /// Returns null when the entity is not a contact or when no candidate passes match.
        /// Otherwise it builds the result from the first passing number, in the order of the nrs
        /// array.
        /// </summary>
        public override ExtendedContact ProcessBusinessEntity(BusinessEntity businessEntity)
        {
            contact c = businessEntity as contact;

            if (c != null)
            {
                string[] nrs;

                // A set phoneType gives one candidate; otherwise all fifteen phone fields are
                // tried.
                if (!string.IsNullOrEmpty(phoneType))
                    nrs = new string[] { getPhoneField(c) };
                else
                    nrs = new string[] 
                    {
                        c.address1_fax,
                        c.address1_telephone1,
                        c.address1_telephone2,
                        c.address1_telephone3,
                        c.address2_fax,
                        c.address2_telephone1,
                        c.address2_telephone2,
                        c.address2_telephone3,
                        c.assistantphone,
                        c.fax,
                        c.managerphone,
                        c.mobilephone,
                        c.telephone1,
                        c.telephone2,
                        c.telephone3
                    };

                foreach (string contactNumber in nrs)
                {
                    if (match(contactNumber))
                    {
                        string firstname = string.IsNullOrEmpty(c.firstname) ? string.Empty : c.firstname;
                        string lastname = string.IsNullOrEmpty(c.lastname) ? string.Empty : c.lastname;
                        // The company is the name on the parentcustomerid reference, checked for
                        // null first so that a contact without a parent gets an empty company.
                        string company = (c.parentcustomerid == null || string.IsNullOrEmpty(c.parentcustomerid.name)) ? string.Empty : c.parentcustomerid.name;
                        string jobTitle = string.IsNullOrEmpty(c.jobtitle) ? string.Empty : c.jobtitle;
                        string eMailAddress = string.IsNullOrEmpty(c.emailaddress1) ? string.Empty : c.emailaddress1;
                        string address = getAddressText(c.address1_city, c.address1_country, c.address1_postalcode, c.address1_stateorprovince, c.address1_line1, c.address1_line2, c.address1_line3);

                        // Unlike accounts, the phone type comes from getPhoneType, so a number
                        // that matched on mobilephone alone is reported as Mobile.
                        return new ExtendedContact(new Contact(c.contactid.Value.ToString(), firstname, lastname, company, jobTitle, eMailAddress, address,
                            new Phone(contactNumber, getPhoneType(contactNumber, c)), string.Empty), ContactTypes.Contact);
                    }
                }
            }

            return null;
        }
    }
}
