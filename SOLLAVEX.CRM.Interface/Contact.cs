/*
 * Holds a CRM contact and its phone as values that the constructors set once and that only getters
 * expose. Phone pairs a number with a PhoneTypes value. The number-only constructor makes a
 * contact that has just a number, and the copy constructor copies a contact field by field.
 */
using System;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// One name per meaning; the other names are aliases that the parts use for the same value.
    /// </summary>
    public enum PhoneTypes
    {
        /// <summary>
        /// Business is 0, and the aliases after it take its value, so all four names compare equal.
        /// </summary>
        Business,
        Office = Business,
        Work = Business,
        Phone = Business,
        /// <summary>
        /// Home follows Phone = Business (0), so it is 1 and not 4. In the same way Mobile is 2,
        /// Fax 3, Other 4 and Unknown 5.
        /// </summary>
        Home,
        HomePhone = Home,
        Mobile,
        Cellular = Mobile,
        MobilePhone = Mobile,
        Fax,
        Other,
        Unknown
    }

    /// <summary>
    /// Phone is immutable once built, so a contact's number and type can be changed only by
    /// building a new Phone.
    /// </summary>
    [Serializable]
    public class Phone
    {
        private string number;
        private PhoneTypes type;

        public Phone(string number, PhoneTypes type)
        {
            this.number = number;
            this.type = type;
        }

        public string Number
        {
            get { return number; }
        }

        public PhoneTypes Type
        {
            get { return type; }
        }
    }

    /// <summary>
    /// A contact as a CRM holds it. Serializable, so it is copied when it crosses remoting.
    /// </summary>
    [Serializable]
    public class Contact
    {
        private string id;
        private string firstName;
        private string lastName;
        private string company;
        private string jobTitle;
        private string email;
        private string address;
        /// <summary>
        /// This may be null; the copy constructor keeps a null phone as null instead of reading its
        /// members.
        /// </summary>
        private Phone phone;
        /// <summary>
        /// The number-only constructor sets this to the empty string.
        /// </summary>
        private string picture;

        /// <param name="picture">A Base64 JPEG, or empty when there is none.</param>
        public Contact(string id, string firstName, string lastName, string company, string jobTitle, string email, string address, Phone phone, string picture)
        {
            this.id = id;
            this.firstName = firstName;
            this.lastName = lastName;
            this.company = company;
            this.jobTitle = jobTitle;
            this.email = email;
            this.address = address;
            this.phone = phone;
            this.picture = picture;
        }

        /// <summary>
        /// A contact that is known only by its number.
        /// </summary>
        public Contact(string number)
            : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new Phone(number, PhoneTypes.Other), string.Empty)
        {
        }

        /// <summary>
        /// The copy gets its own Phone object with the same number and type. The strings are
        /// shared, and they are immutable. A null other throws when its fields are read.
        /// </summary>
        public Contact(Contact other)
            : this(other.id, other.firstName, other.lastName, other.company, other.jobTitle, other.email, other.address,
                   other.phone == null ? null : new Phone(other.phone.Number, other.phone.Type), other.picture)
        {
        }

        public string Id
        {
            get { return id; }
        }

        public string FirstName
        {
            get { return firstName; }
        }

        public string LastName
        {
            get { return lastName; }
        }

        public string Company
        {
            get { return company; }
        }

        public string JobTitle
        {
            get { return jobTitle; }
        }

        public string Email
        {
            get { return email; }
        }

        public string Address
        {
            get { return address; }
        }

        public Phone Phone
        {
            get { return phone; }
        }

        public string Picture
        {
            get { return picture; }
        }
    }
}
