/*
 * Holds a mission list; items starts null, so it stays null rather than empty when no items are
 * supplied.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("MissionListResponse")]
public class MissionListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(MissionResponse[]))]
    public MissionResponse[] items = null;
    
    public MissionListResponse() : base()
    {
        
    }

    public override void Save(string path)
    {
        Save<MissionListResponse>(path);
    }
}
