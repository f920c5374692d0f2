using UnityEngine;
using System.Collections;

/// <summary>
/// Test helper that applies the scene's ambiances one after another every m_LoopTimer seconds.
/// </summary>
public class TryMe : MonoBehaviour
{

	private int[] m_AmbianceList;
	public float m_LoopTimer = 2f;

	// Use this for initialization
	void Start()
	{
		StartCoroutine("AutomaticSwitch");
	}

	IEnumerator AutomaticSwitch()
	{
		// Initialization.
		yield return new WaitForSeconds(m_LoopTimer);
		m_AmbianceList = LightmapsManager.Instance.GetSceneAmbiances(Application.loadedLevelName);
		int l_AmbianceIndex = 0;

		if (m_AmbianceList == null) { yield break; }

		while (true)
		{
			yield return new WaitForSeconds(m_LoopTimer);

			// Restart the loop if need.
			if (l_AmbianceIndex > m_AmbianceList.Length - 1)
			{
				l_AmbianceIndex = 0;
			}

			// The scene's saved ambiances are applied in turn.
			ApplicationConfig.LIGHTMAP_AMBIANCE l_Ambiance = (ApplicationConfig.LIGHTMAP_AMBIANCE)m_AmbianceList[l_AmbianceIndex];
			LightmapsManager.Instance.LoadLightMap(l_Ambiance);

			// Loop.
			l_AmbianceIndex++;
		}
	}
}
