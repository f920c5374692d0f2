/*
 * Stores one equipment part and converts it to and from a versioned binary layout. Its stats live
 * in the inherited m_InfoStat, alongside its own id, kind, upgrade level and default flag.
 * WriteBinary stamps version 10 and writes every field. ReadBinary reads the stamped version into
 * m_InfoStat.m_Version, then reads only the blocks that version includes, so older data leaves the
 * later fields untouched. ReadStats and Write wrap that pair for assets and files.
 */
using UnityEngine;
using System;
using System.IO;
using RenvoTec;

[Serializable]
public class PartItem : AbstractStatInfo 
{
    /// <summary>
    /// Stored as its ordinal int (None 0, Flag 1, Weapon 2, Shield 3), so reordering members
    /// changes how stored parts decode.
    /// </summary>
    public enum TYPEITEM
    {
        None,
        Flag,
        Weapon,
        Shield
    }
    
    [SerializeField]
    public string m_IdName = string.Empty;
    [SerializeField]
    public TYPEITEM m_TypeItem;
    [SerializeField]
    public int m_UpgradeLevel;
    [SerializeField]
    public bool m_Default;

    public PartItem()
    {

    }

    /// <summary>
    /// The write order must match what ReadBinary reads for version 10. After the mesh path this
    /// layout puts the id name where GlobalStat writes the dragon name and path, so the two formats
    /// are not interchangeable.
    /// </summary>
    public override void WriteBinary(BinaryWriter aOutput)
    {
        // Written as 10 rather than m_InfoStat.m_Version, so rewriting a part read from older data
        // stores it in the full layout.
        DravatroSerializer<int>.Write(aOutput, 10);
        DravatroSerializer<int>.Write(aOutput, (int)m_InfoStat.m_Nation);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_Hp);
        DravatroSerializer<int>.Write(aOutput, m_InfoStat.m_Atk);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_Def);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_Power);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_RegenPower);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_RegenHp);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_ResistBomb);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_ResistRange);
        DravatroSerializer<float>.Write(aOutput, m_InfoStat.m_ResistMelee);
        DravatroSerializer<bool>.Write(aOutput, m_InfoStat.m_Lock);
        DravatroSerializer<bool>.Write(aOutput, m_InfoStat.m_Posseded);

        DravatroSerializer<string>.Write(aOutput, m_InfoStat.m_MeshName);
        DravatroSerializer<string>.Write(aOutput, m_InfoStat.m_MeshPath);


        DravatroSerializer<string>.Write(aOutput, m_IdName);
        DravatroSerializer<int>.Write(aOutput, m_UpgradeLevel);
        DravatroSerializer<int>.Write(aOutput, (int)m_TypeItem);
        DravatroSerializer<bool>.Write(aOutput, m_Default);
        DravatroSerializer<string>.Write(aOutput, m_NameDisplay);
        DravatroSerializer<string>.Write(aOutput, m_DescDisplay);
        DravatroSerializer<int>.Write( aOutput, m_Cost );

        DravatroSerializer<string>.Write( aOutput, m_InfoStat.m_PathIcon );
        DravatroSerializer<string>.Write( aOutput, m_InfoStat.m_IconName );

        DravatroSerializer<string>.Write( aOutput, m_InfoStat.m_PathTrail );
        DravatroSerializer<string>.Write( aOutput, m_InfoStat.m_TrailName );

        DravatroSerializer<string>.Write( aOutput, m_InfoStat.m_PathFXHit );
        DravatroSerializer<string>.Write( aOutput, m_InfoStat.m_FXHitName );

        DravatroSerializer<bool>.Write( aOutput, m_InfoStat.m_Equiped );
    }

    public override IDravatroSerializable ReadBinary(BinaryReader aInput)
    {
        // m_InfoStat must already refer to an instance, as the version and every stat are read
        // straight into its fields.
        DravatroSerializer<int>.Read(aInput, ref m_InfoStat.m_Version);

        // A negative version fails this and every later check, so nothing past the version is
        // consumed.
        if (m_InfoStat.m_Version >= 0)
        {
            int lNation = 0;
            DravatroSerializer<int>.Read(aInput, ref lNation);
            m_InfoStat.m_Nation = (GlobalStat.NATION)lNation;
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_Hp);
            DravatroSerializer<int>.Read(aInput, ref m_InfoStat.m_Atk);
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_Def);
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_Power);
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_RegenPower);
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_RegenHp);
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_ResistBomb);
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_ResistRange);
            DravatroSerializer<float>.Read(aInput, ref m_InfoStat.m_ResistMelee);
            DravatroSerializer<bool>.Read(aInput, ref m_InfoStat.m_Lock);
            DravatroSerializer<bool>.Read(aInput, ref m_InfoStat.m_Posseded);

            DravatroSerializer<string>.Read(aInput, ref m_InfoStat.m_MeshName);
            DravatroSerializer<string>.Read(aInput, ref m_InfoStat.m_MeshPath);
            DravatroSerializer<string>.Read(aInput, ref m_IdName);
            DravatroSerializer<int>.Read(aInput, ref m_UpgradeLevel);

            int lTypeItem = 0;
            DravatroSerializer<int>.Read(aInput, ref lTypeItem);
            m_TypeItem = (TYPEITEM)lTypeItem;
        }

        // Each later block needs a version at least as high as its threshold: 2 adds the default
        // flag, 3 the display texts, 4 the cost, 6 the icon, 7 the trail, 9 the hit effect and 10
        // the equip flag. Example: version 4 data stops after the cost, leaving icon, trail, hit
        // effect and equip state as they were. Versions 1, 5 and 8 add no block here.
        if (m_InfoStat.m_Version >= 2)
        {
            DravatroSerializer<bool>.Read(aInput, ref m_Default);
        }

        if (m_InfoStat.m_Version >= 3)
        {
            DravatroSerializer<string>.Read(aInput, ref m_NameDisplay);
            DravatroSerializer<string>.Read(aInput, ref m_DescDisplay);
        }

        if (m_InfoStat.m_Version >= 4)
        {
            DravatroSerializer<int>.Read(aInput, ref m_Cost);
        }

        if (m_InfoStat.m_Version >= 6)
        {
            DravatroSerializer<string>.Read( aInput, ref m_InfoStat.m_PathIcon );
            DravatroSerializer<string>.Read( aInput, ref m_InfoStat.m_IconName );
        }

        if( m_InfoStat.m_Version >= 7 )
        {
            DravatroSerializer< string >.Read( aInput, ref m_InfoStat.m_PathTrail );
            DravatroSerializer< string >.Read( aInput, ref m_InfoStat.m_TrailName );
        }

        if( m_InfoStat.m_Version >= 9 )
        {
            DravatroSerializer<string>.Read( aInput, ref m_InfoStat.m_PathFXHit );
            DravatroSerializer<string>.Read( aInput, ref m_InfoStat.m_FXHitName );
        }

        if (m_InfoStat.m_Version >= 10)
        {
            DravatroSerializer<bool>.Read( aInput, ref m_InfoStat.m_Equiped );
        }

        return this;
    }

    /// <summary>
    /// Decodes a TextAsset's bytes into a new PartItem and closes the reader and the stream before
    /// returning. binary must not be null.
    /// </summary>
    public static PartItem ReadStats(TextAsset binary)
    {
        PartItem nStat = new PartItem();
        MemoryStream lMemoryStream = new MemoryStream(binary.bytes);
        BinaryReader lRederer = new BinaryReader(lMemoryStream);

        // Read the file.
        nStat.ReadBinary(lRederer);


        lRederer.Close();
        lMemoryStream.Close();

        return nStat;
    }

    /// <summary>
    /// Creates or truncates the file at i_Path and writes the version 10 layout; the using block
    /// closes the file.
    /// </summary>
    public static void Write(PartItem i_Info, string i_Path)
    {
        using (BinaryWriter lWriter = new BinaryWriter(File.Create(i_Path)))
        {
            i_Info.WriteBinary(lWriter);
        }
    }
}
