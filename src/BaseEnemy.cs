/*
 * Runs one pooled enemy through spawn, idle, leave and death states and applies slash damage to
 * it. Init loads stats through the pattern and hides the meshes, and the following Update enters
 * Spawn and shows them. Hurt scales damage by defence, starts an invincibility window, and then
 * either plays a hurt effect or reports the kill to missions and calls Die, which pays coins and
 * enters Death. Unpooling registers the enemy with the input manager and pooling unregisters it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BaseEnemy : BaseCharacter 
{
	// Scripts in this class all share the same prefix for auto binding.

	protected const string                  SCRIPT_PREFIX = "Enemy";
	public enum BaseEnemyStates
	{
		Inactive = 0,
		Spawn,
		Idle,
		Leave,
		Death,

		Count,
	}

	public ApplicationConfig.ENEMY mEnemyType = ApplicationConfig.ENEMY.None;
	public List<EnemyStat>		   mEnemyConfigs;
	public SkinnedMeshRenderer[]   mVisual;
	public MeshRenderer			   mWeaponVisual;
	public string 				   mRedXFXName	  = string.Empty;

	protected EnemyIdle			   mEnemyIdle;
	protected EnemySpawn		   mEnemySpawn;
	protected EnemyLeave		   mEnemyLeave;
	protected EnemyDeath		   mEnemyDeath;

	private EnemySpawner			mSpawner;
	private EnemyPattern			mEnemyPattern;
	private bool					mIsDead		  = false;
	/// <summary>
	/// Rebuilt from mBaseStat by GetCurrentStat; Hurt lowers its Hp and Init resets that Hp from
	/// mBaseStat.
	/// </summary>
	protected EnemyStat				mCurrentStat;
	protected EnemyStat				mBaseStat;
	/// <summary>
	/// Set by Init and consumed by the next Update, which enters Spawn and shows the meshes.
	/// </summary>
	private bool					mSpawnNextFrame	= false;
	private GameObject				mHurtDeathFX	= null;
	private GameObject 				mRedXFX			= null;
	public GameObject				mDeathFX		= null;

	[HideInInspector] 
	public float					mInvincibleTimer = 0.0f;

	// Public Accessor

	public EnemySpawner Spawner
	{
		set { mSpawner = value; }
	}

	public EnemyPattern Pattern
	{
		get { return mEnemyPattern; }
		set { mEnemyPattern = value; }
	}

	public bool IsDead
	{
		get { return mIsDead; }
	}

	public EnemyStat BaseStat
	{
		get { return mBaseStat; }
		set { mBaseStat = value; }
	}

	public EnemyStat CurrentStat
	{
		get { return mCurrentStat; }
		set { mCurrentStat = value; }
	}

	/// <summary>
	/// Hurt calls Die only after Hp falls to 0.001 or below, so an enemy killed through Hurt
	/// reports false here, while one sent to Die with Hp left reports true.
	/// </summary>
	public bool WasKilledByUltimateAttack
	{
		get
		{
			return mCurrentStat.Hp > 0.001f;
		}
	}

	protected override void Awake()
	{
		base.Awake ();

		mEnemyIdle  = GetComponent<EnemyIdle>();
		mEnemySpawn = GetComponent<EnemySpawn>();
		mEnemyDeath = GetComponent<EnemyDeath>();
		mEnemyLeave = GetComponent<EnemyLeave>();

		// Both transitions below read these two components, so without them no states, bindings or
		// transitions are registered.
		if( mEnemySpawn == null || mEnemyDeath == null )
		{
			return;
		}
	
		SetScriptPrefix( SCRIPT_PREFIX );	
		SetDefaultState( BaseEnemyStates.Inactive );
		BindAnimatorParametersToStates( new System.Enum[]
		{
			BaseEnemyStates.Idle,
			BaseEnemyStates.Spawn,
			BaseEnemyStates.Inactive,
			BaseEnemyStates.Death,
			BaseEnemyStates.Leave,
		} );
		
		// Spawn and Death end on their own after their durations; Idle and Leave have no
		// transition here.
		AddTransition( BaseEnemyStates.Spawn, BaseEnemyStates.Idle, delegate()
		{
			return mEnemySpawn.TimeSinceEnter > mEnemySpawn.mDuration;
		} );
		
		AddTransition( BaseEnemyStates.Death, BaseEnemyStates.Inactive, delegate()
		{
			return mEnemyDeath.TimeSinceEnter > mEnemyDeath.mDuration;
		} );

		mRedXFX = null;
	}

	protected override void Update ()
	{
		base.Update ();

		CheckSpawn();
	
		// Decremented only while positive, so it stops at the first value at or below zero.
		if( mInvincibleTimer <= 0.0f )
		{
			return;
		}
		
		mInvincibleTimer -= Time.deltaTime;
	}

	public void ShowTutorial()
	{
		// Melee help is the fallback for every type other than Bomb and RangeSolider.
		HelpManager.HelpType ht = HelpManager.HelpType.Meelee;

		if( mEnemyType == ApplicationConfig.ENEMY.Bomb)
		{
			ht = HelpManager.HelpType.Bomb;
		}
		else if(mEnemyType == ApplicationConfig.ENEMY.RangeSolider)
		{
			ht = HelpManager.HelpType.Dragon;
		}

		HelpManager.Instance.ShowTuto(ht);
	}

	public override void HandleTrailHit( int i_Damage )
	{
		Hurt( i_Damage );

		base.HandleTrailHit( i_Damage );
	}

	public void Hurt( int i_Damage )
	{
		// Hits landing within mHurtInvincibleTime of the last accepted hit are dropped, as are
		// hits on a dead enemy.
		if( mInvincibleTimer > 0.0f || mIsDead )
		{
			return;
		}

		if(mSpawner == null )
		{
			return;
		}

		mInvincibleTimer = mHurtInvincibleTime;

		// Def is the fraction of damage blocked: 10 damage at Def 0.25 removes 7.5 Hp, and Def 1
		// removes none.
		mCurrentStat.Hp -= (i_Damage * (1.0f - mCurrentStat.Def));
		// Both kill missions are notified before Die, once per kill, since mIsDead then blocks
		// further hits.
		if( mCurrentStat.Hp <= 0.001f )
		{
			QuantityBasedMissionStruct missionData = new QuantityBasedMissionStruct( MissionConfig.ITEM.DEFEAT_ENEMIES, 1.0f, 0 );
			MissionManager.Instance.Notify( MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, missionData );

			missionData = new QuantityBasedMissionStruct( MissionConfig.ITEM.DISPATCH_ENEMIES, 1.0f, 0 );
			MissionManager.Instance.Notify( MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, missionData );

			Die();
		}
		else
		{
			HandleHurt();
		}
	}

	protected virtual void HandleHurt()
	{
		SpawnHurtDeathFX( true );
	}

	protected void SpawnHurtDeathFX( bool i_Hurt )
	{
		// Each enemy keeps at most one hurt or death effect, so any current one is pooled before
		// the next is fetched.
		if( mHurtDeathFX != null )
		{
			KillHurtDeathFX();
		}

		mHurtDeathFX = PoolManager.Instance.GetObjectForType( PlayerCharacter.Instance.GetHurtDeathFXName(), true );
		mHurtDeathFX.transform.parent = transform;
		mHurtDeathFX.transform.localPosition = Vector3.zero;
		mHurtDeathFX.transform.localRotation = Quaternion.identity;

		string anim = i_Hurt ? PlayerCharacter.Instance.mFXHurtAnim : PlayerCharacter.Instance.mFXDeathAnim;
		mHurtDeathFX.animation.Play( anim );

		// The earlier effect's pending removal would cut this one short.
		CancelInvoke("KillHurtDeathFX");
		Invoke("KillHurtDeathFX", 2.0f);
	}

	protected void KillHurtDeathFX()
	{
		if ( mHurtDeathFX == null )
		{
			return;
		}

		PoolManager.Instance.PoolObject( mHurtDeathFX );
		mHurtDeathFX = null;
	}
	
	protected void SpawnRedXFX()
	{
		// Fetched from the pool once and reused until KillRedXFX pools it; each call re-parents,
		// resets and shows it, and schedules that kill three seconds later.
		if( mRedXFX == null)
		{
			mRedXFX = PoolManager.Instance.GetObjectForType( mRedXFXName, true );
		}

		mRedXFX.transform.parent = transform;
		mRedXFX.transform.localPosition = Vector3.zero;
		mRedXFX.transform.localRotation = Quaternion.Euler(0,180,0);
		mRedXFX.transform.localScale	= Vector3.one;
		
		mRedXFX.SetActive(true);
		Invoke("KillRedXFX", 3.0f);
	}
	
	protected void KillRedXFX()
	{
		if ( mRedXFX == null )
		{
			return;
		}
		
		PoolManager.Instance.PoolObject( mRedXFX );
		mRedXFX = null;

	}

	public override void Die()
	{
		base.Die ();

			
		// Once the enemy is in Death, repeated calls stop here, so coins, the death effect and the
		// level's death count come once per death; base.Die still runs each time.
		if( GetCurrentState() == (int)BaseEnemyStates.Death )
		{
			return;
		}

		PlayerCharacter.Instance.AddCoin( mBaseStat.CoinsGiven );

		mIsDead = true;

		SpawnHurtDeathFX( false );

		LevelManager.Instance.EnemyDied( );

		SetState( (int)BaseEnemyStates.Death, false );
	}

	public virtual void Despawn()
	{
		if( mSpawner == null )
		{
			return;
		}

		// A dead enemy was already counted by Die, so only a living one is reported here.
		if( !mIsDead )
		{
			LevelManager.Instance.EnemyDied( );
		}

		mSpawner.Despawn();

		Pattern.EnemyDespawned();
	}

	public override void OnPool ()
	{
		// The input manager queues this removal and applies it at the end of its Update.
		InputDetectionManager.Instance.RemoveCollisionObject(this);
		KillHurtDeathFX();
	}
	
	public override void OnUnpool ()
	{
		InputDetectionManager.Instance.AddCollisionObject(this);
		ShowTutorial();
	}

	public virtual void Init()
	{
		// Pattern must be assigned before Init, because the stats are looked up through it and Hp
		// is reset from the resulting mBaseStat.
		GetCurrentStat();
		HideVisual();

		mIsDead 			= false;
		mCurrentStat.Hp 	= mBaseStat.Hp;
		mInvincibleTimer 	= 0.0f;
		mSpawnNextFrame		= true;
	}

	private void CheckSpawn()
	{
		if( mSpawnNextFrame )
		{
			SetState((int)BaseEnemyStates.Spawn, true );
			mSpawnNextFrame = false;
			ShowVisual();
		}
	}

	private void GetCurrentStat()
	{
		int baseStatIndex = Pattern.GetConfig( mEnemyType );
		
		// An index out of range keeps whatever stats were set before.
		if( baseStatIndex >= 0 && baseStatIndex < mEnemyConfigs.Count )
		{
			mBaseStat = mEnemyConfigs[ baseStatIndex ];
			mCurrentStat = new EnemyStat( mBaseStat );
		}
	}

	public void HideVisual()
	{
		for(int i =0; i < mVisual.Length; i++)
		{
			mVisual[ i ].enabled = false;
		}

		if(mWeaponVisual != null)
		{
			mWeaponVisual.enabled = false;
		}
	}
	
	public void ShowVisual()
	{
		for(int i =0; i < mVisual.Length; i++)
		{
			mVisual[ i ].enabled = true;
		}
		
		if(mWeaponVisual != null)
		{
			mWeaponVisual.enabled = true;
		}
	}

}
