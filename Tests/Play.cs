using System;
using System.IO;
using Game;
using UnityEngine;
using ValtelorServer;

// The engine stand-in is one static world: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A run as a player makes it: the server stand-in on a free loopback port, the game started as Game/Program
// starts it (fresh data folder), then typed commands and the screen.
public class Play : IDisposable
{
	public readonly Server Server = new Server();
	/// <summary>
	/// Each Play gets a fresh folder, so saved data never carries between tests; Start reuses it on
	/// purpose.
	/// </summary>
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "doodle-test-" + Guid.NewGuid().ToString("N"));

	public Play(bool pc = false)
	{
		Server.Start();
		Start(pc);
	}

	// Starts the game again on the same data folder, as a player reopening it.
	public void Start(bool pc = false)
	{
		Host.Reset();
		Scenes.Start(new GameOptions { Host = Server.Host, PcMenus = pc, DataPath = DataPath });
		Host.Execute("wait 0");
	}

	// Runs the commands, one a line, and answers the screen after the last.
	public string Do(params string[] commands)
	{
		foreach (string command in commands)
			Host.Execute(command);
		return Host.Screen;
	}

	public T Menu<T>() where T : MonoBehaviour
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// Bob, an account the server already holds, with the tickets given.
	public ValtelorServer.Account Member(double tickets = 0)
	{
		// The email and password are the ones the tests' LogIn types. Call this once per Play,
		// since a second call would add a duplicate account.
		ValtelorServer.Account bob = new ValtelorServer.Account { Id = 2001, Email = "bob@example.org", Password = "secret1", Display = "Bob", TicketsEarned = tickets };
		Server.Accounts.Add(bob);
		return bob;
	}

	// Signs up through SignUpMenu from the main menu, which also logs in.
	public string SignUp(string name, string email, string password)
	{
		MenuManager.Instance.ActivateMenu(MenuManager.Instance.SignUpMenuName);
		return Do("wait 0", "type name " + name, "type email " + email, "type password " + password, "click sign up", "wait 3");
	}

	public void Dispose()
	{
		Host.Reset();
		Server.Stop();
		// Directory.Delete throws DirectoryNotFoundException, an IOException, when nothing was
		// ever saved; cleanup must not fail the test.
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
