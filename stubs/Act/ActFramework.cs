// Stand-in for the Sage ACT! SDK (Act.Framework, Act.Shared.Collections), with only the members that
// the ACT! plug-in 011 and the ACT! add-in 003 call, over the XML database file Act.xml: a PAD file,
// or a database server and a database name, lead to it; its users log on with their passwords;
// lookups evaluate their criteria over its records; contacts and histories are written to it.
// Every call reads the file afresh, so the main program and the console ACT! share one database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Core;
using Act.Framework.Entities;
using Act.Framework.EntityHelpers;
using Act.Framework.Histories;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;

namespace Act.Framework
{
    public class ActFramework
    {
        private ActDatabase database;

        public ActFramework()
        {
            Contacts = new ContactManager(this);
            Companies = new CompanyManager(this);
            Lookups = new LookupManager(this);
            Histories = new HistoryManager(this);
        }

        public ContactManager Contacts { get; private set; }
        public CompanyManager Companies { get; private set; }
        public LookupManager Lookups { get; private set; }
        public HistoryManager Histories { get; private set; }

        /// <summary>
        /// The PAD file names the database server and the database, relative to the PAD file.
        /// </summary>
        public void LogOn(string xmlPADFile, string userName, string password)
        {
            XmlDocument pad = new XmlDocument();
            pad.Load(xmlPADFile);
            string databaseFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(xmlPADFile)), pad.DocumentElement["Database"].InnerText);
            LogOn(userName, password, pad.DocumentElement["Server"].InnerText, databaseFile);
        }

        /// <summary>
        /// The database server is this machine, and a database is its data file.
        /// </summary>
        public void LogOn(string userName, string password, string databaseServer, string databaseName)
        {
            if (!new string[] { "localhost", "127.0.0.1", Environment.MachineName }.Contains(databaseServer, StringComparer.OrdinalIgnoreCase))
                throw new IOException("The database server '" + databaseServer + "' was not found.");
            ActDatabase opened = new ActDatabase(Path.GetFullPath(databaseName));
            if (opened.Load().SelectNodes("/Database/User").Cast<XmlElement>().All(user => user.GetAttribute("Name") != userName || user.GetAttribute("Password") != password))
                throw new UnauthorizedAccessException("The user name or the password is wrong.");
            database = opened;
        }

        public void LogOff()
        {
            database = null;
        }

        internal XmlDocument Load()
        {
            if (database == null)
                throw new InvalidOperationException("Not logged on to a database.");
            return database.Load();
        }

        internal List<XmlElement> Records(string name, Func<XmlElement, bool> where)
        {
            return Load().DocumentElement.SelectNodes(name).Cast<XmlElement>().Where(where).ToList();
        }

        internal void Change(Action<XmlDocument> change)
        {
            Load();
            database.Change(change);
        }

        /// <summary>
        /// The record of that name and ID in the data, or null.
        /// </summary>
        internal static XmlElement Find(XmlDocument data, string name, Guid id)
        {
            return data.DocumentElement.SelectNodes(name).Cast<XmlElement>().FirstOrDefault(record => new Guid(record.GetAttribute("ID")) == id);
        }
    }
}

namespace Act.Framework.Core
{
    /// <summary>
    /// The database file. A read loads it; a change loads it, changes it and writes it through a
    /// new file renamed over the old one, so that a reader never sees half of it.
    /// </summary>
    public class ActDatabase
    {
        /// <summary>
        /// The columns of each table: the fields of its records.
        /// </summary>
        private static readonly Dictionary<string, string[]> tables = new Dictionary<string, string[]>
        {
            { "TBL_CONTACT", new string[] { "FIRSTNAME", "LASTNAME", "COMPANYNAME", "JOBTITLE", "BUSINESS_EMAIL", "BUSINESS_LINE1", "BUSINESS_LINE2", "BUSINESS_LINE3", "BUSINESS_CITY", "BUSINESS_STATE", "BUSINESS_POSTALCODE", "BUSINESS_COUNTRYNAME", "MOBILE_PHONE", "ALTERNATE_PHONE", "HOME_PHONE", "FAX_PHONE", "PAGER_PHONE", "BUSINESS_PHONE" } },
            { "TBL_COMPANY", new string[] { "NAME", "BUSINESS_LINE1", "BUSINESS_LINE2", "BUSINESS_LINE3", "BUSINESS_CITY", "BUSINESS_STATE", "BUSINESS_POSTALCODE", "BUSINESS_COUNTRYNAME", "FAX_PHONE", "BUSINESS_PHONE", "TOLL-FREE_PHONE" } }
        };
        private readonly string file;

        internal ActDatabase(string file)
        {
            this.file = file;
        }

        internal static string[] Columns(string table)
        {
            return tables[table];
        }

        /// <summary>
        /// The column of a field name "TABLE.COLUMN" of that table.
        /// </summary>
        internal static string Column(string table, string fieldName)
        {
            string column = fieldName.Substring(fieldName.IndexOf('.') + 1);
            string[] columns;
            if (fieldName != table + "." + column || !tables.TryGetValue(table, out columns) || !columns.Contains(column))
                throw new ArgumentException("There is no field " + fieldName + ".");
            return column;
        }

        internal XmlDocument Load()
        {
            XmlDocument data = new XmlDocument();
            data.Load(file);
            return data;
        }

        internal void Change(Action<XmlDocument> change)
        {
            lock (tables)
            {
                XmlDocument data = Load();
                change(data);
                data.Save(file + ".tmp");
                File.Replace(file + ".tmp", file, null);
            }
        }
    }
}

namespace Act.Framework.MutableEntities
{
    /// <summary>
    /// A record as it was read: its ID and its fields.
    /// </summary>
    public abstract class MutableEntity
    {
        internal readonly ActFramework Framework;
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();

        internal MutableEntity(ActFramework framework, XmlElement record)
        {
            Framework = framework;
            ID = new Guid(record.GetAttribute("ID"));
            foreach (XmlAttribute field in record.Attributes)
            {
                if (field.Name != "ID")
                    Fields[field.Name] = field.Value;
            }
        }

        public Guid ID { get; private set; }

        internal string Field(string column)
        {
            string value;
            return Fields.TryGetValue(column, out value) ? value : null;
        }
    }
}

namespace Act.Framework.EntityHelpers
{
    public abstract class FieldDescriptor
    {
        internal readonly string Column;

        internal FieldDescriptor(string column)
        {
            Column = column;
        }
    }
}

namespace Act.Shared.Collections
{
    public class EntityList<T>
    {
        private readonly List<T> entities;

        internal EntityList(IEnumerable<T> entities)
        {
            this.entities = entities.ToList();
        }

        public int Count
        {
            get { return entities.Count; }
        }

        public T this[int index]
        {
            get { return entities[index]; }
        }
    }
}

namespace Act.Framework.Entities
{
    public class ContactFieldDescriptor : FieldDescriptor
    {
        internal ContactFieldDescriptor(string column) : base(column)
        {
        }

        /// <summary>
        /// Null when the contact has no value in that field.
        /// </summary>
        public object GetValue(Contact contact)
        {
            return contact.Field(Column);
        }

        /// <summary>
        /// The contact's next Update saves it.
        /// </summary>
        public void SetValue(Contact contact, object value)
        {
            contact.Fields[Column] = value == null ? string.Empty : value.ToString();
        }
    }

    public class CompanyFieldDescriptor : FieldDescriptor
    {
        internal CompanyFieldDescriptor(string column) : base(column)
        {
        }

        public object GetValue(Company company)
        {
            return company.Field(Column);
        }
    }
}

namespace Act.Framework.Contacts
{
    public class Contact : MutableEntity
    {
        internal Contact(ActFramework framework, XmlElement record) : base(framework, record)
        {
        }

        /// <summary>
        /// Split at its last space: the first name before it, the last name after it.
        /// </summary>
        public string FullName
        {
            set
            {
                string name = value.Trim();
                int space = name.LastIndexOf(' ');
                Fields["FIRSTNAME"] = space < 0 ? string.Empty : name.Substring(0, space).Trim();
                Fields["LASTNAME"] = name.Substring(space + 1);
            }
        }

        /// <summary>
        /// Saves the contact's fields; the first Update adds the contact to the database.
        /// </summary>
        public void Update()
        {
            Framework.Change(data =>
            {
                XmlElement record = ActFramework.Find(data, "Contact", ID);
                if (record == null)
                {
                    record = (XmlElement)data.DocumentElement.AppendChild(data.CreateElement("Contact"));
                    record.SetAttribute("ID", ID.ToString());
                }
                foreach (KeyValuePair<string, string> field in Fields)
                    record.SetAttribute(field.Key, field.Value);
            });
        }
    }

    public class ContactList : EntityList<Contact>
    {
        internal ContactList(IEnumerable<Contact> contacts) : base(contacts)
        {
        }
    }

    public class ContactManager
    {
        private readonly ActFramework framework;

        internal ContactManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public ContactFieldDescriptor GetContactFieldDescriptor(string fieldName, bool unused)
        {
            return new ContactFieldDescriptor(ActDatabase.Column("TBL_CONTACT", fieldName));
        }

        /// <summary>
        /// Reads the database, so it fails once the database can't be reached.
        /// </summary>
        public ContactFieldDescriptor[] GetFieldDescriptors()
        {
            framework.Load();
            return ActDatabase.Columns("TBL_CONTACT").Select(column => new ContactFieldDescriptor(column)).ToArray();
        }

        /// <summary>
        /// A new contact with a new ID, added to the database by its first Update.
        /// </summary>
        public Contact CreateContact()
        {
            XmlElement record = framework.Load().CreateElement("Contact");
            record.SetAttribute("ID", Guid.NewGuid().ToString());
            return new Contact(framework, record);
        }

        /// <summary>
        /// The contacts with those IDs, in database order; the sort argument is not used.
        /// </summary>
        public ContactList GetContactsByID(object sort, params Guid[] ids)
        {
            return new ContactList(framework.Records("Contact", record => ids.Contains(new Guid(record.GetAttribute("ID")))).Select(record => new Contact(framework, record)));
        }
    }
}

namespace Act.Framework.Companies
{
    public class Company : MutableEntity
    {
        internal Company(ActFramework framework, XmlElement record) : base(framework, record)
        {
        }
    }

    public class CompanyList : EntityList<Company>
    {
        internal CompanyList(IEnumerable<Company> companies) : base(companies)
        {
        }
    }

    public class CompanyManager
    {
        private readonly ActFramework framework;

        internal CompanyManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public CompanyFieldDescriptor GetCompanyFieldDescriptor(string fieldName, bool unused)
        {
            return new CompanyFieldDescriptor(ActDatabase.Column("TBL_COMPANY", fieldName));
        }

        public CompanyList GetCompaniesByID(object sort, params Guid[] ids)
        {
            return new CompanyList(framework.Records("Company", record => ids.Contains(new Guid(record.GetAttribute("ID")))).Select(record => new Company(framework, record)));
        }
    }
}

namespace Act.Framework.Lookups
{
    public enum OperatorEnum
    {
        EqualTo,
        Contains
    }

    public enum LogicalOperator
    {
        NoLogic,
        Or
    }

    public class CriteriaColumn
    {
        internal readonly string Table;
        internal readonly string Column;

        internal CriteriaColumn(string table, string column)
        {
            Table = table;
            Column = column;
        }
    }

    public class Criteria
    {
        internal readonly LogicalOperator LogicalOperator;
        internal readonly CriteriaColumn Column;
        private readonly OperatorEnum operatorEnum;
        private readonly string value;

        /// <summary>
        /// The two numbers, 0 at every caller, are not used here.
        /// </summary>
        public Criteria(LogicalOperator logicalOperator, int unused1, int unused2, CriteriaColumn column, OperatorEnum operatorEnum, string value)
        {
            LogicalOperator = logicalOperator;
            Column = column;
            this.operatorEnum = operatorEnum;
            this.value = value;
        }

        /// <summary>
        /// EqualTo compares the field's whole text, Contains looks for the value in it.
        /// </summary>
        internal bool Matches(XmlElement record)
        {
            string field = record.GetAttribute(Column.Column);
            return operatorEnum == OperatorEnum.EqualTo ? field == value : field.Contains(value);
        }
    }

    public class ContactLookup
    {
        private readonly ContactList contacts;

        internal ContactLookup(ContactList contacts)
        {
            this.contacts = contacts;
        }

        public ContactList GetContacts(object sort)
        {
            return contacts;
        }
    }

    public class CompanyLookup
    {
        private readonly CompanyList companies;

        internal CompanyLookup(CompanyList companies)
        {
            this.companies = companies;
        }

        public CompanyList GetCompanies(object sort)
        {
            return companies;
        }
    }

    public class LookupManager
    {
        private readonly ActFramework framework;

        internal LookupManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public CriteriaColumn GetCriteriaColumn(string table, string column, bool unused)
        {
            return new CriteriaColumn(table, ActDatabase.Column(table, table + "." + column));
        }

        /// <summary>
        /// The contacts that meet the criteria, in database order; the flags are not used.
        /// </summary>
        public ContactLookup LookupContactsReplace(Criteria[] criteria, bool unused1, bool unused2)
        {
            return new ContactLookup(new ContactList(find("Contact", "TBL_CONTACT", criteria).Select(record => new Contact(framework, record))));
        }

        public CompanyLookup LookupCompaniesReplace(Criteria[] criteria)
        {
            return new CompanyLookup(new CompanyList(find("Company", "TBL_COMPANY", criteria).Select(record => new Company(framework, record))));
        }

        /// <summary>
        /// Each criterion but the last carries Or, which joins it to the next one, and the last
        /// one NoLogic, which ends the chain: a record meets them when it meets one of them.
        /// </summary>
        private List<XmlElement> find(string name, string table, Criteria[] criteria)
        {
            for (int i = 0; i < criteria.Length; i++)
            {
                if (criteria[i].Column.Table != table || (criteria[i].LogicalOperator == LogicalOperator.NoLogic) != (i == criteria.Length - 1))
                    throw new ArgumentException("The criteria are not a chain of " + table + " columns joined by Or.");
            }
            return framework.Records(name, record => criteria.Any(criterion => criterion.Matches(record)));
        }
    }
}

namespace Act.Framework.Histories
{
    public enum SystemHistoryType
    {
        PhoneCallIn,
        PhoneCallOut
    }

    public class HistoryType
    {
        internal readonly SystemHistoryType SystemType;

        public HistoryType(SystemHistoryType systemType)
        {
            SystemType = systemType;
        }
    }

    public class HistoryManager
    {
        private readonly ActFramework framework;

        internal HistoryManager(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Adds a history of that type, from start to end, to the contact's record. The Guid and
        /// the flag are not used here.
        /// </summary>
        public void CreateHistory(Contact contact, Guid unused1, HistoryType historyType, bool unused2, DateTime start, DateTime end, string regarding, string details)
        {
            framework.Change(data =>
            {
                XmlElement record = ActFramework.Find(data, "Contact", contact.ID);
                if (record == null)
                    throw new ArgumentException("The contact " + contact.ID + " is not in the database.");
                XmlElement history = (XmlElement)record.AppendChild(data.CreateElement("History"));
                history.SetAttribute("Type", historyType.SystemType.ToString());
                history.SetAttribute("Start", start.ToString("s"));
                history.SetAttribute("End", end.ToString("s"));
                history.SetAttribute("Regarding", regarding);
                history.SetAttribute("Details", details);
            });
        }
    }
}
