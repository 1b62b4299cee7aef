// The scenes, built in code as the Unity scenes would hold them, and registered with the engine stand-in.
// MainMenuScene is complete; GameScene and StoryScene hold only their plain objects so far (see BuildGameScene, BuildStoryScene).
using UnityEngine;

namespace Game
{
	public static partial class Scenes
	{
		public const string MainMenuScene = "MainMenuScene";
		public const string GameScene = "GameScene";
		public const string StoryScene = "StoryScene";

		// The server stand-in's default app key pair (stubs/ValtelorServer/Server.cs).
		public const string AppKey = "DoodleDrops";
		public const string AppPrivateKey = "DoodleDropsPrivateKey";

		// The menus each set names on MenuManager: mobile ("Doodle") and PC ("ZalvaZo").
		static readonly string[] MobileMenuNames = { "SelectGameMenu", "SelectPackMenu", "CommunityMenu", "CommunityUserMenu", "ProfileMenu", "UserProfileMenu" };
		static readonly string[] PcMenuNames = { "PCSelectGameMenu", "PCSelectPackMenu", "PCCommunityMenu", "PCCommunityUserMenu", "PCProfileMenu", "PCUserProfileMenu" };

		// The PC main menu's slide-out buttons: caption and the PCSelectGameMenu method each calls.
		static readonly string[,] SlideItems =
		{
			{ "settings", "Settings" }, { "shop", "Shop" }, { "about", "About" }, { "profile", "Profile" },
			{ "leaderboards", "Leaderboards" }, { "missions", "Missions" }, { "intro", "Intro" },
		};

		static GameOptions options;

		// Sets the data folder and registers the three scenes (in this order: their build indexes).
		public static void Register(GameOptions gameOptions)
		{
			options = gameOptions;
			Host.PersistentDataPath = options.DataPath;
			Host.RegisterScene(MainMenuScene, BuildMainMenuScene);
			Host.RegisterScene(GameScene, BuildGameScene);
			Host.RegisterScene(StoryScene, BuildStoryScene);
		}

		// What the start does: registers the scenes and loads the main menu scene (its objects wake at once;
		// the first frames, run by Host.Run or the first typed command, start them and draw the first menu).
		public static void Start(GameOptions gameOptions)
		{
			Register(gameOptions);
			Host.LoadScene(MainMenuScene);
		}

		// The settings set in the scene on MenuManager and APIHandler (one object for both).
		public static ApplicationSettings MakeSettings(GameOptions o)
		{
			ApplicationSettings settings = new ApplicationSettings();
			settings.HostMachine = o.Host;
			settings.MainMenuScene = MainMenuScene;
			settings.GameScene = GameScene;
			settings.StoryScene = StoryScene;
			return settings;
		}

		static void BuildMainMenuScene()
		{
			ApplicationSettings settings = MakeSettings(options);

			MenuManager menuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
			menuManager.menuSkin = SkinFiles.Load("MenuSkin");
			menuManager.AppSettings = settings;
			string[] names = options.PcMenus ? PcMenuNames : MobileMenuNames;
			menuManager.SelectGameMenu = names[0];
			menuManager.SelectPackMenu = names[1];
			menuManager.CommunityMenu = names[2];
			menuManager.CommunityUserMenu = names[3];
			menuManager.ProfileMenu = names[4];
			menuManager.UserProfileMenu = names[5];

			APIHandler apiHandler = new GameObject("APIHandler").AddComponent<APIHandler>();
			apiHandler.AppSettings = settings;
			apiHandler.AppKey = AppKey;
			apiHandler.AppPrivateKey = AppPrivateKey;

			AddDialogManager();
			AddDialogs();

			new GameObject("TextureManager").AddComponent<TextureManager>().sceneType = TextureManager.SceneType.MENU;
			// no fonts ship: the styles keep no font
			new GameObject("FontLoader").AddComponent<FontLoader>().FontsToLoad = new string[0];
			new GameObject("VolumeSettings").AddComponent<VolumeSettings>();

			GameObject iap = new GameObject("IAPSingleton");
			InAppPurchaseScript purchaseScript = iap.AddComponent<InAppPurchaseScript>();
			iap.AddComponent<IAPSingleton>().purchaseScript = purchaseScript;

			new GameObject("FacebookContainer").AddComponent<FacebookContainer>();
			new GameObject("EtceteraContainer").AddComponent<EtceteraContainer>();
			new GameObject("LocationContainer").AddComponent<LocationContainer>();

			AddMenus(menuManager);
		}

		// Every menu of both sets on its own object, disabled: MenuManager enables the one shown.
		static void AddMenus(MenuManager menuManager)
		{
			string guestText = "Please log in or create an account in order to access the rest of the app!";

			SelectGameMenu selectGame = AddMenu<SelectGameMenu>();
			selectGame.NeedToLoginText = guestText;
			PCSelectGameMenu pcSelectGame = AddMenu<PCSelectGameMenu>();
			pcSelectGame.NeedToLoginText = guestText;
			pcSelectGame.OtherNeedToLoginText = guestText;
			pcSelectGame.shopTexture = Resources.Load("Textures/GUI/menus/shop") as Texture2D;
			pcSelectGame.gameObject.AddComponent<UnlockCharacter>();
			AddSlideButtons(pcSelectGame.gameObject.AddComponent<SlideoutButtonManager>(), pcSelectGame.gameObject);

			AddMenu<LogInMenu>();
			AddMenu<SignUpMenu>().onBackToMenu = menuManager.SelectGameMenu;

			AddMenu<SelectPackMenu>().gameObject.AddComponent<PackExtension>();
			AddMenu<PCSelectPackMenu>().gameObject.AddComponent<PackExtension>();
			AddMenu<SelectLevelMenu>();

			AddMenu<CommunityMenu>();
			AddMenu<PCCommunityMenu>(true);
			AddMenu<CommunityUserMenu>();
			AddMenu<PCCommunityUserMenu>(true);
			AddMenu<ProfileMenu>(true);
			AddMenu<PCProfileMenu>(true);
			AddMenu<UserProfileMenu>(true);
			AddMenu<PCUserProfileMenu>(true);
			AddMenu<EditProfileMenu>();

			AddMenu<FriendsListMenu>(true);
			AddMenu<FriendSelectorMenu>(true);
			AddMenu<GroupsListMenu>(true);
			AddMenu<GroupDetailMenu>(true);
			AddMenu<CreateGroupMenu>(true);
			AddMenu<LevelsListMenu>();
			AddMenu<LeaderboardMenu>(true);
			AddMenu<ShopMenu>(true);
			AddMenu<CommentsMenu>();

			AddMenu<AppSettingsMenu>().isTutorialButtonVisible = true;
			AddMenu<SettingsMenu>().skin = SkinFiles.Load("SettingsSkin");
			AddMenu<PCAboutMenu>();

			AddMenu<UserAudienceMenu>();
			AddMenu<PCUserAudienceMenu>(true);
			AddMenu<ShareMissionMenu>(true);
			AddMenu<UserLevelObjectsMenu>();

			AddMenu<PCCharacterSelectionMenu>();
			AddMenu<PCCharacterSelectionDetailMenu>().gameObject.AddComponent<UnlockCharacter>();

			AddMenu<RewardsDetailMenu>();
			AddMenu<ChatListMenu>();
			AddMenu<GamesListMenu>();
		}

		// A menu on an object of its own name; scrollable menus read the touch scrolling from a ScrollableView beside them.
		static T AddMenu<T>(bool scrollable = false) where T : MonoBehaviour
		{
			GameObject go = new GameObject(typeof(T).Name);
			T menu = go.AddComponent<T>();
			menu.enabled = false;
			if (scrollable)
				go.AddComponent<ScrollableView>();
			return menu;
		}

		// One slide-out button at the top right; its items slide down and call the menu's methods by SendMessage.
		static void AddSlideButtons(SlideoutButtonManager manager, GameObject menu)
		{
			SlideButton slide = new SlideButton();
			slide.buttonTexture = Resources.Load("Textures/GUI/menus/menu") as Texture2D;
			slide.buttonARRect = Rect(new Rect(0, 0, 64, 64), new Vector2(0.92f, 0.08f));
			int count = SlideItems.GetLength(0);
			slide.buttons = new SlideButtonLayoutItem[count];
			for (int i = 0; i < count; i++)
			{
				SlideButtonLayoutItem item = new SlideButtonLayoutItem();
				item.layoutName = SlideItems[i, 0];
				item.layoutTitle = SlideItems[i, 0];
				item.layoutStyleName = manager.buttonStyleName;
				item.layoutRect = Rect(new Rect(0, 0, 160, 48), new Vector2(0.92f, 0.08f));
				item.InitialScreenPosition = new Vector2(0.92f, 0.08f);
				item.TargetScreenPosition = new Vector2(0.92f, 0.3f + 0.08f * i);
				item.sendMessageTo = menu;
				item.callMethod = SlideItems[i, 1];
				slide.buttons[i] = item;
			}
			manager.slideButtons = new[] { slide };
		}

		static ARRect Rect(Rect rect, Vector2 screenPosition)
		{
			ARRect r = new ARRect();
			r.rect = rect;
			r.screenPosition = screenPosition;
			return r;
		}

		// The dialog manager, kept across scene loads; its skins are data files.
		public static void AddDialogManager()
		{
			DialogManager dialogManager = new GameObject("DialogManager").AddComponent<DialogManager>();
			dialogManager.dialogSkin = SkinFiles.Load("DialogSkin");
			dialogManager.dialogConfigSkin = SkinFiles.Load("DialogConfigSkin");
		}

		// Each dialog renderer on an object tagged "Dialog": DialogManager finds them when a scene loads.
		public static void AddDialogs()
		{
			AddDialog<AlertDialog>();
			AddDialog<ChoiceDialog>();
			AddDialog<ConfirmDialog>();
			AddDialog<HintConfirmDialog>();
			AddDialog<TimedDialog>();
			TutorialDialog tutorial = AddDialog<TutorialDialog>();
			tutorial.buttonText = "close";
			tutorial.prevText = "prev";
			tutorial.nextText = "next";
			AddDialog<LoadingDialog>();
			AddDialog<MultibuttonDialog>();
			AddDialog<LoadLevelDialog>();
			AddDialog<FlagDialog>();
			AddDialog<PublishDialog>();
			AddDialog<SaveDialog>();
			AddDialog<SelectOptionsDialog>();
			AddDialog<ShowLevelDialog>();
			AddDialog<SolutionDialog>();
			GameMenuDialog gameMenu = AddDialog<GameMenuDialog>();
			gameMenu.cancelText = "cancel";
			gameMenu.menuText = "menu";
			gameMenu.restartText = "restart";
			gameMenu.mainMenuText = "main menu";
			AddDialog<InstantReplayDialog>();
			AddDialog<PCWinnerDialog>();
			AddDialog<RateDialog>();
			AddDialog<TicketsDialog>();
		}

		static T AddDialog<T>() where T : MonoBehaviour
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.tag = "Dialog";
			return go.AddComponent<T>();
		}
	}
}
