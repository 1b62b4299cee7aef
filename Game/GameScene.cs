// GameScene, built in code as the Unity scene would hold it: InitToolbar,
// OnClickScript and LoadGame on "GameScene" (the level's zone, tagged "Background", with its zone walls), the start
// and goal points, the camera, the editor's palette and pen, the background layers, and the game's dialogs.
// The level itself (tools, obstacles, allies, pens) is made by LoadGame from the prefabs (GamePrefabs).
using UnityEngine;

namespace Game
{
	public static partial class Scenes
	{
		static void BuildGameScene()
		{
			new GameObject("TextureManager").AddComponent<TextureManager>().sceneType = TextureManager.SceneType.GAME;
			// AddDialogs comes first because SetUpGameDialogs finds the dialogs by name, and
			// GetComponent on a missing one throws.
			AddDialogs();
			SetUpGameDialogs();

			GamePrefabs prefabs = GamePrefabs.Get();
			AddGameCamera(prefabs);
			AddStartPoint(prefabs);
			AddGoalPoint(prefabs);
			// The layers, editor buttons and pen tool must exist before AddGameZone, which hands
			// them to InitToolbar and LoadGame.
			GameObject[] layers = AddBackgroundLayers();
			GameObject editorButtons = AddEditorButtons(prefabs);
			PenTool penTool = new GameObject("PenTool").AddComponent<PenTool>();
			penTool.prefab = prefabs.Pens[0];
			penTool.texture = GamePrefabs.Art("Textures/Pens/" + penTool.prefab.name);
			AddGameZone(prefabs, layers, editorButtons, penTool);

			GUISkin gameConfigSkin = SkinFiles.Load("GameConfigSkin");
			// This throws if no font is found under that path.
			gameConfigSkin.FindStyle("Message").font = Resources.LoadAll("Fonts/Message", typeof(Font))[0] as Font;
			FadeMessage fade = new GameObject("FadeMessage").AddComponent<FadeMessage>();
			fade.gameSkin = gameConfigSkin;
			fade.messageRect = GameRect(300, 60, 0.5f, 0.5f);

			// This comes after AddGameZone because the hint button finds "GameScene" by name now
			// and would get null any earlier.
			AddHintButton();

			// the prototypes no other part calls, on objects of their own away from the level: the polygon mesh and
			// the picker looking at it through a camera of its own
			GameObject pickerCamera = new GameObject("PickerCamera");
			// At y -200, far below the zone's bottom at -32, so these stay out of the level and
			// out of the main camera's start view.
			pickerCamera.transform.position = new Vector3(0f, -200f, -10f);
			Picker picker = pickerCamera.AddComponent<Picker>();
			picker.mainCamera = pickerCamera.AddComponent<Camera>();
			picker.gizmos = new GameObject[0];
			GameObject tester = new GameObject("PolygonTester");
			tester.transform.position = new Vector3(0f, -200f, 0f);
			PolygonTester polygon = tester.AddComponent<PolygonTester>();
			polygon.vertices2D = new[] { new Vector2(0f, 0f), new Vector2(4f, 0f), new Vector2(4f, 3f), new Vector2(0f, 3f) };
			// layers[0] has a MeshRenderer, so its renderer is never null here.
			polygon.TexturingMat = layers[0].renderer.material;
			polygon.texture = GamePrefabs.Art("Textures/Pens/polygon");
		}

		// The main camera: follows the ball and pans to the start (ScrollingBoundsFollow), zooms (CameraZoom), is dragged with its gizmo
		// when the background is clicked, takes the level's screenshot and plays the sounds.
		static void AddGameCamera(GamePrefabs prefabs)
		{
			GameObject go = new GameObject("Main Camera");
			go.tag = "MainCamera";
			// At z -10 the camera is in front of the level at 0, the zone at 10 and the background
			// layers at 20.
			go.transform.position = new Vector3(0f, 0f, -10f);
			go.AddComponent<Camera>();
			go.AddComponent<CameraZoom>();
			go.AddComponent<AudioSource>();
			go.AddComponent<SmoothFollow>();
			go.AddComponent<ScrollingBoundsFollow>().useScrollingBoundsFollow = true;
			go.AddComponent<ScreenShotScript>();
			// The camera gizmo is the only gizmo, and the default, in both modes.
			GamePrefabs.Gizmos(go, new[] { prefabs.CameraGizmo }, new[] { prefabs.CameraGizmo });
		}

		// The hint button (an action bar by the game buttons): it asks "GameScene" for a hint (InitToolbar.HintButtonPressed).
		static void AddHintButton()
		{
			ActionBarWindowLayout bar = new GameObject("HintBar").AddComponent<ActionBarWindowLayout>();
			bar.actionBarWindow.layoutName = "HintBar";
			bar.actionBarWindow.layoutStyleName = "ActionBarWindow";
			bar.actionBarWindow.layoutId = 30;
			bar.actionBarWindow.layoutRect = GameRect(56, 56, 0.63f, 0.92f);
			ButtonLayoutItem hint = new ButtonLayoutItem();
			hint.layoutName = "hint";
			hint.layoutTitle = "hint";
			hint.layoutStyleName = "NavButton";
			hint.layoutRect = GameRect(56, 56, 0.5f, 0.5f);
			hint.sendMessageTo = GameObject.Find("GameScene");
			hint.callMethod = "HintButtonPressed";
			bar.buttons.Add(hint);
		}

		// The start ("Respawn"): the character stands here; dragging its launch gizmo sets the angle and power and drops the ball.
		static void AddStartPoint(GamePrefabs prefabs)
		{
			GameObject start = new GameObject("StartPoint");
			start.tag = "Respawn";
			start.transform.position = new Vector3(-20f, 10f, 0f);
			start.transform.localScale = new Vector3(2f, 2f, 1f);
			start.AddComponent<MeshRenderer>();
			start.AddComponent<SphereCollider>();
			start.AddComponent<InitLevel>().dropBallPrefab = prefabs.DropBall;
			start.AddComponent<StartPointInstance>();
			start.AddComponent<EntityComponent>();
			// The parts are added before InitCharacter because AddComponent runs Awake at once, so
			// they are already children by then.
			AddParts(start, false);
			start.AddComponent<InitCharacter>();
			// In play mode the start takes the launch gizmo; in edit mode it takes only the drag
			// gizmo.
			GamePrefabs.Gizmos(start, new[] { prefabs.StartGizmo }, new[] { prefabs.DragGizmo });
		}

		// The goal ("Finish"): the level is won when the ball reaches it; it shows the character the level rescues.
		static void AddGoalPoint(GamePrefabs prefabs)
		{
			GameObject goal = new GameObject("GoalPoint");
			goal.tag = "Finish";
			goal.transform.position = new Vector3(20f, -10f, 0f);
			goal.transform.localScale = new Vector3(4f, 4f, 1f);
			goal.AddComponent<MeshRenderer>();
			goal.AddComponent<BoxCollider>().isTrigger = true;
			goal.AddComponent<InitWin>();
			goal.AddComponent<GoalPointInstance>();
			goal.AddComponent<EntityComponent>();
			AddParts(goal, true);
			InitRescueCharacter rescue = goal.AddComponent<InitRescueCharacter>();
			rescue.capsule = GamePrefabs.Art("Textures/Goal/capsule");
			rescue.book = GamePrefabs.Art("Textures/Goal/book");
			// Each array is in the order head, body, legs.
			rescue.bundi = Parts("bundi");
			rescue.deevah = Parts("deevah");
			rescue.djane = Parts("djane");
			rescue.martia = Parts("martia");
			rescue.meana = Parts("meana");
			GamePrefabs.Gizmos(goal, new GameObject[0], new[] { prefabs.DragGizmo });
		}

		static void AddParts(GameObject owner, bool bubbles)
		{
			string[] names = bubbles ? new[] { "Head", "Body", "Feet", "Front Bubbles" } : new[] { "Head", "Body", "Feet" };
			for (int i = 0; i < names.Length; i++)
			{
				GameObject part = new GameObject(names[i]);
				part.transform.parent = owner.transform;
				// The parts sit at y 0.3, 0 and -0.3, with Front Bubbles at -0.6.
				part.transform.localPosition = new Vector3(0f, 0.3f - 0.3f * i, -0.1f);
				part.transform.localScale = new Vector3(0.6f, 0.4f, 1f);
				part.AddComponent<MeshRenderer>();
			}
		}

		static Texture2D[] Parts(string character)
		{
			return new[]
			{
				GamePrefabs.Art("Textures/Parts/" + character + "_head9"),
				GamePrefabs.Art("Textures/Parts/" + character + "_body9"),
				GamePrefabs.Art("Textures/Parts/" + character + "_legs9"),
			};
		}

		// The background's layers (InitToolbar.backgrounds), shown by the level's size.
		static GameObject[] AddBackgroundLayers()
		{
			GameObject[] layers = new GameObject[3];
			for (int i = 0; i < layers.Length; i++)
			{
				layers[i] = new GameObject("Background" + (i + 1));
				// The layers are 64 apart in y and sit at z 20, behind the zone at z 10.
				layers[i].transform.position = new Vector3(0f, 64f * i, 20f);
				layers[i].AddComponent<MeshRenderer>();
			}
			return layers;
		}

		// The level editor's palette (shown in editor mode): obstacles, allies, pens ("Pens" is PenTool's freehand pen) and backgrounds.
		static GameObject AddEditorButtons(GamePrefabs prefabs)
		{
			GameObject go = new GameObject("EditorButtons");
			EditorButtonsScript buttons = go.AddComponent<EditorButtonsScript>();
			System.Collections.Generic.List<GameObject> items = new System.Collections.Generic.List<GameObject>();
			items.AddRange(prefabs.Obstacles);
			items.AddRange(prefabs.Allies);
			items.AddRange(prefabs.Pens);
			items.AddRange(prefabs.Locations);
			buttons.items = new ToolbarMenuItemScript[items.Count];
			buttons.buttonPositions = new Vector2[items.Count];
			for (int i = 0; i < items.Count; i++)
			{
				GameObject prefab = items[i];
				// PenTool's own prefab is Pens[0], so its item is named "Pens". Locations take
				// their texture from Backgrounds by levelName; all others take it from Editor by
				// name.
				GameObject itemObject = new GameObject(prefab == prefabs.Pens[0] ? "Pens" : prefab.name + "Item");
				itemObject.transform.parent = go.transform;
				ToolbarMenuItemScript item = itemObject.AddComponent<ToolbarMenuItemScript>();
				item.prefab = prefab;
				SelectLevelScene location = prefab.GetComponent<SelectLevelScene>();
				item.toolbarTexture = GamePrefabs.Art(location != null ? "Textures/Backgrounds/" + location.levelName : "Textures/Editor/" + prefab.name);
				buttons.items[i] = item;
				// There are 18 items (9 obstacles, 3 allies, 3 pens, 3 locations), so x runs from
				// 0.075 to 0.8825.
				buttons.buttonPositions[i] = new Vector2(0.075f + 0.0475f * i, 0.11f);
			}
			// a new item is the camera's panning target (ScrollingBoundsFollow), which pans to one within 50 px of the screen's
			// edges: the buttons stay clear of them, and of "save"
			buttons.buttonRect = GameRect(38, 38, 0.5f, 0.5f);
			return go;
		}

		// "GameScene": the level's zone (scaled to the background by InitToolbar.InitBackground; its bottom stays at y -32),
		// turned half round so that the zone walls' local places put the floor at the bottom.
		static void AddGameZone(GamePrefabs prefabs, GameObject[] layers, GameObject editorButtons, PenTool penTool)
		{
			GameObject go = new GameObject("GameScene");
			go.tag = "Background";
			// Scale 128 in y around y 32 puts the bottom at 32 - 64 = -32.
			go.transform.position = new Vector3(0f, 32f, 10f);
			go.transform.rotation = Quaternion.AngleAxis(180f, Vector3.forward);
			go.transform.localScale = new Vector3(256f, 128f, 1f);
			go.AddComponent<BoxCollider>();
			// Taking these starting values, the floor's centre is at 32 - 0.97 * 128 = -92.16,
			// with its top at -28.16, overlapping the zone's bottom by 3.84. Local z -10 puts
			// every wall at world z 0.
			Zone(go, "Zone Floor", new Vector3(0f, 0.97f, -10f));
			// Once turned half round, local x +1 is world x -256, so this 256-wide wall spans -384
			// to -128, flush with the zone's left edge.
			Zone(go, "Zone Left", new Vector3(1f, 0f, -10f));
			Zone(go, "Zone Right", new Vector3(-1f, 0f, -10f));

			// the click handler first: it picks what is under the mouse before the toolbar makes a tool there
			OnClickScript onClick = go.AddComponent<OnClickScript>();
			onClick.deleteTags = new[] { "Tool", "Obstacle", "Enemy" };
			InitToolbar toolbar = go.AddComponent<InitToolbar>();
			toolbar.gameSkin = SkinFiles.Load("GameSkin");
			toolbar.gameConfigSkin = SkinFiles.Load("GameConfigSkin");
			toolbar.backgrounds = layers;
			toolbar.actionButtonPos = new[] { new Vector2(0.95f, 0.92f), new Vector2(0.87f, 0.92f), new Vector2(0.79f, 0.92f), new Vector2(0.71f, 0.92f), new Vector2(0.63f, 0.92f), new Vector2(0.55f, 0.92f) };
			toolbar.toolButtonPos = new[] { new Vector2(0.05f, 0.92f), new Vector2(0.13f, 0.92f), new Vector2(0.21f, 0.92f), new Vector2(0.29f, 0.92f) };
			toolbar.gameButtonRect = GameRect(56, 56, 0.5f, 0.92f);
			toolbar.toolButtonRect = GameRect(56, 56, 0.5f, 0.92f);
			toolbar.countOverlayRect = GameRect(20, 20, 0.85f, 0.85f);
			toolbar.editZoneMargins = new RectOffset { left = 2, right = 2, top = 2, bottom = 4 };
			string[] textures = { "play", "stop", "reset", "trash", "view", "edit", "menu", "character", "pause" };
			Texture2D[] loaded = new Texture2D[textures.Length];
			for (int i = 0; i < textures.Length; i++)
				loaded[i] = GamePrefabs.Art("Textures/GUI/Game/" + textures[i]);
			toolbar.playTexture = loaded[0];
			toolbar.stopTexture = loaded[1];
			toolbar.resetTexture = loaded[2];
			toolbar.trashTexture = loaded[3];
			toolbar.viewTexture = loaded[4];
			toolbar.editTexture = loaded[5];
			toolbar.menuTexture = loaded[6];
			toolbar.characterTexture = loaded[7];
			toolbar.pauseTexture = loaded[8];

			go.AddComponent<HintScript>();

			LoadGame loadGame = go.AddComponent<LoadGame>();
			loadGame.toolPrefabs = prefabs.Tools;
			loadGame.obstaclePrefabs = prefabs.Obstacles;
			loadGame.allyPrefabs = prefabs.Allies;
			loadGame.penPrefabs = prefabs.Pens;
			loadGame.editorButtons = editorButtons;
			loadGame.penTool = penTool;
		}

		static void Zone(GameObject zone, string name, Vector3 localPosition)
		{
			GameObject wall = new GameObject(name);
			wall.transform.parent = zone.transform;
			wall.transform.localPosition = localPosition;
			wall.transform.localScale = Vector3.one;
			wall.AddComponent<BoxCollider>();
		}

		// An ARRect of the 800x480 design size at a place on the screen (fractions).
		static ARRect GameRect(float width, float height, float x, float y)
		{
			ARRect r = new ARRect();
			r.rect = new Rect(0, 0, width, height);
			r.screenPosition = new Vector2(x, y);
			return r;
		}

		// The game scene's own settings of the dialogs it shows: the character options' parts and the winner's buttons.
		static void SetUpGameDialogs()
		{
			SelectOptionsDialog options = GameObject.Find("SelectOptionsDialog").GetComponent<SelectOptionsDialog>();
			string[] characters = { "bundi", "deevah", "djane", "martia", "meana" };
			// The arrays are sized 5 to match the five characters above.
			options.headTextures = new Texture2D[5];
			options.bodyTextures = new Texture2D[5];
			options.feetTextures = new Texture2D[5];
			options.headDescriptions = new string[5];
			options.bodyDescriptions = new string[5];
			options.feetDescriptions = new string[5];
			for (int i = 0; i < characters.Length; i++)
			{
				options.headTextures[i] = GamePrefabs.Art("Textures/Parts/" + characters[i] + "_head1");
				options.bodyTextures[i] = GamePrefabs.Art("Textures/Parts/" + characters[i] + "_body1");
				options.feetTextures[i] = GamePrefabs.Art("Textures/Parts/" + characters[i] + "_legs1");
				options.headDescriptions[i] = characters[i] + " head";
				options.bodyDescriptions[i] = characters[i] + " body";
				options.feetDescriptions[i] = characters[i] + " feet";
			}
			options.leftArrowTexture = GamePrefabs.Art("Textures/GUI/Dialogs/next");
			options.rightArrowTexture = GamePrefabs.Art("Textures/GUI/Dialogs/previous");
			options.okTexture = GamePrefabs.Art("Textures/GUI/Dialogs/ok");
			options.cancelTexture = GamePrefabs.Art("Textures/GUI/Dialogs/cancel");
			options.lockTexture = GamePrefabs.Art("Textures/GUI/Dialogs/lock");
			options.toolPickers = new[] { new Vector2(0.2f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.8f, 0.5f) };
			options.toolImages = new[] { new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f) };

			PCWinnerDialog winner = GameObject.Find("PCWinnerDialog").GetComponent<PCWinnerDialog>();
			winner.showButtonLabels = true;
			winner.nextButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/next");
			winner.playAgainButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/playagain");
			winner.mainMenuButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/menu");
			winner.commentRateButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/comment");
			winner.fBButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/share");
			winner.instantReplayButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/replay");
			winner.favoriteButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/favorited");
			winner.notfavoriteButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/favorite");
			winner.rewardsButtonTexture = GamePrefabs.Art("Textures/GUI/Winner/rewards");
		}
	}
}
