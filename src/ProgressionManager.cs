using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels in play order, by scene name. Goto loads one through ApplicationManager.
/// </summary>
public class ProgressionManager : MonoBehaviour
{
	private static ProgressionManager s_Instance;

	public List<string> m_LevelProgression = new List<string>();

	public static ProgressionManager Instance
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

	/// <summary>
	/// The index is 0-based.
	/// </summary>
	public void Goto(int i_LevelIndex)
	{
		ApplicationManager.Instance.LoadLevel(m_LevelProgression[i_LevelIndex]);
	}
}
