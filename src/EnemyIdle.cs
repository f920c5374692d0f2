/// <summary>
/// The enemy's Idle state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyIdle : TimedState
{
}
