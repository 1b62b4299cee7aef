/*
 * Shows a modal form for naming and describing the active level. On OK it writes the scene locally
 * through SaveFunctions.writeScene, then either posts the level to the server or hands off to the
 * audience menu scene. The PlayerPrefs key "PublishLevel" is the shared switch: Init reads it to
 * pick the title, OnOkPressed reads it to pick the path, and closing resets it to 0. The online
 * path builds an AppDataPostRequest in PublishLevel; its completion, error and failure callbacks
 * report through DialogManager alerts, and on failure the level is kept in the local profile
 * instead.
 */
using UnityEngine;
using Valtelor;

public class SaveDialog : MonoBehaviour, IDialogRenderer {
	
	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect titleRect;
	public ARRect nameLabelRect;
	public ARRect nameFieldRect;
	public ARRect descriptionLabelRect;
	public ARRect descriptionAreaRect;
	public ARRect audienceLabelRect;
	public ARRect audienceFieldRect;
	public ARRect buttonRect;
	public Vector2 okPos = new Vector2(0.5f, 0.5f);
	public Vector2 cancelPos = new Vector2(0.5f, 0.5f);
	/// <summary>
	/// Caps the characters typed into the name field; the description field has a fixed cap of 200.
	/// </summary>
	public int levelNameMaxLength = 24;
	
	private GameResponse gameResponse = null;
	
	// text styles
	private GUIStyle titleStyle;
	private GUIStyle overlayStyle;
	
	/// <summary>
	/// True when "PublishLevel" held 1 at activation; here it only changes the title to "publish".
	/// </summary>
	private bool publishing = false;
	private bool publishAudience = false;
	
	private bool dialogActive = false;
	private int depth = 0;
	
	// From IDialogRenderer
	public int getDialogId()
	{
		return (int)Dialogs.SAVE_DIALOG;
	}
	
	public bool isActive()
	{
		return dialogActive;
	}
	
	public void setActive(bool active)
	{
		dialogActive = active;
		if(active) {
			Init();
		} else {
			// Deactivating clears the publish flag, so the next activation starts in save mode
			// unless the flag is set to 1 again.
			PlayerPrefs.SetInt("PublishLevel",0);
		}
	}
	
	public int getDepth()
	{
		return depth;
	}
	
	public void setDepth(int depth)
	{
		this.depth = depth;
	}
// End IDialogRenderer
	
	
	
	// Use this for initialization
	private void Init () {
		// Parents are set on every activation, before DrawWindow makes any GetRectAR call.
		dialogRect.parent = overlayRect;
		titleRect.parent = dialogRect;
		nameLabelRect.parent = dialogRect;
		nameFieldRect.parent = dialogRect;
		descriptionAreaRect.parent = dialogRect;
		descriptionLabelRect.parent = dialogRect;
		audienceLabelRect.parent = dialogRect;
		audienceFieldRect.parent = dialogRect;
		buttonRect.parent = dialogRect;
		
		titleStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
		
		publishing = PlayerPrefs.GetInt("PublishLevel") == 1;
	}
	
	public void Draw () {
		GUI.depth = getDepth();
		GUI.Window(getDialogId(), overlayRect.GetRectAR(), DrawWindow, string.Empty, overlayStyle);
	}
	
	void DrawWindow(int id)
	{
		Rect buttonRect;
		
		// GUI.BeginGroup makes later rects relative to the group, so every field below is placed
		// within the dialog rect.
		GUI.BeginGroup(dialogRect.GetRectAR());
			buttonRect = titleRect.GetRectAR();
			GUI.Label(buttonRect, publishing ? "publish" : "save level", titleStyle);
		
			buttonRect = nameLabelRect.GetRectAR();
			GUI.Label(buttonRect, "name:");
		
			buttonRect = nameFieldRect.GetRectAR();
			// The text field returns the edited string each frame, and that string is written
			// straight back into the active level. Typing changes the level's name live, before OK
			// is pressed.
			MenuManager.Instance.ActiveLevel.LevelName = GUI.TextField(buttonRect, MenuManager.Instance.ActiveLevel.LevelName, levelNameMaxLength);
		
			buttonRect = descriptionLabelRect.GetRectAR();
			GUI.Label(buttonRect, "description:");
		
			buttonRect = descriptionAreaRect.GetRectAR();
			MenuManager.Instance.ActiveLevel.LevelDescription = GUI.TextField(buttonRect, MenuManager.Instance.ActiveLevel.LevelDescription, 200);
			
			// One button layout serves both buttons, shifted by okPos or cancelPos; the local
			// variable shadows the field, hence this.buttonRect.
			buttonRect = this.buttonRect.GetRectAR(okPos);
			if (GUI.Button(buttonRect, "ok")) {
				OnOkPressed();
			}
			
			buttonRect = this.buttonRect.GetRectAR(cancelPos);
			if (GUI.Button(buttonRect, "cancel")) {
				PlayerPrefs.SetInt("PublishLevel",0);
				setActive(false);
			}
		GUI.EndGroup();
	}
	
	private void OnOkPressed()
	{
		SaveFunctions.writeScene(MenuManager.Instance.ActiveLevel.LevelName, MenuManager.Instance.ActiveLevel.LevelDescription);
		// A stored 1 sends the user to the audience menu scene. Any other value, including the
		// default 0 when the key is absent, publishes straight to the server.
		int here = PlayerPrefs.GetInt("PublishLevel");
		if(here != 1)
		{
			PlayerPrefs.SetInt("PublishLevel",0);
			PublishLevel();
		}
		else
		{
			PlayerPrefs.SetInt("PublishLevel",0);
			// Stored for the main menu scene, which is loaded next; SceneOnGoBack names the scene
			// to return to.
			MenuManager.Instance["MenuToActivate"] = "PCUserAudienceMenu";
			PCUserAudienceMenu.SceneOnGoBack = "Empty Game";
			Application.LoadLevel(MenuManager.Instance.AppSettings.MainMenuScene);
		}
		// This runs while the request started in PublishLevel may still be pending;
		// PublishLevelResponse also calls setActive(false) when it completes.
		setActive(false);
	}
	
	public void PublishLevel()
	{
		// Marks the level public with a fresh public PermissionsData and clears its per-user
		// permissions before the level is sent.
		MenuManager.Instance.ActiveLevel.visibility = PermissionsVisibility.PUBLIC.ToString();
		PermissionsData per = new PermissionsData();
		MenuManager.Instance.ActiveLevel.publicPermissions = per;
		MenuManager.Instance.ActiveLevel.permissions.Clear();
		
		AppDataHelper storeHelper = new AppDataHelper();
		storeHelper.SetLevel(0 /*Current Score*/, 0 /* Required Levels To Unlock*/, -1 /*Quest Index*/, MenuManager.Instance.ActiveLevel.GameLevelId, "SAVE");
		// The helper's serialized state becomes the request body; results are asked for sorted by
		// last update, newest first.
		string responseString = storeHelper.GetAppResponse();
		
		AppDataPostRequest readRequest = new AppDataPostRequest();
		readRequest.Data = responseString;
		readRequest.SortField = SortFields.LEVEL_UPDATED;
		readRequest.AddResponseGroups(ResponseGroup.MISSION_DEFAULT_LEVELS_SAVED,
			ResponseGroup.PROFILE);
		readRequest.ResultsInDescendingOrder = true;
		
		// Completion, error and failure each end in an alert, while begin and end show and hide
		// the loading dialog.
		readRequest.OnRequestCompletion += PublishLevelResponse;
		readRequest.OnRequestError += PublishLevelError;
		readRequest.OnRequestFailed += PublishLevelFailed;
		
		readRequest.OnRequestBegin += ShowIndicator;
		readRequest.OnRequestEnd += HideIndicator;
		
		APIHandler.Instance.MakeAPIRequest(readRequest);
	}
	
	private void PublishLevelResponse(APIRequest request)
	{
		AppResponse response = request.GetResponse<AppResponse>();
		// Only a non-null response flagged valid is parsed; anything else shows a formatting
		// error.
		if(response != null && response.valid) {
			AppDataHelper datahelper = new AppDataHelper();
			datahelper.ParseAppResponse(response);
			
			// The text of each message with code 1004 is parsed as an int into LevelId. With
			// several such messages the last one wins; with none, LevelId keeps its earlier value,
			// and that value is what the Level_Saved analytic reports.
			foreach(MessageData message in MenuManager.Instance.profiles.messageList)
			{
				if(message.code == 1004)
				{
					MenuManager.Instance.LevelId = int.Parse(message.message);
				}
			}
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Saved, MenuManager.Instance.LevelId);
			
			DialogManager.Instance.ShowAlert("congratulations!", "your level has been saved online");
		} else {
			DialogManager.Instance.ShowAlert("publishing error", "the server response was not formatted correctly");
		}
		setActive(false);
	}
	
	private void PublishLevelError(APIRequest request)
	{
		// Shows the request's raw response text as the alert body; the dialog is left open.
		DialogManager.Instance.ShowAlert("server failure", request.Response);
	}
	
	private void PublishLevelFailed(APIRequest request)
	{
		// Falls back to a local save: the active level is added to the saved pack only when no
		// level there has the same name. The whole profile is then written to disk.
		DefaultGameLevel existingLevel = MenuManager.Instance.profiles.currentProfile.savedPack.getGameLevelByName(MenuManager.Instance.ActiveLevel.levelName);
		if(existingLevel == null)
			MenuManager.Instance.profiles.currentProfile.savedPack.Levels.Add(MenuManager.Instance.ActiveLevel);
		MenuManager.Instance.profiles.SaveProfileToDisk(MenuManager.Instance.profiles.currentProfile.accountId);
		DialogManager.Instance.ShowAlert("nice work!", "your game has been saved.");
	}
	
	private void ShowIndicator(APIRequest request)
	{
		DialogManager.Instance.ShowLoading(true, true, false, "publishing level . . .");
	}
	
	private void HideIndicator(APIRequest request)
	{
		DialogManager.Instance.HideDialog("LoadingDialog");
	}
	
	public void showDialog(System.Collections.Generic.Dictionary<string, object> data)
	{}
}
