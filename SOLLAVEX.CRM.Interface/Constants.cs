namespace SOLLAVEX.CRM
{
    public static class Constants
    {
        /// <summary>
        /// The Google Contacts page to which a contact's id is appended to open it.
        /// </summary>
        public const string DefaultOpenContactBaseUrl = "https://contacts.google.com/contact/";
    }
}
