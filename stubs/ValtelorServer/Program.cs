// Stand-in of the game's server: the start. dotnet run --project stubs/ValtelorServer -- --port 8085 [--app-key K] [--app-private-key P] [--highest-app-version V]. Not the real server.
using System;
using System.Threading;

namespace ValtelorServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Server server = new Server { Log = Console.Out };
			int port = 8085;
			for (int i = 0; i < args.Length; i += 2)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (value == null ? "" : args[i])
				{
					case "--port": port = int.Parse(value); break;
					case "--app-key": server.AppKey = value; break;
					case "--app-private-key": server.AppPrivateKey = value; break;
					case "--highest-app-version": server.HighestAppVersion = value; break;
					default:
						Console.Error.WriteLine("usage: ValtelorServer [--port N] [--app-key K] [--app-private-key P] [--highest-app-version V]");
						return 2;
				}
			}
			server.Start(port);
			Console.WriteLine("Valtelor server stand-in listening on " + server.Host);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
