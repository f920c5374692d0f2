// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>No physics here: a body is its object's position and a kinematic flag.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}
}
