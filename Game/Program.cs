// The start: dotnet run --project Game -- --host URL [--ui mobile|pc] [--data DIR] [--facebook-user NAME] [--photo FILE] [--location LAT,LONG]
// Builds the scenes, loads the main menu scene, then runs the player loop on the commands typed on stdin.
using System;
using UnityEngine;

namespace Game
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string error;
			GameOptions options = GameOptions.Parse(args, out error);
			if (options == null)
			{
				Console.Error.WriteLine(error);
				Console.Error.WriteLine("usage: Game [--host URL] [--ui mobile|pc] [--data DIR] [--facebook-user NAME] [--photo FILE] [--location LAT,LONG]");
				return 2;
			}

			Scenes.Start(options);
			Host.Run(Console.In, Console.Out);
			return 0;
		}
	}
}
