// Stand-in of the Unity engine: Application (scenes, data folder, URLs, log callback), SystemInfo and iPhoneSettings. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;

		// The scenes the start registered with Host; a scene's index is its registration order.
		internal static readonly List<string> sceneNames = new List<string>();
		internal static readonly List<Action> sceneBuilders = new List<Action>();

		static int loadedLevel = -1;
		static string loadedName = "";
		static int pendingLevel = -1;
		static AsyncOperation pendingOperation;
		static string dataPath;

		internal static string DefaultDataPath
		{
			get { return Path.Combine(Path.GetTempPath(), "UnityStandIn"); }
		}

		// The game runs; there is no editor here.
		public static bool isPlaying
		{
			get { return true; }
		}

		public static string loadedLevelName
		{
			get { return loadedName; }
		}

		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = DefaultDataPath;
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			internal set
			{
				dataPath = value;
				PlayerPrefs.Forget();
			}
		}

		// The machine is online.
		public static NetworkReachability internetReachability
		{
			// This is a fixed value in this stub; Unity reports the device's current reachability.
			get { return (NetworkReachability)2; }
		}

		public static void LoadLevel(string name)
		{
			int index = sceneNames.IndexOf(name);
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (Host.InFrame)
				pendingLevel = index;
			else
				Load(index);
		}

		/// <summary>
		/// In this stub isDone becomes true when the load runs (at the frame's end, or at once
		/// outside a frame); Unity loads over later frames.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			pendingOperation = op;
			LoadLevel(levelName);
			return op;
		}

		// A LoadLevel asked during a frame happens at the end of that frame.
		internal static void LoadPending()
		{
			if (pendingLevel < 0)
				return;
			int index = pendingLevel;
			pendingLevel = -1;
			Load(index);
		}

		// Destroys what isn't kept, builds the scene (Awake/OnEnable once it is built), then sends OnLevelWasLoaded.
		static void Load(int index)
		{
			bool first = loadedLevel < 0;
			Scene.DestroyForLoad();
			loadedLevel = index;
			loadedName = sceneNames[index];
			Scene.BeginDefer();
			try
			{
				sceneBuilders[index]();
			}
			finally
			{
				Scene.EndDefer();
			}
			if (!first)
				foreach (MonoBehaviour b in Scene.behaviours.ToArray())
					if (!b.destroyed && b.gameObject.activeSelf)
						Messages.Call(b, "OnLevelWasLoaded", index);
			Scene.FlushDestroyQueue();
			if (pendingOperation != null)
			{
				pendingOperation.isDone = true;
				pendingOperation = null;
			}
		}

		public static void OpenURL(string url)
		{
			Host.Output.WriteLine("open url " + url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Host.Output.WriteLine("external call " + functionName + "(" + string.Join(", ", args) + ")");
		}

		// Unity 3/4 keeps one callback: a new one replaces the old.
		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		internal static void Reset()
		{
			sceneNames.Clear();
			sceneBuilders.Clear();
			loadedLevel = -1;
			loadedName = "";
			pendingLevel = -1;
			pendingOperation = null;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static DeviceType deviceType
		{
			get { return DeviceType.Unknown; }
		}

		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		// In megabytes.
		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}
	}

	public static class iPhoneSettings
	{
		// Online through Wi-Fi.
		public static iPhoneNetworkReachability internetReachability
		{
			get { return (iPhoneNetworkReachability)2; }
		}
	}
}
