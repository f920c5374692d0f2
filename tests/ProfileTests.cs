/*
 * Starts a fresh engine with the first scene's managers and checks the profile that
 * CurrentUserManager builds: the shipped inventory and upgrade groups, buying and equipping, level
 * results, saving through ProfileManager and loading into a new world, and the reset on an old
 * user block. Other tests drive ProfileManager directly with registered load, save and reset
 * callbacks, or build hero objects from registered prefabs. The file tests write item, stat, hero
 * and inventory data under m_Save and point EngineHost.DataPath there so Resources reads them
 * back. Each test that moves DataPath restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Profile files, the shipped item data, the shop and the hero objects.
public class ProfileTests : WorldTests
{
    // The managers of the first scene, with the Inspector values CurrentUserManager needs.
    private static CurrentUserManager NewWorld()
    {
        EngineHost.Reset();
        GameObject lRoot = new GameObject("Managers");
        lRoot.AddComponent<ProfileManager>();
        lRoot.AddComponent<MissionManager>();
        CurrentUserManager lUser = lRoot.AddComponent<CurrentUserManager>();
        lUser.m_PathBaseSword = "Info/Items";
        lUser.m_NameBaseSword = "Weapon_None_0";
        lUser.m_RefCurrentHero = new TextAsset[4];
        for (int i = 0; i < 4; i++)
        {
            // The four hero files are named by casting 0 to 3 to NATION, so the array follows that
            // enum's first four values.
            lUser.m_RefCurrentHero[i] = (TextAsset)Resources.Load("Info/Heroes/Hero_" + (GlobalStat.NATION)i, typeof(TextAsset));
        }
        // One step lets the newly added managers start before the user manager is handed back.
        EngineHost.Step(0.02f);
        return lUser;
    }

    private static PartItem Shipped(string i_Name)
    {
        // Reads an item's shipped stats straight from its Resources file, apart from any copy in
        // the user's inventory.
        return PartItem.ReadStats((TextAsset)Resources.Load("Info/Items/" + i_Name, typeof(TextAsset)));
    }

    [Fact]
    public void FirstRunResetsToTheShippedInventoryAndEquipsTheBaseSword()
    {
        CurrentUserManager lUser = NewWorld();

        // 25 items make 13 groups: the first has a single upgrade and the other twelve have two
        // each, 1 + 12 × 2 = 25.
        Assert.Equal(25, lUser.Inventory.Count);
        Assert.Equal(13, lUser.m_UpgradableItems.Count);
        Assert.Single(lUser.m_UpgradableItems[0].m_Upgrades);
        Assert.All(lUser.m_UpgradableItems.GetRange(1, 12), lGroup => Assert.Equal(2, lGroup.m_Upgrades.Count));
        Assert.Equal(GlobalStat.NATION.Fire, lUser.CurrentHero.m_InfoStat.Nation);
        PartItem lSword = lUser.GetCurrentEquip(PartItem.TYPEITEM.Weapon);
        Assert.Equal(GlobalStat.NATION.None, lSword.m_InfoStat.Nation);
        Assert.True(lSword.m_Default);
        Assert.Null(lUser.GetCurrentEquip(PartItem.TYPEITEM.Shield));
        Assert.Equal(0UL, lUser.CurrentCoins);
        // -1 means no level has been reached yet.
        Assert.Equal(-1, lUser.GetMaxLevelReached());

        // An item that fails to load is left out, and the rest still make the groups and the hero.
        string lData = Application.dataPath;
        foreach (string lFile in Directory.GetFiles(Path.Combine(lData, "Resources/Info"), "*", SearchOption.AllDirectories))
        {
            // GetRelativePath keeps the Resources/Info layout under m_Save, so the copy mirrors
            // the shipped tree.
            string lCopy = Path.Combine(m_Save, Path.GetRelativePath(lData, lFile));
            Directory.CreateDirectory(Path.GetDirectoryName(lCopy));
            File.Copy(lFile, lCopy);
        }
        // With one item file gone and DataPath moved to the copy, the next world loads 24 items
        // while the group count and the hero stay the same.
        File.Delete(Path.Combine(m_Save, "Resources/Info/Items/Flag_Rock_1.bytes"));
        EngineHost.DataPath = m_Save;
        try
        {
            lUser = NewWorld();
            Assert.Equal(24, lUser.Inventory.Count);
            Assert.Equal(13, lUser.m_UpgradableItems.Count);
            Assert.Equal(GlobalStat.NATION.Fire, lUser.CurrentHero.m_InfoStat.Nation);
        }
        finally
        {
            // DataPath is restored even when an assertion fails, so later tests read the shipped
            // files.
            EngineHost.DataPath = lData;
        }
    }

    [Fact]
    public void ShopBuysEquipsUnlocksAndKeepsTheScores()
    {
        CurrentUserManager lUser = NewWorld();
        int lReported = -1;
        Callback<int> lListener = i_Coins => lReported = i_Coins;
        // The event is static, so the listener is removed in finally to keep it from firing in
        // other tests.
        CurrentUserManager.CallbackCurrentCoins += lListener;
        try
        {
            lUser.AddOrSubtractCoins(320);
        }
        finally
        {
            CurrentUserManager.CallbackCurrentCoins -= lListener;
        }
        Assert.Equal(320, lReported);

        PartItem lSword = lUser.GetCurrentEquip(PartItem.TYPEITEM.Weapon);
        Assert.True(lUser.BuyItem(Shipped("Weapon_Fire_0")));
        Assert.True(lUser.BuyItem(Shipped("Shield_Ice_0")));
        Assert.True(lUser.BuyItem(Shipped("Flag_Rock_0")));
        // The three purchases cost 300 in total, leaving 320 - 300 = 20 coins.
        Assert.Equal(20UL, lUser.CurrentCoins);
        Assert.Equal(300UL, lUser.TotalCoinsSpent);
        PartItem lWeapon = lUser.GetCurrentEquip(PartItem.TYPEITEM.Weapon);
        Assert.Equal(GlobalStat.NATION.Fire, lWeapon.m_InfoStat.Nation);
        Assert.True(lWeapon.m_InfoStat.Posseded);
        // Buying a weapon equips it and clears the equip flag on the base sword.
        Assert.False(lSword.m_InfoStat.Equiped);
        Assert.Equal(1f, Mission(MissionConfig.ITEM.BUY_WEAPON));
        Assert.Equal(300f, Mission(MissionConfig.ITEM.SPEND_COINS));

        // Too few coins: refused, nothing changes.
        PartItem lDear = Shipped("Weapon_Ice_1");
        // This weapon costs more than the 20 coins left, so the purchase is refused and coins,
        // ownership and the equipped weapon stay as they were.
        Assert.False(lUser.BuyItem(lDear));
        Assert.Equal(20UL, lUser.CurrentCoins);
        Assert.False(lUser.GetItem(lDear).m_InfoStat.Posseded);
        Assert.Same(lWeapon, lUser.GetCurrentEquip(PartItem.TYPEITEM.Weapon));

        GlobalStat lHero = lUser.CurrentHero.m_InfoStat;
        GlobalStat lBase = lUser.CurrentHero.GenerateBaseStat();
        // The base stat adds each equipped item's stat to the hero's own: attack from the weapon,
        // defence from the shield and hp from the flag.
        Assert.Equal(lHero.Atk + lWeapon.m_InfoStat.Atk, lBase.Atk);
        Assert.Equal(lHero.Def + Shipped("Shield_Ice_0").m_InfoStat.Def, lBase.Def);
        Assert.Equal(lHero.Hp + Shipped("Flag_Rock_0").m_InfoStat.Hp, lBase.Hp);

        lUser.UnlockNation(GlobalStat.NATION.Storm);
        List<UpgradableItem> lStorm = lUser.m_UpgradableItems.FindAll(lGroup => lGroup.m_Nation == GlobalStat.NATION.Storm);
        // Unlocking a nation clears the lock on all three of its groups and on each group's first
        // upgrade, and writes Inventory.bytes.
        Assert.Equal(3, lStorm.Count);
        Assert.All(lStorm, lGroup => Assert.False(lGroup.m_Locked || lGroup.m_Upgrades[0].m_InfoStat.Lock));
        Assert.True(File.Exists(Path.Combine(m_Save, "Inventory.bytes")));

        Assert.True(lUser.CompleteLevel(120f));
        // CompleteLevel is true only for a new high score, so 120 again and then 80 both return
        // false.
        Assert.False(lUser.CompleteLevel(120f));
        Assert.False(lUser.CompleteLevel(80f));
        Assert.Equal(120f, lUser.HighScore);
        // TotalMeter sums every run, 120 + 120 + 80 = 320, while HighScore keeps the best one.
        Assert.Equal(320f, lUser.TotalMeter);
        lUser.ReachLevel(2);
        lUser.ReachLevel(1);
        // ReachLevel keeps the maximum, so reaching 1 after 2 leaves 2.
        Assert.Equal(2, lUser.GetMaxLevelReached());
    }

    [Fact]
    public void SavedProfileLoadsBackInANewWorldAndAnOldUserFileResets()
    {
        CurrentUserManager lUser = NewWorld();
        lUser.AddOrSubtractCoins(500);
        lUser.BuyItem(Shipped("Shield_Fire_0"));
        lUser.CompleteLevel(150f);
        lUser.ReachLevel(3);
        lUser.ChangeHeroInfo(GlobalStat.NATION.Ice);
        lUser.UnlockNation(GlobalStat.NATION.Ice);
        // Saving all files writes what the next NewWorld loads back.
        ProfileManager.Instance.SaveAllFiles();

        lUser = NewWorld();
        // The Fire shield cost 100, leaving 500 - 100 = 400 coins with 100 spent.
        Assert.Equal(400UL, lUser.CurrentCoins);
        Assert.Equal(100UL, lUser.TotalCoinsSpent);
        Assert.Equal(150f, lUser.HighScore);
        Assert.Equal(150f, lUser.TotalMeter);
        Assert.Equal(3, lUser.GetMaxLevelReached());
        Assert.Equal(GlobalStat.NATION.Ice, lUser.CurrentHero.m_InfoStat.Nation);
        Assert.Equal(13, lUser.m_UpgradableItems.Count);
        PartItem lShield = lUser.GetCurrentEquip(PartItem.TYPEITEM.Shield);
        Assert.Equal(GlobalStat.NATION.Fire, lShield.m_InfoStat.Nation);
        Assert.True(lShield.m_InfoStat.Posseded);
        // The weapon was never bought, so the base sword with no nation is still equipped.
        Assert.Equal(GlobalStat.NATION.None, lUser.GetCurrentEquip(PartItem.TYPEITEM.Weapon).m_InfoStat.Nation);
        Assert.False(lUser.m_UpgradableItems.Find(lGroup => lGroup.m_Nation == GlobalStat.NATION.Ice).m_Locked);
        Assert.True(lUser.m_UpgradableItems.Find(lGroup => lGroup.m_Nation == GlobalStat.NATION.Rock).m_Locked);

        // A user block older than version 3 is not read: the profile resets.
        MemoryStream lOld = new MemoryStream();
        // The user block starts with its version number; 2 is below 3, so LoadGame resets the
        // profile instead of reading it.
        RenvoTec.DravatroSerializer<int>.Write(new BinaryWriter(lOld), 2);
        lUser.LoadGame(new BinaryReader(new MemoryStream(lOld.ToArray())));
        Assert.Equal(0UL, lUser.CurrentCoins);
        Assert.Equal(0f, lUser.HighScore);
        Assert.Equal(-1, lUser.GetMaxLevelReached());
    }

    [Fact]
    public void ProfileFilesKeepOneBlockPerManagerAndResetWhatIsMissing()
    {
        ProfileManager lProfile = new GameObject("Profile").AddComponent<ProfileManager>();
        int lLoaded = 0;
        List<string> lResets = new List<string>();
        // The user block writes 7 and reads an int back; the tutorial block writes nothing and
        // sets -1 if it is ever loaded.
        RegisteredGameData lUser = new RegisteredGameData(ProfileManager.ManagerId.CurrentUser,
            i_Reader => lLoaded = i_Reader.ReadInt32(), i_Writer => i_Writer.Write(7), () => lResets.Add("user"));
        RegisteredGameData lTutorial = new RegisteredGameData(ProfileManager.ManagerId.Tutorial,
            i_Reader => lLoaded = -1, i_Writer => { }, () => lResets.Add("tutorial"));

        lProfile.Register(lUser, ProfileManager.UserFiles.UserFile);
        // No file exists yet for this profile, so the only registered block resets.
        lProfile.LoadAllFiles();
        Assert.Equal(new[] { "user" }, lResets);
        lProfile.SaveAllFiles();

        // The tutorial block was never saved: it resets while the user block loads.
        lResets.Clear();
        lProfile.Register(lTutorial, ProfileManager.UserFiles.UserFile);
        lProfile.LoadAllFiles();
        Assert.Equal(7, lLoaded);
        Assert.Equal(new[] { "tutorial" }, lResets);

        // An unregistered manager is neither loaded nor reset.
        lResets.Clear();
        lLoaded = 0;
        lProfile.Unregister(ProfileManager.ManagerId.CurrentUser, ProfileManager.UserFiles.UserFile);
        lProfile.LoadAllFiles();
        // lLoaded stays 0: the user block is skipped, and the tutorial block, still absent from
        // the saved file, resets rather than loads.
        Assert.Equal(0, lLoaded);

        // Another profile has files of its own.
        lProfile.SelectProfile("Bob");
        lProfile.Register(lUser, ProfileManager.UserFiles.UserFile);
        lResets.Clear();
        lProfile.LoadAllFiles();
        // A new profile has no files, so both registered blocks reset, in the order they are now
        // registered.
        Assert.Equal(new[] { "tutorial", "user" }, lResets);
    }

    // A blank character prefab as the scenes would hold it, and the loaded mesh it takes.
    private static void RegisterCharacter(string i_Path)
    {
        GameObject lPrefab = new GameObject(i_Path);
        HeroCustom lCustom = lPrefab.AddComponent<HeroCustom>();
        lCustom.m_CurrentAnimator = lPrefab.AddComponent<Animator>();
        lCustom.m_MaterialHero = lPrefab.AddComponent<SkinnedMeshRenderer>();
        lCustom.m_MaterialHero.sharedMaterial = new Material((Shader)null);
        // The child object lets the layer reset be checked below the root.
        new GameObject("Bone").transform.parent = lPrefab.transform;
        EngineHost.RegisterAsset(i_Path, lPrefab);
    }

    [Fact]
    public void HeroObjectsLoadOnceTakeTheHeroMeshAndGoBackToTheMenu()
    {
        CurrentUserManager lUser = NewWorld();
        RegisterCharacter("Character/PlayerHeros");
        RegisterCharacter("Character/PlayerDragon");
        InfoMesh lMesh = new GameObject("Mesh").AddComponent<InfoMesh>();
        lMesh.m_MeshObject = new Mesh();
        lMesh.m_TextureObject = new Texture[] { new Texture2D(1, 1) };
        EngineHost.RegisterAsset("Character/Hero_Fire", lMesh.gameObject);
        // Both Fire paths share one InfoMesh, so the hero and the dragon take the same mesh and
        // texture.
        EngineHost.RegisterAsset("Character/Dragon_Fire", lMesh.gameObject);

        GameObject lHero = null;
        GameObject lDragon = null;
        lUser.GetObjectHero(i_Object => lHero = i_Object);
        lUser.GetObjectDragon(i_Object => lDragon = i_Object);
        Assert.Same(lUser.PlayerHero, lHero);
        Assert.Same(lUser.PlayerDragon, lDragon);
        // The loaded hero sits under the user manager's transform.
        Assert.Same(lUser.transform, lHero.transform.parent);
        SkinnedMeshRenderer lRenderer = lHero.GetComponent<HeroCustom>().m_MaterialHero;
        Assert.Same(lMesh.m_MeshObject, lRenderer.sharedMesh);
        Assert.Same(lMesh.m_TextureObject[0], lRenderer.materials[0].mainTexture);

        // The second request swaps the mesh on the same object.
        GameObject lAgain = null;
        lUser.GetObjectHero(i_Object => lAgain = i_Object);
        Assert.Same(lHero, lAgain);
        // The count stays at two, hero and dragon, so the second request made no new copy.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(HeroCustom)).Length);

        lHero.SetLayerRecursively(LayerMask.NameToLayer("Hud"));
        lHero.transform.parent = null;
        lHero.GetComponent<HeroCustom>().SetMenuAnimFlag();
        // ResetMeshHero sets layer 0 on the object and its children, puts it back under the user
        // manager and clears MenuAnim.
        lUser.ResetMeshHero();
        Assert.Equal(0, lHero.layer);
        Assert.Equal(0, lHero.transform.GetChild(0).gameObject.layer);
        Assert.Same(lUser.transform, lHero.transform.parent);
        Assert.Equal(0, lHero.GetComponent<Animator>().GetInteger("MenuAnim"));
    }

    [Fact]
    public void ItemFilesWriteAndReadBackAndOlderVersionsReadTheirOwnFields()
    {
        InfoStatPlayer lHero = InfoStatPlayer.ReadStats((TextAsset)Resources.Load("Info/Heroes/Hero_Storm", typeof(TextAsset)));
        string lData = EngineHost.DataPath;
        EngineHost.DataPath = m_Save;
        try
        {
            Directory.CreateDirectory(Path.Combine(m_Save, "Resources/Info"));
            Func<string, TextAsset> lFile = i_Name => (TextAsset)Resources.Load("Info/" + i_Name, typeof(TextAsset));

            GlobalStat lStat = new GlobalStat(GlobalStat.NATION.Rock, 5, 6, 7, 8, 9, 10, 11, 12, 13, false, true, false, "m", "mp", "d", "dp", "", "", "", "", "", "");
            lStat.Version = 2;
            GlobalStat.Write(lStat, Path.Combine(m_Save, "Resources/Info/Stat.bytes"));
            GlobalStat lStatBack = GlobalStat.ReadStats(lFile("Stat"));
            // The version written with the stat reads back as 2, together with every field.
            Assert.Equal(2, lStatBack.Version);
            Assert.Equal(GlobalStat.NATION.Rock, lStatBack.Nation);
            Assert.Equal(13f, lStatBack.ResistMelee);
            Assert.Equal("dp", lStatBack.DragonPath);

            InfoStatPlayer.Write(lHero, Path.Combine(m_Save, "Resources/Info/Hero.bytes"));
            InfoStatPlayer lHeroBack = InfoStatPlayer.ReadStats(lFile("Hero"));
            Assert.Equal("Dragon_Storm", lHeroBack.m_InfoStat.DragonName);
            Assert.Equal(lHero.m_NameDisplay, lHeroBack.m_NameDisplay);

            PartItem lItem = new PartItem { m_IdName = "X", m_UpgradeLevel = 1, m_TypeItem = PartItem.TYPEITEM.Shield, m_Default = true,
                m_NameDisplay = "Shield", m_DescDisplay = "Desc", m_Cost = 40 };
            lItem.m_InfoStat.Def = 0.5f;
            lItem.m_InfoStat.m_IconName = "icon";
            lItem.m_InfoStat.Equiped = true;
            PartItem.Write(lItem, Path.Combine(m_Save, "Resources/Info/Item.bytes"));
            PartItem lBack = PartItem.ReadStats(lFile("Item"));
            Assert.Equal(new object[] { "X", 1, PartItem.TYPEITEM.Shield, true, "Shield", "Desc", 40, 0.5f, "icon", true },
                new object[] { lBack.m_IdName, lBack.m_UpgradeLevel, lBack.m_TypeItem, lBack.m_Default, lBack.m_NameDisplay, lBack.m_DescDisplay,
                    lBack.m_Cost, lBack.m_InfoStat.Def, lBack.m_InfoStat.m_IconName, lBack.m_InfoStat.Equiped });

            // The same bytes tagged as version 3 read up to the display texts only.
            MemoryStream lVersion = new MemoryStream();
            RenvoTec.DravatroSerializer<int>.Write(new BinaryWriter(lVersion), 3);
            byte[] lBytes = File.ReadAllBytes(Path.Combine(m_Save, "Resources/Info/Item.bytes"));
            MemoryStream lOld = new MemoryStream();
            lOld.Write(lVersion.ToArray());
            // The file's own leading version int is skipped so that only the version 3 prefix
            // stands in its place; the rest of the bytes follow unchanged.
            lOld.Write(lBytes, (int)lVersion.Length, lBytes.Length - (int)lVersion.Length);
            PartItem lOldItem = (PartItem)new PartItem().ReadBinary(new BinaryReader(new MemoryStream(lOld.ToArray())));
            Assert.Equal("Desc", lOldItem.m_DescDisplay);
            Assert.True(lOldItem.m_Default);
            // Fields after the display texts keep their defaults: cost 0, empty icon and not
            // equipped.
            Assert.Equal(0, lOldItem.m_Cost);
            Assert.Equal(string.Empty, lOldItem.m_InfoStat.m_IconName);
            Assert.False(lOldItem.m_InfoStat.Equiped);

            CurrentUserManager.InventoryData lInventory = new CurrentUserManager.InventoryData(new List<string> { "A", "B" }, new List<string> { "P", "Q" });
            CurrentUserManager.InventoryData.Write(lInventory, Path.Combine(m_Save, "Resources/Info/Inventory.bytes"));
            // ReadIventory takes no path, so it reads the Inventory file just written under the
            // moved DataPath.
            CurrentUserManager.InventoryData lInventoryBack = CurrentUserManager.InventoryData.ReadIventory();
            Assert.Equal(lInventory.m_ItemNames, lInventoryBack.m_ItemNames);
            Assert.Equal(lInventory.m_ItemPaths, lInventoryBack.m_ItemPaths);
        }
        finally
        {
            EngineHost.DataPath = lData;
        }
    }
}
