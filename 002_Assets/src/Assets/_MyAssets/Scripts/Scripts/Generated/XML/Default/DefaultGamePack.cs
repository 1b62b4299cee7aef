/*
 * Holds a pack of levels as an XML-serializable record, built from a PackResponse by the
 * constructor or by the explicit cast. The constructor copies the pack metadata, converts the
 * tickets and converts every level through DefaultGameLevel's cast, and each level in turn
 * converts its objects. Lookup helpers search Levels by id or by name. Copy deep-copies the
 * levels, and deletion cascades from pack to levels to objects.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;
using UnityEngine;

namespace Valtelor
{
    [Serializable]
    [XmlRoot("Pack")]
    public class DefaultGamePack : IDeletable
    {
        public DefaultGamePack() 
	    {
	    }

        public DefaultGamePack(PackResponse pack) 
	    {
		    this.packId = pack.packId;
		    this.title = pack.name;
		    this.description = pack.description;
		    // The icon and background URLs are filled only when the asset exists; otherwise they
		    // stay null.
		    if(pack.icon != null)  this.iconLocation = pack.icon.getFullURL();
		    if(pack.background != null) this.backgroundLocation = pack.background.getFullURL();
            completed = pack.completed;
            downloaded = pack.downloaded;
		    costToReedeem = (int) pack.costToRedeem;
		    hasMoreResults = pack.levels.hasMoreResults;
            // Parses the sequence type text case-insensitively; text that names no member makes
            // Enum.Parse throw.
            sequenceType = (SequenceType) Enum.Parse(typeof(SequenceType), pack.sequenceType, true);
            authorOverride = pack.authorOverride;
            updatedDate = pack.updatedDate;
            startDate = pack.startDate;
            endDate = pack.endDate;
            packType = pack.packType;

            //Tickets
            if (pack.tickets != null && pack.tickets.items != null)
            {
                foreach (TicketResponse item in pack.tickets.items)
                {
                    TicketData ticket = (TicketData)item;
                    this.tickets.Add(ticket);
                }
            }

            foreach (LevelResponse level in pack.levels.items)
            {
                DefaultGameLevel gameLevel = (DefaultGameLevel) level;
			    this.Levels.Add(gameLevel);	
            }
	    }
		
		[XmlElement("title", Type = typeof(string))]
		public string title;
        [XmlElement("packId", Type = typeof (int))]
		public int packId;
        [XmlElement("description", Type = typeof (string))]
		public string description;
		[XmlElement("iconLocation", Type = typeof(string))]
		public string iconLocation;	
		[XmlIgnore]
		public Texture2D icon;
		[XmlElement("backgroundLocation", Type = typeof(string))]
		public string backgroundLocation;	
		[XmlIgnore]
		public Texture2D background;
        [XmlElement("completed", Type = typeof (bool))]
        public bool completed;
        [XmlElement("downloaded", Type = typeof (bool))]
		public bool downloaded;
		/// <summary>
		/// Taken from the response's level page. It is not serialized, so it reads false after
		/// loading from XML.
		/// </summary>
		[XmlIgnore]
		public bool hasMoreResults;
        /// <summary>
        /// The field name is spelled differently from the XML element costToRedeem; stored data is
        /// matched by the element name.
        /// </summary>
        [XmlElement("costToRedeem", Type = typeof (int))]
		public int costToReedeem;
        [XmlElement("authorOverride", Type = typeof (string))]
		public string authorOverride = string.Empty;
        [XmlArray("levels")]
		public List<DefaultGameLevel> Levels = new List<DefaultGameLevel>();
		[XmlElement("sequenceType")]
		public SequenceType sequenceType;
        [XmlElement("updatedDate", Type = typeof (long))]
		public long updatedDate;
        [XmlElement("startDate", Type = typeof(long))]
		public long startDate;
        [XmlElement("endDate", Type = typeof(long))]
		public long endDate;
		[XmlElement("packType", Type = typeof (string))]
		public string packType;

        [XmlArray("tickets")]
        public List<TicketData> tickets = new List<TicketData>();

        /// <summary>
        /// Null or empty text reads as TUTORIAL. Any other text is parsed case-insensitively, so
        /// "tutorial" also gives TUTORIAL. The setter stores the member name.
        /// </summary>
        [XmlIgnore]
        public PackType PackType
        {
            get
            {
                if (string.IsNullOrEmpty(packType))
                {
                    return Valtelor.PackType.TUTORIAL;
                }
                return (PackType)Enum.Parse(typeof(PackType), this.packType, true);
            }
            set
            {
                this.packType = value.ToString();
            }
        }

        /// <summary>
        /// Has no XML attribute, but as a public field it is still serialized under its own name.
        /// </summary>
        public bool readyForDeletion = false;

        /// <summary>
        /// Counts the levels whose completed flag is set: three levels with two completed give 2. A
        /// null Levels list gives 0.
        /// </summary>
        public int getLevelCompletedCount()
        {
            int completedCount = 0;
            if (Levels != null)
            {
                foreach (var level in Levels)
                {
                    if (level.completed)
                    {
                        completedCount++;
                    }
                }
            }
            return completedCount;
        }

	    /// <summary>
	    /// Returns the first level with the given id, or null.
	    /// </summary>
	    public DefaultGameLevel getGameLevelById(int levelId)
	    {
		    foreach(DefaultGameLevel level in Levels)
		    {
			    if(level.GameLevelId == levelId)
			    {
				    return level;
			    }
		    }
		    return null;
	    }
        /// <summary>
        /// Compares lowercased names, so "Level One" matches "level one". Returns the first match
        /// or null.
        /// </summary>
        public DefaultGameLevel getGameLevelByName(string levelName)
	    {
		    foreach(DefaultGameLevel level in Levels)
		    {
			    if(level.levelName.ToLower().Equals(levelName.ToLower()))
			    {
				    return level;
			    }
		    }
		    return null;
	    }

	    /// <summary>
	    /// Each level is replaced by its own Copy, which also copies that level's objects. Tickets
	    /// and the other references stay shared with the original.
	    /// </summary>
	    public DefaultGamePack Copy()
	    {
		    DefaultGamePack levelCopy  = (DefaultGamePack)this.MemberwiseClone();
            levelCopy.Levels = new List<DefaultGameLevel>();
            foreach (DefaultGameLevel item in this.Levels)
            {
                levelCopy.Levels.Add(item.Copy());
            }
		    return levelCopy;
	    }

        /// <summary>
        /// Removes flagged levels first, logging each one, then lets every remaining level prune
        /// its own flagged objects.
        /// </summary>
        public void RemoveItemsReadyForDeletion()
        {
            this.Levels.RemoveAll(delegate(DefaultGameLevel obj)
                                      {
                                          if (obj.ReadyForDeletion)
                                          {
                                              Debug.Log(string.Format("Level: {0} has been deleted!", obj.LevelName));
                                              return true;
                                          }
                                          return false;
                                      });
            foreach (DefaultGameLevel level in this.Levels)
            {
                level.RemoveItemsReadyForDeletion();
            }
        }

        public bool ReadyForDeletion
        {
            get { return this.readyForDeletion; }
            set
            {
                if (value)
                {
                    Debug.Log(string.Format("Pack: {0} is scheduled for deletion", this.title));
                }
                this.readyForDeletion = value;
            }
        }

        public static explicit operator DefaultGamePack(PackResponse pack)
        {
            DefaultGamePack packData = new DefaultGamePack(pack);
            return packData;
        }
    }
}
