/// <summary>
/// The enemy's RangeAttackOut state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyRangeAttackOut : TimedState
{
}
