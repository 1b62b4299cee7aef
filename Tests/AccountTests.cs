/*
 * Each test drives account flows through the menus with scripted Play commands, then checks both
 * the client's login state on MenuManager and the accounts and sessions held by play.Server. Each
 * test creates its own Play in a using declaration, so it is disposed when the test ends.
 */
using Xunit;

// Sign up, log in and log out through the real menus against the server stand-in.
public class AccountTests
{
	[Fact]
	public void SigningUpMakesTheAccountAndLogsIn()
	{
		using Play play = new Play();
		string screen = play.SignUp("Ann", "ann@example.org", "secret1");

		ValtelorServer.Account ann = play.Server.FindAccount("ann@example.org");
		Assert.Equal("Ann", ann.Display);
		Assert.True(MenuManager.Instance.LoginStatus);
		Assert.Equal(ann.Id, MenuManager.Instance.LoginAccountId);
		// The quoted settings name in the returned screen text shows that sign-up ended on a menu
		// offering it.
		Assert.Contains("\"settings\"", screen);
	}

	[Fact]
	public void SignUpRefusesEmptyFieldsAndATakenEmail()
	{
		using Play play = new Play();
		MenuManager.Instance.ActivateMenu(MenuManager.Instance.SignUpMenuName);
		// The email field is typed with no value, so the sign-up is refused with the invalid
		// message.
		Assert.Contains("Invalid Signup!", play.Do("wait 0", "type email", "click sign up"));

		play.SignUp("Ann", "ann@example.org", "secret1");
		// Logging out first lets the second sign-up start from the signed-out menus.
		play.Do("click settings", "click log out", "wait 3");
		string screen = play.SignUp("Other Ann", "ann@example.org", "secret2");
		Assert.Contains("An account with this email already exists.", screen);
		// The duplicate email was refused, so the server still holds just one account.
		Assert.Single(play.Server.Accounts);
		Assert.False(MenuManager.Instance.LoginStatus);
	}

	[Fact]
	public void LoggingInChecksThePasswordThenOpensTheMainMenu()
	{
		using Play play = new Play();
		play.SignUp("Ann", "ann@example.org", "secret1");
		play.Do("click settings", "click log out", "wait 3");

		// string.Format fills {0} with the password, so one command list serves both the wrong and
		// the right attempt.
		string[] logIn = { "click SignInMenuButton", "type email ann@example.org", "type password {0}", "click sign in", "wait 1" };
		Assert.Contains("Invalid email or password.", play.Do(System.Array.ConvertAll(logIn, c => string.Format(c, "wrong"))));
		Assert.False(MenuManager.Instance.LoginStatus);

		play.Do("wait 3", "click back");
		Assert.Contains("Log in Successful.", play.Do(System.Array.ConvertAll(logIn, c => string.Format(c, "secret1"))));
		Assert.True(MenuManager.Instance.LoginStatus);
		Assert.Contains("\"settings\"", play.Do("wait 3"));
	}

	[Fact]
	public void LogInWithoutAConnectionSaysSo()
	{
		using Play play = new Play();
		// With DebugOffline set, the sign-in below gets the no-connection message instead of
		// reaching the server.
		APIHandler.Instance.DebugOffline = true;
		string screen = play.Do("click SignInMenuButton", "type email ann@example.org", "type password secret1", "click sign in");
		Assert.Contains("Not Connected To Internet.", screen);
	}

	[Fact]
	public void LoggingOutEndsTheSessionOnBothSides()
	{
		using Play play = new Play();
		play.SignUp("Ann", "ann@example.org", "secret1");
		// Sign-up opened exactly one server session, and logging out must remove it as well as
		// clear LoginStatus.
		Assert.Single(play.Server.Sessions);

		string screen = play.Do("click settings", "click log out", "wait 3");
		Assert.False(MenuManager.Instance.LoginStatus);
		Assert.Empty(play.Server.Sessions);
		Assert.Contains("SignUpMenuButton", screen);
	}
}
