using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Base of the tests that run the game's world: a fresh engine, a save folder of the test's own (deleted
/// afterwards), and the engine's log.
/// </summary>
public abstract class WorldTests : IDisposable
{
	protected readonly string m_Save = Path.Combine(Path.GetTempPath(), "world-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> m_Log = new List<string>();

	protected WorldTests()
	{
		EngineHost.Reset();
		EngineHost.SetSystemLanguage(SystemLanguage.English);
		EngineHost.PersistentDataPath = m_Save;
		EngineHost.Log = m_Log.Add;
	}

	public virtual void Dispose()
	{
		// Leaving a level destroys the player and the HUD, which unhooks them from the static events.
		Application.LoadLevel("UIMainScreen");
		Frames(1);
		EngineHost.Log = null;
		EngineHost.Reset();
		if (Directory.Exists(m_Save))
			Directory.Delete(m_Save, true);
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Step(LauncherScene.FrameTime);
	}

	protected static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 600 && !condition(); i++)
			Frames(1);
		Assert.True(condition());
	}

	/// <summary>
	/// The hero's current stats.
	/// </summary>
	protected static GlobalStat Hero
	{
		get { return CurrentUserManager.Instance.CurrentHero.CurrentStat; }
	}

	/// <summary>
	/// The launcher's first scene, once its first screen shows.
	/// </summary>
	protected static ApplicationManager Started()
	{
		LauncherScene.Start();
		Frames(30);
		return ApplicationManager.Instance;
	}

	/// <summary>
	/// The shown control with that object name or label.
	/// </summary>
	protected static UIButton Control(string label)
	{
		foreach (UIButton button in Shown<UIButton>())
			if (button.name == label || (button is UIListButton && ((UIListButton)button).Text == label))
				return button;
		return null;
	}

	/// <summary>
	/// The launcher's menu (started if need be), then presses the level's button (its label, e.g. "Level 1").
	/// </summary>
	protected static void PressLevel(string i_Level)
	{
		if (ApplicationManager.Instance == null)
			Started();
		Assert.True(UIManager.instance.Press(Control(i_Level)));
	}

	protected static T[] Shown<T>() where T : Object
	{
		return (T[])Object.FindObjectsOfType(typeof(T));
	}

	/// <summary>
	/// The running quantity of the mission item, as MissionManager last logged it (0 before any report).
	/// </summary>
	protected float Mission(MissionConfig.ITEM i_Item)
	{
		string line = m_Log.FindLast(l => l.StartsWith("[MissionManager] " + i_Item + " "));
		return line == null ? 0f : float.Parse(line.Substring(line.LastIndexOf(' ') + 1));
	}
}
