/*
 * Inspector-assigned data: one mesh and a set of textures.
 */
using UnityEngine;

public class InfoMesh : MonoBehaviour 
{
	public Mesh m_MeshObject;
	public Texture[] m_TextureObject;

}
