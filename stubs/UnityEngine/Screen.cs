// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>Screen size in pixels: 1280x720.</summary>
	public static class Screen
	{
		internal static int s_Width = 1280;
		internal static int s_Height = 720;

		public static int width
		{
			get { return s_Width; }
		}

		public static int height
		{
			get { return s_Height; }
		}

		public static int sleepTimeout { get; set; }
	}
}
