// Stand-in of the Unity engine: Host, the player loop and the typed commands that drive it (used by the start and by tests). Not Unity's code.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		const int MaxSettleFrames = 600;

		static TextWriter output;

		internal static bool InFrame { get; private set; }

		// Where the screen and the engine's own notes (opened URLs, "no such control") are printed.
		internal static TextWriter Output
		{
			get { return output ?? Console.Out; }
		}

		public static string PersistentDataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.persistentDataPath = value; }
		}

		// The list of controls the last GUI pass drew.
		public static string Screen
		{
			get { return GuiScreen.Text; }
		}

		// Everything destroyed (the scene's objects get OnDestroy, as at quit), no scenes, time 0.
		public static void Reset()
		{
			Scene.Clear();
			Coroutines.Clear();
			Physics.Reset();
			Resources.Clear();
			Application.Reset();
			PlayerPrefs.Forget();
			Time.Reset();
			Random.InitState(0);
			GuiScreen.Reset();
			InFrame = false;
		}

		// The scene's index is the order of registration. The build makes the scene's objects;
		// their Awake/OnEnable wait until it returns, so it may set their fields first.
		public static void RegisterScene(string name, Action build)
		{
			Application.sceneNames.Add(name);
			Application.sceneBuilders.Add(build);
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
		}

		// Makes the object (and its children) a prefab: out of the scene, no messages, not found,
		// kept across scene loads; Instantiate makes live copies of it.
		public static void MakePrefab(GameObject prefab)
		{
			Scene.MakePrefab(prefab);
		}

		// One frame of the player loop.
		static void Frame()
		{
			InFrame = true;
			try
			{
				WWW.WaitAll();
				Time.Advance();
				RunStarts();
				foreach (MonoBehaviour b in Scene.behaviours.ToArray())
					Send(b, "FixedUpdate");
				Physics.Step(Time.deltaTime);
				foreach (MonoBehaviour b in Scene.behaviours.ToArray())
					Send(b, "Update");
				Coroutines.Step(false);
				foreach (MonoBehaviour b in Scene.behaviours.ToArray())
					Send(b, "LateUpdate");
				GuiScreen.BeginFrame();
				foreach (MonoBehaviour b in Scene.behaviours.ToArray())
					Send(b, "OnGUI");
				GuiScreen.EndFrame();
				Coroutines.Step(true);
				Scene.FlushDestroyQueue();
				Application.LoadPending();
				Input.EndFrame();
			}
			finally
			{
				InFrame = false;
			}
		}

		// Start of every enabled behaviour that has not started yet (and of those their Start enables).
		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in Scene.behaviours.ToArray())
					if (!b.started && b.isLive && !b.destroyed)
					{
						b.EnsureStarted();
						any = true;
					}
			}
		}

		// Start first for a behaviour that went live earlier in this frame.
		static void Send(MonoBehaviour b, string message)
		{
			b.EnsureStarted();
			if (!b.destroyed && b.isLive)
				Messages.Call(b, message);
		}

		// Runs the frames of that much game time (at least one).
		static void RunFrames(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4));
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// At least two frames, and on while a web request was started in the last three frames.
		static void Settle()
		{
			int lastCount = WWW.StartedCount;
			int lastStart = -1;
			for (int n = 1; n <= MaxSettleFrames; n++)
			{
				Frame();
				if (WWW.StartedCount != lastCount)
				{
					lastCount = WWW.StartedCount;
					lastStart = n;
				}
				if (n >= 2 && n - lastStart >= 3)
					return;
			}
		}

		// One typed command; false for quit.
		public static bool Execute(string command)
		{
			string line = (command ?? "").Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return true;
			string verb = FirstWord(line, out string rest);
			switch (verb.ToLowerInvariant())
			{
				case "quit":
					return false;
				case "look":
					return true;
				case "click":
					if (rest.Length > 1 && rest.StartsWith("\"") && rest.EndsWith("\""))
						rest = rest.Substring(1, rest.Length - 2);
					if (!GuiScreen.Click(rest))
						Output.WriteLine("no such control: " + rest);
					break;
				case "pick":
				{
					string[] parts = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					int n, k;
					if (parts.Length != 2 || !int.TryParse(parts[0], out n) || !int.TryParse(parts[1], out k))
					{
						Output.WriteLine("usage: pick N K");
						return true;
					}
					if (!GuiScreen.Pick(n, k))
						Output.WriteLine("no such control: " + rest);
					break;
				}
				case "type":
				{
					string text;
					string target = Target(rest, out text);
					if (target.Length == 0)
					{
						Output.WriteLine("usage: type N|LABEL TEXT");
						return true;
					}
					if (!GuiScreen.Type(target, text))
						Output.WriteLine("no such control: " + target);
					break;
				}
				case "key":
				{
					KeyCode key;
					if (!Enum.TryParse(rest, true, out key))
					{
						Output.WriteLine("no such key: " + rest);
						return true;
					}
					Input.PressKey(key);
					break;
				}
				case "mouse":
				{
					string[] parts = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					float x, y;
					if (parts.Length != 3 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
						|| !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
						|| !Input.SetMouse(parts[0].ToLowerInvariant(), x, y))
					{
						Output.WriteLine("usage: mouse down|move|up X Y");
						return true;
					}
					break;
				}
				case "wheel":
				{
					float amount;
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
					{
						Output.WriteLine("usage: wheel AMOUNT");
						return true;
					}
					Input.TurnWheel(amount);
					break;
				}
				case "wait":
				{
					float seconds;
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
					{
						Output.WriteLine("usage: wait SECONDS");
						return true;
					}
					RunFrames(seconds);
					break;
				}
				default:
					Output.WriteLine("unknown command: " + verb);
					return true;
			}
			Settle();
			return true;
		}

		static string FirstWord(string s, out string rest)
		{
			int space = s.IndexOfAny(new[] { ' ', '\t' });
			if (space < 0)
			{
				rest = "";
				return s;
			}
			rest = s.Substring(space + 1).Trim();
			return s.Substring(0, space);
		}

		// A target is a number or a label, the label in quotes when it has spaces; the rest is the text.
		static string Target(string s, out string rest)
		{
			if (s.StartsWith("\""))
			{
				int close = s.IndexOf('"', 1);
				if (close > 0)
				{
					rest = s.Substring(close + 1).TrimStart();
					return s.Substring(1, close - 1);
				}
			}
			return FirstWord(s, out rest);
		}

		// Prints the screen, then runs one command a line, printing the screen whenever it changed
		// (and on look), until quit or the end of the input.
		public static void Run(TextReader input, TextWriter output)
		{
			Host.output = output;
			try
			{
				Settle();
				string last = Screen;
				output.WriteLine(last);
				output.WriteLine();
				string line;
				while ((line = input.ReadLine()) != null)
				{
					if (!Execute(line))
						break;
					string now = Screen;
					if (now != last || line.Trim().ToLowerInvariant() == "look")
					{
						output.WriteLine(now);
						output.WriteLine();
						last = now;
					}
				}
				output.Flush();
			}
			finally
			{
				Host.output = null;
			}
		}
	}
}
