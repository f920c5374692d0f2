using UnityEngine;

/// <summary>
/// Base of the game's manager singletons (ComboManager, LightmapsManager, LocalizationManager); each
/// sets its own Instance in Awake and calls these bases.
/// </summary>
public class BaseManager : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	protected virtual void OnDestroy()
	{
	}
}
