/// <summary>
/// A state that its machine leaves once TimeSinceEnter passes mDuration.
/// </summary>
public class TimedState : State
{
	public float mDuration = 1.0f;
}
