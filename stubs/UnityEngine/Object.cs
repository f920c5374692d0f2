// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}
}
