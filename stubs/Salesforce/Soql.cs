// Part of the Salesforce stand-in (see Program.cs): the SOQL that the plug-in 012 sends. A select list,
// one object, and a where clause of field = 'text', field like 'pattern' (% and _), field = true or
// false, joined by and / or, with parentheses; \' and \\ stand for ' and \ inside a text.
// Comparisons ignore case, as Salesforce's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace Salesforce
{
    internal class Soql
    {
        /// <summary>
        /// Any other object gives INVALID_TYPE here, though Salesforce supports many more standard
        /// and custom objects.
        /// </summary>
        private static readonly string[] objects = { "Account", "Contact", "Lead", "Task" };
        private readonly List<string> tokens;
        private readonly List<string> fields = new List<string>();
        private readonly string objectName;
        private readonly Func<XmlElement, bool> where = record => true;
        private int position;

        internal Soql(string text)
        {
            tokens = Regex.Matches(text, @"'(?:\\.|[^'\\])*'|[(),=]|[^\s(),=']+").Cast<Match>().Select(match => match.Value).ToList();
            expect("select");
            do
                fields.Add(next());
            while (accept(","));
            expect("from");
            string type = next();
            objectName = objects.FirstOrDefault(name => name.Equals(type, StringComparison.OrdinalIgnoreCase));
            if (objectName == null)
                throw new ApplicationException("INVALID_TYPE: sObject type '" + type + "' is not supported.");
            if (accept("where"))
                where = or();
            if (position < tokens.Count)
                throw malformed();
        }

        /// <summary>
        /// The records that meet the where clause, in data order, with only the selected fields.
        /// </summary>
        internal List<XmlElement> Run(XmlDocument data)
        {
            List<XmlElement> found = new List<XmlElement>();
            foreach (XmlElement record in data.DocumentElement.SelectNodes(objectName).Cast<XmlElement>().Where(where))
            {
                XmlElement selected = data.CreateElement(objectName);
                foreach (string field in fields)
                {
                    XmlAttribute value = attribute(record, field);
                    // A selected field that a record lacks is left out, whereas Salesforce rejects
                    // a field that doesn't exist on the object with INVALID_FIELD.
                    if (value != null)
                        selected.SetAttribute(value.Name, value.Value);
                }
                found.Add(selected);
            }
            return found;
        }

        private Func<XmlElement, bool> or()
        {
            Func<XmlElement, bool> left = and();
            while (accept("or"))
            {
                Func<XmlElement, bool> first = left, second = and();
                left = record => first(record) || second(record);
            }
            return left;
        }

        private Func<XmlElement, bool> and()
        {
            Func<XmlElement, bool> left = condition();
            while (accept("and"))
            {
                Func<XmlElement, bool> first = left, second = condition();
                left = record => first(record) && second(record);
            }
            return left;
        }

        private Func<XmlElement, bool> condition()
        {
            if (accept("("))
            {
                Func<XmlElement, bool> inner = or();
                expect(")");
                return inner;
            }
            string field = next(), comparison = next().ToLowerInvariant(), literal = next();
            string value;
            if (literal.StartsWith("'"))
                value = Regex.Replace(literal.Substring(1, literal.Length - 2), @"\\(.)", "$1");
            else if (literal == "true" || literal == "false")
                value = literal;
            else
                throw malformed();
            if (comparison == "=")
                return record => attribute(record, field) != null && attribute(record, field).Value.Equals(value, StringComparison.OrdinalIgnoreCase);
            // Only = and like are accepted; SOQL's other operators, such as !=, < or IN, give
            // MALFORMED_QUERY here.
            if (comparison != "like")
                throw malformed();
            Regex pattern = new Regex("^" + Regex.Escape(value).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return record => attribute(record, field) != null && pattern.IsMatch(attribute(record, field).Value);
        }

        private static XmlAttribute attribute(XmlElement record, string field)
        {
            return record.Attributes.Cast<XmlAttribute>().FirstOrDefault(attribute => attribute.Name.Equals(field, StringComparison.OrdinalIgnoreCase));
        }

        private string next()
        {
            if (position >= tokens.Count)
                throw malformed();
            return tokens[position++];
        }

        private bool accept(string token)
        {
            if (position < tokens.Count && tokens[position].Equals(token, StringComparison.OrdinalIgnoreCase))
            {
                position++;
                return true;
            }
            return false;
        }

        private void expect(string token)
        {
            if (!accept(token))
                throw malformed();
        }

        private ApplicationException malformed()
        {
            return new ApplicationException("MALFORMED_QUERY: unexpected " + (position < tokens.Count ? "'" + tokens[position] + "'" : "end of query"));
        }
    }
}
