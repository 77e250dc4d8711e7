/*
 * Connects a telephony CRM interface to Outlook through the Interop object model: it finds
 * contacts by phone number, opens or creates contact records, lists contact folders and writes
 * call journal entries. Lookups resolve each listed ContactFolder by entry and store ID, or by
 * path when those IDs are empty. Each folder is narrowed with a DASL Restrict query, then every
 * phone field of each hit is checked in memory. Non-exact lookups make two passes over all
 * folders, matching the last four and then the last two digits. Two settings, MaxCompareLength and
 * ShowFolderSelectionDialog, come from the shared static configurationManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace SOLLAVEX.CRM
{
    public class OutlookServiceProvider : MarshalByRefObject, IOutlookServiceProvider
    {
        /// <summary>
        /// Shared by every instance and read by telephoneMatches and CreateContactRecord, so it
        /// must be assigned before either runs or those calls throw NullReferenceException.
        /// </summary>
        internal static ConfigurationManager configurationManager;

        /// <summary>
        /// Keeps digits plus '+', '#' and '*' and drops spaces, dashes, brackets and letters, so
        /// "+49 (30) 123-4567" becomes "+49301234567"; the '+' stays, so a stored international
        /// prefix counts toward the stored length.
        /// </summary>
        private string stripNonDigits(string input)
        {
            StringBuilder output = new StringBuilder();
            foreach (char c in input)
            {
                if ((char.IsDigit(c) || c == '+' || c == '#' || c == '*'))
                {
                    output.Append(c);
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// Compares the called number against the stored number, with its punctuation already
        /// stripped. If the called number has at most maxCompareLength characters it must be equal,
        /// as in the other CRM plug-ins. Otherwise it must end with the last maxCompareLength
        /// characters of the stored number. For example, with the default of 7, stored
        /// "49301234567" matches called "0301234567" because both end in "1234567".
        /// </summary>
        private bool telephoneMatches(string contactNumber, string telephone)
        {
            // The setting is read again on every comparison, so a change takes effect on the next
            // lookup; a non-numeric value makes Convert.ToInt32 throw FormatException.
            string maxCompareLengthValue = configurationManager.GetValue("Microsoft Outlook Add-in", "MaxCompareLength", "7");
            int maxCompareLength = string.IsNullOrEmpty(maxCompareLengthValue) ? 7 : Convert.ToInt32(maxCompareLengthValue);
            // Values below five are raised to five, so a setting of 3 still compares the last five
            // characters rather than matching almost any number.
            if (maxCompareLength < 5)
                maxCompareLength = 5;

            if (!string.IsNullOrEmpty(telephone))
            {
                // contactNumber here is the number being looked up, and telephone is the digits
                // stripped from the stored contact field.
                if (contactNumber.Length <= maxCompareLength)
                    return contactNumber == telephone;
                // When the stored digits are no longer than maxCompareLength, the whole stored
                // string must be a suffix of the looked-up number; stored "1234" matches "0301234"
                // but stored "12345678" with the default of 7 needs the suffix "2345678".
                return contactNumber.EndsWith((telephone.Length > maxCompareLength) ? telephone.Substring(telephone.Length - maxCompareLength) : telephone);
            }

            // An empty stored field never matches, even when the looked-up number is empty too.
            return false;
        }

        /// <summary>
        /// Returns string.Empty when the contact has no picture or no attachment named
        /// ContactPicture.jpg, otherwise the Base64 text of the first such attachment.
        /// </summary>
        private string getBase64EncodedContactPicture(Outlook.ContactItem contact)
        {
            if (contact.HasPicture)
            {
                string tempPath = Environment.GetEnvironmentVariable("TEMP");
                foreach (Outlook.Attachment attachment in contact.Attachments)
                {
                    if (attachment.FileName == "ContactPicture.jpg")
                    {
                        // The temporary file is named after the contact's EntryID, so two lookups
                        // of the same contact at once would use the same path.
                        string savedPicture = Path.Combine(tempPath, contact.EntryID + ".jpg");
                        try
                        {
                            attachment.SaveAsFile(savedPicture);
                            using (FileStream fileStream = new FileStream(savedPicture, FileMode.Open))
                            {
                                byte[] bytes = new byte[fileStream.Length];
                                fileStream.Read(bytes, 0, bytes.Length);
                                return Convert.ToBase64String(bytes);
                            }
                        }
                        finally
                        {
                            // Runs whether or not the save or read throws, so no copy of the
                            // picture is left in the temp folder on either path.
                            File.Delete(savedPicture);
                        }
                    }
                }
            }
            return string.Empty;
        }

        private PhoneTypes getPhoneType(string telephone, Outlook.ContactItem contact)
        {
            // Compares the raw stored value found during the lookup, not stripped digits, so it
            // matches the exact field text; the business fields are tested first, so a number
            // stored in both a business and a home field reports Business.
            if (telephone == contact.AssistantTelephoneNumber || telephone == contact.Business2TelephoneNumber
                || telephone == contact.BusinessFaxNumber || telephone == contact.BusinessTelephoneNumber
                || telephone == contact.CompanyMainTelephoneNumber || telephone == contact.PrimaryTelephoneNumber)
                return PhoneTypes.Business;
            else if (telephone == contact.CarTelephoneNumber || telephone == contact.MobileTelephoneNumber
                || telephone == contact.RadioTelephoneNumber || telephone == contact.TelexNumber)
                return PhoneTypes.Mobile;
            else if (telephone == contact.Home2TelephoneNumber || telephone == contact.HomeFaxNumber || telephone == contact.HomeTelephoneNumber)
                return PhoneTypes.Home;
            else
                return PhoneTypes.Other;
        }

        // Last digits are returned which hoepfully fixes the case when preceding "0" are missing.
        private string getLastDigits(string strippedContactNumber, int length)
        {
            // With length 4, "0301234567" yields "4567" and "45" yields "45"; the result feeds the
            // LIKE pattern in the folder query.
            if (strippedContactNumber.Length <= length)
                return strippedContactNumber;
            else
                return strippedContactNumber.Substring(strippedContactNumber.Length - length);
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside the quoted literal of the DASL filter;
        /// with null it returns null, which string.Format inserts as empty text.
        /// </summary>
        private string escapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Searches one folder and returns the first contact that passes both the DASL filter and
        /// the in-memory check, writing the matching stored field to contactTelephone; it returns
        /// null when nothing matches.
        /// </summary>
        private Outlook.ContactItem findOutlookContact(Outlook.MAPIFolder folder, int likeCriteriaLength, string contactNumber, bool exactMatch, string firstName, string lastName, ref string contactTelephone)
        {
            // Exact mode tests every phone property for equality with the full number and ignores
            // likeCriteriaLength. The other mode tests whether any property ends with the last
            // likeCriteriaLength characters, or equals "skype:" plus the full number.
            string SQL = exactMatch ? string.Format("@SQL=\"http://schemas.microsoft.com/mapi/proptag/0x3a1a001f\" = '{0}' OR \"urn:schemas:contacts:officetelephonenumber\" = '{0}' OR \"urn:schemas:contacts:office2telephonenumber\" = '{0}' OR " +
                "\"urn:schemas:contacts:homePhone\" = '{0}' OR \"urn:schemas:contacts:homephone2\" = '{0}' OR \"http://schemas.microsoft.com/mapi/proptag/0x3a1c001f\" = '{0}' OR \"urn:schemas:contacts:othermobile\" = '{0}' OR \"urn:schemas:contacts:callbackphone\" = '{0}' OR " +
                "\"urn:schemas:contacts:pager\" = '{0}' OR \"http://schemas.microsoft.com/mapi/proptag/0x3a1d001f\" = '{0}' OR \"urn:schemas:contacts:secretaryphone\" = '{0}' OR \"urn:schemas:contacts:otherTelephone\" = '{0}' OR " +
                "\"urn:schemas:contacts:organizationmainphone\" = '{0}' OR \"urn:schemas:contacts:telexnumber\" = '{0}' OR \"urn:schemas:contacts:internationalisdnnumber\" = '{0}' OR \"urn:schemas:contacts:ttytddphone\" = '{0}'", escapeFilterValue(contactNumber)) :
                string.Format("@SQL=\"http://schemas.microsoft.com/mapi/proptag/0x3a1a001f\" LIKE '%{0}' OR \"urn:schemas:contacts:officetelephonenumber\" LIKE '%{0}' OR \"urn:schemas:contacts:office2telephonenumber\" LIKE '%{0}' OR " +
                "\"urn:schemas:contacts:homePhone\" LIKE '%{0}' OR \"urn:schemas:contacts:homephone2\" LIKE '%{0}' OR \"http://schemas.microsoft.com/mapi/proptag/0x3a1c001f\" LIKE '%{0}' OR \"urn:schemas:contacts:othermobile\" LIKE '%{0}' OR " +
                "\"urn:schemas:contacts:callbackphone\" LIKE '%{0}' OR \"urn:schemas:contacts:pager\" LIKE '%{0}' OR \"http://schemas.microsoft.com/mapi/proptag/0x3a1d001f\" LIKE '%{0}' OR \"urn:schemas:contacts:secretaryphone\" LIKE '%{0}' OR " +
                "\"urn:schemas:contacts:otherTelephone\" LIKE '%{0}' OR \"urn:schemas:contacts:organizationmainphone\" LIKE '%{0}' OR \"urn:schemas:contacts:telexnumber\" LIKE '%{0}' OR \"urn:schemas:contacts:internationalisdnnumber\"" +
                " LIKE '%{0}' OR \"urn:schemas:contacts:ttytddphone\" LIKE '%{0}' OR " +
                "\"http://schemas.microsoft.com/mapi/proptag/0x3a1a001f\" = 'skype:{1}' OR \"urn:schemas:contacts:officetelephonenumber\" = 'skype:{1}' OR \"urn:schemas:contacts:office2telephonenumber\" = 'skype:{1}' OR " +
                "\"urn:schemas:contacts:homePhone\" = 'skype:{1}' OR \"urn:schemas:contacts:homephone2\" = 'skype:{1}' OR \"http://schemas.microsoft.com/mapi/proptag/0x3a1c001f\" = 'skype:{1}' OR \"urn:schemas:contacts:othermobile\" = 'skype:{1}' OR " +
                "\"urn:schemas:contacts:callbackphone\" = 'skype:{1}' OR \"urn:schemas:contacts:pager\" = 'skype:{1}' OR \"http://schemas.microsoft.com/mapi/proptag/0x3a1d001f\" = 'skype:{1}' OR \"urn:schemas:contacts:secretaryphone\" = 'skype:{1}' OR " +
                "\"urn:schemas:contacts:otherTelephone\" = 'skype:{1}' OR \"urn:schemas:contacts:organizationmainphone\" = 'skype:{1}' OR \"urn:schemas:contacts:telexnumber\" = 'skype:{1}' OR \"urn:schemas:contacts:internationalisdnnumber\"" +
                " = 'skype:{1}' OR \"urn:schemas:contacts:ttytddphone\" = 'skype:{1}'", escapeFilterValue(getLastDigits(contactNumber, likeCriteriaLength)), escapeFilterValue(contactNumber));

            // Restrict only narrows the candidates, because LIKE runs on raw field text; "030 123
            // 45 67" fails '%4567' but passes '%67' on the second pass, and the in-memory check
            // then rejects false suffix hits.
            Outlook.Items items = folder.Items.Restrict(SQL);
            foreach (object item in items)
            {
                if (item is Outlook.ContactItem)
                {
                    Outlook.ContactItem contactItem = item as Outlook.ContactItem;
                    // An empty first or last name disables that filter, so GetContactInformation
                    // matches on phone number alone.
                    if (string.IsNullOrEmpty(firstName) || contactItem.FirstName == firstName)
                    {
                        if (string.IsNullOrEmpty(lastName) || contactItem.LastName == lastName)
                        {
                            // This list differs from the queried properties: it holds fax numbers,
                            // car and radio phones, pager and ISDN are queried but not checked
                            // here, so a contact found through those fields alone is not returned.
                            foreach (string outlookContactTelephone in new string[] {contactItem.AssistantTelephoneNumber, 
                                contactItem.Business2TelephoneNumber, contactItem.BusinessFaxNumber, contactItem.BusinessTelephoneNumber, 
                                contactItem.CallbackTelephoneNumber, contactItem.CarTelephoneNumber, contactItem.CompanyMainTelephoneNumber, 
                                contactItem.Home2TelephoneNumber, contactItem.HomeFaxNumber, contactItem.HomeTelephoneNumber, 
                                contactItem.MobileTelephoneNumber, contactItem.OtherFaxNumber, contactItem.OtherTelephoneNumber,
                                contactItem.PrimaryTelephoneNumber, contactItem.RadioTelephoneNumber, contactItem.TelexNumber,
                                contactItem.TTYTDDTelephoneNumber })
                            {
                                if (!string.IsNullOrEmpty(outlookContactTelephone))
                                {
                                    if (exactMatch)
                                    {
                                        // Exact mode needs the stored text to equal the number
                                        // character for character, so "+49 30 1234567" does not
                                        // equal "+49301234567".
                                        if (contactNumber == outlookContactTelephone)
                                        {
                                            contactTelephone = outlookContactTelephone;
                                            return contactItem;
                                        }
                                    }
                                    else
                                    {
                                        // For "0301234567" against stored "+49 30 1234567", the
                                        // digits are "+49301234567" and both end in "1234567", so
                                        // the contact is returned.
                                        if (outlookContactTelephone.Equals("skype:" + contactNumber, StringComparison.InvariantCultureIgnoreCase) ||
                                            this.telephoneMatches(contactNumber, stripNonDigits(outlookContactTelephone)))
                                        {
                                            contactTelephone = outlookContactTelephone;
                                            return contactItem;
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                }
                // Only items not returned are released; the matched contact stays alive for the
                // caller.
                Marshal.ReleaseComObject(item);
            }
            return null;
        }

        // If a folder does not have an EntryId we need to search the folder hierarchy in order to find out the underlying folder
        // This can happen when the folder object is created using the path, in this case no EntryId is set.
        private Outlook.MAPIFolder getFolderFromPath(Outlook.Folders folders, string path)
        {
            // Searches depth-first in pre-order, so a parent is checked before its subfolders and
            // the first folder with an equal FullFolderPath wins.
            foreach (Outlook.MAPIFolder folder in folders)
            {
                if (folder.FullFolderPath == path)
                    return folder;
                if (folder.Folders.Count > 0)
                {
                    Outlook.MAPIFolder subfolder = getFolderFromPath(folder.Folders, path);
                    if (subfolder != null)
                        return subfolder;
                }
            }
            return null;
        }

        /// <summary>
        /// Tries every listed folder in order on each pass and returns the first hit, so list order
        /// sets which of several matching contacts is found.
        /// </summary>
        private Outlook.ContactItem findOutlookContact(string contactNumber, bool exactMatch, List<ContactFolder> contactFolderList, string firstName, string lastName, out string contactTelephone)
        {
            contactTelephone = string.Empty;
            Outlook.NameSpace outlookNameSpace = OutlookAddinInstance.Application.GetNamespace("MAPI");
            // Exact mode subtracts 4, giving one pass; the other mode subtracts 2, giving passes
            // with 4 and then 2 trailing characters before the loop stops at 0.
            int likeCriteriaLength = 4;
            while (likeCriteriaLength > 1)
            {
                foreach (ContactFolder contactFolder in contactFolderList)
                {
                    // Folders saved without both IDs are located by walking the whole folder tree
                    // by path, which costs more than GetFolderFromID.
                    Outlook.MAPIFolder folder = (string.IsNullOrEmpty(contactFolder.EntryId) || string.IsNullOrEmpty(contactFolder.StoreId)) ? getFolderFromPath(outlookNameSpace.Folders, contactFolder.Path) : ((Outlook._NameSpace)outlookNameSpace).GetFolderFromID(contactFolder.EntryId, contactFolder.StoreId);
                    if (folder == null)
                        throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Error.FolderNotFound"), contactFolder.Path));
                    Outlook.ContactItem contactItem = findOutlookContact(folder, likeCriteriaLength, contactNumber, exactMatch, firstName, lastName, ref contactTelephone);
                    if (contactItem != null)
                        return contactItem;
                }
                likeCriteriaLength = likeCriteriaLength - (exactMatch ? 4 : 2);
            }
            return null;
        }

        /// <summary>
        /// Adds the folder when its default item type is contacts, then recurses into every
        /// subfolder, so nested contact folders follow their parents in the list.
        /// </summary>
        private void fillContactFolderList(Outlook.MAPIFolder folder, ref List<ContactFolder> contactFolderList)
        {
            try
            {
                // An exception here or while enumerating subfolders skips this folder's remaining
                // subtree; each recursive call has its own try, so one child's failure does not
                // stop its siblings.
                if (folder.DefaultItemType == Outlook.OlItemType.olContactItem)
                    contactFolderList.Add(new ContactFolder(folder.FullFolderPath, folder.EntryID, folder.StoreID));

                foreach (Outlook.MAPIFolder subFolder in folder.Folders)
                    fillContactFolderList(subFolder, ref contactFolderList);
            }
            catch (Exception)
            {
                // We just skip those folders we cannot access.
            }
        }

        /// <summary>
        /// Resolves the target folder as the lookup does and throws ApplicationException if it
        /// cannot be found, before any item is created.
        /// </summary>
        private void createContactRecord(Contact contact, ContactFolder contactFolder)
        {
            Outlook.NameSpace outlookNameSpace = OutlookAddinInstance.Application.GetNamespace("MAPI");
            Outlook.MAPIFolder folder = (string.IsNullOrEmpty(contactFolder.EntryId) || string.IsNullOrEmpty(contactFolder.StoreId)) ? getFolderFromPath(outlookNameSpace.Folders, contactFolder.Path) : ((Outlook._NameSpace)outlookNameSpace).GetFolderFromID(contactFolder.EntryId, contactFolder.StoreId);
            if (folder == null)
                throw new ApplicationException(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Error.FolderNotFound"), contactFolder.Path));
            Outlook.ContactItem newContact = folder.Items.Add(Outlook.OlItemType.olContactItem) as Outlook.ContactItem;
            newContact.FirstName = contact.FirstName;
            newContact.LastName = contact.LastName;
            newContact.CompanyName = contact.Company;
            newContact.JobTitle = contact.JobTitle;
            newContact.Email1Address = contact.Email;
            newContact.BusinessAddress = contact.Address;
            // The contact carries a single number, written to the field matching its type; Other
            // and any other value go to OtherTelephoneNumber, which getPhoneType also maps back to
            // Other.
            switch (contact.Phone.Type)
            {
                case PhoneTypes.Business:
                    newContact.BusinessTelephoneNumber = contact.Phone.Number;
                    break;
                case PhoneTypes.Home:
                    newContact.HomeTelephoneNumber = contact.Phone.Number;
                    break;
                case PhoneTypes.Mobile:
                    newContact.MobileTelephoneNumber = contact.Phone.Number;
                    break;
                default:
                    newContact.OtherTelephoneNumber = contact.Phone.Number;
                    break;
            }
            // The item exists only in memory until Save, so an exception in an assignment above
            // leaves nothing in the folder.
            newContact.Save();
        }

        private bool isJournalEnabled()
        {
            // The key is opened read-only with the 64-bit or 32-bit registry view of the running
            // process, since no view is chosen.
            using (RegistryKey officeKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\15.0\Common\InstallRoot", RegistryKeyPermissionCheck.ReadSubTree))
            {
                // Returns true when the Office 15.0 InstallRoot key is missing or has no Path
                // value, and false only when that value exists.
                return officeKey == null || officeKey.GetValue("Path") == null;
            }
        }
        
        /// <summary>
        /// Picks one of eight localized templates by contact found, direction and answered state;
        /// no-contact templates get only the number as {0}, the others get full name, company and
        /// number as {0} to {2}.
        /// </summary>
        private string getJournalSubject(bool isInbound, bool isAnswered, string contactNumber, Outlook.ContactItem contactItem)
        {
            if (contactItem == null)
            {
                if (isInbound)
                {
                    if (!isAnswered)
                        return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.MissedInboundCallTextNoContact"), contactNumber);
                    return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.InboundCallTextNoContact"), contactNumber);
                }
                else
                {
                    if (!isAnswered)
                        return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.NotAnweredOutboundCallTextNoContact"), contactNumber);
                    return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.OutboundCallTextNoContact"), contactNumber);
                }
            }
            else
            {
                if (isInbound)
                {
                    if (!isAnswered)
                        return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.MissedInboundCallText"), contactItem.FullName, contactItem.CompanyName, contactNumber);
                    return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.InboundCallText"), contactItem.FullName, contactItem.CompanyName, contactNumber);
                }
                else
                {
                    if (!isAnswered)
                        return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.NotAnweredOutboundCallText"), contactItem.FullName, contactItem.CompanyName, contactNumber);
                    return string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Journal.OutboundCallText"), contactItem.FullName, contactItem.CompanyName, contactNumber);
                }
            }
        }

        /// <summary>
        /// Starts from every top-level store in the MAPI namespace, so contact folders of all open
        /// mailboxes and PST files are listed.
        /// </summary>
        public List<ContactFolder> GetContactFolderList()
        {
            List<ContactFolder> contactFolderList = new List<ContactFolder>();
            Outlook.NameSpace outlookNameSpace = OutlookAddinInstance.Application.GetNamespace("MAPI");
            foreach (Outlook.MAPIFolder folder in outlookNameSpace.Folders)
                fillContactFolderList(folder, ref contactFolderList);
            return contactFolderList;
        }

        /// <summary>
        /// Matches on phone number alone, with exactMatch choosing between full-number equality and
        /// the suffix search; null means no folder held a match.
        /// </summary>
        public Contact GetContactInformation(string contactNumber, bool exactMatch, List<ContactFolder> contactFolderList)
        {
            string contactTelephone;
            Outlook.ContactItem contactItem = findOutlookContact(contactNumber, exactMatch, contactFolderList, string.Empty, string.Empty, out contactTelephone);
            if (contactItem != null)
            {
                // The address joins street, city and country with " - " even when parts are empty,
                // so a contact without a business address gives " -  - ".
                return new Contact(contactItem.EntryID, contactItem.FirstName, contactItem.LastName, contactItem.CompanyName,
                    contactItem.JobTitle, contactItem.Email1Address, contactItem.BusinessAddress + " - " +
                    contactItem.BusinessAddressCity + " - " + contactItem.BusinessAddressCountry,
                    new Phone(contactTelephone, getPhoneType(contactTelephone, contactItem)), getBase64EncodedContactPicture(contactItem));
            }
            return null;
        }

        public void ShowContactRecord(Contact contact, List<ContactFolder> contactFolderList)
        {
            string contactTelephone;
            // Always searches exactly, with the contact's names as filters, so a Contact built
            // from a suffix match whose stored text differs from its Phone.Number is not found
            // here.
            Outlook.ContactItem contactItem = findOutlookContact(contact.Phone.Number, true, contactFolderList, contact.FirstName, contact.LastName, out contactTelephone);
            if (contactItem != null)
                ((Outlook._ContactItem)contactItem).Display(false);
            else
                throw new ApplicationException(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookServiceProvider.Error.ContactNotFound"));
        }

        public void CreateContactRecord(Contact contact, List<ContactFolder> contactFolderList)
        {
            try
            {
                // The dialog appears only when more than one folder is listed and the setting is
                // anything other than the exact text "False", which is also its default.
                if (contactFolderList.Count == 1 || configurationManager.GetValue("Microsoft Outlook Add-in", "ShowFolderSelectionDialog", "False") == "False")
                {
                    createContactRecord(contact, contactFolderList[0]);
                }
                else
                {
                    ContactFolderSelectionForm contactFolderSelectionForm = new ContactFolderSelectionForm(contactFolderList, contact.Phone.Number);
                    // Closing the dialog with anything but OK creates no contact and shows no
                    // error.
                    if (contactFolderSelectionForm.ShowDialog() == DialogResult.OK)
                        createContactRecord(contact, contactFolderSelectionForm.SelectedFolder);
                }
            }
            catch (Exception e)
            {
                // Every failure, including a folder that cannot be resolved, is shown to the user
                // and not rethrown, so callers cannot tell whether a contact was created.
                MessageBox.Show(string.Format(LocalizedResourceManager.GetString("Microsoft Outlook Plugin", "OutlookAddin.Error.CreatingContactRecord"), e.Message), "BRIVOLIA Outlook Addin", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Creates one journal entry per call, linked to the contact when an exact lookup by number
        /// and name finds one, or unlinked otherwise.
        /// </summary>
        public void StoreCallInformation(CallInformation callInformation, List<ContactFolder> contactFolderList)
        {
            if (isJournalEnabled())
            {
                string contactTelephone;
                // The lookup is outside the try block, so its exceptions, such as an unresolved
                // folder, propagate without being logged.
                Outlook.ContactItem contactItem = findOutlookContact(callInformation.Contact.Phone.Number, true, contactFolderList, callInformation.Contact.FirstName, callInformation.Contact.LastName, out contactTelephone);
                try
                {
                    Outlook.JournalItem journalEntry = (Outlook.JournalItem)OutlookAddinInstance.Application.CreateItem(Outlook.OlItemType.olJournalItem);
                    journalEntry.Start = callInformation.Start;
                    journalEntry.End = callInformation.End;
                    if (contactItem != null)
                    {
                        // A null FileAs is set to a single space on the contact before the link is
                        // added; the contact itself is not saved here.
                        if (contactItem.FileAs == null)
                            contactItem.FileAs = " ";
                        journalEntry.Links.Add(contactItem);
                    }
                    // Only CallStates.NormalCall counts as answered, so every other state gives
                    // the missed or not-answered wording.
                    journalEntry.Subject = getJournalSubject((callInformation.CallType == CallTypes.Inbound), (callInformation.CallState == CallStates.NormalCall), callInformation.Contact.Phone.Number, contactItem);
                    journalEntry.Save();
                }
                catch (Exception e)
                {
                    LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Outlook Add-in.log", "Error storing call information: " + e.ToString());
                    if (contactItem != null)
                        LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Outlook Add-in.log", string.Format("Contact with parent: {0} - EntryID: {1} - Contact: {2}", (contactItem.Parent != null) ? contactItem.Parent : "missing parent", contactItem.EntryID, contactItem));
                    // Logs the error and, when a contact was found, its parent, EntryID and value,
                    // then rethrows so the caller still sees the failure.
                    throw;
                }
            }
            else
            {
                // http://msdn.microsoft.com/en-us/library/bb208423.aspx
                // "In Office 2013, Outlook no longer tracks in the Journal. The underlying Journal data is still accessible through the object model, but Outlook does not provide any tools to view the data."
                LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Outlook Add-in.log", "CallInformation is not being stored because journal is disabled (this is normal behavior in Microsoft Outlook 2013)");
            }
        }

        /// <summary>
        /// Has no body, so a call succeeds or fails only on reaching this object, without touching
        /// Outlook.
        /// </summary>
        public void VerifyConnection()
        {
        }
    }
}
