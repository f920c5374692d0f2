using UnityEngine;

/// <summary>
/// Base of the game's swipe and tap targets (enemies, fireballs, pooled objects). InputDetectionManager
/// tests swipes and taps against PositionCollision with a cube of m_CollisionSize; the hit is then
/// handed on through HandleTrailHit or HandleTapHit.
/// </summary>
public abstract class AbstractGameObject : MonoBehaviour
{
	#region MEMBERS
	/// <summary>
	/// Side of the cube, in world units, that swipes and taps are tested against.
	/// </summary>
	public float m_CollisionSize = 1f;

	protected Animation m_Animation;
	#endregion

	#region ACCESSORS
	/// <summary>
	/// World point that swipes and taps are tested against: the object's own position.
	/// </summary>
	public Vector3 PositionCollision
	{
		get { return transform.position; }
	}
	#endregion

	#region MONOBEHAVIOUR FUNCTIONS
	protected virtual void Awake()
	{
	}

	protected virtual void OnDestroy()
	{
	}
	#endregion

	#region HIT HANDLING
	/// <summary>
	/// Called when a swipe trail crosses the object; subclasses apply the damage.
	/// </summary>
	public virtual void HandleTrailHit(int i_Damage)
	{
	}

	/// <summary>
	/// Called when a tap lands on the object; subclasses apply the damage.
	/// </summary>
	public virtual void HandleTapHit(int i_Damage)
	{
	}

	public virtual void Die()
	{
	}
	#endregion
}
