/*
 * Loads the help texts from a binary resource and tracks which tutorial popups the player has
 * already seen. HelpGlobalData maps category names to type names, and type names to lists of
 * HelpData. It is deserialized with BinaryFormatter, and its two fields are packed into byte
 * arrays by the Dravatro extensions. The manager is a scene singleton: Awake loads the config, and
 * Start registers load, save and reset callbacks with ProfileManager and creates one unseen flag
 * per HelpType. ShowTuto checks and sets those flags so each tutorial popup opens once, and the
 * profile save keeps them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using BriteLix;

public class HelpManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Serialized by name through ISerializable, so the stored form is a version number plus two
    /// byte arrays rather than the dictionaries themselves.
    /// </summary>
    [Serializable]
    public class HelpGlobalData : ISerializable
    {
        public Dictionary<string, List<string>> m_HelpCategory;
        public Dictionary<string, List<HelpData>> m_HelpType;

        public HelpGlobalData()
        {
            m_HelpCategory = new Dictionary<string, List<string>>();
            m_HelpType = new Dictionary<string, List<HelpData>>();
        }

        /// <summary>
        /// Deserialization constructor called by BinaryFormatter; it reads the version first and
        /// fills the dictionaries only when the version is zero or below.
        /// </summary>
        public HelpGlobalData(SerializationInfo info, StreamingContext context)
        {
            if(info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            int version = (int)info.GetValue("version", typeof(int));
            if(version <= 0)
            {
                m_HelpCategory = ((byte[])info.GetValue("helpcategory", typeof(byte[]))).DravatroDeserializeToDictionary<string, List<string>>();
                m_HelpType = ((byte[])info.GetValue("helptype", typeof(byte[]))).DravatroDeserializeToDictionary<string, List<HelpData>>();
            }        
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            // Writes HelpManager.Version, which the reading constructor checks.
            info.AddValue("version", HelpManager.Version);
            info.AddValue("helpcategory", m_HelpCategory.DravatroSerialize<string, List<string>>());
            info.AddValue("helptype", m_HelpType.DravatroSerialize<string, List<HelpData>>());
        }

        /// <summary>
        /// Loads the asset from the Resources folder and returns empty dictionaries when the asset
        /// is missing or its bytes fail to deserialize; the exception is swallowed and the stream
        /// is closed in every case.
        /// </summary>
        public static HelpGlobalData LoadHelpConfig()
        {
            HelpGlobalData lo_helpConfig = new HelpGlobalData();

            //Get config file from resources folder
            var asset = UnityEngine.Resources.Load("Design/help", typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
            if (asset != null && asset.bytes != null)
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ao_InputStream = new MemoryStream(asset.bytes);
                try
                {
                    // If the asset holds some other type the cast throws; that is caught too, and
                    // the empty default is returned.
                    lo_helpConfig = (HelpGlobalData)bf.Deserialize(ao_InputStream);
                }
                catch
                {
                }
                finally
                { 
                    ao_InputStream.Close(); }
            }

            return lo_helpConfig;
        }

        /// <summary>
        /// Creates or overwrites the file at i_Path; any serialization error is rethrown after the
        /// stream is closed.
        /// </summary>
        public static void SaveHelpConfig(string i_Path, HelpGlobalData i_Config)
        {
            FileStream fs = new FileStream(i_Path, FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(fs, i_Config);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Scans linearly for an exact key match; an unknown category yields a new empty list, and
        /// a found list is the config's own instance, so changes to it change the config.
        /// </summary>
        public List<string> GetHelpDataListTypeByCategory(string category)
        {
            foreach (KeyValuePair<string, List<string>> pair in m_HelpCategory)
            {
                if(pair.Key == category)
                {
                    return pair.Value;
                }
            }

            return new List<string>();
        }

        /// <summary>
        /// Same scan over types; a missing type yields a new empty list.
        /// </summary>
        public List<HelpData> GetHelpDataListByType(string type)
        {
            foreach (KeyValuePair<string, List<HelpData>> pair in m_HelpType)
            {
                if (pair.Key == type)
                {
                    return pair.Value;
                }
            }

            return new List<HelpData>();
        }

        /// <summary>
        /// Returns the first entry in the type's list; a missing type or an empty list yields a
        /// HelpData with all strings empty and m_Localized false.
        /// </summary>
        public HelpData GetHelpDataSingle(string type)
        {
            foreach (KeyValuePair<string, List<HelpData>> pair in m_HelpType)
            {
                if (pair.Key == type && pair.Value.Count > 0)
                {
                    return pair.Value[0];
                }
            }
            return new HelpData();
        }

        /// <summary>
        /// One help page: two texture names, a title, two info texts, button text and a
        /// localization flag, each stored under a fixed string key.
        /// </summary>
        [Serializable]
        public class HelpData : ISerializable
        {
            public string m_Texture;
            public string m_Texture2;
            public string m_Title;
            public string m_Info;
            public string m_Info2;
            public string m_ButtonText;
            public bool m_Localized;

            public HelpData()
            {
                m_Texture = string.Empty;
                m_Texture2 = string.Empty;
                m_Title = string.Empty;
                m_Info = string.Empty;
                m_Info2 = string.Empty;
                m_ButtonText = string.Empty;
                m_Localized = false;
            }

            public HelpData(String texture, String texture2, String title, String info, String info2, String ButtonText, bool localized)
            {
                m_Texture = texture;
                m_Texture2 = texture2;
                m_Title = title;
                m_Info = info;
                m_Info2 = info2;
                m_ButtonText = ButtonText;
                m_Localized = localized;
            }

            /// <summary>
            /// Key names must match those written in GetObjectData; a missing key makes
            /// SerializationInfo throw.
            /// </summary>
            public HelpData(SerializationInfo info, StreamingContext context)
            {
                if (info == null)
                {
                    throw new System.ArgumentNullException("info");
                }
                m_Texture = (string)info.GetValue("texture", typeof(string));
                m_Texture2 = (string)info.GetValue("texture2", typeof(string));
                m_Title = (string)info.GetValue("title", typeof(string));
                m_Info = (string)info.GetValue("info", typeof(string));
                m_Info2 = (string)info.GetValue("info2", typeof(string));
                m_ButtonText = (string)info.GetValue("ButtonText", typeof(string));
                m_Localized = info.GetBoolean("localized");
            }

            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                if (info == null)
                {
                    throw new System.ArgumentNullException("info");
                }

                info.AddValue("texture", m_Texture);
                info.AddValue("texture2", m_Texture2);
                info.AddValue("title", m_Title);
                info.AddValue("info", m_Info);
                info.AddValue("info2", m_Info2);
                info.AddValue("ButtonText", m_ButtonText);
                info.AddValue("localized", m_Localized);
            }
        }
    }

    /// <summary>
    /// Numeric values index m_TutorialReached, so the order of these members matters for saved
    /// progress.
    /// </summary>
    public enum HelpType
    {
        None = 0,
        Meelee,
        Bomb,
        Dragon,
        Coins,
        PowerUp
    }

    public enum HelpCategory
    {
        None = 0,
        Menus,
    }

    #region --------------------- VARIABLE ---------------------
    /// <summary>
    /// Written into each HelpGlobalData; the reader loads data only for version 0 or lower.
    /// </summary>
    private static int Version = 0;
    public HelpGlobalData m_HelpGlobalData;
    private static HelpManager m_Instance;
    /// <summary>
    /// Keyed by the int value of a HelpType; true once that tutorial has been shown.
    /// </summary>
    public Dictionary<int, bool> m_TutorialReached;

    #endregion

    #region --------------------- ACCESSORS ---------------------
    public static HelpManager Instance
    {
        get { return m_Instance; }
    }
    #endregion

    #region --------------------- UNITY EVENT ---------------------
    void Awake()
    {
        // A second manager destroys its own GameObject and leaves the first instance and its data
        // in place.
        if (m_Instance != null)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        m_Instance = this;
        m_HelpGlobalData = HelpGlobalData.LoadHelpConfig();
    }

    void Start()
    {
        // ProfileManager.Instance is dereferenced here, so it must exist by the time Start runs.
        Register();

        // Adds one false flag per HelpType name, keys 0 to 5 for the six values; LoadGame replaces
        // this dictionary whenever it runs.
        m_TutorialReached = new Dictionary<int, bool>();
        for (int i = 0; i < Enum.GetNames(typeof(HelpType)).Length; ++i)
            m_TutorialReached.Add(i, false);
    }
    #endregion

    #region --------------------- SAVING GAME ---------------------   
    public void Register()
    {
        // With a profile the tutorial flags go to the user file, otherwise to the global file;
        // UnRegister chooses the file by the same test.
        if (ProfileManager.Instance.IsProfileExist()){
            ProfileManager.Instance.Register(new
                                             RegisteredGameData(ProfileManager.ManagerId.Tutorial,
                                                                LoadGame,
                                                                SaveGame,
                                                                ResetData)
                                             , ProfileManager.UserFiles.UserFile);
        }else
        {
            ProfileManager.Instance.Register(new
                                             RegisteredGameData(ProfileManager.ManagerId.Tutorial,
                                                                LoadGame,
                                                                SaveGame,
                                                                ResetData)
                                             , ProfileManager.GlobalFiles.GlobalFile);
        }
    }

    public void UnRegister()
    {
        if (ProfileManager.Instance.IsProfileExist()){
            ProfileManager.Instance.Unregister(ProfileManager.ManagerId.Tutorial, ProfileManager.UserFiles.UserFile);

        }else{
            ProfileManager.Instance.Unregister(ProfileManager.ManagerId.Tutorial, ProfileManager.GlobalFiles.GlobalFile);
        }
    }
    public void ResetData()
    {
        //You cant reset tuto
    }

    /// <summary>
    /// Writes m_TutorialReached as int keys and bool values; LoadGame reads the same layout back.
    /// </summary>
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        RenvoTec.DravatroSerializer<Dictionary<int, bool>, int, bool>.Write(ao_OutputStream, m_TutorialReached);
    }

    public void LoadGame(BinaryReader ao_InputSteam)
    {
        // A new dictionary is passed by ref for the reader to fill; ShowTuto indexes it directly,
        // so every HelpType key is expected to be present after the read.
        m_TutorialReached = new Dictionary<int, bool>();
        RenvoTec.DravatroSerializer<Dictionary<int, bool>, int, bool>.Read(ao_InputSteam, ref m_TutorialReached);
    }

    #endregion


    /// <summary>
    /// Returns false without showing anything when the flag is already set; otherwise opens the
    /// popup, marks the tutorial seen and returns true.
    /// </summary>
    public bool ShowTuto(HelpType i_TutoName, Callback i_TutoEnd = null)
    {
        if (m_TutorialReached[(int)i_TutoName] == true)
            return false;

        ShowPopup(i_TutoName, i_TutoEnd);
        // The flag is set after ShowPopup returns, so it is set even when no popup matches the
        // type.
        m_TutorialReached[(int)i_TutoName] = true;

        return true;
    }

    /// <summary>
    /// Maps each HelpType to its tutorial popup; None and any unlisted value open nothing.
    /// </summary>
    public void ShowPopup(HelpType i_HelpName, Callback i_Callback = null)
    {
        switch (i_HelpName)
        {
            case HelpType.Meelee:
                {
                    PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.MeeleeTutorialPopup);
                }
                break;
            case HelpType.Bomb:
                {
                    PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.BombTutorialPopup);
                }
                break;
            case HelpType.Dragon:
                {
                    PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.DragonTutorialPopup);
                }
                break;
            case HelpType.Coins:
                {
                    PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.CoinsTutorialPopup);
                }
                break;
            case HelpType.PowerUp:
                {
                    PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.PowerUpTutorialPopup);
                }
                break;
        }
    }
}
