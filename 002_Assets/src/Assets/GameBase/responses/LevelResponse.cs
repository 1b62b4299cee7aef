/*
 * Carries one game level as a serializable response: the XmlElement attributes map each public
 * field to a named element, so a serializer can fill it from data or write it out through Save. A
 * second path builds one from an in-game DefaultGameLevel. It copies the level's scalar settings
 * and converts its game objects, permissions, scores and tickets item by item into list responses
 * whose count matches their array length. Both constructors take the game type from the current
 * app settings rather than from any input, and the getters hand string fields out through
 * returnEmptyStringIfNull.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[XmlRoot("LevelResponse")]
public class LevelResponse : DefaultTrackableGSONResponse 
{
    [XmlElement("gameLevelId", Type = typeof(System.Int32))]
    public int gameLevelId = 0;
    
    [XmlElement("gameType", Type = typeof(System.String))]
    public string gameType;
    
    [XmlElement("active", Type = typeof(System.Boolean))]
    public bool active;
    
    [XmlElement("name", Type = typeof(System.String))]
    public string name;
    
    [XmlElement("description", Type = typeof(System.String))]
    public string description;
    
    [XmlElement("winnerMessage", Type = typeof(System.String))]
    public string winnerMessage;
    
    [XmlElement("difficulty", Type = typeof(System.String))]
    public string difficulty;
    
    [XmlElement("appVersion", Type = typeof(System.String))]
    public string appVersion;
    
    [XmlElement("likesCount", Type = typeof(System.Int32))]
    public int likesCount;
    
    [XmlElement("dislikesCount", Type = typeof(System.Int32))]
    public int dislikesCount;
    
    [XmlElement("commentsCount", Type = typeof(System.Int32))]
    public int commentsCount;
    
    [XmlElement("downloadCount", Type = typeof(System.Int32))]
    public int downloadCount;
    
    /// <summary>
    /// comments starts null and neither constructor fills it, so it stays null unless the data
    /// carries comments.
    /// </summary>
    [XmlElement("comments", Type = typeof(Comment[]))]
    public Comment[] comments = null;
    
    [XmlElement("locked", Type = typeof(System.Boolean))]
    public bool locked;
    
    [XmlElement("gameObjects", Type = typeof(LevelObjectListResponse))]
    public LevelObjectListResponse gameObjects = null;
    
    [XmlElement("hasLiked", Type = typeof(System.Boolean))]
    public bool hasLiked = false;

    [XmlElement("hasFlagged", Type = typeof(System.Boolean))]
    public bool hasFlagged = false;

    [XmlElement("image", Type = typeof(AssetShortResponse))]
    public AssetShortResponse image = null;
    
    [XmlElement("gameData", Type = typeof(System.String))]
    public string gameData;
    
    [XmlElement("gameDataSuffix", Type = typeof(System.String))]
    public string gameDataSuffix;
    
    [XmlElement("randomizeGameObjects", Type = typeof(System.Boolean))]
    public bool randomizeGameObjects;
    
    [XmlElement("tickets", Type = typeof(TicketListResponse))]
    public TicketListResponse tickets = null;
    
    [XmlElement("assignMission", Type = typeof(System.Boolean))]
    public bool assignMission;
    
    [XmlElement("icon", Type = typeof(AssetShortResponse))]
    public AssetShortResponse icon = null;
    
    [XmlElement("updatedDate", Type = typeof(System.Int64))]
    public long updatedDate;
    
    [XmlElement("startDate", Type = typeof(System.Int64))]
    public long startDate;
    
    [XmlElement("endDate", Type = typeof(System.Int64))]
    public long endDate;
    
    [XmlElement("completed", Type = typeof(System.Boolean))]
    public bool completed;
    
    [XmlElement("allocateTickets",typeof(bool))]
    public bool allocateTickets;

    [XmlElement("tutorial", typeof(TutorialResponse))]
    public TutorialResponse tutorial = null;

    /// <summary>
    /// authorOverride, splashTitle and splashMessage start as empty strings, so they keep that
    /// value rather than null unless the data or code sets them.
    /// </summary>
    [XmlElement("authorOverride", Type = typeof(System.String))]
    public string authorOverride = string.Empty;

    [XmlElement("splashTitle", Type = typeof(System.String))]
    public string splashTitle = string.Empty;

    [XmlElement("splashMessage", Type = typeof(System.String))]
    public string splashMessage = string.Empty;

    /// <summary>
    /// This parameterless constructor is what XmlSerializer calls. It reads
    /// MenuManager.Instance.AppSettings, so that must be reachable whenever an instance is created,
    /// even when deserialized values are about to overwrite gameType.
    /// </summary>
    public LevelResponse() 
    {
        gameLevelId = 0;
        gameType = MenuManager.Instance.AppSettings.GameType;
    }
    
    /// <summary>
    /// Copies only part of the level: appVersion, comment and download counts, hasLiked,
    /// hasFlagged, the dates, icon, tutorial and the other fields not assigned here keep their
    /// defaults. The level's gameObjects, permissions, scores and tickets are each enumerated, so
    /// each must be non-null; an empty one gives an empty array with count 0.
    /// </summary>
    public LevelResponse(DefaultGameLevel level)
    {
        gameLevelId = level.GameLevelId;
        // The game type comes from the app settings, not from the level.
        gameType = MenuManager.Instance.AppSettings.GameType;
        name = level.LevelName;
        description = level.LevelDescription;
        winnerMessage = level.WinnerMessage;
        difficulty = level.LevelDifficulty;
        likesCount = level.LikesCount;
        dislikesCount = level.DislikesCount;
        gameData = level.LevelData;
        locked = level.Locked;
        completed = level.Completed;
        randomizeGameObjects = level.randomize;
        image = (AssetShortResponse)level.image;

        assignMission = level.assignMission;
        
        List<LevelObjectResponse> lr = new List<LevelObjectResponse>();
        
        // Each object goes through the explicit conversion to LevelObjectResponse, and the level's
        // order is kept.
        foreach(DefaultGameLevelObject l in level.gameObjects)
        {
            LevelObjectResponse resp = (LevelObjectResponse)l;
            lr.Add(resp);
        }
        
        // items and count are set together from the same list; with three objects the array has
        // length 3 and count is 3.
        gameObjects = new LevelObjectListResponse();
        gameObjects.items = lr.ToArray();
        gameObjects.count = lr.Count;

        // userPermissionsList and scores are not declared in this class; they come from the base
        // type and are replaced outright here.
        userPermissionsList = new UserPermissionsListResponse();
        userPermissionsList.visibility = level.visibility;
        userPermissionsList.publicPermissions = (Permissions) level.publicPermissions;

        // Each permission entry is converted by explicit cast, the same way as the game objects
        // above.
        List<UserPermissionsResponse> UserPermissionsList = new List<UserPermissionsResponse>();
        foreach (UserPermissionsData l in level.permissions)
        {
            UserPermissionsResponse resp = (UserPermissionsResponse)l;
            UserPermissionsList.Add(resp);
        }
        userPermissionsList.userPermissions = UserPermissionsList.ToArray();
        
        List<ScoreResponse> lrScores = new List<ScoreResponse>();
        
        foreach(ScoreData l in level.scores)
        {
            ScoreResponse resp = (ScoreResponse)l;
            lrScores.Add(resp);
        }
        
        scores = new ScoreListResponse();
		scores.items = lrScores.ToArray();
		scores.count = lrScores.Count;
		
        List<TicketResponse> tr = new List<TicketResponse>();

        // Tickets follow the same pattern, ending with a fresh TicketListResponse whose count
        // equals its array length.
        foreach (TicketData t in level.tickets)
        {
            TicketResponse resp = (TicketResponse) t;
            tr.Add(resp);
        }

        tickets = new TicketListResponse();
        tickets.items = tr.ToArray();
        tickets.count = tr.Count;
    }
    
    public string getGameType()
    {
        return returnEmptyStringIfNull(gameType);
    }
    /// <summary>
    /// name has no initializer, so it stays null unless the data or the DefaultGameLevel supplies
    /// one; the getter passes it through returnEmptyStringIfNull instead of returning the field
    /// directly.
    /// </summary>
    public string getName()
    {
        return returnEmptyStringIfNull(name);
    }
    public string getDescription()
    {
        return returnEmptyStringIfNull(description);
    }
    public string getWinnerMessage()
    {
        return returnEmptyStringIfNull(winnerMessage);
    }
    public string getDifficulty()
    {
        return returnEmptyStringIfNull(difficulty);
    }
    public string getAppVersion()
    {
        return returnEmptyStringIfNull(appVersion);
    }
    public string getGameData()
    {
        return returnEmptyStringIfNull(gameData);
    }
    public string getGameDataSuffix()
    {
        return returnEmptyStringIfNull(gameDataSuffix);
    }
    /// <summary>
    /// Passes LevelResponse as the type argument, so the base Save&lt;T&gt; works with this
    /// concrete type.
    /// </summary>
    public override void Save(string path)
    {
        Save<LevelResponse>(path);
    }

    /// <summary>
    /// Lets callers write (LevelResponse)level; PackResponse uses this for each level of a pack,
    /// and each cast runs the full copying constructor.
    /// </summary>
    public static explicit operator LevelResponse(DefaultGameLevel level)
    {
        LevelResponse resp = new LevelResponse(level);

        return resp;
    }


}
