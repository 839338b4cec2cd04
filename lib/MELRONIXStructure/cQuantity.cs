namespace MELRONIXStructure
{
    /// <summary>
    /// An item quantity of a quotation; the quotation window keeps a list of them.
    /// </summary>
    public class cQuantity
    {
    }
}
