using System.Text.RegularExpressions;
using Game;
using UnityEngine;
using Xunit;

// The about menu and its intro replay, and the stories of the StoryScene on the PC menus.
public class StoryTests
{
	[Fact]
	public void FirstRunGoesThroughTheStoriesAndTheCharacterChoiceToTheFirstLevel()
	{
		using Play play = new Play(true);
		// Signing up a new account on the PC menus starts the intro story at once.
		Assert.Contains("The legendary Book of Dreams.", play.SignUp("Ann", "ann@example.org", "secret1"));
		Assert.Equal(Scenes.StoryScene, Application.loadedLevelName);

		// The stories take 38 seconds to reach the character choice.
		string screen = play.Do("wait 38");
		Assert.Contains("Choose Character", screen);
		// Index 1 is Meana, following the order given at CharacterButton.
		Assert.Contains("Meana's for you.", play.Do("click " + CharacterButton(screen, 1)));
		Assert.Contains("Evil Scientist: \"You see, girls,", play.Do("click go!"));
		ValtelorServer.Account ann = play.Server.FindAccount("ann@example.org");
		// The choice is kept per account under "OriginalCharacter" plus the id, and the server
		// gives the item as well.
		Assert.Equal("Meana", PlayerPrefs.GetString("OriginalCharacter" + ann.Id));
		Assert.Equal(1, ann.Items[play.Server.PurchaseItems.Find(i => i.Name == "Meana").Id]);

		Assert.Contains("Meana: \"Don't fret...\"", play.Do("wait 8"));
		// Once the rest of the story has run, the first level, 101, loads.
		play.Do("wait 13");
		Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
		Assert.Equal(101, MenuManager.Instance.LevelId);
	}

	[Fact]
	public void ReplayingTheIntroFromAboutComesBackToTheMainMenu()
	{
		using Play play = new Play(true);
		SignUpAndSkipTheFirstRun(play);
		play.Start(true);
		Assert.Contains("\"Play\"", play.Do("wait 1"));

		string about = play.Do("click menu", "click about");
		Assert.Contains("window \"About\"", about);
		Assert.Contains("Version: 1.0.0", about);
		Assert.Contains("label \"ZalvaZo: drop the ball", about);
		Assert.Contains("The legendary Book of Dreams.", play.Do("click intro"));
		Assert.Equal(Scenes.StoryScene, Application.loadedLevelName);
		// A replay from About skips the character choice: after 40 s it has still not appeared.
		Assert.DoesNotContain("Choose Character", play.Do("wait 40"));
		string screen = play.Do("wait 19");
		Assert.Equal(Scenes.MainMenuScene, Application.loadedLevelName);
		Assert.True(play.Menu<PCSelectGameMenu>().enabled);
		Assert.Contains("\"Play\"", screen);
		// ReplayIntro is set back to "false", so the next start does not replay the intro.
		Assert.Equal("false", PlayerPrefs.GetString("ReplayIntro"));
	}

	[Fact]
	public void FinishingAPackPlaysItsRescueStoryThenTheNextPacksFirstLevel()
	{
		using Play play = new Play(true);
		SignUpAndSkipTheFirstRun(play);

		// the last level of the second pack (Playground, which rescues Bundi) is won, as InitWin shows it
		MenuManager.Instance.PackId = 2;
		MenuManager.Instance.LevelId = 201;
		DialogManager.Instance.ShowWinnerDialog(false, null, null, null, null, null);
		Assert.Contains("You've completed the pack!", play.Do("wait 0"));

		Assert.Contains("Meana: \"Quit messing with my friends, bozo!\"", play.Do("click next"));
		Assert.Equal(Scenes.StoryScene, Application.loadedLevelName);
		Assert.Contains("It's all good, Bundi! I'm here to rescue you!", play.Do("wait 5"));
		play.Do("wait 24");
		Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
		Assert.Equal(3, MenuManager.Instance.PackId);
		// The next pack's first level id follows the packs' numbering: 101, 201, 301, 501, 601.
		Assert.Equal(301, MenuManager.Instance.LevelId);
	}

	// A new account's first run with every story skipped and Meana chosen: it ends loading the first level.
	static void SignUpAndSkipTheFirstRun(Play play)
	{
		play.SignUp("Ann", "ann@example.org", "secret1");
		// Two skips pass the intro stories; the screen then holds the character choice.
		string screen = play.Do("click skip", "click skip");
		// After the choice, skip and start pass the story before the first level.
		play.Do("click " + CharacterButton(screen, 1), "click go!", "click skip", "click start");
		Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
	}

	// The character buttons of PCCharacterSelectionMenu have no label: the k-th of them (Martia, Meana, Bundi, Djane, Deevah).
	static string CharacterButton(string screen, int k)
	{
		// The index is zero-based, so k = 1 is the second empty button. Fewer matches than k + 1
		// throw ArgumentOutOfRangeException.
		return Regex.Matches(screen, "^#(\\d+) button \"\"$", RegexOptions.Multiline)[k].Groups[1].Value;
	}

	// The fifth pack won plays the final-pack story, which loads the sixth pack's level; that one won plays the completed-game story.
	// The fifth pack rescues Meana, whom Bob chose on the first run: it rescues the first pack's Martia instead, and names its villain.
	[Fact]
	public void WinningTheFifthAndSixthPacksPlaysTheFinalPackAndCompletedGameStories()
	{
		using Play play = new Play(true);
		ValtelorServer.Account bob = play.Member();
		// the levels of packs 1 to 4 finished: the fifth opens on the PC list
		foreach (int level in new[] { 101, 102, 103, 201, 301, 401 })
			play.Server.Scores.Add(new ValtelorServer.Score { AccountId = bob.Id, LevelId = level });
		PackTests.LogIn(play, true);
		string screen = play.Do("click Play");
		play.Do("click " + PackTests.RowButton(screen, "Gym", true), "pick 4 0", "click play", "wait 6");

		Assert.Contains("You've completed the pack!", Win(play));
		// the pack opened by the levels finished: its win reaches the server
		Assert.Contains(play.Server.Scores, s => s.AccountId == bob.Id && s.LevelId == 501);
		Assert.Contains("Meana & Martia: \"ZalvaZo unite!\"", play.Do("click next", "wait 10"));
		Assert.Equal(1, bob.Items[play.Server.PurchaseItems.Find(i => i.Name == "Martia").Id]);
		Assert.Contains("Evil Scientist: \"Dratz!", play.Do("wait 5"));
		play.Do("wait 19");
		// The final-pack story loads the sixth pack's level 601.
		Assert.Equal((Scenes.GameScene, 601), (Application.loadedLevelName, MenuManager.Instance.LevelId));

		Assert.Contains("You've completed the pack!", Win(play));
		Assert.Contains("Evil Scientist: \"Never. I am the evilest of evil!\"", play.Do("click next", "wait 8"));
	}

	// A straight launch from the start point (the screen's centre) that reaches the goal of the content's later levels.
	static string Win(Play play)
	{
		// The drag is 358.7 px to the right of the centre (512,384), the same as ProgressTests'
		// short launch.
		return play.Do("mouse down 512 384", "mouse move 870.7 384", "mouse up 870.7 384", "wait 4");
	}
}
