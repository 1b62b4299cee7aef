// GUI skins as data: Skins/NAME.txt holds one style name a line (blank lines and lines starting with # are skipped);
// each becomes a custom style of that name. No art ships, so the styles are blank.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Game
{
	public static class SkinFiles
	{
		public static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Skins"); }
		}

		public static GUISkin Load(string skinName)
		{
			GUISkin skin = new GUISkin();
			skin.name = skinName;
			List<GUIStyle> styles = new List<GUIStyle>();
			foreach (string line in File.ReadAllLines(Path.Combine(Folder, skinName + ".txt")))
			{
				string styleName = line.Trim();
				if (styleName.Length == 0 || styleName.StartsWith("#"))
					continue;
				GUIStyle style = new GUIStyle();
				style.name = styleName;
				styles.Add(style);
			}
			skin.customStyles = styles.ToArray();
			return skin;
		}
	}
}
