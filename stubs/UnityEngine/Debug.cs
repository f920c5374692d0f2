// Part of the stand-in for the Unity engine, written from the game's callers.
using System;

namespace UnityEngine
{
	/// <summary>Log lines go to EngineHost.Log when the host set it.</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Write("Error: " + message);
		}

		/// <summary>A script's exception (the frame goes on); printed on the error output when no log is set.</summary>
		public static void LogException(Exception exception)
		{
			if (EngineHost.Log == null)
				Console.Error.WriteLine("Exception: " + exception);
			Write("Exception: " + exception);
		}

		static void Write(string line)
		{
			Action<string> log = EngineHost.Log;
			if (log != null)
				log(line);
		}
	}
}
