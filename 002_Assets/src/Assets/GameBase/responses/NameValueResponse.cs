/*
 * Pairs a name with a string value that can be loaded from and saved to a path through the base
 * helpers. It converts to NameValueData by passing the whole response to NameValueData's
 * constructor.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRoot("NameValueResponse")]
public class NameValueResponse : DefaultGSONResponse
{
    [XmlElement("name", Type = typeof(System.String))]
    public string name;
    
    [XmlElement("valueString", Type = typeof(System.String))]
    public string valueString;
    
    public NameValueResponse() : base()
    {
        
    }
    
    public string getName()
    {
        return returnEmptyStringIfNull(name);
    }
    public string getValueString()
    {
        return returnEmptyStringIfNull(valueString);
    }

    public override void Save(string path)
    {
        Save<NameValueResponse>(path);
    }

    /// <summary>
    /// new hides the inherited static Load, so a call on this type returns a NameValueResponse
    /// without a cast.
    /// </summary>
    public static new NameValueResponse Load(string path)
    {
        return BaseGSONResponse.Load<NameValueResponse>(path);
    }

    public static explicit operator NameValueData (NameValueResponse obj)
    {
        NameValueData resp = new NameValueData(obj);
        return resp;
    }
}
