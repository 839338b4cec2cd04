using System;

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
    }
}
