/*
 * Collects a level's name, description and word ordering, summarises who it will be shared with,
 * and sends it to the server. Init counts the static selectedMap entries by connection type to
 * build the audience label, the congratulation text and the assignMission flag. Pressing publish
 * checks the text and, when the level's image has no asset id yet, uploads the screenshot first.
 * The upload's completion or error handler then calls PublishLevel. PublishLevel turns selectedMap
 * into read permissions on MenuManager's active level, serialises the level through AppDataHelper
 * and posts it. On a valid response, the returned level id is stored in the matching local pack,
 * and an alert offers a Facebook share before returning to the user level menu.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

public class PublishDialog : MonoBehaviour, IDialogRenderer {
	
	//--- Connections for the level publish screen ---
	public static Dictionary<string, ConnectionEntity> selectedMap; 
	
	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect titleRect;
	public ARRect nameLabelRect;
	public ARRect nameFieldRect;
	public ARRect descriptionLabelRect;
	public ARRect descriptionAreaRect;
	public ARRect audienceLabelRect;
	public ARRect audienceFieldRect;
	public ARRect wordOrderLabelRect;
	public ARRect fixedToggleRect;
	public ARRect fixedLabelRect;
	public ARRect randomizeToggleRect;
	public ARRect randomizeLabelRect;
    public ARRect buttonRect;
	
	/// <summary>
	/// Both publish and cancel use buttonRect, placed by these positions; with the shared default
	/// they land on the same spot unless changed.
	/// </summary>
	public Vector2 okPos = new Vector2(0.5f, 0.5f);
	public Vector2 cancelPos = new Vector2(0.5f, 0.5f);
	
	/// <summary>
	/// Caps the name text field; the description field is capped separately at 200 characters.
	/// </summary>
	public int levelNameMaxLength = 24;
	
	public Texture2D toggleSelected;
	public Texture2D toggleUnselected;
	
	private string audience = string.Empty;
	private DialogManager dialogManager;
	private APIHandler apiHandler;
	private GUIStyle overlayStyle;
	private GUIStyle imageStyle = null;
	private GUIStyle dialogStyle = null;
	
	public string defaultAudienceResponse = string.Empty;
	/// <summary>
	/// Indexed by the three-bit code built in SetDisplayString; defaultAudienceResponse is used
	/// when the list is too short for that code.
	/// </summary>
	public List<string> audienceResponses = new List<string>();
	
	private string display = string.Empty;
	private string saveFile;
	private string loadFile;
	private bool assignMission;
	private byte[] render;
	private bool publishAudience;
	
	private bool dialogActive;
	private int depth;
	
	
	/*-------------------------------------------------------------------------*/
	/* Interface
	/*-------------------------------------------------------------------------*/
	public int getDialogId() {
		return 206;
	}
	
	public bool isActive() {
		return dialogActive;
	}
	
	public void setActive( bool active ) {
		dialogActive = active;
		if ( active ) {
			Init();
		}  else {
			// Closing, by cancel or after publish, writes 0 to the PublishLevel player pref.
			PlayerPrefs.SetInt("PublishLevel",0);
		}
	}
	
	public int getDepth() {
		return depth;
	}
	
	public void setDepth( int depth ) {
		this.depth = depth;
	}
	
	/*-------------------------------------------------------------------------*/
	/* Instance
	/*-------------------------------------------------------------------------*/
	private void Init() {
		// Reset on every open, then set again from the connection counts at the end of Init.
		assignMission = false;
		dialogRect.parent = overlayRect;
		titleRect.parent = dialogRect;
		nameLabelRect.parent = dialogRect;
		nameFieldRect.parent = dialogRect;
		descriptionAreaRect.parent = dialogRect;
		descriptionLabelRect.parent = dialogRect;
		audienceLabelRect.parent = dialogRect;
		audienceFieldRect.parent = dialogRect;
		wordOrderLabelRect.parent = dialogRect;
		fixedLabelRect.parent = dialogRect;
		fixedToggleRect.parent = dialogRect;
		randomizeLabelRect.parent = dialogRect;
		randomizeToggleRect.parent = dialogRect;
		buttonRect.parent = dialogRect;
		
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle( "Overlay" );
		imageStyle = DialogManager.Instance.dialogSkin.FindStyle("Image");
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
		
		int everyone = 0;
		int friends = 0;
		int groups = 0;
		
		audience = string.Empty;
		// selectedMap must be non-null here. Null entries are skipped, and ALL_FRIENDS or
		// ALL_GROUPS entries are not counted by this switch.
		foreach(ConnectionEntity entity in selectedMap.Values) {
			if (entity == null) continue;
			
			switch(entity.type) {
			//everyone:
			case ConnectionType.EVERYONE:
				everyone++;
				break;
			//friends:
			case ConnectionType.FRIEND:
				friends++;
				break;
			//groups:
			case ConnectionType.GROUP:
				groups++;
				break;
			}
		}
		
		Debug.Log(string.Format(
			"everyone: {0} friends: {1} groups: {2}",
			everyone, friends, groups
		));
		
		StringBuilder audienceBuilder = new StringBuilder();
		
		// For example, 2 friends and 1 group give "friends (2), groups (1)". Any everyone entry
		// gives "everyone" whatever else is selected. A map holding only ALL_FRIENDS entries
		// counts nothing and shows "private".
		if (everyone == 0 && friends == 0 && groups == 0)
		{
			audienceBuilder.Append("private");
		}
		else if (everyone > 0) {
			audienceBuilder.Append("everyone");
		}
		else {
			if (friends > 0) {
				audienceBuilder.Append("friends (");
				audienceBuilder.Append(friends);
				audienceBuilder.Append(")");
			}
			if (friends > 0 && groups > 0) {
				audienceBuilder.Append(", ");
			}
			if (groups > 0) {
				audienceBuilder.Append("groups (");
				audienceBuilder.Append(groups);
				audienceBuilder.Append(")");
			}
		}
		
		audience = audienceBuilder.ToString();
		display = SetDisplayString (everyone, friends, groups);

		// Stored here but copied onto the level only while PublishLevel serialises it.
		if (friends > 0 || groups > 0) assignMission = true;
	}
		
	public void Draw()
	{
		// Replaces the global GUI.skin. The window spans the whole screen rather than overlayRect.
		GUI.skin = DialogManager.Instance.dialogSkin;
		GUI.depth = getDepth();
		Rect r = new Rect(0, 0, Screen.width, Screen.height);
		GUI.Window( getDialogId(), r, DrawWindow, string.Empty, overlayStyle );
	}
	
	private void DrawWindow( int id )
	{
		Rect r = dialogRect.GetRectAR();

		GUI.BeginGroup( r, "publish level", dialogStyle);
			r = nameLabelRect.GetRectAR();
			GUI.Label(r, "name");
			
			r = nameFieldRect.GetRectAR();
			// Edits write straight into the active level on every GUI pass, so cancelling does not
			// undo them.
			MenuManager.Instance.ActiveLevel.levelName = GUI.TextField(r, MenuManager.Instance.ActiveLevel.levelName, levelNameMaxLength);
			
			r = descriptionLabelRect.GetRectAR();
			GUI.Label(r, "description");
			
			r = descriptionAreaRect.GetRectAR();
			MenuManager.Instance.ActiveLevel.levelDescription = GUI.TextField(r, MenuManager.Instance.ActiveLevel.levelDescription, 200);
			
			r = audienceLabelRect.GetRectAR();
			GUI.Label(r, "audience");
			
			r = audienceFieldRect.GetRectAR();
			GUI.Label(r, audience);
			
			// The ordering choice appears only when the level has game objects.
			if (MenuManager.Instance.ActiveLevel.GameObjects.Count > 0)
			{
				r = wordOrderLabelRect.GetRectAR();
				GUI.Label(r, "ordering");
				
				// The two image buttons act as a radio pair: the selected texture marks the
				// current randomize value, and clicking either one sets the flag to its meaning.
				if (MenuManager.Instance.ActiveLevel.randomize)
				{
					r = fixedToggleRect.GetRectAR();
					if (GUI.Button(r, toggleUnselected, imageStyle))
					{
						MenuManager.Instance.ActiveLevel.randomize = false;
					}
					r = randomizeToggleRect.GetRectAR();
					if (GUI.Button(r, toggleSelected, imageStyle))
					{
						MenuManager.Instance.ActiveLevel.randomize = true;
					}
				}
				else
				{
					r = fixedToggleRect.GetRectAR();
					if (GUI.Button(r, toggleSelected, imageStyle))
					{
						MenuManager.Instance.ActiveLevel.randomize = false;
					}
					
					r = randomizeToggleRect.GetRectAR();
					if (GUI.Button(r, toggleUnselected, imageStyle))
					{
						MenuManager.Instance.ActiveLevel.randomize = true;
					}
				}
				
				r = fixedLabelRect.GetRectAR();
				GUI.Label(r, "my order");
				
				r = randomizeLabelRect.GetRectAR();
				GUI.Label(r, "randomize");
			}
			
			r = buttonRect.GetRectAR(okPos);
			if (GUI.Button(r, "publish"))
			{
				OnPublishPressed();
			}
			r = buttonRect.GetRectAR(cancelPos);
			if (GUI.Button (r, "cancel"))
			{
				setActive(false);
			}
		GUI.EndGroup();
	}
	
	/*-------------------------------------------------------------------------*/
	/* Event Handlers
	/*-------------------------------------------------------------------------*/
	private void OnPublishPressed() {
		// A null or empty name or description shows the same alert and leaves the dialog open.
		if (MenuManager.Instance.ActiveLevel.levelName == null || MenuManager.Instance.ActiveLevel.levelName.Equals(string.Empty)) {
			DialogManager.Instance.ShowAlert("you must enter text for both the level name and description");
		} else if (MenuManager.Instance.ActiveLevel.levelDescription == null || MenuManager.Instance.ActiveLevel.levelDescription.Equals(string.Empty)) {
			DialogManager.Instance.ShowAlert("you must enter text for both the level name and description");
		} else {
			DefaultGameLevel level = MenuManager.Instance.ActiveLevel;
			// A Level_Saved analytic is sent here with the level's current id, and again after a
			// successful response with MenuManager.LevelId.
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Saved, level.GameLevelId);
			// Uploads only when an image object exists with assetId 0 and non-empty display data;
			// otherwise publishes straight away.
			if (level.image != null && level.image.assetId == 0 && level.displayImageData != null && level.displayImageData.Length > 0) {
				PublishVisualAsset(level.displayImageData);
            } else {
				PublishLevel();
			}
			// The dialog closes as soon as the request starts; the handlers below run after it has
			// gone.
			setActive(false);
		}
	}
	
	public void PublishVisualAsset (byte[] imageData)
	{
		PublishMediaImageRequest visualAssetRequest = new PublishMediaImageRequest();
		visualAssetRequest.Image = imageData;
		visualAssetRequest.OnRequestBegin += new Action<APIRequest>(DialogManager.Instance.ShowLoading);
		visualAssetRequest.OnRequestCompletion += new Action<APIRequest>(PublishVisualAssetResponse);
		visualAssetRequest.OnRequestError += new Action<APIRequest>(PublishVisualAssetError);
		// The failed and invalid callbacks only alert and never reach PublishLevel, so the level
		// is not posted on those paths.
		visualAssetRequest.OnRequestFailed += new Action<APIRequest>(delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("publishing error", "you are not connected to the internet");
			return;
		}
		);
		visualAssetRequest.OnRequestInvalid += new Action<APIRequest>(delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("publishing error", "couldn't render a screen shot");
			return;
		}
		);
		
		visualAssetRequest.ExternalData = new APILoadingData(true, true, false, "publishing level...");
		
		ValtelorAPI.PublishMediaImage(visualAssetRequest);
	}
	
	/// <summary>
	/// A valid response copies the new asset's id, caption and URLs onto the level image. An
	/// invalid response hides the loading box and alerts, and a null response only alerts. Every
	/// case then calls PublishLevel, so the level is posted even when the upload failed, with the
	/// image left unchanged.
	/// </summary>
	private void PublishVisualAssetResponse(APIRequest request) {
		AddMediaToAlbumResponse response = request.GetResponse<AddMediaToAlbumResponse>();
		
		if (response != null) 
		{	
			if (response.valid) {
				MenuManager.Instance.ActiveLevel.image.assetId = response.assetId;
				MenuManager.Instance.ActiveLevel.image.caption = response.getCaption();
				MenuManager.Instance.ActiveLevel.image.fullURL = response.getFullURL();
				MenuManager.Instance.ActiveLevel.image.thumbnailURL = response.getThumbnailURL();
			} else {
				DialogManager.Instance.HideLoading(request);
				DialogManager.Instance.ShowAlert("publishing error", response.message.ToString());
			}
		}
		else 
		{
			DialogManager.Instance.ShowAlert("publishing error", "the server response was not formatted correctly");
		}
		
		PublishLevel();
	}
	
	private void PublishVisualAssetError(APIRequest request) {
		PublishLevel();
	}
	
	public void PublishLevel()
	{
		// Visibility is always set to PUBLIC; who can read the level is set by publicPermissions
		// and the permissions list, which is cleared here and rebuilt from selectedMap.
		MenuManager.Instance.ActiveLevel.visibility = PermissionsVisibility.PUBLIC.ToString();
		MenuManager.Instance.ActiveLevel.publicPermissions = new PermissionsData();
		MenuManager.Instance.ActiveLevel.permissions.Clear();
		
		if( selectedMap.Count == 0 ){
			//the level is only viewable by the author
			MenuManager.Instance.ActiveLevel.publicPermissions.read = false;
		}else{
			// Keys are the enum value's name joined to an id suffix, so an everyone entry is found
			// by its fixed "_-1" key.
			if( selectedMap.ContainsKey(ConnectionType.EVERYONE+"_-1") ){
				MenuManager.Instance.ActiveLevel.publicPermissions.read = true;
			}
			
			//keep track of whether or not this is a combined-all-friends scenario:
			bool isAllFriends = false;
			// An all-friends selection adds one catch-all read entry with friendGroup set and no
			// connection ids.
			if( selectedMap.ContainsKey(ConnectionType.ALL_FRIENDS+"_-2") ){
				UserPermissionsData allFriendsData = new UserPermissionsData();
				allFriendsData.permissions = new PermissionsData();
				allFriendsData.permissions.read = true;
				allFriendsData.friendGroup = true; //sadly this property is mis-named here. it infers just "connection-type" of anything under the currently logged-in user's account. personal connections, connection groups, etc.
				//do NOT set connection id or connection group id... both should be set to zero (which is the default as declared in the psudeo-constructor)
				MenuManager.Instance.ActiveLevel.permissions.Add( allFriendsData );
				isAllFriends = true;
			}
			
			foreach(ConnectionEntity entity in selectedMap.Values) {
				if (entity == null) continue;
				switch( entity.type ){
				//CASE: NOTHING TO DO FOR "EVERYONE", WAS HANDLED VIA THE PUBLIC PERMISSIONS ABOVE
				case ConnectionType.EVERYONE:
					break;
				//CASE: NOTHING TO DO FOR "ALL_FRIENDS", WAS HANDLED BY THE CATCH-ALL PERMISSIONS SETTING ABOVE
				case ConnectionType.ALL_FRIENDS:
					break;
				case ConnectionType.ALL_GROUPS:
					break;
				//CASE: A PERSONAL CONNECTION, THIS IS ALSO PART OF CONNECTION-GROUP MEMBERSHIP BUT IN THIS PARTICULAR INSTANCE WE NEED ONLY TAKE NOTE OF THE FACT THAT THIS IS JUST A LOOSE CONNECTION WE MAY NEED TO GIVE SPECIFIC PERMISSION TO.
				case ConnectionType.FRIEND:
					// Individual friends are added only without the all-friends entry, so they are
					// not granted twice; groups are always added one by one.
					if( !isAllFriends ){
						UserPermissionsData entityData = new UserPermissionsData();
						entityData.permissions = new PermissionsData();
						entityData.permissions.read = true;
						entityData.connection = entity.connection;
						MenuManager.Instance.ActiveLevel.permissions.Add( entityData );
					}
					break;
				//CASE: A CONNECTION GROUP
				case ConnectionType.GROUP:
					UserPermissionsData entityData2 = new UserPermissionsData();
					entityData2.permissions = new PermissionsData();
					entityData2.permissions.read = true;
					entityData2.connectionGroup = entity.connectionGroup;
					MenuManager.Instance.ActiveLevel.permissions.Add( entityData2 );
					break;
				}
			}
		}
		
		// assignMission is set on the level only while the helper serialises it, and is reset to
		// false right after.
		MenuManager.Instance.ActiveLevel.assignMission = assignMission;
		AppDataHelper helper = new AppDataHelper();
		helper.SetLevel(0, 0, -1, MenuManager.Instance.ActiveLevel.GameLevelId, "SAVE");
		string data = helper.GetAppResponse();
		
		MenuManager.Instance.ActiveLevel.assignMission = false;
		AppDataPostRequest request = new AppDataPostRequest();
		request.Data = data;
		request.UseCachedData = false;
		// Asks for the saved-levels and profile groups in the response.
		request.AddResponseGroups(new ResponseGroup[] { ResponseGroup.MISSION_DEFAULT_LEVELS_SAVED, ResponseGroup.PROFILE });
		request.OnRequestCompletion += new Action<APIRequest>(PublishLevelResponse);
		request.OnRequestError += new Action<APIRequest>(PublishLevelError);
		request.OnRequestFailed += new Action<APIRequest>(PublishLevelError);
		// The loading box is shown when the request begins and hidden by name when it ends,
		// whichever way it finishes.
		request.OnRequestBegin += new Action<APIRequest>(ShowIndicator);
		request.OnRequestEnd += new Action<APIRequest>(HideIndicator);
		APIHandler.Instance.MakeAPIRequest((APIRequest) request);
	}
	
	private void PublishLevelResponse(APIRequest request) {
		AppResponse response = request.GetResponse<AppResponse>();
		
		// A null or invalid response only shows the formatting alert; no level id is recorded.
		if (response != null && response.valid) {
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Published, MenuManager.Instance.ActiveLevel.GameLevelId);
			AppDataHelper helper = new AppDataHelper();
			helper.ParseAppResponse(response);
			
			foreach( MessageData data in MenuManager.Instance.profiles.messageList )
			{
				// Each message with code 6003 carries the new level id in updateValue. TryParse
				// overwrites the preset LevelId, and a message whose value does not parse is
				// skipped.
				if( data.code == 6003 )
				{
					//level ID is the update value
					int level = MenuManager.Instance.LevelId;
		            if(int.TryParse(data.updateValue, out level))
					{
						Dictionary<string, int> dataDict = helper.GetIds(data);
						
						DefaultGamePack pack = null; 
		                // Mission and game ids of 0 mean the pack is looked up directly on the
		                // profile. Otherwise it is found through the mission and then the game,
		                // and a missing mission or game skips to the next message.
		                if (dataDict["mission"] == 0 && dataDict["game"] == 0)
		                {
		                    pack = MenuManager.Instance.profiles.currentProfile.getGamePackById(dataDict["pack"]);
		                }
		                else
		                {
		                    DefaultMission mission = MenuManager.Instance.profiles.currentProfile.getMissionByID(dataDict["mission"]);
		                    if(mission == null)
							{
		                        Debug.LogError("Skipping adding level because mission " + dataDict["mission"] + " does not exist locally!"); 
		                        continue;
		                    }
		                    DefaultGame game = mission.getGameById(dataDict["game"]);
		                    if(game == null)
							{
		                        Debug.LogError("Skipping adding level because game " + dataDict["game"] + " does not exist locally!");
		                        continue;
		                    }
		                    pack = game.getPackById(dataDict["pack"]);
		                }
						
						if(pack == null)
						{
		                    Debug.LogError("Skipping adding level because pack " + dataDict["pack"] + " does not exist locally!");
						}
		                else
		                {
							// The level takes the server id, joins the pack, and MenuManager's
							// mission, game, pack and level ids follow it; each matching message
							// adds the level again.
							MenuManager.Instance.ActiveLevel.GameLevelId = level;
		                    pack.Levels.Add (MenuManager.Instance.ActiveLevel);
							MenuManager.Instance.MissionId = dataDict["mission"];
							MenuManager.Instance.GameId = dataDict["game"];
							MenuManager.Instance.PackId = dataDict["pack"];
							MenuManager.Instance.LevelId = level;
		                }
					}
				}
			}
			
			// Sent with MenuManager.LevelId, which stays at its earlier value when no message
			// matched.
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Saved, MenuManager.Instance.LevelId);
			// Chains the congratulation alert, the share choice and the share call; both yes and
			// no end at the user level menu.
			DialogManager.Instance.ShowAlert("congratulations!", display, delegate(){
				DialogManager.Instance.ShowChoice("share level?", "Would you like to share your level to Facebook?",false,false,"yes", 
					//YES HANDLER
					delegate(){ 
						string levelAuthor = MenuManager.Instance.ActiveLevel.Author;
						// A non-empty authorOverride replaces the level's author in the shared
						// post.
						if (!string.IsNullOrEmpty(MenuManager.Instance.ActiveLevel.authorOverride))
							levelAuthor = MenuManager.Instance.ActiveLevel.authorOverride;
						FacebookContainer.Instance.performShareLevelToWall(
							MenuManager.Instance.LevelId,
							MenuManager.Instance.ActiveLevel.image,
							MenuManager.Instance.ActiveLevel.levelName,
							levelAuthor,
							FacebookContainer.Instance.prependDescription+MenuManager.Instance.ActiveLevel.levelDescription
						);
						GoToCreateScreen();
					}, 
					//NO HANDLER
					"no", GoToCreateScreen);
			});
		} else {
			DialogManager.Instance.ShowAlert("publishing error", "the server response was not formatted correctly");
		}
	}
	
	private void PublishLevelError(APIRequest request) {
		// Shows the raw response text from the failed or erroring request.
		DialogManager.Instance.ShowAlert("server failure", request.Response);
	}
	
	private void ShowIndicator (APIRequest request) {
		DialogManager.Instance.ShowLoading(true, true, false, "publishing level . . .");
	}
	
	private void HideIndicator (APIRequest request) {
		DialogManager.Instance.HideDialog("LoadingDialog");
	}
	
	/// <summary>
	/// Builds a three-bit code: everyone is 1, friends 2, groups 4. For example, friends and groups
	/// give 6, which needs at least 7 audienceResponses entries; otherwise the default text is
	/// returned.
	/// </summary>
	public string SetDisplayString(int everyone, int friends, int groups)
	{
		string display = defaultAudienceResponse;
		
		int checksum = 0;
		checksum |= everyone > 0 ? 1 : 0;
		checksum |= friends > 0 ? 1 << 1 : 0;
		checksum |= groups > 0 ? 1 << 2 : 0;
		
		if (checksum < audienceResponses.Count)
		{
			display = audienceResponses[checksum];
		}
		
		return display;
	}
	
	private void GoToCreateScreen(){
		MenuManager.Instance.ActivateMenu("SelectUserLevelMenu");
	}
	
	public void showDialog( Dictionary<string,object> data ) {}
}
