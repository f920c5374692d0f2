using System.Collections.Generic;
using UnityEngine;
using static LauncherScene;

/// <summary>
/// The host's part of a level. Unity would load the level scene and the enemy, fireball and effect
/// prefabs from the project; here they are built in code, as blank placeholders holding the game's
/// scripts with their Inspector values. A level holds the main camera with the player's targets, the
/// HUD camera, the player with its dragon, the swipe detection, the combo, the hurt flash, the HUD (the
/// power meter with the ultimate button, and the life bar), and the LevelManager with the level's
/// patterns in front of the player. Level 1 sends two melee enemies, level
/// 2 a fireball thrower, level 3 both. The player follows the splines of the level's tiles, laid along z
/// from the origin, and the main camera follows the player.
/// </summary>
public static class LevelScene
{
	public const string HitFX = "fxHit";
	private const string RedXFX = "fxRedX";
	private const string RepulseFX = "fxRepulse";

	private static GameObject s_Melee;
	private static GameObject s_Range;
	private static GameObject s_Tile;
	private static GameObject s_Rock;
	private static GameObject[] s_UltimateFX;
	private static HUDUltimateAttack s_Ultimate;
	private static LifeBar s_LifeBar;

	/// <summary>
	/// The prefabs the levels pool, under "category/name".
	/// </summary>
	public static void Register()
	{
		GameObject trail = Prefab("fxTrail_Default");
		Child(trail, "Trail").AddComponent<TrailRenderer>();
		EngineHost.RegisterAsset("Trails/fxTrail_Default", trail);

		GameObject hit = Prefab(HitFX);
		Animation animation = hit.AddComponent<Animation>();
		animation.AddClip(Clip("Hurt", 0.3f), "Hurt");
		animation.AddClip(Clip("Death", 1f), "Death");
		EngineHost.RegisterAsset("FX/" + HitFX, hit);
		EngineHost.RegisterAsset("FX/" + RedXFX, Prefab(RedXFX));
		GameObject repulse = Prefab(RepulseFX);
		Child(repulse, "Reflect");
		Child(repulse, "Attack");
		EngineHost.RegisterAsset("FX/" + RepulseFX, repulse);
		// The ultimate attack's fireball effect of each nation; it explodes a second after it spawns.
		s_UltimateFX = new GameObject[(int)GlobalStat.NATION.Count];
		for (int i = 0; i < s_UltimateFX.Length; i++)
		{
			s_UltimateFX[i] = Prefab("fxUltimate_" + (GlobalStat.NATION)i);
			s_UltimateFX[i].AddComponent<UltimateFX>().mExplodeTime = 1f;
			EngineHost.RegisterAsset("FX/" + s_UltimateFX[i].name, s_UltimateFX[i]);
		}

		GameObject fireballPrefab = Prefab("Fireball");
		Fireball fireball = fireballPrefab.AddComponent<Fireball>();
		fireball.m_CollisionSize = 1f;
		fireball.mHitTargetDistance = 0.5f;
		fireball.mAnimOn = "On";
		fireball.mAnimOff = "Off";
		fireball.mFXForward = FireballFX(fireballPrefab, "Forward");
		fireball.mFXBackward = FireballFX(fireballPrefab, "Backward");
		fireball.mFXAttackHit = Child(fireballPrefab, "AttackHit");
		fireball.mFXReflectHit = Child(fireballPrefab, "ReflectHit");
		fireball.mFXRepulseName = RepulseFX;
		fireball.mFXReflectRepulseName = "Reflect";
		fireball.mFXAttackRepulseName = "Attack";
		EngineHost.RegisterAsset("Enemies/Fireball", fireballPrefab);

		s_Melee = Prefab("MeleeEnemy");
		Timed<EnemySpawn>(s_Melee, 0.5f);
		Timed<EnemyIdle>(s_Melee, 2f);
		Timed<EnemyMeleeAttack>(s_Melee, 1f);
		Timed<EnemyHurt>(s_Melee, 1f);
		Timed<EnemyHurt2>(s_Melee, 1f);
		Timed<EnemyDeath>(s_Melee, 1f);
		Timed<EnemyLeave>(s_Melee, 1f);
		MeleeEnemy melee = Enemy<MeleeEnemy>(s_Melee, ApplicationConfig.ENEMY.Melee, Stat(15f, 0.5f, 10, 5));
		melee.mVisualForMatSwap = melee.mVisual[0];
		EngineHost.RegisterAsset("Enemies/MeleeEnemy", s_Melee);

		s_Range = Prefab("RangeEnemy");
		Timed<EnemySpawn>(s_Range, 0.5f);
		Timed<EnemyIdle>(s_Range, 1f);
		Timed<EnemyRangeAttackIn>(s_Range, 0.3f);
		Timed<EnemyRangeAttackLoop>(s_Range, 0f);
		Timed<EnemyRangeAttackThrow>(s_Range, 0.3f);
		Timed<EnemyRangeAttackOut>(s_Range, 0.3f);
		Timed<EnemyAngryAttack>(s_Range, 1f);
		Timed<EnemyHurt>(s_Range, 0.6f);
		Timed<EnemyDeath>(s_Range, 1f);
		Timed<EnemyLeave>(s_Range, 1f);
		EnemyStat stat = Stat(2f, 0f, 10, 10);
		stat.m_TimeBetweenAttack = 1f;
		stat.m_FireballSpeed = 5f;
		RangeEnemy range = Enemy<RangeEnemy>(s_Range, ApplicationConfig.ENEMY.RangeSolider, stat);
		range.mRedXFXName = RedXFX;
		range.mFireBall = fireballPrefab;
		range.mFireBallStartingPos = Child(s_Range, "FireballStart").transform;
		s_Range.AddComponent<HurtStateMachine>();
		EngineHost.RegisterAsset("Enemies/RangeEnemy", s_Range);

		// A straight tile 20 long with two prop slots, and a prop.
		s_Tile = Prefab("Tile");
		GameObject path = Child(s_Tile, "Path");
		path.AddComponent<Spline>();
		for (int i = 0; i <= 2; i++)
			Child(path, "Node").transform.localPosition = new Vector3(0f, 0f, 10f * i);
		EnvironmentInfo tile = s_Tile.AddComponent<EnvironmentInfo>();
		tile.mNextEnvPos = Child(s_Tile, "Next").transform;
		tile.mNextEnvPos.localPosition = new Vector3(0f, 0f, 20f);
		tile.mPropSlots = new List<Transform> { Child(s_Tile, "SlotLeft").transform, Child(s_Tile, "SlotRight").transform };
		tile.mPropSlots[0].localPosition = new Vector3(-4f, 0f, 10f);
		tile.mPropSlots[1].localPosition = new Vector3(4f, 0f, 15f);
		EngineHost.RegisterAsset("Environment/Tile", s_Tile);
		s_Rock = Prefab("Rock");
		EngineHost.RegisterAsset("Environment/Rock", s_Rock);
	}

	/// <summary>
	/// The LoaderManager's lists, one a GAMESTATE: nothing for the menu, the levels' prefabs for the game.
	/// </summary>
	internal static List<LoaderManager.LoaderResourcesList> Preloads()
	{
		LoaderManager.LoaderResourcesList game = new LoaderManager.LoaderResourcesList();
		game.mObjectToPool = new List<LoaderManager.LoaderResourcesParam>
		{
			Preload("FX", HitFX, 6), Preload("FX", RedXFX, 2), Preload("FX", RepulseFX, 2),
			Preload("Enemies", "Fireball", 2), Preload("Enemies", "MeleeEnemy", 2), Preload("Enemies", "RangeEnemy", 1),
			Preload("Environment", "Tile", 4), Preload("Environment", "Rock", 4),
		};
		LoaderManager.LoaderResourcesList menu = new LoaderManager.LoaderResourcesList();
		menu.mObjectToPool = new List<LoaderManager.LoaderResourcesParam>();
		return new List<LoaderManager.LoaderResourcesList> { menu, game };
	}

	/// <summary>
	/// The level scene of that level (1-based); its prefabs are in the pool once the loading screen has
	/// preloaded them.
	/// </summary>
	public static void Build(int i_Level)
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<FollowPlayerPos>();
		CameraAnim lean = camera.AddComponent<CameraAnim>();
		lean.m_Animator = camera.AddComponent<Animator>();
		lean.m_ParamName = "Angle";
		GameObject targets = Prefab("CameraTargetPlayer");
		Child(targets, "Target").transform.localPosition = new Vector3(0f, -0.5f, 1f);
		targets.AddComponent<CameraTargetPlayer>();
		targets.SetActive(true);

		GameObject hurtFX = Prefab("FullScreenHurtFX");
		hurtFX.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		hurtFX.AddComponent<FullScreenHurtFX>();
		hurtFX.SetActive(true);

		GameObject input = Prefab("InputDetectionManager");
		input.AddComponent<InputDetectionManager>().m_HUDCamera = new GameObject("HUD Camera").AddComponent<Camera>();
		input.SetActive(true);
		new GameObject("ComboManager").AddComponent<ComboManager>();

		EnvironmentManager environment = Prefab("EnvironmentManager").AddComponent<EnvironmentManager>();
		for (int i = 0; i < 10; i++)
			environment.mEnvironments.Add(s_Tile);
		environment.mProps.Add(s_Rock);
		environment.mStartEnvY = -3f;
		environment.gameObject.SetActive(true);

		GameObject player = Prefab("Player");
		PlayerDragon dragon = player.AddComponent<PlayerDragon>();
		dragon.mHeroAnimator = player.AddComponent<Animator>();
		dragon.mDragonHead = Child(player, "DragonHead").transform;
		player.AddComponent<PlayerAttack>();
		player.AddComponent<FollowSpline>().mMoveSpeed = 3f;
		PlayerCharacter character = player.AddComponent<PlayerCharacter>();
		character.m_ScriptPlayerDragon = dragon;
		character.mFXHurtDeathName = HitFX;
		character.mFXHurtAnim = "Hurt";
		character.mFXDeathAnim = "Death";

		// The patterns ride with the player, in front of the camera.
		LevelInfo info = Prefab("Level").AddComponent<LevelInfo>();
		info.m_TimeMinSpawnEnemy = info.m_TimeMaxSpawnEnemy = 1f;
		info.m_Paterns = new List<GameObject>();
		info.m_EnemyConfigs = new List<LevelInfo.RangeConfig>();
		if (i_Level != 2)
			Pattern(info, player, s_Melee, new Vector3(-2f, 0f, 10f), new Vector3(2f, 0f, 10f));
		if (i_Level != 1)
			Pattern(info, player, s_Range, new Vector3(0f, 1f, 12f));
		info.gameObject.AddComponent<LevelManager>().mLevelInfo = info;
		info.gameObject.SetActive(true);
		player.SetActive(true);

		s_Ultimate = Prefab("HUDUltimateAttack").AddComponent<HUDUltimateAttack>();
		s_Ultimate.mProgressBar = Child(s_Ultimate.gameObject, "PowerMeter").AddComponent<UIProgressBar>();
		s_Ultimate.mFireball = Child(s_Ultimate.gameObject, "Fireball").AddComponent<PackedSprite>();
		s_Ultimate.mFireball.animations.AddRange(new[] { "OFF", "ON" });
		s_Ultimate.mFireBallHUDFX = Child(s_Ultimate.gameObject, "FireballHUDFX");
		s_Ultimate.mFireBallHUDFX.SetActive(false);
		s_Ultimate.mFireBallDragonFX = s_UltimateFX;
		s_Ultimate.mParticleRenderers = new GameObject[(int)GlobalStat.NATION.None];
		for (int i = 0; i < s_Ultimate.mParticleRenderers.Length; i++)
			s_Ultimate.mParticleRenderers[i] = Child(s_Ultimate.gameObject, "Particles_" + (GlobalStat.NATION)i);
		Button(s_Ultimate, "ButtonUltimate", "UseUltimateAttack");
		s_Ultimate.gameObject.SetActive(true);

		s_LifeBar = Prefab("LifeBar").AddComponent<LifeBar>();
		s_LifeBar.m_MainBar = Child(s_LifeBar.gameObject, "MainBar").AddComponent<UIProgressBar>();
		s_LifeBar.m_SecondaryBar = Child(s_LifeBar.gameObject, "SecondaryBar").AddComponent<UIProgressBar>();
		s_LifeBar.gameObject.SetActive(true);
	}

	/// <summary>
	/// In a level, the hero's health, the combo, the enemies shown with their health, where the player
	/// is, and the HUD's power meter and life bar.
	/// </summary>
	public static string Shown()
	{
		if (PlayerCharacter.Instance == null)
			return string.Empty;

		List<string> enemies = new List<string>();
		foreach (BaseEnemy enemy in (BaseEnemy[])Object.FindObjectsOfType(typeof(BaseEnemy)))
			enemies.Add(enemy.name + " " + enemy.CurrentStat.Hp + " hp");
		return ", hero hp " + CurrentUserManager.Instance.CurrentHero.CurrentStat.Hp
			+ ", combo " + ComboManager.Instance.ComboCount
			+ ", enemies [" + string.Join(", ", enemies) + "]"
			+ ", player at " + PlayerCharacter.Instance.transform.position
			+ ", power " + s_Ultimate.mProgressBar.Value.ToString("0.##") + ", life " + s_LifeBar.m_MainBar.Value.ToString("0.##");
	}

	/// <summary>
	/// A pattern of one enemy of that prefab at each local position, using each type's first config.
	/// </summary>
	private static void Pattern(LevelInfo i_Info, GameObject i_Player, GameObject i_Enemy, params Vector3[] i_Positions)
	{
		GameObject pattern = Child(i_Player, i_Enemy.name + "Pattern");
		pattern.AddComponent<EnemyPattern>();
		foreach (Vector3 position in i_Positions)
		{
			GameObject spawner = Child(pattern, "Spawner");
			spawner.transform.localPosition = position;
			spawner.AddComponent<EnemySpawner>().mEnemy = i_Enemy;
		}
		i_Info.m_Paterns.Add(pattern);
		i_Info.m_EnemyConfigs.Add(new LevelInfo.RangeConfig(new int[] { 0, 0, 0 }));
	}

	private static LoaderManager.LoaderResourcesParam Preload(string i_Category, string i_PrefabName, int i_Count)
	{
		LoaderManager.LoaderResourcesParam param = new LoaderManager.LoaderResourcesParam();
		param.m_Category = i_Category;
		param.m_PrefabName = i_PrefabName;
		param.m_Count = i_Count;
		return param;
	}

	private static T Enemy<T>(GameObject i_Prefab, ApplicationConfig.ENEMY i_Type, EnemyStat i_Stat) where T : BaseEnemy
	{
		i_Prefab.AddComponent<Animator>();
		T enemy = i_Prefab.AddComponent<T>();
		enemy.mEnemyType = i_Type;
		enemy.mEnemyConfigs = new List<EnemyStat> { i_Stat };
		enemy.mVisual = new SkinnedMeshRenderer[] { i_Prefab.AddComponent<SkinnedMeshRenderer>() };
		enemy.mHurtInvincibleTime = 0.5f;
		enemy.m_CollisionSize = 2f;
		return enemy;
	}

	private static EnemyStat Stat(float i_Hp, float i_Def, int i_Atk, int i_Coins)
	{
		EnemyStat stat = new EnemyStat();
		stat.m_Hp = i_Hp;
		stat.m_Def = i_Def;
		stat.m_Atk = i_Atk;
		stat.m_CoinsGiven = i_Coins;
		return stat;
	}

	private static void Timed<T>(GameObject i_Prefab, float i_Duration) where T : TimedState
	{
		i_Prefab.AddComponent<T>().mDuration = i_Duration;
	}

	private static Animation FireballFX(GameObject i_Fireball, string i_Name)
	{
		Animation animation = Child(i_Fireball, i_Name).AddComponent<Animation>();
		animation.AddClip(Clip("On", 1f), "On");
		animation.AddClip(Clip("Off", 0.3f), "Off");
		return animation;
	}

	private static AnimationClip Clip(string i_Name, float i_Length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = i_Name;
		clip.length = i_Length;
		return clip;
	}
}
