/// <summary>
/// The melee strike: entering it hits the player with the enemy's current attack.
/// </summary>
public class EnemyMeleeAttack : TimedState
{
	private BaseEnemy mEnemy;

	void Awake()
	{
		mEnemy = GetComponent<BaseEnemy>();
	}

	public override void Enter()
	{
		base.Enter();

		PlayerCharacter.Instance.HandleHit( mEnemy.CurrentStat.Atk, mEnemy.mEnemyType, ApplicationConfig.HitType.None );
	}
}
