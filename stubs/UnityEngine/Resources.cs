// Stand-in of the Unity engine: Resources, answering blank placeholders named by their path (no art ships). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// Nearly every caller wants a texture: a blank 1x1 Texture2D, the same one for the same path.
		public static Object Load(string path)
		{
			Object o;
			if (!loaded.TryGetValue(path, out o))
			{
				o = new Texture2D(path);
				loaded[path] = o;
			}
			return o;
		}

		// One blank placeholder of the asked type, named by the last part of the path (as a file in that folder would be).
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object o;
			if (systemTypeInstance == typeof(Font))
				o = new Font(name);
			else if (systemTypeInstance == typeof(AudioClip))
				o = new AudioClip(name);
			else if (systemTypeInstance == typeof(TextAsset))
				o = new TextAsset(name, "");
			else
				o = new Texture2D(name);
			return new Object[] { o };
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}

		internal static void Clear()
		{
			loaded.Clear();
		}
	}
}
