using UnityEngine;

/// <summary>
/// An object of the credits list: it shows the text of its key in the current language.
/// </summary>
public class BaseCreditObject : MonoBehaviour
{
	// Key of the text in the language sheets.
	public string m_TextID = "";
	// The text shown, as of the last UpdateLocalization.
	public string m_Text = "";

	/// <summary>
	/// Takes the text of m_TextID in the current language from LocalizationManager.
	/// </summary>
	public void UpdateLocalization()
	{
		m_Text = LocalizationManager.Instance.GetString(m_TextID);
	}
}
