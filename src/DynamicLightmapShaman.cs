/*
 * Keeps per-renderer lightmap assignments keyed by scene name and ambiance number, and applies the
 * matching one to this object's Renderer. At Start the nested dictionary is rebuilt from the
 * m_SerializedData text, or left empty, and then the entry for the loaded scene and the current
 * ambiance from LightmapsManager is applied. SerializeData and UnserializeData convert between the
 * dictionary and a text form of scene blocks ending in ';', each a scene name, '?', and
 * '_'-separated packets of ambiance:index:vector. StoreLightmapData fills the dictionary that
 * LoadLightmapData reads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class DynamicLightmapShaman : MonoBehaviour
{
	/// <summary>
	/// One stored assignment: the renderer's lightmap index and its tiling/offset vector. The
	/// parameterless constructor gives index 0 and Vector4.one, which UnserializeData then
	/// overwrites.
	/// </summary>
	[Serializable]
	public class PersonalLightmapData
	{
		public int m_Index;
		public Vector4 m_Settings;

		public PersonalLightmapData()
		{
			m_Index = 0;
			m_Settings = Vector4.one;
		}

		public PersonalLightmapData(int i_Index, Vector4 i_Settings)
		{
			m_Index = i_Index;
			m_Settings = i_Settings;
		}

	}

	public string m_SerializedData;

	/// <summary>
	/// Outer key is the scene name, inner key is the ambiance cast to int. It is null only when
	/// UnserializeData rejected a packet, and then loading and storing do nothing.
	/// </summary>
	private Dictionary<string, Dictionary<int, PersonalLightmapData>> m_PersonalStoredData;


	private void Awake()
	{
	}

	/// <summary>
	/// The dictionary must be built before the load call below, and LightmapsManager.Instance has
	/// to be set by the time this runs.
	/// </summary>
	private void Start()
	{
		// We check for data, if no data, we create from scratch.
		if (!string.IsNullOrEmpty(m_SerializedData))
		{
			m_PersonalStoredData = UnserializeData(m_SerializedData);
		}
		else
		{
			m_PersonalStoredData = new Dictionary<string, Dictionary<int, PersonalLightmapData>>();
		}

		// Loading the current LightMap if there is one.
		LoadLightmapData(Application.loadedLevelName, LightmapsManager.Instance.m_Ambiance);
	}

	/// <summary>
	/// Returns true only when an entry exists for both the scene and the ambiance; it then sets the
	/// renderer's lightmap index and tiling/offset and calls Render(0). With no entry, or a null
	/// dictionary, the renderer is untouched and false is returned.
	/// </summary>
	public bool LoadLightmapData(string i_Scene, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		// We initialize the Renderer.
		Renderer l_CurrentRenderer = gameObject.GetComponent<Renderer>();

		// We test for validity.
		if (m_PersonalStoredData != null)
		{
			if (m_PersonalStoredData.ContainsKey(i_Scene))
			{
				if (m_PersonalStoredData[i_Scene].ContainsKey((int)i_Ambiance))
				{
					// We load the ambiance data from the storage.
					PersonalLightmapData l_PerLmData = m_PersonalStoredData[i_Scene][(int)i_Ambiance];

					l_CurrentRenderer.lightmapIndex = l_PerLmData.m_Index;
					l_CurrentRenderer.lightmapTilingOffset = l_PerLmData.m_Settings;
					l_CurrentRenderer.Render(0);

					return true;
				}
			}
		}

		return false;
	}

	private void StoreLightmapData(string i_Scene, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance, int i_Index, Vector4 i_Settings)
	{
		if (m_PersonalStoredData != null)
		{
			// We test for data about currentScene. If not, we create it.
			if (!m_PersonalStoredData.ContainsKey(i_Scene))
			{
				Dictionary<int, PersonalLightmapData> l_LmDataFromScratch = new Dictionary<int, PersonalLightmapData>();
				m_PersonalStoredData.Add(i_Scene, l_LmDataFromScratch);
			}

			// We test for the data about the ambiance required. If no data, we create it. If there is, we modify it.
			if (m_PersonalStoredData[i_Scene].ContainsKey((int)i_Ambiance))
			{
				m_PersonalStoredData[i_Scene][(int)i_Ambiance] = new PersonalLightmapData(i_Index, i_Settings);
			}
			else
			{
				m_PersonalStoredData[i_Scene].Add((int)i_Ambiance, new PersonalLightmapData(i_Index, i_Settings));
			}
		}
	}


	private Dictionary<string, Dictionary<int, PersonalLightmapData>> UnserializeData(string i_SerializedData)
	{
		Dictionary<string, Dictionary<int, PersonalLightmapData>> l_UnserializedData = new Dictionary<string,
				Dictionary<int, PersonalLightmapData>>();

		string[] l_WholeData = i_SerializedData.Split(';');
		for (int i = 0; i < l_WholeData.Length; i++)
		{
			// We end straight away if null.
			if (string.IsNullOrEmpty(l_WholeData[i])) { break; }

			// Getting the scene back.
			string l_SceneName;
			string[] l_SceneData = l_WholeData[i].Split('?');

			l_SceneName = l_SceneData[0];

			// Getting all the ambiances.
			string[] l_DataPackets = l_SceneData[1].Split('_');

			foreach (string l_SceneAmbiance in l_DataPackets)
			{
				// We split.
				string[] l_SceneAmbianceData = l_SceneAmbiance.Split(':');

				// Test the array size.
				if (l_SceneAmbianceData.Length != 3) { return null; }

				// We retrieve the right data.
				int l_AmbianceEnum = int.Parse(l_SceneAmbianceData[0]);
				int l_Index = int.Parse(l_SceneAmbianceData[1]);
				Vector4 l_Settings = StringToVector4(l_SceneAmbianceData[2]);

				// We set the data.
				if (!l_UnserializedData.ContainsKey(l_SceneName))
				{
					l_UnserializedData.Add(l_SceneName, new Dictionary<int, PersonalLightmapData>());
				}

				// Repeated scene blocks merge, and a repeated ambiance in the same scene
				// overwrites the earlier index and settings.
				if (!l_UnserializedData[l_SceneName].ContainsKey(l_AmbianceEnum))
				{
					l_UnserializedData[l_SceneName].Add(l_AmbianceEnum, new PersonalLightmapData());
				}

				l_UnserializedData[l_SceneName][l_AmbianceEnum].m_Index = l_Index;
				l_UnserializedData[l_SceneName][l_AmbianceEnum].m_Settings = l_Settings;
			}
		}

		return l_UnserializedData;
	}

	private string SerializeData(Dictionary<string, Dictionary<int, PersonalLightmapData>> i_Data)
	{
		string l_SerializedData = string.Empty;

		// Loop the keys.
		foreach (string l_SceneName in i_Data.Keys)
		{
			l_SerializedData += (l_SceneName + "?");

			foreach (KeyValuePair<int, PersonalLightmapData> l_KVP_Ambiance in i_Data[l_SceneName])
			{
				// Example: scene "Level1" with ambiance 2, index 0 and settings (1,1,0,0) writes
				// "Level1?2:0:(1.0, 1.0, 0.0, 0.0)_", and the trim below turns the final '_' into
				// ';'.
				l_SerializedData += (l_KVP_Ambiance.Key.ToString() + ':' + l_KVP_Ambiance.Value.m_Index.ToString() + ':' +
				                     l_KVP_Ambiance.Value.m_Settings.ToString() + '_');
			}

			// Removing the last '_' and add a ';'.
			l_SerializedData = l_SerializedData.Remove(l_SerializedData.Length - 1);
			l_SerializedData += ';';
		}

		return l_SerializedData;
	}

	private Vector4 RetrieveLightmapSettings()
	{
		Renderer l_RendererInstance = gameObject.GetComponent<Renderer>();

		Vector4 l_Settings = l_RendererInstance.lightmapTilingOffset;

		return new Vector4(l_Settings.x, l_RendererInstance.lightmapTilingOffset.y, l_RendererInstance.lightmapTilingOffset.z,
		                   l_RendererInstance.lightmapTilingOffset.w);
	}

	private int RetrieveLightmapIndex()
	{
		Renderer l_RendererInstance = gameObject.GetComponent<Renderer>();

		return l_RendererInstance.lightmapIndex;
	}

	// THIS IS ONLY FOR TEST.
	private Hashtable TestProcess(Hashtable i_HashData)
	{
		// Random.Range with ints excludes the upper bound, so 2 to 15 entries are added, each
		// vector component a whole number from 0 to 255; Hashtable.Add throws if one of the
		// eight-character GUID keys repeats.
		int l_Random = UnityEngine.Random.Range(2, 16);

		for (int i = 0; i < l_Random; i++)
		{
			// Generating Vectors.
			Vector4 l_ShitVector = new Vector4(UnityEngine.Random.Range(0, 256), UnityEngine.Random.Range(0, 256),
			                                   UnityEngine.Random.Range(0, 256), UnityEngine.Random.Range(0, 256));

			i_HashData.Add(Guid.NewGuid().ToString().Substring(0, 8), l_ShitVector.ToString());
		}

		return i_HashData;
	}

	// Utilities.
	private Vector4 StringToVector4(string i_sVector)
	{
		// Strips the enclosing parentheses of the Vector4.ToString form, so "(1.0, 1.0, 0.0, 0.0)"
		// becomes "1.0, 1.0, 0.0, 0.0", then splits on ',' into four floats; float.Parse accepts
		// the space after each comma.
		char l_Separator = ',';

		// String formatting.
		i_sVector = i_sVector.Remove(0, 1);
		i_sVector = i_sVector.Remove(i_sVector.Length - 1, 1);

		Vector4 l_Result = new Vector4(float.Parse(i_sVector.Split(l_Separator)[0]), float.Parse(i_sVector.Split(l_Separator)[1]),
		                               float.Parse(i_sVector.Split(l_Separator)[2]), float.Parse(i_sVector.Split(l_Separator)[3]));

		return l_Result;
	}

}
