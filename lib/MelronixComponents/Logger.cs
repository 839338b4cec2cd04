using System;
using System.IO;

namespace MelronixComponents
{
    /// <summary>
    /// Appends trace lines into a dated log file, one file a day, in the folder the caller names
    /// (the LoggerPath setting).
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Appends the text with a time stamp to Log_yyyyMMdd.txt in strLoggerFolder, creating the
        /// folder when it is missing. It never throws into its caller.
        /// </summary>
        public static void LogText(string strText, string strLoggerFolder)
        {
            AppendLine(strLoggerFolder, "Log_", strText);
        }

        /// <summary>
        /// Appends the text with a time stamp to strPrefix + yyyyMMdd + ".txt" in strFolder,
        /// creating the folder when it is missing; any failure is swallowed.
        /// </summary>
        internal static void AppendLine(string strFolder, string strPrefix, string strText)
        {
            try
            {
                Directory.CreateDirectory(strFolder);
                File.AppendAllText(Path.Combine(strFolder, strPrefix + DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strText + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
