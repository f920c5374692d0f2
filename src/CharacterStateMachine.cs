using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled character run by int-keyed states. The states of several enum types share one int space
/// (BaseEnemyStates 0-4, the melee and range states from 5). Each state is bound to the State
/// component named prefix + state name, and, when asked, to the Animator bool of the same name,
/// which is true while the state is current. The transitions out of the current state are checked
/// every Update in the order they were added; the first that holds is taken.
/// </summary>
public class CharacterStateMachine : AbstractPoolObject
{
	private class Transition
	{
		public int					m_From;
		public int					m_To;
		public CallbackReturn<bool>	m_Condition;
	}

	protected Animator[]				m_Animator;

	private string						m_ScriptPrefix		= string.Empty;
	private int							m_DefaultState;
	private int							m_CurrentState;
	private Dictionary<int, State>		m_States;
	private Dictionary<int, string>		m_AnimatorParameters;
	private List<Transition>			m_Transitions;

	protected override void Awake()
	{
		base.Awake();

		m_Animator				= GetComponentsInChildren<Animator>();
		m_States				= new Dictionary<int, State>();
		m_AnimatorParameters	= new Dictionary<int, string>();
		m_Transitions			= new List<Transition>();
	}

	protected virtual void Start()
	{
		SetState( m_DefaultState, true );
	}

	protected virtual void Update()
	{
		foreach( Transition __transition in m_Transitions )
		{
			if( __transition.m_From == m_CurrentState && __transition.m_Condition() )
			{
				SetState( __transition.m_To );
				return;
			}
		}
	}

	public override void OnPool()
	{
	}

	public override void OnUnpool()
	{
	}

	protected void SetScriptPrefix( string i_Prefix )
	{
		m_ScriptPrefix = i_Prefix;
	}

	/// <summary>
	/// Binds every value of the state's enum type to its component and makes it the current state.
	/// </summary>
	protected void SetDefaultState( Enum i_State )
	{
		BindComponentToStates( i_State );
		m_DefaultState = m_CurrentState = Convert.ToInt32( i_State );
	}

	/// <summary>
	/// Binds every value of the state's enum type to the component named prefix + value name, when
	/// this object holds one.
	/// </summary>
	protected void BindComponentToStates( Enum i_State )
	{
		foreach( Enum __state in Enum.GetValues( i_State.GetType() ) )
		{
			Type __type = GetType().Assembly.GetType( m_ScriptPrefix + __state );
			State __component = __type != null ? gameObject.GetComponent( __type ) as State : null;
			if( __component != null )
			{
				m_States[ Convert.ToInt32( __state ) ] = __component;
			}
		}
	}

	protected void BindAnimatorParametersToStates( Enum[] i_States )
	{
		foreach( Enum __state in i_States )
		{
			m_AnimatorParameters[ Convert.ToInt32( __state ) ] = __state.ToString();
		}
	}

	protected void AddTransition( Enum i_From, Enum i_To, CallbackReturn<bool> i_Condition )
	{
		Transition __transition = new Transition();
		__transition.m_From			= Convert.ToInt32( i_From );
		__transition.m_To			= Convert.ToInt32( i_To );
		__transition.m_Condition	= i_Condition;
		m_Transitions.Add( __transition );
	}

	/// <summary>
	/// Asking for the current state does nothing unless i_Reenter is true, which enters it again.
	/// </summary>
	protected void SetState( int i_State, bool i_Reenter = false )
	{
		if( i_State == m_CurrentState && !i_Reenter )
		{
			return;
		}

		SetAnimatorParameter( m_CurrentState, false );
		m_CurrentState = i_State;
		SetAnimatorParameter( m_CurrentState, true );

		State __state;
		if( m_States.TryGetValue( m_CurrentState, out __state ) )
		{
			__state.Enter();
		}
	}

	public int GetCurrentState()
	{
		return m_CurrentState;
	}

	private void SetAnimatorParameter( int i_State, bool i_Value )
	{
		string __parameter;
		if( !m_AnimatorParameters.TryGetValue( i_State, out __parameter ) )
		{
			return;
		}

		foreach( Animator __animator in m_Animator )
		{
			__animator.SetBool( __parameter, i_Value );
		}
	}
}
