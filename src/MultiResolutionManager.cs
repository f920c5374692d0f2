/*
 * Holds descriptions of texture atlases and acts as a scene-wide singleton for resolution-specific
 * texture lookups. AtlasInfo describes one atlas with a width and height per format plus its
 * texture list, and AtlasTextureInfo holds one texture's path, GUID and two sets of four
 * coordinates. The instance registers itself in Start rather than Awake, so Instance stays null
 * until the first Start has run.
 */
using UnityEngine;
using System;

// Atlas manager
public class MultiResolutionManager : MonoBehaviour
{
	// Internal class
	private class AtlasTextureInfo
	{
		public string m_Path;
		public string m_GUID;
		public Vector2[] m_CoordinatesBL;
		public Vector2[] m_CoordinatesTR;	
		
		public AtlasTextureInfo()
		{
			m_Path = String.Empty;
			m_GUID = String.Empty;
			m_CoordinatesBL = new Vector2[4];
			m_CoordinatesTR = new Vector2[4];
		}
	}

	// Internal class
	private class AtlasInfo
	{
		public enum	FORMAT
		{
			SD,
			HD,
			TabHD,
			Original,

			COUNT
		}

		// Fields
		public string				m_Name;
		public string				m_Path;
		public string				m_GUID;
		public string				m_AssetName;
		public int					m_TextureCount;
		public AtlasTextureInfo[]	m_TextureList;
		public int[][]				m_Dimensions;
		
		// Constructor
		public AtlasInfo()
		{
			m_Name = String.Empty;
			m_Path = String.Empty;
			m_GUID = String.Empty;
			m_AssetName = String.Empty;

			// Allocates one two-element dimension array per format, four in all; COUNT only sizes
			// the outer array.
			m_Dimensions = new int[(int)AtlasInfo.FORMAT.COUNT][];
			m_Dimensions[0] = new int[2];
			m_Dimensions[1] = new int[2];
			m_Dimensions[2] = new int[2];
			m_Dimensions[3] = new int[2];

			m_TextureCount = 0;
			m_TextureList = null;
		}
	}

	// Singleton
	private static MultiResolutionManager mso_Instance;
	
	// Constants
	public string m_SDAssetBundleURL = string.Empty; 
	public string m_HDAssetBundleURL = string.Empty; 
	public string m_TabHDAssetBundleURL = string.Empty; 

	// Fields
	private int							m_AtlasCount;		// Number of atlases in this set
	private AtlasInfo[]					m_AtlasList;
	private string						m_ResolutionSubFolder;

	private AtlasInfo.FORMAT			mo_SelectedFormat = AtlasInfo.FORMAT.SD;

	// Properties
	public static MultiResolutionManager Instance
	{ 
		get { return mso_Instance; } 
	} 
	
	// Use this for initialization
	void Start ()
	{
        m_AtlasCount = 0;
        m_AtlasList = null;
		m_ResolutionSubFolder = String.Empty;
        mo_SelectedFormat = AtlasInfo.FORMAT.SD;

		// A later copy destroys its whole GameObject, and the field resets above it still run on
		// that copy first.
		if( mso_Instance != null )
		{
			DestroyObject(gameObject);
			return;
		}
        mso_Instance = this;
	}

    void OnDestroy ()
    {
		if ( mso_Instance == this )
        {
            mso_Instance = null;
        }
    }

	public Texture GetSpecificResolutionTexturePath(Texture ao_Texture, ref int ai_AtlasIndex)
	{
		ai_AtlasIndex = -1;
	
		return null;
	}

	public bool GetTextureUVs(int ai_AtlasIndex, string ao_TextureGUID, ref Vector2[] ao_UVs)
	{
		return false;
	}
	
	public bool ConvertTextureUVs(int ai_AtlasIndex, ref Vector2[] ao_UVs)
	{
		return false;
	}
}
