using UnityEngine;
using System;

/// <summary>
/// Runs the enemy hurt animation states.
/// </summary>
public class HurtStateMachine : CharacterStateMachine
{
	// enum used for switching states
	public enum HurtStates
	{
		// do not change first item InactiveHurt is always the first behavior to be executed in behavior tree
		InactiveHurt,
		Hurt,
		Count,
	};
	
	private const string SCRIPT_PREFIX = "Enemy";
	private EnemyHurt mEnemyHurt;

	protected override void Awake()
	{
		base.Awake();
		mEnemyHurt = GetComponent<EnemyHurt>();

		SetScriptPrefix(SCRIPT_PREFIX);
		SetDefaultState(HurtStates.InactiveHurt);

		BindAnimatorParametersToStates(new Enum[] { 
			HurtStates.InactiveHurt,
			HurtStates.Hurt,
		} );
		// Hurt returns to InactiveHurt once the time spent in the state exceeds the EnemyHurt
		// duration.
		AddTransition(HurtStates.Hurt, HurtStates.InactiveHurt, delegate { return mEnemyHurt.TimeSinceEnter > mEnemyHurt.mDuration; } );
	}

	protected override void Start()
	{
		base.Start();

		// Gives every layer of the first animator full weight; m_Animator must hold at least one
		// entry.
		for (int i = 0; i < m_Animator[0].layerCount; i++)
		{
			m_Animator[0].SetLayerWeight(i, 1.0f);
		}
	}

	public void HandleHurt()
	{
		this.SetState((int)HurtStates.Hurt, true);
	}
}
