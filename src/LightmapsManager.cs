/*
 * Swaps the scene's baked lightmaps for a chosen ambiance and keeps a per-scene record of which
 * lightmap textures each ambiance uses. LoadLightMap loads textures from Resources into the
 * existing lightmap slots, using the scene, the ambiance and the slot index to find them. It then
 * asks each DynamicLightmapShaman to load its matching data. The record maps scene name to
 * ambiance number to an ordered list of near and far texture names. SaveCurrentConfig writes that
 * record as a Resources asset, and LoadConfig reads it back in Awake.
 */
using UnityEngine;
using System;
using System.IO;
using Fabric;
using System.Collections.Generic;
using BriteLix;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class LightmapsManager : BaseManager
{
	// Constants
	public static bool DebugMode = false;
	
	// Managers
	private static LightmapsManager m_Instance = null;
	
	// Fields
	public static bool m_BuildDynamicLightmap = true;
	/// <summary>
	/// A project-relative folder with a leading slash. LoadLightMap appends it to the project root
	/// to check the disk, so the part after "/Assets/Resources/" must match the Resources path it
	/// loads from.
	/// </summary>
	public static string m_TargetFolder = "/Assets/Resources/Lightmaps";
	public ApplicationConfig.LIGHTMAP_AMBIANCE m_Ambiance = ApplicationConfig.LIGHTMAP_AMBIANCE.Day;
	/// <summary>
	/// Built on the first save from the Resources folder, m_ConfigFileName and ".bytes", so the
	/// written file is the asset that Resources.Load(m_ConfigFileName) reads.
	/// </summary>
	static string m_ConfigPath = null;
	static string m_ConfigFileName = "LightmapSave";
	private GameObject[] m_ObjetsList = null;
	
	// Private fields
	private Dictionary<string, LightmapLevelConfig> m_LightmapSetting;
	
	// Properties
	public static LightmapsManager Instance
	{
		get { return m_Instance; }
	}
	
	/// <summary>
	/// Describes one lightmap slot: its index in LightmapSettings.lightmaps and its near and far
	/// texture names, stored under the keys "a", "b" and "c".
	/// </summary>
	[Serializable]
	public class LightmapSettingsConfig : ISerializable
	{
		public int m_Index;
		public string m_LightmapNear;
		public string m_LightmapFar;
		
		public LightmapSettingsConfig()
		{
			m_Index = -1;
			m_LightmapNear = string.Empty;
			m_LightmapFar = string.Empty;
		}
		
		public LightmapSettingsConfig(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new System.ArgumentNullException("info");
			m_Index = (int)info.GetValue("a", typeof(int)); 
			m_LightmapNear = (string)info.GetValue("b", typeof(string)); 
			m_LightmapFar = (string)info.GetValue("c", typeof(string)); 
			
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new System.ArgumentNullException("info");
			
			info.AddValue("a", m_Index);
			info.AddValue("b", m_LightmapNear);
			info.AddValue("c", m_LightmapFar);
		}
	}
	
	[Serializable]
	public class AmbianceConfig : ISerializable
	{		
		public List<LightmapSettingsConfig> m_LightmapsList;
		
		public AmbianceConfig()
		{
			m_LightmapsList = new List<LightmapSettingsConfig>();
		}
		
		public AmbianceConfig(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new System.ArgumentNullException("info");
			m_LightmapsList = SerializationExtention.DravatroDeserializeToList<LightmapSettingsConfig>((byte[])info.GetValue("a", typeof(byte[]))); 
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new System.ArgumentNullException("info");
			
			info.AddValue("a", m_LightmapsList.DravatroSerialize<LightmapSettingsConfig>());
		}
	}
	
	/// <summary>
	/// Holds every ambiance saved for one scene, keyed by the integer value of the ambiance enum.
	/// </summary>
	[Serializable]
	public class LightmapLevelConfig : ISerializable
	{
		public Dictionary<int, AmbianceConfig> m_AmbianceList;
		
		public LightmapLevelConfig()
		{
			m_AmbianceList = new Dictionary<int, AmbianceConfig>();
		}
		
		public LightmapLevelConfig(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new System.ArgumentNullException("info");
			m_AmbianceList = SerializationExtention.DravatroDeserializeToDictionary<int, AmbianceConfig>((byte[])info.GetValue("a", typeof(byte[]))); 
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new System.ArgumentNullException("info");
			
			info.AddValue("a", m_AmbianceList.DravatroSerialize<int, AmbianceConfig>());
		}
	}
	
	/// <summary>
	/// Only the first instance becomes the singleton. Every instance gets an empty dictionary, and
	/// LoadConfig then replaces the singleton's dictionary only when the asset deserializes.
	/// </summary>
	protected override void Awake()
	{
		if(m_Instance == null)
		{
			m_Instance = this;
		}

		m_LightmapSetting = new Dictionary<string, LightmapLevelConfig>();
		LoadConfig();
	}
	
	void Start()
	{
		
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_Instance == this)
			m_Instance = null;
	}
	
	void Update()
	{
		if (DebugMode && Camera.main)
			Camera.main.transform.Translate(Vector3.back * 0.001f);
	}

	public void LoadLightMap(ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		string level = Application.loadedLevelName;
		// For level "Forest", ambiance Day and data path "/Game/Assets", the disk check uses
		// "/Game/Assets/Resources/Lightmaps/Forest/Day". Textures load from
		// "Lightmaps/Forest/Day/LightmapFar-0" and onward, and nothing changes when the folder is
		// missing.
		string path = Path.Combine(m_TargetFolder + "/" + level, i_Ambiance.ToString());
		string fullPath = Application.dataPath.Split(new string[] {"/Assets"}, StringSplitOptions.None)[0] + path;
		string pathRessource = "Lightmaps/" + level + "/" + i_Ambiance;
		if(!Directory.Exists(fullPath))
			return;
		LightmapData[] lightmap = LightmapSettings.lightmaps;
		LightmapData newLightmap;
		// Only as many slots as the scene already has are replaced. A texture that Resources
		// cannot find leaves a null in its slot.
		for(int i = 0; i < lightmap.Length; i++)
		{
			newLightmap = new LightmapData();
			newLightmap.lightmapFar = Resources.Load(pathRessource + "/LightmapFar-" + i) as Texture2D;
			newLightmap.lightmapNear = Resources.Load(pathRessource + "/LightmapNear-" + i) as Texture2D;
			lightmap[i] = newLightmap;
		}
		LightmapSettings.lightmaps = lightmap;
		SetupObjects(i_Ambiance);
	}
	
	private static void ExtractSceneData(string i_SceneData)
	{
	}

	/// <summary>
	/// Returns true when every DynamicLightmapShaman found loads its data, and also when none is
	/// found. Inactive objects are skipped, because FindObjectsOfType does not return them.
	/// </summary>
	private bool SetupObjects(ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		m_ObjetsList = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		if(m_ObjetsList == null)
			return false;
		bool l_AllLoaded = true;
		foreach(GameObject obj in m_ObjetsList)
		{
			DynamicLightmapShaman script = obj.GetComponent<DynamicLightmapShaman>();
			if(script == null)
				continue;
			// A failure is kept for the result, and the later objects still load their data.
			if(!script.LoadLightmapData(Application.loadedLevelName, i_Ambiance))
				l_AllLoaded = false;
		}
		return l_AllLoaded;
	}
	
	/// <summary>
	/// Returns the saved ambiance numbers in dictionary order, or null when the scene has no entry.
	/// </summary>
	public int[] GetSceneAmbiances(string i_SceneName)
	{
		if(!m_LightmapSetting.ContainsKey(i_SceneName))
			return null;
		int[] ret = new int[m_LightmapSetting[i_SceneName].m_AmbianceList.Count];
		int i = 0;
		foreach(int value in m_LightmapSetting[i_SceneName].m_AmbianceList.Keys)
		{
			ret[i] = value;
			i++;
		}
		return ret;
	}
		
	/// <summary>
	/// Records the scene's current lightmaps as one ambiance of one scene and replaces any earlier
	/// record for that pair while other entries are kept. The existing record comes through
	/// Resources, and one that fails to deserialize is replaced by an empty record.
	/// </summary>
	public static void SaveCurrentConfig(string i_SceneName, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		if(string.IsNullOrEmpty(m_ConfigPath))
		{
			m_ConfigPath = Application.dataPath + "/Resources/" + m_ConfigFileName + ".bytes";
		}
		if(!File.Exists(m_ConfigPath))
		{
			File.Create(m_ConfigPath).Dispose();
		}
		
		Dictionary<string, LightmapLevelConfig> lightmapSetting;
		TextAsset text = Resources.Load(m_ConfigFileName) as TextAsset;
		if (text != null && text.bytes != null)
		{
			MemoryStream ms = new MemoryStream(text.bytes);
			BinaryFormatter bf = new BinaryFormatter();
			try
			{
		        lightmapSetting = ((byte[])bf.Deserialize(ms)).DravatroDeserializeToDictionary<string, LightmapLevelConfig>();
			}
			catch(SerializationException)
			{
				lightmapSetting = new Dictionary<string, LightmapLevelConfig>();
			}
		}
		else
		{
			lightmapSetting = new Dictionary<string, LightmapLevelConfig>();
		}
		
		if(!lightmapSetting.ContainsKey(i_SceneName))
		{
			lightmapSetting.Add(i_SceneName, new LightmapLevelConfig());
		}
		
		LightmapLevelConfig levelConfig = lightmapSetting[i_SceneName];
		// Removing the entry first lets Add replace it, since Add throws on an existing key.
		if(levelConfig.m_AmbianceList.ContainsKey((int)i_Ambiance))
		{
			levelConfig.m_AmbianceList.Remove((int)i_Ambiance);
		}
		
		AmbianceConfig ambianceConfig = new AmbianceConfig();
		ambianceConfig.m_LightmapsList = new List<LightmapSettingsConfig>();
		LightmapSettingsConfig indexLightmaps;
		int index = 0;
		
		LightmapData[] lightmaps = LightmapSettings.lightmaps;
		foreach(LightmapData lightmap in lightmaps)
		{
			indexLightmaps = new LightmapSettingsConfig();
			// Indices run 0, 1, 2… in array order, matching the "-i" suffixes that LoadLightMap
			// loads.
			indexLightmaps.m_Index = index++;
			indexLightmaps.m_LightmapNear = lightmap.lightmapNear != null ? lightmap.lightmapNear.name : string.Empty;
			indexLightmaps.m_LightmapFar = lightmap.lightmapFar.name;
			ambianceConfig.m_LightmapsList.Add(indexLightmaps);
		}
		
		levelConfig.m_AmbianceList.Add((int)i_Ambiance, ambianceConfig);
		
        using (FileStream fs = System.IO.File.Open(m_ConfigPath, FileMode.Create))
        {
            BinaryFormatter bf = new BinaryFormatter();
            try
            {
                bf.Serialize(fs, lightmapSetting.DravatroSerialize<string, LightmapLevelConfig>());
            }
            catch (SerializationException)
            {

            }
        }
	}
	
	/// <summary>
	/// Decodes the asset (a BinaryFormatter stream holding a byte array) into the singleton's
	/// dictionary. When the asset is missing or fails to deserialize, the dictionary is left as it
	/// was. The method needs m_Instance to be set.
	/// </summary>
	public static void LoadConfig()
	{
		TextAsset text = Resources.Load(m_ConfigFileName) as TextAsset;
		if (text != null && text.bytes != null)
		{
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream(text.bytes);
			try
			{
		        m_Instance.m_LightmapSetting = ((byte[])bf.Deserialize(ms)).DravatroDeserializeToDictionary<string, LightmapLevelConfig>();
			}
			catch(SerializationException)
			{

			}
			finally
			{
				ms.Close();
			}
		}
	}
}
