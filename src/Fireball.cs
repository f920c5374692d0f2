/*
 * Moves a pooled projectile from a RangeEnemy toward a homing target each LateUpdate. On unpool
 * the target is a random point from CameraTargetPlayer. On arrival the fireball damages the
 * player, or, after a trail or tap hit has deflected it back at its thrower, hurts the thrower
 * instead. On impact it plays its off animations and asks the thrower to pool it after half a
 * second, and mWaitingToBeKill freezes it until then. OnUnpool and OnPool add it to and remove it
 * from InputDetectionManager so trail and tap hits reach it.
 */
using UnityEngine;

public class Fireball : AbstractPoolObject
{
    private RangeEnemy mThrower;

    private Transform mTarget;

    private float mLastChangeTargetTime;

    public RangeEnemy Thrower
    {
        get { return mThrower; }
        set { mThrower = value; }
    }

    public Transform Target
    {
        get { return mTarget; }
        set 
        { 
            mTarget = value;
            // Stamping the time here makes TargetTime the number of seconds since the last
            // retarget; RangeEnemy reads it just after a deflect.
            mLastChangeTargetTime = Time.time;
        }
    }

    public float TargetTime
    {
        get { return Time.time - mLastChangeTargetTime; }
    }

    public float mHitTargetDistance;

	public Animation mFXForward;

	public Animation mFXBackward;

	public string mAnimOn;

	public string mAnimOff;

    private GameObject mRepulseFX;

    public GameObject mFXAttackHit;

    public GameObject mFXReflectHit;

    public string mFXRepulseName;

    public string mFXAttackRepulseName;

    public string mFXReflectRepulseName;
	
    /// <summary>
    /// True until deflected; chooses who takes the damage on arrival.
    /// </summary>
    private bool mTargetIsPlayer = true;

	/// <summary>
	/// Set on impact; stops movement and blocks further deflects until OnUnpool clears it.
	/// </summary>
	private bool mWaitingToBeKill;

	private void LateUpdate()
	{
		if (mWaitingToBeKill) return;

		Vector3 lTowardTarget = mTarget.position - transform.position;

		// Squared lengths avoid a square root; a hit is registered within mHitTargetDistance.
		if (lTowardTarget.sqrMagnitude < mHitTargetDistance * mHitTargetDistance)
		{
		    if (mTargetIsPlayer)
		    {
                PlayerCharacter.Instance.HandleHit(mThrower.CurrentStat.Atk, ApplicationConfig.ENEMY.RangeSolider, ApplicationConfig.HitType.None);
                mFXAttackHit.SetActive(true);
		    }
            else
            {
                mThrower.Hurt(1);
                mFXReflectHit.SetActive(true);
            }
			mFXBackward.Play(mAnimOff);
			mFXForward.Play(mAnimOff);
            // The thrower's KillFireball dequeues its oldest launched fireball after the delay.
            mThrower.KillFireballWithDelay(0.5f);

			mWaitingToBeKill = true;
			
		}
		else
		{
			Vector3 lVelocity = lTowardTarget.normalized * (mThrower.CurrentStat.FireballSpeed * Time.deltaTime);

			// The step is computed in world space but applied to localPosition under the thrower,
			// so it is converted to the parent's local axes.
			Vector3 localVelocity = this.transform.parent.InverseTransformDirection(lVelocity);
			transform.localPosition += localVelocity;
		}

	}

	private void HandleHit(int i_Damage)
	{
        if (mWaitingToBeKill)
        {
            return;
        }

        // Once aimed back at its thrower, further hits on the fireball are ignored.
        if (Target == mThrower.transform)
        {
            return;
        }

        if (GetComponent<MeshRenderer>() != null)
        {
            GetComponent<MeshRenderer>().material.SetColor("_Color", Color.blue);
        }

        // Each deflect adds one to the global DEFLECTFIREBALL quantity mission.
        var lDeflectFireballMission = new QuantityBasedMissionStruct(MissionConfig.ITEM.DEFLECTFIREBALL, 1, 0);
        MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, lDeflectFireballMission);
        // false makes SpawnRepulseFX hide the mFXAttackRepulseName child.
        SpawnRepulseFX(false);
		mFXForward.Play(mAnimOff);
		mFXBackward.Play(mAnimOn);
		// Going through the property restarts TargetTime.
		Target = mThrower.transform;
        mTargetIsPlayer = false;

        FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ps_dr_deflect);
	}

    public override void HandleTrailHit(int i_Damage)
    {
        HandleHit(i_Damage);
        base.HandleTrailHit(i_Damage);
    }

    public override void HandleTapHit(int i_Damage)
    {
        HandleHit(i_Damage);
        base.HandleTapHit(i_Damage);
    }

    public override void OnPool()
    {
        InputDetectionManager.Instance.RemoveCollisionObject(this);
        InputDetectionManager.Instance.RemoveTapObject(this);

		mFXForward.Play(mAnimOff);
		mFXBackward.Play(mAnimOff);
    }

    public override void OnUnpool()
    {
        InputDetectionManager.Instance.AddCollisionObject(this);
        InputDetectionManager.Instance.AddTapObject(this);
        
		mFXForward.Play(mAnimOn);

        if (GetComponent<MeshRenderer>() != null)
        {
            GetComponent<MeshRenderer>().material.SetColor("_Color", Color.red);
        }

        mTargetIsPlayer = true;
        // Without a CameraTargetPlayer, Target keeps whatever it held before pooling.
        if (CameraTargetPlayer.Instance != null)
        {
            Target = CameraTargetPlayer.Instance.GetRandomTarget();
        }

        mWaitingToBeKill = false;

        mFXAttackHit.SetActive(false);
        mFXReflectHit.SetActive(false);
    }

    public override void Die()
    {
        mThrower.KillFireball();
    }

    /// <summary>
    /// Keeps at most one repulse effect per fireball by pooling any earlier one first. It then
    /// fetches a pooled effect, hides one of its two child variants (true hides the reflect child),
    /// places it at the fireball, parents it to the main camera and pools it again after three
    /// seconds.
    /// </summary>
    public void SpawnRepulseFX(bool i_IsAttack)
    {
        if (mRepulseFX != null)
        {
            KillRepulseFX();
        }

        mRepulseFX = PoolManager.Instance.GetObjectForType(mFXRepulseName);

        var lFX = i_IsAttack ? mFXReflectRepulseName : mFXAttackRepulseName;
        mRepulseFX.transform.FindChild(lFX).gameObject.SetActive(false);

        mRepulseFX.transform.position = transform.position;
        mRepulseFX.transform.parent = Camera.main.transform;
        mRepulseFX.transform.localRotation = Quaternion.identity;

        Invoke("KillRepulseFX", 3);
    }

    protected void KillRepulseFX()
    {
        if (mRepulseFX == null) return;

        // Both variants are re-enabled before pooling so the next user starts with both children
        // active.
        mRepulseFX.transform.FindChild(mFXReflectRepulseName).gameObject.SetActive(true);
        mRepulseFX.transform.FindChild(mFXAttackRepulseName).gameObject.SetActive(true);

        PoolManager.Instance.PoolObject(mRepulseFX);
        mRepulseFX = null;
    }
}
