/*
 * Runs a ranged enemy that throws pooled Fireballs through a state cycle. The cycle goes Idle,
 * RangeAttackIn, then RangeAttackLoop and RangeAttackThrow in turns until the throw count reaches
 * the base stat's Hp. It then passes through RangeAttackOut back to Idle, and goes through Leave
 * to Inactive once every launched fireball is gone. Launched fireballs sit in a FIFO queue, and
 * Fireball calls KillFireball or KillFireballWithDelay to pool the oldest one. A trail hit sends
 * the enemy into AngryAttack unless a fireball was just deflected back at it. Despawn pools all
 * remaining fireballs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RangeEnemy : BaseEnemy
{
    public enum RangeEnemyStates
    {
        /// <summary>
        /// Numbering continues after BaseEnemyStates so these share the int state space without
        /// collisions.
        /// </summary>
        RangeAttackIn = (int)BaseEnemyStates.Count,
        RangeAttackLoop,
        RangeAttackOut,
        RangeAttackThrow,
        AngryAttack,
        Count
    }

	public GameObject mFireBall;

	public Transform mFireBallStartingPos;

	private EnemyRangeAttackIn mEnemyRangeAttackIn;

	private EnemyRangeAttackLoop mEnemyRangeAttackLoop;

    private EnemyRangeAttackOut mEnemyRangeAttackOut;

    private EnemyRangeAttackThrow mEnemyRangeAttackThrow;

    private EnemyAngryAttack mEnemyAngryAttack;

    private HurtStateMachine mHurtStateMachine;
    
    /// <summary>
    /// Throws since the last unpool; the cap is the base stat's Hp.
    /// </summary>
    private int mFireBallThrownCount = 0;

    private Queue<GameObject> mLaunchedFireBall = new Queue<GameObject>();

    public int FireBallThrownCount
    {
        get { return mFireBallThrownCount; }
    }
	
	protected override void Awake()
	{
		base.Awake();

        mEnemyAngryAttack = GetComponent<EnemyAngryAttack>();
		mEnemyRangeAttackIn = GetComponent<EnemyRangeAttackIn>();
		mEnemyRangeAttackLoop = GetComponent<EnemyRangeAttackLoop>();
		mEnemyRangeAttackOut = GetComponent<EnemyRangeAttackOut>();
		mEnemyRangeAttackThrow = GetComponent<EnemyRangeAttackThrow>();
		mHurtStateMachine = GetComponent<HurtStateMachine>();

        BindComponentToStates(RangeEnemyStates.RangeAttackIn);

        BindAnimatorParametersToStates(new System.Enum[]
        {
            RangeEnemyStates.RangeAttackIn,
            RangeEnemyStates.RangeAttackLoop,
            RangeEnemyStates.RangeAttackOut,
            RangeEnemyStates.RangeAttackThrow,
            RangeEnemyStates.AngryAttack
        } );

		// Idle starts a new attack only while throws remain.
		AddTransition(BaseEnemyStates.Idle, RangeEnemyStates.RangeAttackIn, () => mEnemyIdle.TimeSinceEnter > mEnemyIdle.mDuration && mFireBallThrownCount < mBaseStat.m_Hp);
        AddTransition(RangeEnemyStates.AngryAttack, BaseEnemyStates.Inactive, () => mEnemyAngryAttack.TimeSinceEnter > mEnemyAngryAttack.mDuration);
	    AddTransition(RangeEnemyStates.RangeAttackIn, RangeEnemyStates.RangeAttackLoop, () => mEnemyRangeAttackIn.TimeSinceEnter > mEnemyRangeAttackIn.mDuration);
	    AddTransition(RangeEnemyStates.RangeAttackOut, BaseEnemyStates.Idle, () => mEnemyRangeAttackOut.TimeSinceEnter > mEnemyRangeAttackOut.mDuration);
		// Throw goes to Out once the cap is reached, else back to Loop; with Hp 3 the third throw
		// leads to Out.
		AddTransition(RangeEnemyStates.RangeAttackThrow, RangeEnemyStates.RangeAttackOut, () => mEnemyRangeAttackThrow.TimeSinceEnter > mEnemyRangeAttackThrow.mDuration && mFireBallThrownCount >= mBaseStat.Hp);
		AddTransition(RangeEnemyStates.RangeAttackThrow, RangeEnemyStates.RangeAttackLoop, () => mEnemyRangeAttackThrow.TimeSinceEnter > mEnemyRangeAttackThrow.mDuration && mFireBallThrownCount < mBaseStat.Hp);
		// Loop waits TimeBetweenAttack, then throws again or exits depending on the count.
		AddTransition(RangeEnemyStates.RangeAttackLoop, RangeEnemyStates.RangeAttackThrow, () => mEnemyRangeAttackLoop.TimeSinceEnter > mBaseStat.TimeBetweenAttack && mFireBallThrownCount < mBaseStat.Hp);
		AddTransition(RangeEnemyStates.RangeAttackLoop, RangeEnemyStates.RangeAttackOut, () => mEnemyRangeAttackLoop.TimeSinceEnter > mBaseStat.TimeBetweenAttack && mFireBallThrownCount >= mBaseStat.Hp);
        // Leave needs the cap reached and every launched fireball pooled, and is skipped while in
        // Death.
        AddTransition(RangeEnemyStates.RangeAttackLoop, BaseEnemyStates.Leave, () => mFireBallThrownCount >= mBaseStat.Hp && mLaunchedFireBall.Count <= 0 && GetCurrentState() != (int)BaseEnemyStates.Death);
        AddTransition(BaseEnemyStates.Leave, BaseEnemyStates.Inactive, () => mEnemyLeave.TimeSinceEnter > mEnemyLeave.mDuration);
        AddTransition(BaseEnemyStates.Idle, BaseEnemyStates.Leave, () => mFireBallThrownCount >= mBaseStat.Hp && mLaunchedFireBall.Count <= 0 && GetCurrentState() != (int)BaseEnemyStates.Death);
	}
	

    public override void HandleTrailHit(int i_Damage)
    {       
        if (IsDead)
        {
            return;
        }

        foreach (var lFireball in mLaunchedFireBall)
        {
            if (lFireball == null) continue;

            var lScriptFireball = lFireball.GetComponent<Fireball>();

            // Any queued fireball that was redirected at this enemy less than 0.25 s ago cancels
            // the trail hit entirely.
            if (lScriptFireball.Target.gameObject == lScriptFireball.Thrower.gameObject && lScriptFireball.TargetTime < 0.25f)
            {
                return;
            }
        }

	    if (GetCurrentState() != (int)RangeEnemyStates.AngryAttack)
	    {
	        FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_dg_slash, gameObject);
	    }
	    
        // A leaving enemy is not pulled back into AngryAttack.
        if (GetCurrentState() != (int)BaseEnemyStates.Leave)
        {
            SetState((int)RangeEnemyStates.AngryAttack);
            SpawnRedXFX();
        }
    }

    protected override void HandleHurt()
    {
        base.HandleHurt();

        mHurtStateMachine.HandleHurt();

        FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_dg_hurt, gameObject);
    }

    public override void Despawn()
    {
        KillAllFireball();

        base.Despawn();
    }

    // Kill all existing fireball
    private void KillAllFireball()
    {
        // Each KillFireball dequeues one, so the loop ends when the queue is empty.
        while (mLaunchedFireBall.Count > 0)
        {
            KillFireball();
        }
    }

	public void ThrowFireball()
	{
        if (IsDead)
        {
            return;
        }

		// If the pool returns nothing, no throw happens and the count is unchanged.
		GameObject lFireBall = PoolManager.Instance.GetObjectForType(mFireBall.name);

		if (lFireBall == null)
		{
			return;
		}

        ++mFireBallThrownCount;

		lFireBall.transform.parent = transform;
		lFireBall.transform.rotation = transform.rotation;

	    // The starting point's world offset from the enemy is rotated into the enemy's local axes
	    // for localPosition.
	    lFireBall.transform.localPosition = transform.InverseTransformDirection(mFireBallStartingPos.position - transform.position);
	    
	    Fireball lFireballScript = lFireBall.GetComponent<Fireball>();
	    // Resolves to this same component.
	    lFireballScript.Thrower = GetComponent<RangeEnemy>();

		// true hides the reflect variant of the repulse effect.
		lFireballScript.SpawnRepulseFX(true);

        mLaunchedFireBall.Enqueue(lFireBall);
	}

    public void KillFireballWithDelay(float i_Delay)
    {
        // Each delayed call pools one fireball, the oldest in the queue.
        Invoke("KillFireball", i_Delay);
    }

    public void KillFireball()
    {
        if (mLaunchedFireBall.Count <= 0)
        {
            return;
        }
        
        // FIFO order: the earliest launched fireball is pooled first.
        PoolManager.Instance.PoolObject(mLaunchedFireBall.Dequeue());
    }

    public override void OnUnpool()
    {
        // Resets the count so a reused enemy gets its full number of throws.
        mFireBallThrownCount = 0;
        base.OnUnpool();
    }

	public override void Die()
	{
        // During AngryAttack, Die returns at once with no sound and no base death handling.
        if (GetCurrentState() == (int)RangeEnemyStates.AngryAttack)
            return;

        FabricManagerExt.Instance.PlaySFX_3D(FabricManagerExt.SoundEvent.en_dr_dg_dies, gameObject);

		base.Die();
    }
}
