/// <summary>
/// The enemy's Leave state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyLeave : TimedState
{
}
