/*
 * Holds purchase items nested inside one items element; items stays null until data or code
 * supplies it.
 */
using System.Xml.Serialization;

[XmlRoot("PurchaseItemListResponse")]
public class PurchaseItemListResponse : DefaultListGSONResponse
{
    [XmlArray("items")]
    public PurchaseItemResponse[] items = null;
    
    public PurchaseItemListResponse() : base()
    {
        
    }
    
    public override void Save(string path)
    {
        Save<PurchaseItemListResponse>(path);
    }
}
