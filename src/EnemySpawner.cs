using UnityEngine;

/// <summary>
/// One place of a pattern. Spawn takes the enemy from the pool and starts it here; once the enemy is
/// back in its Inactive state it is despawned, and Despawn returns it to the pool.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
	public GameObject		mEnemy;

	private BaseEnemy		mSpawnedEnemy;
	private bool			mEnemyStarted;

	public void Spawn( EnemyPattern i_Pattern )
	{
		GameObject lEnemy = PoolManager.Instance.GetObjectForType( mEnemy.name );
		lEnemy.transform.parent = transform;
		lEnemy.transform.localPosition = Vector3.zero;
		lEnemy.transform.localRotation = Quaternion.identity;

		mSpawnedEnemy = lEnemy.GetComponent<BaseEnemy>();
		mEnemyStarted = false;
		mSpawnedEnemy.Spawner = this;
		mSpawnedEnemy.Pattern = i_Pattern;
		mSpawnedEnemy.Init();
	}

	void Update()
	{
		if( mSpawnedEnemy == null )
		{
			return;
		}

		// The enemy is Inactive until its first Update enters Spawn, so only a return to Inactive
		// ends its run.
		if( mSpawnedEnemy.GetCurrentState() != (int)BaseEnemy.BaseEnemyStates.Inactive )
		{
			mEnemyStarted = true;
		}
		else if( mEnemyStarted )
		{
			mSpawnedEnemy.Despawn();
		}
	}

	public void Despawn()
	{
		PoolManager.Instance.PoolObject( mSpawnedEnemy.gameObject );
		mSpawnedEnemy = null;
	}
}
