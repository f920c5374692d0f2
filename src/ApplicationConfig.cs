/// <summary>
/// The game's shared configuration types: the screens, scenes, layers, popups, enemies and game states
/// that the managers name.
/// </summary>
public class ApplicationConfig
{
    /// <summary>
    /// Enemy types; a level pattern's config is indexed by the value, so None has none.
    /// </summary>
    public enum ENEMY
    {
        None = -1,
        Melee,
        RangeSolider,
        Bomb,
    }

    /// <summary>
    /// Kinds of hit on the player.
    /// </summary>
    public enum HitType
    {
        None,
    }
}
