using System;
using System.Linq;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Decides whether a stored phone field holds the wanted number.
    /// </summary>
    public static class PhoneMatchHelper
    {
        /// <summary>
        /// An exact match needs the same text. Otherwise the field matches as the Skype name
        /// "skype:" + number, or by its digits ('+', '#' and '*' kept): a number no longer than
        /// maxCompareLength must be all of them, a longer one must end with their last
        /// maxCompareLength.
        /// </summary>
        public static bool TelephoneMatches(string wanted, string stored, bool exactMatch, int maxCompareLength)
        {
            if (string.IsNullOrEmpty(stored))
            {
                return false;
            }
            if (exactMatch)
            {
                return wanted == stored;
            }
            if (stored.Equals("skype:" + wanted, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            string digits = new string(stored.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == '*').ToArray());
            if (wanted.Length <= maxCompareLength)
            {
                return wanted == digits;
            }
            return digits.Length > 0 && wanted.EndsWith(digits.Length > maxCompareLength ? digits.Substring(digits.Length - maxCompareLength) : digits);
        }
    }
}
