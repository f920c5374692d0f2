/*
 * Holds a player's stat record in the inherited m_InfoStat and reads or writes it in a versioned
 * binary format. GenerateBaseStat combines the stored stats with the bonuses from the currently
 * equipped upgradable weapon, shield and flag. InitCurrentStat then builds a separate current copy
 * of that result. WriteBinary stamps version 10 and writes every field, while ReadBinary reads
 * each later field only when the stored version reaches its threshold. Both methods must keep the
 * same field order.
 */
using UnityEngine;
using System.IO;
using RenvoTec;

[System.Serializable]
public class InfoStatPlayer : AbstractStatInfo
{
	/// <summary>
	/// Working stats, built by InitCurrentStat from a fresh base; changes to it do not reach
	/// m_BaseStat.
	/// </summary>
	private GlobalStat m_CurrentStat;
	/// <summary>
	/// Stored stats plus equipment bonuses, rebuilt on each GenerateBaseStat call.
	/// </summary>
	private GlobalStat m_BaseStat;

	//======EQUIP Stats
	public GlobalStat CurrentStat {
		get {
			return m_CurrentStat;
		}
	}
	
	public GlobalStat BaseStat {
		get { return m_BaseStat; }
	}
	
	public InfoStatPlayer()
	{
		m_InfoStat = new GlobalStat(); 
	}
	
	/// <summary>
	/// Copies m_InfoStat, then adds GetStatsToAdd from each slot that has upgradable equipment. An
	/// empty slot contributes nothing, so with no equipment the base equals a copy of the stored
	/// stats.
	/// </summary>
	public GlobalStat GenerateBaseStat()
	{
		m_BaseStat = new GlobalStat(m_InfoStat);

		if(CurrentUserManager.Instance.GetCurrentUpgradableEquip(PartItem.TYPEITEM.Weapon)!=null)
			m_BaseStat = m_BaseStat.AddStat(m_BaseStat,CurrentUserManager.Instance.GetCurrentUpgradableEquip(PartItem.TYPEITEM.Weapon).GetStatsToAdd());
		if(CurrentUserManager.Instance.GetCurrentUpgradableEquip(PartItem.TYPEITEM.Shield)!=null)
			m_BaseStat = m_BaseStat.AddStat(m_BaseStat,CurrentUserManager.Instance.GetCurrentUpgradableEquip(PartItem.TYPEITEM.Shield).GetStatsToAdd());
		if(CurrentUserManager.Instance.GetCurrentUpgradableEquip(PartItem.TYPEITEM.Flag)!=null)
			m_BaseStat = m_BaseStat.AddStat(m_BaseStat,CurrentUserManager.Instance.GetCurrentUpgradableEquip(PartItem.TYPEITEM.Flag).GetStatsToAdd());
		return m_BaseStat;
	}
	
	public void InitCurrentStat()
	{
		m_CurrentStat = new GlobalStat(GenerateBaseStat());			// warning current must not = base, it copies the same object
	}
	
	
	public override void WriteBinary(BinaryWriter aOutput)
	{
		// Version 10 passes every threshold in ReadBinary (0, 1, 3, 4, 5), so a record written
		// here is read back in full.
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
		DravatroSerializer<string>.Write(aOutput, m_InfoStat.m_DragonName);
		DravatroSerializer<string>.Write(aOutput, m_InfoStat.m_PathIcon);
		DravatroSerializer<string>.Write(aOutput, m_InfoStat.m_IconName);
		DravatroSerializer<string>.Write(aOutput, this.m_NameDisplay);
		DravatroSerializer<string>.Write(aOutput, this.m_DescDisplay);
		DravatroSerializer<int>.Write(aOutput, m_Cost);
		DravatroSerializer<string>.Write(aOutput, m_InfoStat.m_DragonPath);
	}
	
	public override RenvoTec.IDravatroSerializable ReadBinary(BinaryReader aInput)
	{
		// Later reads depend on this version. For example, a version-3 record reads up to the
		// display name and description, and m_Cost and m_DragonPath keep whatever values they had.
		// Versions 1 and 2 read the same fields.
		DravatroSerializer<int>.Read(aInput, ref m_InfoStat.m_Version);
		
		if (m_InfoStat.Version >= 0)
		{
			int nation = 0;
			
			DravatroSerializer<int>.Read(aInput, ref nation);
			m_InfoStat.m_Nation = (GlobalStat.NATION)nation;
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
			DravatroSerializer<string>.Read(aInput, ref m_InfoStat.m_DragonName);
		}
		if (m_InfoStat.Version >= 1)
		{
			DravatroSerializer<string>.Read(aInput, ref m_InfoStat.m_PathIcon);
			DravatroSerializer<string>.Read(aInput, ref m_InfoStat.m_IconName);
		}
		if (m_InfoStat.m_Version >= 3) 
		{
			DravatroSerializer<string>.Read(aInput,ref m_NameDisplay );
			DravatroSerializer<string>.Read(aInput,ref m_DescDisplay );
		}
		if (m_InfoStat.m_Version >= 4) 
		{
			DravatroSerializer<int>.Read(aInput,ref m_Cost); 
		}
		if(m_InfoStat.m_Version >= 5)
		{
			DravatroSerializer<string>.Read(aInput, ref m_InfoStat.m_DragonPath);
		}
		
		
		
		return this;
	}
	
	
	
	/// <summary>
	/// Builds a new instance from a TextAsset's bytes; both the reader and the stream are disposed
	/// when the read finishes.
	/// </summary>
	public static InfoStatPlayer ReadStats(TextAsset binary)
	{
		InfoStatPlayer lInfoStat = new InfoStatPlayer();
		using (MemoryStream lStream = new MemoryStream(binary.bytes))
		{
			using (BinaryReader lReader = new BinaryReader(lStream))
			{
				lInfoStat.ReadBinary(lReader);
			}	
		}
		return lInfoStat;
	}
	
	/// <summary>
	/// File.Create replaces any existing file at the path.
	/// </summary>
	public static void Write(InfoStatPlayer i_Info, string i_Path)
	{
		using (BinaryWriter lWriter = new BinaryWriter(File.Create(i_Path)))
		{
			i_Info.WriteBinary(lWriter);
		}
	}
}
