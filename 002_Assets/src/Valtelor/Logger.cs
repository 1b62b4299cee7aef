/*
 * Filters log text by a flag mask and passes each accepted line, tagged (D), (I), (W) or (E), to
 * onLogWrite subscribers. The static constructor registers LogCallback with Unity, so Unity's own
 * log messages go through the same filters. The mask starts at NONE, so nothing is written until
 * LoggingLevel is set.
 */
using UnityEngine;

namespace Valtelor
{
	public static class Logger
	{
		[System.FlagsAttribute]
		public enum Level {
			NONE		= 0,
			DEBUG		= 1 << 0,
			INFO		= 1 << 1,
			WARN		= 1 << 2,
			ERROR		= 1 << 3,
			/// <summary>
			/// 1023 sets the low ten bits, which covers every defined flag.
			/// </summary>
			ALL			= 1023
		} 
		static Logger(){
			Application.RegisterLogCallback(LogCallback);
		}
		static Logger.Level mLoggingLevel;

		public delegate void LogWrite(string log);
		public static event LogWrite onLogWrite;

		public static Logger.Level LoggingLevel
		{
			get { return mLoggingLevel; }
			set { mLoggingLevel = value; }
		}

		public static void LogCallback(string condition, string stackTrace, LogType logType)
		{
			switch(logType)
			{
			// Asserts, errors and exceptions keep their stack trace. Asserts pass through the INFO
			// filter, not ERROR.
			case LogType.Assert:
				LogInfo(condition + "\n" + stackTrace);
				break;
			case LogType.Error:
				LogError(condition + "\n" + stackTrace);
				break;
			case LogType.Exception:
				LogError(condition + "\n" + stackTrace);
				break;
			case LogType.Log:
				Log(condition);
				break;
			case LogType.Warning:
				LogWarning(condition);
				break;
			}
			
		}

		public static void Log(string text)
		{
			if ((mLoggingLevel & Level.DEBUG) == Level.DEBUG) 
			{
				write ("(D) " + text.ToString ());
			}
		}

		public static void LogInfo(string text)
		{
			if ((mLoggingLevel & Level.INFO) == Level.INFO) 
			{
				write ("(I) " + text.ToString ());
			}
		}

		public static void LogWarning(string text)
		{
			if ((mLoggingLevel & Level.WARN) == Level.WARN) 
			{
				write ("(W) " + text.ToString ());
			}
		}

		public static void LogError(string text)
		{
			if ((mLoggingLevel & Level.ERROR) == Level.ERROR) 
			{
				write ("(E) " + text.ToString ());
			}
		}

		public static void LogError(string text, System.Exception e)
		{
			if ((mLoggingLevel & Level.ERROR) == Level.ERROR) 
			{
				write ("(E) " + text.ToString () + e.ToString ());
			}
		}

		private static void write(string text)
		{
			// With no subscriber the text is dropped.
			if (onLogWrite != null) 
			{
				onLogWrite (text);
			} 
		}

		public static void DumpLog()
		{
			
		}
	}
}
