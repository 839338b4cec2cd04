// Stand-in for the MELRONIX update web service (Service1, the SOAP operation MigrateDB), a server
// that cannot be had here. It answers from its own update folder and settings (appsettings.json):
// "File Generated" when the folder holds files changed after the client's last update date, with
// the FTP site that serves the folder and its user and password; "No Update" otherwise. Files in
// its LogFolder, where the program's Send Logs uploads, do not count.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace MELRONIXService
{
    public static class Program
    {
        private static readonly XNamespace xnSoap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace xnService = "http://tempuri.org/";

        public static void Main(string[] args)
        {
            WebApplication app = WebApplication.CreateBuilder(args).Build();
            IConfiguration cfgSettings = app.Configuration;

            app.MapPost("/Service1.asmx", async (HttpContext ctxCall) =>
            {
                XDocument xdRequest = await XDocument.LoadAsync(ctxCall.Request.Body, LoadOptions.None, ctxCall.RequestAborted);
                DateTime dtLastUpdate = XmlConvert.ToDateTime(
                    xdRequest.Descendants().First(x => x.Name.LocalName == "dtLastUpdateDate").Value, XmlDateTimeSerializationMode.Local);

                string strFolder = cfgSettings["UpdateFolder"];
                // The logs that the program sends (its FTPPath folder) are no update.
                string strLogFolder = Path.Combine(strFolder, cfgSettings["LogFolder"]) + Path.DirectorySeparatorChar;
                DateTime[] dtNewer = Directory.Exists(strFolder)
                    ? Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories).Where(str => !str.StartsWith(strLogFolder))
                        .Select(File.GetLastWriteTime).Where(dt => dt > dtLastUpdate).ToArray()
                    : new DateTime[0];
                string[] strReply =
                {
                    dtNewer.Length > 0 ? "File Generated" : "No Update",
                    cfgSettings["FtpHost"],
                    (dtNewer.Length > 0 ? dtNewer.Max() : dtLastUpdate).ToString("yyyy-MM-dd HH:mm:ss"),
                    cfgSettings["FtpUser"],
                    cfgSettings["FtpPassword"]
                };

                XElement xeResponse = new XElement(xnSoap + "Envelope", new XElement(xnSoap + "Body",
                    new XElement(xnService + "MigrateDBResponse", new XElement(xnService + "MigrateDBResult",
                        strReply.Select(str => new XElement(xnService + "string", str))))));
                return Results.Text(xeResponse.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8");
            });
            app.Run();
        }
    }
}
