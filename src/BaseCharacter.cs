using UnityEngine;

public class BaseCharacter : CharacterStateMachine 
{
	public float        mHurtInvincibleTime = 0.0f;
	public Animator     m_CurrentAnimator   = null;


	/// <summary>
	/// Points every skinned renderer at the environment's light probe anchor, when an
	/// EnvironmentManager exists.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		SkinnedMeshRenderer[] r_enemyMat = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach( SkinnedMeshRenderer __renderer in r_enemyMat)
		{
			if( EnvironmentManager.Instance != null)
			{
				__renderer.lightProbeAnchor = EnvironmentManager.Instance.mLightProbeAnchor;
			}
		}
	}
}
