using UnityEngine;

/// <summary>
/// The screen shown while a level or a screen is prepared. It starts the LoaderManager's preload of the
/// state it leads to (the game when ApplicationManager is going to a level, else the menu) and, once the
/// progression reaches 1 (at once when there is no LoaderManager), calls its callback once.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	private Callback m_EndingCallback;

	public void SetEndindCallback(Callback i_Callback)
	{
		m_EndingCallback = i_Callback;
	}

	private void Start()
	{
		if (LoaderManager.Instance != null)
			LoaderManager.Instance.Launch(ApplicationManager.Instance.GoingToLevel ? ApplicationConfig.GAMESTATE.Game : ApplicationConfig.GAMESTATE.Menu);
	}

	private void Update()
	{
		if (m_EndingCallback == null)
			return;

		if (LoaderManager.Instance != null && LoaderManager.Instance.GetProgression() < 1f)
			return;

		Callback ending = m_EndingCallback;
		m_EndingCallback = null;
		ending();
	}
}
