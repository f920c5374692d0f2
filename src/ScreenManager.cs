using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the screens next to the shown ones loaded. Each screen is counted per registration: the first
/// one loads it through Data.Load, and the last unregistration lets it go.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	private static ScreenManager s_Instance;

	private Dictionary<ApplicationConfig.SCREEN, int> m_Requests = new Dictionary<ApplicationConfig.SCREEN, int>();
	private Dictionary<ApplicationConfig.SCREEN, Object> m_LoadedScreens = new Dictionary<ApplicationConfig.SCREEN, Object>();

	public static ScreenManager Instance
	{
		get { return s_Instance; }
	}

	private void Awake()
	{
		if (s_Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_Instance = this;
	}

	private void OnDestroy()
	{
		if (s_Instance == this)
			s_Instance = null;
	}

	public void RegisterScreensToLoad(List<ApplicationConfig.SCREEN> i_Screens)
	{
		foreach (ApplicationConfig.SCREEN screen in i_Screens)
		{
			int requests;
			m_Requests.TryGetValue(screen, out requests);
			m_Requests[screen] = requests + 1;

			if (requests == 0)
				Data.Load("Screens", screen.ToString(), typeof(GameObject), delegate(string i_Token, Object i_Screen) { m_LoadedScreens[screen] = i_Screen; });
		}
	}

	public void UnregisterScreensToLoad(List<ApplicationConfig.SCREEN> i_Screens)
	{
		foreach (ApplicationConfig.SCREEN screen in i_Screens)
		{
			int requests;
			if (!m_Requests.TryGetValue(screen, out requests))
				continue;

			if (requests <= 1)
			{
				m_Requests.Remove(screen);
				m_LoadedScreens.Remove(screen);
			}
			else
			{
				m_Requests[screen] = requests - 1;
			}
		}
	}
}
