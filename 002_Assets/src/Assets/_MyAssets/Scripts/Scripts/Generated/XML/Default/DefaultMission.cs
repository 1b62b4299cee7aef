/*
 * Builds an XML-serializable mission record from a MissionResponse, through either the constructor
 * or the explicit cast operator. The constructor copies the scalar fields, converts each reward,
 * game and rule by explicit cast, and finally calls ConvertToData with the same response. Two
 * typed properties wrap the invite-status and sequence-type strings and parse them
 * case-insensitively. Deletion runs in two stages: games flagged for deletion are dropped, then
 * each remaining game prunes its own items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;
using UnityEngine;

namespace Valtelor
{
    [Serializable]
    [XmlRoot("Mission")]
    public class DefaultMission : ResponseConverter<MissionResponse>, IDeletable
    {
        /// <summary>
        /// XmlSerializer needs a parameterless constructor to create instances while deserializing.
        /// </summary>
        public DefaultMission() {}


        /// <summary>
        /// A null mission leaves every field at its initializer: empty lists, empty strings and
        /// zeros.
        /// </summary>
        public DefaultMission(MissionResponse mission)
        {
            if (mission != null)
            {
                this.title = mission.title;
                this.description = mission.description;
                this.missionId = mission.missionId;
                this.costToPlay = mission.costToPlay;

                if (mission.rewards != null)
                {
                    foreach (RewardResponse item in mission.rewards)
                    {
                        this.rewards.Add((RewardData) item);
                    }
                }

                // Games and rules arrive wrapped, so both the wrapper and its items list must be
                // non-null before iterating; rewards is a plain collection.
                if (mission.games != null && mission.games.items != null)
                {
                    foreach (GameResponse item in mission.games.items)
                    {
                        this.games.Add((DefaultGame) item);
                    }
                }

                if (mission.rules != null && mission.rules.items != null)
                {
                    foreach (RulesResponse item in mission.rules.items)
                    {
                        this.rules.Add((RulesData) item);
                    }
                }

                this.inviteStatus = mission.inviteStatus;
                // The empty status is still stored; the InviteStatus getter later treats it as
                // ACCEPTED.
                if (string.IsNullOrEmpty(mission.inviteStatus))
                {
				    Debug.LogError("Whatever you did, it caused the mission invite status to be empty for mission #" + mission.missionId);
                }
                // hasMoreResults is only assigned when the games wrapper exists; otherwise it is
                // left untouched.
                if (mission.games != null)
                {
                    this.hasMoreResults = mission.games.hasMoreResults;
                }
                this.authorOverride = mission.authorOverride;
                this.icon = (AssetData)mission.icon;
                this.image = (AssetData) mission.image;
                this.sequenceType = mission.sequenceType;
                updatedDate = mission.updatedDate;
                startDate = mission.startDate;
                endDate = mission.endDate;
                // Called after every field above has been copied.
                this.ConvertToData(mission);

            }

        }

        [XmlElement("missionId", Type = typeof (int))]
        public int missionId;

        [XmlElement("costToPlay", Type = typeof (int))]
        public int costToPlay;

        /// <summary>
        /// XmlArray nests the games under a single games element.
        /// </summary>
        [XmlArray("games")]
        public List<DefaultGame> games = new List<DefaultGame>();

        [XmlElement("image", Type = typeof (AssetData))]
        public AssetData image;

        [XmlElement("icon", Type = typeof (AssetData))]
        public AssetData icon;

        /// <summary>
        /// XmlElement on a list writes each reward as its own repeated rewards element directly
        /// under Mission, with no wrapper element.
        /// </summary>
        [XmlElement("rewards", Type = typeof (RewardData))]
        public List<RewardData> rewards = new List<RewardData>();

        [XmlElement("inviteStatus", Type = typeof (string))]
        public string inviteStatus = string.Empty;

        [XmlElement("authorOverride", Type = typeof (string))]
        public string authorOverride = string.Empty;

        [XmlElement("sequenceType", Type = typeof (string))]
        public string sequenceType = string.Empty;

        [XmlElement("updatedDate", Type = typeof (long))]
        public long updatedDate;

        [XmlElement("startDate", Type = typeof (long))]
        public long startDate;

        [XmlElement("endDate", Type = typeof (long))]
        public long endDate;

        [XmlArray("rules")]
        public List<RulesData> rules = new List<RulesData>();

        [XmlIgnore]
        public MissionInviteStatus InviteStatus
        {
            get
            {
                // Reading the property writes ACCEPTED back into the field when it is empty, so a
                // read changes what is later serialized.
                if (string.IsNullOrEmpty(inviteStatus))
                {
                    inviteStatus = MissionInviteStatus.ACCEPTED.ToString();
                }
                // Enum.Parse throws when the string matches no member name, ignoring case.
                return (MissionInviteStatus) Enum.Parse(typeof (MissionInviteStatus), inviteStatus, true);
            }
            set { this.inviteStatus = value.ToString(); }
        }

        [XmlIgnore]
        public SequenceType SequenceType
        {
            // Unlike InviteStatus, an empty value maps to FIRST_AVAILABLE without being written
            // back to the field.
            get { return string.IsNullOrEmpty(sequenceType) ? SequenceType.FIRST_AVAILABLE : (SequenceType)Enum.Parse(typeof(SequenceType), sequenceType, true); }
            set { this.sequenceType = value.ToString(); }
        }

        public DefaultGame getGameById(int gameId)
        {
            // Returns the first game with a matching id, or the default value when none matches.
            return games.Find(delegate(DefaultGame obj)
                                  {
                                      return obj.gameId == gameId;
                                  });
        }

        [XmlElement("readyForDeletion", Type = typeof (bool))]
        public bool readyForDeletion = false;
        /// <summary>
        /// Only games are pruned here; rewards, rules and this mission's own flag are not
        /// consulted.
        /// </summary>
        public void RemoveItemsReadyForDeletion()
        {
            games.RemoveAll(delegate(DefaultGame obj)
                                {
                                    if (obj.ReadyForDeletion)
                                    {
                                        Debug.Log(string.Format("Game: {0} has been deleted!", obj.title));
                                        return true;
                                    }
                                    return false;
                                });
            // Runs after RemoveAll, so only surviving games prune their children.
            foreach (DefaultGame game in games)
            {
                game.RemoveItemsReadyForDeletion();
            }
        }

        public bool ReadyForDeletion
        {
            get { return this.readyForDeletion; }
            set
            {
                if (value)
                {
                    Debug.Log(string.Format("Mission: {0} is scheduled for deletion", this.title));
                }
                this.readyForDeletion = value;
            }
        }

        /// <summary>
        /// Delegates to the constructor, so casting a null response yields an empty mission rather
        /// than null.
        /// </summary>
        public static explicit operator DefaultMission(MissionResponse mission) {
            DefaultMission missionData = new DefaultMission(mission);
            return missionData; 
        }

    }
}
