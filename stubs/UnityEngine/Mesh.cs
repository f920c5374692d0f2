// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>Mesh data as arrays; the getters return copies, as Unity does.</summary>
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Color[] m_Colors = new Color[0];
		Color32[] m_Colors32 = new Color32[0];
		Vector2[] m_Uv = new Vector2[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = (Vector3[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = (Color[])value.Clone(); }
		}

		public Color32[] colors32
		{
			get { return (Color32[])m_Colors32.Clone(); }
			set { m_Colors32 = (Color32[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = (Vector2[])value.Clone(); }
		}
	}
}
