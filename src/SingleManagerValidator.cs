/// <summary>
/// Flag shared between scenes: DebuggerScreen sets m_IgnoreLevelWasLoaded when it is destroyed, that is when
/// it has sent the player back to the launcher scene.
/// </summary>
public class SingleManagerValidator
{
	public static bool m_IgnoreLevelWasLoaded = false;
}
