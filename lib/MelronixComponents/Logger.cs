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
            try
            {
                Directory.CreateDirectory(strLoggerFolder);
                File.AppendAllText(Path.Combine(strLoggerFolder, "Log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strText + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }
    }
}
