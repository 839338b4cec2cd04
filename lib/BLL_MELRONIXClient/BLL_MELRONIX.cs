using System;
using System.Data;
using System.IO;

namespace BLL_MELRONIXClient
{
    /// <summary>
    /// The business layer: the program's XML files and the product database.
    /// </summary>
    public class BLL_MELRONIX
    {
        /// <summary>
        /// The folder of the business layer's trace log (the LoggerPath setting).
        /// </summary>
        private string strLoggerPath;

        public BLL_MELRONIX(string strLoggerPath)
        {
            this.strLoggerPath = strLoggerPath;
        }

        #region XML

        /// <summary>
        /// Loads an XML file into a DataSet with the schema inferred from the file (string
        /// columns). A missing file gives an empty DataSet.
        /// </summary>
        public DataSet GetDataSetFromXML(string strXmlFilePath)
        {
            DataSet dsXml = new DataSet();
            if (File.Exists(strXmlFilePath))
            {
                dsXml.ReadXml(strXmlFilePath);
            }
            return dsXml;
        }

        #endregion
    }
}
