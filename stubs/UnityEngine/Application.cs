// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Scene loading through the scenes the host registered, paths, language, and the quit request.</summary>
	public static class Application
	{
		internal static string s_LoadedLevelName = string.Empty;
		internal static SystemLanguage s_SystemLanguage = MachineLanguage();

		/// <summary>Loads the scene at the end of the current frame (the next Step when called outside one).</summary>
		public static void LoadLevel(string name)
		{
			World.QueueLoad(name);
		}

		/// <summary>Same load; the operation is done once the scene is built and OnLevelWasLoaded was sent.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			return World.QueueLoad(name);
		}

		public static string loadedLevelName
		{
			get { return s_LoadedLevelName; }
		}

		public static string dataPath
		{
			get { return EngineHost.DataPath; }
		}

		public static string persistentDataPath
		{
			get { return EngineHost.PersistentDataPath; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return s_SystemLanguage; }
		}

		public static int targetFrameRate { get; set; }

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			EngineHost.LastOpenedUrl = url;
		}

		internal static void Reset()
		{
			s_LoadedLevelName = string.Empty;
			s_SystemLanguage = MachineLanguage();
			targetFrameRate = -1;
		}

		/// <summary>
		/// The device language: the machine's UI culture language by its English name ("French" of
		/// "French (France)"); English when no SystemLanguage has that name (the invariant culture of a C locale).
		/// </summary>
		static SystemLanguage MachineLanguage()
		{
			string name = CultureInfo.CurrentUICulture.EnglishName.Split(" (")[0];
			return Enum.IsDefined(typeof(SystemLanguage), name) ? (SystemLanguage)Enum.Parse(typeof(SystemLanguage), name) : SystemLanguage.English;
		}
	}
}
