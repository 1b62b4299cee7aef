using System.Globalization;
using UnityEngine;
using Xunit;

// A level played in the game scene (as Game builds it) from the level XML SaveFunctions writes,
// the level editor, and the behaviours of the objects in a level. The mouse is typed at the objects' screen places.
public class GameplayTests
{
	// A level as SaveFunctions.writeScene writes it.
	internal static string Level(string start, string goal, string toolbox = "", string solution = "", string allies = "", string obstacles = "")
	{
		// Start and goal are "x,y,z" world positions. The other arguments are inner XML spliced in
		// as given, so leaving one out writes an empty element.
		return "<scene name=\"Test Level\" description=\"a test\" version=\"1.0\" author=\"Ann\" deviceId=\"\">"
			+ "<location name=\"outdoor\" size=\"small\" layers=\"1\" />"
			+ "<solution>" + solution + "</solution>"
			+ "<entity type=\"StartPoint\" pos=\"" + start + "\" rot=\"0,0,0,1\" />"
			+ "<entity type=\"GoalPoint\" pos=\"" + goal + "\" rot=\"0,0,0,1\" />"
			+ "<toolbox>" + toolbox + "</toolbox><allies>" + allies + "</allies><obstacles>" + obstacles + "</obstacles><pens /></scene>";
	}

	// What the level menus do: the level becomes the active one and the game scene loads behind the loading dialog.
	internal static void Open(Play play, string levelData)
	{
		DefaultGameLevel level = new DefaultGameLevel();
		level.LevelName = "Test Level";
		level.LevelData = levelData;
		// The level is handed to the menu manager before the loading dialog is shown, so the load
		// that follows has a level to take.
		MenuManager.Instance.levelToPreview = level;
		DialogManager.Instance.ShowLoadLevel(level.LevelName);
		// Six seconds of game time lets the loading dialog finish and the game scene come up
		// before the test acts on it.
		play.Do("wait 6");
	}

	static Vector3 OnScreen(GameObject go)
	{
		// Unity screen points count from the bottom-left corner. Only x and y go into the mouse
		// command.
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	internal static string Mouse(string action, Vector3 at)
	{
		// InvariantCulture keeps a decimal point even under a comma culture (one editor test runs
		// under de-DE). "0.#" rounds to one place, so 123.46 is typed as "123.5".
		return string.Format(CultureInfo.InvariantCulture, "mouse {0} {1:0.#} {2:0.#}", action, at.x, at.y);
	}

	// Drags from the object to a point at that angle and world distance from it.
	internal static void Drag(Play play, GameObject go, float angle, float distance)
	{
		play.Do(Mouse("down", OnScreen(go)));
		// The start point on screen, in pixels.
		Vector3 from = OnScreen(go);
		// Pixels per world unit, measured as the screen width of one unit to the right. The same
		// scale is used vertically. For example, at 38.4 px a unit a distance of 2 is 76.8 px.
		float pixelsPerUnit = Camera.main.WorldToScreenPoint(go.transform.position + Vector3.right).x - from.x;
		// Degrees, counterclockwise from the screen's right: 0 points right and -90 straight down,
		// because screen y grows upwards.
		double radians = angle * System.Math.PI / 180.0;
		Vector3 to = from + new Vector3((float)System.Math.Cos(radians), (float)System.Math.Sin(radians), 0f) * distance * pixelsPerUnit;
		play.Do(Mouse("move", to), Mouse("up", to));
	}

	// The start point's launch gizmo: the drag's angle and length (twice the power) set the throw, the release drops the ball.
	internal static void Launch(Play play, float angle, float power)
	{
		// Power 4.67 drags 9.34 world units.
		Drag(play, GameObject.Find("StartPoint"), angle, power * 2f);
	}

	// The middle of a toolbar slot, as the mouse has it.
	internal static Vector3 ToolSlot(int slot)
	{
		InitToolbar toolbar = Toolbar;
		Rect r = toolbar.toolButtonRect.GetRectAR(toolbar.toolButtonPos[slot]);
		// GUI rects measure y from the top, but the mouse measures from the bottom, so y is
		// flipped around the rect's middle.
		return new Vector3(r.x + r.width / 2f, Screen.height - (r.y + r.height / 2f), 0f);
	}

	static InitToolbar Toolbar
	{
		// Found anew on each use, so it follows a game scene that has been loaded again.
		get { return GameObject.Find("GameScene").GetComponent<InitToolbar>(); }
	}

	[Fact]
	public void ALaunchThatReachesTheGoalWinsTheLevelWithItsScore()
	{
		using Play play = new Play();
		// as the first run's character choice leaves them
		foreach (string part in new[] { "CurrentHead", "CurrentBody", "CurrentFoot" })
			PlayerPrefs.SetString(part + MenuManager.Instance.profiles.currentProfile.accountId, "Martia");
		// Start and goal are 80 units apart across and 40 down. The toolbox holds one fulcrum.
		Open(play, Level("-40,20,0", "40,-20,0", "<tool type=\"FulcrumTool\" count=\"1\" />"));
		Assert.Contains("\"FulcrumTool\"", Host.Screen);

		// A level throw to the right. The assertions below rely on this power reaching the goal.
		Launch(play, 0f, 4.67f);
		// "stop" on the screen shows that the run has started.
		Assert.Contains("\"stop\"", play.Do("wait 1"));
		GameObject ball = GameObject.Find("DropBall");
		// The camera follows the ball to within one unit.
		Assert.InRange(Camera.main.transform.position.x - ball.transform.position.x, -1f, 1f);
		// falling, the character shows its descending parts
		Assert.EndsWith("_head6@2x", ball.transform.FindChild("Head").renderer.material.mainTexture.name);

		string screen = play.Do("wait 3");
		Assert.Null(GameObject.Find("DropBall"));
		Assert.Contains("Good job!", screen);
		Assert.Contains("Total Score:", screen);
		Assert.Contains("\"" + PlayerPrefs.GetInt("CurrentScore") + "\"", screen);
		// The score for this run falls between 500 and 600.
		Assert.InRange(PlayerPrefs.GetInt("CurrentScore"), 500, 600);
		Assert.True(MenuManager.Instance.ActiveLevel.Completed);
	}

	[Fact]
	public void ABallLeavingTheLevelEndsTheRunAndPutsTheLevelBack()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0", obstacles:
			"<obstacle type=\"FlyingScienceTeacher\" pos=\"0,10,0\" rot=\"0,0,0,1\" scale=\"3,3,1\" magnitude=\"6\" rotation=\"90\" />"));
		GameObject flying = GameObject.Find("FlyingScienceTeacher");

		// A throw hard enough to carry the ball out of the level.
		Launch(play, 0f, 10f);
		play.Do("wait 1");
		Assert.True(Toolbar.playMode);
		// While the run goes on, the flying enemy (rotation 90) has risen more than 4 units from y
		// = 10.
		Assert.True(flying.transform.position.y > 14f);

		string screen = play.Do("wait 2");
		Assert.Null(GameObject.Find("DropBall"));
		Assert.False(Toolbar.playMode);
		Assert.Contains("\"character\"", screen);
		// When the run ends, the enemy is back exactly where the level put it.
		Assert.Equal(new Vector3(0f, 10f, 0f), flying.transform.position);
	}

	[Fact]
	public void PauseStopsTheRunAndRestartPutsTheBallBack()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0"));
		Launch(play, 0f, 5f);
		GameObject ball = GameObject.Find("DropBall");

		string screen = play.Do("click pause");
		Assert.Contains("\"pause\"", screen);
		Vector3 paused = ball.transform.position;
		play.Do("wait 1");
		// While paused, the ball does not move at all.
		Assert.Equal(paused, ball.transform.position);

		screen = play.Do("click restart", "wait 1");
		Assert.Null(GameObject.Find("DropBall"));
		// After the restart, the restart button is gone and the character button is back, as
		// before a run.
		Assert.DoesNotContain("\"restart\"", screen);
		Assert.Contains("\"character\"", screen);

		play.Do("click pause", "click main menu", "wait 1");
		Assert.Equal(Game.Scenes.MainMenuScene, Application.loadedLevelName);
		Assert.True(play.Menu<SelectGameMenu>().enabled);
	}

	// The whole job from the start: a member chooses the first pack, then its first level (the others
	// locked), previews and opens it, places a tool, launches, wins, and goes on to the next level.
	[Fact]
	public void APackLevelIsPlayedFromThePackMenuToTheNextLevel()
	{
		using Play play = new Play();
		play.Member();
		play.Do("click SignInMenuButton", "type email bob@example.org", "type password secret1", "click sign in", "wait 3");
		string screen = play.Do("click PlayMenuButton", "click LevelTitle");
		Assert.Contains("window \"Schoolyard\"", screen);
		// Only the pack's first level is open.
		Assert.Contains("grid \"1|lock|lock\"", screen);
		Assert.Contains("\"First Drop\"", play.Do("pick 4 0"));
		Assert.Equal(1, MenuManager.Instance.PackId);
		play.Do("click play", "wait 6");
		Assert.Equal("First Drop", MenuManager.Instance.ActiveLevel.LevelName);

		// 200 pixels below the start point on screen.
		Vector3 place = OnScreen(GameObject.Find("StartPoint")) + new Vector3(0f, -200f, 0f);
		play.Do(Mouse("down", ToolSlot(1)), Mouse("move", place), Mouse("up", place), "wait 1");
		Vector3 placed = GameObject.Find("FulcrumTool").transform.position;
		Launch(play, 0f, 4.67f);
		screen = play.Do("wait 4");
		Assert.Contains("Good job! Play the next level!", screen);
		Assert.Contains("\"" + PlayerPrefs.GetInt("CurrentScore") + "\"", screen);
		// The placed tool is still where it was dropped after the win.
		Assert.Equal(placed, GameObject.Find("FulcrumTool").transform.position);

		play.Do("click next", "wait 6");
		Assert.Equal(Game.Scenes.GameScene, Application.loadedLevelName);
		Assert.Equal("Two Bounces", MenuManager.Instance.ActiveLevel.LevelName);
		Assert.Contains("\"FulcrumTool\"", Host.Screen);
	}

	// The background dragged pans the camera (its ConstrainedCameraGizmo), within the level.
	[Fact]
	public void DraggingTheBackgroundPansTheCamera()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0"));
		float before = Camera.main.transform.position.x;

		// A drag to the right moves the camera to the left, by more than one unit.
		play.Do("mouse down 300 300", "mouse move 400 300", "mouse move 500 300", "mouse up 500 300");
		Assert.True(Camera.main.transform.position.x < before - 1f);

		// A drag far past the level's left edge, so the camera has to stop at its bound.
		play.Do("wait 1", "mouse down 100 300", "mouse move 1000 300", "wait 1", "mouse up 1000 300");
		// the level's left edge (-64) stays at the screen's left edge
		Assert.Equal(0f, Camera.main.WorldToScreenPoint(new Vector3(-64f, 0f, 0f)).x, 1);
	}

	// The polygon prototype triangulates and extrudes its outline into a mesh with a collider.
	[Fact]
	public void ThePolygonPrototypeBuildsItsMesh()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0"));
		MeshCollider collider = GameObject.Find("PolygonTester").GetComponent<MeshCollider>();
		// Twelve triangle indices make at least four triangles.
		Assert.True(collider.sharedMesh.triangles.Length >= 12);
		// the 4 x 3 outline, one deep
		Assert.Equal(new Vector3(2f, 1.5f, 0.5f), collider.bounds.extents);
	}

	[Fact]
	public void ToolsComeFromTheToolbarByTheirCountsAndTheTrashGivesThemBack()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0", "<tool type=\"FulcrumTool\" count=\"1\" />"));
		InitToolbar toolbar = Toolbar;
		Vector3 button = ToolSlot(1);
		Vector3 place = OnScreen(GameObject.Find("StartPoint")) + new Vector3(200f, -100f, 0f);

		play.Do(Mouse("down", button), Mouse("move", place), Mouse("up", place), "wait 1");
		GameObject tool = GameObject.Find("FulcrumTool");
		// The tool lands within a pixel of where it was dropped.
		Assert.InRange(OnScreen(tool).x - place.x, -1f, 1f);
		// One fulcrum in the slot, so placing it leaves 0.
		Assert.Equal(0, toolbar.getActiveToolCounts()[1]);

		// grabbed again by its end while it is the active tool, the placed tool turns
		Vector3 end = Camera.main.WorldToScreenPoint(tool.transform.position + new Vector3(3f, 0f, 0f));
		Vector3 turned = Camera.main.WorldToScreenPoint(tool.transform.position + new Vector3(0f, 3f, 0f));
		play.Do(Mouse("down", end), Mouse("move", turned), Mouse("up", turned));
		Assert.InRange(tool.transform.eulerAngles.z, 89f, 91f);
		// A slot at count 0 gives no second tool.
		play.Do("wait 1", Mouse("down", button), Mouse("up", button), "wait 1");
		Assert.Single(GameObject.FindGameObjectsWithTag("Tool"));
		// picked again, then thrown away
		Drag(play, tool, 0f, 0f);

		play.Do("click trash", "wait 1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Tool"));
		// The trash puts the tool back into its slot's count.
		Assert.Equal(1, toolbar.getActiveToolCounts()[1]);
	}

	[Fact]
	public void AHintPlacesTheNextSolutionToolUntilNoneAreLeft()
	{
		using Play play = new Play();
		// One solution tool at (0,-10), turned 30 degrees.
		Open(play, Level("-40,20,0", "40,-20,0", "<tool type=\"FulcrumTool\" count=\"1\" />",
			"<entity type=\"FulcrumTool\" pos=\"0,-10,0\" rot=\"0,0,0,1\" angle=\"30\" />"));

		play.Do("click hint");
		// Nothing is placed until the hint is confirmed.
		Assert.Null(GameObject.Find("FulcrumTool"));
		string screen = play.Do("click ok");
		GameObject tool = GameObject.Find("FulcrumTool");
		Assert.Equal(new Vector3(0f, -10f, 0f), tool.transform.position);
		Assert.InRange(tool.transform.eulerAngles.z, 29f, 31f);
		// The hint's tool is taken from the toolbox count.
		Assert.Equal(0, Toolbar.getActiveToolCounts()[1]);

		// The solution holds one tool only, so a second hint has nothing left to place.
		Assert.Contains("no more hints available", play.Do("click hint"));
	}

	[Fact]
	public void CharacterOptionsKeepOnlyUnlockedParts()
	{
		using Play play = new Play();
		// Two characters are bought, one of each. They must be bought before the level opens,
		// which is when the start's parts are chosen.
		foreach (string name in new[] { "Deevah", "Meana" })
		{
			PurchaseItemData character = new PurchaseItemData();
			character.Name = name;
			character.Quantity = 1;
			MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Add(character);
		}
		int account = MenuManager.Instance.profiles.currentProfile.accountId;
		Open(play, Level("-40,20,0", "40,-20,0"));
		// the character at the start wears unlocked parts only: the first unlocked character's
		Assert.Equal("Deevah", PlayerPrefs.GetString("CurrentFoot" + account));

		Assert.Contains("character options", play.Do("click character"));
		// the head picker goes on from Deevah to Meana (Djane and Martia are locked), the body picker to the locked Djane
		play.Do("click 4", "click 4", "click 4", "click 9", "click ok");
		Assert.Equal("Meana", PlayerPrefs.GetString("CurrentHead" + account));
		Assert.Equal("Deevah", PlayerPrefs.GetString("CurrentBody" + account));
		// Deevah's body brings her tool to the toolbar
		Assert.Contains("\"StarAccelerator\"", play.Do("wait 0.5"));
	}

	// A new member holds no character: the dialog opens on the parts the ball wears, Martia's (the default of InitCharacter).
	[Fact]
	public void ANewMembersCharacterOptionsOpenOnThePartsTheBallWears()
	{
		using Play play = new Play();
		play.SignUp("Ann", "ann@example.org", "secret1");
		play.Do("click PlayMenuButton", "click LevelTitle", "pick 4 0", "click play", "wait 6");
		// The start point already wears Martia's head before the dialog opens.
		Assert.Contains("martia_head", GameObject.Find("StartPoint").transform.FindChild("Head").renderer.material.mainTexture.name);
		string screen = play.Do("click character");
		Assert.Contains("\"martia head\"", screen);
		Assert.Contains("\"martia body\"", screen);
		Assert.Contains("\"martia feet\"", screen);
	}

	[Fact]
	public void TheBallBreaksBlocksGoesThroughPortalsAndDiesOnEnemiesThenTheLevelIsRestored()
	{
		using Play play = new Play();
		// The block lies 10 units under the start, and the janitor lies at x = 8 below the portal
		// pair at x = 4.
		Open(play, Level("0,25,0", "-30,-25,0",
			allies: "<ally type=\"PortalPair\" pos=\"4,0,0\" rot=\"0,0,0,1\" scale=\"1,1,1\" />",
			obstacles: "<obstacle type=\"BreakBlock\" pos=\"0,15,0\" rot=\"0,0,0,1\" scale=\"4,2,1\" />"
				+ "<obstacle type=\"StationaryJanitorTool\" pos=\"8,-15,0\" rot=\"0,0,0,1\" scale=\"3,4,1\" />"));
		GameObject block = GameObject.Find("BreakBlock");

		// A drop straight down, through the block and into the portal.
		Launch(play, -90f, 4f);
		play.Do("wait 1.1");
		Assert.False(block.renderer.enabled);
		Assert.NotNull(GameObject.Find("Dust(Clone)"));
		// The ball comes out of the portal at x = 8, above the janitor.
		Assert.InRange(GameObject.Find("DropBall").transform.position.x, 7.9f, 8.1f);

		play.Do("wait 0.6");
		Assert.NotNull(GameObject.Find("DeathEffect(Clone)"));
		// The death does not end the run at once.
		Assert.True(Toolbar.playMode);

		play.Do("wait 1.5");
		Assert.Null(GameObject.Find("DropBall"));
		Assert.False(Toolbar.playMode);
		// After the run, the broken block is whole again, both seen and solid.
		Assert.True(block.renderer.enabled);
		Assert.True(block.collider.enabled);
	}

	[Fact]
	public void EnemiesWalkTheirPathToAndFroAndAnimate()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0", obstacles:
			"<obstacle type=\"MovingJanitorTool\" pos=\"0,0,0\" rot=\"0,0,0,1\" scale=\"2,2,1\" />"));
		GameObject walker = GameObject.Find("MovingJanitorToolBlock(Clone)");
		float least = float.MaxValue, most = float.MinValue;
		System.Collections.Generic.HashSet<Texture> frames = new System.Collections.Generic.HashSet<Texture>();
		// Twenty samples a quarter second apart cover five seconds of walking.
		for (int i = 0; i < 20; i++)
		{
			play.Do("wait 0.25");
			frames.Add(walker.renderer.material.mainTexture);
			least = System.Math.Min(least, walker.transform.position.x);
			most = System.Math.Max(most, walker.transform.position.x);
		}
		// the path's ends lie its scale times its scale factor (2 x 4) either side
		Assert.InRange(least, -8.01f, -7f);
		Assert.InRange(most, 7f, 8.01f);
		// the janitor's three frames
		Assert.Equal(3, frames.Count);
	}

	[Fact]
	public void ThePrincipalStunsAWalkingEnemyWhileTheLevelRuns()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0", obstacles:
			"<obstacle type=\"MovingJanitorTool\" pos=\"-30,10,0\" rot=\"0,0,0,1\" scale=\"2,2,1\" />"));
		GameObject walker = GameObject.Find("MovingJanitorToolBlock(Clone)");
		Vector3 before = walker.transform.position;
		play.Do("wait 0.5");
		Assert.NotEqual(before, walker.transform.position);

		// Martia's own tool (the first slot), put on the path
		Vector3 button = ToolSlot(0);
		// The principal goes onto the walker's starting place.
		Vector3 place = Camera.main.WorldToScreenPoint(new Vector3(-30f, 10f, 0f));
		play.Do(Mouse("down", button), Mouse("move", place), Mouse("up", place), "wait 1", "click close");
		Assert.InRange(GameObject.Find("PowerfulPrincipal").transform.position.x, -31f, -29f);

		Launch(play, 0f, 4f);
		play.Do("wait 0.2");
		Vector3 stunned = walker.transform.position;
		play.Do("wait 0.5");
		// While stunned, the walker does not move at all.
		Assert.Equal(stunned, walker.transform.position);
		Assert.NotNull(GameObject.Find("StunEffect(Clone)"));

		play.Do("click stop", "wait 0.5");
		// Stopping the run frees the walker.
		Assert.NotEqual(stunned, walker.transform.position);
	}

	[Fact]
	public void ALevelMadeInTheEditorIsSavedAndLoadsAgain()
	{
		using Play play = new Play();
		MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu");
		string screen = play.Do("wait 1", "click close");
		Assert.Contains("\"StationaryJanitorTool\"", screen);
		Assert.Contains("\"view\"", screen);

		play.Do("click StationaryJanitorTool", "click close", "click FreehandPen");
		Vector3 janitor = GameObject.FindGameObjectWithTag("Enemy").transform.position;
		// A freehand stroke through three screen points.
		play.Do("mouse down 300 600", "mouse move 350 620", "mouse move 400 650", "mouse up 400 650", "wait 1");
		int points = GameObject.Find("FreehandPen").GetComponent<PolyMeshScript>().MeshData.LinePoints2D.Count;
		Assert.True(points >= 3);

		// test it: the level's maker wins it, then publishes it
		play.Do("click view", "wait 1", "click close");
		Launch(play, -8f, 4f);
		Assert.Contains("\"publish level?\"", play.Do("wait 3"));
		play.Do("click publish level?");
		string xml = MenuManager.Instance.ActiveLevel.LevelData;
		Assert.Contains("<obstacle type=\"StationaryJanitorTool\"", xml);
		Assert.Contains("<pen type=\"FreehandPen\"", xml);

		// as the audience menu's back does: the saved level opens again
		MenuManager.Instance["editorMode"] = false;
		DialogManager.Instance.ShowLoadLevel(MenuManager.Instance.ActiveLevel.LevelName);
		play.Do("wait 1");
		GameObject loaded = GameObject.FindGameObjectWithTag("Enemy");
		Assert.Equal("StationaryJanitorTool", loaded.name);
		Assert.Equal(janitor.x, loaded.transform.position.x, 2);
		Assert.Equal(janitor.y, loaded.transform.position.y, 2);
		Assert.Equal(points, GameObject.Find("FreehandPen").GetComponent<PolyMeshScript>().MeshData.LinePoints2D.Count);
		Assert.Contains("\"edit\"", Host.Screen);
	}

	// A zone wall turns a walker back before its path's end (FlipPathDirectionLink turns its Pathing) and throws
	// a flying enemy back.
	[Fact]
	public void EnemiesTurnBackAtTheZoneWalls()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0", obstacles:
			"<obstacle type=\"MovingJanitorTool\" pos=\"-58,0,0\" rot=\"0,0,0,1\" scale=\"2,2,1\" />"
			+ "<obstacle type=\"FlyingScienceTeacher\" pos=\"55,0,0\" rot=\"0,0,0,1\" scale=\"3,3,1\" magnitude=\"6\" rotation=\"0\" />"));
		GameObject walker = GameObject.Find("MovingJanitorToolBlock(Clone)");
		float least = float.MaxValue;
		// Thirty samples 0.1 s apart cover three seconds.
		for (int i = 0; i < 30; i++)
		{
			play.Do("wait 0.1");
			least = System.Math.Min(least, walker.transform.position.x);
		}
		// the path runs to -66; the level's left wall (-64) meets the walker's side at -62.5
		Assert.InRange(least, -63f, -62f);

		GameObject flying = GameObject.Find("FlyingScienceTeacher");
		// A short throw whose only purpose is to start the run.
		Launch(play, 0f, 1f);
		play.Do("wait 2");
		Assert.True(flying.rigidbody.velocity.x < 0f);
		// The wall throws the flyer back before x = 62.5, so it is moving left.
		Assert.InRange(flying.transform.position.x, 55f, 62.5f);
	}

	// The ball holds the collision while it passes through a placed tool (OnCollision), and lets it go after.
	[Fact]
	public void TheBallHoldsTheCollisionWhileItTouchesATool()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0", "<tool type=\"FulcrumTool\" count=\"1\" />"));
		// The fulcrum goes at (-7,10), in the path of a short throw from the start at (-40,20).
		Vector3 place = Camera.main.WorldToScreenPoint(new Vector3(-7f, 10f, 0f));
		play.Do(Mouse("down", ToolSlot(1)), Mouse("move", place), Mouse("up", place), "wait 1");

		// (the run starts with the fulcrum made anew where it stands)
		Launch(play, 0f, 1f);
		GameObject tool = GameObject.Find("FulcrumTool");
		OnCollision collision = GameObject.Find("DropBall").GetComponent<OnCollision>();
		// This polls for at most two seconds (40 × 0.05 s) and stops at the first contact.
		for (int i = 0; i < 40 && !collision.InCollision; i++)
			play.Do("wait 0.05");
		Assert.True(collision.InCollision);
		// The held object is the tool made for the run, not the one placed before it.
		Assert.Same(tool, collision.CollisionObj.gameObject);

		play.Do("wait 0.3");
		Assert.False(collision.InCollision);
		Assert.Null(collision.CollisionObj);
	}

	// The editor's polygon and tube pens, placed from the palette, build their meshes with colliders; the tube's
	// open ends get colliders of their own (UpdateTubeEnds).
	[Fact]
	public void ThePolygonAndTubePensBuildTheirMeshesInTheEditor()
	{
		using Play play = new Play();
		MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu");
		play.Do("wait 1", "click close", "click PolygonPen", "wait 1");
		GameObject polygon = GameObject.Find("PolygonPen");
		Assert.Equal("Obstacle", polygon.tag);
		// The pentagon's five corners, as a closed outline.
		Assert.Equal(5, polygon.GetComponent<PolyMeshScript>().MeshData.LinePoints2D.Count);
		Assert.True(polygon.GetComponent<PolyMeshScript>().MeshData.ClosedSet);
		// the pentagon of radius 3, its line 0.5 thick outside it, one deep
		Vector3 extents = polygon.GetComponent<MeshCollider>().bounds.extents;
		Assert.Equal(3.17f, extents.x, 2);
		Assert.Equal(3.33f, extents.y, 2);
		Assert.Equal(0.5f, extents.z, 2);

		play.Do("click TubePen", "wait 1");
		GameObject tube = GameObject.Find("TubePen");
		// the lower half circle of radius 5, its line 1 thick: a bowl 12 wide and 6 deep, open at the top
		extents = tube.GetComponent<MeshCollider>().bounds.extents;
		Assert.Equal(6f, extents.x, 2);
		Assert.Equal(3f, extents.y, 2);
		foreach (Transform end in new[] { tube.transform.FindChild("Bottom"), tube.transform.FindChild("Top") })
		{
			Assert.True(end.gameObject.active);
			Assert.Equal(3f, end.localPosition.y, 1);
			Assert.Equal(0.5f, ((SphereCollider)end.collider).radius);
		}
		Assert.Equal(-5.5f, tube.transform.FindChild("Bottom").localPosition.x, 2);
		Assert.Equal(5.5f, tube.transform.FindChild("Top").localPosition.x, 2);
	}

	// The small helpers in a played level of the player's own: the goal shows the character its location rescues
	// (InitRescueCharacter), an enemy above the floor stands on a platform (RenderPlatform), the ball's crown spins (Rotation).
	[Fact]
	public void TheGoalShowsTheRescuedCharacterEnemiesStandOnPlatformsAndTheCrownSpins()
	{
		using Play play = new Play();
		// as the saved levels' preview does
		MenuManager.Instance.PackId = -1;
		Open(play, Level("-40,20,0", "40,-20,0", obstacles:
			"<obstacle type=\"StationaryJanitorTool\" pos=\"0,0,0\" rot=\"0,0,0,1\" scale=\"3,4,1\" />"
			+ "<obstacle type=\"StationaryCoachTool\" pos=\"20,-20,0\" rot=\"0,0,0,1\" scale=\"3,4,1\" />"));
		// the outdoor location rescues Martia
		Transform goal = GameObject.Find("GoalPoint").transform;
		Assert.EndsWith("capsule", goal.renderer.material.mainTexture.name);
		Assert.EndsWith("martia_head9", goal.FindChild("Head").renderer.material.mainTexture.name);
		Assert.EndsWith("martia_legs9", goal.FindChild("Feet").renderer.material.mainTexture.name);
		Assert.True(goal.FindChild("Front Bubbles").renderer.enabled);

		Assert.True(GameObject.Find("StationaryJanitorTool").transform.FindChild("Platform").renderer.enabled);
		// The coach stands at the floor (y = -20) and gets no platform.
		Assert.False(GameObject.Find("StationaryCoachTool").transform.FindChild("Platform").renderer.enabled);

		Launch(play, 0f, 1f);
		Transform crown = GameObject.Find("DropBall").transform.FindChild("SpinningCrownTrigger");
		float angle = crown.eulerAngles.z;
		play.Do("wait 0.1");
		// After 0.1 s the crown has turned.
		Assert.NotEqual(angle, crown.eulerAngles.z);
	}
}
