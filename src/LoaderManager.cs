/*
 * Preloads the prefab set configured for a game state into the PoolManager static pool, one prefab
 * per frame, and reports progress. Launch drops the previous state's prefabs and fills a
 * dictionary keyed by prefab name from the inspector list. It then starts a coroutine that walks
 * that dictionary through an enumerator kept in a field. Each prefab's pool callback raises the
 * done count that GetProgression divides by the dictionary size.
 */
using UnityEngine;
using System;


using System.Collections;
using System.Collections.Generic;

class LoaderManager : MonoBehaviour
{
	[Serializable]
	public class LoaderResourcesParam
	{
		public string m_Category = string.Empty;
		public string m_PrefabName = string.Empty;
		public int m_Count = 0;
	};

	[Serializable]
	public class LoaderResourcesList
	{
		public List<LoaderResourcesParam> mObjectToPool;
	};


	//##Singleton Instance
	private static LoaderManager m_Instance = null;
	/// <summary>
	/// Indexed by the integer value of a game state, so it needs an entry for every state passed to
	/// Launch.
	/// </summary>
	public List<LoaderResourcesList> mObjectToPoolTest;

	public static LoaderManager Instance
	{
		get 
		{
			return m_Instance;
		}
	}

	private class LoaderResources
	{
		public string m_PrefabName;
		public string m_Category;
		public Type m_Type;
		public int m_Count;

		public LoaderResources(string i_Category, string i_PrefabName, Type i_Type, int i_Count)
		{
			m_Type = i_Type;
			m_Category = i_Category;
			m_PrefabName = i_PrefabName;
			m_Count = i_Count;
		}

		public void SetGameObject(string i_Token)
		{
			LoaderManager.Instance.m_ResourcesDone++;
		}

		public void FailLoadPrefab(string i_Error)
		{

		}
	};

	private Dictionary<string, LoaderResources> m_ResourcesList;
	/// <summary>
	/// Kept in a field so SpecialUpdate resumes across frames. Calling AddResources while the
	/// coroutine runs makes the next MoveNext throw.
	/// </summary>
	private Dictionary<string, LoaderResources>.Enumerator m_KeyList;
	
	private bool m_IsLoading;
	private int m_ResourcesDone;
	private int m_ResourcesLaunched;
	private Callback m_CallBakcEnd = null;
	/// <summary>
	/// Starts at Count, so the first Launch with any real state proceeds.
	/// </summary>
	private ApplicationConfig.GAMESTATE mCurrentState = ApplicationConfig.GAMESTATE.Count;

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	void Awake()
	{
		if(null == m_Instance)
		{
			m_Instance = this;
		}
		
		m_ResourcesList = new Dictionary<string, LoaderResources>();
		mCurrentState = ApplicationConfig.GAMESTATE.Count;
	}

	IEnumerator SpecialUpdate()
	{
		while (m_KeyList.MoveNext())
		{
			LoaderResources resource = m_ResourcesList[m_KeyList.Current.Key];
			PoolManager.Instance.AddPrefabToStaticPool(resource.m_Category, 
			                                            resource.m_PrefabName,
			                                            resource.SetGameObject,
			                                            resource.m_Count);
			m_ResourcesLaunched++;
			yield return 0;
		}

		// Runs once every prefab has been handed to the pool, which can be before all of their
		// SetGameObject callbacks have arrived.
		if(m_CallBakcEnd != null)
		{
			m_CallBakcEnd();
		}
	}

	public void Clear()
	{
		m_KeyList = m_ResourcesList.GetEnumerator();
		
		while (m_KeyList.MoveNext())
		{
			LoaderResources resource = m_ResourcesList[m_KeyList.Current.Key];

			PoolManager.Instance.RemovePrefabFromStaticPool(resource.m_PrefabName);
		}
		m_ResourcesList.Clear();

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public void AddResources(string i_KeyValue, string i_Category, string i_PrefabName, Type i_Type, int i_Count)
	{
		m_ResourcesList.Add(i_KeyValue, new LoaderResources(i_Category, i_PrefabName, i_Type, i_Count));
	}

	public void AddResources(string i_Category, string i_PrefabName, Type i_Type, int i_Count)
	{
		// Keys by prefab name, so two entries with the same name, even in one state's list, make
		// Dictionary.Add throw.
		AddResources(i_PrefabName, i_Category, i_PrefabName, i_Type, i_Count);
	}

	public void AddResources(string i_KeyValue, string i_Category, string i_PrefabName, int i_Count)
	{
		AddResources(i_KeyValue, i_Category, i_PrefabName, typeof(GameObject), i_Count);
	}

	public void AddResources(string i_Category, string i_PrefabName, int i_Count)
	{
		AddResources(i_PrefabName, i_Category, i_PrefabName, typeof(GameObject), i_Count);
	}

	public void Launch(ApplicationConfig.GAMESTATE i_GameState)
	{
		Launch(null, i_GameState);
	}

	public void Launch(Callback i_CallbackEnd, ApplicationConfig.GAMESTATE i_GameState)
	{
		// Relaunching the current state returns at once, so its end callback is never called.
		if(i_GameState == mCurrentState)
		{
			return;
		}
		// A preload still running for the previous state stops here.
		StopAllCoroutines();
		Clear();

		for(int nCount = 0; nCount < mObjectToPoolTest[(int)i_GameState].mObjectToPool.Count; ++nCount)
		{
			AddResources(mObjectToPoolTest[(int)i_GameState].mObjectToPool[nCount].m_Category,
			             mObjectToPoolTest[(int)i_GameState].mObjectToPool[nCount].m_PrefabName,
			             mObjectToPoolTest[(int)i_GameState].mObjectToPool[nCount].m_Count);
		}

		mCurrentState = i_GameState;

		m_KeyList = m_ResourcesList.GetEnumerator();

		m_ResourcesDone = 0;
		m_ResourcesLaunched = 0;

		m_CallBakcEnd = i_CallbackEnd;

		StartCoroutine(SpecialUpdate());
	}

	public float GetProgression()
	{
		if (m_ResourcesList.Count == 0)
		{
			return 1f;
		}

		// For example, 3 confirmed of 4 prefabs gives 0.75.
		return (float)m_ResourcesDone / (float)m_ResourcesList.Count;
	}
}
