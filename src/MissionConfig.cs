/// <summary>
/// The missions the game reports: what is counted, how, and in which group.
/// </summary>
public class MissionConfig
{
    public enum ITEM
    {
        DEFLECTFIREBALL,
        DEFEAT_ENEMIES,
        DISPATCH_ENEMIES,
        SPEND_COINS,
        BUY_FLAG,
        BUY_WEAPON,
        BUY_SHIELD
    }

    public enum TYPE
    {
        QUANTITY_BASED
    }

    public enum GROUP
    {
        GLOBAL
    }
}
