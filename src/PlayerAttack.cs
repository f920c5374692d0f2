/*
 * Attack state: on entry it picks one of four attack animations and plays the slash sound.
 */
using UnityEngine;
using System;

public class PlayerAttack : State {
		
	private int mAttackAnimIndex;
	public float mDuration = 1.5f;

	protected override void Start () {
		base.Start();
		mAttackAnimIndex = Animator.StringToHash("AttackAnimIndex");
	}

	public override void Enter()
	{
		base.Enter();
		// The integer Random.Range excludes its maximum, so the float set is 1, 2, 3 or 4.
		GetComponent<PlayerDragon>().HeroAnimator.SetFloat(mAttackAnimIndex, float.Parse(UnityEngine.Random.Range(1,5).ToString()));
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.ps_dr_slash);
	}	

}
