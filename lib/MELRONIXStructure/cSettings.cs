/*
 * Holds the settings record as eight settable strings, filled once by the constructor in parameter
 * order; nothing checks the values, so null or empty text is kept as given.
 */
namespace MELRONIXStructure
{
    /// <summary>
    /// The settings record; its members carry the names of the columns in Settings.xml.
    /// </summary>
    public class cSettings
    {
        public string LogoPath { get; set; }
        public string Signature { get; set; }
        public string RetAddName { get; set; }
        public string RetAddTitle { get; set; }
        public string RetAddCorporateAddress { get; set; }
        public string RetAddLocalAddress { get; set; }
        public string Config { get; set; }
        public string Terms { get; set; }

        /// <summary>
        /// Each parameter has the same name as its property, so every assignment needs "this." to
        /// reach the property; without it the parameter would be assigned to itself and the
        /// property would stay null.
        /// </summary>
        public cSettings(string LogoPath, string Signature, string RetAddName, string RetAddTitle, string RetAddCorporateAddress, string RetAddLocalAddress, string Config, string Terms)
        {
            this.LogoPath = LogoPath;
            this.Signature = Signature;
            this.RetAddName = RetAddName;
            this.RetAddTitle = RetAddTitle;
            this.RetAddCorporateAddress = RetAddCorporateAddress;
            this.RetAddLocalAddress = RetAddLocalAddress;
            this.Config = Config;
            this.Terms = Terms;
        }
    }
}
