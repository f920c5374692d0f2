using UnityEngine;

/// <summary>
/// Runs a level: starts the patterns of the scene's LevelInfo one after the other, a random time
/// between m_TimeMinSpawnEnemy and m_TimeMaxSpawnEnemy after the previous one is done.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public LevelInfo				mLevelInfo;

	private static LevelManager		mInstance;
	private EnemyPattern			mCurrentPattern;
	private float					mSpawnTimer;
	private int						mEnemyDoneCount;

	public static event Callback FXUltimateExplode;

	public static LevelManager Instance
	{
		get { return mInstance; }
	}

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		mSpawnTimer = Random.Range( mLevelInfo.m_TimeMinSpawnEnemy, mLevelInfo.m_TimeMaxSpawnEnemy );
	}

	void Update()
	{
		if( mCurrentPattern != null && !mCurrentPattern.IsDone )
		{
			return;
		}

		mSpawnTimer -= Time.deltaTime;
		if( mSpawnTimer > 0.0f )
		{
			return;
		}

		int lIndex = Random.Range( 0, mLevelInfo.m_Paterns.Count );
		mCurrentPattern = mLevelInfo.m_Paterns[ lIndex ].GetComponent<EnemyPattern>();
		mCurrentPattern.Spawn( mLevelInfo.m_EnemyConfigs[ lIndex ] );
		mSpawnTimer = Random.Range( mLevelInfo.m_TimeMinSpawnEnemy, mLevelInfo.m_TimeMaxSpawnEnemy );
	}

	/// <summary>
	/// Counts the level's enemies that are done, killed or gone (BaseEnemy reports each one once), and
	/// logs the count.
	/// </summary>
	public void EnemyDied()
	{
		mEnemyDoneCount++;
		Debug.Log( "[LevelManager] enemies done " + mEnemyDoneCount );
	}

	/// <summary>
	/// The ultimate attack's fireball explodes (its UltimateFX reports it).
	/// </summary>
	public void UltimateExplode()
	{
		if( FXUltimateExplode != null )
		{
			FXUltimateExplode();
		}
	}

	/// <summary>
	/// Every swipe target dies at once: the enemies, and the fireballs, which go back to their
	/// thrower.
	/// </summary>
	public void KillAllEnemy()
	{
		foreach( AbstractGameObject lObject in InputDetectionManager.Instance.GetRegisteredColliders() )
		{
			lObject.Die();
		}
	}
}
