// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of the game's scripts. The engine calls their messages (Awake, Start, Update...) by name through
	/// reflection, whatever their access level.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return World.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		/// <summary>Starts the IEnumerator method of that name (none or one argument); StopCoroutine(name) stops it.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Messages.Find(GetType(), methodName, value == null ? -1 : 1);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = method.Invoke(this, args) as IEnumerator;
			return World.StartRoutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			World.StopRoutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			World.StopRoutines(this, null);
		}

		/// <summary>Calls the method of that name (any access level, base classes included) after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			World.AddInvoke(this, methodName, time);
		}

		/// <summary>Drops this script's pending Invokes of that method.</summary>
		public void CancelInvoke(string methodName)
		{
			World.CancelInvokes(this, methodName);
		}
	}
}
