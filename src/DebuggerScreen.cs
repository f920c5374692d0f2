/*
 * Loads the ApplicationLauncher scene on the first began touch, and sets
 * SingleManagerValidator.m_IgnoreLevelWasLoaded when destroyed.
 */
using UnityEngine;

public class DebuggerScreen : MonoBehaviour
{
	protected bool m_Loaded = false;

	void Update()
	{
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				if (m_Loaded == false)
				{
					Application.LoadLevel("ApplicationLauncher");
					m_Loaded = true;
				}
			}
		}
	}

	void OnDestroy()
	{
		SingleManagerValidator.m_IgnoreLevelWasLoaded = true;
	}
}
