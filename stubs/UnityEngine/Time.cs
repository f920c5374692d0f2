// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>Frame time, advanced by the engine host only (never the wall clock), so runs are repeatable.</summary>
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		/// <summary>Not scaled by timeScale.</summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1.0f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}
}
