/*
 * Drives the launcher scene through whole frames and checks what the player sees: the first
 * screen, moves between screens, level loads, popups, tutorials, the scroll-list dots and the
 * expansion-file screen. Each test begins from Started() or LauncherScene.Start(), then calls
 * Frames to let coroutines and transitions run before asserting on ApplicationManager, UIManager,
 * PopupManager and PoolManager. ApplicationManager and the other managers are reached through
 * static instances, so a later state shows what an earlier call did. Files written by the game go
 * under m_Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using SCREEN = ApplicationConfig.SCREEN;

/// <summary>The start, screens, popups and tutorials, in the launcher's scene.</summary>
public class ScreenTests : WorldTests
{
	/// <summary>
	/// HelpConfigSavedUnderResourcesLoadsBack points EngineHost.DataPath at this test's save
	/// folder. It is static, so it is cleared here, or later tests would load resources from that
	/// folder.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		EngineHost.DataPath = null;
	}

	/// <summary>
	/// Returns the first object that FindObjectsOfType gives for T, or null if none is alive, so a
	/// test can check whether a screen or popup is up.
	/// </summary>
	static new T Shown<T>() where T : Object
	{
		Object[] shown = Object.FindObjectsOfType(typeof(T));
		return shown.Length > 0 ? (T)shown[0] : null;
	}

	[Fact]
	public void StartShowsTheFirstScreenAfterTheTransitionAndUnlocksInput()
	{
		// After three frames the transition is still running: the screen and input are locked and
		// the level selector is not built yet.
		LauncherScene.Start();
		Frames(3);
		Assert.True(ApplicationManager.Instance.IsLockScreen);
		Assert.True(UIManager.instance.IsInputLocked());
		Assert.Null(Shown<LevelSelectorScreen>());

		Frames(30);
		Assert.Equal("UIMainScreen", Application.loadedLevelName);
		Assert.Equal(SCREEN.LevelSelectorScreen, ApplicationManager.Instance.CurrentScreen);
		Assert.NotNull(Shown<LevelSelectorScreen>());
		Assert.False(ApplicationManager.Instance.IsLockScreen);
		Assert.False(UIManager.instance.IsInputLocked());

		// The first scene loaded again: its manager is a duplicate that goes away at once.
		ApplicationManager app = ApplicationManager.Instance;
		Application.LoadLevel(LauncherScene.FirstScene);
		Frames(30);
		Assert.Same(app, ApplicationManager.Instance);
		Assert.Equal(LauncherScene.FirstScene, Application.loadedLevelName);
	}

	/// <summary>
	/// Loading a screen pushes the current one onto m_ScreenPath, and LoadPreviousScreen pops it.
	/// Static screens are counted: loading one twice hands back the same instance, and it is
	/// destroyed only when it is hidden as many times as it was loaded.
	/// </summary>
	[Fact]
	public void ScreensGoBackAlongThePathAndStaticScreensAreCounted()
	{
		ApplicationManager app = Started();
		app.LoadScreen(SCREEN.MainMenuScreen);
		Frames(30);
		Assert.Equal(SCREEN.MainMenuScreen, app.CurrentScreen);
		Assert.Null(Shown<LevelSelectorScreen>());
		Assert.Equal(new List<SCREEN> { SCREEN.LevelSelectorScreen }, app.m_ScreenPath);

		app.LoadPreviousScreen();
		Frames(30);
		Assert.Equal(SCREEN.LevelSelectorScreen, app.CurrentScreen);
		Assert.Empty(app.m_ScreenPath);

		BaseScreen first = null, second = null;
		app.LoadStaticScreen(SCREEN.MainMenuScreen, s => first = s);
		app.LoadStaticScreen(SCREEN.MainMenuScreen, s => second = s);
		Assert.NotNull(first);
		Assert.Same(first, second);
		app.HideStaticScreen(SCREEN.MainMenuScreen);
		Frames(1);
		// Assert.True with != is used rather than Assert.NotNull because Unity's overloaded
		// equality makes a destroyed object compare equal to null, while its C# reference stays
		// non-null.
		Assert.True(first != null);
		app.HideStaticScreen(SCREEN.MainMenuScreen);
		Frames(1);
		Assert.True(first == null);
		Assert.Null(app.GetStaticScreen(SCREEN.MainMenuScreen));
	}

	[Fact]
	public void LevelsLoadWithAndWithoutTheLoadingScreenAndClearThePool()
	{
		ApplicationManager app = Started();
		app.LoadLevel("Level2");
		bool loadingShown = false;
		// The loading screen shows only while the load runs, so every frame is polled until Level2
		// is loaded, for at most 60 frames.
		for (int i = 0; i < 60 && Application.loadedLevelName != "Level2"; i++)
		{
			Frames(1);
			loadingShown |= Shown<LoadingScreen>() != null;
		}
		Assert.True(loadingShown);
		Frames(30);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.False(app.IsLockScreen);
		Assert.False(UIManager.instance.IsInputLocked());
		// The loading screen had the LoaderManager preload the game's prefabs, melee enemies included.
		Assert.NotNull(PoolManager.Instance.GetObjectForType("MeleeEnemy", true));

		// The prefab is registered under FX/Spark and given a static pool of one. The first Get
		// takes that instance and the second returns null.
		GameObject fx = new GameObject("Spark");
		fx.SetActive(false);
		EngineHost.RegisterAsset("FX/Spark", fx);
		PoolManager.Instance.AddPrefabToStaticPool("FX", "Spark", null, 1);
		GameObject spark = PoolManager.Instance.GetObjectForType("Spark", true);
		Assert.Null(PoolManager.Instance.GetObjectForType("Spark", true));

		// With false the level loads without the loading screen, one frame later. The spark that
		// was handed out is destroyed with the old scene and the pool has a new one, but the
		// screen stays locked for several more frames.
		app.LoadLevel("Level1", false);
		Frames(1);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.True(spark == null);
		Assert.NotNull(PoolManager.Instance.GetObjectForType("Spark", true));
		Assert.True(app.IsLockScreen);
		Frames(30);
		Assert.False(app.IsLockScreen);
	}

	[Fact]
	public void LightProbesLoadOnTheFirstShowAndClearOnTheLastHide()
	{
		// Light probes are counted like static screens. The first show loads the registered asset,
		// a second show keeps it, and only the hide that matches the first show clears
		// LightmapSettings.lightProbes.
		ApplicationManager app = Started();
		EngineHost.RegisterAsset("LightProbes/LightProbe", new LightProbes());
		app.LightProbesShow();
		LightProbes probes = LightmapSettings.lightProbes;
		Assert.NotNull(probes);
		app.LightProbesShow();
		app.LightProbesHide();
		Assert.Same(probes, LightmapSettings.lightProbes);
		app.LightProbesHide();
		Assert.Null(LightmapSettings.lightProbes);
	}

	[Fact]
	public void LevelSelectorListsTheLevelsAndItsButtonsLoadThem()
	{
		ApplicationManager app = Started();
		LevelSelectorScreen screen = Shown<LevelSelectorScreen>();
		// Three levels are listed, and the second item's button label is "Level 2".
		Assert.Equal(3, screen.m_ScrollList.items.Count);
		Assert.Equal("Level 2", screen.m_ScrollList.items[1].GetComponent<UIListButton>().Text);

		Assert.True(UIManager.instance.Press(Control("Level 2")));
		Assert.False(UIManager.instance.Press(Control("Level 3")));
		Frames(60);
		Assert.Equal("Level2", Application.loadedLevelName);

		// The level selector is opened again from Level2, and its back button leads to the main
		// menu.
		app.LoadScreen(SCREEN.LevelSelectorScreen);
		Frames(30);
		UIManager.instance.Press(Control("ButtonBack"));
		Frames(30);
		Assert.Equal(SCREEN.MainMenuScreen, app.CurrentScreen);
	}

	[Fact]
	public void QuitPopupSavesAndQuitsOrClosesAndShopAndLoadingPopupsClose()
	{
		Started();
		PopupManager popups = PopupManager.Instance;
		popups.ShowPopup(ApplicationConfig.POPUP.QuitPopup);
		Frames(2);
		Assert.Single(popups.m_ListPopup);
		// ButtonNo closes the quit popup without asking the host to quit.
		UIManager.instance.Press(Control("ButtonNo"));
		Frames(2);
		Assert.Empty(popups.m_ListPopup);
		Assert.False(EngineHost.QuitRequested);

		popups.ShowPopup(ApplicationConfig.POPUP.QuitPopup);
		Frames(2);
		// ButtonYes saves the profile before quitting, and both save files are in the save folder
		// as soon as the press returns.
		UIManager.instance.Press(Control("ButtonYes"));
		Assert.True(EngineHost.QuitRequested);
		Assert.True(File.Exists(Path.Combine(m_Save, "GlobalFile.bytes")));
		Assert.True(File.Exists(Path.Combine(m_Save, "Inventory.bytes")));

		// Each popup is built bare and given two frames to set itself up. It is then sent its
		// close message by name, and one frame later it is destroyed.
		foreach (Type type in new[] { typeof(ShopCancelPopup), typeof(ShopFailPopup), typeof(ShopSuccessPopup), typeof(LoadingPopup) })
		{
			GameObject popup = new GameObject(type.Name);
			popup.AddComponent(type);
			Frames(2);
			popup.SendMessage(type == typeof(LoadingPopup) ? "ClosePopup" : "ButtonCancelOnTap");
			Frames(1);
			Assert.True(popup == null, type.Name);
		}
	}

	[Fact]
	public void TutorialsShowOnceAndTheirProgressIsSavedWithTheProfile()
	{
		Started();
		// ShowTuto returns true only the first time a help type is asked for, and that call opens
		// the tutorial popup.
		Assert.True(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Meelee));
		Assert.False(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Meelee));
		Assert.Equal("MeeleeTutorialPopup(Clone)", PopupManager.Instance.m_ListPopup[0].name);
		ProfileManager.Instance.SaveAllFiles();

		// The host is reset and the game started again from the saved profile. Meelee stays seen,
		// while Bomb was never shown and still opens.
		EngineHost.Reset();
		Started();
		Assert.False(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Meelee));
		Assert.True(HelpManager.Instance.ShowTuto(HelpManager.HelpType.Bomb));
	}

	[Fact]
	public void HelpConfigSavedUnderResourcesLoadsBack()
	{
		// With DataPath at the save folder, LoadHelpConfig reads the help.bytes file written below
		// under Resources/Design.
		EngineHost.DataPath = m_Save;
		Directory.CreateDirectory(Path.Combine(m_Save, "Resources/Design"));
		HelpManager.HelpGlobalData config = new HelpManager.HelpGlobalData();
		config.m_HelpCategory.Add("Menus", new List<string> { "Shop" });
		config.m_HelpType.Add("Shop", new List<HelpManager.HelpGlobalData.HelpData> { new HelpManager.HelpGlobalData.HelpData("tex", "", "Title", "Info", "", "OK", true) });
		HelpManager.HelpGlobalData.SaveHelpConfig(Path.Combine(m_Save, "Resources/Design/help.bytes"), config);

		HelpManager.HelpGlobalData loaded = HelpManager.HelpGlobalData.LoadHelpConfig();
		Assert.Equal(new List<string> { "Shop" }, loaded.GetHelpDataListTypeByCategory("Menus"));
		Assert.Equal("Title", loaded.GetHelpDataSingle("Shop").m_Title);
		// The true passed last to the HelpData constructor comes back as m_Localized.
		Assert.True(loaded.GetHelpDataSingle("Shop").m_Localized);
	}

	[Fact]
	public void ScrollListDotsLightTheScrollPositionOrTheSnappedItem()
	{
		UIScrollListWithDots list = new GameObject("List").AddComponent<UIScrollListWithDots>();
		PackedSprite[] dots = new PackedSprite[3];
		for (int i = 0; i < 3; i++)
		{
			list.AddItem(new GameObject("Item" + i));
			dots[i] = new GameObject("Dot" + i).AddComponent<PackedSprite>();
			list.AddDot(dots[i]);
		}
		// With three dots, a scroll position of 0.5 lights only the middle dot (CurrentAnim 1) and
		// leaves the others at 0.
		list.ScrollPosition = 0.5f;
		Frames(1);
		Assert.Equal(new[] { 0, 1, 0 }, Array.ConvertAll(dots, d => d.CurrentAnim));

		list.ScrollToItem(2, 0f);
		Frames(1);
		Assert.Equal(new[] { 0, 0, 1 }, Array.ConvertAll(dots, d => d.CurrentAnim));

		// With m_Work_With_Snap_Item set, a position of 0.7 still lights only the middle dot.
		list.m_Work_With_Snap_Item = true;
		list.ScrollPosition = 0.7f;
		Frames(1);
		Assert.Equal(new[] { 0, 1, 0 }, Array.ConvertAll(dots, d => d.CurrentAnim));
	}

	[Fact]
	public void ObbScreenOpensTheLauncherAndTheBackKeyAndCamerasWaitForPopups()
	{
		int launched = 0;
		// The registered scene counts how many times the launcher is opened.
		EngineHost.RegisterScene(LauncherScene.FirstScene, () => launched++);
		new GameObject("OBB").AddComponent<OBBDownloadScreen>();
		Frames(30);
		// The expansion file is fetched, and the launcher opens once it is there.
		Assert.Equal(0, launched);
		Assert.Contains("GooglePlayDownloader: no store, no expansion file is fetched", m_Log);
		// An empty main.1.obb in the save folder is enough for the screen to open the launcher,
		// and it does so exactly once.
		File.WriteAllBytes(Path.Combine(m_Save, "main.1.obb"), new byte[0]);
		Frames(30);
		Assert.Equal(LauncherScene.FirstScene, Application.loadedLevelName);
		Assert.Equal(1, launched);

		EngineHost.Reset();
		ApplicationManager app = Started();
		LevelSelectorScreen screen = Shown<LevelSelectorScreen>();
		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.QuitPopup);
		// Escape is pressed while the quit popup is open, and the current screen does not change.
		EngineHost.SetKeyDown(KeyCode.Escape);
		Frames(30);
		Assert.Equal(SCREEN.LevelSelectorScreen, app.CurrentScreen);
		// Unlocked behind a popup, the screen's camera entry is replaced in place, not added again.
		screen.UnlockScreen();
		// UIManager still holds one camera entry for the screen.
		Assert.Single(UIManager.instance.m_ListCameraSettings);
		UIManager.instance.Press(Control("ButtonNo"));
		Frames(2);
		// The back key does what the level selector's back button does.
		EngineHost.SetKeyDown(KeyCode.Escape);
		Frames(30);
		Assert.Equal(SCREEN.MainMenuScreen, app.CurrentScreen);
	}
}
