/*
 * Holds offers inside one items element, each offer nested as a child named after its type.
 */
using System.Xml.Serialization;

[XmlRoot("OfferListResponse")]
public class OfferListResponse : DefaultListGSONResponse
{
    [XmlArray("items")]
    public OfferResponse[] items;

    public OfferListResponse() : base()
    {

    }

    public override void Save(string path)
    {
        Save<OfferListResponse>(path);
    }
}
