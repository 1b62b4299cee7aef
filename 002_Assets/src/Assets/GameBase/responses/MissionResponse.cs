/*
 * Describes a mission with its cost, rewards, nested game list, rules and media assets. A
 * serializer fills it through the element names below, and Save writes it back to a path with
 * MissionResponse as the concrete type.
 */
using Valtelor;
using System;
using System.Xml.Serialization;

[XmlRoot("MissionResponse")]
public class MissionResponse : DefaultTrackableGSONResponse
{
    [XmlElement("title",Type=typeof(System.String))]
    public string title;
    
    [XmlElement("description",Type=typeof(System.String))]
	public string description;
	
	[XmlElement("missionId",Type=typeof(System.Int32))]
	public int missionId;

	[XmlElement("costToPlay", Type = typeof(System.Int32))]
	public int costToPlay;
	
	/// <summary>
	/// XmlArray, unlike XmlElement on the other lists, nests all rewards inside one rewards
	/// element, with each child named after the item type.
	/// </summary>
	[XmlArray("rewards")]
	public RewardResponse[] rewards;
	
	[XmlElement("games", Type = typeof(GameListResponse))]
	public GameListResponse games;
	
    /// <summary>
    /// highestAppVersion starts null, so it is read through getHighestAppVersion, which passes it
    /// through returnEmptyStringIfNull.
    /// </summary>
    [XmlElement("highestAppVersion", Type = typeof(System.String))]
    public string highestAppVersion = null;
	
    [XmlElement("icon", Type = typeof(AssetShortResponse))]
    public AssetShortResponse icon = null;

    [XmlElement("image", Type = typeof(AssetShortResponse))]
    public AssetShortResponse image = null;
	
    [XmlElement("sequenceType", Type = typeof(System.String))]
    public string sequenceType;
	
    [XmlElement("updatedDate", Type = typeof(System.Int64))]
    public long updatedDate;
    
    [XmlElement("startDate", Type = typeof(System.Int64))]
    public long startDate;
    
    [XmlElement("endDate", Type = typeof(System.Int64))]
    public long endDate;

    [XmlElement("rules", Type = typeof(RuleListResponse))]
    public RuleListResponse rules = null;

    /// <summary>
    /// inviteStatus and authorOverride start empty and keep that value unless the data or code sets
    /// them, while title and description start null.
    /// </summary>
    [XmlElement("inviteStatus", Type = typeof(System.String))]
    public string inviteStatus = string.Empty;

    [XmlElement("authorOverride", Type = typeof(System.String))]
    public string authorOverride = string.Empty;
	
    public MissionResponse() : base()
    {
        missionId = 0;
    }
    public string getHighestAppVersion()
    {
        return returnEmptyStringIfNull(highestAppVersion);
    }

    public override void Save(string path)
    {
        Save<MissionResponse>(path);
    }
}
