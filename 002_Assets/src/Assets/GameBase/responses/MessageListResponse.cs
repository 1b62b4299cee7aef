/*
 * Holds a list of messages; XmlElement on the array writes each message as a repeated items
 * element, with no wrapper.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("MessageListResponse")]
public class MessageListResponse : DefaultListGSONResponse
{
    [XmlElement("items", Type = typeof(MessageResponse[]))]
    public MessageResponse[] items;
    
    public MessageListResponse() : base()
    {
        
    }
    
    public override void Save(string path)
    {
        Save<MessageListResponse>(path);
    }
}
