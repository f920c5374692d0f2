// Stand-in for the community messenger, written from the game's callers: named events carrying one
// argument, sent to the listeners of that name.
public static class Messenger
{
	/// <summary>
	/// Sends the event to its listeners. The game adds none (it only broadcasts), so nothing is called.
	/// </summary>
	public static void Broadcast<T>(string i_EventType, T i_Arg)
	{
	}
}
