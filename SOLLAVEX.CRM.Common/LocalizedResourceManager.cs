using System;
using System.IO;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Gives the English texts of the program from the strings file "English.ini" in StartupPath,
    /// one INI section per part. A missing key gives null.
    /// </summary>
    public static class LocalizedResourceManager
    {
        private static string startupPath = Path.GetDirectoryName(new Uri(typeof(LocalizedResourceManager).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// The folder that holds the strings file; by default the folder this assembly was loaded
        /// from (not its shadow copy). A host process that loads the program from elsewhere
        /// (ACT!) sets it to the install folder.
        /// </summary>
        public static string StartupPath
        {
            get { return startupPath; }
            set { startupPath = value; }
        }

        public static string GetString(string section, string key)
        {
            return new ConfigurationManager(startupPath, "English.ini").GetValue(section, key, null);
        }
    }
}
