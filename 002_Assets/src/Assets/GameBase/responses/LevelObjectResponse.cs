/*
 * Describes one object placed in a level: its id, its name-value settings, its scores and its
 * tickets. It is read from XML, or built from a DefaultGameLevelObject by the constructor or the
 * explicit cast. The build turns the object's parallel key and value lists into NameValueResponse
 * pairs and converts each score and ticket with its own cast.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("LevelObjectResponse")]
public class LevelObjectResponse : DefaultTrackableGSONResponse
{
    [XmlElement("gameObjectId", Type = typeof(System.Int32))]
    public int gameObjectId;
    
    [XmlElement("items", Type = typeof(NameValueResponse[]))]
    public NameValueResponse[] items = new NameValueResponse[0];
    
    [XmlElement("tickets", Type = typeof(TicketListResponse))]
    public TicketListResponse tickets = null;
    
    [XmlElement("allocateTickets", typeof(bool))]
    public bool allocateTickets;
    
    public LevelObjectResponse() : base()
    {
        gameObjectId = 0;
    }
    
    public LevelObjectResponse(DefaultGameLevelObject levelObject)
    {
        gameObjectId = levelObject.GameObjectId;
        allocateTickets = levelObject.allocateTickets;

        List<NameValueResponse> itemList = new List<NameValueResponse>();
        // keys drives the loop, so values must be at least as long: a shorter values list throws
        // out of range, and any extra values are dropped. For example, keys [a, b] with values [1,
        // 2] give the pairs a=1 and b=2.
        for (int i = 0; i < levelObject.keys.Count; i++)
        {
            NameValueResponse item = new NameValueResponse();
            item.name = levelObject.keys[i];
            item.valueString = levelObject.values[i];
            itemList.Add(item);
        }
        items = itemList.ToArray();

        List<ScoreResponse> lrScores = new List<ScoreResponse>();
        foreach (ScoreData s in levelObject.scores)
        {
            lrScores.Add((ScoreResponse)s);
        }
        // scores is inherited; its count is set to the array length so that the list header
        // matches its items, as with tickets below.
        scores = new ScoreListResponse();
        scores.items = lrScores.ToArray();
        scores.count = lrScores.Count;

        List<TicketResponse> tr = new List<TicketResponse>();
        foreach (TicketData t in levelObject.tickets)
        {
            tr.Add((TicketResponse)t);
        }
        tickets = new TicketListResponse();
        tickets.items = tr.ToArray();
        tickets.count = tr.Count;
    }

    public static explicit operator LevelObjectResponse(DefaultGameLevelObject levelObject)
    {
        LevelObjectResponse resp = new LevelObjectResponse(levelObject);
        return resp;
    }
}
