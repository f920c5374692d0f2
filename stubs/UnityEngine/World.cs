// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The scene the engine holds: its objects, coroutines, pending Invokes, destroys and scene loads, and the
	/// frame loop that EngineHost.Step runs.
	/// </summary>
	internal static class World
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string name, float due)> s_Invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(string name, AsyncOperation operation)> s_Loads = new List<(string, AsyncOperation)>();
		internal static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
		internal static int s_Frame;

		internal static void Add(GameObject go)
		{
			s_Objects.Add(go);
		}

		/// <summary>The live objects of the scene (assets left out), as a copy safe to iterate while it changes.</summary>
		internal static GameObject[] Objects()
		{
			return s_Objects.ToArray();
		}

		/// <summary>Takes a host-built prefab out of the scene; it gets no messages and survives scene loads.</summary>
		internal static void MakeAsset(GameObject go)
		{
			go.m_IsAsset = true;
			s_Objects.Remove(go);
			foreach (Transform child in go.transform.m_Children)
				MakeAsset(child.gameObject);
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (GameObject go in Objects())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour script = c as MonoBehaviour;
					if (script != null)
						yield return script;
				}
			}
		}

		#region Activation
		/// <summary>First activation of a component: Awake, then OnEnable unless Awake switched it off.</summary>
		internal static void Wake(Component c)
		{
			c.m_Awoken = true;
			Messages.Send(c, "Awake");
			if (c.IsEnabled && c.IsLive)
				Messages.Send(c, "OnEnable");
		}

		/// <summary>After an active flag or a parent changed: wakes or enables what became active, disables the rest.</summary>
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool active = go.activeInHierarchy;
			if (active != wasActive)
				Propagate(go, active);
		}

		static void Propagate(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || go.activeInHierarchy != active)
					continue;
				if (active)
				{
					if (!c.m_Awoken)
						Wake(c);
					else if (c.IsEnabled)
						Messages.Send(c, "OnEnable");
				}
				else if (c.m_Awoken)
				{
					if (c.IsEnabled)
						Messages.Send(c, "OnDisable");
					if (c is MonoBehaviour)
						StopRoutines((MonoBehaviour)c, null);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf)
					Propagate(child.gameObject, active);
			}
		}
		#endregion

		#region Destruction
		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj))
				s_DestroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is Transform))
						DestroyNow(c);
				}
				go.m_Destroyed = true;
				go.transform.m_Destroyed = true;
				Transform parent = go.transform.parent;
				if (parent != null)
					parent.m_Children.Remove(go.transform);
				s_Objects.Remove(go);
			}
			else if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the Transform of " + component.name + " is not permitted.");
					return;
				}
				if (component.m_Awoken && component.IsLive && component.IsEnabled)
					Messages.Send(component, "OnDisable");
				if (component.m_Awoken)
					Messages.Send(component, "OnDestroy");
				component.m_Destroyed = true;
				component.gameObject.m_Components.Remove(component);
				if (component is MonoBehaviour)
				{
					StopRoutines((MonoBehaviour)component, null);
					s_Invokes.RemoveAll(i => i.owner == (MonoBehaviour)component);
				}
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void ProcessDestroys()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] queue = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object obj in queue)
					DestroyNow(obj);
			}
		}
		#endregion

		#region Instantiate
		/// <summary>Copies the hierarchy, then wakes the copy if it is active. Returns original -> copy for each object and component.</summary>
		internal static Dictionary<Object, Object> Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> originals = new List<Component>();
			GameObject root = CopyTree(original, null, map, originals);
			foreach (Component c in originals)
				CopyFields(c, (Component)map[c], map);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			root.transform.localRotation = original.transform.rotation;
			if (root.activeInHierarchy)
				Propagate(root, true);
			return map;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> originals)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.m_ActiveSelf = original.m_ActiveSelf;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			if (parent != null)
				go.transform.SetParentRaw(parent);
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
				originals.Add(c);
			}
			foreach (Transform child in original.transform.m_Children)
				CopyTree(child.gameObject, go.transform, map, originals);
			return go;
		}

		/// <summary>Copies the engine's components whole, and of a script's classes the fields Unity saves (see Saved); its other fields keep their initial values.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
					continue;
				foreach (FieldInfo field in t.GetFields(flags))
				{
					if (!t.IsSubclassOf(typeof(MonoBehaviour)) || Saved(field))
						field.SetValue(to, Remap(field.GetValue(from), map));
				}
			}
			to.OnCloned();
		}

		/// <summary>Public or [SerializeField], not [NonSerialized] or readonly, of a type Unity saves (alone, in an array or a List).</summary>
		static bool Saved(FieldInfo field)
		{
			if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
				return false;
			// Only the element type is checked here, so a multidimensional field such as int[,] is
			// copied, whereas Unity does not save such arrays and its copy would keep the field's
			// initial value.
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				type = type.GetGenericArguments()[0];
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| (type.Namespace == "UnityEngine" ? type.IsValueType : SerializableClass(type));
		}

		/// <summary>A game type marked [Serializable] (not a generic, a delegate or a System type).</summary>
		static bool SerializableClass(Type type)
		{
			return type.IsSerializable && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type) && !type.FullName.StartsWith("System.");
		}

		/// <summary>References into the cloned hierarchy point at the copies; arrays, lists and [Serializable] classes are copied; the rest is shared.</summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object copy;
				return map.TryGetValue(obj, out copy) ? copy : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType && array.Rank == 1)
				{
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			Type type = value == null ? null : value.GetType();
			// Every field of such an object is copied here, private and [NonSerialized] ones too,
			// while Unity copies only its saved fields; and a null field stays null, where Unity's
			// copy would hold a new instance.
			if (type != null && type.IsClass && SerializableClass(type))
			{
				// An Inspector-set [Serializable] class is kept by value: the copy gets its own, remapped.
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null; t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						field.SetValue(copy, Remap(field.GetValue(value), map));
				}
				return copy;
			}
			return value;
		}
		#endregion

		#region Coroutines and Invoke
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (!owner.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.m_Owner = owner;
			coroutine.m_Name = name;
			coroutine.m_Stack.Push(routine);
			s_Routines.Add(coroutine);
			coroutine.Advance(s_Frame);
			return coroutine;
		}

		/// <summary>Stops the owner's coroutines started under that name (all of them for null).</summary>
		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_Routines)
			{
				if (c.m_Owner == (object)owner && (name == null || c.m_Name == name))
					c.m_Done = true;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time)
		{
			s_Invokes.Add((owner, name, Time.time + time));
		}

		internal static void CancelInvokes(MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(i => i.owner == owner && i.name == name);
		}

		static void RunRoutines()
		{
			foreach (Coroutine c in s_Routines.ToArray())
			{
				if (c.m_Owner.m_Destroyed)
					c.m_Done = true;
				if (c.Ready(s_Frame))
					c.Advance(s_Frame);
			}
			s_Routines.RemoveAll(c => c.m_Done);
		}

		static void RunInvokes()
		{
			foreach (var invoke in s_Invokes.ToArray())
			{
				if (Time.time < invoke.due)
					continue;
				s_Invokes.Remove(invoke);
				if (invoke.owner.m_Destroyed)
					continue;
				if (!Messages.Send(invoke.owner, invoke.name))
					Debug.LogError("Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.name + " couldn't be called.");
			}
		}
		#endregion

		#region Scenes
		internal static AsyncOperation QueueLoad(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			if (SceneIndex(name) < 0)
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
			else
				s_Loads.Add((name, operation));
			return operation;
		}

		internal static int SceneIndex(string name)
		{
			return s_Scenes.FindIndex(s => s.name == name);
		}

		/// <summary>Destroys what is not kept across loads, builds the scene, then sends OnLevelWasLoaded(index).</summary>
		static void ProcessLoads()
		{
			while (s_Loads.Count > 0)
			{
				var load = s_Loads[0];
				s_Loads.RemoveAt(0);
				foreach (GameObject go in Objects())
				{
					if (go.transform.parent == null && !go.m_DontDestroyOnLoad)
						DestroyNow(go);
				}
				int index = SceneIndex(load.name);
				Application.s_LoadedLevelName = load.name;
				s_Scenes[index].build();
				foreach (MonoBehaviour script in Scripts())
				{
					if (script.IsLive)
						Messages.Send(script, "OnLevelWasLoaded", index);
				}
				load.operation.m_IsDone = true;
			}
		}
		#endregion

		/// <summary>One frame: input edges, Start, FixedUpdate, Update, coroutines, Invokes, LateUpdate, destroys, scene loads.</summary>
		internal static void Step(float dt)
		{
			s_Frame++;
			Time.Advance(dt);
			Input.BeginFrame();
			foreach (MonoBehaviour script in Scripts())
			{
				if (!script.m_Started && script.m_Awoken && script.IsLive && script.enabled)
				{
					script.m_Started = true;
					Messages.Send(script, "Start");
				}
			}
			// Fixed steps per frame have no cap here: a dt of 1 runs 50 FixedUpdates at the
			// default 0.02, where Unity limits each frame to Time.maximumDeltaTime of game time (a
			// third of a second by default).
			while (Time.NextFixedStep())
				RunUpdates("FixedUpdate");
			Time.EndFixedSteps();
			RunUpdates("Update");
			RunRoutines();
			RunInvokes();
			RunUpdates("LateUpdate");
			ProcessDestroys();
			ProcessLoads();
			Input.EndFrame();
		}

		static void RunUpdates(string message)
		{
			foreach (MonoBehaviour script in Scripts())
			{
				if (script.m_Started && script.IsLive && script.enabled)
					Messages.Send(script, message);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_DestroyQueue.Clear();
			s_Routines.Clear();
			s_Invokes.Clear();
			s_Loads.Clear();
			s_Scenes.Clear();
			s_Frame = 0;
		}
	}
}
