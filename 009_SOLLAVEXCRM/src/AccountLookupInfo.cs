/*
 * Builds a Dynamics CRM query for account records and turns a returned account into an
 * ExtendedContact. Each constructor picks its conditions and hands them, with the entity name, to
 * configureQueryExpression. The conditions can be by account name, by account id, by exact phone
 * number, or by a trailing phone pattern. getColumns names the attributes to fetch.
 * ProcessBusinessEntity takes one returned record, runs its phone fields through the inherited
 * match check, and builds the result from the first number that passes. The phoneType field, set
 * only by the id constructor, narrows that run to a single field.
 */
using System.Collections.Generic;
using System.Linq;

using SOLLAVEX.CRM.DynamicsCrm;

namespace SOLLAVEX.CRM
{
    public class AccountLookupInfo : AbsLookupInfo
    {
        /// <summary>
        /// Attribute name of the one phone field ProcessBusinessEntity checks. It stays empty
        /// unless the id constructor sets it, and empty means every phone field is checked.
        /// </summary>
        private string phoneType = string.Empty;

        /// <summary>
        /// Looks up by exact account name with a single condition. phoneType stays empty here, so
        /// any phone field of the found account may supply the number.
        /// </summary>
        public AccountLookupInfo(string accountName)
            : base(-1, string.Empty, true)
        {
            var x = new List<ConditionExpression>();

            x.Add(createCondition("name", ConditionOperator.Equal, accountName));

            configureQueryExpression(EntityName.account.ToString(), x.ToArray());
        }

        /// <summary>
        /// Fetches one account by id. phoneType names the phone attribute ProcessBusinessEntity
        /// reads; a name outside getPhoneField's cases gives an empty string as the only candidate.
        /// </summary>
        public AccountLookupInfo(string phoneType, string accountId)
            : base(-1, string.Empty, true)
        {
            this.phoneType = phoneType;
            
            var x = new List<ConditionExpression>();

            x.Add(createCondition("accountid", 
                ConditionOperator.Equal, accountId));

            configureQueryExpression(EntityName.account.ToString(), x.ToArray());
        }

        /// <summary>
        /// Adds one Equal condition per phone attribute, twelve in all, each against the same
        /// contactNumber that is also passed to the base.
        /// </summary>
        public AccountLookupInfo(int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, true)
        {
            var x = new List<ConditionExpression>();
            foreach (string telName in getTelephoneAttributeNames())
            {
                x.Add(createCondition(telName, ConditionOperator.Equal, contactNumber));
            }

            configureQueryExpression(EntityName.account.ToString(), x.ToArray());
        }

        /// <summary>
        /// Adds two conditions per phone attribute, 24 in all. The first is a Like on '%' plus
        /// likeCriteria, which in CRM Like syntax accepts values ending in likeCriteria: '1234'
        /// becomes '%1234', so a stored '+44 20 1234' satisfies it. The second is an Equal on
        /// contactNumber with a 'skype:' prefix.
        /// </summary>
        public AccountLookupInfo(string likeCriteria, int resultIndex, string contactNumber)
            : base(resultIndex, contactNumber, false)
        {
            var x = new List<ConditionExpression>();

            foreach (string telName in getTelephoneAttributeNames())
            {
                x.Add(createCondition(telName, ConditionOperator.Like, "%" + likeCriteria));
                x.Add(createCondition(telName, ConditionOperator.Equal, "skype:" + contactNumber));
            }

            configureQueryExpression(EntityName.account.ToString(), x.ToArray());
        }

        /// <summary>
        /// Maps phoneType to the account field of the same name. The cases mirror
        /// getTelephoneAttributeNames and the nrs list in ProcessBusinessEntity, so a new phone
        /// attribute has to be added in all three places and in getColumns.
        /// </summary>
        private string getPhoneField(account a)
        {
            switch (phoneType)
            {
                case "address1_fax": return a.address1_fax;
                case "address1_telephone1": return a.address1_telephone1;
                case "address1_telephone2": return a.address1_telephone2;
                case "address1_telephone3": return a.address1_telephone3;
                case "address2_fax": return a.address2_fax;
                case "address2_telephone1": return a.address2_telephone1;
                case "address2_telephone2": return a.address2_telephone2;
                case "address2_telephone3": return a.address2_telephone3;
                case "fax": return a.fax;
                case "telephone1": return a.telephone1;
                case "telephone2": return a.telephone2;
                case "telephone3": return a.telephone3;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The twelve account phone attributes that the phone-number constructors build their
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
                "fax",
                "telephone1",
                "telephone2",
                "telephone3"
            };
        }

        /// <summary>
        /// Every attribute ProcessBusinessEntity reads is requested here, including accountid for
        /// the Contact id. A field read there but left out here would come back unset from the
        /// query.
        /// </summary>
        protected override ColumnSet getColumns()
        {
            return new ColumnSet
            {
                Attributes = new string[]
                {
                    "name",
                    "emailaddress1",
                    "address1_city",
                    "address1_country",
                    "address1_postalcode",
                    "address1_stateorprovince",
                    "address1_line1",
                    "address1_line2",
                    "address1_line3",

                    "accountid",

                    "address1_fax",
                    "address1_telephone1",
                    "address1_telephone2",
                    "address1_telephone3",
                    "address2_fax",
                    "address2_telephone1",
                    "address2_telephone2",
                    "address2_telephone3",
                    "fax",
                    "telephone1",
                    "telephone2",
                    "telephone3"
                }
            };
        }

        /// <summary>
        /// Returns null when the entity is not an account or when no candidate number passes match.
        /// Otherwise it builds the contact from the first passing number in array order. Accounts
        /// have no first name, last name or job title, so those stay empty and the account name
        /// fills the company.
        /// </summary>
        public override ExtendedContact ProcessBusinessEntity(BusinessEntity businessEntity)
        {
            account c = businessEntity as account;

            if (c != null)
            {
                string[] nrs;

                // A non-empty phoneType gives a single candidate; otherwise all twelve phone
                // fields are tried in the order listed.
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
                        c.telephone1,
                        c.telephone2,
                        c.telephone3
                    };

                foreach (string contactNumber in nrs)
                {
                    if (match(contactNumber))
                    {
                        string firstname = string.Empty;
                        string lastname = string.Empty;
                        string company = string.IsNullOrEmpty(c.name) ? string.Empty : c.name;
                        string jobTitle = string.Empty;
                        string eMailAddress = string.IsNullOrEmpty(c.emailaddress1) ? string.Empty : c.emailaddress1;
                        // Only the address1 parts feed the address text; the address2 fields are
                        // used for phone numbers alone.
                        string address = getAddressText(c.address1_city, c.address1_country, c.address1_postalcode, c.address1_stateorprovince, c.address1_line1, c.address1_line2, c.address1_line3);

                        // The phone type is always Office for accounts, whichever field matched,
                        // and the account id's Value becomes the Contact id string.
                        return new ExtendedContact(new Contact(c.accountid.Value.ToString(), firstname, lastname, company, jobTitle, eMailAddress, address,
                            new Phone(contactNumber, PhoneTypes.Office), string.Empty), ContactTypes.Account);
                    }
                }
            }

            return null;
        }
    }
}
