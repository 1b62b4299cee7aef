/*
 * Describes a content pack with its levels, tickets, cost and media, either read from data through
 * the XML element names or built from an in-game DefaultGamePack. The pack constructor turns every
 * ticket and level into list responses. Each level goes through LevelResponse's explicit cast, and
 * so through its full copying constructor. Pack type is held as an enum field, with a string
 * property that parses and prints it.
 */
using Valtelor;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("PackResponse")]
public class PackResponse : DefaultTrackableGSONResponse
{
    [XmlElement("packId", Type = typeof(System.Int32))]
    public int packId;
    
    [XmlElement("gameType", Type = typeof(System.String))]
    public string gameType;
    
    [XmlElement("name", Type = typeof(System.String))]
    public string name;
    
    [XmlElement("description", Type = typeof(System.String))]
    public string description;
    
    [XmlElement("active", Type = typeof(System.Boolean))]
    public bool active;
    
    [XmlElement("icon", Type = typeof(AssetShortResponse))]
    public AssetShortResponse icon = null;

    [XmlElement("background", Type = typeof(AssetShortResponse))]
    public AssetShortResponse background = null;
    
    [XmlElement("levels", Type = typeof(LevelListResponse))]
    public LevelListResponse levels = null;
    
    [XmlElement("tickets", Type = typeof(TicketListResponse))]
    public TicketListResponse tickets = null;
    
    [XmlElement("highestAppVersion", Type = typeof(System.String))]
    public string highestAppVersion;

    /// <summary>
    /// The element is named cost, but it fills costToRedeem.
    /// </summary>
    [XmlElement("cost", Type = typeof(System.Int64))]
    public long costToRedeem;

    [XmlElement("downloaded", Type = typeof(System.Boolean))]
    public bool downloaded;

    [XmlElement("completed", Type = typeof(System.Boolean))]
    public bool completed;

    /// <summary>
    /// This public auto-property has no attribute, yet XmlSerializer still writes it under the name
    /// sequenceType.
    /// </summary>
    public string sequenceType { get; set; }
    
    [XmlElement("updatedDate", Type = typeof(System.Int64))]
    public long updatedDate;
    
    [XmlElement("startDate", Type = typeof(System.Int64))]
    public long startDate;
    
    [XmlElement("endDate", Type = typeof(System.Int64))]
    public long endDate;

    /// <summary>
    /// PackType and packType are both public and not ignored, so XmlSerializer writes the enum
    /// field and its string form as two separate elements.
    /// </summary>
    public PackType PackType;

    [XmlElement("authorOverride", Type = typeof(System.String))]
    public string authorOverride = string.Empty;

    public PackResponse() : base()
    {
        packId = 0;
        gameType = MenuManager.Instance.AppSettings.GameType;
    }

    /// <summary>
    /// Copies id, title, description, the completed and downloaded flags and the cost. icon,
    /// background, dates, highestAppVersion and sequenceType keep their defaults. pack.tickets and
    /// pack.Levels are enumerated, so both must be non-null.
    /// </summary>
    public PackResponse(DefaultGamePack pack) 
    {
        packId = pack.packId;
        gameType = MenuManager.Instance.AppSettings.GameType;
        name = pack.title;
        description = pack.description;
        completed = pack.completed;
        downloaded = pack.downloaded;
        costToRedeem = pack.costToReedeem;

        List<TicketResponse> tr = new List<TicketResponse>();
        foreach (TicketData l in pack.tickets)
        {
            TicketResponse resp = (TicketResponse)l;
            tr.Add(resp);
        }
        tickets = new TicketListResponse();
        tickets.items = tr.ToArray();
        tickets.count = tr.Count;

        List<LevelResponse> lvls = new List<LevelResponse>();
        // Every level is converted through LevelResponse's explicit cast, so each one also reads
        // the app settings and enumerates its own objects, permissions, scores and tickets.
        foreach(DefaultGameLevel l in pack.Levels)
        {
            LevelResponse resp = (LevelResponse)l;
            lvls.Add(resp);
        }
        levels = new LevelListResponse();
        levels.items = lvls.ToArray();
        levels.count = lvls.Count;
    }

    public string getGameType()
    {
        return returnEmptyStringIfNull(gameType);
    }
    public string getName()
    {
        return returnEmptyStringIfNull(name);
    }
    public string getDescription()
    {
        return returnEmptyStringIfNull(description);
    }
    public string getHighestAppVersion()
    {
        return returnEmptyStringIfNull(highestAppVersion);
    }

	public string packType 
	{
		get
		{
			return PackType.ToString();
		}
		set
		{
            // Enum.Parse here is case-sensitive. It throws ArgumentException for a name that is
            // not a PackType member and ArgumentNullException for null.
            PackType = (PackType)Enum.Parse(typeof(PackType), value);
		}
	}

    public override void Save(string path)
    {
        Save<PackResponse>(path);
    }

    public static explicit operator PackResponse(DefaultGamePack pack)
    {
        PackResponse resp = new PackResponse(pack);
        return resp;
    }
}
