/// <summary>
/// The hero customisation screen, whose shop categories HeroCustomisation shows the nation effect for.
/// </summary>
public class CustomisationScreen : UIScreen
{
	/// <summary>
	/// The shop's item categories.
	/// </summary>
	public enum Customisation_Category
	{
		SWORD,
		SHIELD,
		FLAG,
	}
}
