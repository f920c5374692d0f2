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

	/// <summary>
	/// The screens; each name is the prefab loaded from "Screens".
	/// </summary>
	public enum SCREEN
	{
		None,
		LoadingScreen,
		MainMenuScreen,
		LevelSelectorScreen,
	}

	/// <summary>
	/// The scenes that hold screens; each name is the scene name.
	/// </summary>
	public enum SCENE
	{
		UIMainScreen,
	}

	/// <summary>
	/// The layers; each name is the layer name.
	/// </summary>
	public enum LAYER
	{
		Hud,
		NoCamera,
	}

	/// <summary>
	/// The popups; each name is the prefab loaded from "Popups".
	/// </summary>
	public enum POPUP
	{
		MeeleeTutorialPopup,
		BombTutorialPopup,
		DragonTutorialPopup,
		CoinsTutorialPopup,
		PowerUpTutorialPopup,
		QuitPopup,
	}

	/// <summary>
	/// The application's build information.
	/// </summary>
	public class ApplicationData
	{
		public static ApplicationData LoadBuildbotConfig()
		{
			return new ApplicationData();
		}
	}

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
