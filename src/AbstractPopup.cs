using UnityEngine;

/// <summary>
/// Base of the popups.
/// </summary>
public abstract class AbstractPopup : MonoBehaviour
{
	/// <summary>
	/// Puts the object and all its children on the layer.
	/// </summary>
	public static void SetLayerRecursively(GameObject i_Object, int i_Layer)
	{
		i_Object.SetLayerRecursively(i_Layer);
	}
}
