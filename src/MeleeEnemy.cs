/*
 * Drives a melee enemy on BaseEnemy's state machine. After its idle duration it attacks, and when
 * the attack time runs out it goes Inactive. Each hurt state returns to Idle after its own
 * duration. Hits alternate between Hurt and Hurt2, so a hit during Hurt lands in a different
 * state. Death counts toward the combo unless the ultimate attack caused it. Init applies the
 * stat's material.
 */
using UnityEngine;

public class MeleeEnemy : BaseEnemy
{
    public enum MeleeEnemyStates
    {
        /// <summary>
        /// Numbering continues after BaseEnemyStates so the extra states never collide with base
        /// states in the shared int state value.
        /// </summary>
        MeleeAttack = (int)BaseEnemyStates.Count,
        Hurt,
        Hurt2,
        Count
    }
	public SkinnedMeshRenderer mVisualForMatSwap;

    private EnemyMeleeAttack mEnemyMeleeAttack;
    private EnemyHurt mEnemyHurt;
    private EnemyHurt2 mEnemyHurt2;
    
    protected override void Awake()
    {
        base.Awake();

		mEnemyMeleeAttack = GetComponent<EnemyMeleeAttack>();
        mEnemyHurt = GetComponent<EnemyHurt>();
        mEnemyHurt2 = GetComponent<EnemyHurt2>();

        BindComponentToStates(MeleeEnemyStates.MeleeAttack);

        BindAnimatorParametersToStates(new System.Enum[] 
        {
            MeleeEnemyStates.MeleeAttack,
            MeleeEnemyStates.Hurt,
            MeleeEnemyStates.Hurt2
        });
        
        // If idle time is expired then attack
		AddTransition(BaseEnemyStates.Idle, MeleeEnemyStates.MeleeAttack, () => mEnemyIdle.TimeSinceEnter > mEnemyIdle.mDuration);

		// If attack time is expired then move away
		AddTransition(MeleeEnemyStates.MeleeAttack, BaseEnemyStates.Inactive, () => mEnemyMeleeAttack.TimeSinceEnter > mEnemyMeleeAttack.mDuration);

        AddTransition(MeleeEnemyStates.Hurt, BaseEnemyStates.Idle, () => mEnemyHurt.TimeSinceEnter > mEnemyHurt.mDuration);
        AddTransition(MeleeEnemyStates.Hurt2, BaseEnemyStates.Idle, () => mEnemyHurt2.TimeSinceEnter > mEnemyHurt2.mDuration);
    }
    
    protected override void HandleHurt()
    {
        // A hit while in Hurt moves to Hurt2; a hit while in Hurt2 or any other state moves to
        // Hurt.
        if (GetCurrentState() != (int)MeleeEnemyStates.Hurt) 
            SetState((int)MeleeEnemyStates.Hurt);
        else
            SetState((int)MeleeEnemyStates.Hurt2);

        FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_fs_hurt, gameObject);

        base.HandleHurt();
    }

    public override void OnUnpool()
    {
        base.OnUnpool();
    }

    public override void Die()
    {
        // Kills by the ultimate attack do not register a combo hit.
        if (!WasKilledByUltimateAttack)
        {
            ComboManager.Instance.OnHit();
        }

        FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_fs_dies, gameObject);

        base.Die();
    }

    public override void Init()
    {
        base.Init();

        // The material colour comes from the current stat on every Init.
        mVisualForMatSwap.material = CurrentStat.MatColor;
    }
}
