using System.Linq;
using Game;
using UnityEngine;
using Valtelor;
using Xunit;
using ServerAccount = ValtelorServer.Account;

// Packs, levels, saving and publishing, missions and the shop,
// through the game as Game/Program starts it against the server stand-in.
public class PackTests
{
	// Cat, a friend of Bob's.
	static ServerAccount Friend(Play play, ServerAccount bob)
	{
		ServerAccount cat = new ServerAccount { Id = 2002, Email = "cat@example.org", Password = "secret1", Display = "Cat" };
		play.Server.Accounts.Add(cat);
		// A link in each direction lets each account see the other as a friend.
		play.Server.Links.Add(new ValtelorServer.Link { Id = 1, OwnerId = bob.Id, AccountId = cat.Id, Friend = true });
		play.Server.Links.Add(new ValtelorServer.Link { Id = 2, OwnerId = cat.Id, AccountId = bob.Id, Friend = true });
		return cat;
	}

	// Logs Bob in from the main menu of either set.
	internal static string LogIn(Play play, bool pc = false)
	{
		// The PC set sends an account with no character to the intro story, so a guest pick is
		// stored first.
		if (pc)
			PlayerPrefs.SetString("OriginalCharacter0", "Meana");
		return play.Do("click " + (pc ? "login" : "SignInMenuButton"), "type email bob@example.org", "type password secret1", "click sign in", "wait 3");
	}

	// The preview flags the level; once played and won, the winner dialog likes it.
	[Fact]
	public void APreviewedLevelIsFlaggedThenLikedOnceWon()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		LogIn(play);
		play.Do("click PlayMenuButton", "click LevelTitle", "pick 4 0");

		Assert.Contains("This level has been flagged!", play.Do("click flag", "type Reason? too hard", "click submit"));
		ValtelorServer.Flag flag = Assert.Single(play.Server.Flags);
		// The flag is filed against level 101 with type GAME_LEVEL, the reason typed and Bob's id.
		Assert.Equal((bob.Id, "GAME_LEVEL", 101L, "too hard"), (flag.AccountId, flag.Type, flag.ObjectId, flag.Description));

		// won, as InitWin shows it
		play.Do("wait 3", "click play", "wait 1");
		DialogManager.Instance.ShowWinnerDialog(false, null, null, null, null, null);
		play.Do("wait 0", "click favorite");
		Assert.Contains(bob.Id, play.Server.FindLevel(101).Likes);
	}

	// A locked pack for its tickets; with too few, the offer to buy more, whose purchase the store refuses.
	[Fact]
	public void UnlockingALockedPackSpendsItsTickets()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member(5);
		LogIn(play);

		// With 5 tickets, the 3-ticket pack leaves 2 and is recorded as pack 2.
		string screen = play.Do("click PlayMenuButton", "click 3 Tickets");
		Assert.Contains("would you like to use 3 tickets to get this pack?", screen);
		screen = play.Do("click ok", "wait 1");
		Assert.Contains(2, bob.PacksRedeemed);
		Assert.Equal(2, bob.TicketsAvailable);
		Assert.DoesNotContain("3 Tickets", screen);
		Assert.Contains("window \"Playground\"", play.Do("click " + RowButton(screen, "Playground")));
	}

	// On the PC the first packs open by levels finished, an unlocked one opens its levels; those after the sixth are bought with tickets.
	[Fact]
	public void OnThePcAPackAfterTheSixthIsBoughtWithTicketsAndAnUnlockedOneOpensItsLevels()
	{
		using Play play = new Play(true);
		// With 5 tickets, the 4-ticket pack leaves 1 and is recorded as pack 7.
		ServerAccount bob = play.Member(5);
		LogIn(play, true);

		string screen = play.Do("click Play");
		Assert.Contains("Tap on one of the unlocked packs to play!", screen);
		Assert.Contains("finish 3 levels", screen);
		Assert.Contains("costs 4 tokens", screen);
		Assert.Contains("would you like to use 4 tickets to get this pack?", play.Do("click " + RowButton(screen, "costs 4 tokens", true)));
		play.Do("click ok", "wait 1");
		Assert.Contains(7, bob.PacksRedeemed);
		Assert.Equal(1, bob.TicketsAvailable);
		Assert.Contains("window \"Schoolyard\"", play.Do("click ScrollViewItem"));
	}

	[Fact]
	public void WithTooFewTicketsThePackOffersTicketsWhichTheStoreDoesNotSell()
	{
		using Play play = new Play();
		// Two tickets fall short of the 3-ticket pack.
		ServerAccount bob = play.Member(2);
		LogIn(play);

		string screen = play.Do("click PlayMenuButton", "click 3 Tickets", "click ok");
		Assert.Contains("Not Enough Tickets!", screen);
		screen = play.Do("click yes", "wait 4");
		Assert.Contains("get more tickets", screen);
		Assert.Contains("Do you want to buy 100 Tickets for $0.99?", play.Do("click $0.99"));
		Assert.Contains("We were unable to purchase your product at this time.", play.Do("click ok"));
		Assert.Empty(bob.PacksRedeemed);
		// Purchases fail unless TestPurchasesSucceed is set, so neither tickets nor the pack are
		// added.
		Assert.Equal(0, bob.TicketsPurchased);
	}

	// A new level, saved from the editor's "save", is kept by the server with its scene and listed under my levels.
	[Fact]
	public void ANewLevelIsSavedOnlineAndListedUnderMyLevels()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		LogIn(play);
		Assert.Contains("window \"my levels\"", play.Do("click CreatorMenuButton"));
		NewLevel(play);

		Assert.Contains("your level has been saved online", SaveLevel(play));
		ValtelorServer.Level saved = Assert.Single(play.Server.Levels, l => l.OwnerId == bob.Id);
		Assert.Equal(("Big Drop", "Drop it big."), (saved.Name, saved.Description));
		Assert.Contains("<scene name=\"Big Drop\" description=\"Drop it big.\"", saved.GameData);

		string screen = play.Do("click ok", "click pause", "click menu", "wait 1");
		Assert.Contains("window \"my levels\"", screen);
		Assert.Contains("\"Big Drop\"", screen);
		// and it opens again in the editor: my levels -> the level -> play -> edit
		Assert.Contains("\"StationaryJanitorTool\"", play.Do("click ScrollViewItem", "wait 1", "click play", "wait 6", "click close", "click edit", "wait 1"));
	}

	[Fact]
	public void OfflineANewLevelIsSavedOnTheDevice()
	{
		using Play play = new Play();
		play.Member();
		LogIn(play);
		play.Do("click CreatorMenuButton");
		NewLevel(play);

		// Going offline before saving keeps the level on the device, so no level with an owner
		// reaches the server.
		play.Do("key F11");
		Assert.Contains("your game has been saved.", SaveLevel(play));
		Assert.DoesNotContain(play.Server.Levels, l => l.OwnerId != 0);
		Assert.Contains(MenuManager.Instance.profiles.currentProfile.savedPack.Levels, l => l.LevelName == "Big Drop");
		// closed before going back online: the next start's my levels still lists it
		play.Start();
		Assert.Contains("\"Big Drop\"", play.Do("wait 3", "click CreatorMenuButton", "wait 1"));
	}

	// A saved level solved in the editor is published to everyone and a friend, with its screenshot; the names are required.
	[Fact]
	public void ASolvedLevelIsPublishedToEveryoneAndAFriendWithItsScreenshot()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		ServerAccount cat = Friend(play, bob);
		LogIn(play);
		play.Do("click CreatorMenuButton");
		NewLevel(play);
		SaveLevel(play);

		// solved in the editor, as InitWin shows it
		play.Do("click ok");
		DialogManager.Instance.ShowDialog<SolutionDialog>(-10);
		string screen = play.Do("wait 0", "click publish level?", "wait 1");
		Assert.Contains("window \"Publish To\"", screen);
		// Both the audience toggle and the friend toggle come after their labels, hence after =
		// true.
		screen = play.Do("click " + RowButton(screen, "everyone", true), "click my friends");
		screen = play.Do("click " + RowButton(screen, "Cat", true), "click publish");
		Assert.Contains("text \"description\" [Drop it big.]", screen);

		// Typing with no text empties the description, and publishing with an empty name or
		// description is refused.
		Assert.Contains("you must enter text for both the level name and description", play.Do("type description", "click publish"));
		screen = play.Do("click ok", "type description Drop it big.", "click publish", "wait 1");
		Assert.Contains("your level has been saved to your device, published to the community, and shared with your friends!", screen);
		ValtelorServer.Level level = Assert.Single(play.Server.Levels, l => l.OwnerId == bob.Id);
		Assert.True(level.Public);
		Assert.Equal(cat.Id, Assert.Single(level.Readers).AccountId);
		ValtelorServer.Media screenshot = Assert.Single(play.Server.MediaFiles);
		Assert.Equal((bob.Id, screenshot.Id), (screenshot.OwnerId, level.AssetId));
		// Sharing with a friend creates a mission owned by Bob that is PENDING for Cat.
		Assert.Equal("PENDING", cat.Missions[play.Server.Missions.Single(m => m.OwnerId == bob.Id).Id]);

		Assert.Contains("share level?", play.Do("click ok"));
		Assert.Contains("window \"my levels\"", play.Do("click no", "wait 1"));
	}

	// A mission of Bob's shared with his friend from its preview; a share with nobody is refused.
	[Fact]
	public void AMissionIsSharedWithAFriend()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		ServerAccount cat = Friend(play, bob);
		ValtelorServer.Mission mission = new ValtelorServer.Mission { Id = 50, OwnerId = bob.Id, Title = "Bob's Week" };
		mission.Packs.Add(play.Server.Packs[0]);
		play.Server.Missions.Add(mission);
		bob.Missions[50] = "ACCEPTED";
		LogIn(play);

		string screen = play.Do("click missions", "wait 1");
		screen = play.Do("click " + RowButton(screen, "Bob's Week"), "click share", "click selected", "click selected", "click share!");
		// Sharing with nothing selected is refused before anything goes to the server.
		Assert.Contains("You must select at least one friend or group to share this mission with", screen);
		screen = play.Do("click ok", "click my friends");
		Assert.Contains("this mission has shared with your friends!", play.Do("click " + RowButton(screen, "Cat", true), "click share!", "wait 1"));
		Assert.Equal("PENDING", cat.Missions[50]);
	}

	// A mission offered is accepted from the list, previewed, then played: it becomes the active one and opens its pack.
	[Fact]
	public void AMissionIsAcceptedPreviewedAndPlayed()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member();
		LogIn(play);

		string screen = play.Do("click missions", "wait 1");
		Assert.Contains("Pending (1)", screen);
		// Mission 1 is the server's one pending mission. Opening it accepts it and moves it from
		// Pending to Active.
		screen = play.Do("click " + RowButton(screen, "mission_pending"), "wait 1");
		Assert.Equal("ACCEPTED", bob.Missions[1]);
		Assert.Contains("Active (1)", screen);

		screen = play.Do("click " + RowButton(screen, "Recess Champion"));
		Assert.Contains("window \"mission\"", screen);
		Assert.Contains("Finish every level of the Schoolyard pack.", screen);
		Assert.Contains("window \"Schoolyard\"", play.Do("click play", "wait 1"));
		// Playing makes it the active mission and opens the first pack of its first game.
		Assert.Equal("ACTIVE", bob.Missions[1]);
		Assert.Equal(1, MenuManager.Instance.MissionId);
		Assert.Same(MenuManager.Instance.ActiveMission.games[0].packs[0], MenuManager.Instance.ActivePack);
	}

	// On the PC: accept, then cancel (quit) a mission.
	[Fact]
	public void OnThePcAMissionIsAcceptedThenQuit()
	{
		using Play play = new Play(true);
		ServerAccount bob = play.Member();
		LogIn(play, true);

		play.Do("click menu", "click missions", "click Accept", "wait 1");
		Assert.Equal("ACCEPTED", bob.Missions[1]);
		string screen = play.Do("click Cancel", "wait 1");
		Assert.Equal("QUIT", bob.Missions[1]);
		Assert.Contains("Active (0)", screen);
		Assert.DoesNotContain("Recess Champion", screen);
	}

	// A store purchase adds its tickets (the billing stand-in is told by the test to take the payment).
	[Fact]
	public void BuyingTicketsInTheShopAddsThem()
	{
		// The flag is static and shared with later tests, so finally restores it even when an
		// assert fails.
		IABAndroid.TestPurchasesSucceed = true;
		try
		{
			using Play play = new Play();
			ServerAccount bob = play.Member();
			LogIn(play);

			play.Do("click shop", "wait 4");
			Assert.Contains("Do you want to buy 100 Tickets for $0.99?", play.Do("click $0.99"));
			Assert.Contains("Your purchase was successful!", play.Do("click ok", "wait 1"));
			Assert.Equal(100, bob.TicketsPurchased);
			Assert.Equal(100, MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable);
		}
		finally
		{
			IABAndroid.TestPurchasesSucceed = false;
		}
	}

	// An item of the shop for tickets; the server refuses it once held.
	[Fact]
	public void RedeemingAShopItemGivesItOnce()
	{
		using Play play = new Play();
		ServerAccount bob = play.Member(50);
		LogIn(play);

		string screen = play.Do("click shop", "wait 4", "click Items");
		// The 50 tickets buy Meana exactly, leaving 0.
		Assert.Contains("Do you want to buy Meana for 50 Tickets?", play.Do("click " + RowButton(screen, "Meana", true)));
		play.Do("click ok", "wait 1");
		long meana = play.Server.PurchaseItems.Find(i => i.Name == "Meana").Id;
		Assert.Equal((1, 0), (bob.Items[meana], bob.TicketsAvailable));
		Assert.Equal(1, MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Find(i => i.Name == "Meana").Quantity);

		// A second purchase is refused and the count stays at 1.
		play.Do("click " + RowButton(screen, "Meana", true), "click ok");
		Assert.Contains("You already have Meana.", play.Do("wait 1"));
		Assert.Equal(1, bob.Items[meana]);
	}

	// From my levels, a new level in the editor.
	static void NewLevel(Play play)
	{
		play.Do("click new level", "wait 1", "click close");
		Assert.Equal(Scenes.GameScene, Application.loadedLevelName);
		Assert.True(MenuManager.Instance.GetVariable<bool>("editorMode"));
	}

	// The editor's save dialog, filled in and confirmed.
	static string SaveLevel(Play play)
	{
		return play.Do("click save", "type name: Big Drop", "type description: Drop it big.", "click ok", "wait 1");
	}

	// The number of the button a row draws before its label or texture (after it: the PC pack list, the shop).
	internal static string RowButton(string screen, string label, bool after = false)
	{
		string[] lines = screen.Split('\n');
		// A label that isn't found gives -1. Then Take yields nothing and Last throws, while Skip
		// starts at the first line.
		int at = System.Array.FindIndex(lines, l => l.EndsWith("\"" + label + "\""));
		// Before the label, the nearest button above it; after it, the first button at or below
		// it.
		string button = after ? lines.Skip(at).First(l => l.Contains(" button ")) : lines.Take(at).Last(l => l.Contains(" button "));
		// A line "#12 button \"ok\"" gives "12".
		return button.Split(' ')[0].TrimStart('#');
	}
}
