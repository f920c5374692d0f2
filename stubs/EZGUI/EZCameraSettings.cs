// Stand-in for the EZ GUI camera settings, written from the game's callers: a UI camera and the layers
// whose controls it takes input for.
using System;
using UnityEngine;

[Serializable]
public class EZCameraSettings
{
	public Camera camera;
	public LayerMask mask;
}
