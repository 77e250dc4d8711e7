using SOLLAVEX.CRM.DynamicsCrm;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Logs in to one organization of a CRM 4.0 deployment and returns its ready CrmService.
    /// </summary>
    public abstract class AbsLoginMgr
    {
        protected string organization;

        public AbsLoginMgr(string organization)
        {
            this.organization = organization;
        }

        public abstract CrmService Login();

        /// <summary>
        /// Whether the organization's pages are under its name on the server, as the on-premise
        /// ones are.
        /// </summary>
        public abstract bool IsOrganizationRequiredInUrl();
    }
}
