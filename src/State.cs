using UnityEngine;

/// <summary>
/// A state component of a CharacterStateMachine, entered by the machine when its state starts.
/// </summary>
public class State : MonoBehaviour
{
	private float mEnterTime;

	/// <summary>
	/// Game seconds since the state was last entered.
	/// </summary>
	public float TimeSinceEnter
	{
		get { return Time.time - mEnterTime; }
	}

	protected virtual void Start()
	{
	}

	public virtual void Enter()
	{
		mEnterTime = Time.time;
	}
}
