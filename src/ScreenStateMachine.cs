using System.Collections.Generic;

/// <summary>
/// The states of a screen or popup, by number: entering a state calls its enter callback, and each
/// update calls the current state's update callback.
/// </summary>
public class ScreenStateMachine
{
	private Dictionary<int, Callback> m_EnterCallbacks = new Dictionary<int, Callback>();
	private Dictionary<int, Callback> m_UpdateCallbacks = new Dictionary<int, Callback>();
	private int m_CurrentState;

	public void AddState(int i_State, Callback i_Enter, Callback i_Update)
	{
		m_EnterCallbacks[i_State] = i_Enter;
		m_UpdateCallbacks[i_State] = i_Update;
	}

	public void SetState(int i_State)
	{
		m_CurrentState = i_State;

		Callback enter;
		if (m_EnterCallbacks.TryGetValue(i_State, out enter) && enter != null)
			enter();
	}

	public void Update()
	{
		Callback update;
		if (m_UpdateCallbacks.TryGetValue(m_CurrentState, out update) && update != null)
			update();
	}
}
