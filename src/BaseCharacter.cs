/*
 * On start, points every skinned mesh renderer under this object at the environment's light probe
 * anchor, when an environment manager exists.
 */
using UnityEngine;

public class BaseCharacter : CharacterStateMachine 
{
	public float        mHurtInvincibleTime = 0.0f;
	public Animator     m_CurrentAnimator   = null;


	protected override void Start()
	{
		base.Start();

		SkinnedMeshRenderer[] renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach( SkinnedMeshRenderer __renderer in renderers)
		{
			if( EnvironmentManager.Instance != null)
			{
				__renderer.lightProbeAnchor = EnvironmentManager.Instance.mLightProbeAnchor;
			}
		}
	}
}
