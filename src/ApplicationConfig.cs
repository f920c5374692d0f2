/// <summary>
/// The game's shared configuration types: the screens, scenes, layers, popups, enemies and game states
/// that the managers name.
/// </summary>
public class ApplicationConfig
{
}
