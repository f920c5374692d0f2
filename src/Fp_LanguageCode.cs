/// <summary>
/// Labels of LanguageCode for FpEnumAdapter: InitMethod is passed to
/// FpEnumAdapter<LanguageCode>.Initialize, which checks that every code has its exact name.
/// </summary>
public class Fp_LanguageCode : FpEnumAdapter<LanguageCode>
{
	/// <summary>
	/// Registers one label for each LanguageCode value listed below, every label spelled exactly
	/// like its value's name. A code added to LanguageCode therefore needs its own line here, with
	/// identical spelling and case, or the name check in Initialize will not pass.
	/// </summary>
	public static void InitMethod()
	{
		// Each call pairs a code with the text of its identifier, for example LanguageCode.EN with
		// "EN"; writing "En" or "ENG" instead would break that match.
		AddEnumLabel(LanguageCode.EN, "EN");
		AddEnumLabel(LanguageCode.AF, "AF");
		AddEnumLabel(LanguageCode.AR, "AR");
		AddEnumLabel(LanguageCode.EU, "EU");
		AddEnumLabel(LanguageCode.BG, "BG");
		AddEnumLabel(LanguageCode.CA, "CA");
		AddEnumLabel(LanguageCode.ZH, "ZH");
		AddEnumLabel(LanguageCode.CS, "CS");
		AddEnumLabel(LanguageCode.DA, "DA");
		AddEnumLabel(LanguageCode.NL, "NL");
		AddEnumLabel(LanguageCode.ET, "ET");
		AddEnumLabel(LanguageCode.FI, "FI");
		AddEnumLabel(LanguageCode.FR, "FR");
		AddEnumLabel(LanguageCode.DE, "DE");
		AddEnumLabel(LanguageCode.EL, "EL");
		AddEnumLabel(LanguageCode.HE, "HE");
		AddEnumLabel(LanguageCode.IS, "IS");
		AddEnumLabel(LanguageCode.ID, "ID");
		AddEnumLabel(LanguageCode.IT, "IT");
		AddEnumLabel(LanguageCode.JA, "JA");
		AddEnumLabel(LanguageCode.KO, "KO");
		AddEnumLabel(LanguageCode.LV, "LV");
		AddEnumLabel(LanguageCode.LT, "LT");
		AddEnumLabel(LanguageCode.NO, "NO");
		AddEnumLabel(LanguageCode.PL, "PL");
		AddEnumLabel(LanguageCode.PT, "PT");
		AddEnumLabel(LanguageCode.RO, "RO");
		AddEnumLabel(LanguageCode.RU, "RU");
		AddEnumLabel(LanguageCode.SK, "SK");
		AddEnumLabel(LanguageCode.SL, "SL");
		AddEnumLabel(LanguageCode.ES, "ES");
		AddEnumLabel(LanguageCode.SV, "SV");
		AddEnumLabel(LanguageCode.TH, "TH");
		AddEnumLabel(LanguageCode.TR, "TR");
		AddEnumLabel(LanguageCode.UK, "UK");
		AddEnumLabel(LanguageCode.VI, "VI");
		AddEnumLabel(LanguageCode.HU, "HU");
	}
}
