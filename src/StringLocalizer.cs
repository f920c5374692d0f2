/// <summary>
/// Contract for listing languages, switching the active language and looking up keys.
/// </summary>
public abstract class StringLocalizer
{
    public abstract string[] GetAllLanguages();
    public abstract void SwitchLanguage(LanguageCode i_Code);
    public abstract string Get(string i_Key);
}
