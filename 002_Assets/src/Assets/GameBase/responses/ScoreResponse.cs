/*
 * One score of a level: its id, game type, status, points, time taken and tickets earned. It is
 * read from XML, or copied field by field from a ScoreData.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("ScoreResponse")]
public class ScoreResponse : DefaultGSONResponse
{
    [XmlElement("scoreId", Type = typeof(System.Int32))]
    public int scoreId;
    
    [XmlElement("gameType", Type = typeof(System.String))]
    public string gameType;
    
    [XmlElement("status", Type = typeof(System.String))]
    public string status;
    
    [XmlElement("points", Type = typeof(System.Int32))]
    public int points;
    
    [XmlElement("timeTaken", Type = typeof(System.Int32))]
    public int timeTaken;
    
    [XmlElement("ticketsEarned", Type = typeof(System.Int32))]
    public int ticketsEarned;
    
    public ScoreResponse() : base()
    {
        
    }
    
    public ScoreResponse(ScoreData data)
    {
        scoreId = data.scoreId;
        gameType = data.gameType;
        status = data.status;
        points = data.points;
        timeTaken = data.timeTaken;
        ticketsEarned = data.ticketsEarned;
    }

    /// <summary>
    /// LevelObjectResponse converts each stored score with this cast. The cast only forwards to the
    /// constructor, which reads data's fields directly, so data must not be null.
    /// </summary>
    public static explicit operator ScoreResponse(ScoreData data)
    {
        ScoreResponse resp = new ScoreResponse(data);
        return resp;
    }
}
