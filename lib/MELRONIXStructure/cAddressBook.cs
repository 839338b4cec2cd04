/*
 * Holds one address-book record as nine settable strings, filled once by the constructor in
 * parameter order; nothing checks or trims the values, so null or empty text is kept as given.
 */
namespace MELRONIXStructure
{
    /// <summary>
    /// One address-book record; its members carry the names of the Rec columns in AddressBook.xml.
    /// </summary>
    public class cAddressBook
    {
        public string CustNo { get; set; }
        public string CustTitle { get; set; }
        public string CustName { get; set; }
        public string Salutation { get; set; }
        public string Company { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZIP { get; set; }

        /// <summary>
        /// Each parameter has the same name as its property, so every assignment needs "this." to
        /// reach the property; without it the parameter would be assigned to itself and the
        /// property would stay null.
        /// </summary>
        public cAddressBook(string CustNo, string CustTitle, string CustName, string Salutation, string Company, string StreetAddress, string City, string State, string ZIP)
        {
            this.CustNo = CustNo;
            this.CustTitle = CustTitle;
            this.CustName = CustName;
            this.Salutation = Salutation;
            this.Company = Company;
            this.StreetAddress = StreetAddress;
            this.City = City;
            this.State = State;
            this.ZIP = ZIP;
        }
    }
}
