/*
 * One ticket entry: its id, account, object, type, action type and count. It is read from XML, or
 * copied field by field from a TicketData.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("TicketResponse")]
public class TicketResponse : DefaultGSONResponse
{
    [XmlElement("id", Type = typeof(System.Int32))]
    public int id;
    
    [XmlElement("accountId", Type = typeof(System.Int32))]
    public int accountId;
    
    [XmlElement("objectId", Type = typeof(System.Int32))]
    public int objectId;
    
    [XmlElement("type", Type = typeof(System.String))]
    public string type;
    
    [XmlElement("actionType", Type = typeof(System.String))]
    public string actionType;
    
    [XmlElement("count", Type = typeof(System.Int64))]
    public long count;
    
    public TicketResponse() : base()
    {
        
    }
    
    public TicketResponse(TicketData data)
    {
        id = data.id;
        accountId = data.accountId;
        objectId = data.objectId;
        type = data.type;
        actionType = data.actionType;
        count = data.count;
    }

    /// <summary>
    /// LevelObjectResponse converts each stored ticket with this cast. The constructor reads data's
    /// fields directly, so data must not be null.
    /// </summary>
    public static explicit operator TicketResponse(TicketData data)
    {
        TicketResponse resp = new TicketResponse(data);
        return resp;
    }
}
