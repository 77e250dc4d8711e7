/*
 * Defines the Outlook-facing service contract and a holder that pairs a contact number with the
 * folders it applies to.
 */
using System.Collections.Generic;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Mutable pair of a number and a folder list. Both are stored exactly as given, with no null
    /// or empty checks, and either can be replaced through its setter.
    /// </summary>
    public class CreateContactInfo
    {
        private string contactNumber;
        private List<ContactFolder> contactFolderList;

        public CreateContactInfo(string contactNumber, List<ContactFolder> contactFolderList)
        {
            this.contactNumber = contactNumber;
            this.contactFolderList = contactFolderList;
        }

        public string ContactNumber
        {
            get
            {
                return contactNumber;
            }
            set
            {
                contactNumber = value;
            }
        }

        public List<ContactFolder> ContactFolderList
        {
            get
            {
                return contactFolderList;
            }
            set
            {
                contactFolderList = value;
            }
        }
    }

    /// <summary>
    /// Every lookup, display, create and store operation takes the folder list to work within.
    /// GetContactFolderList returns a list of that type, which can be passed back to those
    /// operations.
    /// </summary>
    public interface IOutlookServiceProvider
    {
        List<ContactFolder> GetContactFolderList();
        Contact GetContactInformation(string contactNumber, bool exactMatch, List<ContactFolder> contactFolderList);
        void ShowContactRecord(Contact contact, List<ContactFolder> contactFolderList);
        void CreateContactRecord(Contact contact, List<ContactFolder> contactFolderList);
        void StoreCallInformation(CallInformation callInformation, List<ContactFolder> contactFolderList);
        void VerifyConnection();
    }
}
