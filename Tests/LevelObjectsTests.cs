using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameplayTests;

// The camera zoom, the gizmos of the flying teacher and the break block, the portal
// allies, the accelerator and the ball's parts, through the game scene as Game builds it.
public class LevelObjectsTests
{
	// Drags an item of the editor's palette to a screen point (pixels from the bottom left).
	static void Place(Play play, string item, Vector3 at)
	{
		// FindIndex gives -1 when no palette item has that prefab name, and indexing
		// buttonPositions with -1 throws.
		EditorButtonsScript buttons = GameObject.Find("EditorButtons").GetComponent<EditorButtonsScript>();
		int i = System.Array.FindIndex(buttons.items, x => x.prefab.name == item);
		Rect r = buttons.buttonRect.GetRectAR(buttons.buttonPositions[i]);
		// GUI rects measure y from the top, screen points from the bottom, so the centre's y is
		// flipped. On a 768-high screen, a button centred 100 px from the top is pressed at y 668.
		Vector3 button = new Vector3(r.x + r.width / 2f, Screen.height - (r.y + r.height / 2f), 0f);
		// The button is pressed, the mouse moves to the target and is released there; the wait
		// lets the placed object appear before the caller looks it up.
		play.Do(Mouse("down", button), Mouse("move", at), Mouse("up", at), "wait 1");
	}

	// The screen point at a world offset from the camera's centre.
	static Vector3 FromCentre(float x, float y)
	{
		// The offset is in world units, so the screen point it gives follows the camera's current
		// zoom.
		return Camera.main.WorldToScreenPoint(Camera.main.transform.position + new Vector3(x, y, 0f));
	}

	[Fact]
	public void TheWheelZoomsTheCameraAndTheMouseFollows()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0", "<tool type=\"FulcrumTool\" count=\"1\" />"));
		Vector3 centre = Camera.main.transform.position;

		play.Do("wheel 1", "wheel 1");
		// Size 8 shows 16 units over the screen's height. Since 192 px now spans 4 units, a unit
		// is 48 px. At the starting size of 10 a unit was 38.4 px, so the same 192 px spanned 5
		// units.
		Assert.Equal(8f, Camera.main.orthographicSize);
		// a tool dropped 192 px right of the screen's centre lands 4 units (no longer 5) right of it
		Vector3 place = new Vector3(Screen.width / 2f + 192f, Screen.height / 2f, 0f);
		play.Do(Mouse("down", ToolSlot(1)), Mouse("move", place), Mouse("up", place), "wait 1");
		Assert.Equal(centre.x + 4f, GameObject.Find("FulcrumTool").transform.position.x, 1);

		// Fifteen steps out from 8 would reach 23, so the assert below shows the zoom stops at 20.
		for (int i = 0; i < 15; i++)
			play.Do("wheel -1");
		Assert.Equal(20f, Camera.main.orthographicSize);
	}

	// The second grab of an object being edited takes its own gizmo: the teacher's launch, the block's sideways drag.
	[Fact]
	public void TheFlyingTeachersLaunchAndABlocksSidewaysDragAreSetInTheEditorAndPublished()
	{
		using Play play = new Play();
		MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu");
		play.Do("wait 1", "click close");
		Place(play, "FlyingScienceTeacher", new Vector3(200f, 250f, 0f));
		GameObject teacher = GameObject.Find("FlyingScienceTeacher");
		Drag(play, teacher, 90f, 12f);
		Place(play, "BreakBlock", new Vector3(700f, 150f, 0f));
		GameObject block = GameObject.Find("BreakBlock");
		Vector3 before = block.transform.position;
		// A 6-unit drag at -45 degrees keeps only its sideways part: 6 × cos 45° ≈ 4.24 along x,
		// with y unchanged.
		Drag(play, block, -45f, 6f);
		Assert.Equal(before.y, block.transform.position.y);
		Assert.Equal(before.x + 4.24f, block.transform.position.x, 1);

		Vector3 placed = teacher.transform.position;
		play.Do("click view", "wait 1", "click close");
		Launch(play, -8f, 4f);
		play.Do("wait 1");
		// After a second of the run, the teacher has flown more than 5 units above where it was
		// placed.
		Assert.True(teacher.transform.position.y > placed.y + 5f);
		Assert.Contains("\"publish level?\"", play.Do("wait 3"));
		// Once the run ends and the publish prompt shows, the teacher is back at its placed
		// position.
		Assert.Equal(placed, teacher.transform.position);

		play.Do("click publish level?");
		string xml = MenuManager.Instance.ActiveLevel.LevelData;
		// The pattern expects magnitude before rotation within the teacher's element.
		Match launch = Regex.Match(xml, "type=\"FlyingScienceTeacher\"[^>]* magnitude=\"([^\"]+)\" rotation=\"([^\"]+)\"");
		// The 12-unit drag at 90 degrees is published as magnitude 6 and rotation 90.
		Assert.Equal(6f, float.Parse(launch.Groups[1].Value, CultureInfo.InvariantCulture), 1);
		Assert.Equal("90", launch.Groups[2].Value);
		// InvariantCulture keeps the decimal point a dot whatever the machine's culture. The y is
		// the block's position from before the drag.
		Assert.Contains(string.Format(CultureInfo.InvariantCulture, "type=\"BreakBlock\" pos=\"{0},{1},0\"", block.transform.position.x, before.y), xml);
	}

	// The cute crush's ends lie 7 units either side of it: the ball falling on one goes on from the other.
	[Fact]
	public void APortalAllyPlacedInTheEditorTeleportsTheBall()
	{
		using Play play = new Play();
		MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu");
		play.Do("wait 1", "click close");
		Vector3 start = GameObject.Find("StartPoint").transform.position;
		// FromCentre takes offsets from the camera, so the camera's position is subtracted to aim
		// at the world point (start.x - 7, start.y - 8).
		Place(play, "CrushAlly", FromCentre(start.x - 7f - Camera.main.transform.position.x, start.y - 8f - Camera.main.transform.position.y));
		Assert.Equal(start.x - 7f, GameObject.Find("CrushAlly").transform.position.x, 1);

		play.Do("click close", "click view", "wait 1", "click close");
		Launch(play, -90f, 4f);
		play.Do("wait 1");
		// Falling straight down from the start, the ball hits the end at start.x and comes out of
		// the end at start.x - 14.
		Assert.Equal(start.x - 14f, GameObject.Find("DropBall").transform.position.x, 1);
	}

	// Deevah's tool (her star accelerator) throws the ball on along its up direction, faster.
	[Fact]
	public void TheAcceleratorThrowsTheBallOnFaster()
	{
		using Play play = new Play();
		// The item and the body choice (keyed by account id) are set before the level opens, so
		// its tool bar offers her accelerator.
		PurchaseItemData deevah = new PurchaseItemData();
		deevah.Name = "Deevah";
		deevah.Quantity = 1;
		MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Add(deevah);
		PlayerPrefs.SetString("CurrentBody" + MenuManager.Instance.profiles.currentProfile.accountId, "Deevah");
		Open(play, Level("-40,20,0", "40,-20,0"));
		Assert.Contains("\"StarAccelerator\"", Host.Screen);

		// its enter end (2 units left of it) under the start
		Vector3 place = FromCentre(2f, -8f);
		play.Do(Mouse("down", ToolSlot(0)), Mouse("move", place), Mouse("up", place), "wait 1");
		Launch(play, -90f, 4f);
		Rigidbody ball = GameObject.Find("DropBall").rigidbody;
		Vector3 entering = ball.velocity;
		// The loop stops on the first step the ball moves up, or after 30 steps of 0.03 s.
		// entering keeps the last downward velocity before the throw.
		for (int i = 0; i < 30 && ball.velocity.y < 0f; i++)
		{
			entering = ball.velocity;
			play.Do("wait 0.03");
		}
		Assert.True(ball.velocity.y > 0f);
		// The ball must leave upward and more than half again as fast as it came in.
		Assert.True(ball.velocity.magnitude > entering.magnitude * 1.5f);
	}

	// A member of the mobile menus never chooses parts: the ball wears the default character's.
	[Fact]
	public void TheBallWearsTheDefaultCharactersParts()
	{
		using Play play = new Play();
		Open(play, Level("-40,20,0", "40,-20,0"));
		Launch(play, 0f, 4f);
		play.Do("wait 0.2");
		Transform ball = GameObject.Find("DropBall").transform;
		foreach (string part in new[] { "Head", "Body", "Feet" })
			Assert.NotNull(ball.FindChild(part).renderer.material.mainTexture);
	}
}
