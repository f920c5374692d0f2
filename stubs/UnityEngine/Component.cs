// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Something attached to a GameObject; it shares the object's name.</summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
		}

		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }

		// Legacy shortcuts of Unity 4.
		public Renderer renderer { get { return m_GameObject.renderer; } }

		/// <summary>True when the component takes part in the frame loop: live, in the scene, active.</summary>
		internal bool IsLive
		{
			get { return !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; }
		}

		/// <summary>Called on a fresh copy made by Instantiate, after its fields were copied.</summary>
		internal virtual void OnCloned()
		{
		}

		/// <summary>Enabled flag for behaviours and renderers; plain components are always on.</summary>
		internal virtual bool IsEnabled
		{
			get { return true; }
		}
	}

	/// <summary>A component that can be switched on and off; switching fires OnEnable / OnDisable.</summary>
	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (m_Awoken && IsLive)
					Messages.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal override bool IsEnabled
		{
			get { return m_Enabled; }
		}
	}
}
