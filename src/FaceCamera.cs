/*
 * Each frame turns this object's forward axis toward the main camera.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
	void Update()
	{
		transform.LookAt(Camera.main.transform.position);
	}
}
