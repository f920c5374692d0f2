using UnityEngine;

/// <summary>
/// One configuration of an enemy's stats, chosen per spawn by the pattern. RangeEnemy also uses Hp
/// as the number of fireballs it throws.
/// </summary>
[System.Serializable]
public class EnemyStat
{
	public float	m_Hp				= 1.0f;
	public float	m_Def				= 0.0f;
	public int		m_Atk				= 0;
	public int		m_CoinsGiven		= 0;
	public float	m_TimeBetweenAttack	= 1.0f;
	public float	m_FireballSpeed		= 1.0f;
	public Material	m_MatColor;

	public EnemyStat()
	{
	}

	public EnemyStat( EnemyStat i_Stat )
	{
		m_Hp				= i_Stat.m_Hp;
		m_Def				= i_Stat.m_Def;
		m_Atk				= i_Stat.m_Atk;
		m_CoinsGiven		= i_Stat.m_CoinsGiven;
		m_TimeBetweenAttack	= i_Stat.m_TimeBetweenAttack;
		m_FireballSpeed		= i_Stat.m_FireballSpeed;
		m_MatColor			= i_Stat.m_MatColor;
	}

	public float Hp
	{
		get { return m_Hp; }
		set { m_Hp = value; }
	}

	/// <summary>
	/// Share of each hit that is ignored, from 0 to 1.
	/// </summary>
	public float Def
	{
		get { return m_Def; }
	}

	public int Atk
	{
		get { return m_Atk; }
	}

	public int CoinsGiven
	{
		get { return m_CoinsGiven; }
	}

	public float TimeBetweenAttack
	{
		get { return m_TimeBetweenAttack; }
	}

	public float FireballSpeed
	{
		get { return m_FireballSpeed; }
	}

	public Material MatColor
	{
		get { return m_MatColor; }
	}
}
