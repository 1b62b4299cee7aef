using System;
using System.Xml.Serialization;

// A comment left on a level (LevelResponse.comments, DefaultGameLevel.comments), listed by CommentsMenu.
[Serializable]
[XmlRoot("Comment")]
public class Comment
{
    [XmlElement("comment", typeof(string))]
    public string comment = string.Empty;

    [XmlElement("createdDate", typeof(long))]
    public long createdDate;

    [XmlElement("owner", typeof(OwnerResponse))]
    public OwnerResponse owner = new OwnerResponse();

    public Comment()
    {
    }
}
