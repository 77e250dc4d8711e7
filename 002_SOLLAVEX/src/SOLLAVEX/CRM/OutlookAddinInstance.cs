using Outlook = Microsoft.Office.Interop.Outlook;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// The Outlook that the add-in runs in.
    /// </summary>
    internal static class OutlookAddinInstance
    {
        internal static Outlook.Application Application
        {
            get { return DalvaLia.Globals.ThisAddIn.Application; }
        }
    }
}
