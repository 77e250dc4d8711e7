/*
 * Cuts phone numbers to the trailing digits used for matching. MaxCompareLength is read again from
 * the shared ini file on each call, so a change applies without a restart.
 */
using System;

namespace SOLLAVEX.CRM
{
    class ContactNumberHelper
    {
        private static ConfigurationManager configurationManager = new ConfigurationManager("BRIVOLIA CRM Integration.ini");

        /// <summary>
        /// An empty setting gives 7, and anything below 5 is raised to 5, so a setting of 3
        /// compares 5 characters. A non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        private static int getMaxCompareLength()
        {
            string value = configurationManager.GetValue("SageAct Plug-in", "MaxCompareLength", "7");
            int maxCompareLength = string.IsNullOrEmpty(value) ? 7 : Convert.ToInt32(value);
            if (maxCompareLength < 5)
            {
                maxCompareLength = 5;
            }
            return maxCompareLength;
        }
        public static string GetContactNumberComparablePart(string contactNumber)
        {
            int maxCompareLength = getMaxCompareLength();

            if (contactNumber.Length <= maxCompareLength)
            {
                return contactNumber;
            }

            // With a limit of 7, "01234567890" (11 characters) yields "4567890", and "12345" is
            // returned unchanged. A null number throws on Length.
            return contactNumber.Substring(contactNumber.Length - maxCompareLength);
        }
        public static bool IsShortNumber(string contactNumber)
        {
            int maxCompareLength = getMaxCompareLength();

            // A number at or under the limit counts as short, and telephoneMatches then compares
            // it whole instead of by suffix.
            return contactNumber.Length <= maxCompareLength;
        }
    }
}
