/// <summary>
/// The enemy's RangeAttackIn state; its machine sets the Animator bool of the same name while it lasts.
/// </summary>
public class EnemyRangeAttackIn : TimedState
{
}
