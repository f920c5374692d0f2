/*
 * Holds one set of combat stats plus the asset names and paths tied to them, and moves that set to
 * and from a fixed binary layout through RenvoTec.DravatroSerializer. Three constructors build an
 * empty, copied or fully specified set, and the properties simply wrap the public fields.
 * WriteBinary and ReadBinary must walk the same fields in the same order with the same types,
 * because the stream carries no field tags. ReadStats feeds a TextAsset's bytes through
 * ReadBinary, and Write creates a file and fills it with WriteBinary. AddStat sums the numeric
 * stats of two sets into the first.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class GlobalStat : RenvoTec.IDravatroSerializable
{
    /// <summary>
    /// Layout version of the stored data. No constructor sets it, so it stays 0 until assigned or
    /// read, and WriteBinary writes its current value first.
    /// </summary>
    public int m_Version;
    /// <summary>
    /// Serialized as its ordinal int, from Fire at 0 to None at 4, so inserting or reordering
    /// members changes what stored data decodes to. Count sits last and equals 5, the number of
    /// members before it.
    /// </summary>
    public enum NATION
    {
        Fire,
        Ice,
        Storm,
        Rock,
        None,
        Count
    };

    [SerializeField]
    public NATION m_Nation = NATION.None;
    [SerializeField]
    public float m_Hp = 0.0f;
    [SerializeField]
    public int m_Atk = 0;
    [SerializeField]
    public float m_Def = 0.0f;
    [SerializeField]
    public float m_Power = 0.0f;
    [SerializeField]
    public float m_RegenPower = 0.0f;
    [SerializeField]
    public float m_RegenHp = 0.0f;
    [SerializeField]
    public float m_ResistBomb = 0.0f;
    [SerializeField]
    public float m_ResistRange = 0.0f;
    [SerializeField]
    public float m_ResistMelee = 0.0f;
    [SerializeField]
    public bool m_Lock = true;
    [SerializeField]
    public bool m_Posseded = false;
    [SerializeField]
    public bool m_Equiped = false;
    
    [SerializeField]
    public string m_MeshName = string.Empty;
    [SerializeField]
    public string m_MeshPath = string.Empty;
    [SerializeField]
    public string m_DragonName = string.Empty;
    [SerializeField]
    public string m_DragonPath = string.Empty;

    [SerializeField]
    public string m_PathIcon = string.Empty;
    [SerializeField]
    public string m_IconName = string.Empty;

    [SerializeField]
    public string m_PathTrail = string.Empty;
    [SerializeField]
    public string m_TrailName = string.Empty;

    [SerializeField]
    public string m_PathFXHit = string.Empty;
    [SerializeField]
    public string m_FXHitName = string.Empty;

    /// <summary>
    /// Resets each field except m_Version to the value its initializer already gave, so m_Version
    /// stays 0.
    /// </summary>
    public GlobalStat()
    {
        m_Nation = NATION.None;
        m_Hp = 0.0f;
        m_Atk = 0;
        m_Def = 0.0f;
        m_Power = 0.0f;
        m_RegenPower = 0.0f;
        m_RegenHp = 0.0f;
        m_ResistBomb = 0.0f;
        m_ResistRange = 0.0f;
        m_ResistMelee = 0.0f;
        m_Lock = true;
        m_Posseded = false;
        m_Equiped = false;

        m_MeshName = string.Empty;
        m_MeshPath = string.Empty;
        m_DragonName = string.Empty;
        m_DragonPath = string.Empty;

        m_PathIcon = string.Empty;
        m_IconName = string.Empty;
        
        m_PathTrail = string.Empty;
        m_TrailName = string.Empty;

        m_PathFXHit = string.Empty;
        m_FXHitName = string.Empty;
    }

    /// <summary>
    /// Copies every field except m_Version, so the copy starts at version 0. Strings are immutable,
    /// so sharing their references links nothing between the two sets. i_Stat must not be null.
    /// </summary>
    public GlobalStat(GlobalStat i_Stat)
    {
        m_Nation = i_Stat.m_Nation;
        m_Hp = i_Stat.m_Hp;
        m_Atk = i_Stat.m_Atk;
        m_Def = i_Stat.m_Def;
        m_Power = i_Stat.m_Power;
        m_RegenPower = i_Stat.m_RegenPower;
        m_RegenHp = i_Stat.m_RegenHp;
        m_ResistBomb = i_Stat.m_ResistBomb;
        m_ResistRange = i_Stat.m_ResistRange;
        m_ResistMelee = i_Stat.m_ResistMelee;
        m_Lock = i_Stat.m_Lock;
        m_Posseded = i_Stat.m_Posseded;
        m_Equiped = i_Stat.m_Equiped;

        m_MeshName = i_Stat.m_MeshName;
        m_MeshPath = i_Stat.m_MeshPath;
        m_DragonName = i_Stat.m_DragonName;
        m_DragonPath = i_Stat.m_DragonPath;

        m_PathIcon = i_Stat.m_PathIcon;
        m_IconName = i_Stat.m_IconName;

        m_PathTrail = i_Stat.m_PathTrail;
        m_TrailName = i_Stat.m_TrailName;

        m_PathFXHit = i_Stat.m_PathFXHit;
        m_FXHitName = i_Stat.m_FXHitName;
    }

    /// <summary>
    /// The numeric stats arrive as ints and widen to float on assignment, so a fractional value
    /// such as a defense of 0.25 cannot be passed here. m_Version is left at 0.
    /// </summary>
    public GlobalStat(NATION i_Nation, int i_Hp, int i_Atk, int i_Def, int i_Power, int i_RegenPower, int i_RegenHp, int i_ResistBomb, int i_ResistRange, int i_ResistMelee, bool i_Lock, bool i_Posseded, bool i_Equiped,
                       string i_MeshName, string i_MeshPath, string i_DragonName, string i_DragonPath, string i_PathIcon, string i_IconName, string i_PathTrail, string i_TrailName, string i_PathFxHit, string i_FxHitName )
    {
        m_Nation = i_Nation;
        m_Hp = i_Hp;
        m_Atk = i_Atk;
        m_Def = i_Def;
        m_Power = i_Power;
        m_RegenPower = i_RegenPower;
        m_RegenHp = i_RegenHp;
        m_ResistBomb = i_ResistBomb;
        m_ResistRange = i_ResistRange;
        m_ResistMelee = i_ResistMelee;
        m_Lock = i_Lock;
        m_Posseded = i_Posseded;
        m_Equiped = i_Equiped;

        m_MeshName = i_MeshName;
        m_MeshPath = i_MeshPath;
        m_DragonName = i_DragonName;
        m_DragonPath = i_DragonPath;

        m_PathIcon = i_PathIcon;
        m_IconName = i_IconName;

        m_PathTrail = i_PathTrail;
        m_TrailName = i_TrailName;

        m_PathFXHit = i_PathFxHit;
        m_FXHitName = i_FxHitName;
    }

    public int Version
    {
        get { return m_Version; }
        set {  m_Version = value; }
    }

    public NATION Nation
    {
        get { return m_Nation; }
        set { m_Nation = value; }
    }

    public float Hp
    {
        get { return m_Hp; }
        set { m_Hp = value; }
    }

    public int Atk
    {
        get { return m_Atk; }
        set { m_Atk = value; }
    }

    public float Def
    {
        get { return m_Def ; }
        set { m_Def = value; }
    }

    public float Power
    {
        get { return m_Power; }
        set { m_Power = value; }
    }

    public float  RegenPower
    {
        get { return m_RegenPower; }
        set { m_RegenPower = value; }
    }

    public float RegenHp
    {
        get { return m_RegenHp; }
        set { m_RegenHp = value;  }
    }

    public float ResistBomb
    {
        get { return m_ResistBomb; }
        set { m_ResistBomb = value; }
    }

    public float ResistRange
    {
        get { return m_ResistRange; }
        set { m_ResistRange = value; }
    }

    public float ResistMelee
    {
        get { return m_ResistMelee; }
        set { m_ResistMelee = value; }
    }

    public bool Lock
    {
        get { return m_Lock; }
        set { m_Lock = value; }
    }

    public bool Posseded
    {
        get { return m_Posseded; }
        set { m_Posseded = value; }
    }

    public bool Equiped
    {
        get { return m_Equiped; }
        set { m_Equiped = value; }
    }

    public string MeshName
    {
        get { return m_MeshName; }
        set { m_MeshName = value; }
    }

    public string MeshPath
    {
        get { return m_MeshPath; }
        set { m_MeshPath = value; }
    }

    public string DragonName
    {
        get { return m_DragonName; }
        set { m_DragonName = value; }
    }

    public string DragonPath
    {
        get { return m_DragonPath; }
        set { m_DragonPath = value; }
    }

    public string PathIcon
    {
        get { return m_PathIcon; }
        set { m_PathIcon = value; }
    }

    public string IconName
    {
        get { return m_IconName; }
        set { m_IconName = value; }
    }


    /// <summary>
    /// Adds each of the nine numeric stats of i_StatToAdd into i_BaseStat in place and returns that
    /// same instance, so the caller's base object changes. Nation, flags, names and version are
    /// untouched, and the instance it is called on plays no part. Example: base Hp 100 and Atk 10
    /// plus Hp 20 and Atk 5 leaves the base at Hp 120 and Atk 15. Both arguments must be non-null.
    /// </summary>
    public GlobalStat AddStat(GlobalStat i_BaseStat, GlobalStat i_StatToAdd)
    {
        i_BaseStat.m_Hp += i_StatToAdd.m_Hp;
        i_BaseStat.m_Atk += i_StatToAdd.m_Atk;
        i_BaseStat.m_Def += i_StatToAdd.m_Def;
        i_BaseStat.m_Power += i_StatToAdd.m_Power;
        i_BaseStat.m_RegenPower += i_StatToAdd.m_RegenPower;
        i_BaseStat.m_RegenHp += i_StatToAdd.m_RegenHp;
        i_BaseStat.m_ResistBomb += i_StatToAdd.m_ResistBomb;
        i_BaseStat.m_ResistMelee += i_StatToAdd.m_ResistMelee;
        i_BaseStat.m_ResistRange += i_StatToAdd.m_ResistRange;
        return i_BaseStat;
    }

    /// <summary>
    /// Writes the version, the nation ordinal, the nine numeric stats in declaration order, the
    /// lock and possession flags, then the mesh and dragon names and paths. Equip state, icon,
    /// trail and hit-effect fields are not written.
    /// </summary>
    public void WriteBinary(BinaryWriter aOutput)
    {
        RenvoTec.DravatroSerializer<int>.Write(aOutput, m_Version);
        // Cast to int so the enum travels as its ordinal; ReadBinary casts it back.
        RenvoTec.DravatroSerializer<int>.Write(aOutput, (int)m_Nation);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_Hp);
        RenvoTec.DravatroSerializer<int>.Write(aOutput, m_Atk);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_Def);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_Power);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_RegenPower);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_RegenHp);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_ResistBomb);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_ResistRange);
        RenvoTec.DravatroSerializer<float>.Write(aOutput, m_ResistMelee);
        RenvoTec.DravatroSerializer<bool>.Write(aOutput, m_Lock);
        RenvoTec.DravatroSerializer<bool>.Write(aOutput, m_Posseded);

        RenvoTec.DravatroSerializer<string>.Write(aOutput, m_MeshName);
        RenvoTec.DravatroSerializer<string>.Write(aOutput, m_MeshPath);
        RenvoTec.DravatroSerializer<string>.Write(aOutput, m_DragonName);
        RenvoTec.DravatroSerializer<string>.Write(aOutput, m_DragonPath);
    }

    /// <summary>
    /// Reads the version first, as WriteBinary writes it. Fields outside this layout keep whatever
    /// they held: equip state, icon, trail and hit effect. The int is cast to NATION without a
    /// range check, so out-of-range values pass through.
    /// </summary>
    public RenvoTec.IDravatroSerializable ReadBinary(BinaryReader aInput)
    {
        RenvoTec.DravatroSerializer<int>.Read(aInput, ref m_Version);
        // Read into a local first, because a NATION field cannot be passed where a ref int is
        // expected.
        int lNation = 0;
        RenvoTec.DravatroSerializer<int>.Read(aInput, ref lNation);
        m_Nation = ( NATION )lNation;
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_Hp);
        RenvoTec.DravatroSerializer<int>.Read(aInput, ref m_Atk);
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_Def);
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_Power);
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_RegenPower);
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_RegenHp);
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_ResistBomb);
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_ResistRange);
        RenvoTec.DravatroSerializer<float>.Read(aInput, ref m_ResistMelee);
        RenvoTec.DravatroSerializer<bool>.Read(aInput, ref m_Lock);
        RenvoTec.DravatroSerializer<bool>.Read(aInput, ref m_Posseded);

        RenvoTec.DravatroSerializer<string>.Read(aInput, ref m_MeshName);
        RenvoTec.DravatroSerializer<string>.Read(aInput, ref m_MeshPath);
        RenvoTec.DravatroSerializer<string>.Read(aInput, ref m_DragonName);
        RenvoTec.DravatroSerializer<string>.Read(aInput, ref m_DragonPath);


        return this;
    }

    /// <summary>
    /// Wraps the asset's bytes in a memory stream and decodes them into a fresh GlobalStat, so
    /// fields outside the binary layout keep their constructor defaults. The reader and the stream
    /// are closed before returning. binary must not be null.
    /// </summary>
    public static GlobalStat ReadStats(TextAsset binary)
    {
        GlobalStat nStat;
        MemoryStream lMemoryStream = new MemoryStream(binary.bytes);
        BinaryReader lRederer = new BinaryReader(lMemoryStream);

        nStat = new GlobalStat();

        // Read the file.
        nStat.ReadBinary(lRederer);
       

        lRederer.Close();
        lMemoryStream.Close();

        return nStat;
    }

    /// <summary>
    /// File.Create makes the file or truncates an existing one. Disposing the writer at the end of
    /// the using block also closes the file stream.
    /// </summary>
    public static void Write(GlobalStat i_Stat, string i_Path)
    {
        using (BinaryWriter lWriter = new BinaryWriter(File.Create(i_Path)))
        {
            i_Stat.WriteBinary(lWriter);
        }
    }
}
