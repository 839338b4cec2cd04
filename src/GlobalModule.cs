/*
 * Loads the application's settings once per instance into public string fields and builds the
 * working paths, connection string and database file path from them. Every other member reads
 * those fields, so a GlobalModule must be constructed before any of its methods are used. Beyond
 * that it creates the working folders, writes a log line when logging is switched on, and builds
 * text reports of a four-packet ping and of the machine's network interfaces.
 */
using System;
using System.Linq;
using System.Text;
using System.Configuration;
using System.IO;
using System.Diagnostics;
using MelronixComponents;
using System.Net;

namespace DalroVia
{
    public class GlobalModule
    {
        #region Properties
        public string strDataBasePath;
        public string strAppDirectory;
        public string strConnectionString;
        public string strBaseDirectory;
        public string strXMLDataPath;
        public string strQuotationPath;
        public string strTemplatePath;
        public string strQuotationDocumentPath;
        public string strXMLTmpPath;
        public string strLoggerPath;
        public string strErrorLoggerPath;
        public string strSplashDuration;
        public string strDBVirtualPath;
        public string strProjectName;
        public string strPneumaticMsg;
        public string strDewPointMsg;
        public string strCheckDBFile;
        public string strEnergySaving;
        public string strAddressBook;
        public string strWordDocFontName;
        public string strWordDocFontSize;
        public string strFTPPath;
        public string strMELRONIXLocalRepository;
        public string strMELRONIXLogo;
        public string strMELRONIXQuotes;
        public string strVersionInfo;
        public string strCopyright1;
        public string strCopyright2;
        #endregion //End of properties

        #region Constructor
        /// <summary>
        /// A failure while reading settings is logged and swallowed, so an instance always results
        /// and any field not reached keeps null. AppSettings.Get gives null for a missing key, and
        /// null joins into string concatenation as empty text.
        /// </summary>
        public GlobalModule()
        {
            try
            {
                strAppDirectory = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                strSplashDuration = ConfigurationManager.AppSettings.Get("SplashDurationInMicroSec");

                //Get Database Connection string
                strConnectionString = ConfigurationManager.AppSettings.Get("DBConnectionString");

                //Get Database Name
                string strDataBaseName = ConfigurationManager.AppSettings.Get("DataBaseName");

                strDBVirtualPath = ConfigurationManager.AppSettings.Get("DBVirtualPath");
                strProjectName = ConfigurationManager.AppSettings.Get("ProjectName");
                strPneumaticMsg = ConfigurationManager.AppSettings.Get("PneumaticMessage");
                strDewPointMsg = ConfigurationManager.AppSettings.Get("DewPoint40FMessage");
                strWordDocFontName = ConfigurationManager.AppSettings.Get("WordDocFontName");
                strWordDocFontSize = ConfigurationManager.AppSettings.Get("WordDocFontSize");
                strFTPPath = ConfigurationManager.AppSettings.Get("FTPPath");
                strMELRONIXLocalRepository = ConfigurationManager.AppSettings.Get("MELRONIXLocalRepository");
                strVersionInfo = ConfigurationManager.AppSettings.Get("MELRONIXVersionInfo");
                strCopyright1 = ConfigurationManager.AppSettings.Get("MELRONIXCopyright1");
                strCopyright2 = ConfigurationManager.AppSettings.Get("MELRONIXCopyright2");

                // When the executable path has a folder named "bin" in any case, these four paths
                // are rooted at the folder above the first one. For example, "C:\Dev\App\bin\Debug"
                // gives "C:\Dev\App\" plus the setting, and "C:\Cabinet\App" is not cut.
                int intBinFolder = (strAppDirectory + "\\").IndexOf("\\bin\\", StringComparison.OrdinalIgnoreCase);
                // Only these four paths are moved above the bin folder; the folder paths set below
                // always hang directly under the executable's own folder.
                if (intBinFolder >= 0)
                {
                    // The Substring keeps the backslash in front of "bin", so the setting should
                    // not begin with one.
                    strAddressBook = strAppDirectory.Substring(0, intBinFolder + 1) + ConfigurationManager.AppSettings.Get("AddressBook");
                    strTemplatePath = strAppDirectory.Substring(0, intBinFolder + 1) + ConfigurationManager.AppSettings.Get("TemplatePath");
                    strEnergySaving = strAppDirectory.Substring(0, intBinFolder + 1) + ConfigurationManager.AppSettings.Get("EnergySaving");
                    strMELRONIXLogo = strAppDirectory.Substring(0, intBinFolder + 1) + ConfigurationManager.AppSettings.Get("MELRONIXLogo");
                }
                else
                {
                    strAddressBook = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("AddressBook");
                    strTemplatePath = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("TemplatePath");
                    strEnergySaving = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("EnergySaving");
                    strMELRONIXLogo = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("MELRONIXLogo");
                }

                strMELRONIXQuotes = ConfigurationManager.AppSettings.Get("Quotes");
                strBaseDirectory = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("FilePath");
                strXMLDataPath = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("DataFilePath");
                strQuotationPath = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("QuotationPath");
                strQuotationDocumentPath = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("QuotationDocPath");
                strXMLTmpPath = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("TmpFilePath");
                strLoggerPath = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("LoggerPath");
                strErrorLoggerPath = strAppDirectory + "\\" + ConfigurationManager.AppSettings.Get("ErrorLogPath");
                // The parts are joined with no separators added, so the DBConnectionString value
                // must end with its own ';' and the path settings must carry their own
                // backslashes. For example, a DataFilePath of "Data\", a DBVirtualPath of "DB\"
                // and a DataBaseName of "x.sdf" give "...\Data\DB\x.sdf".
                strConnectionString = strConnectionString + "Data Source=" + strXMLDataPath + strDBVirtualPath + strDataBaseName;
                // The same full database path as in the connection string, kept without the
                // connection prefix for a direct file check.
                strCheckDBFile = strXMLDataPath + strDBVirtualPath + strDataBaseName;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, strErrorLoggerPath);
            }
        }
        #endregion

        /// <summary>
        /// Each folder is created only when it is missing; Directory.CreateDirectory also creates
        /// any missing parent folders. If one call throws, the folders after it are not created,
        /// and the error logger folder comes last.
        /// </summary>
        public void CheckDirectoryExists()
        {
            if (!Directory.Exists(strBaseDirectory)) Directory.CreateDirectory(strBaseDirectory);
            if (!Directory.Exists(strXMLDataPath)) Directory.CreateDirectory(strXMLDataPath);
            if (!Directory.Exists(strXMLTmpPath)) Directory.CreateDirectory(strXMLTmpPath);
            if (!Directory.Exists(strQuotationPath)) Directory.CreateDirectory(strQuotationPath);
            if (!Directory.Exists(strTemplatePath)) Directory.CreateDirectory(strTemplatePath);
            if (!Directory.Exists(strQuotationDocumentPath)) Directory.CreateDirectory(strQuotationDocumentPath);
            if (!Directory.Exists(strLoggerPath)) Directory.CreateDirectory(strLoggerPath);
            if (!Directory.Exists(strErrorLoggerPath)) Directory.CreateDirectory(strErrorLoggerPath);
        }

        public void SendLogs(string strLogText)
        {
            // Logging happens only when the LogsFlag setting is exactly "Y"; the comparison is
            // ordinal, so "y" or "Yes" turns it off.
            string strTakeLogs = ConfigurationManager.AppSettings.Get("LogsFlag").ToString();

            if (strTakeLogs == "Y")
            {
                Logger.LogText(strLogText, strLoggerPath);
            }
        }

        /// <summary>
        /// IPAddress.Parse accepts only a literal IPv4 or IPv6 address and throws FormatException
        /// for a host name, before any packet is sent.
        /// </summary>
        public string Ping(string strIpAddress)
        {
            using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
            {
                System.Net.NetworkInformation.PingOptions options = null;
                StringBuilder sb = null;
                System.Net.NetworkInformation.PingReply reply = null;
                IPAddress ip = null;

                // Four echo requests, each with a one-second timeout and a 32-byte payload of
                // zeros.
                int iterations = 4;
                int timeout = 1000;
                int buffer = 32;
                byte[] data = new byte[buffer];

                // sent always ends at 4, and received plus lost always adds up to sent.
                int sent = 0, received = 0, lost = 0;
                long minRTT = 0, maxRTT = 0;

                string ipaddress = strIpAddress;

                options = new System.Net.NetworkInformation.PingOptions();

                ip = IPAddress.Parse(ipaddress);
                sb = new StringBuilder();

                sb.AppendLine(string.Format("Pinging {0} with {1} bytes of data:", ip, buffer));
                sb.AppendLine();

                for (int i = 0; i < iterations; i++)
                {
                    sent++;
                    reply = p.Send(ip, timeout, data, options);

                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        // An IPv6 reply has no options, so its TTL is left blank.
                        sb.AppendLine(string.Format("Reply from {0}: bytes={1} time={2}ms TTL={3}", ip, buffer, reply.RoundtripTime, reply.Options?.Ttl));

                        // The first successful reply sets both minimum and maximum. Later replies
                        // move only one bound, which is enough, because a value below the minimum
                        // can't also be above the maximum. For example, times of 12, 8 and 15 ms
                        // give a minimum of 8 and a maximum of 15. If no reply succeeds, both stay
                        // 0.
                        if (received == 0)
                        {
                            minRTT = reply.RoundtripTime;
                            maxRTT = minRTT;
                        }
                        else if (reply.RoundtripTime < minRTT)
                        {
                            minRTT = reply.RoundtripTime;
                        }
                        else if (reply.RoundtripTime > maxRTT)
                        {
                            maxRTT = reply.RoundtripTime;
                        }

                        received++;
                    }
                    else
                    {
                        // Any status other than Success, such as a timeout, prints its enum name
                        // and counts as lost.
                        sb.AppendLine(reply.Status.ToString());
                        lost++;
                    }
                }

                sb.AppendLine();
                sb.AppendLine(string.Format("Ping statistics for {0}:", ip));
                sb.AppendLine(string.Format("\tPackets: Sent = {0}, Received = {1}, Lost = {2}", sent, received, lost));
                sb.AppendLine("Approximate round trip times in milli-seconds:");
                sb.AppendLine(string.Format("\tMinimum = {0}ms, Maximum = {1}ms", minRTT, maxRTT));

                return sb.ToString();
            }
        }

        /// <summary>
        /// Lists each interface that GetAllNetworkInterfaces returns, numbered from 1, with every
        /// line ending in CRLF. PhysicalAddress prints as hex digits with no separators, and Speed
        /// is in bits per second.
        /// </summary>
        public string GetNetWorkConfiguration()
        {
            System.Net.NetworkInformation.NetworkInterface[] niArr = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

            StringBuilder sb = new StringBuilder();
            sb.Append("/****Network Configuration***/\r\n");
            sb.Append("Total Connections: " + niArr.Length + "\r\n");

            for (int i = 0; i < niArr.Length; i++)
            {
                sb.Append("Connection " + (i + 1).ToString() + " Status\r\n");
                sb.Append("Name: " + niArr[i].Name + "\r\n");
                sb.Append("PhysicalAddress: " + Convert.ToString(niArr[i].GetPhysicalAddress()) + "\r\n");
                sb.Append("IPv4Statistics: " + Convert.ToString(niArr[i].GetIPv4Statistics()) + "\r\n");
                sb.Append("IPProperties: " + Convert.ToString(niArr[i].GetIPProperties()) + "\r\n");
                sb.Append("OperationalStatus: " + niArr[i].OperationalStatus + "\r\n");
                sb.Append("Speed: " + niArr[i].Speed + "\r\n");
                sb.Append("NetworkInterfaceType: " + niArr[i].NetworkInterfaceType + "\r\n");
                sb.Append("IsReceiveOnly: " + niArr[i].IsReceiveOnly.ToString() + "\r\n");
                sb.Append("Description: " + niArr[i].Description + "\r\n");
                sb.Append("SupportsMulticast: " + Convert.ToString(niArr[i].SupportsMulticast) + "\r\n");
                sb.Append("\r\n");
            }

            sb.Append("/****Network Configuration Ends***/\r\n");

            return sb.ToString();
        }
    }
}
