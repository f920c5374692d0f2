using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the first scene, runs the frames and reads stand-in input from standard input, one
/// command a line, printing the engine's log and what the player would see.
/// </summary>
public static class Program
{
	private const string Help = "commands: tap X Y | swipe X1 Y1 X2 Y2 | press NAME | back | frames N | quit";
	private static string s_Shown = string.Empty;

	public static int Main(string[] i_Args)
	{
		EngineHost.Log = Console.WriteLine;
		Console.WriteLine(Help);
		LauncherScene.Start();
		Settle();

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine("> " + string.Join(" ", words));
			try
			{
				Run(words);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine(Help);
			}
			Settle();
		}
		if (EngineHost.QuitRequested)
			Console.WriteLine("the game quit");
		return 0;
	}

	private static void Run(string[] i_Words)
	{
		switch (i_Words[0])
		{
			case "tap":
				Vector3 point = Point(i_Words, 1);
				EngineHost.SetMouse(point, true);
				Step();
				EngineHost.SetMouse(point, false);
				break;
			case "swipe":
				Vector3 from = Point(i_Words, 1);
				Vector3 to = Point(i_Words, 3);
				for (int i = 0; i <= 5; i++)
				{
					EngineHost.SetMouse(Vector3.Lerp(from, to, i / 5f), true);
					Step();
				}
				EngineHost.SetMouse(to, false);
				break;
			case "press":
				Press(string.Join(" ", i_Words, 1, i_Words.Length - 1));
				break;
			case "back":
				EngineHost.SetKeyDown(KeyCode.Escape);
				break;
			case "frames":
				for (int i = int.Parse(i_Words[1], CultureInfo.InvariantCulture); i > 1; i--)
					Step();
				break;
			case "quit":
				PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.QuitPopup);
				Step();
				Press("ButtonYes");
				break;
			default:
				Console.WriteLine(Help);
				break;
		}
	}

	private static Vector3 Point(string[] i_Words, int i_Index)
	{
		return new Vector3(float.Parse(i_Words[i_Index], CultureInfo.InvariantCulture), float.Parse(i_Words[i_Index + 1], CultureInfo.InvariantCulture), 0f);
	}

	/// <summary>
	/// Presses the shown control with that object name or label.
	/// </summary>
	private static void Press(string i_Name)
	{
		foreach (UIButton control in Controls())
		{
			if (Label(control) != i_Name)
				continue;
			if (!UIManager.instance.Press(control))
				Console.WriteLine("input is locked");
			return;
		}
		Console.WriteLine("no control \"" + i_Name + "\" is shown");
	}

	/// <summary>
	/// The shown objects holding a script of the type, by name (by label for the controls).
	/// </summary>
	private static string Names(params Type[] i_Types)
	{
		List<string> names = new List<string>();
		foreach (Type type in i_Types)
			foreach (Component script in UnityEngine.Object.FindObjectsOfType(type))
				names.Add(script is UIButton ? Label((UIButton)script) : script.name);
		return "[" + string.Join(", ", names) + "]";
	}

	/// <summary>
	/// The popups PopupManager has open, by name.
	/// </summary>
	private static string Popups()
	{
		List<string> names = new List<string>();
		foreach (GameObject popup in PopupManager.Instance.m_ListPopup)
			if (popup != null)
				names.Add(popup.name);
		return "[" + string.Join(", ", names) + "]";
	}

	private static UIButton[] Controls()
	{
		return (UIButton[])UnityEngine.Object.FindObjectsOfType(typeof(UIButton));
	}

	private static string Label(UIButton i_Control)
	{
		UIListButton listButton = i_Control as UIListButton;
		return listButton != null && !string.IsNullOrEmpty(listButton.Text) ? listButton.Text : i_Control.name;
	}

	private static void Step()
	{
		EngineHost.Step(LauncherScene.FrameTime);
	}

	/// <summary>
	/// Runs a frame, then more while a screen change goes on (the input is locked, or the loading screen waits for the
	/// preload; at most ten seconds), and tells what is shown when it changed.
	/// </summary>
	private static void Settle()
	{
		Step();
		for (int i = 0; i < 300 && UIManager.instance != null && (UIManager.instance.IsInputLocked() || ApplicationManager.Instance.IsLockScreen
			|| UnityEngine.Object.FindObjectsOfType(typeof(LoadingScreen)).Length > 0); i++)
			Step();
		if (EngineHost.QuitRequested || ApplicationManager.Instance == null)
			return;

		string shown = "scene " + Application.loadedLevelName
			+ ", screens " + Names(typeof(BaseScreen), typeof(LoadingScreen))
			+ ", popups " + Popups()
			+ ", controls " + Names(typeof(UIButton))
			+ ", coins " + CurrentUserManager.Instance.CurrentCoins
			+ LevelScene.Shown();
		if (shown != s_Shown)
			Console.WriteLine("shown: " + shown);
		s_Shown = shown;
	}
}
