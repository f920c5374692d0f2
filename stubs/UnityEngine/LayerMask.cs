// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>A bit mask of layers. The layers are fixed: Default 0, then the game's Hud, Hud_Shadow, NoCamera, Range.</summary>
	public struct LayerMask
	{
		static readonly string[] s_Layers = { "Default", null, null, null, null, null, null, null, "Hud", "Hud_Shadow", "NoCamera", "Range" };

		int m_Mask;

		/// <summary>The layer index of that name, -1 when there is none.</summary>
		public static int NameToLayer(string layerName)
		{
			return layerName == null ? -1 : System.Array.IndexOf(s_Layers, layerName);
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
