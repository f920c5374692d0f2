// Part of the stand-in for the Unity engine, written from the game's callers.

namespace UnityEngine
{
	/// <summary>RGBA colour in bytes (the game only copies arrays of them).</summary>
	public struct Color32
	{
	}
}
