/*
 * Covers the HUD in the launcher's level 1 and in a menu. It checks the ultimate button and power
 * meter, the life bar's two bars, and the hero view's equipment meshes. Hud<T> adds a component to
 * an inactive object so the callback can set its fields, as an inspector would, before activation
 * starts it. The ultimate test relies on state carried between steps: it sets power, removes and
 * restores the dragon, and presses the button each time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The power meter and ultimate attack, the life bar (in the launcher's level 1) and the hero's equipment view.</summary>
public class HudTests : WorldTests
{
	/// <summary>
	/// The hero's base stats, used as the maximum for power and Hp ratios.
	/// </summary>
	static GlobalStat Base
	{
		get { return CurrentUserManager.Instance.CurrentHero.BaseStat; }
	}

	static T Hud<T>(Action<T> i_Inspector) where T : MonoBehaviour
	{
		GameObject go = new GameObject("HUD");
		go.SetActive(false);
		i_Inspector(go.AddComponent<T>());
		go.SetActive(true);
		return go.GetComponent<T>();
	}

	[Fact]
	public void FullPowerTurnsTheMeterOnAndTheUltimateButtonExplodesOnEveryEnemyAfterKeepingThePlayerSafe()
	{
		PathTests.Level1();
		Until(() => Shown<MeleeEnemy>().Length == 2);
		PlayerCharacter player = PlayerCharacter.Instance;
		HUDUltimateAttack hud = Assert.Single(Shown<HUDUltimateAttack>());
		UIButton button = hud.GetComponentInChildren<UIButton>();
		// Regeneration is zeroed so power stays where the test puts it.
		Hero.RegenPower = 0f;
		player.Power = Base.Power / 2f;
		Assert.Equal(0.5f, hud.mProgressBar.Value);
		Assert.Equal(0, hud.mFireball.CurrentAnim);
		// At half power, a press changes nothing and spawns no effect.
		Assert.True(UIManager.instance.Press(button));
		Assert.Equal(Base.Power / 2f, Hero.Power);
		Assert.Empty(Shown<UltimateFX>());

		// Without a dragon to send it, a full power's ultimate is refused.
		PlayerDragon dragon = player.m_ScriptPlayerDragon;
		player.m_ScriptPlayerDragon = null;
		player.Power = Base.Power;
		Assert.True(UIManager.instance.Press(button));
		Assert.Equal(Base.Power, Hero.Power);
		player.m_ScriptPlayerDragon = dragon;

		// Set again after the dragon is restored: the bar fills, the fireball animation switches
		// to 1 and the power-up tutorial shows.
		player.Power = Base.Power;
		Assert.Equal(1f, hud.mProgressBar.Value);
		Assert.Equal(1, hud.mFireball.CurrentAnim);
		Assert.Single(PopupManager.Instance.m_ListPopup, p => p.name == "PowerUpTutorialPopup(Clone)");

		Assert.True(UIManager.instance.Press(button));
		Assert.Equal(0f, Hero.Power);
		Assert.Equal(0f, hud.mProgressBar.Value);
		Frames(1);
		UltimateFX spawned = Assert.Single(Shown<UltimateFX>());
		// The effect appears three units ahead of the dragon's head, along the player's forward
		// direction.
		Vector3 front = player.m_ScriptPlayerDragon.mDragonHead.position + player.transform.forward * 3f;
		Assert.True(Vector3.Distance(front, spawned.transform.position) < 1e-4f);
		float hp = Hero.Hp;
		player.HandleHit(10, ApplicationConfig.ENEMY.Melee, ApplicationConfig.HitType.None);
		// While the ultimate is under way, hits on the player take no Hp and the enemies are not
		// yet dead.
		Assert.Equal(hp, Hero.Hp);
		Assert.All(Shown<MeleeEnemy>(), e => Assert.False(e.IsDead));

		// After thirty frames, the HUD effect shows, every shown enemy is dead and hits hurt
		// again.
		Frames(30);
		Assert.True(hud.mFireBallHUDFX.activeSelf);
		Assert.All(Shown<MeleeEnemy>(), e => Assert.True(e.IsDead));
		player.HandleHit(10, ApplicationConfig.ENEMY.Melee, ApplicationConfig.HitType.None);
		Assert.True(Hero.Hp < hp);
	}

	[Fact]
	public void AHitDropsTheMainBarAtOnceAndSlidesTheSecondRedWhileRegenAndRisesGoUp()
	{
		PathTests.Level1();
		PlayerCharacter player = PlayerCharacter.Instance;
		LifeBar bar = Assert.Single(Shown<LifeBar>());
		// Regeneration is zeroed so only the hit moves the bars.
		Hero.RegenHp = 0f;

		player.HandleHit(40, ApplicationConfig.ENEMY.Melee, ApplicationConfig.HitType.None);
		float hit = Hero.Hp / Base.Hp;
		Assert.True(hit < 1f);
		Assert.Equal(hit, bar.m_MainBar.Value);
		Assert.Equal(1f, bar.m_SecondaryBar.Value);
		Assert.Equal(Color.red, bar.m_SecondaryBar.Color);
		Frames(12);
		// The main bar drops at once, while the red secondary bar slides down over about 25
		// frames.
		Assert.InRange(bar.m_SecondaryBar.Value, hit + 0.01f, 0.99f);
		Frames(13);
		Assert.Equal(hit, bar.m_SecondaryBar.Value);
		Assert.False(bar.IsUpdating);

		Hero.RegenHp = 3f;
		Frames(10);
		Assert.Equal(Hero.Hp / Base.Hp, bar.m_MainBar.Value, 4);
		Assert.True(bar.m_MainBar.Value > hit);

		float from = bar.m_SecondaryBar.Value;
		// A rise turns the secondary bar green and slides it up.
		bar.StartGUIUpdate(1f);
		Assert.Equal(Color.green, bar.m_SecondaryBar.Color);
		Frames(12);
		Assert.InRange(bar.m_SecondaryBar.Value, from + 0.01f, 0.99f);

		bar.SetActive(false);
		bar.SetActive(true);
		Assert.True(bar.m_MainBar.gameObject.activeSelf && bar.m_SecondaryBar.gameObject.activeSelf);
	}

	static HeroCustomisation HeroView(GameObject i_SwordFX)
	{
		HeroCustomisation view = Hud<HeroCustomisation>(v =>
		{
			v.m_TAG_Weapon = new GameObject("Weapon").transform;
			v.m_TAG_Shield = new GameObject("Shield").transform;
			v.m_TAG_Flag = new GameObject("Flag").transform;
			v.m_TAG_Shadow = new GameObject("Shadow").transform;
			v.m_FX_Sword_Shop = new GameObject[] { i_SwordFX };
		});
		// One frame lets the view start and load the equipment.
		Frames(1);
		return view;
	}

	[Fact]
	public void TheHeroViewShowsTheEquipmentOnHudWithItsShadowInMenusOnDefaultInLevelsAndTheShopsNationFX()
	{
		Started();
		CurrentUserManager user = CurrentUserManager.Instance;
		// Enough coins to buy the two items.
		user.AddOrSubtractCoins(320);
		foreach (string item in new[] { "Shield_Ice_0", "Flag_Rock_0" })
			Assert.True(user.BuyItem(PartItem.ReadStats((TextAsset)Resources.Load("Info/Items/" + item, typeof(TextAsset)))));
		List<string> meshes = new List<string>();
		foreach (PartItem.TYPEITEM type in new[] { PartItem.TYPEITEM.Weapon, PartItem.TYPEITEM.Shield, PartItem.TYPEITEM.Flag })
		{
			GlobalStat stat = user.GetCurrentEquip(type).m_InfoStat;
			// Each equipped mesh is registered under its MeshPath and mesh name so the view can
			// load it, and its clone name is recorded.
			EngineHost.RegisterAsset(stat.MeshPath + "/" + stat.m_MeshName, new GameObject(stat.m_MeshName));
			meshes.Add(stat.m_MeshName + "(Clone)");
		}
		EngineHost.RegisterAsset("LightProbes/Hero_ShadowProjector", new GameObject("Projector"));
		GameObject swordFX = new GameObject("SwordFX");
		EngineHost.RegisterAsset("FX/SwordFX", swordFX);

		HeroCustomisation view = HeroView(swordFX);
		Transform[] tags = { view.m_TAG_Weapon, view.m_TAG_Shield, view.m_TAG_Flag };
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(meshes[i], tags[i].GetChild(0).name);
			Assert.Equal(LayerMask.NameToLayer("Hud"), tags[i].GetChild(0).gameObject.layer);
		}
		Assert.Equal(LayerMask.NameToLayer("Hud_Shadow"), view.m_TAG_Shadow.GetChild(0).gameObject.layer);
		view.UpdateItemsForEquip();
		Frames(1);
		// Refreshing the equipment keeps a single shadow child.
		Assert.Equal(1, view.m_TAG_Shadow.childCount);
		view.ShowFxNation(CustomisationScreen.Customisation_Category.SWORD, GlobalStat.NATION.Fire);
		Assert.Equal("SwordFX(Clone)", view.m_TAG_Weapon.GetChild(1).name);
		view.ShowFxNation(CustomisationScreen.Customisation_Category.SWORD, GlobalStat.NATION.Ice);
		Frames(1);
		// A non-fire nation removes the sword effect after a frame.
		Assert.Equal(1, view.m_TAG_Weapon.childCount);

		PathTests.Level1();
		view = HeroView(swordFX);
		// In a level, meshes use the Default layer and no shadow is added.
		Assert.Equal(LayerMask.NameToLayer("Default"), view.m_TAG_Flag.GetChild(0).gameObject.layer);
		Assert.Equal(0, view.m_TAG_Shadow.childCount);
	}
}
