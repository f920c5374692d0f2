// Part of the stand-in for the Unity engine, written from the game's callers.

namespace UnityEngine
{
	/// <summary>An axis-aligned rectangle: position of its minimum corner and size.</summary>
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;
	}
}
