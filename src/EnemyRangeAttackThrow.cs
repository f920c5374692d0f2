/// <summary>
/// The range throw: entering it throws one fireball.
/// </summary>
public class EnemyRangeAttackThrow : TimedState
{
	public override void Enter()
	{
		base.Enter();

		GetComponent<RangeEnemy>().ThrowFireball();
	}
}
