/*
 * Holds one game level as an XML-serializable record, built from a server LevelResponse by the
 * constructor or by the explicit cast. The constructor copies the plain values and converts each
 * nested response (objects, permissions, scores, tickets, tutorial) into its data type. Each of
 * those blocks is guarded, so an absent list leaves the empty collection set up by the field
 * initializer. Property wrappers expose the fields, while Unity-only fields such as the text asset
 * and textures are left out of XML. Deletion runs in two steps: items are flagged through
 * ReadyForDeletion, then RemoveItemsReadyForDeletion prunes them and cascades to the survivors.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using Valtelor;
using UnityEngine;


[Serializable]
[XmlRoot("Level")]
public sealed class DefaultGameLevel : IDeletable, IGameLevel
{
    public DefaultGameLevel()
    {
    }

    /// <summary>
    /// Field initializers run before this body, so gameObjects, permissions, scores and tickets
    /// start as empty lists and the loops below only append. Plain values overwrite their defaults,
    /// so locked ends as the response says rather than true. The author text comes from
    /// owner.display, and the whole owner object is also kept.
    /// </summary>
    public DefaultGameLevel(LevelResponse level)
    {
        this.gameLevelId = level.gameLevelId;
        this.levelName = level.getName();
        this.levelDescription = level.getDescription();
        this.winnerMessage = level.getWinnerMessage();
        this.levelDifficulty = level.getDifficulty();
        this.likesCount = level.likesCount;
        this.dislikesCount = level.dislikesCount;
        this.author = level.owner.display;
        this.levelData = level.gameData;
        this.locked = level.locked;
        this.completed = level.completed;
        this.randomize = level.randomizeGameObjects;
        this.downloadCount = level.downloadCount;
        this.commentsCount = level.commentsCount;
        // Copies the comments into a fresh array, so the level does not hold the response's own
        // collection.
        this.comments = new List<Comment>(level.comments).ToArray();
        this.owner = level.owner;
        this.image = (AssetData) level.image;
        this.icon = (AssetData)level.icon;
        this.authorOverride = level.authorOverride;
        this.updatedDate = level.updatedDate;
        this.startDate = level.startDate;
        this.endDate = level.endDate;
        this.splashTitle = level.splashTitle;
        this.splashText = level.splashMessage;
        this.hasFlagged = level.hasFlagged;
        this.hasLiked = level.hasLiked;

        // Each response object goes through DefaultGameLevelObject's explicit cast, which builds a
        // new object from its key/value items, scores and tickets.
        if(level.gameObjects != null && level.gameObjects.items != null) {
            foreach (LevelObjectResponse obj in level.gameObjects.items) {
                DefaultGameLevelObject gameLevelObject = (DefaultGameLevelObject) obj;
                this.gameObjects.Add(gameLevelObject);	
            }
        }

        // Without a permissions list, visibility stays PUBLIC and publicPermissions stays a fresh
        // default instance.
        if (level.userPermissionsList != null)
        {
            this.visibility = level.userPermissionsList.getVisibility();
            this.publicPermissions = (PermissionsData)level.userPermissionsList.publicPermissions;

            foreach (UserPermissionsResponse item in level.userPermissionsList.userPermissions)
            {
                UserPermissionsData userData = (UserPermissionsData)item;
                this.permissions.Add(userData);
            }
        }

        if (level.scores != null && level.scores.items != null)
        {
            foreach (ScoreResponse item in level.scores.items)
            {
                ScoreData s = (ScoreData) item;
                this.scores.Add(s);
            }
        }

        if (level.tickets != null && level.tickets.items != null)
        {
            foreach (TicketResponse item in level.tickets.items)
            {
                TicketData ticket = (TicketData) item;
                this.tickets.Add(ticket);
            }
        }
        this.allocateTickets = level.allocateTickets;

        // A tutorial whose name is null or empty counts as absent and leaves the field null.
        if (level.tutorial != null && !string.IsNullOrEmpty(level.tutorial.name))
        {
            this.tutorial = (Tutorial)level.tutorial;
        }
    }
        
    [XmlElement("gameLevelId", Type = typeof(int))]
    public int gameLevelId;
    [XmlElement("levelName", Type = typeof(string))]
    public string levelName = "new level";
    [XmlElement("levelDescription", Type = typeof(string))]
    public string levelDescription = string.Empty;
    [XmlElement("winnerMessage", Type = typeof(string))]
    public string winnerMessage = string.Empty;
    [XmlElement("levelDifficulty", Type = typeof(string))]
    public string levelDifficulty;
    [XmlElement("likesCount", Type = typeof(int))]
    public int likesCount;
    [XmlElement("dislikesCount", Type = typeof(int))]
    public int dislikesCount;
    [XmlElement("author", Type = typeof(string))]
    public string author = string.Empty;
    [XmlArray("gameObjects")]
    public List<DefaultGameLevelObject> gameObjects = new List<DefaultGameLevelObject>();
    /// <summary>
    /// Not serialized, so its text survives a save only after ConvertAssetToData has copied it into
    /// levelData.
    /// </summary>
    [XmlIgnore]
    public TextAsset levelAsset;
    [XmlElement("levelData", Type = typeof(string))]
    public string levelData;
    [XmlElement("locked", Type = typeof(bool))]
    public bool locked = true;
    [XmlElement("completed", Type = typeof(bool))]
    public bool completed;
    [XmlElement("randomize", Type = typeof(bool))]
    public bool randomize;
    [XmlElement("downloadCount", Type = typeof(int))]
    public int downloadCount;
    /// <summary>
    /// The field is commentsCount but the XML element is commentCount; stored data is matched by
    /// the element name.
    /// </summary>
    [XmlElement("commentCount", Type = typeof(int))]
    public int commentsCount;
    [XmlElement("hasFlagged", Type = typeof(bool))]
    public bool hasFlagged;
    [XmlElement("hasLiked", Type = typeof(bool))]
    public bool hasLiked;
    [XmlElement("splashTitle", Type = typeof(string))]
    public string splashTitle;
    [XmlElement("splashText", Type = typeof(string))]
    public string splashText;
    [XmlIgnore]
    public bool assignMission;
    [XmlArray("comments")]
    public Comment[] comments = new Comment[0];
    [XmlElement("image", Type = typeof (AssetData))]
    public AssetData image;
    [XmlElement("icon", Type = typeof (AssetData))]
    public AssetData icon;
    [XmlElement("updatedDate", Type = typeof (long))]
    public long updatedDate;
    [XmlElement("startDate", Type = typeof (long))]
    public long startDate;
    [XmlElement("endDate", Type = typeof (long))]
    public long endDate;
    /// <summary>
    /// Image bytes and texture are kept in memory only; XML serialization skips both.
    /// </summary>
    [XmlIgnore]
    public byte[] displayImageData;
    [XmlIgnore]
    public Texture2D displayImage;
    /// <summary>
    /// Holds the enum member name as text; the Visibility property converts between it and
    /// PermissionsVisibility.
    /// </summary>
    [XmlElement("visibility", Type = typeof (string))]
    public string visibility = PermissionsVisibility.PUBLIC.ToString();
    [XmlArray("permissions")]
    public List<UserPermissionsData> permissions = new List<UserPermissionsData>();
    [XmlElement("publicPermissions", Type = typeof (PermissionsData))]
    public PermissionsData publicPermissions = new PermissionsData();
    [XmlElement("owner", Type = typeof (OwnerResponse))]
    public OwnerResponse owner;
    [XmlElement("authorOverride", Type = typeof (string))]
    public string authorOverride = string.Empty;
    [XmlArray("scores")]
    public List<ScoreData> scores = new List<ScoreData>();

    /// <summary>
    /// List of ticket records
    /// </summary>
    [XmlArray("tickets")]
    public List<TicketData> tickets = new List<TicketData>();

    [XmlElement("allocateTickets", typeof (bool))]
    public bool allocateTickets = false;

    /// <summary>
    /// Parses the stored text case-insensitively, so "public" and "PUBLIC" both give PUBLIC. Text
    /// that names no member makes Enum.Parse throw ArgumentException. The setter writes the member
    /// name back.
    /// </summary>
    [XmlIgnore]
    public PermissionsVisibility Visibility
    {
        get
        {
            return (PermissionsVisibility) Enum.Parse(typeof (PermissionsVisibility), this.visibility, true);
        }
        set
        {
            this.visibility = value.ToString();
        }
    }

    [XmlIgnore]
    public int GameLevelId
    {
        get { return this.gameLevelId; }
        set { this.gameLevelId = value; }
    }

    [XmlIgnore]
    public string LevelName
    {
        get { return this.levelName; }
        set { this.levelName = value; }
    }

    [XmlIgnore]
    public string LevelDescription
    {
        get { return this.levelDescription; }
        set { this.levelDescription = value; }
    }

    [XmlIgnore]
    public string WinnerMessage
    {
        get { return this.winnerMessage; }
        set { this.winnerMessage = value; }
    }

    [XmlIgnore]
    public string LevelDifficulty
    {
        get { return this.levelDifficulty; }
        set { this.levelDifficulty = value; }
    }

    [XmlIgnore]
    public int LikesCount
    {
        get { return this.likesCount; }
        set { this.likesCount = value; }
    }

    
    [XmlIgnore]
    public int DislikesCount
    {
        get { return this.dislikesCount; }
        set { this.dislikesCount = value; }
    }

    [XmlIgnore]
    public string Author
    {
        get { return this.author; }
        set { this.author = value; }
    }

    [XmlIgnore]
    public List<DefaultGameLevelObject> GameObjects
    {
        get { return this.gameObjects; }
        set { this.gameObjects = value; }
    }

    [XmlIgnore]
    public TextAsset LevelAsset
    {
        get { return this.levelAsset; }
        set { this.levelAsset = value; }
    }

    [XmlIgnore]
    public string LevelData
    {
        get { return this.levelData; }
        set { this.levelData = value; }
    }

    [XmlIgnore]
    public bool Locked
    {
        get { return this.locked; }
        set { this.locked = value; }
    }

    [XmlIgnore]
    public bool Completed
    {
        get { return this.completed; }
        set { this.completed = value; }
    }

    [XmlIgnore]
    public string SplashTitle
    {
        get { return splashTitle; }
        set { splashTitle = value; }
    }

    [XmlIgnore]
    public string SplashText
    {
        get { return splashText; }
        set { splashText = value; }
    }

    /// <summary>
    /// Backing flag for ReadyForDeletion. It is serialized, so a pending deletion survives a save
    /// and reload.
    /// </summary>
    [XmlElement("readyForDeletion", typeof (bool))]
    public bool readyForDeletion = false;

    [XmlElement("tutorial", typeof (Tutorial))]
    public Tutorial tutorial;

    /// <summary>
    /// Copies the asset text into levelData and returns true. With no asset it returns false and
    /// leaves levelData unchanged.
    /// </summary>
    public bool ConvertAssetToData()
    {
        if (this.levelAsset != null)
        {
            this.levelData = this.levelAsset.text.ToString();
            return true;
        }
        return false;
    }

    /// <summary>
    /// MemberwiseClone copies every field, then the object list is replaced with a Copy of each
    /// object. Those object copies are themselves memberwise, and comments, permissions, scores,
    /// tickets, image and owner stay shared with the original.
    /// </summary>
    public DefaultGameLevel Copy()
    {
        DefaultGameLevel levelCopy = (DefaultGameLevel) this.MemberwiseClone();
        levelCopy.GameObjects = new List<DefaultGameLevelObject>();
        foreach (DefaultGameLevelObject item in this.GameObjects)
        {
            levelCopy.GameObjects.Add(item.Copy());
        }
        return levelCopy;
    }


    /// <summary>
    /// Empties gameObjects by repeatedly moving a random remaining element into a new list, then
    /// refills the same list instance, so anyone holding GameObjects sees the new order. With three
    /// objects the draws come from [0,3), [0,2) and [0,1), which reaches each of the six orders.
    /// </summary>
    public void shuffleGameObjects()
    {
        System.Random rng = new System.Random();
        List<DefaultGameLevelObject> shuffled = new List<DefaultGameLevelObject>();
        while (gameObjects.Count != 0)
        {

            // Take a random value based on the current list's size
            int index = rng.Next(0, gameObjects.Count);

            //add the object to the list
            shuffled.Add(gameObjects[index]);

            // Remove the value from the current list so we don't enter a life time loop
            this.gameObjects.RemoveAt(index);
        }
        this.gameObjects.AddRange(shuffled);
    }

    /// <summary>
    /// Scans the list in order and returns the first object with the given id, or null when none
    /// matches.
    /// </summary>
    public DefaultGameLevelObject getLevelObjectById(int id)
    {
        foreach (DefaultGameLevelObject item in gameObjects)
        {
            if (item.GameObjectId == id)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds only when no object with the same GameObjectId is present. A different instance with an
    /// existing id is ignored without any message.
    /// </summary>
    public void addLevelObject(DefaultGameLevelObject levelObject)
    {
        DefaultGameLevelObject currentObject = this.getLevelObjectById(levelObject.GameObjectId);
        if (currentObject == null)
        {
            this.gameObjects.Add(levelObject);
        }
    }

    /// <summary>
    /// Looks the object up by id and removes the stored instance. Passing a different object that
    /// shares the id still removes the stored one, and an unknown id does nothing.
    /// </summary>
    public void removeLevelObject(DefaultGameLevelObject levelObject)
    {
        DefaultGameLevelObject currentObject = this.getLevelObjectById(levelObject.GameObjectId);
        if (currentObject != null)
        {
            this.gameObjects.Remove(currentObject);
        }
    }

    /// <summary>
    /// Removes and logs flagged objects first, so the cascade below visits only the survivors.
    /// DefaultGameLevelObject's own RemoveItemsReadyForDeletion has an empty body.
    /// </summary>
    public void RemoveItemsReadyForDeletion()
    {
        this.gameObjects.RemoveAll(delegate(DefaultGameLevelObject obj)
                                       {
                                           if (obj.ReadyForDeletion)
                                           {
                                               Debug.Log(string.Format("Game Object: {0} has been deleted!", obj.GameObjectId));
                                               return true;
                                           }
                                           return false;
                                       });
        foreach (DefaultGameLevelObject obj in this.gameObjects)
        {
            obj.RemoveItemsReadyForDeletion();
        }
    }

    /// <summary>
    /// Logs only when the flag is set to true; clearing it is silent. Setting the flag removes
    /// nothing by itself: a pack's RemoveItemsReadyForDeletion drops flagged levels.
    /// </summary>
    public bool ReadyForDeletion
    {
        get { return this.readyForDeletion; }
        set
        {
            if (value)
            {
                Debug.Log(string.Format("Level: {0} is scheduled for deletion", this.LevelName));
            }
            this.readyForDeletion = value;
        }
    }

    /// <summary>
    /// Lets callers such as DefaultGamePack's constructor write (DefaultGameLevel) response; it
    /// runs the converting constructor.
    /// </summary>
    public static explicit operator DefaultGameLevel(LevelResponse level)
    {
        DefaultGameLevel levelData = new DefaultGameLevel(level);
        return levelData;
    }
}
