/*
 * On entering this timed state, writes the bomb enemy's random animation index into a named
 * animator float, if both an animator and a name are set.
 */
using UnityEngine;

public class BombAnimState : TimedState
{
	public Animator					mAnimator;
	public string 					mVarName		= string.Empty;
	protected BombEnemy				mBombEnemy;
	
	protected virtual void Awake()
	{
		mBombEnemy = GetComponent<BombEnemy>();
	}

	public override void Enter ()
	{
		base.Enter ();

		if( mAnimator != null && mVarName != string.Empty )
		{
			mAnimator.SetFloat( mVarName, mBombEnemy.RandomAnimIndex );
		}
	}
}
