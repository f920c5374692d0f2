// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>One lightmap slot: its far and near textures.</summary>
	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
	}

	/// <summary>Baked light probes of a scene (no data here).</summary>
	public sealed class LightProbes : Object
	{
	}

	/// <summary>The scene's lightmap slots and light probes, as last set.</summary>
	public static class LightmapSettings
	{
		static LightmapData[] s_Lightmaps = new LightmapData[0];

		/// <summary>A copy of the slots; assigning copies them in.</summary>
		public static LightmapData[] lightmaps
		{
			get { return (LightmapData[])s_Lightmaps.Clone(); }
			set { s_Lightmaps = value == null ? new LightmapData[0] : (LightmapData[])value.Clone(); }
		}

		public static LightProbes lightProbes { get; set; }
	}
}
