using UnityEngine;

/// <summary>
/// A web address in the credits; its button calls OnUrlClick with the address.
/// </summary>
public class CreditUrl : BaseCreditObject
{
	public string m_url = "";

	/// <summary>
	/// Opens the address in the browser.
	/// </summary>
	private void OnUrlClick(string i_Url)
	{
		Application.OpenURL(i_Url);
	}
}
