/*
 * Couples a Contact with the ContactTypes value of the record it came from. Both are fixed in the
 * constructor and read back through getters.
 */
namespace SOLLAVEX.CRM
{
    /// <summary>
    /// With no initializers these are 0 to 3, in the order listed.
    /// </summary>
    public enum ContactTypes
    {
        Contact,
        Company,
        Lead,
        Account
    }
    /// <summary>
    /// Pairs a Contact with the kind of record it came from.
    /// </summary>
    public class ExtendedContact
    {
        private Contact contact;
        private ContactTypes contactType;

        public ExtendedContact(Contact contact, ContactTypes contactType)
        {
            this.contact = contact;
            this.contactType = contactType;
        }

        public Contact Contact
        {
            get
            {
                return this.contact;
            }
        }

        public ContactTypes ContactType
        {
            get
            {
                return this.contactType;
            }
        }
    }
}
