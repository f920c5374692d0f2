using UnityEngine;

/// <summary>
/// The hero in a level. It strikes what the swipe and tap detection reports with the hero's attack,
/// takes the enemies' hits on the current hero's stats, regenerates health and power, and earns the
/// coins of the enemies it kills. A slash enters its Attack state.
/// </summary>
public class PlayerCharacter : BaseCharacter
{
	public enum PlayerStates
	{
		Idle = 0,
		Attack,
	}

	private const string SCRIPT_PREFIX = "Player";

	public PlayerDragon				m_ScriptPlayerDragon;
	public string					mFXHurtDeathName	= string.Empty;
	public string					mFXHurtAnim			= string.Empty;
	public string					mFXDeathAnim		= string.Empty;

	private static PlayerCharacter	mInstance;
	private PlayerAttack			mPlayerAttack;
	private FollowSpline			mFollowSpline;
	private bool					mIsInvincible		= false;

	/// <summary>
	/// The camera lean angle.
	/// </summary>
	public static event Callback<float> CallbackAngle;

	/// <summary>
	/// Health after a hit, as a fraction of full health.
	/// </summary>
	public static event Callback<float> HealthChanged;

	/// <summary>
	/// Health after regeneration, as a fraction of full health.
	/// </summary>
	public static event Callback<float> HealthReg;

	/// <summary>
	/// Power as a fraction of full power.
	/// </summary>
	public static event Callback<float> PowerChanged;

	#region Accessor
	public static PlayerCharacter Instance
	{
		get { return mInstance; }
	}

	public bool IsInvincible
	{
		set { mIsInvincible = value; }
	}

	public bool IsDead
	{
		get { return CurrentStat.Hp <= 0.0f; }
	}

	public float Power
	{
		set
		{
			CurrentStat.Power = value;
			if( PowerChanged != null )
			{
				PowerChanged( CurrentStat.Power / BaseStat.Power );
			}
		}
	}

	public bool IsPowerFull
	{
		get { return CurrentStat.Power >= BaseStat.Power; }
	}

	private GlobalStat CurrentStat
	{
		get { return CurrentUserManager.Instance.CurrentHero.CurrentStat; }
	}

	private GlobalStat BaseStat
	{
		get { return CurrentUserManager.Instance.CurrentHero.BaseStat; }
	}
	#endregion

	/// <summary>
	/// Each level starts with the hero's full stats, equipment included.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		mInstance = this;
		mPlayerAttack = GetComponent<PlayerAttack>();
		mFollowSpline = GetComponent<FollowSpline>();
		CurrentUserManager.Instance.CurrentHero.InitCurrentStat();

		SetScriptPrefix( SCRIPT_PREFIX );
		SetDefaultState( PlayerStates.Idle );
		BindAnimatorParametersToStates( new System.Enum[] { PlayerStates.Idle, PlayerStates.Attack } );
		AddTransition( PlayerStates.Attack, PlayerStates.Idle, () => mPlayerAttack.TimeSinceEnter > mPlayerAttack.mDuration );
	}

	protected override void Start()
	{
		base.Start();

		InputDetectionManager.CallbackObjectHit += OnObjectHit;
		InputDetectionManager.CallbackObjectTap += OnObjectTap;
		InputDetectionManager.CallbackStateSlash += OnStateSlash;

		// The equipped weapon's trail, or InputDetectionManager's default one when it names none.
		PartItem lWeapon = CurrentUserManager.Instance.GetCurrentEquip( PartItem.TYPEITEM.Weapon );
		InputDetectionManager.Instance.LoadCurrentTrail( lWeapon.m_InfoStat.m_PathTrail, lWeapon.m_InfoStat.m_TrailName );
	}

	protected override void OnDestroy()
	{
		InputDetectionManager.CallbackObjectHit -= OnObjectHit;
		InputDetectionManager.CallbackObjectTap -= OnObjectTap;
		InputDetectionManager.CallbackStateSlash -= OnStateSlash;

		base.OnDestroy();
	}

	/// <summary>
	/// The camera leans with the turn of the player's path. Health and power regenerate by their Regen
	/// stats per second, up to the base stats.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		if( CallbackAngle != null )
		{
			CallbackAngle( mFollowSpline.TurnAngle );
		}

		if( IsDead )
		{
			return;
		}

		if( CurrentStat.Hp < BaseStat.Hp && CurrentStat.RegenHp > 0.0f )
		{
			CurrentStat.Hp = Mathf.Min( BaseStat.Hp, CurrentStat.Hp + CurrentStat.RegenHp * Time.deltaTime );
			if( HealthReg != null )
			{
				HealthReg( CurrentStat.Hp / BaseStat.Hp );
			}
		}

		if( !IsPowerFull && CurrentStat.RegenPower > 0.0f )
		{
			Power = Mathf.Min( BaseStat.Power, CurrentStat.Power + CurrentStat.RegenPower * Time.deltaTime );
		}
	}

	private void OnObjectHit( AbstractGameObject i_Object )
	{
		i_Object.HandleTrailHit( CurrentStat.Atk );
	}

	private void OnObjectTap( AbstractGameObject i_Object )
	{
		i_Object.HandleTapHit( CurrentStat.Atk );
	}

	private void OnStateSlash( bool i_Slashing )
	{
		if( i_Slashing )
		{
			SetState( (int)PlayerStates.Attack, true );
		}
	}

	/// <summary>
	/// Def scales the damage down, as it does for the enemies. Nothing happens while the player is
	/// invincible or dead.
	/// </summary>
	public void HandleHit( int i_Damage, ApplicationConfig.ENEMY i_Enemy, ApplicationConfig.HitType i_HitType )
	{
		if( mIsInvincible || IsDead )
		{
			return;
		}

		CurrentStat.Hp = Mathf.Max( 0.0f, CurrentStat.Hp - i_Damage * (1.0f - CurrentStat.Def) );
		if( HealthChanged != null )
		{
			HealthChanged( CurrentStat.Hp / BaseStat.Hp );
		}

		if( FullScreenHurtFX.Instance != null )
		{
			FullScreenHurtFX.Instance.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// The pool name of the effect played on a hurt or dying enemy.
	/// </summary>
	public string GetHurtDeathFXName()
	{
		return mFXHurtDeathName;
	}

	public void AddCoin( int i_Coins )
	{
		CurrentUserManager.Instance.AddOrSubtractCoins( i_Coins );
		CurrentUserManager.Instance.TotalCoinsEarned += (ulong)i_Coins;
	}
}
