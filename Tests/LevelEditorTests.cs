using System.Globalization;
using UnityEngine;
using Xunit;
using ServerAccount = ValtelorServer.Account;

// Around the level editor: its state left behind, a new level from the profile, and a new level published.
public class LevelEditorTests
{
	static void LogIn(Play play)
	{
		play.Do("click SignInMenuButton", "type email bob@example.org", "type password secret1", "click sign in", "wait 3");
	}

	// Drags the start point's launch gizmo (the camera on the start: it is at the screen centre, 38.4 px a world unit).
	internal static string Launch(Play play, float angle, float power)
	{
		// The drag starts on the start point's screen place.
		Vector3 from = Camera.main.WorldToScreenPoint(GameObject.Find("StartPoint").transform.position);
		double radians = angle * System.Math.PI / 180.0;
		// A fixed 38.4 px a world unit, so power 4 drags 4 × 2 × 38.4 = 307.2 px.
		Vector3 to = from + new Vector3((float)System.Math.Cos(radians), (float)System.Math.Sin(radians), 0f) * power * 2f * 38.4f;
		// The point is written with a decimal point even under the de-DE culture one test sets.
		string move = string.Format(CultureInfo.InvariantCulture, "{0:0.#} {1:0.#}", to.x, to.y);
		// The four-second wait lets the run end. The screen after it is returned.
		return play.Do(string.Format(CultureInfo.InvariantCulture, "mouse down {0:0.#} {1:0.#}", from.x, from.y), "mouse move " + move, "mouse up " + move, "wait 4");
	}

	// Drags the palette's i-th item (its button's centre) to a screen point "X Y".
	static void DragFromPalette(Play play, int i, string to)
	{
		EditorButtonsScript buttons = GameObject.Find("EditorButtons").GetComponent<EditorButtonsScript>();
		// y is flipped from the GUI rect to the mouse's bottom-up screen.
		Rect r = buttons.buttonRect.GetRectAR(buttons.buttonPositions[i]);
		play.Do(GameplayTests.Mouse("down", new Vector3(r.x + r.width / 2f, Screen.height - (r.y + r.height / 2f), 0f)),
			"mouse move " + to, "mouse up " + to, "wait 1");
	}

	// Once the editor is left, a pack level opens without the palette and its win is the player's.
	[Fact]
	public void AfterTheEditorAPackLevelPlaysWithoutThePaletteAndItsWinShowsTheWinner()
	{
		using Play play = new Play();
		play.Member();
		LogIn(play);
		// The janitor on the screen shows that the editor's palette is open.
		Assert.Contains("\"StationaryJanitorTool\"", play.Do("click CreatorMenuButton", "click new level", "wait 1"));
		// The editor is left through the pause menu, and its state stays behind.
		play.Do("click close", "click pause", "click menu", "wait 1", "click back");

		string screen = play.Do("click PlayMenuButton", "click LevelTitle", "pick 4 0", "click play", "wait 6");
		Assert.Equal("First Drop", MenuManager.Instance.ActiveLevel.LevelName);
		// The pack level shows no editor palette.
		Assert.DoesNotContain("\"StationaryJanitorTool\"", screen);
		screen = Launch(play, 0f, 4.67f);
		Assert.Contains("Good job! Play the next level!", screen);
		// The win offers no publishing, because the level is not the player's.
		Assert.DoesNotContain("publish level?", screen);
	}

	// "Create some now!" on my profile opens an empty new level, not the level previewed last, published with its screenshot.
	[Fact]
	public void CreateSomeNowOpensAnEmptyNewLevel()
	{
		using Play play = new Play();
		play.Member();
		LogIn(play);
		// A pack level is previewed and then left, so a previewed level exists that the new level
		// must not take.
		play.Do("click PlayMenuButton", "click LevelTitle", "pick 4 0", "click back", "click back", "click back");

		string screen = play.Do("click my profile", "wait 1", "click You haven't created any levels yet! Click here to create some now!", "wait 1");
		Assert.Contains("\"StationaryJanitorTool\"", screen);
		Assert.Equal("new level", MenuManager.Instance.ActiveLevel.LevelName);
		// No fulcrum from the previewed pack level comes along.
		Assert.Null(GameObject.Find("FulcrumTool"));

		// tested, won and published, it goes with its screenshot
		play.Do("click close", "click view", "wait 1", "click close");
		Launch(play, -8f, 4f);
		play.Do("click publish level?", "wait 1", "click publish", "type name Big Drop", "type description Drop it big.", "click publish", "wait 1");
		// The one screenshot uploaded is the asset of the one player-owned level.
		Assert.Equal(Assert.Single(play.Server.MediaFiles).Id, Assert.Single(play.Server.Levels, l => l.OwnerId != 0).AssetId);
	}

	// A new level, tested and won in the editor, is published with its screenshot and listed once under my levels.
	[Fact]
	public void ANewLevelIsPublishedWithItsScreenshotAndListedOnce()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		LogIn(play);
		play.Do("click CreatorMenuButton", "click new level", "wait 1", "click close", "click view", "wait 1", "click close");
		Assert.Contains("\"publish level?\"", Launch(play, -8f, 4f));

		play.Do("click publish level?", "wait 1", "click publish", "type name Big Drop", "type description Drop it big.", "click publish", "wait 1");
		ValtelorServer.Level level = Assert.Single(play.Server.Levels, l => l.OwnerId == bob.Id);
		Assert.Equal(Assert.Single(play.Server.MediaFiles).Id, level.AssetId);
		string screen = play.Do("click ok", "click no", "wait 1");
		Assert.Contains("window \"my levels\"", screen);
		// The published level is listed once.
		Assert.Single(screen.Split('\n'), l => l.EndsWith("\"Big Drop\""));
	}

	// The palette's first item (the janitor) lands where it is dropped; the camera does not pan to its button.
	[Fact]
	public void ThePalettesFirstItemLandsWhereItIsDropped()
	{
		using Play play = new Play();
		play.Member();
		LogIn(play);
		play.Do("click CreatorMenuButton", "click new level", "wait 1", "click close");
		Vector3 centre = Camera.main.transform.position;
		// The camera centre is at screen (512, 384) at 38.4 px a unit, so (665.6, 268.8) is 4
		// units right and 3 down.
		DragFromPalette(play, 0, "665.6 268.8");
		Vector3 janitor = GameObject.Find("StationaryJanitorTool").transform.position;
		Assert.Equal(centre.x + 4f, janitor.x, 1);
		Assert.Equal(centre.y - 3f, janitor.y, 1);
	}

	// The editor's "save" writes an item dropped since the last "view" where it stands, with its scale; the level opens
	// again with the item there, also where the culture writes decimal commas.
	[Fact]
	public void TheEditorsSaveWritesAnItemDroppedSinceTheLastView()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE, numbers format with decimal commas, which the saved XML must not carry.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using Play play = new Play();
			ServerAccount bob = play.Member();
			LogIn(play);
			play.Do("click CreatorMenuButton", "click new level", "wait 1", "click close");
			DragFromPalette(play, 1, "300 300");
			Vector3 coach = GameObject.Find("StationaryCoachTool").transform.position;
			play.Do("click save", "type name Quick Save", "click ok", "wait 1");
			// The expected text is written with decimal points, so the saved positions must be
			// too.
			Assert.Contains(string.Format(CultureInfo.InvariantCulture, "\"StationaryCoachTool\" pos=\"{0},{1},0\" rot=\"0,0,0,1\" scale=\"3,4,1\"", coach.x, coach.y),
				Assert.Single(play.Server.Levels, l => l.OwnerId == bob.Id).GameData);

			// The game starts again, so the level comes back from the server.
			play.Start();
			play.Do("click CreatorMenuButton", "wait 1", "click ScrollViewItem", "wait 1", "click play", "wait 6");
			Assert.Equal(coach, GameObject.Find("StationaryCoachTool").transform.position);
		}
		finally
		{
			// Put back even if the test fails, so later tests run under their own culture.
			CultureInfo.CurrentCulture = culture;
		}
	}
}
