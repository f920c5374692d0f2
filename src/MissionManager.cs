using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Receives the mission reports of the game and keeps the running quantity of each item.
/// </summary>
public class MissionManager : MonoBehaviour
{
    private static MissionManager m_Instance = null;

    private Dictionary<MissionConfig.ITEM, float> m_Quantities = new Dictionary<MissionConfig.ITEM, float>();

    public static MissionManager Instance
    {
        get { return m_Instance; }
    }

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

    /// <summary>
    /// Adds the reported quantity to the item's total. Every mission is quantity based and global.
    /// </summary>
    public void Notify(MissionConfig.TYPE i_Type, MissionConfig.GROUP i_Group, QuantityBasedMissionStruct i_Mission)
    {
        float lQuantity;
        m_Quantities.TryGetValue(i_Mission.m_Item, out lQuantity);
        m_Quantities[i_Mission.m_Item] = lQuantity + i_Mission.m_Quantity;
        Debug.Log("[MissionManager] " + i_Mission.m_Item + " " + m_Quantities[i_Mission.m_Item]);
    }
}
