using UnityEngine;

/// <summary>
/// Each frame the sprite is turned to face along the camera-to-object direction.
/// </summary>
public class Billboard: MonoBehaviour {
	public bool invert = false;
	
	// Update is called once per frame
	void Update () {
		// Looks along the camera-to-object direction (against it when inverted); world up keeps the sprite upright.
		transform.LookAt(transform.position + ((invert) ? -1f : 1f) * (transform.position - Camera.main.transform.position), new Vector3(0f, 1f, 0f));
	
	}

}
