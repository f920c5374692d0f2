using System.IO;

/// <summary>
/// One manager's part of a profile file: its id and the callbacks that read, write or reset its
/// block.
/// </summary>
public class RegisteredGameData
{
    public ProfileManager.ManagerId m_ManagerId;
    public Callback<BinaryReader> m_Load;
    public Callback<BinaryWriter> m_Save;
    public Callback m_Reset;

    public RegisteredGameData(ProfileManager.ManagerId i_ManagerId, Callback<BinaryReader> i_Load, Callback<BinaryWriter> i_Save, Callback i_Reset)
    {
        m_ManagerId = i_ManagerId;
        m_Load = i_Load;
        m_Save = i_Save;
        m_Reset = i_Reset;
    }
}
