// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>Only a field type of the game's scripts; sound goes through the Fabric stand-in.</summary>
	public class AudioSource : Behaviour
	{
	}
}
