using System;
using System.IO;

namespace SOLLAVEX.CRM
{
    /// <summary>
    /// Appends one time-stamped line per call to a log file under the given special folder, in
    /// its "BRIVOLIA CRM Integration" sub-folder. A failure to write is thrown to the caller.
    /// </summary>
    public static class LogHelper
    {
        private static object lockObj = new object();

        public static void Log(Environment.SpecialFolder folder, string fileName, string text)
        {
            string folderPath = Path.Combine(Environment.GetFolderPath(folder), "BRIVOLIA CRM Integration");
            lock (lockObj)
            {
                Directory.CreateDirectory(folderPath);
                File.AppendAllText(Path.Combine(folderPath, fileName),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }
    }
}
