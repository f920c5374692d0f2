// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopAll = 4
	}

	/// <summary>A clip's name and length in seconds (set by the host: there is no animation data here).</summary>
	public sealed class AnimationClip : Object
	{
		public float length;
	}

	/// <summary>The play state of one clip of an Animation.</summary>
	public sealed class AnimationState
	{
		internal AnimationClip m_Clip;
		internal string m_Name;

		public float time;

		public string name
		{
			get { return m_Name; }
		}

		public AnimationClip clip
		{
			get { return m_Clip; }
		}

		public float length
		{
			get { return m_Clip.length; }
		}
	}

	/// <summary>
	/// Legacy animation: a default clip and named states. Play records the state played; it is playing while
	/// less than its clip's length of game time has passed since.
	/// </summary>
	public class Animation : Behaviour
	{
		AnimationClip m_Clip;
		Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationState m_Playing;
		float m_PlayStart;

		/// <summary>The default clip; setting it adds its state under the clip's name.</summary>
		public AnimationClip clip
		{
			get { return m_Clip; }
			set
			{
				m_Clip = value;
				if (value != null && !m_States.ContainsKey(value.name))
					AddClip(value, value.name);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.m_Clip = clip;
			state.m_Name = newName;
			m_States[newName] = state;
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return m_States.TryGetValue(name, out s) ? s : null; }
		}

		public bool isPlaying
		{
			get { return m_Playing != null && Time.time - m_PlayStart < m_Playing.length; }
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		public bool Play(PlayMode mode)
		{
			return Play();
		}

		/// <summary>Plays the state of that name from its start; false when there is none.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			m_Playing = state;
			state.time = 0f;
			m_PlayStart = Time.time;
			return true;
		}

		public void Stop()
		{
			m_Playing = null;
		}

		public void Rewind()
		{
			foreach (AnimationState state in m_States.Values)
				state.time = 0f;
			if (m_Playing != null)
				m_PlayStart = Time.time;
		}

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> states = m_States;
			m_States = new Dictionary<string, AnimationState>();
			m_Playing = null;
			foreach (AnimationState state in states.Values)
				AddClip(state.clip, state.name);
		}
	}
}
