// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>The quality level and frame queue length, as last set.</summary>
	public static class QualitySettings
	{
		internal static int s_Level;

		public static void SetQualityLevel(int index)
		{
			s_Level = index;
		}

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static int maxQueuedFrames { get; set; }
	}
}
