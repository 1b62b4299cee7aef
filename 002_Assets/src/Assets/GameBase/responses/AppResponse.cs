/*
 * Bundles a profile, missions and messages in one answer, and InitWin.ScoreUpdated hands it to
 * AppDataHelper; each part stays null when its XML element is absent.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("AppResponse")]
public class AppResponse : DefaultGSONResponse
{
    [XmlElement("profile", Type = typeof(ProfileResponse))]
    public ProfileResponse profile = null;

    [XmlElement("missions", Type = typeof(MissionListResponse))]
    public MissionListResponse missions = null;

    [XmlElement("messages", Type = typeof(MessageListResponse))]
    public MessageListResponse messages = null;

    public AppResponse() : base()
    {
        
    }
}
