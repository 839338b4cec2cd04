using System;

namespace MelronixComponents
{
    /// <summary>
    /// Writes caught exceptions into a dated log file, one file a day, in the folder the caller
    /// names (the ErrorLogPath setting).
    /// </summary>
    public static class ErrorLogger
    {
        /// <summary>
        /// Appends the exception to ErrorLog_yyyyMMdd.txt in strErrorLogFolder, creating the folder
        /// when it is missing. It is called from catch blocks, so it never throws.
        /// </summary>
        public static void LogError(Exception ex, string strErrorLogFolder)
        {
            Logger.AppendLine(strErrorLogFolder, "ErrorLog_", Convert.ToString(ex));
        }
    }
}
