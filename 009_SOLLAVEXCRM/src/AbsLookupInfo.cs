using System;
using System.Linq;

using SOLLAVEX.CRM.DynamicsCrm;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Base for the lookups of one entity: the subclass builds its conditions, all joined with OR,
    /// and the columns; Lookup runs the query and hands each entity to ProcessBusinessEntity until
    /// one is accepted.
    /// </summary>
    public abstract class AbsLookupInfo
    {
        private int resultIndex;
        private string contactNumber;
        private bool exactMatch;
        private QueryExpression query;

        /// <param name="resultIndex">The lookup pass, or -1 for a lookup by id or name.</param>
        /// <param name="contactNumber">The number to match, or empty to take the value found.</param>
        public AbsLookupInfo(int resultIndex, string contactNumber, bool exactMatch)
        {
            this.resultIndex = resultIndex;
            this.contactNumber = contactNumber;
            this.exactMatch = exactMatch;
        }

        protected abstract ColumnSet getColumns();
        public abstract ExtendedContact ProcessBusinessEntity(BusinessEntity businessEntity);

        protected ConditionExpression createCondition(string attributeName, ConditionOperator conditionOperator, string value)
        {
            ConditionExpression condition = new ConditionExpression();
            condition.AttributeName = attributeName;
            condition.Operator = conditionOperator;
            condition.Values = new object[] { value };
            return condition;
        }

        protected void configureQueryExpression(string entityName, ConditionExpression[] conditions)
        {
            query = new QueryExpression();
            query.EntityName = entityName;
            query.Criteria = new FilterExpression();
            query.Criteria.FilterOperator = LogicalOperator.Or;
            query.Criteria.Conditions = conditions;
        }

        public ExtendedContact Lookup(CrmService service)
        {
            LogHelper.Log(Environment.SpecialFolder.ApplicationData, "Microsoft Dynamics CRM.log", "Looking up in " + query.EntityName + (resultIndex < 0 ? " by id or name" : " (pass " + resultIndex + ")"));
            // The columns are asked for here, after the subclass's constructor has run.
            query.ColumnSet = getColumns();
            BusinessEntityCollection result = service.RetrieveMultiple(query);
            return (result.BusinessEntities ?? new BusinessEntity[0]).Select(ProcessBusinessEntity).FirstOrDefault(extendedContact => extendedContact != null);
        }

        /// <summary>
        /// How many of the number's last digits the like-criteria pass compares.
        /// </summary>
        public const int LikeCriteriaLength = 7;

        /// <summary>
        /// The last LikeCriteriaLength digits of the number, or all of them when there are no more.
        /// </summary>
        public static string GetComparablePart(string contactNumber)
        {
            string digits = new string(contactNumber.Where(char.IsDigit).ToArray());
            return digits.Length > LikeCriteriaLength ? digits.Substring(digits.Length - LikeCriteriaLength) : digits;
        }

        /// <summary>
        /// With no number any value is taken; otherwise the number itself or its "skype:" form, and
        /// in partial lookups any number whose digits end like the number's.
        /// </summary>
        protected bool match(string telephone)
        {
            if (string.IsNullOrEmpty(contactNumber))
                return true;
            if (string.IsNullOrEmpty(telephone))
                return false;
            if (telephone == contactNumber || telephone == "skype:" + contactNumber)
                return true;
            return !exactMatch && new string(telephone.Where(char.IsDigit).ToArray()).EndsWith(GetComparablePart(contactNumber));
        }

        /// <summary>
        /// The street lines, then city, state, postal code and country, the non-empty ones joined
        /// with newlines.
        /// </summary>
        protected string getAddressText(string city, string country, string postalCode, string state, string line1, string line2, string line3)
        {
            return string.Join("\n", new string[] { line1, line2, line3, city, state, postalCode, country }.Where(part => !string.IsNullOrEmpty(part)).ToArray());
        }
    }
}
