/// <summary>
/// One report to a quantity-based mission: the item counted and the amount to add.
/// </summary>
public struct QuantityBasedMissionStruct
{
    public MissionConfig.ITEM m_Item;
    public float m_Quantity;
    // Kept as given; every caller passes 0 and nothing reads it.
    public int m_Param;

    public QuantityBasedMissionStruct(MissionConfig.ITEM i_Item, float i_Quantity, int i_Param)
    {
        m_Item = i_Item;
        m_Quantity = i_Quantity;
        m_Param = i_Param;
    }
}
