/*
 * Represents a coded server message with an action string, built either by a serializer or from a
 * MessageData; the message text goes into a field inherited from the base type.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Valtelor;


[XmlRoot("MessageResponse")]
public class MessageResponse : DefaultGSONResponse
{
    [XmlElement("code", Type = typeof(System.Int32))]
    public int code;

    [XmlElement("action",Type = typeof(System.String))]
    public string action;

    /// <summary>
    /// ids and updateValue carry no XmlElement attribute, but as public fields XmlSerializer still
    /// writes them under their own names.
    /// </summary>
    public string ids = string.Empty;

    public string updateValue = string.Empty;
    public MessageResponse() : base()
    {
    }

    /// <summary>
    /// A null data leaves code at 0 and action null.
    /// </summary>
    public MessageResponse(MessageData data)
    {
        if(data != null)
        {
            code = data.code;
            action = data.action;
            message = data.message;
        }
    }
    
    public string getAction()
    {
        return returnEmptyStringIfNull(action);
    }
    
    public override void Save(string path)
    {
        Save<MessageResponse>(path);
    }
    
    public static new MessageResponse Load(string path)
    {
        return BaseGSONResponse.Load<MessageResponse>(path);
    }
    
    public static explicit operator MessageResponse (MessageData data)
    {
        MessageResponse resp = new MessageResponse(data);
        return resp;
    }
}
