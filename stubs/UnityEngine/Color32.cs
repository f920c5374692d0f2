// Part of the stand-in for the Unity engine, written from the game's callers.

namespace UnityEngine
{
	/// <summary>RGBA colour in bytes (0..255).</summary>
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;
	}
}
