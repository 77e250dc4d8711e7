/*
 * Base class for looking up a phone number in the CRM's contact or company records. Lookup asks
 * the subclass for its search columns and ORs one criterion per column, all with the same match
 * text, then hands the criteria to the subclass's lookup. That lookup builds the result and can
 * use telephoneMatches and getAddressText. The exactMatch flag chosen at construction sets both
 * the query operator (EqualTo or Contains) and how telephoneMatches compares numbers, so a query
 * and its later check always agree.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Act.Framework;
using Act.Framework.Lookups;
using Act.Framework.Contacts;
using Act.Shared.Collections;

namespace SOLLAVEX.CRM
{
    public abstract class AbsLookupInfo
    {
        private string match;
        /// <summary>
        /// Set once by the constructor; true makes Lookup query with EqualTo and makes
        /// telephoneMatches compare whole numbers instead of testing the ending.
        /// </summary>
        private bool exactMatch;

        /// <summary>
        /// Keeps digits plus '+', '#' and '*' in order and drops every other character, so "(012)
        /// 345-6789" becomes "0123456789". A null input would throw in the foreach.
        /// </summary>
        private string stripNonDigits(string input)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in input)
            {
                if (char.IsDigit(ch) || (ch == '+') || (ch == '#') || (ch == '*'))
                {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// An empty comparable part matches any stored number, while an empty stored number never
        /// matches a non-empty part. Otherwise the stored number is reduced by stripNonDigits
        /// before it is compared.
        /// </summary>
        protected bool telephoneMatches(bool isShortNumber, string contactNumberComparablePart, string telephone)
        {
            if (string.IsNullOrEmpty(contactNumberComparablePart))
            {
                return true;
            }
            if (string.IsNullOrEmpty(telephone))
            {
                return false;
            }
            string strippedTelephone = stripNonDigits(telephone);

            if (exactMatch || isShortNumber)
            {
                // Exact and short-number comparisons take the whole number, with the stored
                // number's formatting characters stripped as in the suffix match.
                return (stripNonDigits(contactNumberComparablePart) == strippedTelephone);
            }
            else
            {
                // Suffix test: the stored "(012) 345-6789" strips to "0123456789", which ends with
                // the part "3456789", so it matches. The part itself is not stripped on this path.
                return (!string.IsNullOrEmpty(strippedTelephone)) && strippedTelephone.EndsWith(contactNumberComparablePart);
            }
        }
        /// <summary>
        /// Joins the non-empty parts in fixed order with "\n" between them and skips null or empty
        /// parts, so no blank lines appear. For example, line1 "L1" and city "C", with all else
        /// empty, give "L1\nC". All parts empty give "".
        /// </summary>
        protected string getAddressText(string address1, string address2, string address3, string city, string state, string postalCode, string country)
        {
            StringBuilder address = new StringBuilder();
            if (!string.IsNullOrEmpty(address1))
            {
                address.Append((address.Length == 0) ? address1 : "\n" + address1);
            }
            if (!string.IsNullOrEmpty(address2))
            {
                address.Append((address.Length == 0) ? address2 : "\n" + address2);
            }
            if (!string.IsNullOrEmpty(address3))
            {
                address.Append((address.Length == 0) ? address3 : "\n" + address3);
            }
            if (!string.IsNullOrEmpty(city))
            {
                address.Append((address.Length == 0) ? city : "\n" + city);
            }
            if (!string.IsNullOrEmpty(state))
            {
                address.Append((address.Length == 0) ? state : "\n" + state);
            }
            if (!string.IsNullOrEmpty(postalCode))
            {
                address.Append((address.Length == 0) ? postalCode : "\n" + postalCode);
            }
            if (!string.IsNullOrEmpty(country))
            {
                address.Append((address.Length == 0) ? country : "\n" + country);
            }
            return address.ToString();
        }
        protected abstract List<CriteriaColumn> getCriteriaColumns(ActFramework actFramework);
        protected abstract ExtendedContact lookup(ActFramework actFramework, List<Criteria> criteriaList);

        public AbsLookupInfo(string match, bool exactMatch)
        {
            this.match = match;
            this.exactMatch = exactMatch;
        }
        /// <summary>
        /// Every criterion but the last is chained with Or and the last ends the chain with
        /// NoLogic, so the match text may hit any column. The column list must hold at least one
        /// entry, or indexing Count - 1 fails.
        /// </summary>
        public ExtendedContact Lookup(ActFramework actFramework)
        {
            List<CriteriaColumn> criteriaColumns = getCriteriaColumns(actFramework);
            List<Criteria> criteriaList = new List<Criteria>(criteriaColumns.Count);
            OperatorEnum operatorEnum = exactMatch ? OperatorEnum.EqualTo : OperatorEnum.Contains;

            for (int i = 0; i < criteriaColumns.Count - 1; i++)
            {
                criteriaList.Add(new Criteria(LogicalOperator.Or, 0, 0, criteriaColumns[i], operatorEnum, match));
            }
            criteriaList.Add(new Criteria(LogicalOperator.NoLogic, 0, 0, criteriaColumns[criteriaColumns.Count - 1], operatorEnum, match));

            return lookup(actFramework, criteriaList);
        }
    }
}
