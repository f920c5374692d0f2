// Part of the stand-in for the Unity engine, written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Stationary,
		Ended
	}

	public enum KeyCode
	{
		Escape
	}

	public struct Touch
	{
		Vector2 m_Position;
		TouchPhase m_Phase;

		/// <summary>For the host (EngineHost.SetTouches).</summary>
		public Touch(Vector2 position, TouchPhase phase)
		{
			m_Position = position;
			m_Phase = phase;
		}

		public Vector2 position
		{
			get { return m_Position; }
		}

		public TouchPhase phase
		{
			get { return m_Phase; }
			internal set { m_Phase = value; }
		}
	}

	/// <summary>
	/// Pointer, touches and keys as the host set them. The first touch also drives the mouse (button 0), as on
	/// a device. Button and key edges are worked out at the start of each frame.
	/// </summary>
	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool s_MouseHeld;
		static bool s_WasHeld;
		static bool s_Down;
		static bool s_Up;
		internal static List<Touch> s_Touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_MouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_Up;
		}

		public static int touchCount
		{
			get { return s_Touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_KeysDown.Contains(key);
		}

		internal static void BeginFrame()
		{
			s_Down = s_MouseHeld && !s_WasHeld;
			s_Up = !s_MouseHeld && s_WasHeld;
			s_WasHeld = s_MouseHeld;
			s_KeysDown.Clear();
			s_KeysDown.UnionWith(s_PendingKeys);
			s_PendingKeys.Clear();
		}

		/// <summary>After a frame a touch that began stands still, and an ended one is gone.</summary>
		internal static void EndFrame()
		{
			s_KeysDown.Clear();
			s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < s_Touches.Count; i++)
			{
				Touch t = s_Touches[i];
				t.phase = TouchPhase.Stationary;
				s_Touches[i] = t;
			}
		}

		internal static void SetTouches(Touch[] touches)
		{
			s_Touches = new List<Touch>(touches);
			if (touches.Length > 0)
			{
				s_MousePosition = touches[0].position;
				s_MouseHeld = touches[0].phase != TouchPhase.Ended;
			}
			else
			{
				s_MouseHeld = false;
			}
		}

		internal static void Reset()
		{
			s_MousePosition = Vector3.zero;
			s_MouseHeld = s_WasHeld = s_Down = s_Up = false;
			s_Touches = new List<Touch>();
			s_PendingKeys.Clear();
			s_KeysDown.Clear();
		}
	}
}
