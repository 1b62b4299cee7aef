using UnityEngine;
using Xunit;

// The characters' head abilities (AbilityActive, a click during the run) and feet abilities (AbilityPassive, on
// their event), the parts chosen in the character dialog of a level. Positions and speeds follow the stand-in's physics.
public class AbilityTests
{
	// All five characters unlocked (as CharacterOptionsKeepOnlyUnlockedParts does), the level opened, then the parts chosen in the
	// character dialog: each picker starts at Martia (the parts the ball wears) and goes on to Meana, Bundi, Deevah, Djane.
	static void OpenAs(Play play, string level, ZalvaZo.Character head, ZalvaZo.Character body, ZalvaZo.Character feet)
	{
		// One purchase item per enum name with quantity 1 marks every character as unlocked, so
		// the pickers in the dialog can reach all five.
		foreach (string name in System.Enum.GetNames(typeof(ZalvaZo.Character)))
		{
			PurchaseItemData character = new PurchaseItemData();
			character.Name = name;
			character.Quantity = 1;
			MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Add(character);
		}
		GameplayTests.Open(play, level);
		play.Do("click character");
		// The picker cycles through five parts from Martia, so a value v needs (v + 2) % 5 forward
		// clicks. For example, v = 3 stays put with 0 clicks, v = 4 needs 1, and v = 0 needs 2; %
		// 5 keeps it under one full turn.
		for (int i = 0; i < ((int)head + 2) % 5; i++)
			play.Do("click 4");
		for (int i = 0; i < ((int)body + 2) % 5; i++)
			play.Do("click 8");
		for (int i = 0; i < ((int)feet + 2) % 5; i++)
			play.Do("click 12");
		play.Do("click ok", "click close", "click close", "click close", "wait 0.5");
	}

	// A click on the level during the run (OnClickScript sends OnAbilityEnter to the player).
	static void Click(Play play)
	{
		// Down and up at the same point make a single click rather than a drag.
		play.Do("mouse down 100 300", "mouse up 100 300");
	}

	static GameObject Ball
	{
		get { return GameObject.Find("DropBall"); }
	}

	[Fact]
	public void BundiThrowsOneObjectAtTheEnemyAndBouncesOffABlock()
	{
		using Play play = new Play();
		OpenAs(play, GameplayTests.Level("0,0,0", "60,-30,0", obstacles:
			"<obstacle type=\"StationaryJanitorTool\" pos=\"30,10,0\" rot=\"0,0,0,1\" scale=\"3,4,1\" />"
			+ "<obstacle type=\"BreakBlock\" pos=\"12,-4,0\" rot=\"0,0,0,1\" scale=\"8,2,1\" />"),
			ZalvaZo.Character.Bundi, ZalvaZo.Character.Bundi, ZalvaZo.Character.Bundi);

		GameplayTests.Launch(play, 0f, 2f);
		Click(play);
		GameObject thrown = GameObject.Find("Projectile(Clone)");
		Vector3 aim = (GameObject.Find("StationaryJanitorTool").transform.position - thrown.transform.position).normalized;
		Vector3 flying = thrown.rigidbody.velocity.normalized;
		// Aim and flight are compared as directions, to two decimal places, because their speeds
		// differ.
		Assert.Equal(aim.x, flying.x, 2);
		Assert.Equal(aim.y, flying.y, 2);
		// A second click in the same run throws nothing more.
		Click(play);
		Assert.Single(GameObject.FindGameObjectsWithTag("Projectile"));

		// falling onto the block, the slippers throw her back up
		Assert.True(Ball.rigidbody.velocity.y < 0f);
		play.Do("wait 0.6");
		Assert.True(Ball.rigidbody.velocity.y > 0f);
	}

	[Fact]
	public void DeevahIsFasterAndHerCrownDrillsThroughTheEnemyAboveHer()
	{
		using Play play = new Play();
		OpenAs(play, GameplayTests.Level("0,0,0", "60,-30,0", obstacles:
			"<obstacle type=\"StationaryJanitorTool\" pos=\"30,27,0\" rot=\"0,0,0,1\" scale=\"3,4,1\" />"),
			ZalvaZo.Character.Deevah, ZalvaZo.Character.Bundi, ZalvaZo.Character.Deevah);
		// The enemy is found before the run so the later checks read its renderer and collider
		// through this reference.
		GameObject enemy = GameObject.Find("StationaryJanitorTool");

		GameplayTests.Launch(play, 45f, 1f);
		// half as fast again as the others' 24, with sparkles under her
		Assert.InRange(Ball.rigidbody.velocity.magnitude, 35f, 36f);
		Assert.True(GameObject.Find("Sparkles(Clone)").transform.position.y < Ball.transform.position.y);

		// slower near the top of her flight, she drills before she touches it
		play.Do("wait 0.5");
		Click(play);
		play.Do("wait 0.8");
		// The drill disables the enemy's renderer and collider instead of destroying it.
		Assert.False(enemy.renderer.enabled);
		Assert.False(enemy.collider.enabled);
		Assert.NotNull(GameObject.Find("Slam(Clone)"));
		// A slam with no death effect means the ball went through the enemy and was not killed.
		Assert.Null(GameObject.Find("DeathEffect(Clone)"));
		// on past it, alive
		Assert.True(Ball.transform.position.x > 31.5f);
	}

	[Fact]
	public void DjaneHoversAndHerFeetSliceThePathSheLandsOn()
	{
		using Play play = new Play();
		OpenAs(play, GameplayTests.Level("0,0,0", "60,-30,0", obstacles:
			"<obstacle type=\"MovingJanitorTool\" pos=\"0,-10,0\" rot=\"0,0,0,1\" scale=\"2,2,1\" />"),
			ZalvaZo.Character.Djane, ZalvaZo.Character.Bundi, ZalvaZo.Character.Djane);
		GameObject path = GameObject.Find("MovingJanitorTool");
		GameObject walker = GameObject.Find("MovingJanitorToolBlock(Clone)");

		// dropped as the walker turns back from its path's right end: it is away from the middle when she gets there
		float last;
		// The 600-frame cap makes a walker that never turns fail the assertion instead of hanging
		// the test.
		int frames = 0;
		do
		{
			last = walker.transform.position.x;
			play.Do("wait 0");
		} while ((walker.transform.position.x >= last || walker.transform.position.x < 6f) && ++frames < 600);
		Assert.True(frames < 600, "the walker never turned back");
		GameplayTests.Launch(play, -90f, 1f);
		Click(play);
		float height = Ball.transform.position.y;
		play.Do("wait 0.5");
		// Same height after 0.5 s, to two decimals: the click made her hover.
		Assert.Equal(height, Ball.transform.position.y, 2);

		// on through the path's middle (its walker away), which stops the walker
		play.Do("wait 1.6");
		Assert.True(path.GetComponent<Destructable>().IsDestructed);
		Vector3 stopped = walker.transform.position;
		play.Do("wait 0.3");
		// Exactly the same position 0.3 s later.
		Assert.Equal(stopped, walker.transform.position);
	}

	[Fact]
	public void MartiaFliesAndHerFeetNegateTheTeachersPull()
	{
		using Play play = new Play();
		OpenAs(play, GameplayTests.Level("0,0,0", "60,-30,0"),
			ZalvaZo.Character.Martia, ZalvaZo.Character.Meana, ZalvaZo.Character.Martia);
		// Meana's body brings the science teacher, whose magnet pulls the ball
		Vector3 place = Camera.main.WorldToScreenPoint(new Vector3(8f, -3f, 0f));
		// The tool is dragged from slot 0 to the screen point of world (8, -3) to place it.
		play.Do(GameplayTests.Mouse("down", GameplayTests.ToolSlot(0)), GameplayTests.Mouse("move", place), GameplayTests.Mouse("up", place), "wait 1", "click close");
		Magnet magnet = GameObject.Find("EvilScienceTeacher").GetComponent<Magnet>();

		GameplayTests.Launch(play, 0f, 1f);
		Click(play);
		float height = Ball.transform.position.y;
		play.Do("wait 0.5");
		// A steady vertical 5 with the magnet placed means her flight is not pulled.
		Assert.Equal(5f, Ball.rigidbody.velocity.y, 2);
		// At 5 per second for 0.5 s she climbs 2.5, so more than 2.
		Assert.True(Ball.transform.position.y > height + 2f);
		Assert.Equal(24f, Ball.rigidbody.velocity.x, 2);

		play.Do("click stop", "wait 0.5");
		// The feet's effect does not leave the magnet disabled once the run stops.
		Assert.True(magnet.enabled);
	}

	[Fact]
	public void MeanaGoesInvisibleAndHerBootsLaunchHerOffTheBlock()
	{
		using Play play = new Play();
		OpenAs(play, GameplayTests.Level("0,0,0", "60,-30,0", obstacles:
			"<obstacle type=\"BreakBlock\" pos=\"0,-6,0\" rot=\"0,0,0,1\" scale=\"8,2,1\" />"),
			ZalvaZo.Character.Meana, ZalvaZo.Character.Bundi, ZalvaZo.Character.Meana);

		GameplayTests.Launch(play, -90f, 1f);
		Click(play);
		// The click sets alpha to exactly 0.25.
		Assert.Equal(0.25f, Ball.renderer.material.color.a);

		play.Do("wait 0.5");
		// Moving up 0.5 s after the drop means the boots threw her off the block at y -6.
		Assert.InRange(Ball.rigidbody.velocity.y, 5f, 15f);
		Assert.NotNull(GameObject.Find("Slam(Clone)"));

		play.Do("wait 0.6");
		// After 1.1 s in all, the invisibility has ended.
		Assert.Equal(1f, Ball.renderer.material.color.a);
	}
}
