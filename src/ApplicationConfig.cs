/// <summary>
/// The game's shared configuration types: the screens, scenes, layers, popups, enemies and game states
/// that the managers name.
/// </summary>
public class ApplicationConfig
{
	/// <summary>
	/// The game states LoaderManager preloads for; each value indexes LoaderManager.mObjectToPoolTest.
	/// Count stays last: it is the number of states and LoaderManager's "nothing loaded yet" value.
	/// </summary>
	public enum GAMESTATE
	{
		Menu,
		Game,
		Count
	}

	/// <summary>
	/// Lightmap ambiances; the name is the folder under Lightmaps/&lt;scene&gt;/ and the int value the
	/// key saved by LightmapsManager and DynamicLightmapShaman.
	/// </summary>
	public enum LIGHTMAP_AMBIANCE
	{
		Day,
		Night
	}
}
