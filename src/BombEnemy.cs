using UnityEngine;

/// <summary>
/// The bomb enemy. Each spawn picks one of its mAnimCount animation variants, which its
/// BombAnimState states pass to their Animator.
/// </summary>
public class BombEnemy : BaseEnemy
{
	public int		mAnimCount			= 1;

	private float	mRandomAnimIndex;

	public float RandomAnimIndex
	{
		get { return mRandomAnimIndex; }
	}

	public override void Init()
	{
		base.Init();

		mRandomAnimIndex = Random.Range( 0, mAnimCount );
	}
}
