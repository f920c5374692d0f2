using UnityEngine;

/// <summary>
/// A group of spawners that the level starts together, with the level's config of each enemy type
/// for this pattern. It is done once every enemy it spawned is despawned.
/// </summary>
public class EnemyPattern : MonoBehaviour
{
	private LevelInfo.RangeConfig	mConfig;
	private int						mEnemyCount;

	public bool IsDone
	{
		get { return mEnemyCount <= 0; }
	}

	/// <summary>
	/// i_Config.m_Range holds, for each ENEMY value, the index of the enemy's config to use.
	/// </summary>
	public void Spawn( LevelInfo.RangeConfig i_Config )
	{
		mConfig = i_Config;

		EnemySpawner[] lSpawners = GetComponentsInChildren<EnemySpawner>();
		mEnemyCount = lSpawners.Length;
		foreach( EnemySpawner lSpawner in lSpawners )
		{
			lSpawner.Spawn( this );
		}
	}

	/// <summary>
	/// -1 when the level gives no config for the type, which keeps the enemy's previous stats.
	/// </summary>
	public int GetConfig( ApplicationConfig.ENEMY i_Type )
	{
		if( mConfig == null || (int)i_Type < 0 || (int)i_Type >= mConfig.m_Range.Length )
		{
			return -1;
		}

		return mConfig.m_Range[ (int)i_Type ];
	}

	public void EnemyDespawned()
	{
		mEnemyCount--;
	}
}
