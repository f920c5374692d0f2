// Part of the stand-in for the Unity engine, written from the game's callers.

namespace UnityEngine
{
	/// <summary>An axis-aligned rectangle (the game only declares one).</summary>
	public struct Rect
	{
	}
}
