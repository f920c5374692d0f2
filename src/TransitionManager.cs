using UnityEngine;

/// <summary>
/// The fade between screens. A transition in covers the screen over m_TransitionInTime, a transition out
/// reveals it over m_TransitionOutTime; each then calls its callback once. A new transition replaces the
/// running one.
/// </summary>
public class TransitionManager : MonoBehaviour
{
	public float m_TransitionInTime = 0.25f;
	public float m_TransitionOutTime = 0.25f;

	private static TransitionManager s_Instance;

	/// <summary>
	/// 0 when the screen shows, 1 when it is covered.
	/// </summary>
	private float m_Cover;
	private float m_CoverTarget;
	private float m_CoverSpeed;
	private bool m_Running;
	private Callback m_OnDone;

	public static TransitionManager Instance
	{
		get { return s_Instance; }
	}

	private void Awake()
	{
		if (s_Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_Instance = this;
	}

	private void OnDestroy()
	{
		if (s_Instance == this)
			s_Instance = null;
	}

	public void StartTransitionIn(Callback i_OnDone)
	{
		StartTransition(1f, m_TransitionInTime, i_OnDone);
	}

	public void StartTransitionOut(Callback i_OnDone)
	{
		StartTransition(0f, m_TransitionOutTime, i_OnDone);
	}

	private void StartTransition(float i_Target, float i_Time, Callback i_OnDone)
	{
		m_CoverTarget = i_Target;
		m_CoverSpeed = i_Time > 0f ? 1f / i_Time : float.PositiveInfinity;
		m_OnDone = i_OnDone;
		m_Running = true;
	}

	private void Update()
	{
		if (!m_Running)
			return;

		float step = m_CoverSpeed * Time.deltaTime;
		if (Mathf.Abs(m_CoverTarget - m_Cover) > step)
		{
			m_Cover += m_CoverTarget > m_Cover ? step : -step;
			return;
		}

		// The callback may start the next transition, so the finished one is cleared first.
		m_Cover = m_CoverTarget;
		m_Running = false;
		Callback onDone = m_OnDone;
		m_OnDone = null;
		if (onDone != null)
			onDone();
	}
}
