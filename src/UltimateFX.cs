using UnityEngine;

/// <summary>
/// On the ultimate attack's fireball effect: the fireball explodes mExplodeTime seconds after it is
/// spawned, and LevelManager reports the explosion through FXUltimateExplode. The effect lives
/// 3 seconds, so the explosion must come before.
/// </summary>
public class UltimateFX : MonoBehaviour
{
	public float	mExplodeTime	= 1.0f;

	void Start()
	{
		Invoke("Explode", mExplodeTime);
	}

	void Explode()
	{
		LevelManager.Instance.UltimateExplode();
	}
}
