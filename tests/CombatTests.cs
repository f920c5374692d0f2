/*
 * Drives the launcher's levels frame by frame through the WorldTests helpers and checks combat
 * outcomes. Each test starts a level with Level<T>, which waits until the first enemies idle.
 * Input is faked by moving a pressed mouse through screen points projected from an enemy's
 * position. Assertions then read Hp, state machines, coins, missions, combo and the log. The last
 * test instead feeds a command script on standard input to Program.Main and reads what it prints.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using MELEE = MeleeEnemy.MeleeEnemyStates;
using RANGE = RangeEnemy.RangeEnemyStates;
using STATE = BaseEnemy.BaseEnemyStates;

/// <summary>Combat in the launcher's levels: swipes and taps, melee and range enemies, fireballs, combo, tutorials.</summary>
public class CombatTests : WorldTests
{
	/// <summary>Presses the level's button and runs until its first pattern idles in front of the player.</summary>
	static T[] Level<T>(string level) where T : BaseEnemy
	{
		PressLevel(level);
		// The Length check is needed because Array.TrueForAll is true on an empty array, so
		// without it the wait would end before any enemy is shown.
		Until(() => Shown<T>().Length > 0 && Array.TrueForAll(Shown<T>(), e => e.GetCurrentState() == (int)STATE.Idle));
		return Shown<T>();
	}

	/// <summary>
	/// Projects the target's world position to screen pixels and shifts x by dx. The depth is set
	/// to 0 so the result can be passed as a mouse position.
	/// </summary>
	static Vector3 OnScreen(Component target, float dx = 0f)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
		return new Vector3(point.x + dx, point.y, 0f);
	}

	/// <summary>
	/// Holds the button through six evenly spaced points, one frame each, then releases at the end
	/// point on a seventh frame. For offsets of -100 to 100 the points are at -100, -60, -20, 20,
	/// 60 and 100.
	/// </summary>
	static void Swipe(Vector3 from, Vector3 to)
	{
		for (int i = 0; i <= 5; i++)
		{
			EngineHost.SetMouse(Vector3.Lerp(from, to, i / 5f), true);
			Frames(1);
		}
		EngineHost.SetMouse(to, false);
		Frames(1);
	}

	static void SwipeAcross(Component target)
	{
		// A horizontal swipe of 200 pixels centred on the target's screen position.
		Swipe(OnScreen(target, -100f), OnScreen(target, 100f));
	}

	[Fact]
	public void SwipeHurtsAMeleeEnemyByTheHerosAttackAfterDefAndEnoughHitsKillIt()
	{
		MeleeEnemy enemy = Level<MeleeEnemy>("Level 1")[0];
		// Read before the kill so the reward can be checked as a difference.
		ulong coins = CurrentUserManager.Instance.CurrentCoins;
		InputDetectionManager input = InputDetectionManager.Instance;
		Assert.Equal(input.m_DefaultTrailSize, input.Trail.transform.FindChild("Trail").GetComponent<TrailRenderer>().startWidth);

		// A second manager removes itself and leaves the first; an enemy queued for removal twice and
		// registered again stays registered.
		new GameObject("InputDetectionManager2").AddComponent<InputDetectionManager>();
		input.RemoveCollisionObject(enemy);
		input.RemoveCollisionObject(enemy);
		Frames(1);
		input.AddCollisionObject(enemy);
		Frames(1);
		Assert.Same(input, InputDetectionManager.Instance);
		Assert.Contains(enemy, input.HitObjects);
		// Damage per swipe is the hero's Atk scaled by what Def leaves. For example, Atk 15
		// against Def 0.6 would take 6 Hp.
		float hit = Hero.Atk * (1f - enemy.CurrentStat.Def);

		// The hit circle's radius is measured on the screen: a swipe just outside it misses.
		enemy.m_CollisionSize = 0.2f;
		Vector2 centre = Camera.main.WorldToScreenPoint(enemy.PositionCollision);
		// Radius in pixels: the screen distance from the projected centre to the point half the
		// collision size away along the (1,1,1) diagonal. The miss swipe runs 3 pixels beyond it.
		float radius = (centre - (Vector2)Camera.main.WorldToScreenPoint(enemy.PositionCollision + Vector3.one * enemy.m_CollisionSize / 2f)).magnitude;
		Swipe(new Vector3(centre.x - 100f, centre.y + radius + 3f, 0f), new Vector3(centre.x + 100f, centre.y + radius + 3f, 0f));
		Assert.Equal(enemy.BaseStat.Hp, enemy.CurrentStat.Hp);
		SwipeAcross(enemy);
		Assert.Equal(enemy.BaseStat.Hp - hit, enemy.CurrentStat.Hp);
		Assert.Equal((int)MELEE.Hurt, enemy.GetCurrentState());
		// A swipe straight after the first, while the enemy is still in Hurt, takes no more Hp.
		SwipeAcross(enemy);
		Assert.Equal(enemy.BaseStat.Hp - hit, enemy.CurrentStat.Hp);

		// After ten frames a swipe lands again. The kill relies on two hits covering the level's
		// base Hp.
		Frames(10);
		SwipeAcross(enemy);
		Assert.True(enemy.IsDead);
		Assert.Equal((int)STATE.Death, enemy.GetCurrentState());
		Assert.Equal(coins + (ulong)enemy.BaseStat.CoinsGiven, CurrentUserManager.Instance.CurrentCoins);
		Assert.Equal(1f, Mission(MissionConfig.ITEM.DEFEAT_ENEMIES));
		Assert.Equal(1f, Mission(MissionConfig.ITEM.DISPATCH_ENEMIES));
		Assert.Equal("[LevelManager] enemies done 1", m_Log.FindLast(l => l.StartsWith("[LevelManager]")));
		Assert.True(enemy.GetComponentInChildren<Animation>().isPlaying);
		Assert.Equal(1, ComboManager.Instance.ComboCount);

		// Thirty-five frames after death, the enemy is deactivated and reparented under the pool
		// manager.
		Frames(35);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(PoolManager.Instance.transform, enemy.transform.parent);
	}

	[Fact]
	public void MeleeEnemiesIdleAttackThePlayerAndLeaveAndAHitDuringHurtGoesToHurt2()
	{
		MeleeEnemy[] enemies = Level<MeleeEnemy>("Level 1");
		float hp = Hero.Hp;
		Until(() => enemies[0].GetCurrentState() == (int)MELEE.MeleeAttack);
		// Both enemies hit once, and each hit is assumed to carry enemies[0]'s Atk reduced by the
		// hero's Def.
		Assert.Equal(hp - 2 * enemies[0].CurrentStat.Atk * (1f - Hero.Def), Hero.Hp);
		Until(() => !enemies[0].gameObject.activeSelf && !enemies[1].gameObject.activeSelf);

		Until(() => Shown<MeleeEnemy>().Length == 2 && Shown<MeleeEnemy>()[0].GetCurrentState() == (int)STATE.Idle);
		MeleeEnemy enemy = Shown<MeleeEnemy>()[0];
		// Raised so that two swipes cannot kill and the second hurt state can be observed.
		enemy.CurrentStat.Hp = 100f;
		SwipeAcross(enemy);
		Assert.Equal((int)MELEE.Hurt, enemy.GetCurrentState());
		// Unlike the immediate second swipe in the first test, a swipe twelve frames into Hurt
		// moves the enemy to Hurt2.
		Frames(12);
		SwipeAcross(enemy);
		Assert.Equal((int)MELEE.Hurt2, enemy.GetCurrentState());
		Until(() => enemy.GetCurrentState() == (int)STATE.Idle);
	}

	[Fact]
	public void RangeEnemyThrowsItsHpInFireballsThatHurtThePlayerAndLeavesOnceNoneFlies()
	{
		RangeEnemy enemy = Level<RangeEnemy>("Level 2")[0];
		float hp = Hero.Hp;
		Until(() => enemy.FireBallThrownCount == 1);
		Assert.Single(Shown<Fireball>());
		Until(() => Hero.Hp < hp);
		// A fireball takes the thrower's full Atk, with no Def factor as in the melee hit.
		Assert.Equal(hp - enemy.CurrentStat.Atk, Hero.Hp);

		Until(() => enemy.FireBallThrownCount == 2);
		Assert.NotEmpty(Shown<Fireball>());
		Assert.False(Shown<Fireball>()[0].mFXAttackHit.activeSelf);
		Until(() => enemy.GetCurrentState() == (int)STATE.Leave);
		Assert.Empty(Shown<Fireball>());
		Assert.Equal(hp - 2 * enemy.CurrentStat.Atk, Hero.Hp);
		Assert.Equal(2, enemy.FireBallThrownCount);
		Until(() => !enemy.gameObject.activeSelf);
	}

	[Fact]
	public void ATappedFireballTurnsBackAndHurtsItsThrowerAndATrailHitSendsItAngryAway()
	{
		RangeEnemy enemy = Level<RangeEnemy>("Level 2")[0];
		Until(() => Shown<Fireball>().Length == 1);
		Fireball fireball = Shown<Fireball>()[0];
		Frames(5);
		float hp = Hero.Hp;
		// A tap is a press and release on the same point, with one frame between them.
		EngineHost.SetMouse(OnScreen(fireball), true);
		Frames(1);
		EngineHost.SetMouse(OnScreen(fireball), false);
		Assert.Equal(enemy.transform, fireball.Target);
		Assert.Equal(1f, Mission(MissionConfig.ITEM.DEFLECTFIREBALL));

		Until(() => enemy.CurrentStat.Hp < enemy.BaseStat.Hp);
		// A deflected fireball takes exactly 1 Hp from its thrower.
		Assert.Equal(enemy.BaseStat.Hp - 1f, enemy.CurrentStat.Hp);
		HurtStateMachine hurt = enemy.GetComponent<HurtStateMachine>();
		Assert.Equal((int)HurtStateMachine.HurtStates.Hurt, hurt.GetCurrentState());
		Until(() => hurt.GetCurrentState() == (int)HurtStateMachine.HurtStates.InactiveHurt);
		Assert.Equal(hp, Hero.Hp);

		Frames(10);
		SwipeAcross(enemy);
		// After the hurt settles, a swipe makes the range enemy angry, and it leaves alive rather
		// than dying.
		Assert.Equal((int)RANGE.AngryAttack, enemy.GetCurrentState());
		Until(() => !enemy.gameObject.activeSelf);
		Assert.False(enemy.IsDead);
	}

	[Fact]
	public void KillsWithinASecondAddUpToACombo()
	{
		MeleeEnemy[] enemies = Level<MeleeEnemy>("Level 1");
		// One Hp, so the first swipe kills.
		enemies[0].CurrentStat.Hp = 1f;
		// The second kill leaves a float residue of about 1e-6 Hp: still a swipe kill.
		Hero.Atk = 15;
		enemies[1].CurrentStat.m_Def = 0.6f;
		enemies[1].CurrentStat.Hp = 12f - Hero.Atk * (1f - enemies[1].CurrentStat.Def);
		SwipeAcross(enemies[0]);
		Assert.Equal(1, ComboManager.Instance.ComboCount);
		// The second kill lands fifteen frames plus one swipe after the first, and counts as combo
		// 2.
		Frames(15);
		SwipeAcross(enemies[1]);
		Assert.Equal(2, ComboManager.Instance.ComboCount);
		Frames(18);
		Assert.Equal(2, ComboManager.Instance.ComboCount);
		Frames(10);
		// The combo held 18 frames after the second swipe and is reset 10 frames later.
		Assert.Equal(0, ComboManager.Instance.ComboCount);
	}

	[Fact]
	public void TheFirstSpawnOfAnEnemyTypeShowsItsTutorialOnce()
	{
		Level<MeleeEnemy>("Level 1");
		Assert.True(HelpManager.Instance.m_TutorialReached[(int)HelpManager.HelpType.Meelee]);
		Assert.False(HelpManager.Instance.m_TutorialReached[(int)HelpManager.HelpType.Dragon]);
		Assert.Single(PopupManager.Instance.m_ListPopup, p => p.name == "MeeleeTutorialPopup(Clone)");

		Until(() => Shown<MeleeEnemy>().Length == 0);
		// The first pattern has left and a new pair has spawned, yet no second tutorial popup is
		// added.
		Until(() => Shown<MeleeEnemy>().Length == 2);
		Assert.Single(PopupManager.Instance.m_ListPopup, p => p.name == "MeeleeTutorialPopup(Clone)");
	}

	[Fact]
	public void TheLaunchersLevelButtonStartsALevelWhoseEnemiesSwipeLinesKill()
	{
		StringWriter output = new StringWriter();
		TextReader input = Console.In;
		TextWriter console = Console.Out;
		// Each line is one command: press a level button, advance frames, swipe between two screen
		// points, quit.
		Console.SetIn(new StringReader("press Level 1\nframes 45\nswipe 400 360 880 360\nframes 20\nswipe 880 360 400 360\nquit\n"));
		Console.SetOut(output);
		try
		{
			Program.Main(new string[0]);
		}
		finally
		{
			// Restored in finally so the following tests get the real console and log even if Main
			// throws.
			Console.SetIn(input);
			Console.SetOut(console);
			EngineHost.Log = null;
		}
		string shown = output.ToString();
		// The state line printed once the level's first enemies are shown.
		Assert.Contains("scene Level1, screens [], popups [PowerUpTutorialPopup(Clone), MeeleeTutorialPopup(Clone)], controls [ButtonUltimate], coins 0, hero hp 100, combo 0, enemies [MeleeEnemy 15 hp, MeleeEnemy 15 hp]", shown);
		Assert.Contains("Sound: en_dr_fs_dies at MeleeEnemy", shown);
		Assert.Contains("coins 10, hero hp 100, combo 2", shown);
	}
}
