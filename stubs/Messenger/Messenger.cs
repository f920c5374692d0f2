// Stand-in for the community messenger, written from the game's callers: named events carrying one
// argument, broadcast to the listeners added under that name.
using System;
using System.Collections.Generic;

public static class Messenger
{
	private static Dictionary<string, Delegate> s_Listeners = new Dictionary<string, Delegate>();

	public static void AddListener<T>(string i_EventType, Action<T> i_Listener)
	{
		Delegate current;
		s_Listeners.TryGetValue(i_EventType, out current);
		s_Listeners[i_EventType] = Delegate.Combine(current, i_Listener);
	}

	/// <summary>
	/// Calls every listener of the event that takes a T; an event nobody listens to is dropped.
	/// </summary>
	public static void Broadcast<T>(string i_EventType, T i_Arg)
	{
		Delegate listeners;
		if (!s_Listeners.TryGetValue(i_EventType, out listeners) || listeners == null)
			return;
		foreach (Delegate listener in listeners.GetInvocationList())
		{
			Action<T> typed = listener as Action<T>;
			if (typed != null)
				typed(i_Arg);
		}
	}
}
