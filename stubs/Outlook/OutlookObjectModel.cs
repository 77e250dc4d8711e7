// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook) and stdole, with only the
// members that the Outlook add-in 002 calls, over the XML data file of the console Outlook in
// Program.cs: folders (a top-level folder is a message store), their contacts and journal entries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;

namespace stdole
{
    public interface IPictureDisp
    {
    }
}

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0,
        olContactItem = 2,
        olJournalItem = 4
    }

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();

    /// <summary>
    /// Outlook over its data file; every Save writes the whole file.
    /// </summary>
    public class Application
    {
        internal readonly XmlDocument Data = new XmlDocument();
        private readonly string dataFile;
        private readonly Explorer explorer = new Explorer();

        public Application(string dataFile)
        {
            this.dataFile = dataFile;
            Data.Load(dataFile);
        }

        /// <summary>
        /// The type argument is ignored in this stub, while Outlook supports only "MAPI" as the
        /// namespace type.
        /// </summary>
        public NameSpace GetNamespace(string type)
        {
            return new NameSpace(this);
        }

        public Explorer ActiveExplorer()
        {
            return explorer;
        }

        /// <summary>
        /// A new journal entry goes to the first journal folder when it is saved.
        /// </summary>
        public object CreateItem(OlItemType itemType)
        {
            // The item type is ignored here, so every item made is a journal entry bound to the
            // first folder whose DefaultItemType is olJournalItem; Outlook creates an item of the
            // type asked for.
            XmlElement journal = (XmlElement)Data.SelectSingleNode("//Folder[@DefaultItemType='olJournalItem']");
            return new JournalItem(new MAPIFolder(this, journal), Data.CreateElement("JournalItem"));
        }

        /// <summary>
        /// Through a new file renamed over the old one, so that a reader never sees half of it.
        /// </summary>
        internal void Save()
        {
            lock (Data)
            {
                Data.Save(dataFile + ".tmp");
                File.Replace(dataFile + ".tmp", dataFile, null);
            }
        }
    }

    public class _NameSpace
    {
        protected readonly Application application;

        internal _NameSpace(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Null when no folder of that store has that id.
        /// </summary>
        public MAPIFolder GetFolderFromID(string entryIDFolder, string entryIDStore)
        {
            // When no folder matches, this stub returns null, while Outlook raises an error for an
            // id it cannot find.
            foreach (XmlElement folder in application.Data.SelectNodes("//Folder[@EntryID=\"" + entryIDFolder.Replace("\"", "") + "\"]"))
            {
                MAPIFolder found = new MAPIFolder(application, folder);
                if (found.StoreID == entryIDStore)
                    return found;
            }
            return null;
        }
    }

    public class NameSpace : _NameSpace
    {
        internal NameSpace(Application application) : base(application)
        {
        }

        public Folders Folders
        {
            get { return new Folders(application, application.Data.DocumentElement); }
        }
    }

    public class Folders : IEnumerable
    {
        private readonly List<MAPIFolder> folders = new List<MAPIFolder>();

        internal Folders(Application application, XmlElement parent)
        {
            foreach (XmlElement folder in parent.SelectNodes("Folder"))
                folders.Add(new MAPIFolder(application, folder));
        }

        public int Count
        {
            get { return folders.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return folders.GetEnumerator();
        }
    }

    public class MAPIFolder
    {
        internal readonly Application Application;
        internal readonly XmlElement Element;

        internal MAPIFolder(Application application, XmlElement element)
        {
            Application = application;
            Element = element;
        }

        public string EntryID
        {
            get { return Element.GetAttribute("EntryID"); }
        }

        /// <summary>
        /// The id of the top-level folder (the store) that holds this one.
        /// </summary>
        public string StoreID
        {
            get { return ((XmlElement)Element.SelectSingleNode("ancestor-or-self::Folder[@StoreID][1]")).GetAttribute("StoreID"); }
        }

        /// <summary>
        /// "\\Store\Folder\Sub-folder".
        /// </summary>
        public string FullFolderPath
        {
            get
            {
                string path = string.Empty;
                for (XmlElement folder = Element; folder.Name == "Folder"; folder = (XmlElement)folder.ParentNode)
                    path = "\\" + folder.GetAttribute("Name") + path;
                return "\\" + path;
            }
        }

        public OlItemType DefaultItemType
        {
            get { return (OlItemType)Enum.Parse(typeof(OlItemType), Element.GetAttribute("DefaultItemType")); }
        }

        public Folders Folders
        {
            get { return new Folders(Application, Element); }
        }

        public Items Items
        {
            get
            {
                // Only ContactItem elements become items here, so a journal folder lists none of
                // its entries; Outlook lists every item of the folder.
                List<object> items = new List<object>();
                foreach (XmlElement item in Element.SelectNodes("ContactItem"))
                    items.Add(new ContactItem(this, item));
                return new Items(this, items);
            }
        }
    }

    public class Items : IEnumerable
    {
        /// <summary>
        /// The DASL property names that the add-in filters on, and the ContactItem members they name.
        /// </summary>
        private static readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "http://schemas.microsoft.com/mapi/proptag/0x3a1a001f", "PrimaryTelephoneNumber" },
            { "http://schemas.microsoft.com/mapi/proptag/0x3a1c001f", "MobileTelephoneNumber" },
            { "http://schemas.microsoft.com/mapi/proptag/0x3a1d001f", "RadioTelephoneNumber" },
            { "urn:schemas:contacts:officetelephonenumber", "BusinessTelephoneNumber" },
            { "urn:schemas:contacts:office2telephonenumber", "Business2TelephoneNumber" },
            { "urn:schemas:contacts:homePhone", "HomeTelephoneNumber" },
            { "urn:schemas:contacts:homephone2", "Home2TelephoneNumber" },
            { "urn:schemas:contacts:othermobile", "CarTelephoneNumber" },
            { "urn:schemas:contacts:callbackphone", "CallbackTelephoneNumber" },
            { "urn:schemas:contacts:pager", "PagerNumber" },
            { "urn:schemas:contacts:secretaryphone", "AssistantTelephoneNumber" },
            { "urn:schemas:contacts:otherTelephone", "OtherTelephoneNumber" },
            { "urn:schemas:contacts:organizationmainphone", "CompanyMainTelephoneNumber" },
            { "urn:schemas:contacts:telexnumber", "TelexNumber" },
            { "urn:schemas:contacts:internationalisdnnumber", "ISDNNumber" },
            { "urn:schemas:contacts:ttytddphone", "TTYTDDTelephoneNumber" }
        };

        /// <summary>
        /// One condition: "property" = 'text' or "property" LIKE 'pattern', then OR or the end. A
        /// quote inside the text is doubled.
        /// </summary>
        private static readonly Regex condition = new Regex("\\G\\s*\"([^\"]+)\"\\s+(=|LIKE)\\s+'((?:[^']|'')*)'\\s*(?:OR\\s|$)", RegexOptions.IgnoreCase);

        private readonly MAPIFolder folder;
        private readonly List<object> items;

        internal Items(MAPIFolder folder, List<object> items)
        {
            this.folder = folder;
            this.items = items;
        }

        /// <summary>
        /// The items that meet the "@SQL=" filter, conditions joined by OR. Text compares ignore case,
        /// and % in a LIKE pattern stands for any text. A filter that does not parse throws.
        /// </summary>
        public Items Restrict(string filter)
        {
            // This stub understands only conditions joined by OR, using = or LIKE on the telephone
            // properties listed above, and throws on anything else; Outlook's DASL filters also
            // take AND, NOT, parentheses and further operators and properties.
            if (!filter.StartsWith("@SQL="))
                throw new ArgumentException("Cannot parse condition: " + filter);
            List<Regex> tests = new List<Regex>();
            List<string> fields = new List<string>();
            int position = 5;
            for (Match match = condition.Match(filter, position); match.Success && position < filter.Length; match = condition.Match(filter, position))
            {
                if (!properties.ContainsKey(match.Groups[1].Value))
                    throw new ArgumentException("Unknown property: " + match.Groups[1].Value);
                fields.Add(properties[match.Groups[1].Value]);
                string text = Regex.Escape(match.Groups[3].Value.Replace("''", "'"));
                tests.Add(new Regex("^" + (match.Groups[2].Value == "=" ? text : text.Replace("%", ".*")) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline));
                position = match.Index + match.Length;
            }
            if (position < filter.Length)
                throw new ArgumentException("Cannot parse condition: " + filter.Substring(position));

            List<object> found = new List<object>();
            foreach (ContactItem item in items)
            {
                for (int i = 0; i < tests.Count; i++)
                {
                    string value = item.Element.GetAttribute(fields[i]);
                    if (value.Length > 0 && tests[i].IsMatch(value))
                    {
                        found.Add(item);
                        break;
                    }
                }
            }
            return new Items(folder, found);
        }

        /// <summary>
        /// A new contact, stored in this folder when it is saved.
        /// </summary>
        public object Add(object type)
        {
            // The type argument is ignored and the new item is always a contact, while Outlook
            // creates an item of the type it names.
            return new ContactItem(folder, folder.Element.OwnerDocument.CreateElement("ContactItem"));
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>
    /// An item of the data file: its properties are the attributes of a copy of its element, which
    /// Save puts in the file; an unset one is null.
    /// </summary>
    public class OutlookItem
    {
        internal readonly MAPIFolder Folder;
        internal readonly XmlElement Element;
        private XmlElement saved;

        internal OutlookItem(MAPIFolder folder, XmlElement element)
        {
            Folder = folder;
            Element = (XmlElement)element.CloneNode(true);
            saved = element.ParentNode == null ? null : element;
        }

        public string EntryID
        {
            get { return get(); }
        }

        public object Parent
        {
            get { return Folder; }
        }

        /// <summary>
        /// A new item gets its id and goes into its folder; then the data file is written.
        /// </summary>
        public void Save()
        {
            lock (Folder.Application.Data)
            {
                if (saved == null)
                    Element.SetAttribute("EntryID", Guid.NewGuid().ToString("N"));
                XmlElement copy = (XmlElement)Element.CloneNode(true);
                if (saved == null)
                    Folder.Element.AppendChild(copy);
                else
                    saved.ParentNode.ReplaceChild(copy, saved);
                saved = copy;
            }
            Folder.Application.Save();
        }

        protected string get([CallerMemberName] string name = null)
        {
            return Element.HasAttribute(name) ? Element.GetAttribute(name) : null;
        }

        protected void set(string value, [CallerMemberName] string name = null)
        {
            if (value == null)
                Element.RemoveAttribute(name);
            else
                Element.SetAttribute(name, value);
        }
    }

    public class _ContactItem : OutlookItem
    {
        internal _ContactItem(MAPIFolder folder, XmlElement element) : base(folder, element)
        {
        }

        /// <summary>
        /// Opens the contact's window, here printed on the console.
        /// </summary>
        public void Display(object modal)
        {
            // The modal argument has no effect in this stub.
            Console.WriteLine("Display " + EntryID + ": " + ((ContactItem)this).FullName + ", " + Element.OuterXml);
        }
    }

    public class ContactItem : _ContactItem
    {
        internal ContactItem(MAPIFolder folder, XmlElement element) : base(folder, element)
        {
        }

        public string FullName
        {
            get { return (FirstName + " " + LastName).Trim(); }
        }

        public bool HasPicture
        {
            get { return Element.SelectSingleNode("Attachment[@FileName='ContactPicture.jpg']") != null; }
        }

        public Attachments Attachments
        {
            get { return new Attachments(Element); }
        }

        public string FirstName { get { return get(); } set { set(value); } }
        public string LastName { get { return get(); } set { set(value); } }
        public string CompanyName { get { return get(); } set { set(value); } }
        public string JobTitle { get { return get(); } set { set(value); } }
        public string Email1Address { get { return get(); } set { set(value); } }
        public string FileAs { get { return get(); } set { set(value); } }
        public string BusinessAddress { get { return get(); } set { set(value); } }
        /// <summary>
        /// This property and the others here without a setter are read-only in this stub, though
        /// Outlook lets them be set as well.
        /// </summary>
        public string BusinessAddressCity { get { return get(); } }
        public string BusinessAddressCountry { get { return get(); } }
        public string AssistantTelephoneNumber { get { return get(); } }
        public string Business2TelephoneNumber { get { return get(); } }
        public string BusinessFaxNumber { get { return get(); } }
        public string BusinessTelephoneNumber { get { return get(); } set { set(value); } }
        public string CallbackTelephoneNumber { get { return get(); } }
        public string CarTelephoneNumber { get { return get(); } }
        public string CompanyMainTelephoneNumber { get { return get(); } }
        public string Home2TelephoneNumber { get { return get(); } }
        public string HomeFaxNumber { get { return get(); } }
        public string HomeTelephoneNumber { get { return get(); } set { set(value); } }
        public string ISDNNumber { get { return get(); } }
        public string MobileTelephoneNumber { get { return get(); } set { set(value); } }
        public string OtherFaxNumber { get { return get(); } }
        public string OtherTelephoneNumber { get { return get(); } set { set(value); } }
        public string PagerNumber { get { return get(); } }
        public string PrimaryTelephoneNumber { get { return get(); } }
        public string RadioTelephoneNumber { get { return get(); } }
        public string TelexNumber { get { return get(); } }
        public string TTYTDDTelephoneNumber { get { return get(); } }
    }

    /// <summary>
    /// The Attachment child elements of a contact, each with its FileName and Base64 Data.
    /// </summary>
    public class Attachments : IEnumerable
    {
        private readonly XmlElement item;

        internal Attachments(XmlElement item)
        {
            this.item = item;
        }

        public IEnumerator GetEnumerator()
        {
            List<Attachment> attachments = new List<Attachment>();
            foreach (XmlElement attachment in item.SelectNodes("Attachment"))
                attachments.Add(new Attachment(attachment));
            return attachments.GetEnumerator();
        }
    }

    public class Attachment
    {
        private readonly XmlElement element;

        internal Attachment(XmlElement element)
        {
            this.element = element;
        }

        public string FileName
        {
            get { return element.GetAttribute("FileName"); }
        }

        public void SaveAsFile(string path)
        {
            File.WriteAllBytes(path, Convert.FromBase64String(element.GetAttribute("Data")));
        }
    }

    public class JournalItem : OutlookItem
    {
        internal JournalItem(MAPIFolder folder, XmlElement element) : base(folder, element)
        {
        }

        public string Subject { get { return get(); } set { set(value); } }

        /// <summary>
        /// Start and End can only be set in this stub; in Outlook they can be read as well.
        /// </summary>
        public DateTime Start { set { set(XmlConvert.ToString(value, XmlDateTimeSerializationMode.Local)); } }
        public DateTime End { set { set(XmlConvert.ToString(value, XmlDateTimeSerializationMode.Local)); } }

        public Links Links
        {
            get { return new Links(Element); }
        }
    }

    /// <summary>
    /// The contacts a journal entry is linked to, as Link child elements with their EntryID.
    /// </summary>
    public class Links
    {
        private readonly XmlElement item;

        internal Links(XmlElement item)
        {
            this.item = item;
        }

        /// <summary>
        /// Outlook's Links.Add returns the new Link, while this one returns nothing and keeps only
        /// the linked item's EntryID.
        /// </summary>
        public void Add(object item)
        {
            XmlElement link = this.item.OwnerDocument.CreateElement("Link");
            link.SetAttribute("EntryID", ((OutlookItem)item).EntryID);
            this.item.AppendChild(link);
        }
    }

    public class Selection
    {
        private readonly List<object> items;

        internal Selection(List<object> items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// From 1, as in Outlook.
        /// </summary>
        public object this[object index]
        {
            get { return items[Convert.ToInt32(index) - 1]; }
        }
    }

    /// <summary>
    /// The main window with the selected items.
    /// </summary>
    public class Explorer
    {
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        private List<object> selection = new List<object>();

        public Selection Selection
        {
            get { return new Selection(new List<object>(selection)); }
        }

        public void ClearSelection()
        {
            selection = new List<object>();
            if (SelectionChange != null)
                SelectionChange();
        }

        public void AddToSelection(object item)
        {
            selection = new List<object>(selection);
            selection.Add(item);
            if (SelectionChange != null)
                SelectionChange();
        }
    }

    /// <summary>
    /// An item's own window; the console opens none, so no ribbon has one as its context.
    /// </summary>
    public class Inspector
    {
        public object CurrentItem
        {
            get { return null; }
        }
    }
}
