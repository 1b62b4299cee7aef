/*
 * A list of tickets read from the items element; items stays null when that element is absent.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("TicketListResponse")]
public class TicketListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(TicketResponse[]))]
    public TicketResponse[] items = null;
    
    public TicketListResponse() : base()
    {
        
    }
}
