// Part of the stand-in for the Unity engine, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds a script's message (Awake, Update, a method named in Invoke...) by name at any access level, the
	/// most derived declaration only, and calls it once. Exceptions are logged and the frame goes on, as in Unity.
	/// </summary>
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The method of that name with argCount parameters (-1: none or one), searched from the most derived class.</summary>
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			MethodInfo found;
			if (s_Cache.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 ? count <= 1 : count == argCount))
					{
						found = m;
						break;
					}
				}
			}
			s_Cache[key] = found;
			return found;
		}

		/// <summary>Calls the message if the component's script has it; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Send(Component target, string name, params object[] args)
		{
			MonoBehaviour script = target as MonoBehaviour;
			if (script == null)
				return false;
			MethodInfo method = Find(target.GetType(), name, args.Length);
			if (method == null)
				return false;
			Call(script, method, args.Length == 0 ? null : args);
			return true;
		}

		/// <summary>SendMessage: a method with no parameter, or one that takes the value.</summary>
		internal static bool SendWithValue(Component target, string name, object value)
		{
			MonoBehaviour script = target as MonoBehaviour;
			if (script == null)
				return false;
			MethodInfo method = Find(target.GetType(), name, -1);
			if (method == null)
				return false;
			Call(script, method, method.GetParameters().Length == 0 ? null : new object[] { value });
			return true;
		}

		static void Call(MonoBehaviour script, MethodInfo method, object[] args)
		{
			try
			{
				IEnumerator routine = method.Invoke(script, args) as IEnumerator;
				if (routine != null)
					World.StartRoutine(script, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
