/*
 * Builds outgoing request bodies and folds server replies back into the local user profile. The
 * Set* methods chain from the top down: each calls the level above it, then a Convert* step turns
 * the model into its response type and makes it the only child of its parent, which gives a single
 * path from mission to game, pack, level and level object. GetAppResponse then wraps the last
 * mission built and serializes it with LitJson, so a Set* call must come first. On the way back,
 * ParseAppResponse picks the profile, merges missions and the default mission's packs into it,
 * applies each message's code to that profile, and then stores it back in the shared profile list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Valtelor;

/// <summary>
/// AppDataHelper is responsible for taking resource model data and turning it into JSON to be PUT or POST
/// It is also responsible for parsing JSON data into AppData (the models)
/// </summary>
public class AppDataHelper
{
	/// <summary>
	/// Rebuilt from scratch on every GetAppResponse call, so nothing carries over between requests.
	/// </summary>
	private AppResponse appResponse;
	/// <summary>
	/// Root of the outgoing tree, replaced by every SetMission call and read by GetAppResponse;
	/// before any Set* call it is null, and that null ends up in the missions list.
	/// </summary>
	private MissionResponse missionResponse;
	private GameResponse gameResponse;
	/// <summary>
	/// Each model field is paired with the response built from it; when a model is null, the
	/// Convert* step puts in a fresh empty model so later steps in the chain never see null here.
	/// </summary>
	private PackResponse packResponse;
	private DefaultGamePack packData;
	private LevelResponse levelResponse;
	private DefaultGameLevel levelData;
	private LevelObjectResponse levelObjectResponse;
	private DefaultGameLevelObject levelObjectData;
	/// <summary>
	/// Read once, when the helper is constructed, so MenuManager must already have a current
	/// profile; if the current profile is swapped later, this helper keeps the one it captured.
	/// </summary>
	private UserProfile currentProfile = MenuManager.Instance.profiles.currentProfile;

	public AppDataHelper()
	{
	}

    public bool MarkMissionsForDeletionEnabled { get; set; }
    public bool MarkGamesForDeletionEnabled { get; set; }
    /// <summary>
    /// When true, ParseDefaultPacks flags profile packs that are missing from the default game's
    /// pack list before it merges the new packs in.
    /// </summary>
    public bool MarkPacksForDeletionEnabled { get; set; }

    #region POST Methods

    /// <summary>
    /// The profile and message parts are sent empty, and the missions list always holds exactly one
    /// entry: the mission tree from the latest Set* call.
    /// </summary>
    public string GetAppResponse()
	{
		appResponse = new AppResponse();
		appResponse.missions = new MissionListResponse();
        appResponse.profile = new ProfileResponse();
        appResponse.messages = new MessageListResponse();
		appResponse.missions.items = new MissionResponse[1];
        appResponse.missions.items[0] = missionResponse;
		appResponse.missions.count = 1;

        // Stays empty if serialization throws, so callers get an empty string instead of an
        // exception.
        string appResponseJSON = string.Empty;

        try
        {
            appResponseJSON = JsonMapper.ToJson(appResponse);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
        }
        return appResponseJSON;
    }

    /// <summary>
    /// Starts a new tree, which drops any game, pack or level built by earlier calls; the invite
    /// status comes from MenuManager's active mission, not from a lookup by missionId.
    /// </summary>
    public void SetMission(int missionId)
    {
        missionResponse = new MissionResponse();
        missionResponse.missionId = missionId;
        missionResponse.inviteStatus = MenuManager.Instance.ActiveMission.inviteStatus; //Mission status of active mission
        // Left with no items here; SetGame fills in the single game.
        missionResponse.games = new GameListResponse();
    }

    /// <summary>
    /// Rebuilds the mission first, so the game always hangs under a fresh mission with the given
    /// id.
    /// </summary>
    public void SetGame(int missionId, int gameId)
    {
        SetMission(missionId);
        gameResponse = new GameResponse();
        gameResponse.gameId = gameId;
        gameResponse.packs = new PackListResponse();

        missionResponse.games.items = new GameResponse[1];
        missionResponse.games.items[0] = gameResponse;
        missionResponse.games.count = 1;
    }

    /// <summary>
    /// Looks the pack up in the profile captured at construction; if the lookup gives null,
    /// ConvertPack sends an empty pack instead.
    /// </summary>
    public void SetPack(int missionId, int gameId, int packId)
    {
        SetGame(missionId, gameId);
        packData = currentProfile.getGamePackById(packId);
        ConvertPack(ActionType.DATA.ToString());
    }

    /// <summary>
    /// Same as the id overload, but uses the caller's pack object as is, without a profile lookup.
    /// </summary>
    public void SetPack(int missionId, int gameId, DefaultGamePack pack)
    {
        SetGame(missionId, gameId);
        packData = pack;
        ConvertPack(ActionType.DATA.ToString());
    }

    /// <summary>
    /// Needs gameResponse from SetGame. The null branch also makes an empty level list, so a
    /// following ConvertLevel has somewhere to attach its level.
    /// </summary>
    private void ConvertPack(string action)
    {
        if (packData != null)
        {
            packResponse = (PackResponse)packData;
        }
        else
        {
            // Replacing null with a blank pack keeps later steps working; for example,
            // SetLevelPermissions calls packData.getGameLevelById right after this.
            packData = new DefaultGamePack();
            packResponse = new PackResponse();
            packResponse.levels = new LevelListResponse();
        }
        gameResponse.packs.items = new PackResponse[1];
        gameResponse.packs.items[0] = packResponse;
        gameResponse.packs.count = 1;
    }

	/// <summary>
	/// The source is picked in a fixed order. A levelId of 0 always means the active level, even
	/// when packId is -1 or -2. Otherwise packId -1 reads the saved pack, -2 reads the community
	/// pack, and any other value reads the profile's own packs. For example, (packId -1, levelId 5)
	/// gives level 5 of savedPack.
	/// </summary>
	public void SetLevel(int missionId, int gameId, int packId, int levelId, string action)
	{
		// For packId -1 or -2 this also runs a pack lookup with that negative id; if the lookup
		// returns null, an empty pack stands in for it in the request.
		SetPack(missionId, gameId, packId);
		
        if (levelId == 0) //means this is a new level to publish
            levelData = MenuManager.Instance.ActiveLevel;
        else if (packId == -1) // not saved in their main packs, so get it from there
            levelData = currentProfile.savedPack.getGameLevelById(levelId);
        else if (packId == -2) //means this is community levels listing (from 1 level preview from a search)
            levelData = currentProfile.communityPack.getGameLevelById(levelId);
        else // get it from the packs they actually have
			levelData = currentProfile.getGameLevelById(packId, levelId);

		ConvertLevel(action);
	}

    /// <summary>
    /// Takes the caller's pack and level directly, without any profile lookup.
    /// </summary>
    public void SetLevel(int missionId, int gameId, DefaultGamePack pack, DefaultGameLevel level, string action)
    {
        SetPack(missionId, gameId, pack);
        levelData = level;
        ConvertLevel(action);
    }

    /// <summary>
    /// Stamps the caller's action on the level and, when present, on its permissions list. It
    /// relies on packResponse.levels being non-null, which is guaranteed in the empty-pack branch
    /// and otherwise depends on the pack conversion.
    /// </summary>
    private void ConvertLevel(string action)
	{
        if (levelData != null)
        {
            levelResponse = (LevelResponse)levelData;
        }
        else
        {
            levelData = new DefaultGameLevel();
            levelResponse = new LevelResponse();
            levelResponse.gameObjects = new LevelObjectListResponse();
        }
        levelResponse.action = action;
        if (levelResponse.userPermissionsList != null)
        {
            levelResponse.userPermissionsList.action = action;
        }
		// The level becomes the pack's only level, replacing whatever list the pack conversion
		// produced.
		packResponse.levels.items = new LevelResponse[1];
		packResponse.levels.items[0] = levelResponse;
		packResponse.levels.count = 1;
	}

    /// <summary>
    /// The level is fetched from the pack by the given level's id, so the pack's own instance is
    /// the one that gets changed and converted, not the caller's object.
    /// </summary>
    public void SetLevelPermissions(int missionId, int gameId, DefaultGamePack pack, DefaultGameLevel level, List<UserPermissionsData> permissions, string action)
    {
        SetPack(missionId, gameId, pack);
        levelData = packData.getGameLevelById(level.GameLevelId);

        // A null or empty list leaves the level's existing permissions as they are, so this call
        // cannot clear them.
        if (permissions != null && permissions.Count > 0)
        {
            // This changes the level object held inside the pack, so the new permissions stay on
            // that model after the request is built.
            levelData.permissions = permissions;
        }

        ConvertLevel(action);
    }

    /// <summary>
    /// The object is looked up by id across the whole captured profile, not inside the chosen
    /// level.
    /// </summary>
    public void SetLevelObject(int missionId, int gameId, int packId, int levelId, int levelObjectId, string action)
	{
        // The level is built with the DATA action, so only the level object carries the caller's
        // action.
        SetLevel(missionId, gameId, packId, levelId, ActionType.DATA.ToString());
        levelObjectData = currentProfile.getGameLevelObjectById(levelObjectId);
        ConvertLevelObject(action);
	}

    // This should be called to set an object at a specific level within an app 
    // (typically to simulate that an app has objects in it to causing a messages to return back 'levelObjectCompleted')
    public void SetLevelObject(int missionId, int gameId, DefaultGamePack pack, DefaultGameLevel level, DefaultGameLevelObject levelObject, string action)
    {
        // DATA keeps the parent level unchanged on the server side of the request; only the object
        // below carries the caller's action.
        SetLevel(missionId, gameId, pack, level, ActionType.DATA.ToString());
        levelObjectData = levelObject;
        ConvertLevelObject(action);
    }

    /// <summary>
    /// Needs levelResponse.gameObjects to exist; the empty-level branch of ConvertLevel creates it,
    /// and otherwise it comes from the level conversion.
    /// </summary>
    private void ConvertLevelObject(string action)
    {
        if (levelObjectData != null)
        {
            levelObjectResponse = (LevelObjectResponse)levelObjectData;
        }
        else
        {
            levelObjectData = new DefaultGameLevelObject();
            levelObjectResponse = new LevelObjectResponse();
        }
        levelObjectResponse.action = action;
        levelResponse.gameObjects.items = new LevelObjectResponse[1];
        levelResponse.gameObjects.items[0] = levelObjectResponse;
        levelResponse.gameObjects.count = 1;
    }

	#endregion

	#region Data Parsing Methods
    
	
	/// <summary>
	/// Without a callback, messages are applied to the profile but not reported to anyone.
	/// </summary>
	public MissionResponse ParseAppResponse(AppResponse appResponse)
    {
        return ParseAppResponse(appResponse, null);
    }

    /// <summary>
    /// Uses the profile MenuManager holds right now, not the one this helper captured at
    /// construction.
    /// </summary>
    public MissionResponse ParseAppResponse(AppResponse appResponse, Action<MessageData> onHandleMessage)
    {
        return ParseAppResponse(MenuManager.Instance.profiles.currentProfile, appResponse, onHandleMessage);
    }

    public MissionResponse ParseAppResponse(string accountId, AppResponse appResponse)
    {
        return ParseAppResponse(accountId, appResponse, null);
    }

    /// <summary>
    /// If no profile matches accountId, the main overload logs an error and returns null.
    /// </summary>
    public MissionResponse ParseAppResponse(string accountId, AppResponse appResponse, Action<MessageData> onHandleMessage)
    {
        UserProfile profile = null;
        profile = MenuManager.Instance.profiles.getProfile(accountId);
        return ParseAppResponse(profile, appResponse, onHandleMessage);
    }

    public MissionResponse ParseAppResponse(UserProfile profile, AppResponse appResponse)
    {
        return ParseAppResponse(profile, appResponse, null);
    }

    /// <summary>
    /// Returns the first mission in the response, or null when either input is null or the response
    /// has no missions.
    /// </summary>
    public MissionResponse ParseAppResponse(UserProfile profile, AppResponse appResponse, Action<MessageData> onHandleMessage)
    {
        if (profile == null)
        {
            Debug.LogError("Profile provided to ParseAppResponse was null!");
            return null;
        }
        if (appResponse == null)
        {
            Debug.LogError("AppResponse provided to ParseAppResponse was null!");
            return null;
        }

        MissionResponse missionResponse = null;

        UserProfile profileForChanges = null;

        // if the app response was for a specific profile
        if (appResponse.profile != null && appResponse.profile.profileInfo != null)
        {
            // The id goes through a string because getProfile is keyed by string, and it is parsed
            // back to int for the UserProfile constructor.
            string accountId = appResponse.profile.profileInfo.accountId.ToString();
            MenuManager.Instance.profiles.UpdateProfile(new UserProfile(int.Parse(accountId), appResponse.profile));

            //need to pull the new object in, so we modify the one we have a reference to
            profileForChanges = MenuManager.Instance.profiles.getProfile(accountId);
        }
        else
        {
            profileForChanges = profile;
        }

        // Missions are merged before messages are handled, so messages that point at missions just
        // returned by the server can find them in the profile.
        missionResponse = ParseMissions(appResponse.missions, profileForChanges);
        ParseMessages(appResponse, profileForChanges, onHandleMessage);

        MenuManager.Instance.profiles.UpdateProfile(profileForChanges, true);

        //must also update the currentProfile since they will no longer be equal
        if (profileForChanges.profileInfo != null && MenuManager.Instance.LoginAccountId == profileForChanges.profileInfo.accountId)
        {
            MenuManager.Instance.profiles.currentProfile = profileForChanges;
        }

        return missionResponse;
    }

	/// <summary>
	/// Matching is by missionId: an existing mission is removed and the new one is appended, so
	/// replaced missions move to the end of the list. Items whose conversion gives null are
	/// skipped. An empty list returns null.
	/// </summary>
	public MissionResponse ParseMissions(MissionListResponse missions, UserProfile profile)
	{
		if(missions == null)
			return null;

        foreach(MissionResponse response in missions.items)
		{
            DefaultMission newMission = (DefaultMission)response;
            if (newMission != null)
            {
                DefaultMission mission = profile.getMissionByID(response.missionId);
                if (mission != null)
                    profile.missions.Remove(mission);

                profile.missions.Add(newMission);
            }
        }

        // Runs on every call, even when this response did not include mission 0, because it reads
        // the default mission from the profile itself.
        ParseDefaultPacks(profile);

        //note: this could return an incorrect response if there were more than 1 missions coming back in the list
        if (missions.items.Length > 0)
            return missions.items[0];

        return null;
	}
	
	/// <summary>
	/// Only the first game's packs are merged, and a count of 0 does nothing; any other games in
	/// the list are ignored.
	/// </summary>
	public void ParseGames(GameListResponse games, UserProfile profile)
	{
		if(games.count > 0)
		{
			GameResponse gameResponse = games.items[0];

			ParsePacks(gameResponse.packs, profile);	
		}
	}

	/// <summary>
	/// Packs are routed by id: positive ids replace the profile pack with the same id, -1 merges
	/// into savedPack, -2 merges into communityPack, and 0 or anything below -2 is ignored.
	/// </summary>
	public void ParsePacks(PackListResponse packs, UserProfile profile)
	{
		if (packs.count > 0)
		{
			foreach(PackResponse response in packs.items)
			{
				DefaultGamePack newPack = (DefaultGamePack)response;
				if (newPack.packId > 0) 
				{
                    DefaultGamePack pack = profile.getGamePackById(newPack.packId);
                    if (pack != null)
                        profile.packs.Remove(pack);
                    profile.packs.Add(newPack);
                } 
                else if (response.packId == -1)
                {
                    // In the -1 pack, a level with id -1 is not stored as a level; its objects
                    // replace the whole myLevelObjects list.
                    foreach (DefaultGameLevel level in newPack.Levels)
					{
                        if (level.GameLevelId == -1)
                        {
                            profile.myLevelObjects.Clear();
                            profile.myLevelObjects.AddRange(level.GameObjects);
                            continue;
                        }
                        // Levels are replaced by id and appended, so an updated level moves to the
                        // end of savedPack.
                        DefaultGameLevel myPackLevel = profile.savedPack.getGameLevelById(level.GameLevelId);
                        if (myPackLevel != null)
                            profile.savedPack.Levels.Remove(myPackLevel);
                        profile.savedPack.Levels.Add(level); // take the existing level for that packData
                    }
                    //must also preserve the old flag that says there is still more results coming
                    profile.savedPack.hasMoreResults = response.levels.hasMoreResults;
                }
                else if (response.packId == -2)
                {
                    foreach (DefaultGameLevel level in newPack.Levels)
					{
                        DefaultGameLevel myPackLevel = profile.communityPack.getGameLevelById(level.GameLevelId);
                        if (myPackLevel != null)
                            profile.communityPack.Levels.Remove(myPackLevel);
                        profile.communityPack.Levels.Add(level); // take the existing level for that packData
                    }
                    //must also preserve the old flag that says there is still more results coming
                    profile.communityPack.hasMoreResults = response.levels.hasMoreResults;
                }
            }
		}
	}

    /// <summary>
    /// Copies the packs of game 0 in mission 0, which ParseMissions may just have replaced, into
    /// the profile's own collections. It uses the same three-way id rule as ParsePacks, but takes
    /// hasMoreResults from the pack model instead of a level list. It returns quietly if mission 0
    /// or game 0 is missing.
    /// </summary>
    public void ParseDefaultPacks(UserProfile profile)
    {
        //ONLY PARSING THE DEFAULT MISSION, since this is an in-game structure that is fixed
        DefaultMission mission = profile.getMissionByID(0);

        if (mission == null)
            return;

        DefaultGame game = mission.getGameById(0);

        if (game == null)
            return;

        List<DefaultGamePack> packs = game.packs;
		
		if (packs.Count > 0)
		{
            // Marking runs before the merge. Profile packs whose id is in the new list are then
            // swapped for the new instances, so only packs the new list lacks keep a true flag.
            if (MarkPacksForDeletionEnabled)
                MarkPacksForDeletion(packs, profile);

            foreach (DefaultGamePack newPack in packs)
            {
                if (newPack.packId > 0)
                {
                    DefaultGamePack pack = profile.getGamePackById(newPack.packId);
                    if (pack != null)
                        profile.packs.Remove(pack);

                    profile.packs.Add(newPack);
                }
                else if (newPack.packId == -1)
                {
                    foreach (DefaultGameLevel level in newPack.Levels)
                    {
                        if (level.GameLevelId == -1)
                        {
                            profile.myLevelObjects.Clear();
                            profile.myLevelObjects.AddRange(level.GameObjects);
                            continue;
                        }

                        DefaultGameLevel myPackLevel = profile.savedPack.getGameLevelById(level.GameLevelId);
                        if (myPackLevel != null)
                            profile.savedPack.Levels.Remove(myPackLevel);
                        profile.savedPack.Levels.Add(level); // take the existing level for that packData
                    }
                    //must also preserve the old flag that says there is still more results coming
                    profile.savedPack.hasMoreResults = newPack.hasMoreResults;
                }
                else if (newPack.packId == -2)
                {
                    foreach (DefaultGameLevel level in newPack.Levels)
                    {
                        DefaultGameLevel myPackLevel = profile.communityPack.getGameLevelById(level.GameLevelId);
                        if (myPackLevel != null)
                            profile.communityPack.Levels.Remove(myPackLevel);
                        profile.communityPack.Levels.Add(level); // take the existing level for that packData
                    }
                    //must also preserve the old flag that says there is still more results coming
                    profile.communityPack.hasMoreResults = newPack.hasMoreResults;
                }
            }
        }
    }

    /// <summary>
    /// Example: profile missions with ids 1, 2 and 3 checked against a list holding only id 2 get
    /// flags true, false and true. An empty list flags every profile mission.
    /// </summary>
    private void MarkMissionsForDeletion(List<DefaultMission> missions, UserProfile profile)
    {
        Debug.Log("Running AppDataHelper.MarkMissonsForDeletion()...");

        // make a copy of the profiles missions before making it ready for deletion (helps so we don't mark deletion twice)
        List<DefaultMission> profileMissionsCopy = new List<DefaultMission>(profile.missions);

        for (int i = 0; i < profileMissionsCopy.Count; i ++)
        {
            bool foundMissionMatch = false;

            // find out if the mission still exists in the profile, if not, mark it for deletion
            foreach (DefaultMission mission in missions)
            {
                if (profileMissionsCopy[i].missionId == mission.missionId)
                {
                    foundMissionMatch = true;
                    break;
                }
            }

            // set the mission flag for deletion based on the earlier search
            profile.missions[i].ReadyForDeletion = !foundMissionMatch;
        }
    }
    
    /// <summary>
    /// Same matching as for missions, by packId: a profile pack is flagged true exactly when no
    /// pack in the given list has its id.
    /// </summary>
    private void MarkPacksForDeletion(List<DefaultGamePack> packs, UserProfile profile)
    {
        Debug.Log("Running AppDataHelper.MarkPacksForDeletion()...");

        // make a copy of the profiles packs before making it ready for deletion (helps so we don't mark deletion twice)
        List<DefaultGamePack> profilePacksCopy = new List<DefaultGamePack>(profile.packs);

        for (int i = 0; i < profilePacksCopy.Count; i ++)
        {
            bool foundPackMatch = false;

            // find out if the packData still exists in the profile, if not, mark it for deletion
            foreach (DefaultGamePack pack in packs)
            {
                if (profilePacksCopy[i].packId == pack.packId)
                {
                    foundPackMatch = true;
                    break;
                }
            }

            // set the packData flag for deletion based on the earlier search
            profile.packs[i].ReadyForDeletion = !foundPackMatch;
        }
    }

    /// <summary>
    /// The shared message list is cleared on every call, even when the response has no messages, so
    /// it only ever holds the latest response's messages.
    /// </summary>
    private void ParseMessages(AppResponse appResponse, UserProfile profile, Action<MessageData> onHandleMessages)
    {
        MenuManager.Instance.profiles.messageList.Clear();

        if(appResponse.messages != null && appResponse.messages.count > 0)
        {
            foreach(MessageResponse response in appResponse.messages.items)
            {
                MessageData msgData = (MessageData)response;
                MenuManager.Instance.profiles.messageList.Add(msgData);
                // The profile is updated before the callback runs, so the callback sees the state
                // after the message has been applied.
                HandleMessage(msgData, profile);
                if (onHandleMessages != null)
                    onHandleMessages(msgData);
            }
        }
    }

    /// <summary>
    /// Dispatches on the message code: 2xxx codes touch tickets and purchases, 3xxx missions, 4xxx
    /// games, 5xxx packs, 6xxx levels and 7xxx level objects. Codes with no body do nothing, and
    /// unknown codes only log a warning. When a target is missing locally, or updateValue does not
    /// parse, the message is logged and the profile is left unchanged.
    /// </summary>
    private void HandleMessage(MessageData message, UserProfile profile)
    {
        Debug.Log(string.Format("Handling message ({0})...", message.message));

        switch (message.code)
        {
            /* USER */
            case 2001:
                //deprecated
                break;
            // updateValue is a delta that moves tickets from used to available. For example, with
            // available 10 and used 8, a value of "5" gives 15 and 3, and "-2" gives 8 and 10.
            case 2002: //user profile ticketsAvailable changed
                long ticketsToAdd = 0;
                if (long.TryParse(message.updateValue, out ticketsToAdd))
                {
                    profile.appInfo.ticketsAvailable += ticketsToAdd;
                    profile.appInfo.ticketsUsed -= ticketsToAdd;
                }
                break;

            // ids holds a single item id; the first purchase item with that id gains one unit.
            // updateValue is then added to ticketsAvailable, so its sign sets the direction.
            case 2003: //user purchased item with tickets
                long itemId = 0;
                if (long.TryParse(message.ids, out itemId) && itemId > 0)
                {
                    foreach(PurchaseItemData data in profile.appInfo.purchaseItems)
                    {
                        if(itemId == data.Id)
                        {
                            data.Quantity += 1;
                            break;
                        }
                    }
                }

                long ticketsRequired = 0;
                if (long.TryParse(message.updateValue, out ticketsRequired))
                {
                    profile.appInfo.ticketsAvailable += ticketsRequired;
                }

                break;
            // Adds to the item's quantity like 2003 does, but leaves the ticket counts alone.
            case 2005:
                long itemIdEx = 0;
                if (long.TryParse(message.ids, out itemIdEx) && itemIdEx > 0)
                {
                    foreach (PurchaseItemData data in profile.appInfo.purchaseItems)
                    {
                        if (itemIdEx == data.Id)
                        {
                            data.Quantity += 1;
                            break;
                        }
                    }
                }

                //deprecated
                break;
            case 2006:
                //custom ticket award code
                break;
            // Codes 2007 to 2010 overwrite one counter with an absolute value instead of adding a
            // delta.
            case 2007:
                long updateTickets = 0;
                if (long.TryParse(message.updateValue, out updateTickets))
                {
                    profile.appInfo.ticketsAvailable = updateTickets;
                }
                break;
            case 2008:
                long ticketsEarned = 0;
                if (long.TryParse(message.updateValue, out ticketsEarned))
                {
                    profile.appInfo.ticketsEarned = ticketsEarned;
                }
                break;
            case 2009:
                long ticketsPurchased = 0;
                if (long.TryParse(message.updateValue, out ticketsPurchased))
                {
                    profile.appInfo.ticketsPurchased = ticketsPurchased;
                }
                break;
            case 2010:
                long ticketsUsed = 0;
                if (long.TryParse(message.updateValue, out ticketsUsed))
                {
                    profile.appInfo.ticketsUsed = ticketsUsed;
                }
                break;
            // The timestamp is stored even when parsing fails, because TryParse sets the out value
            // to 0, so 0 is stored.
            case 2011:
                long multicastTimestamp = 0;
                long.TryParse(message.updateValue, out multicastTimestamp);
                MenuManager.Instance.StoreMissionUpdateTimestamp(multicastTimestamp);
                break;
            /* MISSION */
            case 3001: //user scored the mission, points updated
                // GetIds only adds keys for numeric entries, so a message without a numeric first
                // id makes this indexer throw KeyNotFoundException.
                Dictionary<string, int> ids = GetIds(message);

                DefaultMission mission3001 = profile.getMissionByID(ids["mission"]);

                if (mission3001 == null)
                {
                    Debug.LogError(string.Format("Skipping scoring mission because mission {0} does not exist locally!", ids["mission"]));
                    break;
                }

                int missionScore = 0;
                if (int.TryParse(message.updateValue, out missionScore))
                {
                    // Only the first score slot is used; it is created when the mission has no
                    // scores yet.
                    if (mission3001.scores.Count == 0)
                        mission3001.scores.Add(new ScoreData());
                    mission3001.scores[0].points = missionScore;
                    Debug.Log(string.Format("Score parsed for mission: {0}, value: {1}", mission3001.missionId, missionScore));
                }
                else
                {
                    Debug.LogError("Mission score couldn't be parsed");
                }
                break;

            // updateValue is matched to MissionInviteStatus by name, ignoring case. An unknown
            // name is logged and the status is left unchanged, and the completion analytic is sent
            // only when the new status is COMPLETED.
            case 3002: //user completed the mission
                Dictionary<string, int> ids3002 = GetIds(message);

                DefaultMission mission3002 = profile.getMissionByID(ids3002["mission"]);

                if (mission3002 == null)
                {
                    Debug.LogError(string.Format("Skipping completing mission because mission {0} does not exist locally!", ids3002["mission"]));
                    break;
                }

                try
                {
                    mission3002.InviteStatus = (MissionInviteStatus)Enum.Parse(typeof(MissionInviteStatus), message.updateValue, true);//true ignores the case

                    //Track the app invite message send
                    if(mission3002.InviteStatus == MissionInviteStatus.COMPLETED) {
                        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Completed, mission3002.missionId);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                    Debug.LogError(string.Format("{0} could not be parsed into MissionInviteStatus.  Most likely this will occur on production server", message.updateValue));
                    break;
                }
				
                break;
            case 3003:
                break;
            case 3004:
                break;
            case 3005: //user skipped the mission - mark it as complete
                break;
            case 3006:
                break;
            /* GAME */
            case 4001: //user scored the game, points updated
                Dictionary<string, int> ids4001 = GetIds(message);

                DefaultGame game4001 = null;

                DefaultMission mission4001 = profile.getMissionByID(ids4001["mission"]);

                if (mission4001 == null)
                {
                    Debug.LogError(string.Format("Skipping scoring game because mission {0} does not exist locally!", ids4001["mission"]));
                }
                else
                {
                    game4001 = mission4001.getGameById(ids4001["game"]);

                    if (game4001 == null)
                    {
                        Debug.LogError(string.Format("Skipping scoring game because game {0} does not exist locally!", ids4001["game"]));
                        break;
                    }

                    int gameScore = 0;
                    if (int.TryParse(message.updateValue, out gameScore))
                    {
                        if (game4001.scores.Count == 0)
                            game4001.scores.Add(new ScoreData());
                        game4001.scores[0].points = gameScore;
                        Debug.Log(string.Format("Score parsed for game: {0}, value: {1}", game4001.gameId, gameScore));
                    }
                    else
                    {
                        Debug.LogError("Game score couldn't be parsed");
                    }
                }
                break;
            // Only sets the completed flag; the game's scores and the status of its packs are not
            // touched.
            case 4002: //user completed the game
                Dictionary<string, int> ids4002 = GetIds(message);

                DefaultGame game4002 = null;

                DefaultMission mission4002 = profile.getMissionByID(ids4002["mission"]);

                if (mission4002 == null)
                {
                    Debug.LogError(string.Format("Skipping completing game because mission {0} does not exist locally!", ids4002["mission"]));
                }
                else
                {
                    game4002 = mission4002.getGameById(ids4002["game"]);

                    if (game4002 == null)
                    {
                        Debug.LogError(string.Format("Skipping completing game because game {0} does not exist locally!", ids4002["game"]));
                        break;
                    }
                    game4002.completed = true;
                }
                break;
            case 4003:
                break;
            case 4004:
                break;
            case 4005:
                break;
            case 4006:
                break;
                
            /* PACK */
            case 5001: //user scored the packData, points updated
                break;
            case 5002: //user completed the packData
                Dictionary<string, int> ids5002 = GetIds(message);

                DefaultGamePack pack = null;

                // With mission 0 and game 0, the pack is looked up in profile.packs, where
                // ParseDefaultPacks put the default game's packs; any other ids walk the mission
                // and then the game.
                if (ids5002["mission"] == 0 && ids5002["game"] == 0) //temp/valtelor games
                {
                    pack = profile.getGamePackById(ids5002["pack"]);
                }
                else
                {
                    DefaultMission mission5002 = profile.getMissionByID(ids5002["mission"]);

                    if (mission5002 == null)
                    {
                        Debug.LogError(string.Format("Skipping completing pack because mission {0} does not exist locally!", ids5002["mission"]));
                        break;
                    }
                    DefaultGame game5002 = mission5002.getGameById(ids5002["game"]);

                    if (game5002 == null)
                    {
                        Debug.LogError(string.Format("Skipping completing pack because game {0} does not exist locally!", ids5002["game"]));
                        break;
                    }
                    pack = game5002.getPackById(ids5002["pack"]);
                }
                
                if (pack == null)
                {
                    Debug.LogError(string.Format("Skipping completing pack because pack {0} does not exist locally!", ids5002["pack"]));
                    break;
                }

                pack.completed = true;
                break;
            case 5003:
                break;
            case 5004:
                break;
            // ids is read as one whole integer here, not through GetIds; if it does not parse, the
            // lookup uses id 0.
            case 5005: // user downloaded pack, mark as downloaded
                int packDownloadedId = 0;
                int.TryParse(message.ids, out packDownloadedId);
                DefaultGamePack packDownloaded = profile.getGamePackById(packDownloadedId);

                if(packDownloaded != null)
                {
                    packDownloaded.downloaded = true;
                }

                break;
            case 5006:
                break;
            /* LEVEL */
            case 6001: //user scored the level, points updated
                // Finds the level through the same two paths as 5002, then stores the score in its
                // first score slot.
                Dictionary<string, int> ids6001 = GetIds(message);
                
                DefaultGameLevel level6001 = null;

                if (ids6001["mission"] == 0 && ids6001["game"] == 0) //temp/valtelor games
                {
                    level6001 = profile.getGameLevelById(ids6001["pack"],ids6001["level"]);
                }
                else
                {
                    DefaultMission mission6001 = profile.getMissionByID(ids6001["mission"]);

                    if (mission6001 == null)
                    {
                        Debug.LogError(string.Format("Skipping scoring level because mission {0} does not exist locally!", ids6001["mission"]));
                        break;
                    }
                    DefaultGame game6001 = mission6001.getGameById(ids6001["game"]);

                    if (game6001 == null)
                    {
                        Debug.LogError(string.Format("Skipping scoring level because game {0} does not exist locally!", ids6001["game"]));
                        break;
                    }
                    DefaultGamePack pack6001 = game6001.getPackById(ids6001["pack"]);

                    if (pack6001 == null)
                    {
                        Debug.LogError(string.Format("Skipping scoring level because pack {0} does not exist locally!", ids6001["pack"]));
                        break;
                    }
                    level6001 = pack6001.getGameLevelById(ids6001["level"]);
                }

                if (level6001 == null)
                {
                    Debug.LogError(string.Format("Skipping scoring level because level {0} does not exist locally!", ids6001["level"]));
                    break;
                }

                int levelScore = 0;
                if (int.TryParse(message.updateValue, out levelScore))
                {
                    if (level6001.scores.Count == 0)
                        level6001.scores.Add(new ScoreData());
                    level6001.scores[0].points = levelScore;
                    Debug.Log(string.Format("Score parsed for level: {0}, value: {1}", level6001.GameLevelId, levelScore));
                }
                else
                {
                    Debug.LogError("Level score couldn't be parsed");
                }

                break;
            // Marks the level completed and unlocked. The next level is unlocked only on the
            // mission, game and pack path, because on the mission 0 / game 0 path pack6002 stays
            // null.
            case 6002: //user completed the level
                Dictionary<string, int> ids6002 = GetIds(message);

                DefaultGameLevel level6002 = null;
                DefaultGamePack pack6002 = null;

                if (ids6002["mission"] == 0 && ids6002["game"] == 0) //temp/valtelor games
                {
                    level6002 = profile.getGameLevelById(ids6002["pack"],ids6002["level"]);
                }
                else
                {
                    DefaultMission mission = profile.getMissionByID(ids6002["mission"]);

                    if (mission == null)
                    {
                        Debug.LogError(string.Format("Skipping completing level because mission {0} does not exist locally!", ids6002["mission"]));
                        break;
                    }

                    DefaultGame game = mission.getGameById(ids6002["game"]);

                    if (game == null)
                    {
                        Debug.LogError(string.Format("Skipping completing level because game {0} does not exist locally!", ids6002["game"]));
                        break;
                    }
                    pack6002 = game.getPackById(ids6002["pack"]);

                    if (pack6002 == null)
                    {
                        Debug.LogError(string.Format("Skipping completing level because pack {0} does not exist locally!", ids6002["pack"]));
                        break;
                    }
                    level6002 = pack6002.getGameLevelById(ids6002["level"]);
                }
                
                if (level6002 == null)
                {
                    Debug.LogError(string.Format("Skipping completing level because level {0} does not exist locally!", ids6002["level"]));
                    break;
                }

                level6002.completed = true;
                level6002.locked = false;

                if (pack6002 != null)
                {
                    // For example, completing the level at index 2 of 5 unlocks index 3, while
                    // completing the last level gives index 5, which equals Count, so nothing more
                    // is unlocked.
                    int index = pack6002.Levels.IndexOf(level6002) + 1;
                    if (index < pack6002.Levels.Count)
                    {
                        // found the next level, so unlock it
                        pack6002.Levels[index].locked = false;
                    }
                }
                
                break;
            case 6003:
                break;
            case 6004:
                break;
            case 6005:
                break;
            case 6006:
                Debug.LogWarning("Level Tickets code recv'd");
                break;
            /* LEVEL OBJECTS */
            case 7001: //user scored the level object, points updated
                // Resolves the level as in 6001, then finds the object inside it by the fifth id
                // before storing the score.
                Dictionary<string, int> ids7001 = GetIds(message);

                DefaultGameLevel level7001 = null;

                if (ids7001["mission"] == 0 && ids7001["game"] == 0) //temp/valtelor games
                {
                    level7001 = profile.getGameLevelById(ids7001["pack"], ids7001["level"]);
                }
                else
                {
                    DefaultMission mission7001 = profile.getMissionByID(ids7001["mission"]);

                    if (mission7001 == null)
                    {
                        Debug.LogError(string.Format("Skipping scoring object because mission {0} does not exist locally!", ids7001["mission"]));
                        break;
                    }

                    DefaultGame game7001 = mission7001.getGameById(ids7001["game"]);

                    if (game7001 == null)
                    {
                        Debug.LogError(string.Format("Skipping scoring object because game {0} does not exist locally!", ids7001["game"]));
                        break;
                    }

                    DefaultGamePack pack7001 = game7001.getPackById(ids7001["pack"]);

                    if (pack7001 == null)
                    {
                        Debug.LogError(string.Format("Skipping scoring object because pack {0} does not exist locally!", ids7001["pack"]));
                        break;
                    }

                    level7001 = pack7001.getGameLevelById(ids7001["level"]);
                }

                if (level7001 == null)
                {
                    Debug.LogError(string.Format("Skipping scoring object because level {0} does not exist locally!", ids7001["level"]));
                    break;
                }
                DefaultGameLevelObject obj7001 = level7001.getLevelObjectById(ids7001["object"]);

                if (obj7001 == null)
                {
                    Debug.LogError(string.Format("Skipping scoring object because object {0} does not exist locally!", ids7001["object"]));
                    break;
                }
                
                int objectScore = 0;
                if (int.TryParse(message.updateValue, out objectScore))
                {
                    if (obj7001.scores.Count == 0)
                        obj7001.scores.Add(new ScoreData());
                    obj7001.scores[0].points = objectScore;
                    Debug.Log(string.Format("Score parsed for object: {0}, value: {1}", obj7001.GameObjectId, objectScore));
                }
                else
                {
                    Debug.LogError("Object score couldn't be parsed");
                }
                break;
            case 7002:
                break;
            case 7003:
                break;
            case 7004:
                break;
            case 7005:
                break;
            case 7006:
                Debug.LogWarning("Object Tickets code recv'd");
                break;
            default:
                Debug.LogWarning(string.Format("A message with code {0} came in. I didn't know what to do with it...", message.code));
                break;
        }

    }

    /// <summary>
    /// Splits ids on commas and maps positions to mission, game, pack, level and object, trimming
    /// each entry. Positions that are missing or not numeric leave their key out. For example, "4,
    /// 2,7" gives mission 4, game 2 and pack 7, with no level or object keys.
    /// </summary>
    public Dictionary<string, int> GetIds(MessageData message)
    {
        Dictionary<string, int> ids = new Dictionary<string, int>();
        string[] parsedIds = message.ids.Split(','); // "m,g,p,l,o"
        int numIds = parsedIds.Length;

        int num = 0;

        if (numIds >= 1 && int.TryParse(parsedIds[0].Trim(), out num)) // Missions
            ids["mission"] = num;

        if (numIds >= 2 && int.TryParse(parsedIds[1].Trim(), out num)) // Games
            ids["game"] = num;

        if (numIds >= 3 && int.TryParse(parsedIds[2].Trim(), out num)) // Packs
            ids["pack"] = num;

        if (numIds >= 4 && int.TryParse(parsedIds[3].Trim(), out num)) // Levels
            ids["level"] = num;

        if (numIds >= 5 && int.TryParse(parsedIds[4].Trim(), out num)) // Objects
            ids["object"] = num;

        return ids;
    }

	#endregion
}
