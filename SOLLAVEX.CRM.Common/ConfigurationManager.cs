using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Settings in an INI file that several processes share (the main program, the phone client,
    /// Outlook, ACT!). The file is read again on every GetValue and written through on every
    /// SetValue, so each instance sees what the others wrote. A missing key gives the default; a
    /// key stored with an empty value gives the empty string.
    /// </summary>
    public class ConfigurationManager
    {
        private static object lockObj = new object();
        private static readonly byte[] entropy = Encoding.UTF8.GetBytes("BRIVOLIA CRM Integration");

        private string filePath;

        /// <summary>
        /// The file lies in the user's application data, in the "BRIVOLIA CRM Integration" folder.
        /// </summary>
        public ConfigurationManager(string fileName)
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRIVOLIA CRM Integration"), fileName)
        {
        }

        public ConfigurationManager(string folderPath, string fileName)
        {
            this.filePath = Path.Combine(folderPath, fileName);
        }

        public string GetValue(string section, string key, string defaultValue)
        {
            string value;
            return read().TryGetValue(section.Trim() + "\n" + key.Trim(), out value) ? value : defaultValue;
        }

        public void SetValue(string section, string key, string value)
        {
            lock (lockObj)
            {
                List<string> lines = File.Exists(filePath) ? new List<string>(File.ReadAllLines(filePath)) : new List<string>();
                int sectionEnd = -1;
                bool inSection = false;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section.Trim(), StringComparison.OrdinalIgnoreCase);
                        if (inSection)
                            sectionEnd = i + 1;
                    }
                    else if (inSection && line.Length > 0)
                    {
                        int separator = line.IndexOf('=');
                        if (separator > 0 && string.Equals(line.Substring(0, separator).Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase))
                        {
                            lines[i] = key + "=" + value;
                            write(lines);
                            return;
                        }
                        sectionEnd = i + 1;
                    }
                }

                if (sectionEnd < 0)
                {
                    lines.Add("[" + section + "]");
                    sectionEnd = lines.Count;
                }
                lines.Insert(sectionEnd, key + "=" + value);
                write(lines);
            }
        }

        /// <summary>
        /// The stored text is encrypted for the current user; a missing key gives the default as
        /// it is.
        /// </summary>
        public string GetCryptedValue(string section, string key, string defaultValue)
        {
            string value = GetValue(section, key, null);
            if (value == null)
                return defaultValue;
            if (value.Length == 0)
                return value;
            lock (lockObj)
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), entropy, DataProtectionScope.CurrentUser));
        }

        public void SetCryptedValue(string section, string key, string value)
        {
            lock (lockObj)
                SetValue(section, key, Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), entropy, DataProtectionScope.CurrentUser)));
        }

        /// <summary>
        /// Reads the whole file into "section\nkey" entries; names compare case-insensitively, as
        /// in Windows INI files.
        /// </summary>
        private Dictionary<string, string> read()
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            lock (lockObj)
            {
                if (!File.Exists(filePath))
                    return values;

                string section = string.Empty;
                foreach (string rawLine in File.ReadAllLines(filePath))
                {
                    string line = rawLine.Trim();
                    int separator = line.IndexOf('=');
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        section = line.Substring(1, line.Length - 2).Trim();
                    else if (separator > 0 && !line.StartsWith(";"))
                        values[section + "\n" + line.Substring(0, separator).Trim()] = rawLine.Substring(rawLine.IndexOf('=') + 1);
                }
            }
            return values;
        }

        /// <summary>
        /// Writes a new file and renames it over the old one, so a reader in another process
        /// never sees a half-written file.
        /// </summary>
        private void write(List<string> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            string tempPath = filePath + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllLines(tempPath, lines.ToArray());
            if (File.Exists(filePath))
                File.Replace(tempPath, filePath, null);
            else
                File.Move(tempPath, filePath);
        }
    }
}
