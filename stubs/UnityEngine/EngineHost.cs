// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the stand-in (what the Unity player does): runs frames, holds the registered scenes
	/// and prefabs, and feeds input, screen size and system language. The only non-Unity API of the stand-in.
	/// </summary>
	public static class EngineHost
	{
		static string s_DataPath;
		static string s_PersistentDataPath;

		/// <summary>Every Debug.Log line also goes here (the launcher prints them).</summary>
		public static Action<string> Log;

		/// <summary>One frame: input edges, Start, FixedUpdate, Update, coroutines, Invokes, LateUpdate, end-of-frame destroys, then pending scene loads.</summary>
		public static void Step(float dt)
		{
			World.Step(dt);
		}

		/// <summary>Empties the world, the registered scenes and assets, time, input, screen, language and the quit flag.</summary>
		public static void Reset()
		{
			World.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Screen.s_Width = 1280;
			Screen.s_Height = 720;
			QualitySettings.s_Level = 0;
			LightmapSettings.lightmaps = new LightmapData[0];
			LightmapSettings.lightProbes = null;
			Shader.s_Shaders.Clear();
			QuitRequested = false;
			LastOpenedUrl = null;
		}

		/// <summary>A scene for Application.LoadLevel / LoadLevelAsync; its index is the registration order.</summary>
		public static void RegisterScene(string name, Action build)
		{
			World.s_Scenes.Add((name, build));
		}

		/// <summary>
		/// Resources.Load(path) returns it (prefabs). A GameObject is taken out of the scene with its children:
		/// it gets no messages, is not found, survives loads, and is made active so that its clones are. Build a
		/// prefab inactive (SetActive(false) before AddComponent) when its own Awake must not run.
		/// </summary>
		public static void RegisterAsset(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null)
			{
				World.MakeAsset(go);
				go.m_ActiveSelf = true;
			}
			Resources.s_Assets[path] = asset;
		}

		/// <summary>Mouse position (pixels from the bottom left) and whether button 0 is held.</summary>
		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			Input.s_MousePosition = position;
			Input.s_MouseHeld = buttonDown;
		}

		/// <summary>The touches of the next frames; after a frame Began becomes Stationary and Ended ones go. The first one drives the mouse.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		/// <summary>GetKeyDown(key) is true during the next Step only.</summary>
		public static void SetKeyDown(KeyCode key)
		{
			Input.s_PendingKeys.Add(key);
		}

		public static void SetSystemLanguage(SystemLanguage language)
		{
			Application.s_SystemLanguage = language;
		}

		/// <summary>Application.dataPath; by default the Assets folder beside Game.sln, found from the base directory.</summary>
		public static string DataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string dir = AppContext.BaseDirectory;
					while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln")))
						dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
					s_DataPath = Path.Combine(dir ?? AppContext.BaseDirectory, "Assets").Replace('\\', '/');
				}
				return s_DataPath;
			}
			set { s_DataPath = value; }
		}

		/// <summary>Application.persistentDataPath; by default a folder in the temp folder. It is created when read.</summary>
		public static string PersistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
					s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameStandInData").Replace('\\', '/');
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; }
		}

		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Set by Application.OpenURL.</summary>
		public static string LastOpenedUrl { get; internal set; }
	}
}
