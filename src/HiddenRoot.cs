/*
 * Hides its own GameObject as soon as the component wakes up.
 */
using UnityEngine;

public class HiddenRoot : MonoBehaviour
{
	// Behaviour
	void Awake ()
	{
		gameObject.SetActive(false);
	}
}
