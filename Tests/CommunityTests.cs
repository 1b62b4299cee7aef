using System.IO;
using UnityEngine;
using ValtelorServer;
using Xunit;

// Community levels and users, friends, follow, block, flag, profiles, groups, comments and leaderboards,
// with two accounts made through the game on one device (one logs out, the other logs in) against the server stand-in.
public class CommunityTests
{
	// Bob, then Ann, sign up through the game; Ann stays logged in. The PC main menu sends an account with no character
	// to the intro story: each guest has picked Bundi there, which the account redeems.
	static Play TwoAccounts(bool pc = false)
	{
		Play play = new Play(pc);
		// Bob goes first and logs out, so Ann, signed up last, is the logged-in account every test
		// starts from.
		SignUp(play, pc, "Bob", "bob@example.org", "secret2");
		SwitchTo(play, null, null);
		SignUp(play, pc, "Ann", "ann@example.org", "secret1");
		return play;
	}

	static void SignUp(Play play, bool pc, string name, string email, string password)
	{
		// Set before each sign up so each account finds the pick.
		if (pc)
			PlayerPrefs.SetString("OriginalCharacter0", "Bundi");
		play.SignUp(name, email, password);
		if (pc)
			play.Do("click CancelXButton");
	}

	// Logs out through the settings menu, then logs in as the account given (none: stays out). Ends on the main menu.
	static void SwitchTo(Play play, string email, string password)
	{
		// The menu is opened directly; "wait 0" lets it show before the click.
		MenuManager.Instance.ActivateMenu("AppSettingsMenu");
		play.Do("wait 0", "click log out", "wait 3");
		// A null email only logs out.
		if (email == null)
			return;
		MenuManager.Instance.ActivateMenu(MenuManager.Instance.LogInMenuName);
		play.Do("wait 0", "type email " + email, "type password " + password, "click sign in", "wait 3", "click CancelXButton");
	}

	static ValtelorServer.Account Ann(Play play)
	{
		return play.Server.FindAccount("ann@example.org");
	}

	static ValtelorServer.Account Bob(Play play)
	{
		return play.Server.FindAccount("bob@example.org");
	}

	// Ann and Bob are friends, as an accepted request leaves them (the request and its answer have a test of their own).
	static void MakeFriends(Play play)
	{
		// Both directions are set because friendship is checked per direction.
		play.Server.FindLink(Ann(play), Bob(play), true).Friend = true;
		play.Server.FindLink(Bob(play), Ann(play), true).Friend = true;
	}

	// A level its owner has published (publishing is the packs' job): public, or shared with the readers given.
	static Level Publish(Play play, ValtelorServer.Account owner, string name, bool everyone = true, params ValtelorServer.Account[] readers)
	{
		// Ids and creation times rise with the count, so each level is newer than the ones before
		// it. The first gets id 9001 and time 100, the eleventh 9011 and 110.
		Level level = new Level { Id = 9001 + play.Server.Levels.Count, OwnerId = owner.Id, Name = name, Public = everyone, Created = 100 + play.Server.Levels.Count };
		foreach (ValtelorServer.Account reader in readers)
			level.Readers.Add(new Reader { AccountId = reader.Id, Display = reader.Display });
		play.Server.Levels.Add(level);
		return level;
	}

	// Opens Bob's profile from the users search of the community (mobile: the main menu's community button; PC: "ZalvaZo Academy").
	static string OpenBob(Play play, bool pc = false)
	{
		play.Do(pc ? "click ZalvaZo Academy" : "click CommunityMenuButton", "wait 1", "click users", "type SearchBar Bob", "click NavButton", "wait 1");
		// Opens the first result of the search.
		return play.Do("click ScrollViewItem", "wait 1");
	}

	[Fact]
	public void AFriendRequestIsSentFoundPendingAndAccepted()
	{
		using Play play = TwoAccounts();

		// The partial "bo" finds Bob.
		play.Do("click CommunityMenuButton", "wait 1", "click users", "type SearchBar bo", "click NavButton", "wait 1");
		Assert.Contains("Successfully requested friend.", play.Do("click add"));
		Assert.Contains("\"pending\"", play.Do("wait 3"));
		Assert.True(play.Server.HasAsked(Ann(play).Id, Bob(play).Id));
		Assert.Contains("request pending", play.Do("click ScrollViewItem", "wait 1"));
		Assert.Contains("Waiting for user to respond to request.", play.Do("click request pending"));

		SwitchTo(play, "bob@example.org", "secret2");
		string friends = play.Do("click my profile", "wait 1", "click 10", "wait 1");
		Assert.Contains("Pending Friends (1)", friends);
		Assert.Contains("\"Ann\"", friends);
		Assert.Contains("Accept or reject user as friend.", play.Do("click ScrollViewItem", "wait 1", "click answer request"));
		Assert.Contains("Successfully accepted friend.", play.Do("click accept"));
		Assert.True(play.Server.AreFriends(Ann(play), Bob(play)) && play.Server.AreFriends(Bob(play), Ann(play)));

		friends = play.Do("wait 3", "click back", "click back", "click back", "click my profile", "wait 1", "click 10", "wait 1");
		Assert.Contains("Friends (1)", friends);
		Assert.Contains("Pending Friends (0)", friends);
	}

	// A request the server refuses (the asker has blocked the user) goes once: the toggle goes back with its stored value.
	[Fact]
	public void ARefusedFriendRequestFromAProfileIsNotSentAgain()
	{
		using Play play = TwoAccounts();
		// Ann has Bob blocked before asking, so the server refuses the request.
		play.Server.FindLink(Ann(play), Bob(play), true).Blocked = true;
		OpenBob(play);
		StringWriter log = new StringWriter();
		// The log is attached only after the profile opens, so it counts just the requests from
		// the click.
		play.Server.Log = log;

		Assert.Contains("there was an issue requesting friend", play.Do("click friend request", "wait 1"));
		play.Do("wait 3");
		// Exactly one request line even after the 3 s wait: the refused request is not retried.
		Assert.Single(log.ToString().Split('\n'), l => l.Contains("/consumer/friend/request"));
	}

	[Fact]
	public void FollowBlockAndFlagAreEachTakenBack()
	{
		using Play play = TwoAccounts();
		MakeFriends(play);
		// "remove friend" shows the profile sees them as friends.
		Assert.Contains("remove friend", OpenBob(play));

		Assert.Contains("Successfully following user.", play.Do("click follow"));
		Assert.True(play.Server.FindLink(Ann(play), Bob(play)).Following);

		Assert.Contains("Successfully blocked user.", play.Do("wait 3", "click more", "click block user"));
		Assert.True(play.Server.HasBlocked(Ann(play), Bob(play)));
		// the friend and the follow stay when the user answers "no" to both questions that follow a block
		Assert.Contains("Also remove user as friend?", play.Do("wait 3"));
		Assert.Contains("Also unfollow user?", play.Do("click no"));
		play.Do("click no");
		// Both "no" answers keep the friendship and the follow.
		Assert.True(play.Server.AreFriends(Ann(play), Bob(play)) && play.Server.FindLink(Ann(play), Bob(play)).Following);

		Assert.Contains("Successfully unblocked user.", play.Do("click more", "click unblock user"));
		Assert.False(play.Server.HasBlocked(Ann(play), Bob(play)));
		Assert.Contains("Successfully unfollowed user.", play.Do("wait 3", "click unfollow"));
		Assert.False(play.Server.FindLink(Ann(play), Bob(play)).Following);

		Assert.Contains("Successfully flagged user.", play.Do("wait 3", "click more", "click flag user"));
		Assert.True(play.Server.HasFlagged(Ann(play), "ACCOUNT", Bob(play).Id));
		Assert.Contains("Successfully removed flag.", play.Do("wait 3", "click more", "click remove flag"));
		Assert.Empty(play.Server.Flags);
	}

	// The PC set: a request from the academy's users rejected from the PC profile; then a block that also ends a friendship.
	[Fact]
	public void OnPcARequestIsRejectedAndABlockAlsoRemovesTheFriend()
	{
		using Play play = TwoAccounts(true);
		play.Do("click ZalvaZo Academy", "wait 1", "click users", "type SearchBar Bob", "click NavButton", "wait 1");
		Assert.Contains("Successfully requested friend.", play.Do("click add"));

		SwitchTo(play, "bob@example.org", "secret2");
		Assert.Contains("Pending Friends (1)", play.Do("click menu", "click profile", "wait 1", "click 8", "wait 1"));
		Assert.Contains("Successfully rejected user.", play.Do("click ScrollViewItem", "wait 1", "click answer request", "click reject"));
		// A rejection leaves neither a pending request nor a friendship.
		Assert.False(play.Server.HasAsked(Ann(play).Id, Bob(play).Id) || play.Server.AreFriends(Bob(play), Ann(play)));

		MakeFriends(play);
		// Now Bob searches Ann from his side.
		play.Do("wait 3", "click back", "click back", "click back", "click ZalvaZo Academy", "wait 1", "click users", "type SearchBar Ann", "click NavButton", "wait 1");
		Assert.Contains("remove friend", play.Do("click ScrollViewItem", "wait 1"));
		Assert.Contains("Successfully blocked user.", play.Do("click more", "click block user"));
		Assert.Contains("Also remove user as friend?", play.Do("wait 3"));
		Assert.Contains("Successfully removed friend.", play.Do("click yes"));
		Assert.True(play.Server.HasBlocked(Bob(play), Ann(play)));
		Assert.False(play.Server.AreFriends(Ann(play), Bob(play)) || play.Server.AreFriends(Bob(play), Ann(play)));
		// With the friendship gone, the profile offers a friend request again.
		Assert.Contains("\"friend request\"", play.Do("wait 3"));

		Assert.Contains("Successfully unblocked user.", play.Do("click more", "click unblock user"));
		Assert.Contains("Successfully flagged user.", play.Do("wait 3", "click more", "click flag user"));
		Assert.Contains("Successfully removed flag.", play.Do("wait 3", "click more", "click remove flag"));
		Assert.False(play.Server.HasBlocked(Bob(play), Ann(play)) || play.Server.HasFlagged(Bob(play), "ACCOUNT", Ann(play).Id));
	}

	// Another account's profile and levels list show its public levels and those shared with the asker, not the others.
	[Fact]
	public void AnotherUsersProfileAndLevelsListShowWhatTheAskerMayPlay()
	{
		using Play play = TwoAccounts();
		Publish(play, Bob(play), "Tricky Drop");
		// Three visibilities: public, private but shared with Ann, and private with no readers.
		Publish(play, Bob(play), "For Ann", false, Ann(play));
		Publish(play, Bob(play), "Hidden", false);

		string profile = OpenBob(play);
		Assert.Contains("\"Tricky Drop\"", profile);
		Assert.Contains("\"For Ann\"", profile);
		// Checked without quotes so the name must appear nowhere on the screen.
		Assert.DoesNotContain("Hidden", profile);

		string levels = play.Do("click 13", "wait 1");
		Assert.Contains("Bob's Levels", levels);
		Assert.Contains("\"Tricky Drop\"", levels);
		Assert.DoesNotContain("Hidden", levels);
		Assert.Contains("window \"preview\"", play.Do("click ScrollViewItem", "wait 1"));
	}

	[Fact]
	public void MyLevelsListHasMyPublishedFavoriteAndSharedLevels()
	{
		using Play play = TwoAccounts();
		Publish(play, Ann(play), "Ann's Own");
		// Ann's id in Likes makes the level one of her favorites.
		Publish(play, Bob(play), "Liked One").Likes.Add(Ann(play).Id);
		Publish(play, Bob(play), "Secret", false, Ann(play));

		string profile = play.Do("click my profile", "wait 1");
		Assert.Contains("\"Ann's Own\"", profile);
		// The profile lists only her own levels, not her favorites.
		Assert.DoesNotContain("Liked One", profile);

		string published = play.Do("click 12", "wait 1");
		Assert.Contains("Your Levels", published);
		Assert.Contains("\"Ann's Own\"", published);
		string favorites = play.Do("click favorites", "wait 1");
		Assert.Contains("\"Liked One\"", favorites);
		Assert.DoesNotContain("Ann's Own", favorites);
		string shared = play.Do("click shared to me", "wait 1");
		Assert.Contains("\"Secret\"", shared);
		Assert.DoesNotContain("Liked One", shared);
	}

	[Fact]
	public void MyProfileTakesANewNameAndPictureThroughTheImageCache()
	{
		using Play play = TwoAccounts();
		// a JPEG's frame header: 32 x 24
		string photo = Path.Combine(play.DataPath, "face.jpg");
		File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, 0, 24, 0, 32, 3, 1, 0x22, 0, 2, 0x11, 1, 3, 0x11, 1, 0xFF, 0xD9 });
		// The picked photo is this file until the finally clears it.
		Platform.Photos.File = photo;
		try
		{
			play.Do("click my profile", "wait 1", "click edit", "wait 1");
			// nothing changed: save sends nothing
			Assert.DoesNotContain("Success!", play.Do("click save", "wait 1"));

			play.Do("click 5", "wait 1", "type \"(type to submit a new name)\" Annie");
			Assert.Contains("Success!", play.Do("click save", "wait 3"));
		}
		finally
		{
			// Cleared in finally so a failed assertion does not leave later tests picking this
			// file.
			Platform.Photos.File = null;
		}
		ValtelorServer.Account ann = Ann(play);
		Assert.Equal("Annie", ann.Display);
		// Exactly one upload, holding the file's bytes unchanged.
		Assert.Equal(File.ReadAllBytes(photo), Assert.Single(play.Server.MediaFiles).Data);
		// The profile image is the URL of that upload.
		Assert.Equal(play.Server.MediaUrl(play.Server.MediaFiles[0].Id), ann.ProfileImage);

		Assert.Contains("\"Annie\"", play.Do("click ok", "click back", "wait 1"));
		// Read back through the cache under that URL, the image keeps the header's 32 x 24 size.
		Texture2D picture = MenuManager.Instance.caches.GetAsset("ProfileImages", ann.ProfileImage).GetImage();
		Assert.Equal(32, picture.width);
		Assert.Equal(24, picture.height);
	}

	[Fact]
	public void OnPcMyProfileShowsMyFriendsAndLevels()
	{
		using Play play = TwoAccounts(true);
		MakeFriends(play);
		Publish(play, Ann(play), "Ann's Own");

		string profile = play.Do("click menu", "click profile", "wait 1");
		Assert.Contains("\"edit\"", profile);
		// The friend count is shown as the text "1 friends".
		Assert.Contains("\"1 friends\"", profile);
		Assert.Contains("\"Ann's Own\"", profile);
		Assert.Contains("\"Bob\"", play.Do("click 8", "wait 1"));
	}

	[Fact]
	public void AGroupIsCreatedWithAFriendThenListedWithItsMembers()
	{
		using Play play = TwoAccounts();
		MakeFriends(play);
		// Bob's profile seen first: my groups and the friends offered stay mine
		OpenBob(play);
		Assert.Contains("You haven't created any groups.", play.Do("click back", "click back", "click my profile", "wait 1", "click 11", "wait 1"));

		play.Do("click +", "wait 1");
		Assert.Contains("enter a name for your new group", play.Do("click save"));
		play.Do("click ok", "type \"(type group name here)\" Pals");
		// Both checks run before any request, so no group exists yet.
		Assert.Contains("select at least one member for your new group", play.Do("click save"));
		Assert.Empty(play.Server.Groups);

		Assert.Contains("Friends (1)", play.Do("click ok", "click Image", "wait 1"));
		Assert.Contains("\"Bob\"", play.Do("click ScrollViewItem", "click select", "wait 1"));
		Assert.Contains("group successfully created", play.Do("click save"));
		Group group = Assert.Single(play.Server.Groups);
		Assert.Equal("Pals", group.Name);
		// The members list holds only the friend chosen, not the creator.
		Assert.Equal(new[] { Bob(play).Id }, group.Members);

		string groups = play.Do("wait 3");
		Assert.Contains("\"Pals\"", groups);
		Assert.Contains("\"Users: 1\"", groups);
		string detail = play.Do("click ScrollViewItem", "wait 1");
		Assert.Contains("window \"Pals\"", detail);
		Assert.Contains("\"Bob\"", detail);
		Assert.Contains("window \"User Profile\"", play.Do("click ScrollViewItem", "wait 1"));
	}

	// Search, sort and paging of the community's public levels, then a level's comments.
	[Fact]
	public void CommunityLevelsAreSearchedSortedPagedAndTheirCommentsListed()
	{
		using Play play = TwoAccounts();
		Level tricky = Publish(play, Bob(play), "Tricky Drop");
		// Ten public levels published after Tricky Drop make it the oldest of the eleven, which
		// the test expects past the first page of the recent list.
		for (int i = 1; i <= 10; i++)
			Publish(play, Bob(play), "Easy " + i);
		Publish(play, Bob(play), "Private Drop", false);
		// Bob's like makes Tricky Drop the most liked.
		play.Server.FindLevel(tricky.Id).Likes.Add(Bob(play).Id);
		play.Server.Comments.Add(new LevelComment { Id = 1, AccountId = Bob(play).Id, LevelId = tricky.Id, Created = 7, Text = "Mind the gap" });

		string recent = play.Do("click CommunityMenuButton", "wait 1");
		Assert.Contains("\"Easy 10\"", recent);
		Assert.DoesNotContain("Tricky Drop", recent);
		Assert.Contains("\"Tricky Drop\"", play.Do("click load me more", "wait 1"));
		string liked = play.Do("click most liked", "wait 1");
		Assert.True(liked.IndexOf("Tricky Drop") < liked.IndexOf("Easy"));

		// The lower-case search finds "Tricky Drop".
		string found = play.Do("type searchBar tricky drop", "click NavButton", "wait 1");
		Assert.Contains("\"Tricky Drop\"", found);
		Assert.DoesNotContain("Easy", found);
		// Private levels stay out of the search.
		Assert.DoesNotContain("Private Drop", found);

		play.Do("click ScrollViewItem", "wait 1");
		// Opening a result sets the level to preview.
		Assert.Equal(tricky.Name, MenuManager.Instance.levelToPreview.LevelName);
		// Comments are shown as the author's name, a colon, then the text.
		Assert.Contains("\"Bob: Mind the gap\"", play.Do("click comments", "wait 1"));
	}

	[Fact]
	public void OnPcTheAcademyFindsLevelsBySearch()
	{
		using Play play = TwoAccounts(true);
		Publish(play, Bob(play), "Tricky Drop");
		Publish(play, Bob(play), "Easy One");

		Assert.Contains("\"Easy One\"", play.Do("click ZalvaZo Academy", "wait 1"));
		string found = play.Do("type searchBar tricky", "click NavButton", "wait 1");
		Assert.Contains("\"Tricky Drop\"", found);
		Assert.DoesNotContain("Easy One", found);
	}

	[Fact]
	public void TheLeaderboardRanksBothByPoints()
	{
		using Play play = TwoAccounts();
		Bob(play).Points = 300;
		Ann(play).Points = 120;

		string board = play.Do("click leaderboards", "wait 1");
		int bob = board.IndexOf("\"points earned: 300\""), ann = board.IndexOf("\"points earned: 120\"");
		// bob > 0 and ann > bob: Bob's higher points put him first.
		Assert.True(bob > 0 && ann > bob, board);

		// the local board holds those near the player only
		Bob(play).Latitude = 40;
		string local = play.Do("click local", "wait 1");
		Assert.Contains("\"points earned: 120\"", local);
		Assert.DoesNotContain("\"Bob\"", local);
		play.Do("click global", "wait 1");
		Assert.Contains("window \"User Profile\"", play.Do("click ScrollViewItem", "wait 1"));
	}

	// A search in another account's levels list narrows the list to what it finds.
	[Fact]
	public void ASearchInAnotherUsersLevelsNarrowsTheList()
	{
		using Play play = TwoAccounts();
		Publish(play, Bob(play), "Tricky Drop");
		Publish(play, Bob(play), "Easy One");

		OpenBob(play);
		Assert.Contains("\"Easy One\"", play.Do("click 13", "wait 1"));
		string found = play.Do("type searchBar tricky", "click NavButton", "wait 1");
		Assert.Contains("\"Tricky Drop\"", found);
		Assert.DoesNotContain("Easy One", found);
		// LevelsListMenu keeps the search in a static, which outlives this run
		play.Do("type searchBar");
	}

	// A group saved with nobody chosen in the friend picker gets the alert, and the requests after it still go.
	[Fact]
	public void AGroupSavedWithNobodyChosenAsksForAMember()
	{
		using Play play = TwoAccounts();
		MakeFriends(play);
		play.Do("click my profile", "wait 1", "click 11", "wait 1", "click +", "wait 1", "type \"(type group name here)\" Pals");

		// The friend picker is closed with nobody selected.
		Assert.Contains("select at least one member for your new group", play.Do("click Image", "wait 1", "click select", "wait 1", "click save", "wait 1"));
		Assert.Empty(play.Server.Groups);
		string board = play.Do("click ok", "click cancel", "wait 1", "click back", "wait 1", "click back", "wait 1", "click leaderboards", "wait 1");
		// The leaderboard still loads after the alert, so later requests go through.
		Assert.True(board.Contains("\"points earned: 0\""), board);
	}
}
