/*
 * Describes an owner as read from XML: account id, display name, username and profile image.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("OwnerResponse")]
public class OwnerResponse{

    [XmlElement("accountId", typeof(int))]
    public int accountId;

    [XmlElement("display", typeof(string))]
    public string display = string.Empty;

    [XmlElement("username", typeof(string))]
    public string username = string.Empty;

    [XmlElement("profileImage", typeof(string))]
    public string profileImage = string.Empty;

    /// <summary>
    /// Excluded from XML; stays null until code assigns a texture.
    /// </summary>
    [XmlIgnore]
    public Texture2D displayImage;
}
