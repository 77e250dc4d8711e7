// Stand-in for the Google data library (Google.GData.Client, Google.GData.Contacts,
// Google.GData.Extensions, Google.Contacts), with only the members that the Google Contacts plug-in
// 008 calls, over a local contacts store that stands in for the Google account: the file GData.xml
// beside this assembly. Its root holds the account's user and password, which every request
// checks; the contacts feed comes in pages of NumberToRetrieve entries; Insert and Update write the
// store; Service.Query returns a contact's photo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Google.Contacts;
using Google.GData.Contacts;

namespace Google.GData.Client
{
    public class RequestSettings
    {
        internal readonly string UserName;
        internal readonly string Password;

        public RequestSettings(string applicationName, string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        /// <summary>
        /// In milliseconds; the local store answers at once, so it is only kept.
        /// </summary>
        public int Timeout { get; set; }
    }

    public enum FeedRequestType
    {
        Next
    }

    public class Feed<T>
    {
        internal readonly int StartIndex;
        internal readonly int PageSize;

        internal Feed(List<T> entries, int startIndex, int pageSize)
        {
            Entries = entries;
            StartIndex = startIndex;
            PageSize = pageSize;
        }

        public IEnumerable<T> Entries { get; private set; }
    }

    public class Service
    {
        private readonly RequestSettings settings;

        internal Service(RequestSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// The photo of the contact whose PhotoUri this is, or null when it has none.
        /// </summary>
        public Stream Query(Uri photoUri)
        {
            XmlElement record = Store.Open(settings).DocumentElement.SelectNodes("Contact").Cast<XmlElement>().FirstOrDefault(contact => Contact.IdOf(contact) + "/photo" == photoUri.OriginalString);
            if (record == null)
                throw new ArgumentException("There is nothing at " + photoUri.OriginalString + ".");
            return record.HasAttribute("Photo") ? new MemoryStream(Convert.FromBase64String(record.GetAttribute("Photo"))) : null;
        }
    }

    internal static class Store
    {
        private static readonly string file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Store).Assembly.CodeBase).LocalPath), "GData.xml");

        /// <summary>
        /// The account's store, once the settings carry its user and password.
        /// </summary>
        internal static XmlDocument Open(RequestSettings settings)
        {
            XmlDocument store = new XmlDocument();
            store.Load(file);
            if (store.DocumentElement.GetAttribute("User") != settings.UserName || store.DocumentElement.GetAttribute("Password") != settings.Password)
                throw new UnauthorizedAccessException("Invalid credentials for the account '" + settings.UserName + "'.");
            return store;
        }

        /// <summary>
        /// Through a new file renamed over the old one, so that a reader never sees half of it.
        /// </summary>
        internal static void Save(XmlDocument store)
        {
            store.Save(file + ".tmp");
            File.Replace(file + ".tmp", file, null);
        }
    }
}

namespace Google.GData.Contacts
{
    public class ContactsQuery
    {
        /// <summary>
        /// The store holds one feed, the account's contacts, so the URI names nothing else.
        /// </summary>
        public ContactsQuery(string feedUri)
        {
        }

        public int NumberToRetrieve { get; set; }

        /// <summary>
        /// The contacts feed of that user; "default" is the logged-in one.
        /// </summary>
        public static string CreateContactsUri(string user)
        {
            return "gdata:contacts/" + user;
        }
    }
}

namespace Google.GData.Extensions
{
    public static class ContactsRelationships
    {
        public const string IsWork = "http://schemas.google.com/g/2005#work";
        public const string IsHome = "http://schemas.google.com/g/2005#home";
        public const string IsMobile = "http://schemas.google.com/g/2005#mobile";
        public const string IsOther = "http://schemas.google.com/g/2005#other";
    }

    public class Name
    {
        public string FullName { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
    }

    public class EMail
    {
        public string Address { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
    }

    public class PhoneNumber
    {
        public string Value { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
    }

    public class StructuredPostalAddress
    {
        public string FormattedAddress { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
    }

    /// <summary>
    /// An extension is kept in the store as an element of its class's name, its properties as
    /// attributes.
    /// </summary>
    internal static class Extension
    {
        internal static XmlElement Write(XmlDocument store, object extension)
        {
            XmlElement element = store.CreateElement(extension.GetType().Name);
            foreach (PropertyInfo property in extension.GetType().GetProperties())
            {
                object value = property.GetValue(extension, null);
                if (value != null)
                    element.SetAttribute(property.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            return element;
        }

        internal static T Read<T>(XmlElement element) where T : new()
        {
            T extension = new T();
            foreach (XmlAttribute attribute in element.Attributes)
            {
                PropertyInfo property = typeof(T).GetProperty(attribute.Name);
                property.SetValue(extension, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
            }
            return extension;
        }
    }
}

namespace Google.Contacts
{
    using Google.GData.Client;
    using Google.GData.Extensions;

    public class Contact
    {
        public Contact()
        {
            Organizations = new List<Organization>();
            Emails = new List<EMail>();
            Phonenumbers = new List<PhoneNumber>();
            PostalAddresses = new List<StructuredPostalAddress>();
        }

        /// <summary>
        /// The entry's URI: its feed's, then "/base/" and its id in the store.
        /// </summary>
        public string Id { get; private set; }
        public Name Name { get; set; }
        public List<Organization> Organizations { get; private set; }
        public List<EMail> Emails { get; private set; }
        public List<PhoneNumber> Phonenumbers { get; private set; }
        public List<StructuredPostalAddress> PostalAddresses { get; private set; }
        public string Content { get; set; }

        public Uri PhotoUri
        {
            get { return new Uri(Id + "/photo"); }
        }

        internal static string IdOf(XmlElement record)
        {
            return ContactsQuery.CreateContactsUri(record.OwnerDocument.DocumentElement.GetAttribute("User")) + "/base/" + record.GetAttribute("Id");
        }

        internal static T Read<T>(XmlElement record) where T : Contact, new()
        {
            T contact = new T();
            contact.Id = IdOf(record);
            contact.Content = record.GetAttribute("Content");
            contact.Name = record["Name"] == null ? new Name() : Extension.Read<Name>(record["Name"]);
            contact.Organizations.AddRange(record.SelectNodes("Organization").Cast<XmlElement>().Select(Extension.Read<Organization>));
            contact.Emails.AddRange(record.SelectNodes("EMail").Cast<XmlElement>().Select(Extension.Read<EMail>));
            contact.Phonenumbers.AddRange(record.SelectNodes("PhoneNumber").Cast<XmlElement>().Select(Extension.Read<PhoneNumber>));
            contact.PostalAddresses.AddRange(record.SelectNodes("StructuredPostalAddress").Cast<XmlElement>().Select(Extension.Read<StructuredPostalAddress>));
            return contact;
        }

        /// <summary>
        /// The record takes this entry's content and extensions; its id and photo stay.
        /// </summary>
        internal void Write(XmlElement record)
        {
            foreach (XmlNode extension in record.ChildNodes.Cast<XmlNode>().ToList())
                record.RemoveChild(extension);
            record.SetAttribute("Content", Content ?? string.Empty);
            IEnumerable<object> extensions = new object[] { Name }.Concat(Organizations).Concat(Emails).Concat(Phonenumbers).Concat(PostalAddresses);
            foreach (object extension in extensions.Where(item => item != null))
                record.AppendChild(Extension.Write(record.OwnerDocument, extension));
            Id = IdOf(record);
        }
    }

    public class ContactsRequest
    {
        private readonly RequestSettings settings;

        public ContactsRequest(RequestSettings settings)
        {
            this.settings = settings;
            Service = new Service(settings);
        }

        public Service Service { get; private set; }

        /// <summary>
        /// The feed's first page, of NumberToRetrieve entries at most.
        /// </summary>
        public Feed<T> Get<T>(ContactsQuery query) where T : Contact, new()
        {
            return page<T>(0, query.NumberToRetrieve);
        }

        /// <summary>
        /// The page after that one, or null after the last page.
        /// </summary>
        public Feed<T> Get<T>(Feed<T> feed, FeedRequestType operation) where T : Contact, new()
        {
            return page<T>(feed.StartIndex + feed.PageSize, feed.PageSize);
        }

        /// <summary>
        /// Adds the entry to the feed under a new id.
        /// </summary>
        public T Insert<T>(Uri feedUri, T entry) where T : Contact
        {
            XmlDocument store = Store.Open(settings);
            XmlElement record = (XmlElement)store.DocumentElement.AppendChild(store.CreateElement("Contact"));
            record.SetAttribute("Id", Guid.NewGuid().ToString("N"));
            entry.Write(record);
            Store.Save(store);
            return entry;
        }

        public T Update<T>(T entry) where T : Contact
        {
            XmlDocument store = Store.Open(settings);
            XmlElement record = store.DocumentElement.SelectNodes("Contact").Cast<XmlElement>().FirstOrDefault(contact => Contact.IdOf(contact) == entry.Id);
            if (record == null)
                throw new ArgumentException("The feed has no entry " + entry.Id + ".");
            entry.Write(record);
            Store.Save(store);
            return entry;
        }

        private Feed<T> page<T>(int startIndex, int pageSize) where T : Contact, new()
        {
            List<XmlElement> records = Store.Open(settings).DocumentElement.SelectNodes("Contact").Cast<XmlElement>().ToList();
            if (startIndex > 0 && startIndex >= records.Count)
                return null;
            return new Feed<T>(records.Skip(startIndex).Take(pageSize).Select(Contact.Read<T>).ToList(), startIndex, pageSize);
        }
    }
}
