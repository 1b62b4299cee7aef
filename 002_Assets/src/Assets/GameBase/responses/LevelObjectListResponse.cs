/*
 * A list of level objects read from the items element; items stays null when that element is
 * absent.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("LevelObjectListResponse")]
public class LevelObjectListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(LevelObjectResponse[]))]
    public LevelObjectResponse[] items = null;
    
    public LevelObjectListResponse() : base()
    {
        
    }
}
