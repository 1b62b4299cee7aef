using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Valtelor
{
    /// <summary>
    /// Everything the app keeps about one account: its profile, app (tickets, purchases) and friend info,
    /// the packs and missions it has, its own saved levels (savedPack, myLevelObjects) and the community
    /// levels it has looked at (communityPack). AppDataHelper fills it from the server's responses and
    /// MenuManager.Instance.profiles saves it to disk with the XmlSerializer.
    /// </summary>
    [Serializable]
    [XmlRoot("UserProfile")]
    public class UserProfile
    {
        /// <summary>
        /// A new (guest) profile, with empty info, no friend info (its readers check for none) and no packs or missions.
        /// </summary>
        public UserProfile()
        {
            // XmlSerializer needs this public parameterless constructor. Whatever the file holds
            // overwrites these defaults.
            this.profileInfo = new ProfileInfoData();
            this.appInfo = new AppInfoData();
            this.username = this.profileInfo.username;
        }

        /// <summary>
        /// profile itself must not be null, but any of its three parts may be.
        /// </summary>
        public UserProfile(int id, ProfileResponse profile)
            : this(id, profile.profileInfo, profile.appInfo, profile.friendInfo)
        {
        }

        public UserProfile(int id, ProfileInfo profileInfo, AppInfo appInfo)
            : this(id, profileInfo, appInfo, null)
        {
        }

        /// <summary>
        /// A profile from the server's info. A part given as null stays null: the response had nothing
        /// for it, so the profile store keeps what it had.
        /// </summary>
        public UserProfile(int id, ProfileInfo profileInfo, AppInfo appInfo, FriendInfo friendInfo)
        {
            // Field initializers still run here, so packs, missions, both special packs and
            // myLevelObjects are never null after construction.
            this.accountId = id;
            if (profileInfo != null)
            {
                this.profileInfo = (ProfileInfoData) profileInfo;
                // username is set only together with profileInfo; without info it stays null.
                this.username = this.profileInfo.username;
            }
            if (appInfo != null)
            {
                this.appInfo = new AppInfoData(appInfo);
            }
            if (friendInfo != null)
            {
                this.friendInfo = new FriendInfoData(friendInfo);
            }
        }

        [XmlElement("accountId", Type = typeof (int))]
        public int accountId;

        [XmlElement("username", Type = typeof (string))]
        public string username;

        [XmlElement("profileInfo", Type = typeof (ProfileInfoData))]
        public ProfileInfoData profileInfo;

        [XmlElement("appInfo", Type = typeof (AppInfoData))]
        public AppInfoData appInfo;

        [XmlElement("friendInfo", Type = typeof (FriendInfoData))]
        public FriendInfoData friendInfo;

        [XmlArray("packs")]
        public List<DefaultGamePack> packs = new List<DefaultGamePack>();

        [XmlArray("missions")]
        public List<DefaultMission> missions = new List<DefaultMission>();

        /// <summary>
        /// The levels the user made and saved (pack -1).
        /// </summary>
        [XmlElement("savedPack", Type = typeof (DefaultGamePack))]
        public DefaultGamePack savedPack = new DefaultGamePack() { packId = (int) DefaultPackId.REAL_DEACTIVATED };

        /// <summary>
        /// The community levels listed or previewed (pack -2).
        /// </summary>
        [XmlElement("communityPack", Type = typeof (DefaultGamePack))]
        public DefaultGamePack communityPack = new DefaultGamePack() { packId = (int) DefaultPackId.COMMUNITY };

        /// <summary>
        /// The game objects of the user's own objects level (level -1 of pack -1).
        /// </summary>
        [XmlArray("myLevelObjects")]
        public List<DefaultGameLevelObject> myLevelObjects = new List<DefaultGameLevelObject>();

        /// <summary>
        /// The name the user shows as, written as the author of the levels they make.
        /// </summary>
        [XmlIgnore]
        public string name
        {
            get
            {
                // profileInfo is null when the server sent no profile info, and the author name is
                // then empty.
                if (profileInfo == null)
                {
                    return string.Empty;
                }
                return profileInfo.getDisplay();
            }
        }

        /// <summary>
        /// The two negative ids return the fixed packs and never search packs; an unknown id gives
        /// null.
        /// </summary>
        public DefaultGamePack getGamePackById(int packId)
        {
            if (packId == (int) DefaultPackId.REAL_DEACTIVATED)
            {
                return savedPack;
            }
            if (packId == (int) DefaultPackId.COMMUNITY)
            {
                return communityPack;
            }
            return packs.Find(delegate(DefaultGamePack obj)
                                  {
                                      return obj.packId == packId;
                                  });
        }

        public DefaultGameLevel getGameLevelById(int packId, int levelId)
        {
            // An unknown pack gives null here instead of throwing.
            DefaultGamePack pack = getGamePackById(packId);
            if (pack == null)
            {
                return null;
            }
            return pack.getGameLevelById(levelId);
        }

        /// <summary>
        /// Searches only the user's own objects; the first match wins, or null if none matches.
        /// </summary>
        public DefaultGameLevelObject getGameLevelObjectById(int levelObjectId)
        {
            return myLevelObjects.Find(delegate(DefaultGameLevelObject obj)
                                           {
                                               return obj.GameObjectId == levelObjectId;
                                           });
        }

        public DefaultMission getMissionByID(int missionId)
        {
            return missions.Find(delegate(DefaultMission obj)
                                     {
                                         return obj.missionId == missionId;
                                     });
        }

        /// <summary>
        /// Puts a level into the community pack (so it can be previewed and played as pack -2),
        /// in place of the one with the same id.
        /// </summary>
        public void AddLevelToCommunity(DefaultGameLevel level)
        {
            // Replacing at the same index keeps the list order and adds no second entry for that
            // id.
            DefaultGameLevel existing = communityPack.getGameLevelById(level.GameLevelId);
            if (existing == null)
            {
                communityPack.Levels.Add(level);
            }
            else
            {
                communityPack.Levels[communityPack.Levels.IndexOf(existing)] = level;
            }
        }

        public void RemoveItemsReadyForDeletion()
        {
            // Top-level items are dropped first, so the loops below prune only those that remain.
            // The saved and community packs are never removed, only pruned.
            missions.RemoveAll(delegate(DefaultMission obj)
                                   {
                                       if (obj.ReadyForDeletion)
                                       {
                                           Debug.Log(string.Format("Mission: {0} has been deleted!", obj.title));
                                           return true;
                                       }
                                       return false;
                                   });
            packs.RemoveAll(delegate(DefaultGamePack obj)
                                {
                                    if (obj.ReadyForDeletion)
                                    {
                                        Debug.Log(string.Format("Pack: {0} has been deleted!", obj.title));
                                        return true;
                                    }
                                    return false;
                                });
            myLevelObjects.RemoveAll(delegate(DefaultGameLevelObject obj)
                                         {
                                             return obj.ReadyForDeletion;
                                         });
            foreach (DefaultMission mission in missions)
            {
                mission.RemoveItemsReadyForDeletion();
            }
            foreach (DefaultGamePack pack in packs)
            {
                pack.RemoveItemsReadyForDeletion();
            }
            savedPack.RemoveItemsReadyForDeletion();
            communityPack.RemoveItemsReadyForDeletion();
        }

        /// <summary>
        /// Whether one of the user's missions (not the default mission 0) is active, and which.
        /// </summary>
        public bool HasActiveMission(out int missionId)
        {
            DefaultMission mission = missions.Find(delegate(DefaultMission obj)
                                                       {
                                                           // Mission 0 is skipped, so the default mission never
                                                           // counts as active; the first match wins.
                                                           return obj.missionId != 0 && obj.InviteStatus == MissionInviteStatus.ACTIVE;
                                                       });
            // 0 when none is active, which is the same id as the default mission.
            missionId = mission == null ? 0 : mission.missionId;
            return mission != null;
        }

        /// <summary>
        /// Opens the active mission again, over the main menu. When the mission isn't there any more,
        /// onResumeFailed carries on instead.
        /// </summary>
        public void ResumeMission(int missionId, Action onResumeFailed)
        {
            // Checked before MenuManager is touched, so a failed resume leaves the menus as they
            // were.
            if (getMissionByID(missionId) == null)
            {
                Debug.LogError(string.Format("Can't resume mission {0}: it does not exist locally!", missionId));
                if (onResumeFailed != null)
                {
                    onResumeFailed();
                }
                return;
            }
            MenuManager.Instance.MissionId = missionId;
            // The back stack is rebuilt to SelectGameMenu alone, so going back from the preview
            // lands there.
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.PushToBackStack(MenuManager.Instance.SelectGameMenu);
            MenuManager.Instance.ActivateMenu(MenuManager.Instance.MissionPreviewMenu, false, null);
        }
    }
}
