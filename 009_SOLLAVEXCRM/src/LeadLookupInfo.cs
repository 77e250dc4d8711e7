/*
 * Builds a Dynamics CRM query for lead records and turns a returned lead into an ExtendedContact.
 * Constructors select by lead id, by exact phone number across thirteen phone attributes, or by a
 * trailing phone pattern. They pass the conditions, with the entity name, to
 * configureQueryExpression, and getColumns supplies the attributes to fetch. ProcessBusinessEntity
 * runs the record's phone fields through the inherited match, keeps the first number that passes,
 * and labels it with getPhoneType. The phoneType field, set only by the id constructor, limits the
 * check to one field.
 */
using System.Collections.Generic;
using System.Linq;

using SOLLAVEX.CRM.DynamicsCrm;

namespace SOLLAVEX.CRM
{
    public class LeadLookupInfo : AbsLookupInfo
    {
        /// <summary>
        /// Attribute name of the one phone field to check. It is empty unless the id constructor
        /// sets it, and empty means all thirteen fields are tried.
        /// </summary>
        private string phoneType = string.Empty;

        /// <summary>
        /// Fetches one lead by id. phoneType picks the field getPhoneField returns, and an unknown
        /// name leaves an empty string as the only candidate.
        /// </summary>
        public LeadLookupInfo(string phoneType, string leadId)
            : base(-1, string.Empty, true)
        {
            this.phoneType = phoneType;

            var x = new List<ConditionExpression>();

            x.Add(createCondition("leadid", 
                ConditionOperator.Equal, leadId));

            configureQueryExpression(EntityName.lead.ToString(), x.ToArray());
        }

        /// <summary>
        /// Adds one Equal condition per phone attribute, thirteen in all, each against the
        /// contactNumber that also goes to the base.
        /// </summary>
        public LeadLookupInfo(int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, true)
        {
            var x = new List<ConditionExpression>();
            foreach (string telName in getTelephoneAttributeNames())
            {
                x.Add(createCondition(telName, ConditionOperator.Equal, contactNumber));
            }

            configureQueryExpression(EntityName.lead.ToString(), x.ToArray());
        }

        /// <summary>
        /// Adds two conditions per attribute, 26 in all. The first is a Like on '%' plus
        /// likeCriteria, which a value ending in likeCriteria satisfies: '4321' becomes '%4321'.
        /// The second is an Equal on contactNumber with a 'skype:' prefix.
        /// </summary>
        public LeadLookupInfo(string likeCriteria, int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, false)
        {
            var x = new List<ConditionExpression>();

            foreach (string telName in getTelephoneAttributeNames())
            {
                x.Add(createCondition(telName, ConditionOperator.Like, "%" + likeCriteria));
                x.Add(createCondition(telName, ConditionOperator.Equal, "skype:" + contactNumber));
            }

            configureQueryExpression(EntityName.lead.ToString(), x.ToArray());
        }

        /// <summary>
        /// Maps phoneType to the lead field of the same name. Leads have mobilephone but no
        /// assistant or manager phone, and the cases mirror getTelephoneAttributeNames, the nrs
        /// list and getColumns.
        /// </summary>
        private string getPhoneField(lead l)
        {
            switch (phoneType)
            {
                case "address1_fax": return l.address1_fax;
                case "address1_telephone1": return l.address1_telephone1;
                case "address1_telephone2": return l.address1_telephone2;
                case "address1_telephone3": return l.address1_telephone3;
                case "address2_fax": return l.address2_fax;
                case "address2_telephone1": return l.address2_telephone1;
                case "address2_telephone2": return l.address2_telephone2;
                case "address2_telephone3": return l.address2_telephone3;
                case "fax": return l.fax;
                case "mobilephone": return l.mobilephone;
                case "telephone1": return l.telephone1;
                case "telephone2": return l.telephone2;
                case "telephone3": return l.telephone3;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The thirteen lead phone attributes the phone-number constructors build their conditions
        /// on.
        /// </summary>
        private string[] getTelephoneAttributeNames()
        {
            return new string []
            {
                "address1_fax",
                "address1_telephone1",
                "address1_telephone2",
                "address1_telephone3",
                "address2_fax",
                "address2_telephone1",
                "address2_telephone2",
                "address2_telephone3",
                "fax",
                "mobilephone",
                "telephone1",
                "telephone2",
                "telephone3"
            };
        }

        /// <summary>
        /// Labels a number by exact equality in a fixed order: the office group, then telephone2 as
        /// Home, then mobilephone as Mobile, and Fax when no field equals it. The office group wins
        /// on duplicates. If telephone3 and mobilephone both hold '555 0199', the result is Office,
        /// not Mobile. The fax fields are counted as Office, so Fax is only the fallback.
        /// </summary>
        private PhoneTypes getPhoneType(string telephone, lead l)
        {
            if (telephone == l.address1_fax ||
                telephone == l.address1_telephone1 ||
                telephone == l.address1_telephone2 ||
                telephone == l.address1_telephone3 ||
                telephone == l.address2_fax ||
                telephone == l.address2_telephone1 ||
                telephone == l.address2_telephone2 ||
                telephone == l.address2_telephone3 ||
                telephone == l.fax ||
                telephone == l.telephone1 ||
                telephone == l.telephone3)
            {
                return PhoneTypes.Office;
            }
            else if (telephone == l.telephone2)
            {
                return PhoneTypes.Home;
            }
            else if (telephone == l.mobilephone)
            {
                return PhoneTypes.Mobile;
            }
            else
            {
                return PhoneTypes.Fax;
            }
        }

        /// <summary>
        /// Lists every attribute ProcessBusinessEntity reads, with companyname for the company and
        /// leadid for the id. A field read there but missing here would come back unset.
        /// </summary>
        protected override ColumnSet getColumns()
        {
            return new ColumnSet
            {
                Attributes = new string[]
                {
                    "firstname",
                    "lastname",
                    "companyname",
                    "jobtitle",
                    "emailaddress1",
                    "address1_city",
                    "address1_country",
                    "address1_postalcode",
                    "address1_stateorprovince",
                    "address1_line1",
                    "address1_line2",
                    "address1_line3",

                    "leadid",

                    "address1_fax",
                    "address1_telephone1",
                    "address1_telephone2",
                    "address1_telephone3",
                    "address2_fax",
                    "address2_telephone1",
                    "address2_telephone2",
                    "address2_telephone3",
                    "fax",
                    "mobilephone",
                    "telephone1",
                    "telephone2",
                    "telephone3"
                }
            };
        }

        /// <summary>
        /// Returns null when the entity is not a lead or when no candidate passes match. Otherwise
        /// it builds the result from the first passing number in array order.
        /// </summary>
        public override ExtendedContact ProcessBusinessEntity(BusinessEntity businessEntity)
        {
            lead c = businessEntity as lead;

            if (c != null)
            {
                string[] nrs;

                // A set phoneType gives one candidate; otherwise all thirteen phone fields are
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
                        c.fax,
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
                        // Leads keep the company as plain text in companyname, not as a reference
                        // the way contacts do.
                        string company = string.IsNullOrEmpty(c.companyname) ? string.Empty : c.companyname;
                        string jobTitle = string.IsNullOrEmpty(c.jobtitle) ? string.Empty : c.jobtitle;
                        string eMailAddress = string.IsNullOrEmpty(c.emailaddress1) ? string.Empty : c.emailaddress1;
                        string address = getAddressText(c.address1_city, c.address1_country, c.address1_postalcode, c.address1_stateorprovince, c.address1_line1, c.address1_line2, c.address1_line3);

                        // The lead id's Value becomes the Contact id string, and the entry is
                        // tagged ContactTypes.Lead.
                        return new ExtendedContact(new Contact(c.leadid.Value.ToString(), firstname, lastname, company, jobTitle, eMailAddress, address,
                            new Phone(contactNumber, getPhoneType(contactNumber, c)), string.Empty), ContactTypes.Lead);
                    }
                }
            }

            return null;
        }
    }
}
