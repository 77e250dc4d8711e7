// Part of the SugarCRM stand-in (see Program.cs): the where clause of get_entry_list, as SQL over one
// module's table. Conditions table.field = 'text' and table.field like 'pattern' (% and _), joined by
// or; '' stands for ' inside a text. Comparisons ignore case, as the database's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace SugarCrm
{
    internal class Where
    {
        private readonly List<Func<XmlElement, bool>> conditions = new List<Func<XmlElement, bool>>();

        /// <param name="table">The module's table, the only one a field may name.</param>
        internal Where(string text, string table)
        {
            List<string> tokens = Regex.Matches(text, @"'(?:''|[^'])*'|=|[^\s=']+").Cast<Match>().Select(match => match.Value).ToList();
            for (int position = 0; position < tokens.Count; position += 4)
            {
                if (position + 3 > tokens.Count || (position + 3 < tokens.Count && !tokens[position + 3].Equals("or", StringComparison.OrdinalIgnoreCase)) || position + 4 == tokens.Count)
                    throw new ApplicationException("Invalid query: " + text);
                string field = tokens[position], comparison = tokens[position + 1].ToLowerInvariant(), literal = tokens[position + 2];
                if (!field.StartsWith(table + ".", StringComparison.OrdinalIgnoreCase) || !literal.StartsWith("'") || (comparison != "=" && comparison != "like"))
                    throw new ApplicationException("Invalid query: " + text);
                field = field.Substring(table.Length + 1);
                string value = literal.Substring(1, literal.Length - 2).Replace("''", "'");
                Regex pattern = new Regex("^" + (comparison == "=" ? Regex.Escape(value) : Regex.Escape(value).Replace("%", ".*").Replace("_", ".")) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                conditions.Add(record => record.HasAttribute(field) && pattern.IsMatch(record.GetAttribute(field)));
            }
        }

        /// <summary>
        /// An empty clause takes every record.
        /// </summary>
        internal bool Matches(XmlElement record)
        {
            return conditions.Count == 0 || conditions.Any(condition => condition(record));
        }
    }
}
