namespace MELRONIXStructure
{
    /// <summary>
    /// One item of an optional-equipment list box. Items are compared by reference, so Equals is
    /// not overridden.
    /// </summary>
    public class cOptEquipment
    {
        public int OEId { get; set; }
        public string OptEqupName { get; set; }
        /// <summary>The raw price text: a number or "Con. Fac.".</summary>
        public string Price { get; set; }
        /// <summary>The option type id as text.</summary>
        public string EquipType { get; set; }
        /// <summary>The price as it is shown.</summary>
        public string EquipPrice { get; set; }
        /// <summary>"Y" for a standard, preselected option.</summary>
        public string IsStandard { get; set; }

        public cOptEquipment(int OEId, string OptEqupName, string Price, string EquipType, string EquipPrice, string IsStandard)
        {
            this.OEId = OEId;
            this.OptEqupName = OptEqupName;
            this.Price = Price;
            this.EquipType = EquipType;
            this.EquipPrice = EquipPrice;
            this.IsStandard = IsStandard;
        }
    }
}
