// Stand-in for the Fabric audio middleware's event manager, written from the game's callers. Audio is a
// device: a posted event is logged, not played.
using UnityEngine;

namespace Fabric
{
	public class EventManager
	{
		private static EventManager s_Instance;

		public static EventManager Instance
		{
			get
			{
				if (s_Instance == null)
					s_Instance = new EventManager();
				return s_Instance;
			}
		}

		public void PostEvent(string i_EventName)
		{
			Debug.Log("Sound: " + i_EventName);
		}

		public void PostEvent(string i_EventName, GameObject i_Emitter)
		{
			Debug.Log("Sound: " + i_EventName + " at " + i_Emitter.name);
		}
	}
}
