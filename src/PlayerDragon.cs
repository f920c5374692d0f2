using UnityEngine;

/// <summary>
/// The hero's dragon: its Animator and the head the ultimate attack starts from.
/// </summary>
public class PlayerDragon : MonoBehaviour
{
	public Animator		mHeroAnimator;
	public Transform	mDragonHead;

	public Animator HeroAnimator
	{
		get { return mHeroAnimator; }
	}
}
