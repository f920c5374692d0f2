using UnityEngine;

/// <summary>
/// The screen shown while a level is prepared. Once the preloading it waits for is done (the
/// LoaderManager's progression reaches 1, when there is a LoaderManager) it calls its callback once.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	private Callback m_EndingCallback;

	public void SetEndindCallback(Callback i_Callback)
	{
		m_EndingCallback = i_Callback;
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
