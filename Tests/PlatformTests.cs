using System;
using ValtelorServer;
using Xunit;

// Facebook sign-in and sharing, push, and the location sent with log in and sign up: the device stand-ins (Platform.Facebook, Push, Location)
// through the game's FacebookContainer, EtceteraContainer and LocationContainer, against the server stand-in.
public class PlatformTests : IDisposable
{
	// The device stand-ins are process-wide: every test leaves them as a device with nothing set.
	public void Dispose()
	{
		// Clearing UserName alone would leave the session open, and Share would still post; LogOut
		// drops the access token as well.
		Platform.Facebook.UserName = null;
		Platform.Facebook.LogOut();
		Platform.Facebook.Wall.Clear();
		Platform.Push.Unregister();
		// 0,0 is what Location reports when no place was given.
		Platform.Location.Latitude = Platform.Location.Longitude = 0;
	}

	[Fact]
	public void LogInWithFacebookNeedsTheDevicesFacebookUser()
	{
		using Play play = new Play();
		// UserName is still null here, so Facebook.LogIn returns false and the game shows its
		// failure.
		Assert.Contains("Facebook login failed.", play.Do("click SignInMenuButton", "click FBLoginButton"));
		Assert.False(MenuManager.Instance.LoginStatus);

		Platform.Facebook.UserName = "Bob";
		// "ok" closes the failure dialog before the second try; "wait 1" lets the server's answer
		// arrive.
		Assert.Contains("Log in Successful.", play.Do("click ok", "click FBLoginButton", "wait 1"));
		// The server made this account from the name carried in the "fb:Bob" access token.
		Assert.Equal(play.Server.FacebookAccounts["Bob"], MenuManager.Instance.LoginAccountId);
		Assert.True(MenuManager.Instance.LoginStatus);
		// Only after a further wait does the menu with its settings button show.
		Assert.Contains("\"settings\"", play.Do("wait 3"));
	}

	[Fact]
	public void SignUpAndLogInSendTheDevicesLocation()
	{
		using Play play = new Play();
		// Parse returns false on bad text and leaves 0,0, which the asserts below would then
		// catch.
		Platform.Location.Parse("48.85,2.35");
		play.SignUp("Ann", "ann@example.org", "secret1");
		ValtelorServer.Account ann = play.Server.FindAccount("ann@example.org");
		// Precision 2 compares after rounding to two decimals: the float 48.85 arrives as about
		// 48.8499985, which rounds to 48.85.
		Assert.Equal(48.85, ann.Latitude, 2);
		Assert.Equal(2.35, ann.Longitude, 2);

		Platform.Location.Parse("40.71,-74.01");
		// A second place is set before logging in again, so this shows that log in sends the
		// current location, not the one kept from sign up.
		play.Do("click settings", "click log out", "wait 3", "click SignInMenuButton", "type email ann@example.org", "type password secret1", "click sign in", "wait 3");
		Assert.Equal(40.71, ann.Latitude, 2);
		Assert.Equal(-74.01, ann.Longitude, 2);
	}

	// Enabled in settings, the device's token goes with every later log in to the account logged in ("enabled" the first time
	// the login menu opens, "refreshed" after), until settings disable it.
	[Fact]
	public void PushIsEnabledInSettingsRefreshedAtLogInAndDisabled()
	{
		using Play play = new Play();
		// Bob signs up first and logs out, so that a second account exists for the token to move
		// to.
		play.SignUp("Bob", "bob@example.org", "secret2");
		play.Do("click settings", "click log out", "wait 3");
		play.SignUp("Ann", "ann@example.org", "secret1");
		Assert.Contains("Successfully enabled push notifications.", play.Do("click settings", "click toggle", "wait 1"));
		PushToken token = Assert.Single(play.Server.PushTokens);
		Assert.True(token.Active);
		Assert.Equal(Platform.Push.Token, token.Token);
		Assert.Equal(play.Server.FindAccount("ann@example.org").Id, token.AccountId);

		// {0} and {1} are filled by string.Format with the email and the password.
		string[] logIn = { "wait 3", "click log out", "wait 3", "click SignInMenuButton", "type email {0}", "type password {1}", "click sign in", "wait 1" };
		Assert.Contains("Successfully Enabled Push Notifications.", play.Do(Array.ConvertAll(logIn, c => string.Format(c, "bob@example.org", "secret2"))));
		// The same token record now names Bob: log in rebinds it rather than adding one.
		Assert.Equal(play.Server.FindAccount("bob@example.org").Id, token.AccountId);
		// The logIn commands start from the settings screen, where log out is.
		play.Do("wait 3", "click settings");
		Assert.Contains("Successfully Refreshed Push Token.", play.Do(Array.ConvertAll(logIn, c => string.Format(c, "ann@example.org", "secret1"))));
		Assert.Equal(play.Server.FindAccount("ann@example.org").Id, token.AccountId);

		Assert.Contains("Successfully disabled push notifications.", play.Do("wait 3", "click settings", "click toggle", "wait 1"));
		// Disabling keeps the server's record and marks it inactive, and it unregisters the
		// device.
		Assert.False(token.Active);
		Assert.Null(Platform.Push.Token);
		// Reopening settings shows the toggle still off.
		Assert.Contains("toggle \"toggle\" [off]", play.Do("wait 3", "click back", "click settings"));
	}

	// A player logged in by email wins a level of a pack the server holds and shares it: Facebook signs in first.
	[Fact]
	public void TheWinnerDialogSharesTheLevelToTheWall()
	{
		using Play play = new Play();
		Platform.Facebook.UserName = "Bob";
		play.SignUp("Ann", "ann@example.org", "secret1");
		// This is the first level of the server's first pack.
		Level held = play.Server.Packs[0].Levels[0];
		MenuManager.Instance.PackId = play.Server.Packs[0].Id;
		MenuManager.Instance.LevelId = held.Id;
		// The ids are set, then the game scene is loaded directly rather than through the menus.
		UnityEngine.Application.LoadLevel(MenuManager.Instance.AppSettings.GameScene);
		play.Do("wait 1");

		DialogManager.Instance.ShowWinnerDialog(false, null, null, null, null, null);
		// Ann is logged in by email, so sharing signs in with the device's Facebook user, and the
		// post's User comes from that token.
		play.Do("wait 0", "click share");
		Platform.FacebookPost post = Assert.Single(Platform.Facebook.Wall);
		Assert.Equal("Bob", post.User);
		Assert.Equal(held.Id, post.LevelId);
		Assert.Equal(held.Name, post.Title);
	}

	// A player logged in with Facebook publishes a new level from the editor and shares it when asked.
	[Fact]
	public void APublishedLevelIsSharedWhenThePlayerSaysYes()
	{
		using Play play = new Play();
		Platform.Facebook.UserName = "Bob";
		play.Do("click SignInMenuButton", "click FBLoginButton", "wait 3");
		play.Do("click CreatorMenuButton", "click new level", "wait 1", "click close", "click view", "wait 1", "click close");
		LevelEditorTests.Launch(play, -8f, 4f);

		// Publish is clicked twice: once to open the form, once to send the typed name and
		// description.
		play.Do("click publish level?", "wait 1", "click publish", "type name My Drop", "type description Drop it", "click publish", "wait 1");
		Assert.Contains("Would you like to share your level to Facebook?", play.Do("click ok"));
		play.Do("click yes");
		// The level is found by the name typed into the publish form.
		Level published = play.Server.Levels.Find(l => l.Name == "My Drop");
		Platform.FacebookPost post = Assert.Single(Platform.Facebook.Wall);
		Assert.Equal(published.Id, post.LevelId);
		Assert.Equal("Drop it", post.Description);
	}
}
