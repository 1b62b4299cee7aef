using UnityEngine;
using Xunit;
using ServerAccount = ValtelorServer.Account;

// A won level reaches the server (InitWin sends its score and tickets), the main menu refreshes the app data once started,
// and the winner dialog's instant replay: through the game as Game/Program starts it against the server stand-in.
public class ProgressTests
{
	static void LogIn(Play play)
	{
		// These are the credentials of the account from Play.Member.
		play.Do("click SignInMenuButton", "type email bob@example.org", "type password secret1", "click sign in", "wait 3");
	}

	// From the level grid, the first level opened and won by a launch straight at its goal (the start is at the screen centre).
	static string WinFirstLevel(Play play)
	{
		play.Do("pick 4 0", "click play", "wait 6");
		return Launch(play);
	}

	// On a medium level the camera pans to the start for longer and one wheel step out keeps the launch on the screen.
	static string Launch(Play play, bool medium = false)
	{
		// From the centre (512,384) the drag is 358.7 px to the right, or 488.7 px on a medium
		// level after one wheel step out.
		string to = medium ? "1000.7 384" : "870.7 384";
		if (medium)
			play.Do("wait 6", "wheel -1");
		return play.Do("mouse down 512 384", "mouse move " + to, "mouse up " + to, medium ? "wait 6" : "wait 4");
	}

	[Fact]
	public void AWonLevelIsKeptWhenTheGameIsReopened()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		LogIn(play);
		play.Do("click PlayMenuButton", "click LevelTitle");
		Assert.Contains("Good job! Play the next level!", WinFirstLevel(play));
		// CurrentScore is the score kept on the device, and the server must hold the same points
		// for level 101.
		int points = PlayerPrefs.GetInt("CurrentScore");
		Assert.Equal(points, play.Server.Scores.Find(s => s.AccountId == bob.Id && s.LevelId == 101).Points);

		play.Start();
		// After reopening, the grid still shows the level after the won one as open.
		Assert.Contains("grid \"1|2|lock\"", play.Do("click PlayMenuButton", "click LevelTitle"));
		Assert.Contains("\"points earned: " + points + "\"", play.Do("click back", "click back", "click leaderboards", "wait 2"));
	}

	// Tickets won by play: the free pack's wins pay for the Playground pack, whose win then pays for a character in the shop.
	[Fact]
	public void TicketsWonInTheFreePackBuyTheNextPackThenACharacter()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		LogIn(play);
		play.Do("click PlayMenuButton", "click LevelTitle");
		WinFirstLevel(play);
		play.Do("click next", "wait 6");
		Launch(play, true);
		play.Do("click next", "wait 6");
		// After three wins the account holds 42 tickets.
		Assert.Contains("#9 label \"tickets:\"\n#10 label \"14\"", Launch(play, true));
		Assert.Equal(42, bob.TicketsAvailable);

		string screen = play.Do("click menu", "wait 2", "click PlayMenuButton", "click 3 Tickets", "click ok", "wait 1");
		play.Do("click " + PackTests.RowButton(screen, "Playground"), "pick 4 0", "click play", "wait 6");
		Assert.Contains("Out of the janitor's reach!", Launch(play, true));
		// 53 tickets here; the 50-ticket character leaves the 3 checked below.
		Assert.Equal(53, bob.TicketsAvailable);
		screen = play.Do("click menu", "wait 2", "click shop", "wait 4", "click Items");
		play.Do("click " + PackTests.RowButton(screen, "Meana", true), "click ok", "wait 1");
		// Items maps a purchase item id to the count owned.
		Assert.Equal((1, 3.0), (bob.Items[play.Server.PurchaseItems.Find(i => i.Name == "Meana").Id], bob.TicketsAvailable));
	}

	// The mission's pack was finished before the mission was accepted: a level won again from the mission completes it.
	[Fact]
	public void AMissionsLevelWonCompletesItAndOffersItsRewards()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		// Bob has won the mission pack's levels
		play.Server.Scores.Add(new ValtelorServer.Score { Id = 89, AccountId = bob.Id, LevelId = 101, Points = 100 });
		play.Server.Scores.Add(new ValtelorServer.Score { Id = 90, AccountId = bob.Id, LevelId = 102, Points = 100 });
		play.Server.Scores.Add(new ValtelorServer.Score { Id = 91, AccountId = bob.Id, LevelId = 103, Points = 100 });
		LogIn(play);
		string screen = play.Do("click missions", "wait 1");
		screen = play.Do("click " + PackTests.RowButton(screen, "mission_pending"), "wait 1");
		play.Do("click " + PackTests.RowButton(screen, "Recess Champion"), "click play", "wait 1");

		Assert.Contains("\"view rewards\"", WinFirstLevel(play));
		// Missions is keyed by the mission id, 1 here.
		Assert.Equal("COMPLETED", bob.Missions[1]);
		// The mission's reward goes into the wallet, exactly one entry.
		Assert.Single(bob.Wallet);
		screen = play.Do("click menu", "wait 2", "click missions", "wait 1");
		Assert.Contains("Active (0)", screen);
		Assert.Contains("Completed (1)", screen);
	}

	[Fact]
	public void AGuestGetsThePacksAndALockedOneAsksToLogIn()
	{
		using Play play = new Play();
		Assert.Contains("\"Schoolyard\"", play.Do("click PlayMenuButton"));
		// A guest clicking log in on a locked pack is told they are not logged in.
		Assert.Contains("Not Logged In", play.Do("click log in"));
	}

	[Fact]
	public void TheInstantReplayRerunsTheWinAndStopBringsTheWinnerDialogBack()
	{
		using Play play = new Play();
		play.Do("click PlayMenuButton", "click LevelTitle");
		Assert.Contains("\"instant replay\"", WinFirstLevel(play));

		// The level is favorited before the replay, to check the mark survives it.
		play.Do("click favorite");
		string screen = play.Do("click replay", "wait 1");
		Assert.Contains("window \"InstantReplayOverlay\"", screen);
		Assert.DoesNotContain("Good job!", screen);
		Assert.True(GameObject.Find("GoalPoint").GetComponent<InitWin>().instantReplay);
		Assert.NotNull(GameObject.Find("DropBall"));
		// Three seconds on, the replayed ball is gone but the dialog stays hidden until stop.
		Assert.DoesNotContain("Good job!", play.Do("wait 3"));
		Assert.Null(GameObject.Find("DropBall"));

		screen = play.Do("click stop");
		Assert.Contains("Good job! Play the next level!", screen);
		Assert.DoesNotContain("InstantReplayOverlay", screen);
		// the winner dialog comes back once, with its replay, and the level stays favorited
		Assert.Contains("button \"favorited\"", screen);
		// The replay adds one Level_Completed to the win's one, and no more.
		Assert.Equal(2, play.Server.Analytics.FindAll(a => a.Tag == "Level_Completed").Count);
		// The replay button still works on the dialog that came back.
		Assert.Contains("window \"InstantReplayOverlay\"", play.Do("click replay", "wait 1"));
	}
}
