using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Keeps the save files under Application.persistentDataPath: the global file, and the user and
/// inventory files of the selected profile. Each file holds one block per registered manager,
/// written by its save callback and read back by its load callback. A file or block that is not
/// there calls that manager's reset callback instead.
/// File layout: the block count, then per block the manager id, the byte length and the bytes.
/// </summary>
public class ProfileManager : MonoBehaviour
{
    public enum ManagerId
    {
        Localization,
        Tutorial,
        CurrentUser
    }

    public enum GlobalFiles
    {
        GlobalFile
    }

    public enum UserFiles
    {
        UserFile,
        Inventory
    }

    private const string m_FileExtension = ".bytes";

    private static ProfileManager m_Instance = null;

    // Empty until SelectProfile: the user files then sit beside the global file.
    private string m_ProfileName = string.Empty;
    private Dictionary<GlobalFiles, List<RegisteredGameData>> m_GlobalData = new Dictionary<GlobalFiles, List<RegisteredGameData>>();
    private Dictionary<UserFiles, List<RegisteredGameData>> m_UserData = new Dictionary<UserFiles, List<RegisteredGameData>>();

    public static ProfileManager Instance
    {
        get { return m_Instance; }
    }

    #region Unity methods

    private void Awake()
    {
        if (null == m_Instance)
        {
            m_Instance = this;
        }
    }

    private void OnDestroy()
    {
        if (ReferenceEquals(m_Instance, this))
        {
            m_Instance = null;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// A manager registers once per file; registering the same id again replaces its callbacks.
    /// </summary>
    public void Register(RegisteredGameData i_Data, GlobalFiles i_File)
    {
        Register(GetList(m_GlobalData, i_File), i_Data);
    }

    public void Register(RegisteredGameData i_Data, UserFiles i_File)
    {
        Register(GetList(m_UserData, i_File), i_Data);
    }

    public void Unregister(ManagerId i_Id, GlobalFiles i_File)
    {
        GetList(m_GlobalData, i_File).RemoveAll(lData => lData.m_ManagerId == i_Id);
    }

    public void Unregister(ManagerId i_Id, UserFiles i_File)
    {
        GetList(m_UserData, i_File).RemoveAll(lData => lData.m_ManagerId == i_Id);
    }

    /// <summary>
    /// True once a profile has been selected; until then the user files belong to no profile.
    /// </summary>
    public bool IsProfileExist()
    {
        return !string.IsNullOrEmpty(m_ProfileName);
    }

    /// <summary>
    /// The next loads and saves of the user files use this profile's folder.
    /// </summary>
    public void SelectProfile(string i_Name)
    {
        m_ProfileName = i_Name;
    }

    /// <summary>
    /// Reads the global file, then the user files in enum order. Managers registered later are
    /// not loaded.
    /// </summary>
    public void LoadAllFiles()
    {
        foreach (GlobalFiles lFile in System.Enum.GetValues(typeof(GlobalFiles)))
        {
            LoadFile(GetPath(lFile), GetList(m_GlobalData, lFile));
        }
        foreach (UserFiles lFile in System.Enum.GetValues(typeof(UserFiles)))
        {
            LoadFile(GetPath(lFile), GetList(m_UserData, lFile));
        }
    }

    /// <summary>
    /// Writes every file at once, so the data is on disk when it returns.
    /// </summary>
    public void SaveAllFiles()
    {
        foreach (GlobalFiles lFile in System.Enum.GetValues(typeof(GlobalFiles)))
        {
            SaveFile(GetPath(lFile), GetList(m_GlobalData, lFile));
        }
        foreach (UserFiles lFile in System.Enum.GetValues(typeof(UserFiles)))
        {
            SaveDataToFile(lFile);
        }
    }

    public void SaveDataToFile(UserFiles i_File)
    {
        SaveFile(GetPath(i_File), GetList(m_UserData, i_File));
    }

    #endregion

    #region Private methods

    private static List<RegisteredGameData> GetList<T>(Dictionary<T, List<RegisteredGameData>> i_Files, T i_File)
    {
        List<RegisteredGameData> lList;
        if (!i_Files.TryGetValue(i_File, out lList))
        {
            lList = new List<RegisteredGameData>();
            i_Files.Add(i_File, lList);
        }
        return lList;
    }

    private static void Register(List<RegisteredGameData> i_List, RegisteredGameData i_Data)
    {
        i_List.RemoveAll(lData => lData.m_ManagerId == i_Data.m_ManagerId);
        i_List.Add(i_Data);
    }

    private string GetPath(GlobalFiles i_File)
    {
        return Path.Combine(Application.persistentDataPath, i_File.ToString() + m_FileExtension);
    }

    private string GetPath(UserFiles i_File)
    {
        return Path.Combine(Application.persistentDataPath, m_ProfileName, i_File.ToString() + m_FileExtension);
    }

    private void LoadFile(string i_Path, List<RegisteredGameData> i_List)
    {
        Dictionary<int, byte[]> lBlocks = new Dictionary<int, byte[]>();
        if (File.Exists(i_Path))
        {
            using (BinaryReader lReader = new BinaryReader(File.OpenRead(i_Path)))
            {
                int lCount = lReader.ReadInt32();
                for (int i = 0; i < lCount; i++)
                {
                    int lId = lReader.ReadInt32();
                    lBlocks[lId] = lReader.ReadBytes(lReader.ReadInt32());
                }
            }
        }

        foreach (RegisteredGameData lData in i_List)
        {
            byte[] lBlock;
            if (lBlocks.TryGetValue((int)lData.m_ManagerId, out lBlock))
            {
                using (BinaryReader lReader = new BinaryReader(new MemoryStream(lBlock)))
                {
                    lData.m_Load(lReader);
                }
            }
            else
            {
                lData.m_Reset();
            }
        }
    }

    private void SaveFile(string i_Path, List<RegisteredGameData> i_List)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(i_Path));
        using (BinaryWriter lWriter = new BinaryWriter(File.Create(i_Path)))
        {
            lWriter.Write(i_List.Count);
            foreach (RegisteredGameData lData in i_List)
            {
                MemoryStream lBlock = new MemoryStream();
                using (BinaryWriter lBlockWriter = new BinaryWriter(lBlock))
                {
                    lData.m_Save(lBlockWriter);
                }
                byte[] lBytes = lBlock.ToArray();
                lWriter.Write((int)lData.m_ManagerId);
                lWriter.Write(lBytes.Length);
                lWriter.Write(lBytes);
            }
        }
        Debug.Log("[ProfileManager] Saved " + i_Path);
    }

    #endregion
}
