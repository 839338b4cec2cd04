/*
 * Checks the two logging helpers against throwaway folders in the temp directory.
 * ErrorLogger.LogError must create a missing folder and write one file that names both the
 * exception type and its message, and it must not throw when given no folder. Logger.LogText must
 * append each call as its own line in a single file.
 */
using System;
using System.IO;
using MelronixComponents;
using Xunit;

namespace DalroVia.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void LogErrorWritesTheExceptionIntoAMissingFolder()
        {
            // A fresh GUID folder keeps runs apart; its ErrorLogs child does not exist yet, so the
            // call has to create it.
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "ErrorLogs");

            ErrorLogger.LogError(new InvalidOperationException("disk full"), strFolder);

            string strLog = File.ReadAllText(Assert.Single(Directory.GetFiles(strFolder)));
            Assert.Contains("InvalidOperationException", strLog);
            Assert.Contains("disk full", strLog);
        }

        [Fact]
        public void LogErrorWithoutAFolderDoesNotThrow()
        {
            ErrorLogger.LogError(new Exception("no folder yet"), null);
        }

        [Fact]
        public void LogTextAppendsEachLine()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            Logger.LogText("first", strFolder);
            Logger.LogText("second", strFolder);

            string[] strLines = File.ReadAllLines(Assert.Single(Directory.GetFiles(strFolder)));
            Assert.Equal(2, strLines.Length);
            Assert.EndsWith("first", strLines[0]);
            Assert.EndsWith("second", strLines[1]);
        }
    }
}
