/*
 * Holds a contact folder's display path together with its entry ID and store ID. A folder built
 * from the path alone gets empty IDs and counts as invalid until it is built with both.
 */
using System;

namespace SOLLAVEX.CRM
{
    [Serializable]
    public class ContactFolder : MarshalByRefObject
    {
        private string path;
        private string entryId;
        private string storeId;

        public ContactFolder(string path)
        {
            this.path = path;
            this.entryId = string.Empty;
            this.storeId = string.Empty;
        }

        public ContactFolder(string path, string entryId, string storeId)
        {
            this.path = path;
            this.entryId = entryId;
            this.storeId = storeId;
        }

        /// <summary>
        /// True only when both IDs are non-null and non-empty, so a folder made with the
        /// one-argument constructor always returns false.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(entryId) &&
                   !string.IsNullOrEmpty(storeId);
        }

        public string Path
        {
            get { return path; }
        }

        public string EntryId
        {
            get { return entryId; }
        }

        public string StoreId
        {
            get { return storeId; }
        }
    }
}
