/*
 * Loads localized strings from XML text assets under Resources/Languages, named by language code
 * and sheet number. The constructor checks every language code for a sheet 0 file to build the
 * available-language list. SwitchLanguage then parses each consecutive sheet of one language into
 * its own key/value table, and Get reads from those tables.
 */
using System.Collections;
using System.Collections.Generic;
using XmlTool;
using UnityEngine;

public class GoogleDocLocalizer : StringLocalizer
{
    private List<string> m_AvailableLanguages;
    private Dictionary<int, Hashtable> m_CurrentEntrySheets = null;

    public GoogleDocLocalizer()
    {
        LoadAvailableLanguages();
    }

    private void LoadAvailableLanguages()
    {
        FpEnumAdapter<LanguageCode>.Initialize(new EnumListInitialization(Fp_LanguageCode.InitMethod));

        //Load all available languages that have a first sheet
        m_AvailableLanguages = new List<string>();
        foreach(LanguageCode code in FpEnumAdapter<LanguageCode>.GetValues())
        {
            if(HasLanguageFile(code + string.Empty, 0))
                m_AvailableLanguages.Add(code + string.Empty);
        }

        //Unload the data
        Resources.UnloadUnusedAssets();
    }

    public override string[] GetAllLanguages()
    {
        return m_AvailableLanguages.ToArray();
    }

    public override void SwitchLanguage(LanguageCode i_Code)
    {
        m_CurrentEntrySheets = new Dictionary<int, Hashtable>();
        XmlParser parser = new XmlParser();

        // Sheets are probed from 0 upward, and loading stops at the first missing number, so with
        // files _0, _1 and _3 only sheets 0 and 1 are loaded.
        for(int i = 0; HasLanguageFile(i_Code + string.Empty, i); i++)
        {
            m_CurrentEntrySheets[i] = new Hashtable();
            XmlNode root = parser.Parse(GetLanguageFileContents(i_Code,i));
            foreach (XmlNode element in root.GetChildList())
            {
                string key = element.GetAttribute("name");
                string value = element.GetElement();

                // A repeated name attribute overwrites the earlier value, so the last element
                // wins.
                m_CurrentEntrySheets[i][key] = value;
            }
        }
    }

    public override string Get(string i_Key)
    {
        return Get(0, i_Key);
    }

    private bool HasLanguageFile(string i_Lang, int i_Sheet)
    {
        // Paths take the form Languages/<code>_<sheet>, and the whole asset is loaded just to test
        // whether it exists.
        return (TextAsset)Resources.Load("Languages/" + i_Lang + "_" + i_Sheet, typeof(TextAsset)) != null;
    }

    private string GetLanguageFileContents(LanguageCode i_Code, int i_Sheet)
    {
        TextAsset asset = (TextAsset)Resources.Load("Languages/" + i_Code + "_" + i_Sheet, typeof(TextAsset));

        return asset.text;
    }

    public string Get(int i_Sheet, string i_Key)
    {
        // Before any SwitchLanguage call, or for a sheet that was not loaded, the result is an
        // empty string. A loaded sheet without the key returns the MISSING LANG marker instead.
        if (m_CurrentEntrySheets == null || !m_CurrentEntrySheets.ContainsKey(i_Sheet))
            return string.Empty;

        if (m_CurrentEntrySheets[i_Sheet].ContainsKey(i_Key))
        {
            return (string)m_CurrentEntrySheets[i_Sheet][i_Key];
        }
        else
        {
            return "MISSING LANG:" + i_Key;
        }
    }
}
