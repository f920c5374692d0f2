// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Keeps the parameters and layer weights set on it, by name or by hash; plays nothing.</summary>
	public class Animator : Behaviour
	{
		Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		Dictionary<int, int> m_Integers = new Dictionary<int, int>();
		Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		float[] m_LayerWeights = { 1f };

		/// <summary>A stable hash of the name (FNV-1a), the key under which parameters are kept.</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name)
					hash = (hash ^ c) * 16777619;
				return (int)hash;
			}
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }

		public void SetInteger(int id, int value) { m_Integers[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return m_Integers.TryGetValue(id, out v) ? v : 0; }

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_Bools[id] = value; }

		/// <summary>Number of layers: the base layer only (no controller asset here).</summary>
		public int layerCount
		{
			get { return m_LayerWeights.Length; }
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			m_LayerWeights[layerIndex] = weight;
		}

		internal override void OnCloned()
		{
			m_Floats = new Dictionary<int, float>(m_Floats);
			m_Integers = new Dictionary<int, int>(m_Integers);
			m_Bools = new Dictionary<int, bool>(m_Bools);
		}
	}
}
