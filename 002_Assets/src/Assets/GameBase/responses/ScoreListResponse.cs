/*
 * A list of scores read from the items element; items stays null when that element is absent.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("ScoreListResponse")]
public class ScoreListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(ScoreResponse[]))]
    public ScoreResponse[] items = null;
    
    public ScoreListResponse() : base()
    {
        
    }
}
