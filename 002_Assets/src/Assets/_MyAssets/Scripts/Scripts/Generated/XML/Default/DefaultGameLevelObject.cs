/*
 * Holds one object of a level as an XML-serializable record of key/value pairs, plus scores and
 * tickets, built from a LevelObjectResponse. The pairs are kept twice: in the serialized parallel
 * keys and values lists, and in an items dictionary for lookup that XML skips.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;
using UnityEngine;

[Serializable]
[XmlRoot("GameObject")]
public class DefaultGameLevelObject : IDeletable, IGameLevelObject
{
    public DefaultGameLevelObject() 
	{
		this.gameObjectId = 0;
	}

    /// <summary>
    /// Each pair is appended to keys and values and also written into items. A repeated name
    /// overwrites in items but appends twice to the lists: names a, a with values 1, 2 give keys
    /// [a,a], values [1,2] and items {a:2}.
    /// </summary>
    public DefaultGameLevelObject(LevelObjectResponse levelObject)
   	{
   		this.gameObjectId = levelObject.gameObjectId;
   		foreach(NameValueResponse item in levelObject.items)
   		{
            string key = item.getName();
            this.keys.Add(key);
   			string value = item.getValueString();
            this.items[key] = value;
            this.values.Add(value);
   			
   		}

        if (levelObject.scores != null && levelObject.scores.items != null)
        {
            foreach(ScoreResponse item in levelObject.scores.items)
            {
                ScoreData s = (ScoreData) item;
                this.scores.Add(s);
            }
        }
        if (levelObject.tickets != null && levelObject.tickets.items != null)
        {
            foreach(TicketResponse item in levelObject.tickets.items)
            {
                TicketData ticket = (TicketData) item;
                this.tickets.Add(ticket);
            }
        }
        allocateTickets = levelObject.allocateTickets;
   	}
   	
	/// <summary>
	/// MemberwiseClone only, so keys, values, items, scores and tickets are the same list instances
	/// as in the original.
	/// </summary>
	public DefaultGameLevelObject Copy ()
	{
		DefaultGameLevelObject levelObjectCopy = (DefaultGameLevelObject) this.MemberwiseClone();
		return levelObjectCopy;
	}
	
	/// <summary>
	/// The id is stored under the XML element gameLevelObject, not gameObjectId.
	/// </summary>
	[XmlElement("gameLevelObject", Type = typeof(int))]
	public int gameObjectId;
	[XmlArray("keys")]
	public List<string> keys = new List<string>();
	[XmlArray("values")]
	public List<string> values = new List<string>();
	/// <summary>
	/// Not serialized, so after loading from XML only keys and values hold the pairs.
	/// </summary>
	[XmlIgnore]
	public Dictionary<string, string> items = new Dictionary<string, string>();
	[XmlArray("scores")]
	public List<ScoreData> scores = new List<ScoreData>();
    [XmlElement("allocateTickets", typeof(bool))]
    public bool allocateTickets = false;
    [XmlArray("tickets")]
    public List<TicketData> tickets = new List<TicketData>();

	public int GameObjectId {
		get { return this.gameObjectId; }
		set { this.gameObjectId = value; }
	}

    [XmlElement("readyForDeletion", typeof (bool))]
    public bool readyForDeletion = false;

    public void RemoveItemsReadyForDeletion()
    {
    }

    public bool ReadyForDeletion
    {
        get { return this.readyForDeletion; }
        set
        {
            if (value)
            {
                Debug.Log(string.Format("Game Object: {0} is scheduled for deletion", this.GameObjectId));
            }
            this.readyForDeletion = value;
        }
    }

    public static explicit operator DefaultGameLevelObject(LevelObjectResponse levelObject)
    {
        DefaultGameLevelObject levelObjectData = new DefaultGameLevelObject(levelObject);
        return levelObjectData;
    }
}
