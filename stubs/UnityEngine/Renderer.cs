// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>
	/// Keeps what is set on it (materials, lightmap slot, enabled); draws nothing. material and materials give
	/// the renderer's own copies, made on first access from the shared ones.
	/// </summary>
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_SharedMaterials = new Material[0];
		bool m_OwnMaterials;

		public int lightmapIndex = -1;
		public Vector4 lightmapTilingOffset = new Vector4(1f, 1f, 0f, 0f);
		public Transform lightProbeAnchor;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		internal override bool IsEnabled
		{
			get { return m_Enabled; }
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
			set { m_SharedMaterials = new Material[] { value }; m_OwnMaterials = false; }
		}

		public Material material
		{
			get { return materials.Length > 0 ? m_SharedMaterials[0] : null; }
			set { sharedMaterial = value; m_OwnMaterials = true; }
		}

		public Material[] materials
		{
			get
			{
				if (!m_OwnMaterials)
				{
					for (int i = 0; i < m_SharedMaterials.Length; i++)
					{
						if (m_SharedMaterials[i] != null)
						{
							m_SharedMaterials[i] = new Material(m_SharedMaterials[i]);
							m_SharedMaterials[i].name += " (Instance)";
						}
					}
					m_OwnMaterials = true;
				}
				return (Material[])m_SharedMaterials.Clone();
			}
		}

		/// <summary>Nothing is drawn here.</summary>
		public void Render(int material)
		{
		}

		internal override void OnCloned()
		{
			m_OwnMaterials = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class TrailRenderer : Renderer
	{
		public float startWidth;
		public float endWidth;
	}
}
