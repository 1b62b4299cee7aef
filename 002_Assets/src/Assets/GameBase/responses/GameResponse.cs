/*
 * A game with its id and its pack list. gameId starts at 0 and packs at null until the XML fills
 * them.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("GameResponse")]
public class GameResponse : DefaultTrackableGSONResponse
{
    [XmlElement("gameId", Type = typeof(System.Int32))]
    public int gameId;
    
    [XmlElement("packs", Type = typeof(PackListResponse))]
    public PackListResponse packs = null;
    
    public GameResponse() : base()
    {
        gameId = 0;
    }
}
