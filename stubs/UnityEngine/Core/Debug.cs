// Stand-in for Unity's Debug, Time and Input (engine not available here); the log is kept in EngineHost.Logs
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	// One line of the log, as the host keeps it.
	public class LogEntry
	{
		public LogType type;
		public string message;
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.AddLog(LogType.Log, Text(message)); }
		public static void LogWarning(object message) { EngineHost.AddLog(LogType.Warning, Text(message)); }
		public static void LogError(object message) { EngineHost.AddLog(LogType.Error, Text(message)); }
		public static void LogException(Exception exception) { EngineHost.AddLog(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	// Game time advances by EngineHost.DeltaTime a frame; nothing here reads the wall clock.
	public static class Time
	{
		public static float time { get { return (float)EngineHost.s_Time; } }
		public static float deltaTime { get { return EngineHost.DeltaTime; } }
		public static int frameCount { get { return EngineHost.s_Frame; } }
	}

	// Keys come only from EngineHost.PressKey: down for the one frame after the press.
	public static class Input
	{
		internal static HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();

		internal static void BeginFrame()
		{
			s_Down = s_Pressed;
			s_Pressed = new HashSet<KeyCode>();
		}

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
	}

	public enum KeyCode
	{
		Escape = 27, Menu = 319
	}
}
