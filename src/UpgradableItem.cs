/*
 * Groups the parts of one kind and nation by upgrade level and answers which level is owned,
 * shown, equipped or maxed. The current level is the highest level among possessed parts. AddItem
 * or ReadBinary creates m_Upgrades, and the queries loop over it, so one of those must run before
 * any query. WriteBinary emits a header and a count, then each part in PartItem's own layout, and
 * ReadBinary walks that sequence back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using RenvoTec;

public class UpgradableItem : IDravatroSerializable
{
    public PartItem.TYPEITEM m_TypeItem;
    public GlobalStat.NATION m_Nation;
    public bool m_Locked;
    public List<PartItem> m_Upgrades;

    /// <summary>
    /// Follows m_Upgrades.Count after AddItem and WriteBinary, and holds the stored count while
    /// ReadBinary loops.
    /// </summary>
    private int m_CountUpgrades = 0;

    public UpgradableItem()
    {
        m_TypeItem = PartItem.TYPEITEM.None;
        m_Nation = GlobalStat.NATION.None;
        m_Locked = true;
    }

    public UpgradableItem(PartItem.TYPEITEM i_TypeItem, GlobalStat.NATION i_Nation, bool i_Locked)
    {
        m_TypeItem = i_TypeItem;
        m_Nation = i_Nation;
        m_Locked = i_Locked;
    }

    /// <summary>
    /// Adds the part once; a part already present according to List.Contains is skipped.
    /// </summary>
    public void AddItem(PartItem _newItem)
    {
        if (m_Upgrades == null)
        {
            m_Upgrades = new List<PartItem>();
        }

        if (!m_Upgrades.Contains(_newItem))
        {
            m_Upgrades.Add(_newItem);
        }

        m_CountUpgrades = m_Upgrades.Count;
    }

    public GlobalStat GetStatsToAdd()
    {
        int lCurrentUpgrade = GetCurrentUpgrade();
        PartItem lPartItem = GetPartItem(lCurrentUpgrade);
        // No part matches the current level, which includes the -1 returned when nothing is
        // possessed, so the level-0 part is used instead. The list must hold a level-0 part in
        // that case.
        if (lPartItem == null)
        {
            lPartItem = GetPartItem(0);
        }

        return lPartItem.m_InfoStat;
    }

    /// <summary>
    /// Returns the highest upgrade level among possessed parts, or -1 if none is possessed.
    /// Example: levels 0, 1 and 2 with 0 and 1 possessed gives 1.
    /// </summary>
    public int GetCurrentUpgrade()
    {
        int lUpgrade = -1;
        foreach (PartItem lPart in m_Upgrades)
        {
            if (lPart.m_InfoStat.m_Posseded && lPart.m_UpgradeLevel > lUpgrade)
            {
                lUpgrade = lPart.m_UpgradeLevel;
            }
        }
        return lUpgrade;
    }

    /// <summary>
    /// Returns the first equipped part in list order, or null if none is equipped.
    /// </summary>
    public PartItem GetCurrentEquiped()
    {
        foreach (PartItem lPart in m_Upgrades)
        {
            if (lPart.m_InfoStat.Equiped)
            {
                return lPart;
            }
        }

        return null;
    }

    /// <summary>
    /// Prefers the part at the current level, then the level-0 part, then null.
    /// </summary>
    public PartItem GetCurrentShow()
    {
        foreach (PartItem lPart in m_Upgrades)
        {
            if (lPart.m_UpgradeLevel == GetCurrentUpgrade())
            {
                return lPart;
            }
        }

        foreach (PartItem lPart in m_Upgrades)
        {
            if (lPart.m_UpgradeLevel == 0)
            {
                return lPart;
            }
        }

        return null;
    }

    /// <summary>
    /// True when the current level equals the highest level in the list. An empty list gives -1 for
    /// both and so counts as maxed. With nothing possessed, the current -1 is below any
    /// non-negative level.
    /// </summary>
    public bool IsMaxUpgrade()
    {
        int lMaxUpgrade = -1;
        foreach (PartItem lPart in m_Upgrades)
        {
            if (lPart.m_UpgradeLevel > lMaxUpgrade)
            {
                lMaxUpgrade = lPart.m_UpgradeLevel;
            }
        }
        bool lIsMaximum = false;
        if (GetCurrentUpgrade() == lMaxUpgrade)
        {
            lIsMaximum = true;
        }

        return lIsMaximum;
    }

    public PartItem GetPartItem(int _up)
    {
        foreach (PartItem lPart in m_Upgrades)
        {
            if (lPart.m_UpgradeLevel == _up)
            {
                return lPart;
            }
        }

        return null;
    }

    /// <summary>
    /// Sums the headline stat of every part at level _up, chosen by m_TypeItem: Atk for weapons,
    /// Def times 100 truncated for shields, Hp truncated for flags, and 0 for None. Example: a
    /// shield part with Def 0.25 adds 25.
    /// </summary>
    public int GetStatAdded(int _up)
    {
        int lAdded = 0;
        foreach (PartItem lPart in m_Upgrades)
        {
            if (lPart.m_UpgradeLevel == _up)
            {
                switch (m_TypeItem)
                {
                    case PartItem.TYPEITEM.Weapon:
                        lAdded += lPart.m_InfoStat.Atk;
                        break;
                    case PartItem.TYPEITEM.Shield:
                        lAdded += (int)(lPart.m_InfoStat.Def * 100.0f);
                        break;
                    case PartItem.TYPEITEM.Flag:
                        lAdded += (int)lPart.m_InfoStat.Hp;
                        break;
                }
            }
        }

        return lAdded;
    }

    /// <summary>
    /// Clears the container's lock and the lock on each part, so m_Upgrades must exist.
    /// </summary>
    public void Unlock()
    {
        m_Locked = false;
        foreach (PartItem lPart in m_Upgrades)
        {
            lPart.m_InfoStat.Lock = false;
        }
    }

    public void WriteBinary(BinaryWriter aOutput)
    {
        DravatroSerializer<int>.Write(aOutput, (int)m_TypeItem);
        DravatroSerializer<int>.Write(aOutput, (int)m_Nation);
        DravatroSerializer<bool>.Write(aOutput, m_Locked);
        // Recounted from the list, so the written count matches the parts that follow.
        m_CountUpgrades = m_Upgrades.Count;
        DravatroSerializer<int>.Write(aOutput, m_CountUpgrades);

        for (int i = 0; i < m_CountUpgrades; ++i)
        {
            m_Upgrades[i].WriteBinary(aOutput);
        }
    }

    public IDravatroSerializable ReadBinary(BinaryReader aInput)
    {
        int lTypeItem = 0;
        DravatroSerializer<int>.Read(aInput, ref lTypeItem);
        m_TypeItem = (PartItem.TYPEITEM)lTypeItem;
        int lNation = 0;
        DravatroSerializer<int>.Read(aInput, ref lNation);
        m_Nation = (GlobalStat.NATION)lNation;
        DravatroSerializer<bool>.Read(aInput, ref m_Locked);
        DravatroSerializer<int>.Read(aInput, ref m_CountUpgrades);
        // A fresh list replaces any earlier parts. Each part is added before it is read, and each
        // read must consume exactly its own bytes, since the next part starts where it stops.
        m_Upgrades = new List<PartItem>();
        PartItem nPart = null;
        for (int i = 0; i < m_CountUpgrades; ++i)
        {
            nPart = new PartItem();
            m_Upgrades.Add(nPart);
            m_Upgrades[i].ReadBinary(aInput);
        }

        return this;
    }

    public override string ToString()
    {
        string lValue = "[UpgradableItem] " + m_TypeItem.ToString() + " / " + m_Nation.ToString();
        foreach (PartItem lPart in m_Upgrades)
        {
            lValue += " Upgrades : " + lPart.m_NameDisplay + " / " + lPart.m_UpgradeLevel;
        }

        return lValue;
    }
}
