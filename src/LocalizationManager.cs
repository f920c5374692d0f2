/*
 * Chooses the game's display language at Awake and serves translated strings and language-specific
 * Resources assets through a single static instance. A StringLocalizer chosen by m_LocalizerType
 * holds the translations; every language change goes through the CurrentLang setter, which
 * switches that localizer and then asks each LocalizedAsset in the scene to re-localize. Awake
 * starts from English and switches to the device language when its flag in m_LanguagesUsed is set.
 * Start registers empty load, save and reset callbacks with ProfileManager, so the choice is not
 * stored in the profile.
 */
using UnityEngine;
using System;
using System.IO;
using Object = UnityEngine.Object;

/// <summary>
/// Provide a set of tools to get game labels translated and retrieve localized assets
/// </summary>
public class LocalizationManager : BaseManager
{
	public enum LocalizerType
	{
		/// <summary>
		/// The only localizer kind; Awake creates a GoogleDocLocalizer when it is selected.
		/// </summary>
		GoogleDoc = 0,
	}

	/// <summary>
	/// Per-language switches edited in the Inspector; Awake adopts the device language only when
	/// its flag here is true. Danish, Dutch, English, French, German and Italian are on by default.
	/// </summary>
	[Serializable]
	public class LanguagesUsed
	{
		public bool Afrikaans;
		public bool Arabic;
		public bool Basque;
		public bool Bulgarian;
		public bool Catalan;
		public bool Chinese;
		public bool Czech;
		public bool Danish = true;
		public bool Dutch = true;
		public bool English = true;
		public bool Estonian;
		public bool Finnish;
		public bool French = true;
		public bool German = true;
		public bool Greek;
		public bool Hebrew;
		public bool Icelandic;
		public bool Indonesian;
		public bool Italian = true;
		public bool Japanese;
		public bool Korean;
		public bool Latvian;
		public bool Lithuanian;
		public bool Norwegian;
		public bool Polish;
		public bool Portuguese;
		public bool Romanian;
		public bool Russian;
		public bool Slovak;
		public bool Slovenian;
		public bool Spanish;
		public bool Swedish;
		public bool Thai;
		public bool Turkish;
		public bool Ukrainian;
		public bool Vietnamese;
		public bool Hungarian;
	}

	public LocalizerType m_LocalizerType;
	public LanguagesUsed m_LanguagesUsed = new LanguagesUsed();

	/// <summary>
	/// Set by the first instance to wake and cleared only by that instance's OnDestroy.
	/// </summary>
	private static LocalizationManager m_Instance;
	private StringLocalizer m_StrLoc;
	/// <summary>
	/// Backing value for CurrentLang; write it only through the property so the localizer and scene
	/// assets stay in step.
	/// </summary>
	private LanguageCode m_CurLangCode;

	public static LocalizationManager Instance
	{
		get { return m_Instance; }
	}

	private LanguageCode CurrentLang
	{
		get { return m_CurLangCode; }
		// The localizer switches before UpdateLocalizedAssets so refreshed assets read the new
		// language. Every assignment repeats both steps, even when the value is unchanged.
		set
		{
			m_CurLangCode = value;
			m_StrLoc.SwitchLanguage(value);

			UpdateLocalizedAssets();
		}
	}

	// ---------------------------------------- MonoBehaviour functions

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Only the kept instance clears Instance; a destroyed later instance leaves it set.
		if (m_Instance == this)
			m_Instance = null;
	}

	protected override void Awake()
	{
		base.Awake();
		// A later instance does not replace Instance, yet still runs the rest of Awake with its
		// own localizer.
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		if (m_LocalizerType == LocalizerType.GoogleDoc)
		{
			m_StrLoc = new GoogleDocLocalizer();
		}
		// Must come after m_StrLoc is created, since the setter calls into it. English stays as
		// the fallback when no line below matches.
		CurrentLang = LanguageCode.EN;

		// Our instance uses the languages enabled in m_LanguagesUsed.
		{
			// Application.systemLanguage has one value, so at most one line here matches; a French
			// device with French enabled switches from EN to FR, causing a second switch and asset
			// refresh, while a Polish device with Polish off stays on EN.
			if (Application.systemLanguage == SystemLanguage.Afrikaans && m_LanguagesUsed.Afrikaans) CurrentLang = LanguageCode.AF;
			if (Application.systemLanguage == SystemLanguage.Arabic && m_LanguagesUsed.Arabic) CurrentLang = LanguageCode.AR;
			if (Application.systemLanguage == SystemLanguage.Basque && m_LanguagesUsed.Basque) CurrentLang = LanguageCode.EU;
			if (Application.systemLanguage == SystemLanguage.Bulgarian && m_LanguagesUsed.Bulgarian) CurrentLang = LanguageCode.BG;
			if (Application.systemLanguage == SystemLanguage.Catalan && m_LanguagesUsed.Catalan) CurrentLang = LanguageCode.CA;
			if (Application.systemLanguage == SystemLanguage.Chinese && m_LanguagesUsed.Chinese) CurrentLang = LanguageCode.ZH;
			if (Application.systemLanguage == SystemLanguage.Czech && m_LanguagesUsed.Czech) CurrentLang = LanguageCode.CS;
			if (Application.systemLanguage == SystemLanguage.Danish && m_LanguagesUsed.Danish) CurrentLang = LanguageCode.DA;
			if (Application.systemLanguage == SystemLanguage.Dutch && m_LanguagesUsed.Dutch) CurrentLang = LanguageCode.NL;
			if (Application.systemLanguage == SystemLanguage.English && m_LanguagesUsed.English) CurrentLang = LanguageCode.EN;
			if (Application.systemLanguage == SystemLanguage.Estonian && m_LanguagesUsed.Estonian) CurrentLang = LanguageCode.ET;
			if (Application.systemLanguage == SystemLanguage.Finnish && m_LanguagesUsed.Finnish) CurrentLang = LanguageCode.FI;
			if (Application.systemLanguage == SystemLanguage.French && m_LanguagesUsed.French) CurrentLang = LanguageCode.FR;
			if (Application.systemLanguage == SystemLanguage.German && m_LanguagesUsed.German) CurrentLang = LanguageCode.DE;
			if (Application.systemLanguage == SystemLanguage.Greek && m_LanguagesUsed.Greek) CurrentLang = LanguageCode.EL;
			if (Application.systemLanguage == SystemLanguage.Hebrew && m_LanguagesUsed.Hebrew) CurrentLang = LanguageCode.HE;
			if (Application.systemLanguage == SystemLanguage.Icelandic && m_LanguagesUsed.Icelandic) CurrentLang = LanguageCode.IS;
			if (Application.systemLanguage == SystemLanguage.Indonesian && m_LanguagesUsed.Indonesian) CurrentLang = LanguageCode.ID;
			if (Application.systemLanguage == SystemLanguage.Italian && m_LanguagesUsed.Italian) CurrentLang = LanguageCode.IT;
			if (Application.systemLanguage == SystemLanguage.Japanese && m_LanguagesUsed.Japanese) CurrentLang = LanguageCode.JA;
			if (Application.systemLanguage == SystemLanguage.Korean && m_LanguagesUsed.Korean) CurrentLang = LanguageCode.KO;
			if (Application.systemLanguage == SystemLanguage.Latvian && m_LanguagesUsed.Latvian) CurrentLang = LanguageCode.LV;
			if (Application.systemLanguage == SystemLanguage.Lithuanian && m_LanguagesUsed.Lithuanian) CurrentLang = LanguageCode.LT;
			if (Application.systemLanguage == SystemLanguage.Norwegian && m_LanguagesUsed.Norwegian) CurrentLang = LanguageCode.NO;
			if (Application.systemLanguage == SystemLanguage.Polish && m_LanguagesUsed.Polish) CurrentLang = LanguageCode.PL;
			if (Application.systemLanguage == SystemLanguage.Portuguese && m_LanguagesUsed.Portuguese) CurrentLang = LanguageCode.PT;
			if (Application.systemLanguage == SystemLanguage.Romanian && m_LanguagesUsed.Romanian) CurrentLang = LanguageCode.RO;
			if (Application.systemLanguage == SystemLanguage.Russian && m_LanguagesUsed.Russian) CurrentLang = LanguageCode.RU;
			if (Application.systemLanguage == SystemLanguage.Slovak && m_LanguagesUsed.Slovak) CurrentLang = LanguageCode.SK;
			if (Application.systemLanguage == SystemLanguage.Slovenian && m_LanguagesUsed.Slovenian) CurrentLang = LanguageCode.SL;
			if (Application.systemLanguage == SystemLanguage.Spanish && m_LanguagesUsed.Spanish) CurrentLang = LanguageCode.ES;
			if (Application.systemLanguage == SystemLanguage.Swedish && m_LanguagesUsed.Swedish) CurrentLang = LanguageCode.SV;
			if (Application.systemLanguage == SystemLanguage.Thai && m_LanguagesUsed.Thai) CurrentLang = LanguageCode.TH;
			if (Application.systemLanguage == SystemLanguage.Turkish && m_LanguagesUsed.Turkish) CurrentLang = LanguageCode.TR;
			if (Application.systemLanguage == SystemLanguage.Ukrainian && m_LanguagesUsed.Ukrainian) CurrentLang = LanguageCode.UK;
			if (Application.systemLanguage == SystemLanguage.Vietnamese && m_LanguagesUsed.Vietnamese) CurrentLang = LanguageCode.VI;
			if (Application.systemLanguage == SystemLanguage.Hungarian && m_LanguagesUsed.Hungarian) CurrentLang = LanguageCode.HU;
		}
	}

	private void Start()
	{
		Register();
	}

	public void Register()
	{
		// Registers with the global profile file under the Localization id; the three callbacks
		// are empty, so profile load, save and reset leave the language untouched.
		RegisteredGameData l_RegisteredGameData = new RegisteredGameData(ProfileManager.ManagerId.Localization,
																		 new Callback<BinaryReader>(LoadGame),
																		 new Callback<BinaryWriter>(SaveGame),
																		 new Callback(ResetData));
		ProfileManager.Instance.Register(l_RegisteredGameData, ProfileManager.GlobalFiles.GlobalFile);
	}

	public void UnRegister()
	{
		ProfileManager.Instance.Unregister(ProfileManager.ManagerId.Localization, ProfileManager.GlobalFiles.GlobalFile);
	}

	public void ResetData()
	{

	}

	public void SaveGame(BinaryWriter ao_OutputStream)
	{
		//no value stored
	}

	public void LoadGame(BinaryReader ao_InputStream)
	{
		//not using anything
	}

	/// <summary>
	/// Converts the string to its enumeration value.
	/// </summary>
	/// <param name="i_LangCode">Language code to convert.</param>
	/// <returns>If convert operation succed, it returns the language code, the current one otherwise</returns>
	private LanguageCode GetLanguageEnum(string i_LangCode)
	{
		// Uppercased, then compared with each enum value's name, so "fr" matches LanguageCode.FR.
		// An unknown name returns the current language rather than failing.
		i_LangCode = i_LangCode.ToUpper();

		foreach (LanguageCode l_LanguageCode in FpEnumAdapter<LanguageCode>.GetValues())
		{
			if (l_LanguageCode + string.Empty == i_LangCode)
			{
				return l_LanguageCode;
			}
		}
		return CurrentLang;
	}

	/// <summary>
	/// Finds the language from the string provided.
	/// </summary>
	/// <returns><c>true</c>, if language was found on the available languages list, <c>false</c> otherwise.</returns>
	/// <param name="i_LangToFind">The Language to find in asString format.</param>
	private bool FindLang(string i_LangToFind)
	{
		// Exact, case-sensitive match against the languages the localizer reports; both
		// SetLanguage overloads pass uppercase names, so only uppercase entries can match.
		string[] l_AvailableLanguages = m_StrLoc.GetAllLanguages();
		foreach (string l_LanguageCode in l_AvailableLanguages)
		{
			if (l_LanguageCode == i_LangToFind)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Updates the localized assets in scene.
	/// </summary>
	private void UpdateLocalizedAssets()
	{
		// FindObjectsOfType returns only active loaded objects, so an inactive LocalizedAsset is
		// not refreshed here.
		LocalizedAsset[] l_LocalizedAssetsInScene = (LocalizedAsset[])FindObjectsOfType(typeof(LocalizedAsset));

		foreach (LocalizedAsset l_LocalizedAsset in l_LocalizedAssetsInScene)
		{
			l_LocalizedAsset.LocalizeAsset();
		}
	}

	// ---------------------------------------- Public functions

	public string[] GetAllLanguages()
	{
		return m_StrLoc.GetAllLanguages();
	}

	public LanguageCode GetLanguage()
	{
		return CurrentLang;
	}

	public bool SetLanguage(string i_Lang)
	{
        // Uppercasing first makes "fr" and "FR" behave the same. If the name is listed by the
        // localizer but is not a LanguageCode name, GetLanguageEnum hands back the current
        // language, which is re-applied, and true is still returned.
        i_Lang = i_Lang.ToUpper();
        if (FindLang(i_Lang))
		{
		    CurrentLang = GetLanguageEnum(i_Lang);
			return true;
		}
		return false;
	}

	public bool SetLanguage(LanguageCode i_Lang)
	{
		// Checks the enum name, such as "DE", against the localizer's list; an unlisted language
		// leaves CurrentLang unchanged and returns false.
		if (FindLang(i_Lang.ToString()))
		{
			CurrentLang = i_Lang;
			return true;
		}
		return false;
	}

	public string GetString(string i_Key)
	{
		// Each '*' in the stored text becomes a line break, so "Press*Start" shows on two lines.
		return m_StrLoc.Get(i_Key).Replace("*", "\n");
	}

	/// <summary>
	/// Loads the asset from resources folder, depending on the language selected
	/// </summary>
	/// <returns>The asset.</returns>
	/// <param name="i_Name">Name of the asset</param>
	public Object GetAsset(string i_Name)
	{
		// Builds a per-language Resources path, such as "Languages/Assets/FR/Logo" for name "Logo"
		// in French; Resources.Load returns null when nothing is at that path.
		return Resources.Load("Languages/Assets/" + CurrentLang + "/" + i_Name);
	}

}
