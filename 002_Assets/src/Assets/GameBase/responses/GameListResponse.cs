/*
 * A list of games read from the items element; items stays null when that element is absent.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("GameListResponse")]
public class GameListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(GameResponse[]))]
    public GameResponse[] items = null;
    
    public GameListResponse() : base()
    {
        
    }
}
