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
		static readonly string[] MobileMenuNames = { "SelectGameMenu", "SelectPackMenu", "CommunityMenu", "CommunityUserMenu", "ProfileMenu", "UserProfileMenu", "MissionMenu" };
		static readonly string[] PcMenuNames = { "PCSelectGameMenu", "PCSelectPackMenu", "PCCommunityMenu", "PCCommunityUserMenu", "PCProfileMenu", "PCUserProfileMenu", "PCMissionMenu" };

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
			// a plain win (about 570 points) earns 14 tickets: the free pack pays for the Playground pack, and with its win for a shop character (50)
			settings.pointsToTicketModifier = 0.025;
			return settings;
		}

		static void BuildMainMenuScene()
		{
			ApplicationSettings settings = MakeSettings(options);

			MenuManager menuManager = new GameObject("MenuManager").AddComponent<MenuManager>();
			menuManager.menuSkin = SkinFiles.Load("MenuSkin");
			menuManager.AppSettings = settings;
			menuManager.tutorials = TutorialFile.Load();
			string[] names = options.PcMenus ? PcMenuNames : MobileMenuNames;
			menuManager.SelectGameMenu = names[0];
			menuManager.SelectPackMenu = names[1];
			menuManager.CommunityMenu = names[2];
			menuManager.CommunityUserMenu = names[3];
			menuManager.ProfileMenu = names[4];
			menuManager.UserProfileMenu = names[5];
			menuManager.MissionMenu = names[6];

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
			pcSelectGame.tosURL = options.Host + "/terms";
			pcSelectGame.shopTexture = Resources.Load("Textures/GUI/menus/shop") as Texture2D;
			pcSelectGame.gameObject.AddComponent<UnlockCharacter>();
			AddSlideButtons(pcSelectGame.gameObject.AddComponent<SlideoutButtonManager>(), pcSelectGame.gameObject);

			AddMenu<LogInMenu>();
			AddMenu<SignUpMenu>().onBackToMenu = menuManager.SelectGameMenu;

			AddMenu<SelectPackMenu>().gameObject.AddComponent<PackExtension>();
			AddMenu<PCSelectPackMenu>().gameObject.AddComponent<PackExtension>();
			SelectLevelMenu selectLevel = AddMenu<SelectLevelMenu>();
			selectLevel.buttonsPerRow = 5;
			selectLevel.lockTexture = Resources.Load("Textures/GUI/menus/lock") as Texture2D;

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
			ShopMenu shop = AddMenu<ShopMenu>(true);
			shop.ticketsToggled = true;
			// the items its scene lists (a RedeemableList): the characters, by their ids and ticket prices in the server's catalog
			string[] characters = { "Bundi", "Deevah", "Djane", "Martia", "Meana" };
			for (int i = 0; i < characters.Length; i++)
				shop.items.Add(new PurchaseItemData { Id = i + 1, Name = characters[i], PurchaseType = Valtelor.PurchaseType.VALTELOR, PurchaseLimit = 1, Tickets = 50 });
			shop.gameObject.AddComponent<MessageListener>();
			shop.gameObject.AddComponent<TicketExtension>();
			AddMenu<CommentsMenu>();

			AppSettingsMenu appSettings = AddMenu<AppSettingsMenu>();
			appSettings.isTutorialButtonVisible = true;
			appSettings.contactEmail = "support@example.org";
			AddMenu<SettingsMenu>().skin = SkinFiles.Load("SettingsSkin");
			AddMenu<PCAboutMenu>().aboutText = "ZalvaZo: drop the ball past the school's villains to the goal, then build levels of your own and share them with your friends.";

			UserAudienceMenu audience = AddMenu<UserAudienceMenu>();
			audience.selectedTexture = Texture("selected");
			audience.unselectedTexture = Texture("unselected");
			audience.upArrow = Texture("arrow_up");
			audience.downArrow = Texture("arrow_down");
			audience.searchTexture = Texture("search");
			PCUserAudienceMenu pcAudience = AddMenu<PCUserAudienceMenu>(true);
			pcAudience.selectedTexture = audience.selectedTexture;
			pcAudience.unselectedTexture = audience.unselectedTexture;
			pcAudience.upArrow = audience.upArrow;
			pcAudience.downArrow = audience.downArrow;
			pcAudience.searchTexture = audience.searchTexture;
			ShareMissionMenu shareMission = AddMenu<ShareMissionMenu>(true);
			shareMission.selectedTexture = audience.selectedTexture;
			shareMission.unselectedTexture = audience.unselectedTexture;
			shareMission.upArrow = audience.upArrow;
			shareMission.downArrow = audience.downArrow;
			shareMission.searchTexture = audience.searchTexture;
			AddMenu<UserLevelObjectsMenu>();

			AddMenu<PCCharacterSelectionMenu>();
			AddMenu<PCCharacterSelectionDetailMenu>().gameObject.AddComponent<UnlockCharacter>();

			AddMenu<ChatListMenu>();
			AddMenu<GamesListMenu>();

			AddComposedMenus();
		}

		// The menus no script draws on its own, composed of the layout framework and an extension on an object of the menu's name
		// (MenuManager shows and hides its behaviours together). Window ids: 1 banner, 2 content, 3 search or action bar.
		static void AddComposedMenus()
		{
			GameObject levelPreview = new GameObject("LevelPreviewMenu");
			AddBanner(levelPreview, "preview");
			AddOwnerPreview(levelPreview);
			AddActionBar(levelPreview, "play", "Play", "comments", "Comments", "flag", "Flag");
			AddPart<LevelPreviewExtension>(levelPreview);

			GameObject userLevels = new GameObject("SelectUserLevelMenu");
			AddBanner(userLevels, "my levels").buttons.Add(Button("new level", "NewLevel", userLevels, new Vector2(0.98f, 0.5f), Alignment.MIDDLE_RIGHT));
			AddList(userLevels);
			UserLevelViewExtension levels = AddPart<UserLevelViewExtension>(userLevels);
			levels.rect_Row = Row();
			levels.rect_Row_Name = Rect(new Rect(0, 0, 600, 36), new Vector2(0.03f, 0.05f), Alignment.TOP_LEFT);
			levels.rect_Row_Description = Rect(new Rect(0, 0, 600, 36), new Vector2(0.03f, 0.5f), Alignment.TOP_LEFT);

			GameObject missions = new GameObject("MissionMenu");
			AddBanner(missions, "missions");
			AddList(missions);
			MissionViewExtension missionView = AddPart<MissionViewExtension>(missions);
			missionView.rect_root = ListRoot();
			missionView.rect_ListView = ListView();
			missionView.rect_ListView_List = ListViewList();
			missionView.rect_Row = Row();
			missionView.rect_Row_Pic = RowPic();
			missionView.rect_Row_Name = RowName();
			missionView.rect_Row_Description = RowDescription();
			missionView.rect_Row_Expand = RowExpand();
			missionView.rect_Row_Quit = RowQuit();
			missionView.rect_Row_Status = RowStatus();
			missionView.rect_Row_Underline = RowUnderline();
			missionView.dividerTitleARRect = RowDividerTitle();
			missionView.quit = Texture("quit");
			missionView.activeMission = Texture("mission_active");
			missionView.updatedMission = Texture("mission_updated");
			missionView.acceptedMission = Texture("mission_accepted");
			missionView.pendingMission = Texture("mission_pending");
			missionView.underline = Texture("underline");
			missionView.arrowDownForDivider = Texture("arrow_down");
			missionView.arrowUpForDivider = Texture("arrow_up");

			GameObject pcMissions = new GameObject("PCMissionMenu");
			AddBanner(pcMissions, "missions");
			AddList(pcMissions);
			PCMissionViewExtension pcMissionView = AddPart<PCMissionViewExtension>(pcMissions);
			pcMissionView.rect_root = ListRoot();
			pcMissionView.rect_ListView = ListView();
			pcMissionView.rect_ListView_List = ListViewList();
			pcMissionView.windowRect = ListRoot();
			pcMissionView.rect_Row = Row();
			pcMissionView.rect_Row_Pic = RowPic();
			pcMissionView.rect_Row_Name = RowName();
			pcMissionView.rect_Row_Description = RowDescription();
			pcMissionView.rect_Row_Expand = RowExpand();
			pcMissionView.rect_Row_Quit = RowQuit();
			pcMissionView.rect_Row_Status = RowStatus();
			pcMissionView.rect_Row_Underline = RowUnderline();
			pcMissionView.dividerTitleARRect = RowDividerTitle();
			pcMissionView.underline = Texture("underline");
			pcMissionView.arrowDownForDivider = Texture("arrow_down");
			pcMissionView.arrowUpForDivider = Texture("arrow_up");

			GameObject missionPreview = new GameObject("MissionPreviewMenu");
			AddBanner(missionPreview, "mission");
			AddOwnerPreview(missionPreview);
			AddActionBar(missionPreview, "play", "Play", "share", "Share");
			AddPart<MissionPreviewExtension>(missionPreview);

			GameObject rewardDetail = new GameObject("RewardsDetailMenu");
			AddBanner(rewardDetail, "reward");
			AddOwnerPreview(rewardDetail);
			AddPart<RewardsDetailMenu>(rewardDetail);
		}

		// A part of a composed menu, disabled until MenuManager shows the menu.
		static T AddPart<T>(GameObject menu) where T : MonoBehaviour
		{
			T part = menu.AddComponent<T>();
			part.enabled = false;
			return part;
		}

		// The banner across the top with its title and "back" (MenuBannerLayout hands it to MenuManager.onBack).
		static MenuBannerLayout AddBanner(GameObject menu, string title)
		{
			MenuBannerLayout banner = AddPart<MenuBannerLayout>(menu);
			banner.banner = Window(1, title, "BannerWindow", Rect(new Rect(0, 0, 800, 80), Vector2.zero, Alignment.TOP_LEFT));
			banner.backButton = Button("back", null, null, new Vector2(0.02f, 0.5f), Alignment.MIDDLE_LEFT);
			return banner;
		}

		// The owner's picture, a title and a description under the banner.
		static void AddOwnerPreview(GameObject menu)
		{
			OwnerPreviewLayout preview = AddPart<OwnerPreviewLayout>(menu);
			preview.ownerWindow = Window(2, string.Empty, "ContainerWindow", Rect(new Rect(0, 0, 800, 300), new Vector2(0f, 80f / 480f), Alignment.TOP_LEFT));
			preview.ownerPic = new TextureLayoutItem();
			preview.ownerPic.layoutStyleName = "Image";
			preview.ownerPic.layoutRect = Rect(new Rect(0, 0, 160, 160), new Vector2(0.03f, 0.5f), Alignment.MIDDLE_LEFT);
			preview.title = Label("PrimaryTextMedium", Rect(new Rect(0, 0, 560, 50), new Vector2(0.26f, 0.08f), Alignment.TOP_LEFT));
			preview.description = Label("SecondaryTextSmall", Rect(new Rect(0, 0, 560, 180), new Vector2(0.26f, 0.3f), Alignment.TOP_LEFT));
		}

		// The action bar along the bottom: pairs of caption and the method its button calls on the menu's object.
		static void AddActionBar(GameObject menu, params string[] buttons)
		{
			ActionBarWindowLayout actionBar = AddPart<ActionBarWindowLayout>(menu);
			actionBar.actionBarWindow = Window(3, string.Empty, "ActionBarWindow", Rect(new Rect(0, 0, 800, 80), new Vector2(0f, 1f), Alignment.BOTTOM_LEFT));
			int count = buttons.Length / 2;
			for (int i = 0; i < count; i++)
				actionBar.buttons.Add(Button(buttons[2 * i], buttons[2 * i + 1], menu, new Vector2((i + 0.5f) / count, 0.5f), Alignment.MIDDLE_CENTER));
		}

		// The search bar under the banner and the scrolling list below it (the extension lays the list out).
		static void AddList(GameObject menu)
		{
			ScrollViewWindowLayout list = AddPart<ScrollViewWindowLayout>(menu);
			list.window.layoutId = 2;
			list.window.layoutStyleName = "ContainerWindow";
			list.scrollViewer.layoutStyleName = "Image";
			LocalSearchBarLayout search = AddPart<LocalSearchBarLayout>(menu);
			search.searchWindow = Window(3, string.Empty, "BannerWindow", Rect(new Rect(0, 0, 800, 60), new Vector2(0f, 80f / 480f), Alignment.TOP_LEFT));
			search.searchBar = new TextFieldLayoutItem();
			search.searchBar.layoutName = "search";
			search.searchBar.layoutStyleName = "SearchBar";
			search.searchBar.layoutRect = Rect(new Rect(0, 0, 600, 44), new Vector2(0.02f, 0.5f), Alignment.MIDDLE_LEFT);
			search.searchResetButton = Button("clear", null, null, new Vector2(0.98f, 0.5f), Alignment.MIDDLE_RIGHT);
		}

		static WindowLayoutItem Window(int id, string title, string style, ARRect rect)
		{
			WindowLayoutItem window = new WindowLayoutItem();
			window.layoutId = id;
			window.layoutTitle = title;
			window.layoutStyleName = style;
			window.layoutRect = rect;
			return window;
		}

		static ButtonLayoutItem Button(string title, string callMethod, GameObject sendMessageTo, Vector2 position, Alignment alignment)
		{
			ButtonLayoutItem button = new ButtonLayoutItem();
			button.layoutName = title;
			button.layoutTitle = title;
			button.layoutStyleName = "NavButton";
			button.layoutRect = Rect(new Rect(0, 0, 160, 56), position, alignment);
			button.sendMessageTo = sendMessageTo;
			button.callMethod = callMethod ?? string.Empty;
			return button;
		}

		static LabelLayoutItem Label(string style, ARRect rect)
		{
			LabelLayoutItem label = new LabelLayoutItem();
			label.layoutStyleName = style;
			label.layoutRect = rect;
			return label;
		}

		static Texture2D Texture(string name)
		{
			return Resources.Load("Textures/GUI/menus/" + name) as Texture2D;
		}

		// The list of the mission and reward views: the whole screen, the list window under the search bar, and the list in it.
		static ARRect ListRoot()
		{
			return Rect(new Rect(0, 0, 800, 480), Vector2.zero, Alignment.TOP_LEFT);
		}

		static ARRect ListView()
		{
			return Rect(new Rect(0, 0, 800, 340), new Vector2(0f, 140f / 480f), Alignment.TOP_LEFT);
		}

		static ARRect ListViewList()
		{
			return Rect(new Rect(0, 0, 800, 340), Vector2.zero, Alignment.TOP_LEFT);
		}

		// A list row (in the list) and its parts (in the row).
		static ARRect Row() { return Rect(new Rect(0, 0, 800, 80), Vector2.zero, Alignment.TOP_LEFT); }
		static ARRect RowPic() { return Rect(new Rect(0, 0, 64, 64), new Vector2(0.02f, 0.5f), Alignment.MIDDLE_LEFT); }
		static ARRect RowName() { return Rect(new Rect(0, 0, 420, 36), new Vector2(0.12f, 0.05f), Alignment.TOP_LEFT); }
		static ARRect RowDescription() { return Rect(new Rect(0, 0, 420, 36), new Vector2(0.12f, 0.5f), Alignment.TOP_LEFT); }
		static ARRect RowExpand() { return Rect(new Rect(0, 0, 32, 32), new Vector2(0.98f, 0.5f), Alignment.MIDDLE_RIGHT); }
		static ARRect RowQuit() { return Rect(new Rect(0, 0, 100, 48), new Vector2(0.75f, 0.5f), Alignment.MIDDLE_RIGHT); }
		static ARRect RowStatus() { return Rect(new Rect(0, 0, 100, 48), new Vector2(0.9f, 0.5f), Alignment.MIDDLE_RIGHT); }
		static ARRect RowUnderline() { return Rect(new Rect(0, 0, 800, 4), new Vector2(0f, 1f), Alignment.BOTTOM_LEFT); }
		static ARRect RowDividerTitle() { return Rect(new Rect(0, 0, 400, 40), new Vector2(0.5f, 0.5f), Alignment.MIDDLE_CENTER); }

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

		static ARRect Rect(Rect rect, Vector2 screenPosition, Alignment alignment = Alignment.MIDDLE_CENTER)
		{
			ARRect r = new ARRect();
			r.rect = rect;
			r.screenPosition = screenPosition;
			r.alignment = alignment;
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
			// what publishing says, by audience: everyone (1), friends (2), groups (4) added up (ShareMissionMenu's words)
			PublishDialog publish = AddDialog<PublishDialog>();
			publish.audienceResponses.AddRange(new[] {
				"your level has been saved to your device. Try sharing it with the community,your friends or groups!",
				"your level has been saved to your device and published to the community!",
				"this mission has shared with your friends!",
				"your level has been saved to your device, published to the community, and shared with your friends!",
				"this mission has shared with your groups!",
				"your level has been saved to your device, published to the community, and shared with your groups!",
				"this mission has shared with your friends and groups!",
				"your level has been saved to your device, published to the community, and shared with your friends and groups!" });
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
