// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What a coroutine may yield to wait; anything else (null, 0) waits one frame.</summary>
	public class YieldInstruction
	{
	}

	/// <summary>Waits that many seconds of game time (scaled by Time.timeScale).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	/// <summary>A scene load or an unload of assets; isDone once it has happened.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public bool isDone
		{
			get { return m_IsDone; }
		}
	}

	/// <summary>A running coroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_ResumeAt;
		internal int m_Frame;
		internal bool m_Done;

		/// <summary>True when the coroutine may go on in this frame.</summary>
		internal bool Ready(int frame)
		{
			if (m_Done || m_Frame >= frame)
				return false;
			if (m_Wait is WaitForSeconds)
				return Time.time >= m_ResumeAt;
			if (m_Wait is AsyncOperation)
				return ((AsyncOperation)m_Wait).isDone;
			if (m_Wait is Coroutine)
				return ((Coroutine)m_Wait).m_Done;
			return true;
		}

		/// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested until it ends.</summary>
		internal void Advance(int frame)
		{
			m_Frame = frame;
			while (!m_Done)
			{
				if (m_Stack.Count == 0)
				{
					m_Done = true;
					return;
				}
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					m_Done = true;
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					m_Stack.Push((IEnumerator)yielded);
					continue;
				}
				m_Wait = yielded;
				if (yielded is WaitForSeconds)
					m_ResumeAt = Time.time + ((WaitForSeconds)yielded).m_Seconds;
				return;
			}
		}
	}
}
