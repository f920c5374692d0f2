using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of prefab instances keyed by prefab name. LoaderManager fills the static pool with
/// AddPrefabToStaticPool; GetObjectForType hands out an active instance and calls OnUnpool on its
/// AbstractPoolObject, PoolObject takes it back, calls OnPool and deactivates it under the pool.
/// Instances are named after their prefab, which is how PoolObject finds their entry.
/// </summary>
public class PoolManager : MonoBehaviour
{
	#region STRUCTURES
	private class PoolEntry
	{
		public GameObject m_Prefab;
		/// <summary>
		/// Number of idle instances the static pool holds after loading and after each level load.
		/// </summary>
		public int m_Count;
		public List<GameObject> m_Idle = new List<GameObject>();
	}
	#endregion

	#region MEMBERS
	private static PoolManager m_Instance = null;

	private Dictionary<string, PoolEntry> m_Pool = new Dictionary<string, PoolEntry>();
	#endregion

	#region ACCESSORS
	public static PoolManager Instance
	{
		get { return m_Instance; }
	}
	#endregion

	#region MONOBEHAVIOUR FUNCTIONS
	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
	#endregion

	#region POOL
	/// <summary>
	/// Loads the prefab "i_Category/i_PrefabName", keeps it in the static pool with i_Count idle
	/// instances, then calls i_OnReady with the prefab name. A prefab that cannot be loaded is logged
	/// and never reported ready.
	/// </summary>
	public void AddPrefabToStaticPool(string i_Category, string i_PrefabName, Callback<string> i_OnReady, int i_Count)
	{
		PoolEntry entry;
		if (!m_Pool.TryGetValue(i_PrefabName, out entry))
		{
			GameObject prefab = Resources.Load(i_Category + "/" + i_PrefabName) as GameObject;
			if (prefab == null)
			{
				Debug.Log("PoolManager: prefab not found: " + i_Category + "/" + i_PrefabName);
				return;
			}
			entry = new PoolEntry();
			entry.m_Prefab = prefab;
			m_Pool.Add(i_PrefabName, entry);
		}
		entry.m_Count = i_Count;
		FillEntry(i_PrefabName, entry);

		if (i_OnReady != null)
		{
			i_OnReady(i_PrefabName);
		}
	}

	/// <summary>
	/// Forgets the prefab and destroys its idle instances; instances still out are destroyed when
	/// they are handed back.
	/// </summary>
	public void RemovePrefabFromStaticPool(string i_PrefabName)
	{
		PoolEntry entry;
		if (!m_Pool.TryGetValue(i_PrefabName, out entry))
		{
			return;
		}
		foreach (GameObject idle in entry.m_Idle)
		{
			if (idle != null)
			{
				Destroy(idle);
			}
		}
		m_Pool.Remove(i_PrefabName);
	}

	/// <summary>
	/// Called on every level load: the instances handed out into the previous scene were destroyed
	/// with it, so each static prefab is brought back to its preloaded count of idle instances.
	/// </summary>
	public void ClearPool()
	{
		foreach (KeyValuePair<string, PoolEntry> pair in m_Pool)
		{
			pair.Value.m_Idle.RemoveAll(idle => idle == null);
			FillEntry(pair.Key, pair.Value);
		}
	}

	public GameObject GetObjectForType(string i_PrefabName)
	{
		return GetObjectForType(i_PrefabName, false);
	}

	/// <summary>
	/// Hands out an active instance of the prefab, reusing an idle one; when none is idle a new one is
	/// made, unless i_OnlyPooled asks for pooled instances only. Null for an unknown prefab or an
	/// empty pool with i_OnlyPooled.
	/// </summary>
	public GameObject GetObjectForType(string i_PrefabName, bool i_OnlyPooled)
	{
		PoolEntry entry;
		if (!m_Pool.TryGetValue(i_PrefabName, out entry))
		{
			return null;
		}

		GameObject instance = null;
		while (instance == null && entry.m_Idle.Count > 0)
		{
			instance = entry.m_Idle[entry.m_Idle.Count - 1];
			entry.m_Idle.RemoveAt(entry.m_Idle.Count - 1);
		}
		if (instance == null)
		{
			if (i_OnlyPooled)
			{
				return null;
			}
			instance = CreateInstance(i_PrefabName, entry);
		}

		instance.transform.parent = null;
		instance.SetActive(true);
		AbstractPoolObject poolObject = instance.GetComponent<AbstractPoolObject>();
		if (poolObject != null)
		{
			poolObject.OnUnpool();
		}
		return instance;
	}

	/// <summary>
	/// Takes an instance back: OnPool runs on its AbstractPoolObject, then it is deactivated and kept
	/// under the pool. An instance already in the pool is left alone; one whose prefab is not pooled
	/// is destroyed.
	/// </summary>
	public void PoolObject(GameObject i_Object)
	{
		if (i_Object == null)
		{
			return;
		}

		PoolEntry entry;
		if (!m_Pool.TryGetValue(i_Object.name, out entry))
		{
			Destroy(i_Object);
			return;
		}
		if (entry.m_Idle.Contains(i_Object))
		{
			return;
		}

		AbstractPoolObject poolObject = i_Object.GetComponent<AbstractPoolObject>();
		if (poolObject != null)
		{
			poolObject.OnPool();
		}
		i_Object.SetActive(false);
		i_Object.transform.parent = transform;
		entry.m_Idle.Add(i_Object);
	}

	private void FillEntry(string i_PrefabName, PoolEntry i_Entry)
	{
		while (i_Entry.m_Idle.Count < i_Entry.m_Count)
		{
			GameObject instance = CreateInstance(i_PrefabName, i_Entry);
			instance.SetActive(false);
			instance.transform.parent = transform;
			i_Entry.m_Idle.Add(instance);
		}
	}

	private GameObject CreateInstance(string i_PrefabName, PoolEntry i_Entry)
	{
		GameObject instance = Instantiate(i_Entry.m_Prefab) as GameObject;
		instance.name = i_PrefabName;
		return instance;
	}
	#endregion
}
