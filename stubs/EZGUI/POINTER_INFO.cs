// Part of the stand-in for the EZ GUI UI plugin, written from the game's callers.

/// <summary>What a pointer did to a control.</summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		RELEASE,
		TAP
	}

	/// <summary>The event this pointer reports.</summary>
	public INPUT_EVENT evt;
}
