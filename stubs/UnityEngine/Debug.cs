// Stand-in of the Unity engine: Debug (logs go to the log callback and to the error stream) and Gizmos (nothing drawn). Not Unity's code.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
		{
		}

		// An exception thrown by a script: logged, and the frame goes on.
		internal static void LogException(Exception e)
		{
			Emit(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
		}

		static void Write(LogType type, object message)
		{
			Emit(type, message == null ? "Null" : message.ToString(), "");
		}

		static void Emit(LogType type, string condition, string stackTrace)
		{
			Console.Error.WriteLine(type + ": " + condition + (type == LogType.Exception ? "\n" + stackTrace : ""));
			Application.LogCallback callback = Application.logCallback;
			if (callback == null)
				return;
			try
			{
				callback(condition, stackTrace, type);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Exception in the log callback: " + e);
			}
		}
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
