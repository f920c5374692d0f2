using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part of the start. Unity would load the first scene, the screen and popup prefabs and the
/// levels from the project; here they are built in code. The first scene holds one object per manager
/// with the Inspector values the scripts need; the screens and popups are blank placeholders holding the
/// game's scripts, cameras and buttons; the menu scene is empty and LevelScene builds the levels.
/// </summary>
public static class LauncherScene
{
	public const string FirstScene = "ApplicationLauncher";
	public const float FrameTime = 1f / 30f;
	public const string LevelButtonKey = "LEVEL_BTN";
	public static readonly string[] Levels = { "Level1", "Level2", "Level3" };

	/// <summary>
	/// Registers the scenes and prefabs, then builds the first scene, as the player does when it starts.
	/// </summary>
	public static void Start()
	{
		Register();
		BuildFirstScene();
	}

	public static void Register()
	{
		EngineHost.RegisterScene(FirstScene, BuildFirstScene);
		EngineHost.RegisterScene(ApplicationConfig.SCENE.UIMainScreen.ToString(), delegate { });
		for (int i = 0; i < Levels.Length; i++)
		{
			int level = i + 1;
			EngineHost.RegisterScene(Levels[i], delegate { LevelScene.Build(level); });
		}
		LevelScene.Register();

		EngineHost.RegisterAsset("Screens/LevelSelectorScreen", LevelSelectorScreenPrefab());
		EngineHost.RegisterAsset("Screens/MainMenuScreen", ScreenPrefab<UIScreen>("MainMenuScreen").gameObject);
		EngineHost.RegisterAsset("Screens/LoadingScreen", Prefab("LoadingScreen").AddComponent<LoadingScreen>().gameObject);

		QuitPopup quit = Prefab("QuitPopup").AddComponent<QuitPopup>();
		Button(quit, "ButtonYes", "ButtonYesOnTap");
		Button(quit, "ButtonNo", "ButtonNoOnTap");
		EngineHost.RegisterAsset("Popups/QuitPopup", quit.gameObject);
		foreach (ApplicationConfig.POPUP popup in Enum.GetValues(typeof(ApplicationConfig.POPUP)))
		{
			if (popup != ApplicationConfig.POPUP.QuitPopup)
				EngineHost.RegisterAsset("Popups/" + popup, Prefab(popup.ToString()));
		}
	}

	/// <summary>
	/// The first scene. Each manager wakes after its Inspector values are set, in this order; they sit
	/// under one root, which ApplicationManager keeps across scene loads.
	/// </summary>
	public static void BuildFirstScene()
	{
		Transform root = new GameObject(FirstScene).transform;
		Manager<ProfileManager>(root);
		Manager<HelpManager>(root);
		Manager<LocalizationManager>(root);
		Manager<MissionManager>(root);
		Manager<CurrentUserManager>(root, user =>
		{
			user.m_PathBaseSword = "Info/Items";
			user.m_NameBaseSword = "Weapon_None_0";
			user.m_RefCurrentHero = new TextAsset[4];
			for (int i = 0; i < user.m_RefCurrentHero.Length; i++)
				user.m_RefCurrentHero[i] = (TextAsset)Resources.Load("Info/Heroes/Hero_" + (GlobalStat.NATION)i, typeof(TextAsset));
		});
		Manager<PoolManager>(root);
		Manager<LoaderManager>(root, loader => loader.mObjectToPoolTest = LevelScene.Preloads());
		Manager<TransitionManager>(root);
		Manager<ScreenManager>(root);
		Manager<PopupManager>(root);
		UIManager ui = Manager<UIManager>(root);
		Manager<FabricManagerExt>(root);
		Manager<ProgressionManager>(root, progression => progression.m_LevelProgression = new List<string>(Levels));
		Manager<ApplicationManager>(root, application =>
		{
			application.m_FirstScreen = ApplicationConfig.SCREEN.LevelSelectorScreen;
			application.m_LoadingScreen = ApplicationConfig.SCREEN.LoadingScreen;
			application.m_LockUIManager = ui;
		});
	}

	private static T Manager<T>(Transform i_Root, Action<T> i_Inspector = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		go.transform.parent = i_Root;
		T manager = go.AddComponent<T>();
		if (i_Inspector != null)
			i_Inspector(manager);
		go.SetActive(true);
		return manager;
	}

	private static GameObject LevelSelectorScreenPrefab()
	{
		GameObject button = Prefab("ButtonLevel");
		button.AddComponent<UIListButton>();
		EngineHost.RegisterAsset("Screens/ButtonLevel", button);

		LevelSelectorScreen screen = ScreenPrefab<LevelSelectorScreen>("LevelSelectorScreen");
		screen.m_RefBtnLevel = button;
		screen.m_ScrollList = Child(screen.gameObject, "ScrollList").AddComponent<UIScrollList>();
		screen.m_LocalizedID_Level_Btn = LevelButtonKey;
		screen.m_NeighbourScreenList.Add(ApplicationConfig.SCREEN.MainMenuScreen);
		Button(screen, "ButtonBack", "ButtonBackOnClick");
		return screen.gameObject;
	}

	/// <summary>
	/// A screen with its UI camera at "Camera/Camera", drawing the Hud layer.
	/// </summary>
	private static T ScreenPrefab<T>(string i_Name) where T : BaseScreen
	{
		GameObject go = Prefab(i_Name);
		Camera camera = Child(Child(go, "Camera"), "Camera").AddComponent<Camera>();
		camera.cullingMask = 1 << LayerMask.NameToLayer("Hud");
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A button under the script's object that calls its method when tapped.
	/// </summary>
	internal static void Button<T>(T i_Script, string i_Name, string i_Method) where T : MonoBehaviour
	{
		UIButton button = Child(i_Script.gameObject, i_Name).AddComponent<UIButton>();
		UIManager.AddAction<T>(button, i_Script.gameObject, i_Method, POINTER_INFO.INPUT_EVENT.TAP, null);
	}

	/// <summary>
	/// Built inactive, so that only its clones wake (a scene object wakes once its Inspector values are set).
	/// </summary>
	internal static GameObject Prefab(string i_Name)
	{
		GameObject go = new GameObject(i_Name);
		go.SetActive(false);
		return go;
	}

	internal static GameObject Child(GameObject i_Parent, string i_Name)
	{
		GameObject go = new GameObject(i_Name);
		go.transform.parent = i_Parent.transform;
		return go;
	}
}
