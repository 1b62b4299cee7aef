using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Valtelor;

/// <summary>
/// Singleton of the main menu scene, kept across scene loads.
/// Every menu is a disabled MonoBehaviour on its own GameObject (or that object, composed of layouts); ActivateMenu enables one
/// (by its class name) and disables the one shown before. The back stack remembers where to go back to.
/// </summary>
public class MenuManager : MonoBehaviour
{
	private const string LOGGED_IN_ACCOUNT_ID = "LoggedInAccountId";
	private const string LOGGED_IN = "LoggedIn";
	private const string LAST_MISSION_UPDATE = "LastMissionUpdate";
	private const string UNIQUE_DEVICE_ID = "UniqueDeviceID";
	private const string FIRST_STORY = "Intro1Story";

	public GUISkin menuSkin;
	public ApplicationSettings AppSettings = new ApplicationSettings();
	public TutorialManager tutorials = new TutorialManager();

	// menu names of the scene's menu set (the mobile names by default)
	public string SelectGameMenu = "SelectGameMenu";
	public string SelectPackMenu = "SelectPackMenu";
	public string CommunityMenu = "CommunityMenu";
	public string CommunityUserMenu = "CommunityUserMenu";
	public string ProfileMenu = "ProfileMenu";
	public string UserProfileMenu = "UserProfileMenu";
	public string MissionMenu = "MissionMenu";
	public string MissionPreviewMenu = "MissionPreviewMenu";
	public string LogInMenuName = "LogInMenu";
	public string SignUpMenuName = "SignUpMenu";

	public ProfileManager profiles = new ProfileManager();
	public AssetCache caches = new AssetCache();

	public BackStackObject tempBackStackObject;
	public BackStackObject tempForwardStackObject;

	public DefaultGameLevel levelToPreview;

	private static MenuManager instance = null;

	private BackStack backStack = new BackStack();
	private MonoBehaviour activeMenu;
	private string activeMenuName;
	private Dictionary<string, object> variables = new Dictionary<string, object>();
	private long storedMissionUpdate;

	public static MenuManager Instance
	{
		get { return instance; }
	}

	public object this[string key]
	{
		set { variables[key] = value; }
	}

	public T GetVariable<T>(string key)
	{
		object value;
		if (variables.TryGetValue(key, out value) && value is T)
		{
			return (T)value;
		}
		return default(T);
	}

	#region Session

	public bool LoginStatus
	{
		get { return PlayerPrefs.GetInt(LOGGED_IN, 0) == 1; }
		set { PlayerPrefs.SetInt(LOGGED_IN, value ? 1 : 0); }
	}

	public int LoginAccountId
	{
		get { return PlayerPrefs.GetInt(LOGGED_IN_ACCOUNT_ID, 0); }
		set { PlayerPrefs.SetInt(LOGGED_IN_ACCOUNT_ID, value); }
	}

	public bool Online
	{
		get { return APIHandler.Instance.HasInternetConnection; }
	}

	// made once on this device, then kept
	public string UniqueDeviceID
	{
		get
		{
			string deviceId = PlayerPrefs.GetString(UNIQUE_DEVICE_ID, string.Empty);
			if (string.IsNullOrEmpty(deviceId))
			{
				deviceId = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(UNIQUE_DEVICE_ID, deviceId);
			}
			return deviceId;
		}
	}

	public string userProfileId = string.Empty;

	public AssetStatus DataFetchStatus { get; set; }

	#endregion

	#region Active mission, game, pack and level

	public int MissionId { get; set; }
	public int GameId { get; set; }
	public int PackId { get; set; }

	public int LevelId
	{
		get { return GetVariable<int>("LevelID"); }
		// 0 starts a new level (ActiveLevel)
		set
		{
			this["LevelID"] = value;
			if (value == 0)
			{
				levelToPreview = null;
			}
		}
	}

	public DefaultMission ActiveMission
	{
		get
		{
			if (profiles.currentProfile == null)
			{
				return null;
			}
			return profiles.currentProfile.getMissionByID(MissionId);
		}
	}

	public DefaultGamePack ActivePack
	{
		get
		{
			UserProfile profile = profiles.currentProfile;
			if (profile == null)
			{
				return null;
			}
			if (PackId == -1)
			{
				return profile.savedPack;
			}
			if (PackId == -2)
			{
				return profile.communityPack;
			}
			if (MissionId != 0 && ActiveMission != null)
			{
				DefaultGame game = ActiveMission.getGameById(GameId);
				return game != null ? game.getPackById(PackId) : null;
			}
			return profile.getGamePackById(PackId);
		}
	}

	// the level with LevelId in the active pack, else the level a menu handed over (a search result or a new level)
	public DefaultGameLevel ActiveLevel
	{
		get
		{
			// LevelId 0 means a new level (AppDataHelper.SetLevel): the one handed over since, else an empty one
			if (LevelId == 0)
			{
				if (levelToPreview == null)
				{
					levelToPreview = new DefaultGameLevel();
					levelToPreview.image = new AssetData();
				}
				return levelToPreview;
			}
			DefaultGamePack pack = ActivePack;
			if (pack != null)
			{
				DefaultGameLevel level = pack.getGameLevelById(LevelId);
				if (level != null)
				{
					return level;
				}
			}
			return levelToPreview;
		}
	}

	public void SetToDefaultMission()
	{
		MissionId = 0;
		GameId = 0;
	}

	public long LastMissionUpdate
	{
		get
		{
			long timestamp = 0;
			long.TryParse(PlayerPrefs.GetString(LAST_MISSION_UPDATE + LoginAccountId, "0"), out timestamp);
			return timestamp;
		}
	}

	public void StoreMissionUpdateTimestamp()
	{
		StoreMissionUpdateTimestamp((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
	}

	public void StoreMissionUpdateTimestamp(long timestamp)
	{
		storedMissionUpdate = timestamp;
	}

	public void MoveStoredMissionUpdateTimestampToPlayerPrefs()
	{
		if (storedMissionUpdate > 0)
		{
			PlayerPrefs.SetString(LAST_MISSION_UPDATE + LoginAccountId, storedMissionUpdate.ToString());
			storedMissionUpdate = 0;
		}
	}

	#endregion

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(this.gameObject);

		UserProfile profile = null;
		if (!LoginStatus || !profiles.LoadProfileFromDisk(LoginAccountId, out profile))
		{
			if (!profiles.LoadGuestProfile(out profile))
			{
				profile = new UserProfile();
			}
		}
		profiles.currentProfile = profile;
	}

	void Start()
	{
		if (instance != this)
		{
			return;
		}

		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.App_Started);
		this["ShowGuestShouldLogin"] = !LoginStatus;
		ActivateSceneMenu();
	}

	void OnLevelWasLoaded(int level)
	{
		if (instance != this)
		{
			return;
		}

		activeMenu = null;
		activeMenuName = null;
		ActivateSceneMenu();
	}

	// the menu scene opens the menu asked for before the load (else the main menu), the story scene its story
	private void ActivateSceneMenu()
	{
		string menuName = null;
		if (Application.loadedLevelName == AppSettings.MainMenuScene)
		{
			menuName = GetVariable<string>("MenuToActivate");
			this["MenuToActivate"] = null;
			if (string.IsNullOrEmpty(menuName))
			{
				menuName = SelectGameMenu;
			}
		}
		else if (Application.loadedLevelName == AppSettings.StoryScene)
		{
			menuName = GetVariable<string>("StoryToActivate");
			this["StoryToActivate"] = null;
			if (string.IsNullOrEmpty(menuName))
			{
				menuName = FIRST_STORY;
			}
		}

		if (!string.IsNullOrEmpty(menuName))
		{
			ActivateMenu(menuName, false);
			if (menuName == SelectGameMenu && activeMenu != null)
			{
				StartCoroutine(SendUpdateRequest(activeMenu));
			}
		}
	}

	// the main menu refreshes the app data (packs, missions, profile) once it has started: its Start sets getAppData
	private IEnumerator SendUpdateRequest(MonoBehaviour menu)
	{
		yield return null;
		if (menu != null)
		{
			menu.SendMessage("SendUpdateRequest", SendMessageOptions.DontRequireReceiver);
		}
	}

	#region Menus and back stack

	public void ActivateMenu<T>(bool pushToBackStack = true, BackStackObject backStackObject = null, BackStackObject forwardStackObject = null)
	{
		ActivateMenu(typeof(T).Name, pushToBackStack, backStackObject, forwardStackObject);
	}

	public void ActivateMenu(Type menuType, bool pushToBackStack = true, BackStackObject backStackObject = null, BackStackObject forwardStackObject = null)
	{
		ActivateMenu(menuType.Name, pushToBackStack, backStackObject, forwardStackObject);
	}

	/// <summary>Shows the menu, remembering the menu shown now (with its saved state) on the back stack.</summary>
	public void ActivateMenu(string menuName, bool pushToBackStack = true, BackStackObject backStackObject = null, BackStackObject forwardStackObject = null)
	{
		MonoBehaviour menu = FindMenu(menuName);
		if (menu == null)
		{
			Debug.LogError("MenuManager: no menu named " + menuName + " in this scene");
			return;
		}

		if (pushToBackStack && !string.IsNullOrEmpty(activeMenuName))
		{
			BackStackObject back = new BackStackObject(backStackObject);
			if (string.IsNullOrEmpty(back.menuName))
			{
				back.menuName = activeMenuName;
			}
			backStack.add(back.menuName, back);
		}

		tempBackStackObject = null;
		tempForwardStackObject = forwardStackObject;
		ShowMenu(menuName, menu);
	}

	/// <summary>Goes back to the menu on top of the back stack, handing it the state it saved.</summary>
	public void onBack()
	{
		if (activeMenu != null)
		{
			activeMenu.SendMessage("Back", SendMessageOptions.DontRequireReceiver);
		}

		string menuName = SelectGameMenu;
		tempBackStackObject = null;
		if (backStack.Count() > 0)
		{
			tempBackStackObject = backStack.pop();
			menuName = tempBackStackObject.menuName;
		}
		tempForwardStackObject = null;

		MonoBehaviour menu = FindMenu(menuName);
		if (menu != null)
		{
			ShowMenu(menuName, menu);
		}
	}

	public void PushToBackStack(string menuName)
	{
		backStack.add(menuName, new BackStackObject(menuName));
	}

	public void clearBackStack()
	{
		backStack.clearAll();
	}

	private void ShowMenu(string menuName, MonoBehaviour menu)
	{
		if (activeMenu != null)
		{
			SetMenuEnabled(activeMenu, activeMenuName, false);
		}

		activeMenu = menu;
		activeMenuName = menuName;
		SetMenuEnabled(menu, menuName, true);

		IShowsTutorialAtStartup tutorialMenu = menu as IShowsTutorialAtStartup;
		if (tutorialMenu != null && activeMenu == menu && !string.IsNullOrEmpty(tutorialMenu.TutorialToShow))
		{
			tutorialMenu.ShowTutorial();
		}
	}

	private MonoBehaviour FindMenu(string menuName)
	{
		foreach (UnityEngine.Object obj in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if (obj.GetType().Name == menuName)
			{
				return obj as MonoBehaviour;
			}
		}
		GameObject menuObject = GameObject.Find(menuName);
		return menuObject != null ? menuObject.GetComponent<MonoBehaviour>() : null;
	}

	// A menu composed in the scene is the object of its name (layouts and their extensions): they show and hide together.
	private void SetMenuEnabled(MonoBehaviour menu, string menuName, bool value)
	{
		if (menu.gameObject.name != menuName)
		{
			menu.enabled = value;
			return;
		}
		foreach (MonoBehaviour behaviour in menu.gameObject.GetComponents<MonoBehaviour>())
		{
			behaviour.enabled = value;
		}
	}

	#endregion
}
