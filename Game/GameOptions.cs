// The start's options: --host URL, --ui mobile|pc, --data DIR, and the device stand-ins' --facebook-user NAME, --photo FILE, --location LAT,LONG.
using System;
using System.IO;

namespace Game
{
	public class GameOptions
	{
		public const string DefaultHost = "http://127.0.0.1:8085";

		// The server every request goes to (ApplicationSettings.HostMachine).
		public string Host = DefaultHost;
		// Which menu set runs: the mobile "Doodle" menus or the PC "ZalvaZo" ones.
		public bool PcMenus;
		// Application.persistentDataPath: PlayerPrefs and the saved profiles.
		public string DataPath = Path.Combine(Path.GetTempPath(), "DoodleDrops");

		// Null (with the reason in error) when the arguments are wrong.
		public static GameOptions Parse(string[] args, out string error)
		{
			GameOptions options = new GameOptions();
			error = null;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				if (value == null)
				{
					error = "missing value after " + args[i];
					return null;
				}
				switch (args[i])
				{
					case "--host":
						options.Host = value.TrimEnd('/');
						break;
					case "--ui":
						if (value != "mobile" && value != "pc")
						{
							error = "--ui is mobile or pc";
							return null;
						}
						options.PcMenus = value == "pc";
						break;
					case "--data":
						options.DataPath = Path.GetFullPath(value);
						break;
					case "--facebook-user":
						Platform.Facebook.UserName = value;
						break;
					case "--photo":
						Platform.Photos.File = Path.GetFullPath(value);
						break;
					case "--location":
						if (!Platform.Location.Parse(value))
						{
							error = "--location is LAT,LONG (degrees)";
							return null;
						}
						break;
					default:
						error = "unknown option " + args[i];
						return null;
				}
				i++;
			}
			return options;
		}
	}
}
