/// <summary>
/// The game's shared configuration types: the screens, scenes, layers, popups, enemies and game states
/// that the managers name.
/// </summary>
public class ApplicationConfig
{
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
}
