/// <summary>
/// One report to a quantity-based mission: the item counted and the amount to add.
/// </summary>
public struct QuantityBasedMissionStruct
{
    public MissionConfig.ITEM m_Item;
    public float m_Quantity;

    /// <summary>
    /// Every caller passes 0 as i_Param, and nothing reads it, so it is not kept.
    /// </summary>
    public QuantityBasedMissionStruct(MissionConfig.ITEM i_Item, float i_Quantity, int i_Param)
    {
        m_Item = i_Item;
        m_Quantity = i_Quantity;
    }
}
