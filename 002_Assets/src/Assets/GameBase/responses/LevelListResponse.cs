/*
 * A list of levels read from the items element; items stays null when that element is absent.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("LevelListResponse")]
public class LevelListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(LevelResponse[]))]
    public LevelResponse[] items = null;
    
    public LevelListResponse() : base()
    {
        
    }
}
