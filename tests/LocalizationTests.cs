/*
 * Builds a LocalizationManager per test after resetting the engine and choosing a system language.
 * The tests then check which language Awake picks, how GetString reads that language's sheet, when
 * SetLanguage accepts a switch, and how LocalizedAsset components get the current language's
 * asset, both those already present and those that start later.
 */
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	private static LocalizationManager NewManager(SystemLanguage i_SystemLanguage, bool i_FrenchUsed = true)
	{
		EngineHost.Reset();
		EngineHost.SetSystemLanguage(i_SystemLanguage);
		// Inactive until the Inspector value is set, so Awake reads it.
		GameObject l_Object = new GameObject("LocalizationManager");
		l_Object.SetActive(false);
		LocalizationManager l_Manager = l_Object.AddComponent<LocalizationManager>();
		l_Manager.m_LanguagesUsed.French = i_FrenchUsed;
		l_Object.SetActive(true);
		return l_Manager;
	}

	[Fact]
	public void AwakeTakesTheSystemLanguageAndGetStringReadsItsSheet()
	{
		LocalizationManager l_Manager = NewManager(SystemLanguage.French);

		Assert.Equal(LanguageCode.FR, l_Manager.GetLanguage());
		Assert.Equal("Niveau $value$", l_Manager.GetString("LEVEL_BTN"));
		Assert.Equal("Merci\nd'avoir joué !", l_Manager.GetString("CREDITS_THANKS"));
		// A key absent from the sheet comes back as MISSING LANG: followed by the key.
		Assert.Equal("MISSING LANG:NO_SUCH_KEY", l_Manager.GetString("NO_SUCH_KEY"));

		Assert.Equal("Stufe $value$", NewManager(SystemLanguage.German).GetString("LEVEL_BTN"));

		// A later manager, once destroyed, leaves the first one as the instance.
		LocalizationManager l_Kept = LocalizationManager.Instance;
		GameObject l_Extra = new GameObject("LocalizationManager2");
		l_Extra.AddComponent<LocalizationManager>();
		Object.DestroyImmediate(l_Extra);
		Assert.Same(l_Kept, LocalizationManager.Instance);
	}

	[Fact]
	public void ASystemLanguageNotUsedFallsBackToEnglish()
	{
		LocalizationManager l_Manager = NewManager(SystemLanguage.French, false);

		Assert.Equal(LanguageCode.EN, l_Manager.GetLanguage());
		Assert.Equal("Level $value$", l_Manager.GetString("LEVEL_BTN"));
	}

	[Fact]
	public void SetLanguageSwitchesOnlyToALanguageWithASheet()
	{
		LocalizationManager l_Manager = NewManager(SystemLanguage.English);

		// Only languages with a sheet are listed, in this order.
		Assert.Equal(new[] { "EN", "DA", "NL", "FR", "DE", "IT" }, l_Manager.GetAllLanguages());

		// The code string is matched regardless of case, since both fr and FR switch.
		Assert.True(l_Manager.SetLanguage("fr"));
		Assert.Equal(LanguageCode.FR, l_Manager.GetLanguage());
		Assert.Equal("Crédits", l_Manager.GetString("CREDITS_TITLE"));

		// Spanish has no sheet, so both the string and the enum forms are refused and French stays
		// current.
		Assert.False(l_Manager.SetLanguage("es"));
		Assert.False(l_Manager.SetLanguage(LanguageCode.ES));
		Assert.Equal(LanguageCode.FR, l_Manager.GetLanguage());
		Assert.Equal("Crédits", l_Manager.GetString("CREDITS_TITLE"));

		Assert.True(l_Manager.SetLanguage(LanguageCode.EN));
		Assert.Equal("Credits", l_Manager.GetString("CREDITS_TITLE"));
	}

	[Fact]
	public void SwitchingRefreshesTheActiveLocalizedAssets()
	{
		EngineHost.Reset();
		EngineHost.SetSystemLanguage(SystemLanguage.English);
		Texture2D l_English = new Texture2D(1, 1);
		Texture2D l_French = new Texture2D(1, 1);
		EngineHost.RegisterAsset("Languages/Assets/EN/Logo", l_English);
		EngineHost.RegisterAsset("Languages/Assets/FR/Logo", l_French);
		// The logo exists before the manager, and creating the manager gives it the English
		// texture.
		LocalizedAsset l_Logo = NewLogo();

		LocalizationManager l_Manager = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
		Assert.Same(l_English, l_Logo.renderer.material.mainTexture);
		Assert.Same(l_English, l_Manager.GetAsset("Logo"));
		Assert.Null(l_Manager.GetAsset("NoSuchAsset"));

		Assert.True(l_Manager.SetLanguage("FR"));

		Assert.Same(l_French, l_Manager.GetAsset("Logo"));
		Assert.Same(l_French, l_Logo.renderer.material.mainTexture);

		// One made after the switch (a level's, a screen's) localizes itself when it starts.
		LocalizedAsset l_Later = NewLogo();
		// One step lets the new logo's Start run and pick the French asset that is now current.
		EngineHost.Step(0.1f);
		Assert.Same(l_French, l_Later.renderer.material.mainTexture);
	}

	private static LocalizedAsset NewLogo()
	{
		GameObject l_Object = new GameObject("Logo");
		l_Object.AddComponent<MeshRenderer>().material = new Material((Shader)null);
		LocalizedAsset l_Asset = l_Object.AddComponent<LocalizedAsset>();
		l_Asset.m_AssetName = "Logo";
		return l_Asset;
	}
}
