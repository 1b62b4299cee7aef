using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using Valtelor;
using Xunit;
using ServerAccount = ValtelorServer.Account;
using ServerMission = ValtelorServer.Mission;

// The main menus of both sets, the settings menus, dialogs, tutorials, scene loads,
// volume and textures, and analytics, through the game as Game/Program starts it against the server stand-in.
public class MainMenuTests
{
	/// <summary>
	/// The guest's screen must show this text exactly.
	/// </summary>
	const string NeedToLogIn = "Please log in or create an account in order to access the rest of the app!";

	// Logs Bob in through LogInMenu, opened by the main menu button named.
	static string LogIn(Play play, string logInButton)
	{
		// The wait gives the server's reply time to come back before the screen is read.
		return play.Do("click " + logInButton, "type email bob@example.org", "type password secret1", "click sign in", "wait 1");
	}

	// A tutorial of two pages (those the start ships, Game/Tutorials.txt, have one).
	static Tutorial TwoPageTutorial()
	{
		// The name is what a menu's tutorialToShow matches.
		Tutorial tutorial = new Tutorial { tutorialId = 3, name = "Welcome" };
		foreach (string title in new[] { "Place tools", "Test it" })
		{
			Page page = new Page { title = title };
			page.messages.Add(new PageItem { text = title + " here." });
			tutorial.pages.Add(page);
		}
		return tutorial;
	}

	[Fact]
	public void LogInOffersToResumeAnActiveMissionAndDecliningTellsTheServer()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		play.Server.Missions.Add(new ServerMission { Id = 7, Title = "Treasure Hunt" });
		// An ACTIVE mission at log-in is what brings up the offer to resume.
		bob.Missions[7] = "ACTIVE";

		string screen = LogIn(play, "SignInMenuButton");
		Assert.Contains("box \"Active Mission\"", screen);
		Assert.Contains("You have an active mission.", screen);

		screen = play.Do("click cancel", "wait 3");
		// Cancelling the offer moves the mission on the server back to ACCEPTED.
		Assert.Equal("ACCEPTED", bob.Missions[7]);
		Assert.DoesNotContain("Active Mission", screen);
		Assert.Contains("what's popular?", screen);
	}

	[Fact]
	public void LogInNagsToUpdateWhenTheServerKnowsANewerAppInsteadOfAskingToResume()
	{
		using Play play = new Play(true);
		// A version above the app's own 1.0 makes log-in show the update nag in place of the
		// resume offer.
		play.Server.HighestAppVersion = "1.1";
		play.Server.Missions.Add(new ServerMission { Id = 7, Title = "Treasure Hunt" });
		play.Member().Missions[7] = "ACTIVE";
		// the guest's pick of the intro story, which the account takes (else the main menu sends it to the story)
		PlayerPrefs.SetString("OriginalCharacter0", "Meana");

		string screen = LogIn(play, "Sign In");
		Assert.Contains("There is an update for this app. Get it to get new features and levels!", screen);
		Assert.DoesNotContain("Active Mission", screen);
		// The success message comes after the nag, and the main menu's Create button shows two
		// seconds later.
		Assert.Contains("Log in Successful.", play.Do("wait 2"));
		Assert.True(MenuManager.Instance.LoginStatus);
		Assert.Contains("button \"Create\"", play.Do("wait 2"));
	}

	// The mobile set
	[Fact]
	public void MainMenuShowsAGuestHowToJoinAndAMemberItsTicketsAndMenus()
	{
		using Play play = new Play();
		// "wait 0" reads the current screen without letting time pass.
		string guest = play.Do("wait 0");
		Assert.Contains("create a profile!", guest);
		Assert.Contains(NeedToLogIn, guest);
		Assert.Contains("version: 1.0-0", guest);
		Assert.DoesNotContain("\"settings\"", guest);
		Assert.Contains("choose a pack", play.Do("click PlayMenuButton"));
		play.Do("click back");

		// The member holds 40 tickets, which the main menu shows as its label.
		play.Member(40);
		LogIn(play, "SignInMenuButton");
		string member = play.Do("wait 3");
		Assert.Contains("what's popular?", member);
		Assert.Contains("label \"40\"", member);
		Assert.Contains("button \"missions\"", member);
		Assert.Contains("window \"Settings\"", play.Do("click settings"));
	}

	// The PC set: a guest is welcomed and registers; an account without a character goes to the intro story first. Once it has
	// picked one (in the story scene's character selection, the only way in the code: stored as that menu stores it), the reopened
	// main menu offers it the academy, Play, Create and the slide menu.
	[Fact]
	public void PcMainMenuWelcomesAGuestThenOffersTheMemberTheAcademyPlayCreateAndTheSlideMenu()
	{
		using Play play = new Play(true);
		string guest = play.Do("wait 0");
		Assert.Contains("box \"Welcome Guest\"", guest);
		Assert.Contains("button \"Sign In\"", guest);
		Assert.Contains("button \"Terms of Service\"", guest);
		Assert.DoesNotContain("button \"Play\"", guest);

		play.Do("click register", "type name Ann", "type email ann@example.org", "type password secret1", "click sign up", "wait 3");
		Assert.True(MenuManager.Instance.LoginStatus);
		Assert.Equal(Scenes.StoryScene, Application.loadedLevelName);

		// The key carries the account id, and it is set before play.Start(true) reopens the game
		// with it.
		PlayerPrefs.SetString("OriginalCharacter" + MenuManager.Instance.LoginAccountId, "Deevah");
		play.Start(true);
		string member = play.Do("wait 0");
		Assert.Equal(Scenes.MainMenuScene, Application.loadedLevelName);
		Assert.Contains("button \"ZalvaZo Academy\"", member);
		Assert.Contains("button \"Create\"", member);
		Assert.DoesNotContain("Welcome Guest", member);
		Assert.Contains("button \"leaderboards\"", play.Do("click menu"));
		Assert.Contains("window \"choose a pack\"", play.Do("click Play"));
	}

	// The sound slider, the contact address, and the tutorials seen (the editor's first) shown again.
	[Fact]
	public void SettingsSetTheSoundAndReEnableTheTutorialsAlreadySeen()
	{
		using Play play = new Play();
		play.SignUp("Ann", "ann@example.org", "secret1");
		// The editor's tutorial shows on its first opening, which the reset later brings back.
		Assert.Contains("box \"Creating your level\"", play.Do("click CreatorMenuButton", "click new level", "wait 1"));
		play.Do("click close", "click pause", "click menu", "wait 1", "click back");

		string settings = play.Do("click settings", "type \"enable sound fx\" 0.3");
		Assert.Equal(0.3f, MenuManager.Instance.AppSettings.VolumeSFX);
		Assert.Contains("please contact us at support@example.org", settings);
		Assert.Contains("box \"Reset Tutorials?\"", play.Do("click Re-enable Tutorials"));
		Assert.Contains("All of the tutorials have been reset for you!", play.Do("click ok"));
		play.Do("click ok", "click back");
		Assert.Contains("box \"Creating your level\"", play.Do("click CreatorMenuButton", "click new level", "wait 1"));
	}

	// Offline (F11, APIHandler's switch), the main menu's buttons say so instead of going on.
	[Fact]
	public void OfflineTheMainMenuAsksForAnInternetConnection()
	{
		using Play play = new Play();
		play.Member();
		LogIn(play, "SignInMenuButton");
		// Going offline after log-in means only the button press meets the missing connection.
		string screen = play.Do("wait 3", "key F11", "click CommunityMenuButton");
		Assert.Contains("box \"Sorry!\"", screen);
		Assert.Contains("please find an active Internet connection", screen);
	}

	[Fact]
	public void DialogsRunTheActionOfTheButtonPressedThenClose()
	{
		using Play play = new Play();
		DialogManager dialogs = DialogManager.Instance;
		List<string> done = new List<string>();

		dialogs.ShowChoice("Which?", "Left or right", false, true, "left", () => done.Add("left"), "right", () => done.Add("right"));
		play.Do("wait 0", "click right");
		dialogs.ShowChoice("Which?", "Left or right", false, true, "left", () => done.Add("left"), "right", () => done.Add("right"));
		// Closing through the X runs neither action, so it adds nothing to done.
		play.Do("wait 0", "click CancelXButton");
		dialogs.ShowConfirm(yes => done.Add("confirm " + yes), "Sure?", "Really?");
		// Cancelling a confirm calls its action with false.
		play.Do("wait 0", "click cancel");
		dialogs.ShowMultibuttonDialog("Pick one", true, new[] { "red", "blue" }, () => done.Add("red"), () => done.Add("blue"));
		play.Do("wait 0", "click blue");
		Assert.Equal(new[] { "right", "confirm False", "blue" }, done);

		// Shown for 2 s: still up at 1 s, gone by 2.5 s along with its overlay, and its action has
		// run.
		dialogs.ShowTimedDialog(2f, "Saved.", () => done.Add("timed"));
		Assert.Contains("label \"Saved.\"", play.Do("wait 1"));
		string screen = play.Do("wait 1.5");
		Assert.DoesNotContain("Saved.", screen);
		Assert.DoesNotContain("Overlay", screen);
		Assert.Equal("timed", done.Last());
	}

	// A menu that names a tutorial shows it when opened, page by page, once.
	[Fact]
	public void AMenuShowsItsTutorialPageByPageOnlyUntilItIsClosed()
	{
		using Play play = new Play();
		MenuManager.Instance.tutorials.tutorials.Add(TwoPageTutorial());
		play.Menu<SelectGameMenu>().tutorialToShow = "Welcome";

		string first = play.Do("click PlayMenuButton", "click back");
		Assert.Contains("box \"Place tools\"", first);
		// The first page has no prev button, and the last (below) has no next.
		Assert.DoesNotContain("button \"prev\"", first);
		string second = play.Do("click next");
		Assert.Contains("box \"Test it\"", second);
		Assert.Contains("label \"Test it here.\"", second);
		Assert.DoesNotContain("button \"next\"", second);
		Assert.Contains("box \"Place tools\"", play.Do("click prev"));

		// Once closed, the tutorial does not show again when the menu reopens.
		play.Do("click close", "click PlayMenuButton");
		Assert.DoesNotContain("Place tools", play.Do("click back"));
	}

	[Fact]
	public void LoadLevelLoadsTheGameSceneOrTheSceneNamed()
	{
		using Play play = new Play();
		bool begun = false;
		// A level's xml path opens the game scene and runs the action given.
		DialogManager.Instance.ShowLoadLevel("Levels/Schoolyard 1.xml", () => begun = true);
		play.Do("wait 0");
		Assert.True(begun);
		Assert.Equal(Scenes.GameScene, Application.loadedLevelName);

		// With a scene named, that scene is loaded instead of the game scene.
		DialogManager.Instance.ShowLoadLevel("Intro", Scenes.StoryScene);
		play.Do("wait 0");
		Assert.Equal(Scenes.StoryScene, Application.loadedLevelName);
	}

	// No fonts ship (FontLoader loads none), so the volume and the textures are what shows.
	[Fact]
	public void ScenesApplyTheSavedVolumeAndLoadTexturesForTheScreenResolution()
	{
		using Play play = new Play();
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		// The music object survives scene loads, so the main menu scene can be checked for setting
		// its volume from VolumeSFX.
		Object.DontDestroyOnLoad(music.gameObject);
		MenuManager.Instance.AppSettings.VolumeSFX = 0.25f;

		DialogManager.Instance.ShowLoadLevel("Levels/Schoolyard 1.xml");
		play.Do("wait 0");
		// the screen is 1024 wide: the high-resolution parts of the guest's character (Martia by default)
		Assert.Equal("Textures/Parts@2x/martia_head1@2x", TextureManager.Instance.frontHead[3].name);

		Application.LoadLevel(Scenes.MainMenuScene);
		play.Do("wait 0");
		Assert.Equal(0.25f, music.volume);
	}

	[Fact]
	public void TheServerHoldsTheAnalyticsTheMenusSend()
	{
		using Play play = new Play();
		// sent together, so they may arrive in either order
		Assert.Equal(new[] { "App_Started", "MainMenu_Viewed" }, play.Server.Analytics.Select(a => a.Tag).OrderBy(t => t));
		play.Do("click PlayMenuButton");
		Assert.Equal("Packs_Viewed", play.Server.Analytics.Last().Tag);
	}

	[Fact]
	public void AnalyticsNeedingAnObjectIdOrAConnectionAreNotSent()
	{
		using Play play = new Play();
		int before = play.Server.Analytics.Count;
		// Without an object id this tag is not sent.
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Played);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Played, 12);
		play.Do("wait 0");
		APIHandler.Instance.DebugOffline = true;
		// Offline, even a complete analytic is not sent, and no error overlay is shown.
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Played, 13);
		string screen = play.Do("wait 0");

		ValtelorServer.Analytic sent = Assert.Single(play.Server.Analytics.Skip(before));
		// Only the one with id 12 reaches the server.
		Assert.Equal(("Level_Played", 12L), (sent.Tag, sent.CustomId));
		Assert.DoesNotContain("Overlay", screen);
	}
}
