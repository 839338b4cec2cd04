/*
 * Runs the synchronizer's FTP calls against a real FTP server on the loopback interface.
 * FtpSiteFixture is shared by all tests of the class through IClassFixture. It finds a free port,
 * starts pyftpdlib under python3 to serve a temp folder for one writable user, and waits until the
 * port accepts connections; Dispose stops the server and deletes the folder. Tests place remote
 * files straight into that folder with chosen modification times. They then check DownLoadFile's
 * list of newer files, the overwrite and failure behaviour of DownloadFiles, and the upload and
 * wrong-password failure of SendLogs. Since the site is shared, each test uses its own subfolder
 * or file names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BLL_MELRONIXClient;
using Xunit;

namespace DalroVia.Tests
{
    /// <summary>
    /// An FTP site on 127.0.0.1: Debian's pyftpdlib (python3-pyftpdlib, installed by .ci/run)
    /// serving a temporary folder that the tests fill.
    /// </summary>
    public class FtpSiteFixture : IDisposable
    {
        /// <summary>
        /// Passed to pyftpdlib's -u and -P options and used for login by every test.
        /// </summary>
        public const string strUser = "melronix", strPass = "secret";
        public string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        public string strHost;
        private Process prcServer;

        public FtpSiteFixture()
        {
            Directory.CreateDirectory(strFolder);
            // Binding to port 0 lets the system choose a free port. The listener is stopped at
            // once so that the server can bind that port itself.
            TcpListener tlFree = new TcpListener(IPAddress.Loopback, 0);
            tlFree.Start();
            int intPort = ((IPEndPoint)tlFree.LocalEndpoint).Port;
            tlFree.Stop();
            strHost = "ftp://127.0.0.1:" + intPort + "/";
            prcServer = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + intPort + " -w -u " + strUser + " -P " + strPass + " -d \"" + strFolder + "\"")
                { RedirectStandardError = true, RedirectStandardOutput = true });
            // Standard output and error are redirected and read asynchronously, so the server's
            // output is drained and a full pipe cannot stall it.
            prcServer.BeginErrorReadLine();
            prcServer.BeginOutputReadLine();
            // Polls by connecting: up to 100 retries 100 ms apart, about ten seconds. The when
            // filter lets the SocketException escape once the tries run out or the server has
            // exited, which fails the fixture instead of waiting on.
            for (int intTry = 0; ; intTry++)
            {
                try
                {
                    new TcpClient("127.0.0.1", intPort).Dispose();
                    return;
                }
                catch (SocketException) when (intTry < 100 && !prcServer.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // Kill, then WaitForExit, so the server is gone before the folder it serves is deleted
            // recursively.
            prcServer.Kill();
            prcServer.WaitForExit();
            Directory.Delete(strFolder, true);
        }
    }

    public class SynchronizerTests : IClassFixture<FtpSiteFixture>
    {
        private FtpSiteFixture ftpSite;
        /// <summary>
        /// A new local folder per test, because the test class is constructed for each test while
        /// the fixture is shared.
        /// </summary>
        private string strLocal = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SynchronizerTests(FtpSiteFixture ftpSite)
        {
            this.ftpSite = ftpSite;
            Directory.CreateDirectory(strLocal);
        }

        private string RemoteFile(string strPath, string strText, DateTime dtModified)
        {
            string strFile = Path.Combine(ftpSite.strFolder, strPath);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, strText);
            // Sets the file's time on disk, which the FTP server reports and which the newer-than
            // checks depend on.
            File.SetLastWriteTime(strFile, dtModified);
            return strFile;
        }

        [Fact]
        public void DownLoadFileListsExactlyTheFilesNewerThanTheDate()
        {
            DateTime dtLastUpdate = new DateTime(2024, 5, 1, 12, 0, 0);
            // Only two files are newer than the cutoff: the database five seconds after it, and
            // the image three days after it in the nested Sub folder. The image five seconds
            // before and the text file two years before must be left out.
            RemoteFile("List/DB/MELRONIX.mdb", "new", dtLastUpdate.AddSeconds(5));
            RemoteFile("List/Document/old image.jpg", "old", dtLastUpdate.AddSeconds(-5));
            RemoteFile("List/Document/Sub/new image.jpg", "new", dtLastUpdate.AddDays(3));
            RemoteFile("List/readme.txt", "old", dtLastUpdate.AddYears(-2));
            string strHost = ftpSite.strHost + "List/";

            List<string> lstFiles = new DBSynchronizer("", strLocal, "").DownLoadFile(strHost, "", strLocal,
                FtpSiteFixture.strUser, FtpSiteFixture.strPass, dtLastUpdate);

            // Sorted ordinally so the assertion does not depend on listing order. Entries are full
            // URLs under the List/ host, with their spaces kept.
            lstFiles.Sort(StringComparer.Ordinal);
            Assert.Equal(new[] { strHost + "DB/MELRONIX.mdb", strHost + "Document/Sub/new image.jpg" }, lstFiles);
        }

        [Fact]
        public void DownloadFilesFetchesAFileAndOverwritesTheOldCopy()
        {
            RemoteFile("Get/DB/MELRONIX.mdb", "the new database", DateTime.Now);
            string strLocalFile = Path.Combine(strLocal, "MELRONIX.mdb");
            // The old local copy is longer than the new content, so a partial overwrite would
            // leave trailing text and fail the equality.
            File.WriteAllText(strLocalFile, "an older and longer copy of the database");

            new FTPHelper().DownloadFiles(strLocalFile, ftpSite.strHost + "Get/DB/MELRONIX.mdb", ftpSite.strHost,
                FtpSiteFixture.strUser, FtpSiteFixture.strPass);

            Assert.Equal("the new database", File.ReadAllText(strLocalFile));
        }

        [Fact]
        public void DownloadFilesOfAMissingFileThrowsAndKeepsTheOldCopy()
        {
            string strLocalFile = Path.Combine(strLocal, "MELRONIX.mdb");
            File.WriteAllText(strLocalFile, "old");

            // A missing remote file must raise WebException, and the local file must still hold
            // its old content afterwards.
            Assert.Throws<WebException>(() => new FTPHelper().DownloadFiles(strLocalFile, ftpSite.strHost + "Get/missing.mdb",
                ftpSite.strHost, FtpSiteFixture.strUser, FtpSiteFixture.strPass));
            Assert.Equal("old", File.ReadAllText(strLocalFile));
        }

        [Fact]
        public void SendLogsUploadsTheFile()
        {
            Directory.CreateDirectory(Path.Combine(ftpSite.strFolder, "Logs"));
            string strLog = Path.Combine(strLocal, "Log_20240501.txt");
            File.WriteAllText(strLog, "Service Successfull");

            // Path.Combine on the URL text simply appends Logs/ after strHost's trailing slash.
            // The remote name gains a leading underscore.
            new FTPHelper().SendLogs(strLog, Path.Combine(ftpSite.strHost, "Logs/") + "_Log_20240501.txt",
                FtpSiteFixture.strUser, FtpSiteFixture.strPass);

            Assert.Equal("Service Successfull", File.ReadAllText(Path.Combine(ftpSite.strFolder, "Logs", "_Log_20240501.txt")));
        }

        [Fact]
        public void SendLogsWithAWrongPasswordThrows()
        {
            string strLog = Path.Combine(strLocal, "Log.txt");
            File.WriteAllText(strLog, "text");

            Assert.Throws<WebException>(() => new FTPHelper().SendLogs(strLog, ftpSite.strHost + "Log.txt", FtpSiteFixture.strUser, "wrong"));
        }
    }
}
