/*
 * Names a tutorial; the explicit cast in Tutorial looks this name up among the app's tutorials.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("TutorialResponse")]
public class TutorialResponse : DefaultGSONResponse
{
    [XmlElement("name", Type = typeof(System.String))]
    public string name;
    
    public TutorialResponse() : base()
    {
        
    }
}
