// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>No physics here: a body is only its kinematic flag.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}
}
