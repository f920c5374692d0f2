// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An object of the scene: a Transform, other components, a name, a tag, a layer and an active flag.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroyOnLoad;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Transform.m_Awoken = true;
			m_Components.Add(m_Transform);
			World.Add(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_IsAsset)
					return false;
				for (Transform t = m_Transform; t != null; t = t.parent)
				{
					if (!t.gameObject.m_ActiveSelf)
						return false;
				}
				return true;
			}
		}

		/// <summary>Activates or deactivates the object; its children follow, with Awake/OnEnable or OnDisable.</summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			World.ActiveChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component (and the ones it requires); Awake and OnEnable run now if the object is active.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type) == null)
					AddComponent(require.m_Type);
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			if (activeInHierarchy)
				World.Wake(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		/// <summary>The first component of the type on this active object or its active children, depth first.</summary>
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : class
		{
			if (!go.activeInHierarchy && !go.m_IsAsset)
				return;
			foreach (Component c in go.m_Components)
			{
				T t = c as T;
				if (t != null && !c.m_Destroyed)
					found.Add(t);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				Collect(child.gameObject, found);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>Calls the method of that name on every script of this object; logs when none has it.</summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour))
					continue;
				if (Messages.SendWithValue(c, methodName, value))
					received = true;
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Legacy shortcuts of Unity 4.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}
}
