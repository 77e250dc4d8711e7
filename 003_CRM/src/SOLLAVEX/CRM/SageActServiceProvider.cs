using System;
using Act.Framework.Companies;
using Act.Framework.Contacts;

namespace SOLLAVEX.CRM {
    public class SageActServiceProvider : MarshalByRefObject {
        /// <summary>
        /// Static because each remote call gets a new instance. It is set at logon and null after
        /// logoff.
        /// </summary>
        internal static SageActRemotePlugin RemotePluginInstance = null;
        /// <summary>
        /// Delegate used when showing a Contact record, Required so that showing the record is performed on the main forms thread.
        /// </summary>
        private delegate void ShowContactHandler(Contact contact);

        public void ShowContactRecord(string contactId) {
            var actApp = SageActServiceProvider.RemotePluginInstance.GetActApplication();
            ContactManager cm = actApp.ActFramework.Contacts;
            Act.Framework.Contacts.ContactList cl;

            // A malformed id makes the Guid constructor throw FormatException.
            cl = cm.GetContactsByID(null, new Guid(contactId));

            // An unknown id surfaces to the remote caller as a localized error.
            if (cl.Count == 0) {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActRemotePlugin.Error.InvalidContactId"));
            }

            // Remoting calls arrive on a channel thread, so the UI call is marshalled to the
            // application's thread.
            actApp.Invoke(new ShowContactHandler(actApp.UIContactManager.ShowContact), new object[] { cl[0] });
        }

        /// <summary>
        /// Delegate used when showing a Company record, Required so that showing the record is performed on the main forms thread.
        /// </summary>
        private delegate void ShowCompanyHandler(Company company);

        public void ShowCompanyRecord(string companyId) {
            var actApp = SageActServiceProvider.RemotePluginInstance.GetActApplication();
            Act.Framework.Companies.CompanyManager cm = actApp.ActFramework.Companies;
            Act.Framework.Companies.CompanyList cl;

            cl = cm.GetCompaniesByID(null, new Guid(companyId));

            // An unknown id surfaces to the remote caller as a localized error.
            if (cl.Count == 0) {
                throw new ApplicationException(LocalizedResourceManager.GetString("SageAct Plugin", "SageActRemotePlugin.Error.InvalidCompanyId"));
            }

            actApp.Invoke(new ShowCompanyHandler(actApp.UICompanyManager.ShowCompany), new object[] { cl[0] });
        }
    }
}
