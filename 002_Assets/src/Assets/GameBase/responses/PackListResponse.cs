/*
 * Holds a list of packs as repeated items elements; items is null until data or code fills it.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("PackListResponse")]
public class PackListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(PackResponse[]))]
    public PackResponse[] items = null;
    
    public PackListResponse() : base()
    {
        
    }
    
    public override void Save(string path)
    {
        Save<PackListResponse>(path);
    }
}
