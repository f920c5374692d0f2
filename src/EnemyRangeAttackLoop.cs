/// <summary>
/// The enemy's RangeAttackLoop state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyRangeAttackLoop : TimedState
{
}
