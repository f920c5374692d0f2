/*
 * Holds the current player's profile as a single-instance component: user name, session and row
 * identifiers, score and coin totals, highest level, the chosen hero stats, a list of owned parts
 * and the upgradable item groups built from that list. In Start it registers three load, save and
 * reset callback sets with ProfileManager (global file, user file, inventory file) and then asks
 * ProfileManager to load every file, so persistence runs through those callbacks. Resetting the
 * inventory loads each listed item asset through Data.Load, and when the last expected one arrives
 * the upgrade groups are rebuilt, the Fire hero stats are selected and the base sword is equipped.
 * Hero and dragon prefabs are instantiated on first request and reused afterwards, their meshes
 * set through HeroCustom, with static events and per-request callbacks reporting when they are
 * ready. Buying, equipping and coin changes update this shared state and notify MissionManager and
 * event listeners.
 */
using System; 
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using RenvoTec;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using BriteLix;

public class CurrentUserManager : MonoBehaviour
{    
    /// <summary>
    /// Resources.Load takes a path relative to a Resources folder, so ReadIventory strips the
    /// "/Resources/" prefix from this value and loads "Info/Inventory".
    /// </summary>
    public const string m_PathInvetoryData = "/Resources/Info/Inventory";

    /// <summary>
    /// The hero and dragon prefabs are both loaded from the same "Character" folder through
    /// Data.Load.
    /// </summary>
    private const string m_PathPrefabHero = "Character";
    private const string m_NamePrefabHero = "PlayerHeros";
    private const string m_PathPrefabDragon = "Character";
    private const string m_NamePrefabDragon = "PlayerDragon";

    /// <summary>
    /// Path and name of the base sword asset, set in the inspector; ResetUpgradableItems loads it
    /// after each rebuild and SetBaseItem equips it.
    /// </summary>
    public string m_PathBaseSword = string.Empty;
    public string m_NameBaseSword = string.Empty;

    /// <summary>
    /// Set by the first instance to run Awake; later instances destroy their GameObject and never
    /// replace it.
    /// </summary>
    private static CurrentUserManager m_Instance;
    /// <summary>
    /// One stats asset per nation, indexed by the integer value of GlobalStat.NATION, so the array
    /// order must follow the enum order; a nation past the array end throws
    /// IndexOutOfRangeException.
    /// </summary>
    public TextAsset[] m_RefCurrentHero;
    
    /// <summary>
    /// Replaced as a whole by ResetUpgradableItems and cleared and refilled by LoadGameInventory;
    /// the equip, buy and lookup methods all search this list.
    /// </summary>
    [HideInInspector]
    public List<UpgradableItem> m_UpgradableItems;
    #region event

    /// <summary>
    /// Static events forward to private static event fields, so handlers stay attached across
    /// scenes until they remove themselves; this one fires when the dragon object is created or
    /// reused in GetObjectDragon.
    /// </summary>
    public static event Callback CallbackEndGetCharacters
    {
        add { m_CallbackEndGetCharacters += value; }
        remove { m_CallbackEndGetCharacters -= value; }
    }
    /// <summary>
    /// Fires when the hero object has been instantiated or is reused.
    /// </summary>
    public static event Callback CallbackEndGetCharactersHero
    {
        add { m_CallbackEndGetCharactersHero += value; }
        remove { m_CallbackEndGetCharactersHero -= value; }
    }
    /// <summary>
    /// Receives the coin total after each AddOrSubtractCoins call, cast to int.
    /// </summary>
    public static event Callback<int> CallbackCurrentCoins
    {
        add { m_CallbackCurrentCoins += value; }
        remove { m_CallbackCurrentCoins -= value;}
    }
    /// <summary>
    /// Fires after UnlockNation has unlocked the groups of a nation and saved the inventory file.
    /// </summary>
    public static event Callback CallbackUnlockNation
    {
        add { m_CallbackUnlockNation += value; }
        remove { m_CallbackUnlockNation -= value; }
    }
    /// <summary>
    /// Fires after Equip or ChangeHeroInfo so listeners can refresh displayed stats.
    /// </summary>
    public static event Callback CallbackStatsChange
    {
        add { m_CallbackStatsChange += value; }
        remove { m_CallbackStatsChange -= value; }
    }


    #endregion


    #region Private attributes

    /// <summary>
    /// Shared by LoadGame, LoadGameGlobal and LoadGameInventory, so it holds the version of
    /// whichever file was read last.
    /// </summary>
    private int m_VersionSaveGame;
    private string m_UserName;
    private string m_SessionId;
    private string m_Hashkey = string.Empty;
    private ulong m_UserId;
    private ulong m_RowVersion;
    private float m_HighScore;
    private float m_TotalMeter; 
    private ulong m_TotalCoinsEarned; 
    private ulong m_CurrentCoins; 
    private ulong m_TotalCoinsSpent;
    /// <summary>
    /// -1 means no level reached yet; ReachLevel only ever raises it and ResetData puts it back to
    /// -1.
    /// </summary>
    private int m_MaxLevelReached = -1;

    /// <summary>
    /// Hero instance, parented under this object once loaded; null until OnMeshLoaded runs.
    /// </summary>
    protected GameObject m_MeshGameObject;

    protected GameObject m_MeshDragon;

    private HeroCustom m_ScriptHeroObject;
    private HeroCustom m_ScriptDragonObject;
    
    /// <summary>
    /// Each Get call overwrites these, so only the most recent requester is told when a mesh is
    /// ready; a null value means nobody is told.
    /// </summary>
    private Callback<GameObject> m_CallbackEndMeshHero = null;
    private Callback<GameObject> m_CallbackEndMeshDragon = null;

    private static event Callback m_CallbackEndGetCharacters;
    private static event Callback m_CallbackEndGetCharactersHero;
    private static event Callback<int> m_CallbackCurrentCoins;
    private static event Callback m_CallbackUnlockNation;
    private static event Callback m_CallbackStatsChange;

    /// <summary>
    /// Null until ChangeHeroInfo or LoadGame sets it; GetObjectHero, OnMeshLoaded and both dragon
    /// paths read its mesh and dragon fields directly.
    /// </summary>
    private InfoStatPlayer m_CurrentHero;

    #endregion
    /// <summary>
    /// Created in Start and replaced in ResetDataInventory, which fills it through OnItemLoaded.
    /// </summary>
    private List<PartItem> m_Inventory;
    
    /// <summary>
    /// Number of inventory items still expected; set from the item list and lowered by one for each
    /// item that fails to load.
    /// </summary>
    private int m_CountInventory;
    
    /// <summary>
    /// Number of upgrade groups written by SaveGameInventory or read by LoadGameInventory.
    /// </summary>
    private int m_CountUpgradable;
    /// <summary>
    /// Serializable list of inventory item assets, where the name and the path at the same index
    /// describe one item.
    /// </summary>
    [Serializable]
    public class InventoryData : IDravatroSerializable
    {
        /// <summary>
        /// ReadBinary reads the two lists only when this version is 0 or below; for any higher
        /// value the lists keep their previous contents.
        /// </summary>
        public int m_Version;
        public List<string> m_ItemNames;
        public List<string> m_ItemPaths;

        public InventoryData()
        {
            m_ItemNames = new List<string>();
            m_ItemPaths = new List<string>();
        }

        /// <summary>
        /// Copies both lists into new lists; m_Version is not copied and stays 0.
        /// </summary>
        public InventoryData(InventoryData i_Inventory)
        {
            m_ItemNames = new List<string>(i_Inventory.m_ItemNames);
            m_ItemPaths = new List<string>(i_Inventory.m_ItemPaths);
        }

        /// <summary>
        /// Keeps the given lists by reference, so later changes to them show through this object.
        /// </summary>
        public InventoryData(List<string> i_Names, List<string> i_Paths)
        {
            m_ItemNames = i_Names;
            m_ItemPaths = i_Paths;
        }

        /// <summary>
        /// Writes version, names, then paths; ReadBinary must read in the same order.
        /// </summary>
        public virtual void WriteBinary(BinaryWriter aOutput)
        {
            DravatroSerializer<int>.Write(aOutput, m_Version);
            DravatroSerializer<List<string>, string>.Write(aOutput, m_ItemNames);
            DravatroSerializer<List<string>, string>.Write(aOutput, m_ItemPaths);
        }

        /// <summary>
        /// Returns this instance so the call can be used in an expression.
        /// </summary>
        public virtual IDravatroSerializable ReadBinary(BinaryReader aInput)
        {
            DravatroSerializer<int>.Read(aInput, ref m_Version);
            if (m_Version <= 0)
            {
                DravatroSerializer<List<String>, string>.Read(aInput, ref m_ItemNames);
                DravatroSerializer<List<string>, string>.Read(aInput, ref m_ItemPaths);
            }
            return this;
        }

        /// <summary>
        /// When the asset is missing the returned data has empty lists, so ResetDataInventory
        /// starts no loads.
        /// </summary>
        public static InventoryData ReadIventory()
        {
            InventoryData info = new InventoryData();

            TextAsset data = Resources.Load(m_PathInvetoryData.Replace("/Resources/", string.Empty), typeof(TextAsset)) as TextAsset;
            if (data != null)
            {
                using (MemoryStream ms = new MemoryStream(data.bytes))
                {
                    using (var reader = new BinaryReader(ms))
                    {
                        info.ReadBinary(reader);
                    }
                }
            }
            return info;
        }
        /// <summary>
        /// File.Create replaces any existing file at the path, and disposing the writer closes the
        /// file.
        /// </summary>
        public static void Write(InventoryData i_Info, string i_Path)
        {
            using (BinaryWriter lWriter = new BinaryWriter(File.Create(i_Path)))
            {
                i_Info.WriteBinary(lWriter);
            }
        }
    }
    #region Getter/Setter

    public static CurrentUserManager Instance
    {
        get { return m_Instance; }
    }

    public string UserName
    {
        get { return m_UserName; }
        set { m_UserName = value; }
    }

    public ulong UserId
    {
        get { return m_UserId; }
        set { m_UserId = value; }
    }
    
    public string SessionId
    {
        get { return m_SessionId; }
        set { m_SessionId = value; }
    }

    public ulong RowVersion
    {
        get { return m_RowVersion; }
        set { m_RowVersion = value; }
    } 

    public string Hashkey
    {
        get { return m_Hashkey; }
        set { m_Hashkey = value; }
    } 

    public ulong TotalCoinsEarned
    {
        get { return m_TotalCoinsEarned; }
        set { m_TotalCoinsEarned = value; }
    }

    public ulong TotalCoinsSpent
    {
        get { return m_TotalCoinsSpent; }
        set { m_TotalCoinsSpent = value; }
    }

    public float TotalMeter
    {
        get{ return m_TotalMeter; }
        set { m_TotalMeter = value; }
    }

    public float HighScore
    {
        get { return m_HighScore; }
        set { m_HighScore = value; }
    }

    public ulong CurrentCoins
    {
        get { return m_CurrentCoins; }
        set { m_CurrentCoins = value; }
    }

    /// <summary>
    /// Zero counts as an addition and triggers no mission; negative values are spent. Example: with
    /// 100 coins, i_value -30 leaves 70, reports 30 coins spent to MissionManager and passes 70 to
    /// the coin listeners.
    /// </summary>
    public ulong AddOrSubtractCoins(int i_value)
    {
        if (i_value >= 0)
        {
            CurrentCoins += (ulong)Mathf.Abs(i_value);
        }
        else
        {
            CurrentCoins -= (ulong)Mathf.Abs(i_value);
            QuantityBasedMissionStruct struc = new QuantityBasedMissionStruct(MissionConfig.ITEM.SPEND_COINS, Mathf.Abs(i_value), 0);
            MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, struc);
        }

        if (m_CallbackCurrentCoins != null) m_CallbackCurrentCoins((int)CurrentCoins);

        return CurrentCoins;
    }

    /// <summary>
    /// Only a strictly greater distance sets a new high score, while every call adds to the total.
    /// Example: high score 500, _meter 650 gives high score 650, total +650, returns true; _meter
    /// 500 would return false.
    /// </summary>
    public bool CompleteLevel(float _meter)
    {
        bool newHighScore = false;

        if (m_HighScore < _meter)
        {
            m_HighScore = _meter;
            newHighScore = true;
        }
        m_TotalMeter += _meter;

        return newHighScore;
    }   

    public InfoStatPlayer CurrentHero
    {
        get { return m_CurrentHero; }
    }

    public HeroCustom HeroScript
    {
        get
        {
            return m_ScriptHeroObject; 
        }
    }

    public GameObject PlayerDragon
    {
        get
        {
            return m_MeshDragon;
        }
    }
    public GameObject PlayerHero
    {
        get
        {
            return m_MeshGameObject;
        }
    }

    public List<PartItem> Inventory
    {
        get
        {
            return m_Inventory;
        }
    }

    #endregion

    #region Unity methods

    /// <summary>
    /// Returning right after Destroy keeps the duplicate from resetting the name and session of the
    /// kept instance.
    /// </summary>
    private void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        m_Instance = this;

        m_UserName = string.Empty;
        m_SessionId = string.Empty;
    }

    /// <summary>
    /// Registering comes before LoadAllFiles so the load callbacks are in place, and both lists
    /// exist before loading because LoadGameInventory calls Clear on the upgrade list.
    /// </summary>
    private void Start()
    {
        Register();
        m_Inventory = new List<PartItem>();
        m_UpgradableItems = new List<UpgradableItem>();
        ProfileManager.Instance.LoadAllFiles();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// The item passed in may be a separate copy, such as one freshly read in SetBaseItem; GetItem
    /// finds the stored copy with the same type, nation and upgrade level, so such a copy must
    /// exist in an upgrade group. Any equipped item of the same type in any nation group is
    /// unequipped first.
    /// </summary>
    public void Equip(PartItem i_Item)
    {
        if (GetCurrentEquip(i_Item.m_TypeItem) != null)
        {
            GetCurrentEquip(i_Item.m_TypeItem).m_InfoStat.Equiped = false;
        }
        GetItem(i_Item).m_InfoStat.Equiped = true;

        if (m_CallbackStatsChange != null) m_CallbackStatsChange();
    }

    /// <summary>
    /// ProfileManager switches to the profile with this name; the name is stored here as well.
    /// </summary>
    public void SelectUser(string i_Name)
    {
        m_UserName = i_Name;

        ProfileManager.Instance.SelectProfile(i_Name);
    }

    public void ChangeHeroInfo(GlobalStat.NATION i_Nation)
    {
        m_CurrentHero = SelectHeroInfo(i_Nation);
        if (m_CallbackStatsChange != null) m_CallbackStatsChange();
    }

    /// <summary>
    /// Reads a fresh InfoStatPlayer from the nation's asset on every call.
    /// </summary>
    public InfoStatPlayer SelectHeroInfo(GlobalStat.NATION i_Nation)
    {
        return InfoStatPlayer.ReadStats(m_RefCurrentHero[(int)i_Nation]);
    }

    /// <summary>
    /// Also starts loading or refreshing the dragon and hero from the current hero stats, not from
    /// i_Nation, and clears any pending mesh callbacks; the returned value is the asset name.
    /// </summary>
    public string SelectHeroDisplay(GlobalStat.NATION i_Nation)
    {
        GetCharacterComponent();
        return m_RefCurrentHero[(int)i_Nation].name;
    }

    #region Management methods

    /// <summary>
    /// All three sets use the same manager id and differ only by the file they belong to, which is
    /// also how UnRegister removes them.
    /// </summary>
    public void Register()
    {
        ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.CurrentUser,
                                                                new Callback<BinaryReader>(LoadGameGlobal),
                                                                new Callback<BinaryWriter>(SaveGameGlobal),
                                                                new Callback(ResetDataGlobal)), ProfileManager.GlobalFiles.GlobalFile);
        ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.CurrentUser,
                                                                new Callback<BinaryReader>(LoadGame),
                                                                new Callback<BinaryWriter>(SaveGame),
                                                                new Callback(ResetData)), ProfileManager.UserFiles.UserFile);
        ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.CurrentUser,
                                                                new Callback<BinaryReader>(LoadGameInventory),
                                                                new Callback<BinaryWriter>(SaveGameInventory),
                                                                new Callback(ResetDataInventory)), ProfileManager.UserFiles.Inventory);
    }

    public void UnRegister()
    {
        ProfileManager.Instance.Unregister(ProfileManager.ManagerId.CurrentUser, ProfileManager.GlobalFiles.GlobalFile);
        ProfileManager.Instance.Unregister(ProfileManager.ManagerId.CurrentUser, ProfileManager.UserFiles.UserFile);
        ProfileManager.Instance.Unregister(ProfileManager.ManagerId.CurrentUser, ProfileManager.UserFiles.Inventory);
    }
    #endregion

    #region Save/Load UserFile methds
    /// <summary>
    /// Clears only scores, coins and level progress; session, user and row identifiers and the
    /// current hero are kept.
    /// </summary>
    public void ResetData()
    {
        m_HighScore = 0; 
        m_TotalMeter = 0; 
        m_CurrentCoins = 0;
        m_TotalCoinsEarned = 0;
        m_TotalCoinsSpent = 0;
        m_MaxLevelReached = -1;
    }
    /// <summary>
    /// Completion callback of the base sword load; a null object leaves the equipment as it is.
    /// </summary>
    private void SetBaseItem(string i_Id, Object i_Object)
    {
        if (i_Object != null)
        {
            PartItem item = PartItem.ReadStats((TextAsset)i_Object);
            Equip(item);
        }
    }

    /// <summary>
    /// Writes version 4 followed by the fields in the exact order LoadGame reads them; the order
    /// must not change without a version change.
    /// </summary>
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        DravatroSerializer<int >.Write(ao_OutputStream, 4);
        DravatroSerializer<string>.Write(ao_OutputStream,  m_SessionId);
        DravatroSerializer<ulong >.Write(ao_OutputStream,  m_RowVersion);
        DravatroSerializer<ulong >.Write(ao_OutputStream,  m_UserId);
        DravatroSerializer<float >.Write(ao_OutputStream,  m_TotalMeter);
        DravatroSerializer<float >.Write(ao_OutputStream,  m_HighScore);
        DravatroSerializer<ulong >.Write(ao_OutputStream,  m_TotalCoinsEarned);
        DravatroSerializer<ulong >.Write(ao_OutputStream,  m_TotalCoinsSpent);
        DravatroSerializer<ulong >.Write(ao_OutputStream,  m_CurrentCoins);
        DravatroSerializer<int >.Write(ao_OutputStream,  m_MaxLevelReached);

        DravatroSerializerClass<InfoStatPlayer>.Write(ao_OutputStream,  m_CurrentHero);
    }

    /// <summary>
    /// Files of version 3 or later are read field by field; older files reset the counters but keep
    /// the identifiers and hero already in memory.
    /// </summary>
    public void LoadGame(BinaryReader ao_InputStream)
    {
        DravatroSerializer<int >.Read(ao_InputStream, ref m_VersionSaveGame);
        if (m_VersionSaveGame >= 3)
        {
            DravatroSerializer<string>.Read(ao_InputStream, ref m_SessionId);
            DravatroSerializer<ulong >.Read(ao_InputStream, ref m_RowVersion);
            DravatroSerializer<ulong >.Read(ao_InputStream, ref m_UserId);
            DravatroSerializer<float >.Read(ao_InputStream, ref m_TotalMeter);
            DravatroSerializer<float >.Read(ao_InputStream, ref m_HighScore);
            DravatroSerializer<ulong >.Read(ao_InputStream, ref m_TotalCoinsEarned);
            DravatroSerializer<ulong >.Read(ao_InputStream, ref m_TotalCoinsSpent);
            DravatroSerializer<ulong >.Read(ao_InputStream, ref m_CurrentCoins);
            DravatroSerializer<int >.Read(ao_InputStream, ref m_MaxLevelReached);

            DravatroSerializerClass<InfoStatPlayer>.Read(ao_InputStream, ref m_CurrentHero);
        }
        else
        {
            ResetData();
        }
    }
    #endregion

    #region Save/Load GLOBAL
    public void ResetDataGlobal()
    {
    }
    /// <summary>
    /// Writes version 4 and the last selected user name.
    /// </summary>
    public void SaveGameGlobal(BinaryWriter ao_OutputStream)
    {
        DravatroSerializer<int>.Write(ao_OutputStream,  4);
        DravatroSerializer<string>.Write(ao_OutputStream,  m_UserName);
        
    }

    /// <summary>
    /// The version is read but does not change how the name is read.
    /// </summary>
    public void LoadGameGlobal(BinaryReader ao_InputStream)
    {
        DravatroSerializer<int>.Read(ao_InputStream, ref m_VersionSaveGame);
        DravatroSerializer<string>.Read(ao_InputStream, ref m_UserName);
    }

    #endregion
    #region Save/Load Inventory
    /// <summary>
    /// The expected count is set before any load starts. With no listed items OnItemLoaded never
    /// runs, so the upgrade groups and hero are left as they were.
    /// </summary>
    public void ResetDataInventory()
    {
        InventoryData sourceData = InventoryData.ReadIventory();
        m_Inventory = new List<PartItem>();

        m_CountInventory = sourceData.m_ItemNames.Count;
        for(int i = 0; i < sourceData.m_ItemNames.Count; i++)
        {
            // Names and paths are paired by index, so the path list must be at least as long as
            // the name list.
            Data.Load(sourceData.m_ItemPaths[i], sourceData.m_ItemNames[i], typeof(TextAsset), OnItemLoaded);
        }
    }
    
    /// <summary>
    /// Example: three items expected, the first two load (count 2), the third fails;
    /// --m_CountInventory gives 2, which matches the count, so the groups are rebuilt once.
    /// </summary>
    private void OnItemLoaded(string i_Id, Object i_Object)
    {
        if(i_Object != null)
        {
            // The loaded object is cast to TextAsset, so each listed asset must be a text asset.
            m_Inventory.Add(PartItem.ReadStats((TextAsset)i_Object));

            // The upgrade groups are rebuilt once, when the last expected item arrives.
            if (m_Inventory.Count == m_CountInventory)
            {
                ResetUpgradableItems();
            }
        }
        // An item that fails to load is no longer expected.
        else if (m_Inventory.Count == --m_CountInventory)
        {
            ResetUpgradableItems();
        }
    }

    /// <summary>
    /// Builds 13 fixed groups: weapons for None and the four nations, shields and flags for the
    /// four nations. Items are then sorted into them, the Fire hero stats are selected and the base
    /// sword is loaded and equipped.
    /// </summary>
    private void ResetUpgradableItems()
    {
        m_UpgradableItems = new List<UpgradableItem>();

        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.None,  false));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Fire,  true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Ice,   true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Storm, true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Weapon, GlobalStat.NATION.Rock,  true));

        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Fire,  true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Ice,   true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Storm, true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Shield, GlobalStat.NATION.Rock,  true));

        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag,   GlobalStat.NATION.Fire,  true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag,   GlobalStat.NATION.Ice,   true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag,   GlobalStat.NATION.Storm, true));
        m_UpgradableItems.Add(new UpgradableItem(PartItem.TYPEITEM.Flag,   GlobalStat.NATION.Rock,  true));

        // An item whose type and nation match no group, such as a shield with nation None, is left
        // out of every group.
        foreach (PartItem _item in m_Inventory)
        {
            AddItemInUpgradable(_item);
        }

        foreach (UpgradableItem _item in m_UpgradableItems)
        {
            _item.ToString();
        }

        // Raises the stats-changed event and sets the hero that the mesh methods read.
        ChangeHeroInfo(GlobalStat.NATION.Fire);
        Data.Load(m_PathBaseSword, m_NameBaseSword, typeof(TextAsset), SetBaseItem);
    }
    /// <summary>
    /// Only the first group that matches nation and type receives the item; break prevents adding
    /// it twice.
    /// </summary>
    private void AddItemInUpgradable(PartItem _item)
    {
        for (int i = 0; i < m_UpgradableItems.Count; i++)
        {
            if (m_UpgradableItems[i].m_Nation == _item.m_InfoStat.Nation && m_UpgradableItems[i].m_TypeItem == _item.m_TypeItem)
            {
                m_UpgradableItems[i].AddItem(_item);
                break;
            }
        }
    }

    /// <summary>
    /// Stores the groups themselves, not the inventory list; m_CountUpgradable is written first so
    /// the loader knows how many groups follow.
    /// </summary>
    public void SaveGameInventory(BinaryWriter ao_OutputStream)
    {
        DravatroSerializer<int >.Write(ao_OutputStream, 4);

        m_CountUpgradable = m_UpgradableItems.Count;
        DravatroSerializer<int >.Write(ao_OutputStream,m_CountUpgradable);

        for (int i = 0; i < m_CountUpgradable; i++)
        {
            m_UpgradableItems[i].WriteBinary(ao_OutputStream);
        }
    }

    /// <summary>
    /// Files below version 4 leave the current groups untouched; newer files replace them with
    /// groups read from the stream.
    /// </summary>
    public void LoadGameInventory(BinaryReader ao_InputStream)
    {   
        DravatroSerializer<int >.Read(ao_InputStream, ref m_VersionSaveGame);
        if(m_VersionSaveGame >= 4)
        {
            DravatroSerializer<int >.Read(ao_InputStream, ref m_CountUpgradable);
            
            m_UpgradableItems.Clear();

            UpgradableItem tempUpgradableItems = null;
            for (int i = 0; i < m_CountUpgradable; i++)
            {
                // The group is added before ReadBinary so that index i refers to it.
                tempUpgradableItems = new UpgradableItem();
                m_UpgradableItems.Add(tempUpgradableItems);
                m_UpgradableItems[i].ReadBinary(ao_InputStream);
            }
        }
    }

    #endregion

    #endregion

    #region Public methods
    /// <summary>
    /// Loads or refreshes the dragon first, then the hero, both without a callback, which clears
    /// any pending mesh callbacks.
    /// </summary>
    public void GetCharacterComponent()
    {
        GetObjectDragon();
        GetObjectHero();
    }

    /// <summary>
    /// The given stats are used only when the hero already exists; on first load OnMeshLoaded sets
    /// the mesh from m_CurrentHero.
    /// </summary>
    public void GetObjectHeroCustomisation(InfoStatPlayer i_InfoStatPlayer, Callback<GameObject> i_CallabackMesh = null)
    {
        m_CallbackEndMeshHero = i_CallabackMesh;

        // A new prefab is loaded only when neither the hero object nor its script is set.
        if (m_MeshGameObject == null && m_ScriptHeroObject == null)
        {
            Data.Load(m_PathPrefabHero, m_NamePrefabHero, typeof(GameObject), OnMeshLoaded);
        }
        else
        {
            // On reuse the hero event fires before the mesh is set, whereas OnMeshLoaded fires it
            // after.
            if (m_CallbackEndGetCharactersHero != null)m_CallbackEndGetCharactersHero();
            m_ScriptHeroObject.SetMeshHero(i_InfoStatPlayer.m_InfoStat.MeshPath, i_InfoStatPlayer.m_InfoStat.MeshName, SendObjectHero);
        }
    }
    public void GetObjectHero(Callback<GameObject> i_CallabackMesh = null)
    {
        m_CallbackEndMeshHero = i_CallabackMesh;

        if (m_MeshGameObject == null && m_ScriptHeroObject == null)
        {
            Data.Load(m_PathPrefabHero, m_NamePrefabHero, typeof(GameObject), OnMeshLoaded);
        }
        else
        {
            if (m_CallbackEndGetCharactersHero != null) m_CallbackEndGetCharactersHero();
            m_ScriptHeroObject.SetMeshHero(m_CurrentHero.m_InfoStat.MeshPath, m_CurrentHero.m_InfoStat.MeshName, SendObjectHero);
        }
    }
    /// <summary>
    /// Instantiates the loaded prefab under this object, takes its HeroCustom and sets the current
    /// hero mesh; SendObjectHero runs when HeroCustom reports the mesh ready.
    /// </summary>
    private void OnMeshLoaded(string i_Id, Object i_ObjectLoaded)
    {
        m_MeshGameObject = (GameObject)Instantiate(i_ObjectLoaded);
        if (m_MeshGameObject != null)
        {
            m_MeshGameObject.transform.parent = gameObject.transform;
            m_ScriptHeroObject = m_MeshGameObject.GetComponent<HeroCustom>();
            m_ScriptHeroObject.SetMeshHero(m_CurrentHero.m_InfoStat.MeshPath, m_CurrentHero.m_InfoStat.MeshName, SendObjectHero);

            if (m_CallbackEndGetCharactersHero != null) m_CallbackEndGetCharactersHero();
        }
    }
    /// <summary>
    /// Hands the hero object to the latest requester, if any.
    /// </summary>
    private void SendObjectHero()
    {
        if (m_CallbackEndMeshHero != null)
        {
            m_CallbackEndMeshHero(m_MeshGameObject);
        }
    }

    /// <summary>
    /// The dragon is reloaded only when its object is missing; the HeroCustom script is fetched
    /// lazily on reuse.
    /// </summary>
    public void GetObjectDragon(Callback<GameObject> i_CallabackMesh = null)
    {
        m_CallbackEndMeshDragon = i_CallabackMesh;

        if (m_MeshDragon == null)
        {
            Data.Load(m_PathPrefabDragon, m_NamePrefabDragon, typeof(GameObject), OnDragonMeshLoaded);
        }
        else
        {
            if(m_ScriptDragonObject == null) m_ScriptDragonObject = m_MeshDragon.GetComponent<HeroCustom>();
            m_ScriptDragonObject.SetMeshHero(m_CurrentHero.m_InfoStat.DragonPath, m_CurrentHero.m_InfoStat.DragonName, SendObjectDragon);

            if (m_CallbackEndGetCharacters != null) m_CallbackEndGetCharacters();
        }
    }

    /// <summary>
    /// Unlike the reuse path, the dragon event here fires before the mesh is set.
    /// </summary>
    private void OnDragonMeshLoaded(string i_Id, Object i_ObjectLoaded)
    {
        m_MeshDragon = (GameObject)Instantiate(i_ObjectLoaded);

        if (m_MeshDragon != null)
        {
            m_MeshDragon.transform.parent = gameObject.transform;
            m_ScriptDragonObject = m_MeshDragon.GetComponent<HeroCustom>();

            if (m_CallbackEndGetCharacters != null) m_CallbackEndGetCharacters();
            m_ScriptDragonObject.SetMeshHero(m_CurrentHero.m_InfoStat.DragonPath, m_CurrentHero.m_InfoStat.DragonName, SendObjectDragon);
        }
    }
    private void SendObjectDragon()
    {
        if (m_CallbackEndMeshDragon != null)
        {
            m_CallbackEndMeshDragon(m_MeshDragon);
        }
    }

    /// <summary>
    /// Unity's overloaded == makes a destroyed object compare equal to null, so the next
    /// GetObjectDragon call loads a new dragon.
    /// </summary>
    public void DestroyMeshDragon()
    {
        if (m_MeshDragon == null)
        {
            return;
        }
        Destroy(m_MeshDragon);
    }

    /// <summary>
    /// After destruction the hero and its HeroCustom compare equal to null, so the next
    /// GetObjectHero call instantiates a new hero.
    /// </summary>
    public void DestroyMeshHero()
    {
        if (m_MeshGameObject == null)
        {
            return;
        }
        Destroy(m_MeshGameObject);
    }

    /// <summary>
    /// Moves the hero back to the Default layer and under this object, then plays the menu
    /// animation.
    /// </summary>
    public void ResetMeshHero()
    {
        if (m_MeshGameObject == null)
        {
            return;
        }
        m_MeshGameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
        m_MeshGameObject.transform.parent = gameObject.transform;

        m_ScriptHeroObject.SetMenuAnim();
    }

    /// <summary>
    /// Attaches the dragon to the given transform with zero local offset, unit scale and no
    /// rotation; the dragon must already exist.
    /// </summary>
    public void InitCharacterDragonObject(Transform i_Transform)
    {
        PlayerDragon.transform.parent = i_Transform;
        PlayerDragon.transform.localPosition = Vector3.zero;
        PlayerDragon.transform.localScale = Vector3.one;
        PlayerDragon.transform.localRotation = Quaternion.identity;
    }
    /// <summary>
    /// Same placement as the dragon, applied to the hero; the hero must already exist.
    /// </summary>
    public void InitCharacterHeroObject(Transform i_Transform)
    {
        PlayerHero.transform.parent = i_Transform;
        PlayerHero.transform.localPosition = Vector3.zero;
        PlayerHero.transform.localScale = Vector3.one;
        PlayerHero.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// The upgrade groups keep the items already sorted into them.
    /// </summary>
    public void ClearInventory()
    {
        m_Inventory.Clear();
    }

    /// <summary>
    /// Unlocks every group of the nation, then saves the inventory file right away so the unlock
    /// persists.
    /// </summary>
    public void UnlockNation(GlobalStat.NATION i_Nation)
    {
        foreach (UpgradableItem _item in m_UpgradableItems)
        {
            if (_item.m_Nation == i_Nation)
            {
                _item.Unlock();
            }
        }
        ProfileManager.Instance.SaveDataToFile(ProfileManager.UserFiles.Inventory);

        if (m_CallbackUnlockNation != null) m_CallbackUnlockNation();
    }

    /// <summary>
    /// Example: cost 250 with 300 coins leaves 50, adds 250 to the spent total, marks the stored
    /// weapon as owned, equips it and reports a weapon purchase. A type outside the three cases
    /// reports a flag purchase.
    /// </summary>
    public bool BuyItem(PartItem _Item)
    {
        if (m_CurrentCoins >= (ulong)(long)_Item.m_Cost)
        {
            AddOrSubtractCoins(-_Item.m_Cost);
            m_TotalCoinsSpent += (ulong)_Item.m_Cost;

            GetItem(_Item).m_InfoStat.Posseded = true;
            Equip(_Item);

            MissionConfig.ITEM _buy = MissionConfig.ITEM.BUY_FLAG;
            switch (_Item.m_TypeItem)
            {
                case PartItem.TYPEITEM.Weapon:
                    _buy = MissionConfig.ITEM.BUY_WEAPON;
                    break;
                case PartItem.TYPEITEM.Shield:
                    _buy = MissionConfig.ITEM.BUY_SHIELD;
                    break;
                case PartItem.TYPEITEM.Flag:
                    _buy = MissionConfig.ITEM.BUY_FLAG;
                    break;
                default:
                    break;
            }
            QuantityBasedMissionStruct struc = new QuantityBasedMissionStruct(_buy, 1, 0);
            MissionManager.Instance.Notify(MissionConfig.TYPE.QUANTITY_BASED, MissionConfig.GROUP.GLOBAL, struc);

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the first equipped item of the type found in list order across all nation groups, or
    /// null.
    /// </summary>
    public PartItem GetCurrentEquip(PartItem.TYPEITEM _type)
    {
        foreach (UpgradableItem _Upgradable in m_UpgradableItems)
        {
            if (_Upgradable.m_TypeItem == _type)
            {
                PartItem temp = _Upgradable.GetCurrentEquiped();
                if (temp != null)
                {
                    return temp;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Same search as GetCurrentEquip but returns the group holding the equipped item.
    /// </summary>
    public UpgradableItem GetCurrentUpgradableEquip(PartItem.TYPEITEM _type)
    {
        foreach (UpgradableItem _Upgradable in m_UpgradableItems)
        {
            if (_Upgradable.m_TypeItem == _type)
            {
                PartItem temp = _Upgradable.GetCurrentEquiped();
                if (temp != null)
                {
                    return _Upgradable;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Builds a new list on each call, in group order.
    /// </summary>
    public List<UpgradableItem> GetAllUpgradable(PartItem.TYPEITEM _type)
    {
        List<UpgradableItem> tempList = new List<UpgradableItem>();
        foreach (UpgradableItem _Upgradable in m_UpgradableItems)
        {
            if (_Upgradable.m_TypeItem == _type)
            {
                tempList.Add(_Upgradable);
            }
        }
        return tempList;
    }

    /// <summary>
    /// Matches type, nation and upgrade level and returns the stored instance, or null when no
    /// group holds that item.
    /// </summary>
    public PartItem GetItem(PartItem _item)
    {
        foreach (UpgradableItem _Upgradable in m_UpgradableItems)
        {
            if (_Upgradable.m_TypeItem == _item.m_TypeItem && _Upgradable.m_Nation == _item.m_InfoStat.m_Nation)
            {
                foreach (PartItem _UpgradItem in _Upgradable.m_Upgrades)
                {
                    if (_UpgradItem.m_UpgradeLevel == _item.m_UpgradeLevel)
                    {
                        return _UpgradItem;
                    }
                }
            }
        }
        return null;
    }

    public int GetMaxLevelReached()
    {
        return m_MaxLevelReached;
    }

    /// <summary>
    /// Ignores levels at or below the stored maximum.
    /// </summary>
    public void ReachLevel(int _level)
    {
        if( _level > m_MaxLevelReached)
            m_MaxLevelReached = _level;
    }
    #endregion
}
